using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GarteRex
{
    /// <summary>
    /// The program's own library over the device: a single instance, used from the window and
    /// from the Worker thread.
    /// </summary>
    public class BootLib
    {
        private static BootLib m_instance;

        public event ProgressDelegate progressEvent;
        public event ModemTransDelegate modemTransEvent;

        protected BootLib()
        {
        }

        public static BootLib getInstance()
        {
            if (m_instance == null)
            {
                m_instance = new BootLib();
            }
            return m_instance;
        }

        protected void raiseProgress(int promil)
        {
            ProgressDelegate handler = this.progressEvent;
            if (handler != null)
            {
                handler(promil);
            }
        }

        protected void raiseModemTrans(bool rd, string data)
        {
            ModemTransDelegate handler = this.modemTransEvent;
            if (handler != null)
            {
                handler(rd, data);
            }
        }

        #region connection, firmware, modem, SIM
        [return: MarshalAs(UnmanagedType.U1)]
        public bool connect([MarshalAs(UnmanagedType.U1)] bool bootloader) { return false; }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool disconnect() { return false; }

        public string getFirmware() { return null; }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool loadFile(string fileName) { return false; }

        public int initModem(int step) { return 0; }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool sendATCmd(string cmd) { return false; }

        public string recvATCmd() { return null; }

        public string recvProcessATCmd() { return null; }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool sendATCmdWaitOK(string cmd, int timeout100ms) { return false; }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool resetModem() { return false; }

        public SimStatus getSimStatus() { return SimStatus.NOT_INIT; }

        public static string getSimStatusString(SimStatus status) { return ""; }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool getPinChecking() { return false; }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool setPinChecking(string pin, [MarshalAs(UnmanagedType.U1)] bool enable) { return false; }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool unlockSimSetNewPin(string pin, string newPin) { return false; }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool sendSms(string phoneNumber, string text) { return false; }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool updateLeds(LedState led1, LedState led2) { return false; }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool sslStoreCertificate(string fileName, CertType type) { return false; }
        #endregion

        #region configuration
        [return: MarshalAs(UnmanagedType.U1)]
        public bool importProperties(GenericProperties genProp) { return false; }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool exportProperties(GenericProperties genProp, out BootLibErrors err) { err = BootLibErrors.PropWriteFailed; return false; }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool importTransponders(Transponder[] tpList) { return false; }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool exportTransponders(Transponder[] tpList) { return false; }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool importDb(string fileName, Database db) { return false; }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool exportDb(string fileName, Database db) { return false; }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool loadBinaryDB(string fileName) { return false; }

        public string checkForUnknownKey(string text) { return null; }
        #endregion

        #region log
        [return: MarshalAs(UnmanagedType.U1)]
        public bool readLog(List<LogMsg> log) { return false; }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool clearLog() { return false; }
        #endregion

        #region factory tests
        [return: MarshalAs(UnmanagedType.U1)]
        public bool testUSBConn() { return false; }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool testFirmwares() { return false; }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool testFlashWriteRead() { return false; }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool testModem() { return false; }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool testTunerComm() { return false; }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool testVoltages() { return false; }
        #endregion
    }
}
