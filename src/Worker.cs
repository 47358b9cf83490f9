/*
 * Runs device work for a GUI on a BackgroundWorker thread. The public methods, called from the
 * GUI, only put Msg objects into a BlockingCollection, and OnDoWork takes and handles them one at
 * a time through the BootLib singleton. Results go back through ReportProgress as a State, a
 * List<LogMsg> or a bare percentage, so the receiver must tell them apart by the userState type.
 * When no message arrives within the wait time and the device is connected outside factory test,
 * the loop blinks the LEDs, polls the SIM status and steps the modem init state machine in
 * proccessAtCmd. stop() completes the queue, waits for it to drain and detaches the BootLib
 * handlers the constructor attached.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Runtime.ExceptionServices;                 // for HandleProcessCorruptedStateExceptions
using System.Runtime.InteropServices;                   // for MarshalAs and UnmanagedType

namespace GarteRex {
    public class Worker : BackgroundWorker {
        //////////////////////////////////////////////////////////////
        protected class Msg {
            /// <summary>
            /// msgType selects the case in OnDoWork; strData holds a file name or AT command, and
            /// intData holds either a CertType cast to int or a timeout in 100 ms steps.
            /// </summary>
            public MsgType msgType;
            public string  strData;
            public int     intData;
            public Msg( MsgType t ) { msgType = t; }
        }

        //////////////////////////////////////////////////////////////            
        protected enum MsgType {
            CONNECT = 0,
            DISCONNECT,
            GET_FW_VERSION,
            GET_SIM_STATUS,
            INIT_MODEM,
            RESET_MODEM,
            SEND_AT_CMD,
            RECV_AT_CMD,
            READ_LOG,
            CLEAR_LOG,
            UPDATE_FIRMWARE,
            SSL_STORE_CERT,
        }

        //////////////////////////////////////////////////////////////
        protected readonly BlockingCollection<Msg> m_queue =
                new BlockingCollection<Msg>();

        /// <summary>
        /// Changed only on the worker thread, and only after BootLib reports a successful connect
        /// or disconnect; while false the idle pass does no device work.
        /// </summary>
        protected          bool               m_connected;
        protected          bool               m_factoryTest;
        protected          int                m_ledsState     = 0;
        /// <summary>
        /// Modem init step: 0 and 1 call initModem, 2 waits for the first modem answer, 3 waits for
        /// a ^SIMST: report and 4 means initialized; SIM polling starts only above 3.
        /// </summary>
        protected          int                m_modemState    = 0;      // Init phase
        /// <summary>
        /// Set once a ^SIMST: answer has been seen; cleared when init restarts at step 0 and on a
        /// successful modem reset.
        /// </summary>
        protected          bool               m_simStatusReady;
        /// <summary>
        /// Times the current LED phase; it stays stopped until the first idle pass while connected.
        /// </summary>
        protected readonly Stopwatch          m_ledsUpdateTime = new Stopwatch();
        protected          SimStatus          m_simStatus;

        public Worker()
        {
            // ReportProgress throws InvalidOperationException unless this is set, and every result
            // reaches the GUI through it.
            WorkerReportsProgress = true;
            BootLib.getInstance().progressEvent      += new ProgressDelegate( notifyProgress );
            BootLib.getInstance().modemTransEvent    += new ModemTransDelegate( notifyModemTransfer );
        }

        //////////////////////////////////////////////////////////////
        // GUI methods:
        public void stop()
        {
            disconnect();
            m_queue.CompleteAdding();
            // IsCompleted turns true only when adding is completed and the queue is empty, so this
            // waits until the worker thread has taken the disconnect and every message queued
            // before it.
            while( ! m_queue.IsCompleted ) {
                Thread.Sleep( 100 );
            }
            // Removing a new delegate instance works because delegates compare equal by target and
            // method, so this detaches the handlers added in the constructor.
            BootLib.getInstance().progressEvent      -= new ProgressDelegate( notifyProgress );
            BootLib.getInstance().modemTransEvent    -= new ModemTransDelegate( notifyModemTransfer );
        }

        /// <summary>
        /// These calls are guarded because exitFactoryTest can call connect after stop(), and the
        /// worker thread calls getFwVersion while a CONNECT queued before stop() is handled. The
        /// other enqueue methods throw InvalidOperationException once adding is completed.
        /// </summary>
        public void connect()                       { if( ! m_queue.IsAddingCompleted ) { m_queue.Add( new Msg( MsgType.CONNECT ) ); } }
        public void disconnect()                    {                                     m_queue.Add( new Msg( MsgType.DISCONNECT ) ); }
        public void resetModem()                    {                                     m_queue.Add( new Msg( MsgType.RESET_MODEM ) ); }
        public void getFwVersion()                  { if( ! m_queue.IsAddingCompleted ) { m_queue.Add( new Msg( MsgType.GET_FW_VERSION ) ); } }
        public void getSimStatus()                  {                                     m_queue.Add( new Msg( MsgType.GET_SIM_STATUS ) ); }
        public void enterFactoryTest()              {
            // Only the idle pass in OnDoWork checks this flag; queued messages are still handled
            // while it is set.
            m_factoryTest = true;
        }
        public void exitFactoryTest()               {
            if( m_factoryTest ) {
                m_factoryTest = false;
                // The disconnect and the reconnect are queued, so the worker thread runs them after
                // the messages before them and not while its idle loop drives the modem.
                if( ! m_queue.IsAddingCompleted ) { disconnect(); connect(); }
            }
        }

        public void readLog()                       {                                     m_queue.Add( new Msg( MsgType.READ_LOG ) ); }
        public void clearLog()                      {                                     m_queue.Add( new Msg( MsgType.CLEAR_LOG ) ); }
        public void updateFirmware( string fileName ) {
            Msg msg = new Msg( MsgType.UPDATE_FIRMWARE );
            msg.strData = fileName;
            m_queue.Add( msg );
        }

        public void sslStoreCertificate( string fileName, CertType type )
        {
            Msg msg = new Msg( MsgType.SSL_STORE_CERT );
            msg.strData = fileName;
            msg.intData = (int) type;
            m_queue.Add( msg );
        }

        public void sendATCmd( string cmd )             {
            Msg msg = new Msg( MsgType.SEND_AT_CMD );   msg.strData = cmd; msg.intData = 0;
            m_queue.Add( msg );
        }

        public void recvAT( uint timeout100ms )          {
            // The uint is cast to int, and OnDoWork turns it into milliseconds, e.g. 25 gives 2500
            // ms.
            Msg msg = new Msg( MsgType.RECV_AT_CMD );   msg.intData = (int)timeout100ms;
            m_queue.Add( msg );
        }

        // Called from background thread:
        protected void notifyStatus( State.Status st, string str )
        {
            // Every State and log list is sent with the percentage -1, while notifyProgress passes
            // the real values from BootLib.
            State state   = new State();
            state.state   = st;
            state.strData = str;
            ReportProgress( -1, state );                // send state to GUI
        }

        protected void notifyStatus( State.Status st )
        {
            State state   = new State();
            state.state   = st;
            state.strData = null;
            ReportProgress( -1, state );                // send state to GUI
        }

        protected void notifySimStatus( SimStatus simStatus )
        {
            State state    = new State();
            state.state    = State.Status.SIM_STATUS;
            state.simStatus= simStatus;
            state.strData  = BootLib.getSimStatusString( simStatus );
            ReportProgress( -1, state );                // send state to GUI
        }

        /// <summary>
        /// Forwards BootLib's progressEvent and runs on whichever thread raises that event.
        /// </summary>
        protected void notifyProgress( int p )        { ReportProgress( p ); }

        /// <summary>
        /// The flag is marshalled as a one-byte boolean; true is reported as MODEM_ANSWER and false
        /// as MODEM_AT_CMD, each with the transferred text.
        /// </summary>
        protected void notifyModemTransfer( [MarshalAs( UnmanagedType.U1 )] bool rd, string str )
        {
            if( rd == true ) {
                notifyStatus( State.Status.MODEM_ANSWER, str );
            } else {
                notifyStatus( State.Status.MODEM_AT_CMD, str );
            }
        }

        //////////////////////////////////////////////////////////////
        // background thread methods ( called only by Worker::OnDoWork ):        
        protected override void OnDoWork( DoWorkEventArgs e ) {

            Msg msg = null;
            // Starts at 200 ms while disconnected; CONNECT lowers it to 40 ms so the idle pass,
            // which paces the LEDs and modem polling, runs more often.
            int waitTime;
            // Process messages from the queue:
            waitTime = 200;
            // TryTake returns false both on timeout and once the queue is completed, so the loop
            // ends only after stop() completes adding and the last message is taken.
            if( ! m_queue.IsCompleted ) { do {
                // A taken message skips the idle pass for that round, so a burst of messages
                // delays the LED and modem handling.
                if( m_queue.TryTake( out msg, waitTime ) ) { if( msg != null ) switch( msg.msgType ) {
                case MsgType.CONNECT:
                    // A connect queued again while one is pending finds the device connected.
                    if( m_connected ) { break; }
                    Thread.Sleep( 100 );
                    // A failed connect leaves every field unchanged and reports nothing; the
                    // message is not retried.
                    if( BootLib.getInstance().connect( false ) == false ) { break; }
                    m_connected   = true;
                    m_modemState  = 0;              // restart modem init
                    waitTime      = 40;
                    // Queues the firmware request behind any messages already waiting instead of
                    // reading the version here.
                    getFwVersion();
                    notifyStatus( State.Status.CONNECTED );
                    break;

                case MsgType.DISCONNECT:
                    if( BootLib.getInstance().disconnect() == false ) { break; }
                    // The GUI gets DISCONNECTED before the fields are reset, followed by a SIM
                    // status of 0.
                    notifyStatus( State.Status.DISCONNECTED );
                    m_connected   = false;
                    m_modemState  = 0;
                    waitTime      = 200;
                    m_simStatus   = 0;
                    notifySimStatus( 0 );
                    break;
                
                case MsgType.GET_FW_VERSION:
                    notifyStatus( State.Status.FW_VERSION, BootLib.getInstance().getFirmware() );
                    break;

                case MsgType.GET_SIM_STATUS: { 
                    SimStatus st = BootLib.getInstance().getSimStatus();
                    m_simStatus  = st;
                    notifySimStatus( st );
                    break; }

                case MsgType.INIT_MODEM:
                    break;

                case MsgType.RESET_MODEM:
                    if( BootLib.getInstance().resetModem() == false ) { break; }
                    // A reset skips initModem steps 0 and 1 and waits in step 2 for the modem's
                    // next answer.
                    m_modemState = 2;
                    m_simStatusReady = false;
                    m_simStatus  = 0; break;

                case MsgType.SEND_AT_CMD:
                    BootLib.getInstance().sendATCmd( msg.strData );
                    break;

                case MsgType.RECV_AT_CMD: {
                    Stopwatch watch = new Stopwatch();
                    // The do-while calls recvATCmd at least once even for a timeout of 0, and
                    // blocks the queue and the idle pass until the time has passed.
                    long      tOut  = msg.intData * 100; // in ms
                    watch.Start();
                    do { BootLib.getInstance().recvATCmd(); }
                    while( watch.ElapsedMilliseconds < tOut );
                    break; }

                case MsgType.READ_LOG: {
                    List<LogMsg> log  = new List<LogMsg>();
                    // Preallocated before readLog fills the list, then trimmed to the rows
                    // actually read.
                    log.Capacity      = 24000; // for 1000 rows in file
                    BootLib.getInstance().readLog( log );
                    log.TrimExcess();
                    LogMsg.updateListTime( log );
                    // The list itself is the userState, so the GUI receives a List<LogMsg> instead
                    // of a State.
                    ReportProgress( -1, log );
                    break; }
                case MsgType.CLEAR_LOG: {
                    // Only a successful clear sends the empty list.
                    if( BootLib.getInstance().clearLog() == false ) { break; }
                    List<LogMsg> log   = new List<LogMsg>();
                    // Log list already cleared, send new list to GUI
                    ReportProgress( -1, log );
                    break; }

                case MsgType.UPDATE_FIRMWARE:
                    BootLib.getInstance().loadFile( msg.strData );
                    // The version is read again after loading, so the GUI shows what getFirmware
                    // returns after the load.
                    notifyStatus( State.Status.FW_VERSION, BootLib.getInstance().getFirmware() );
                    break;

                case MsgType.SSL_STORE_CERT:
                    // intData holds the CertType that sslStoreCertificate cast to int.
                    BootLib.getInstance().sslStoreCertificate( msg.strData, (CertType)msg.intData );
                    break;

                default:
                    break;
                } } else {
                    // Idle pass, reached only when TryTake timed out.
                    if(( m_connected == true )&&( m_factoryTest == false )) {
                        updateLeds();
                        // periodically read SIM status
                        if(( m_simStatus == SimStatus.NOT_INIT ) && ( m_modemState > 3 )) {
                            // Polling starts only after the modem reaches step 4 and stops once a
                            // status other than NOT_INIT has been stored.
                            SimStatus st = BootLib.getInstance().getSimStatus();
                            m_simStatus = st;
                            // A NOT_INIT result is stored but not reported, so the GUI is told only
                            // about a real status.
                            if( st != SimStatus.NOT_INIT ) { notifySimStatus( st ); }
                        }
                        // Called once per idle pass, so each modem init step advances at most once
                        // per wait time.
                        proccessAtCmd();
                    }
                }
            } while( ! m_queue.IsCompleted );
            }
            Console.WriteLine( "background thread stopped" );
        }

        protected void proccessAtCmd()
        {
            // Logs only during the initModem steps 0 and 1.
            if( m_modemState < 2 ) {    // init modem states
                Console.WriteLine( "Worker::proccessAtCmd()" );
            }
            // Steps 0 and 1 take their next value from initModem, so BootLib decides when init
            // moves on.
            switch( m_modemState ) {
            case 0: m_simStatusReady = false;
                    m_modemState     = BootLib.getInstance().initModem( 0 );
                    break;                                                      // send quick modem init
            case 1: m_modemState     = BootLib.getInstance().initModem( 1 );
                    break;                                                      // query modem initialized

            default:
                    // Promotes step 3 to 4 when ^SIMST: was seen earlier, e.g. in the same answer
                    // that let ATE0 move the state from 2 to 3; the promotion then happens on the
                    // next pass.
                    if(( m_modemState == 3 )&&( m_simStatusReady == true )) {
                        m_modemState = 4;                                       // modem initialized
                    }
                    // check incomming SIM status at monitoring
                    string atAnswer = BootLib.getInstance().recvProcessATCmd();
                    // Nothing below runs on a null or empty answer, so step 2 waits until the
                    // modem sends something.
                    if(( atAnswer != null )&&( atAnswer.Length > 0 )) {
                        Console.WriteLine( "Worker::proccessAtCmd()" );
                        if( atAnswer.IndexOf( "^SIMST:" ) >= 0 ) {
                            m_simStatusReady = true;
                            if( m_modemState == 3 ) { m_modemState = 4; }
                        }
                        // Only an acknowledged ATE0 moves the state to 3, and the result of the
                        // second command is not checked; if ATE0 fails, the next non-empty answer
                        // tries again.
                        if(( m_modemState == 2 )&&( BootLib.getInstance().sendATCmdWaitOK( "ATE0", 5 ) == true )) {
                            BootLib.getInstance().sendATCmdWaitOK( "AT^CURC=0", 4 );
                            m_modemState = 3;
                        }
                    }
                    break;
            }
        }

        protected void updateLeds()
        {
            if(( m_connected == true )&&( m_factoryTest == false )) {
                // The first call only starts the timer, so no LED change happens until a later
                // pass.
                if( m_ledsUpdateTime.IsRunning == false ) {
                    m_ledsUpdateTime.Start();
                } else {
                    int tout    = 200;
                    // The LEDs stay off for 600 ms and green for 200 ms. State 1 means they are
                    // currently off, so the longer wait applies to the off phase before green is
                    // set.
                    tout        = ( m_ledsState == 1 ) ? 600 : 200;
                    // Starting from state 0, the first change turns the LEDs off 200 ms after the
                    // timer started and green follows 600 ms later, an 800 ms cycle; timing is
                    // only as fine as the idle pass interval.
                    if( m_ledsUpdateTime.ElapsedMilliseconds >= tout ) {
                        if( m_ledsState == 1 ) {
                            BootLib.getInstance().updateLeds( LedState.LED_GREEN, LedState.LED_GREEN );
                            m_ledsState = 0;
                        } else {
                            BootLib.getInstance().updateLeds( LedState.LED_OFF, LedState.LED_OFF );
                            m_ledsState = 1;
                        }
                        // Restart times the next phase from this switch.
                        m_ledsUpdateTime.Restart();
                    }
                }
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose( [MarshalAs( UnmanagedType.U1 )] bool disposing )
        {
            // The nested finally blocks make base.Dispose and then the queue's Dispose run even if
            // releaseResources throws.
            if( disposing == true ) {
                try {
                    releaseResources();
                } finally {
                    try {
                        base.Dispose( true );
                    } finally {
                        m_queue.Dispose();
                    }
                }
            } else {
                // On the finalizer path only the base is called and the queue is not touched.
                base.Dispose( false );
            }
        }

        public void releaseResources()
        {
        }
    }
}
