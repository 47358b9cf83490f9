using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace GarteRex
{
    /// <summary>
    /// The program's own library over the device: a single instance, used from the window and
    /// from the Worker thread.
    /// </summary>
    public class BootLib
    {
        private static BootLib m_instance;
        private readonly object m_modemLock = new object();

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

        /// <summary>
        /// The device on USB; here its stand-in.
        /// </summary>
        protected UsbDevice device
        {
            get { return UsbDevice.Instance; }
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
        /// <summary>
        /// Opens the device; bootloader asks for its bootloader, which the stand-in opens the same
        /// way as the firmware.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool connect([MarshalAs(UnmanagedType.U1)] bool bootloader)
        {
            return device.open();
        }

        /// <summary>
        /// False when no device was connected.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool disconnect()
        {
            return device.close();
        }

        public string getFirmware()
        {
            return device.getFirmwareVersion();
        }

        /// <summary>
        /// Programs an Intel HEX file through the device's bootloader, reporting progress. A file
        /// that does not parse programs nothing.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool loadFile(string fileName)
        {
            List<KeyValuePair<uint, byte[]>> records = new List<KeyValuePair<uint, byte[]>>();
            if (!parseHexFile(fileName, records) || !device.bootloaderStart())
            {
                return false;
            }
            bool result = true;
            for (int i = 0; i < records.Count && result; i++)
            {
                result = device.bootloaderWrite(records[i].Key, records[i].Value);
                raiseProgress(i * 1000 / records.Count);
            }
            result = result && device.bootloaderFinish();
            raiseProgress(-1);
            return result;
        }

        /// <summary>
        /// Reads the data records of an Intel HEX file (types 00 data, 01 end, 04 extended linear
        /// address) with their full addresses; false on a bad line or checksum, or no end record.
        /// </summary>
        protected bool parseHexFile(string fileName, List<KeyValuePair<uint, byte[]>> records)
        {
            if (!File.Exists(fileName))
            {
                return false;
            }
            uint upper = 0;
            foreach (string text in File.ReadAllLines(fileName))
            {
                string line = text.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                if (line[0] != ':' || line.Length < 11 || (line.Length % 2) == 0)
                {
                    return false;
                }
                byte[] bytes = new byte[(line.Length - 1) / 2];
                byte sum = 0;
                for (int i = 0; i < bytes.Length; i++)
                {
                    char hi = line[1 + i * 2];
                    char lo = line[2 + i * 2];
                    if (!Module1.isHexChar(hi) || !Module1.isHexChar(lo))
                    {
                        return false;
                    }
                    bytes[i] = (byte)((Module1.charToHexBin(hi) << 4) | Module1.charToHexBin(lo));
                    sum += bytes[i];
                }
                if (sum != 0 || bytes[0] + 5 != bytes.Length)
                {
                    return false;
                }
                uint address = (uint)((bytes[1] << 8) | bytes[2]);
                switch (bytes[3])
                {
                    case 0:
                        byte[] data = new byte[bytes[0]];
                        Array.Copy(bytes, 4, data, 0, data.Length);
                        records.Add(new KeyValuePair<uint, byte[]>((upper << 16) + address, data));
                        break;
                    case 1:
                        return true;
                    case 4:
                        if (bytes[0] != 2)
                        {
                            return false;
                        }
                        upper = (uint)((bytes[4] << 8) | bytes[5]);
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// Step 0 powers the modem on and gives 1; step 1 gives 2 once the modem is on.
        /// </summary>
        public int initModem(int step)
        {
            if (step == 0)
            {
                return device.modemPowerOn() ? 1 : 0;
            }
            return device.isModemOn() ? 2 : 1;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool sendATCmd(string cmd)
        {
            lock (m_modemLock)
            {
                raiseModemTrans(false, cmd);
                return device.modemWrite(cmd);
            }
        }

        /// <summary>
        /// One line of modem output, or null when there is none.
        /// </summary>
        public string recvATCmd()
        {
            lock (m_modemLock)
            {
                string line = device.modemRead();
                if (line != null)
                {
                    raiseModemTrans(true, line);
                }
                return line;
            }
        }

        /// <summary>
        /// All the modem output there is, a line each, or null when there is none.
        /// </summary>
        public string recvProcessATCmd()
        {
            lock (m_modemLock)
            {
                StringBuilder answer = new StringBuilder();
                string line;
                while ((line = recvATCmd()) != null)
                {
                    answer.AppendLine(line);
                }
                return (answer.Length > 0) ? answer.ToString() : null;
            }
        }

        /// <summary>
        /// Sends cmd and reads the answer until OK, an error, the SMS prompt or the timeout.
        /// </summary>
        protected List<string> transaction(string cmd, int timeout100ms)
        {
            List<string> answer = new List<string>();
            lock (m_modemLock)
            {
                if (!sendATCmd(cmd))
                {
                    return answer;
                }
                Stopwatch watch = Stopwatch.StartNew();
                while (watch.ElapsedMilliseconds <= timeout100ms * 100)
                {
                    string line = recvATCmd();
                    if (line == null)
                    {
                        Thread.Sleep(10);
                        continue;
                    }
                    answer.Add(line);
                    if (line == "OK" || line == "> " || line.Contains("ERROR"))
                    {
                        break;
                    }
                }
            }
            return answer;
        }

        protected static bool isOK(List<string> answer)
        {
            return answer.Count > 0 && answer[answer.Count - 1] == "OK";
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool sendATCmdWaitOK(string cmd, int timeout100ms)
        {
            return isOK(transaction(cmd, timeout100ms));
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool resetModem()
        {
            return sendATCmd("AT+CFUN=1,1");
        }

        public SimStatus getSimStatus()
        {
            if (!device.isModemOn())
            {
                return SimStatus.NOT_INIT;
            }
            List<string> answer = transaction("AT+CPIN?", 10);
            if (!isOK(answer))
            {
                return (answer.Count > 0) ? SimStatus.NO_SIM : SimStatus.NOT_INIT;
            }
            foreach (string line in answer)
            {
                switch (line)
                {
                    case "+CPIN: READY": return SimStatus.PIN_OK;
                    case "+CPIN: SIM PIN": return SimStatus.eSimPIN;
                    case "+CPIN: SIM PUK": return SimStatus.eSimPUK;
                    case "+CPIN: SIM PIN2": return SimStatus.eSimPIN2;
                    case "+CPIN: SIM PUK2": return SimStatus.eSimPUK2;
                }
            }
            return SimStatus.eSimLocked;
        }

        public static string getSimStatusString(SimStatus status)
        {
            switch (status)
            {
                case SimStatus.NO_SIM: return "no SIM";
                case SimStatus.PIN_OK: return "ready";
                case SimStatus.PIN_WRONG: return "wrong PIN";
                case SimStatus.eSimLocked: return "locked";
                case SimStatus.eSimPIN: return "PIN required";
                case SimStatus.eSimPUK: return "PUK required";
                case SimStatus.eSimPIN2: return "PIN2 required";
                case SimStatus.eSimPUK2: return "PUK2 required";
                default: return "unknown";
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool getPinChecking()
        {
            return transaction("AT+CLCK=\"SC\",2", 10).Contains("+CLCK: 1");
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool setPinChecking(string pin, [MarshalAs(UnmanagedType.U1)] bool enable)
        {
            return sendATCmdWaitOK(String.Format("AT+CLCK=\"SC\",{0},\"{1}\"", enable ? 1 : 0, pin), 50);
        }

        /// <summary>
        /// Unlocks the SIM with its PIN, or with its PUK and a new PIN once it is blocked; on an
        /// unlocked SIM a newPin changes the PIN.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool unlockSimSetNewPin(string pin, string newPin)
        {
            SimStatus status = getSimStatus();
            if (status == SimStatus.eSimPUK || status == SimStatus.eSimPUK2)
            {
                return sendATCmdWaitOK(String.Format("AT+CPIN=\"{0}\",\"{1}\"", pin, newPin), 50);
            }
            if (status != SimStatus.PIN_OK && !sendATCmdWaitOK(String.Format("AT+CPIN=\"{0}\"", pin), 50))
            {
                return false;
            }
            return (newPin == null) || sendATCmdWaitOK(String.Format("AT+CPWD=\"SC\",\"{0}\",\"{1}\"", pin, newPin), 50);
        }

        /// <summary>
        /// Sends an SMS in text mode: the number, then the text ended by Ctrl-Z.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool sendSms(string phoneNumber, string text)
        {
            if (String.IsNullOrEmpty(phoneNumber))
            {
                return false;
            }
            lock (m_modemLock)
            {
                List<string> answer = transaction(String.Format("AT+CMGS=\"{0}\"", phoneNumber), 50);
                return answer.Contains("> ") && sendATCmdWaitOK(text + "\x1A", 100);
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool updateLeds(LedState led1, LedState led2)
        {
            return device.setLeds(led1, led2);
        }

        /// <summary>
        /// Stores a certificate file on the device; a missing or empty file, or a failed write,
        /// reports -912213 on progressEvent.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool sslStoreCertificate(string fileName, CertType type)
        {
            byte[] data = null;
            if (!String.IsNullOrEmpty(fileName) && File.Exists(fileName))
            {
                data = File.ReadAllBytes(fileName);
            }
            if (data == null || !device.storeCertificate(type, data))
            {
                raiseProgress(-912213);
                return false;
            }
            return true;
        }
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
