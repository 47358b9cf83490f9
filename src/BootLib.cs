/*
 * Wraps the device behind one shared instance: connecting, programming Intel HEX files through the
 * bootloader, AT-command traffic with the modem, moving the configuration and transponder areas
 * between the device, .bin or .txt database files and GenericProperties or Transponder objects,
 * reading the event log, and factory self-tests. Modem methods share one lock so that a command
 * and the lines read for it are not interleaved with another thread's traffic, and nested calls
 * take the same reentrant lock again. Progress goes out through progressEvent in thousandths, and
 * every modem line sent or received is echoed through modemTransEvent. A binary database file
 * holds the configuration area, the transponder area and one check byte, in that order.
 */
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
        /// <summary>
        /// Created on the first getInstance call and then reused; the constructor is protected, so
        /// instances come only through getInstance or a subclass.
        /// </summary>
        private static BootLib m_instance;
        /// <summary>
        /// Guards every modem exchange; C# lock is reentrant, so transaction and sendSms can hold
        /// it while calling sendATCmd and recvATCmd, which lock it again.
        /// </summary>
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
            // Every device call goes through UsbDevice.Instance, fetched anew on each access.
            get { return UsbDevice.Instance; }
        }

        protected void raiseProgress(int promil)
        {
            // The handler is copied to a local first, so an unsubscribe on another thread between
            // the null check and the call cannot leave a null to invoke.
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
            // All records are gathered before the bootloader is started, so a file that fails to
            // parse never starts programming.
            List<KeyValuePair<uint, byte[]>> records = new List<KeyValuePair<uint, byte[]>>();
            if (!parseHexFile(fileName, records) || !device.bootloaderStart())
            {
                return false;
            }
            bool result = true;
            // The loop condition checks result before each record, so writing stops at the first
            // failed write.
            for (int i = 0; i < records.Count && result; i++)
            {
                result = device.bootloaderWrite(records[i].Key, records[i].Value);
                // Progress is in thousandths, taken before the record counts as done: with 4
                // records it reports 0, 250, 500 and 750, and 1000 is not sent from here.
                raiseProgress(i * 1000 / records.Count);
            }
            // bootloaderFinish is skipped once a write has failed, and -1 is reported after the
            // loop whether or not programming succeeded.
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
                // A record is a colon followed by whole hex pairs, so its length is odd; 11 is the
                // shortest, a colon plus the five bytes count, address high, address low, type and
                // checksum, with no data.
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
                    // The byte sum wraps at 256; with the checksum byte included, a valid line
                    // sums to 0.
                    sum += bytes[i];
                }
                // The count plus five (count, two address bytes, type, checksum) must equal the
                // line's byte total: a count of 16 needs 21 bytes, so 43 characters with the
                // colon.
                if (sum != 0 || bytes[0] + 5 != bytes.Length)
                {
                    return false;
                }
                uint address = (uint)((bytes[1] << 8) | bytes[2]);
                // Record types other than 00, 01 and 04 are passed over without error.
                switch (bytes[3])
                {
                    case 0:
                        byte[] data = new byte[bytes[0]];
                        Array.Copy(bytes, 4, data, 0, data.Length);
                        // The current upper half joins the 16-bit offset: after an 04 record
                        // holding 0x0800, data at 0x1234 lands at 0x08001234.
                        records.Add(new KeyValuePair<uint, byte[]>((upper << 16) + address, data));
                        break;
                    case 1:
                        // The end record stops parsing; any lines after it are not read.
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
            // Running out of lines without an end record fails the file, although records already
            // gathered stay in the list.
            return false;
        }

        /// <summary>
        /// Step 0 powers the modem on and gives 1; step 1 gives 2 once the modem is on.
        /// </summary>
        public int initModem(int step)
        {
            // Any step other than 0 is the polling step: it returns 1 while the modem is off, so a
            // caller repeats it until it gets 2.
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
                // The command is echoed to modemTransEvent as outgoing before it is written, even
                // if the write then fails.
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
                // Only real lines are echoed, marked as incoming.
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
                // Reads until recvATCmd has nothing more, holding the lock throughout so no other
                // thread's traffic falls between the lines; each line is also echoed by recvATCmd.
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
                // A failed send returns the empty list, which isOK reads as failure.
                if (!sendATCmd(cmd))
                {
                    return answer;
                }
                Stopwatch watch = Stopwatch.StartNew();
                // The timeout counts in tenths of a second: 10 waits up to one second, 50 up to
                // five; lines arriving before then are collected.
                while (watch.ElapsedMilliseconds <= timeout100ms * 100)
                {
                    string line = recvATCmd();
                    if (line == null)
                    {
                        // Waits 10 ms between polls while no line is ready, instead of spinning.
                        Thread.Sleep(10);
                        continue;
                    }
                    answer.Add(line);
                    // OK and the "> " prompt must match exactly, but any line containing ERROR
                    // ends the answer, for example "+CME ERROR: 10".
                    if (line == "OK" || line == "> " || line.Contains("ERROR"))
                    {
                        break;
                    }
                }
            }
            // On timeout the lines read so far are returned with no end marker.
            return answer;
        }

        protected static bool isOK(List<string> answer)
        {
            // Only the last line counts, so an answer ending in ERROR, a prompt, or a timeout is
            // not OK.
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
            // No answer is awaited; true means only that the write succeeded.
            return sendATCmd("AT+CFUN=1,1");
        }

        public SimStatus getSimStatus()
        {
            // No command is sent while the modem is off.
            if (!device.isModemOn())
            {
                return SimStatus.NOT_INIT;
            }
            List<string> answer = transaction("AT+CPIN?", 10);
            if (!isOK(answer))
            {
                // A reply not ending in OK means NO_SIM when something was answered, and NOT_INIT
                // when nothing came back before the timeout.
                return (answer.Count > 0) ? SimStatus.NO_SIM : SimStatus.NOT_INIT;
            }
            // The first recognised +CPIN line decides; an OK answer with none of them falls
            // through to eSimLocked.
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
                // NOT_INIT and any value not listed are shown as unknown.
                default: return "unknown";
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool getPinChecking()
        {
            // Mode 2 queries the SIM lock; the result is true only when the answer holds the exact
            // line "+CLCK: 1", so a timeout or an error reads as off.
            return transaction("AT+CLCK=\"SC\",2", 10).Contains("+CLCK: 1");
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool setPinChecking(string pin, [MarshalAs(UnmanagedType.U1)] bool enable)
        {
            // Mode 1 turns the SIM PIN check on and mode 0 turns it off; both take the current PIN
            // and wait up to five seconds for OK.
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
            // A SIM that waits for a PUK takes the PUK in pin and the new PIN in newPin in a
            // single command.
            if (status == SimStatus.eSimPUK || status == SimStatus.eSimPUK2)
            {
                return sendATCmdWaitOK(String.Format("AT+CPIN=\"{0}\",\"{1}\"", pin, newPin), 50);
            }
            // Any status other than PIN_OK first enters pin; a SIM that is already ready skips
            // this step.
            if (status != SimStatus.PIN_OK && !sendATCmdWaitOK(String.Format("AT+CPIN=\"{0}\"", pin), 50))
            {
                return false;
            }
            // Without newPin, an unlocked SIM counts as success; otherwise AT+CPWD changes the PIN
            // from pin to newPin.
            return (newPin == null) || sendATCmdWaitOK(String.Format("AT+CPWD=\"SC\",\"{0}\",\"{1}\"", pin, newPin), 50);
        }

        /// <summary>
        /// Sends an SMS in text mode: the number, then the text ended by Ctrl-Z.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool sendSms(string phoneNumber, string text)
        {
            // An empty number fails before the modem is touched.
            if (String.IsNullOrEmpty(phoneNumber))
            {
                return false;
            }
            // The lock is held over both steps, so no other command can reach the modem between
            // the prompt and the text.
            lock (m_modemLock)
            {
                List<string> answer = transaction(String.Format("AT+CMGS=\"{0}\"", phoneNumber), 50);
                // The text is sent only after the "> " prompt has arrived; Ctrl-Z (0x1A) ends it,
                // and the send waits up to ten seconds for OK.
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
            // A null or empty name or a missing file leaves data null, which fails without calling
            // the device.
            if (!String.IsNullOrEmpty(fileName) && File.Exists(fileName))
            {
                data = File.ReadAllBytes(fileName);
            }
            if (data == null || !device.storeCertificate(type, data))
            {
                // The failure is reported through progressEvent with this fixed code, as well as
                // by the false return.
                raiseProgress(-912213);
                return false;
            }
            return true;
        }
        #endregion

        #region configuration
        /// <summary>
        /// These sizes fix the layout of device reads, binary files and conversions alike, so
        /// changing one changes the file format.
        /// </summary>
        public const int CONFIG_SIZE = 8192;
        /// <summary>
        /// 32 times 18, that is 576 bytes.
        /// </summary>
        public const int TPS_SIZE = 32 * 18;
        /// <summary>
        /// The configuration area, the transponder area and one check byte: 8192 + 576 + 1 = 8769
        /// bytes, the exact size a .bin file must have.
        /// </summary>
        public const int DB_SIZE = CONFIG_SIZE + TPS_SIZE + 1;

        /// <summary>
        /// The keywords that message templates may hold, with their descriptions; the transponder
        /// ones start with "tp".
        /// </summary>
        public static readonly KeyValuePair<string, string>[] keywords = {
            new KeyValuePair<string, string>("uid", "unique ID of the product"),
            new KeyValuePair<string, string>("strnum", "street number"),
            new KeyValuePair<string, string>("street", "street name"),
            new KeyValuePair<string, string>("zip", "ZIP code"),
            new KeyValuePair<string, string>("city", "city name"),
            new KeyValuePair<string, string>("country", "country name"),
            new KeyValuePair<string, string>("phone", "recipient's phone number"),
            new KeyValuePair<string, string>("lat", "GPS latitude"),
            new KeyValuePair<string, string>("long", "GPS longitude"),
            new KeyValuePair<string, string>("date", "date of the report (yy/MM/dd)"),
            new KeyValuePair<string, string>("time", "time of the report (HH:mm)"),
            new KeyValuePair<string, string>("outages", "list of the power outages"),
            new KeyValuePair<string, string>("tpnum", "transponder number"),
            new KeyValuePair<string, string>("tpname", "transponder name"),
            new KeyValuePair<string, string>("tpif", "intermediate frequency [MHz]"),
            new KeyValuePair<string, string>("tpfreq", "transponder frequency [MHz]"),
            new KeyValuePair<string, string>("tppol", "polarization"),
            new KeyValuePair<string, string>("tpsr", "symbol rate"),
            new KeyValuePair<string, string>("tpstd", "DVB standard"),
            new KeyValuePair<string, string>("tpband", "LNB band"),
            new KeyValuePair<string, string>("tpmer", "measured MER [dB]"),
            new KeyValuePair<string, string>("tpss", "measured signal strength"),
            new KeyValuePair<string, string>("tpsnr", "measured SNR [dB]"),
            new KeyValuePair<string, string>("tplock", "lock status"),
            new KeyValuePair<string, string>("tptmer", "MER threshold [dB]"),
            new KeyValuePair<string, string>("tptss", "signal strength threshold"),
            new KeyValuePair<string, string>("tpmsl", "minimum signal level"),
        };

        /// <summary>
        /// Reads the configuration area into genProp.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool importProperties(GenericProperties genProp)
        {
            // The area is read whole, and the buffer is pinned with fixed so that importData can
            // take it as a pointer.
            byte[] area = new byte[CONFIG_SIZE];
            if (!device.read(UsbDevice.Area.Config, 0, area, CONFIG_SIZE))
            {
                return false;
            }
            fixed (byte* p = area)
            {
                return genProp.importData(p, CONFIG_SIZE);
            }
        }

        /// <summary>
        /// Writes genProp to the configuration area: WrongConfigFile when a value does not fit
        /// the format, PropWriteFailed when the device write fails.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool exportProperties(GenericProperties genProp, out BootLibErrors err)
        {
            // configArea does the encoding, so exports to the device and to database files produce
            // the same configuration bytes.
            byte[] area = configArea(genProp);
            err = BootLibErrors.None;
            if (area == null)
            {
                err = BootLibErrors.WrongConfigFile;
            }
            else if (!device.write(UsbDevice.Area.Config, 0, area, CONFIG_SIZE))
            {
                err = BootLibErrors.PropWriteFailed;
            }
            return err == BootLibErrors.None;
        }

        /// <summary>
        /// The configuration area of genProp, padded with 0xFF; null when a value does not fit.
        /// </summary>
        protected unsafe byte[] configArea(GenericProperties genProp)
        {
            // Pre-filled with 0xFF, so bytes that exportData does not write stay 0xFF rather than
            // 0.
            byte[] area = new byte[CONFIG_SIZE];
            for (int i = 0; i < CONFIG_SIZE; i++)
            {
                area[i] = 0xFF;
            }
            fixed (byte* p = area)
            {
                return genProp.exportData(p, CONFIG_SIZE) ? area : null;
            }
        }

        protected unsafe void transpondersFromArea(Transponder[] tpList, byte[] area)
        {
            fixed (byte* p = area)
            {
                // Module1.vz receives the address of a local pointer to the area's start, cast to
                // std.du*, not the pointer itself.
                byte* first = p;
                Module1.vz(tpList, (std.du*)&first);
            }
        }

        protected unsafe byte[] transpondersArea(Transponder[] tpList)
        {
            // A new buffer starts zeroed, so bytes that Module1.wa leaves untouched stay 0, unlike
            // the 0xFF padding in configArea.
            byte[] area = new byte[TPS_SIZE];
            fixed (byte* p = area)
            {
                byte* first = p;
                Module1.wa(tpList, (std.du*)&first);
            }
            return area;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool importTransponders(Transponder[] tpList)
        {
            byte[] area = new byte[TPS_SIZE];
            // tpList is changed only after a successful read.
            if (!device.read(UsbDevice.Area.Transponders, 0, area, TPS_SIZE))
            {
                return false;
            }
            transpondersFromArea(tpList, area);
            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool exportTransponders(Transponder[] tpList)
        {
            return device.write(UsbDevice.Area.Transponders, 0, transpondersArea(tpList), TPS_SIZE);
        }

        /// <summary>
        /// The two areas of a .bin database file, after its size and CRC-8 are checked; null when
        /// the file is no such file.
        /// </summary>
        protected unsafe byte[] readBinaryDb(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return null;
            }
            byte[] data = File.ReadAllBytes(fileName);
            // The size must be exact; a file one byte longer or shorter is rejected before the
            // check byte is computed.
            if (data.Length != DB_SIZE)
            {
                return null;
            }
            fixed (byte* p = data)
            {
                // Module1.vx runs over every byte except the last, which must equal its result;
                // the array is returned whole, check byte included.
                return (Module1.vx(p, DB_SIZE - 1) == data[DB_SIZE - 1]) ? data : null;
            }
        }

        protected static bool isTextDb(string fileName)
        {
            // Only the extension chooses the format, case-insensitively: "db.TXT" is text, and
            // anything else, even a name with no extension, is read as binary.
            return fileName.EndsWith(".txt", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Reads a .bin or .txt database file into db; a file that is no such file fails with
        /// WrongConfigFile and changes nothing.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool importDb(string fileName, Database db)
        {
            byte[] config = null;
            byte[] tps = null;
            if (isTextDb(fileName))
            {
                // A text file is parsed into a fresh GenericProperties and transponder buffer,
                // then encoded with configArea, so both formats reach the same byte layout before
                // db is touched.
                GenericProperties parsed = new GenericProperties();
                tps = new byte[TPS_SIZE];
                if (File.Exists(fileName) && TextDatabase.read(fileName, parsed, tps))
                {
                    // If encoding fails, config stays null and the import fails just as it does
                    // for an unreadable file.
                    config = configArea(parsed);
                }
            }
            else
            {
                byte[] data = readBinaryDb(fileName);
                if (data != null)
                {
                    config = new byte[CONFIG_SIZE];
                    tps = new byte[TPS_SIZE];
                    // The file splits at CONFIG_SIZE: bytes 0 to 8191 are configuration and 8192
                    // to 8767 are transponders; the check byte is dropped.
                    Array.Copy(data, 0, config, 0, CONFIG_SIZE);
                    Array.Copy(data, CONFIG_SIZE, tps, 0, TPS_SIZE);
                }
            }
            // db is written only after this point, so a failed import leaves it as it was.
            if (config == null)
            {
                db.lastError = BootLibErrors.WrongConfigFile;
                return false;
            }
            fixed (byte* p = config)
            {
                db.genProperties.importData(p, CONFIG_SIZE);
            }
            // Set from the newly imported tp_lof before the transponder area is decoded.
            Transponder.setLOfs(db.genProperties.tp_lof);
            transpondersFromArea(db.tpList, tps);
            db.lastError = BootLibErrors.None;
            return true;
        }

        /// <summary>
        /// Writes db to a .bin or .txt database file.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool exportDb(string fileName, Database db)
        {
            // Encoding comes first, so a value that does not fit fails before any file is created.
            byte[] config = configArea(db.genProperties);
            if (config == null)
            {
                db.lastError = BootLibErrors.WrongConfigFile;
                return false;
            }
            byte[] tps = transpondersArea(db.tpList);
            if (isTextDb(fileName))
            {
                // The text writer gets the properties object itself together with the encoded
                // transponder area.
                TextDatabase.write(fileName, db.genProperties, tps);
            }
            else
            {
                byte[] data = new byte[DB_SIZE];
                Array.Copy(config, 0, data, 0, CONFIG_SIZE);
                Array.Copy(tps, 0, data, CONFIG_SIZE, TPS_SIZE);
                fixed (byte* p = data)
                {
                    // The check byte is computed over the 8768 bytes before it, which is what
                    // readBinaryDb compares against.
                    data[DB_SIZE - 1] = Module1.vx(p, DB_SIZE - 1);
                }
                File.WriteAllBytes(fileName, data);
            }
            db.lastError = BootLibErrors.None;
            return true;
        }

        /// <summary>
        /// Writes the two areas of a checked .bin database file to the device.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool loadBinaryDB(string fileName)
        {
            // The same checks as the binary path of importDb apply: exact size and a matching
            // check byte.
            byte[] data = readBinaryDb(fileName);
            if (data == null)
            {
                return false;
            }
            // The transponder part is copied to its own array so that it starts at index 0; the
            // configuration write passes the whole file array with CONFIG_SIZE as its length.
            byte[] tps = new byte[TPS_SIZE];
            Array.Copy(data, CONFIG_SIZE, tps, 0, TPS_SIZE);
            // The transponder area is written only if the configuration write succeeded.
            return device.write(UsbDevice.Area.Config, 0, data, CONFIG_SIZE) &&
                device.write(UsbDevice.Area.Transponders, 0, tps, TPS_SIZE);
        }

        /// <summary>
        /// The first %keyword of text that the keyword table lacks, or null. A keyword may carry
        /// a width (%4city); %% is a plain percent sign.
        /// </summary>
        public string checkForUnknownKey(string text)
        {
            int i = 0;
            while ((i = text.IndexOf('%', i)) >= 0)
            {
                // start points just after the %, so the returned text includes any width digits.
                int start = ++i;
                // A doubled %% is skipped as a literal percent sign.
                if (i < text.Length && text[i] == '%')
                {
                    i++;
                    continue;
                }
                while (i < text.Length && Char.IsDigit(text[i]))
                {
                    i++;
                }
                int nameStart = i;
                while (i < text.Length && Char.IsLetter(text[i]))
                {
                    i++;
                }
                // Example: in "%4city and %5x", city is known; for %5x the name is "x", so "%5x"
                // is returned. A lone % or one followed only by digits gives an empty name, which
                // matches no keyword.
                string name = text.Substring(nameStart, i - nameStart);
                // The comparison is exact and case-sensitive, so %City counts as unknown.
                if (!Array.Exists(keywords, k => k.Key == name))
                {
                    return "%" + text.Substring(start, i - start);
                }
            }
            return null;
        }
        #endregion

        #region log
        /// <summary>
        /// Reads the log area into log: records of [type u16][time u32, seconds since 2000][n u8]
        /// [n x (slot, MER, level)], ended by a type of 0xFFFF or 0; a record cut short ends it too.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool readLog(List<LogMsg> log)
        {
            // The buffer is sized to the log area as the device reports it.
            byte[] area = new byte[device.areaSize(UsbDevice.Area.Log)];
            if (!device.read(UsbDevice.Area.Log, 0, area, area.Length))
            {
                return false;
            }
            int pos = 0;
            // A record needs at least its 7-byte header: 2 bytes of type, 4 of time and 1 of
            // count.
            while (pos + 7 <= area.Length)
            {
                // The type is assembled low byte first.
                int type = area[pos] | (area[pos + 1] << 8);
                int count = area[pos + 6];
                // A count of 2 makes a 13-byte record; if those 13 bytes run past the area,
                // reading stops and the earlier records are kept.
                if (type == 0xFFFF || type == 0 || pos + 7 + count * 3 > area.Length)
                {
                    break;
                }
                // The enum cast does not validate, so an unlisted type value passes through as a
                // number.
                LogMsg msg = new LogMsg((GenericProperties.SMS_TYPE)type, BitConverter.ToUInt32(area, pos + 2));
                for (int i = 0; i < count; i++)
                {
                    int entry = pos + 7 + i * 3;
                    msg.tpList.Add(new LogMsg.TpEntry { slot = area[entry], mer = area[entry + 1], level = area[entry + 2] });
                }
                log.Add(msg);
                pos += 7 + count * 3;
            }
            // Success means only that the area was read, however the record list ended.
            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool clearLog()
        {
            return device.erase(UsbDevice.Area.Log);
        }
        #endregion

        #region factory tests
        [return: MarshalAs(UnmanagedType.U1)]
        public bool testUSBConn()
        {
            // Opens the device in firmware mode; on success it is left connected.
            return connect(false);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool testFirmwares()
        {
            // Both the bootloader and the firmware must report a non-empty version.
            return !String.IsNullOrEmpty(device.getBootloaderVersion()) && !String.IsNullOrEmpty(getFirmware());
        }

        /// <summary>
        /// Writes a pattern to the scratch area, reads it back and compares.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool testFlashWriteRead()
        {
            int size = device.areaSize(UsbDevice.Area.Scratch);
            byte[] pattern = new byte[size];
            byte[] read = new byte[size];
            for (int i = 0; i < size; i++)
            {
                // The pattern wraps at 256: byte 0 is 0x55, byte 1 is 0x5C, and byte 40 is 365 -
                // 256 = 109.
                pattern[i] = (byte)(i * 7 + 0x55);
            }
            bool result = device.write(UsbDevice.Area.Scratch, 0, pattern, size) &&
                device.read(UsbDevice.Area.Scratch, 0, read, size);
            // Stops at the first mismatch.
            for (int i = 0; i < size && result; i++)
            {
                result = pattern[i] == read[i];
            }
            // The scratch area is erased only after every byte matched, so a failed test leaves
            // what was written there.
            return result && device.erase(UsbDevice.Area.Scratch);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool testModem()
        {
            // Powering on must succeed, then a plain AT must get OK within one second.
            return initModem(0) == 1 && sendATCmdWaitOK("AT", 10);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool testTunerComm()
        {
            return device.selfTest(TestJob.TunerComm);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool testVoltages()
        {
            return device.selfTest(TestJob.Voltages);
        }

        /// <summary>
        /// Sends the transponder's 18-byte record to the tuner.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool tune(Transponder tp)
        {
            // Pinned so that Module1.wb can fill it through a tp_t* pointer; the 18 filled bytes
            // then go to the tuner.
            byte[] record = new byte[18];
            fixed (byte* p = record)
            {
                Module1.wb(tp, (tp_t*)p);
            }
            return device.tune(record);
        }

        /// <summary>
        /// The tuner's lock and MER [dB].
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool getTunerStatus(out bool locked, out float mer)
        {
            return device.tunerStatus(out locked, out mer);
        }
        #endregion
    }
}
