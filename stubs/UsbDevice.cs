// STAND-IN: this file stands in for the GarteRex device on USB and for the native library (CBootLib)
// that reached it, neither of which can be had here. It keeps the device's state in memory: its
// flash areas, firmware, modem with SIM card, LEDs, tuner and SSL certificates. It is not the device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GarteRex
{
    public class UsbDevice
    {
        public enum Area
        {
            Config,
            Transponders,
            Log,
            Scratch
        }

        public const string SIM_PIN = "1234";
        public const string SIM_PUK = "12345678";

        /// <summary>
        /// The device that BootLib reaches; a test may put a fresh one in its place.
        /// </summary>
        public static UsbDevice Instance = new UsbDevice();

        private readonly object m_lock = new object();
        private readonly Dictionary<Area, byte[]> m_areas = new Dictionary<Area, byte[]>();
        private bool m_open;
        private string m_firmwareVersion = "2.10";
        private readonly string m_bootloaderVersion = "1.02";
        private SortedDictionary<uint, byte> m_programmed;

        private readonly Queue<string> m_modemOut = new Queue<string>();
        private bool m_modemOn;
        private string m_smsNumber;
        private bool m_pinChecking = true;
        private bool m_simUnlocked;
        private string m_pin = SIM_PIN;
        private int m_pinTries = 3;
        private readonly List<string> m_sentSms = new List<string>();

        public LedState Led1;
        public LedState Led2;
        private bool m_tunerLocked;
        private int m_tunedIf;
        private readonly Dictionary<CertType, byte[]> m_certificates = new Dictionary<CertType, byte[]>();

        public UsbDevice()
        {
            m_areas[Area.Config] = erased(8192);
            m_areas[Area.Transponders] = erased(32 * 18);
            m_areas[Area.Log] = erased(16384);
            m_areas[Area.Scratch] = erased(256);
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "device");
            foreach (Area area in new[] { Area.Config, Area.Transponders, Area.Log })
            {
                string file = Path.Combine(folder, area.ToString().ToLower() + ".bin");
                if (File.Exists(file))
                {
                    byte[] seed = File.ReadAllBytes(file);
                    Array.Copy(seed, m_areas[area], Math.Min(seed.Length, m_areas[area].Length));
                }
            }
        }

        private static byte[] erased(int size)
        {
            byte[] data = new byte[size];
            for (int i = 0; i < size; i++)
            {
                data[i] = 0xFF;
            }
            return data;
        }

        public bool open()
        {
            // In this stub, opening always succeeds whether or not anything is plugged in, while a
            // real USB connection can fail to open.
            lock (m_lock) { m_open = true; return true; }
        }

        /// <summary>
        /// False when it was not open.
        /// </summary>
        public bool close()
        {
            lock (m_lock)
            {
                bool wasOpen = m_open;
                m_open = false;
                m_modemOn = false;
                m_modemOut.Clear();
                return wasOpen;
            }
        }

        public string getFirmwareVersion()
        {
            lock (m_lock) { return m_open ? m_firmwareVersion : null; }
        }

        public string getBootloaderVersion()
        {
            lock (m_lock) { return m_open ? m_bootloaderVersion : null; }
        }

        #region flash
        public int areaSize(Area area)
        {
            return m_areas[area].Length;
        }

        public bool read(Area area, int offset, byte[] buffer, int count)
        {
            lock (m_lock)
            {
                byte[] data = m_areas[area];
                if (!m_open || offset < 0 || count < 0 || offset + count > data.Length || count > buffer.Length)
                {
                    return false;
                }
                Array.Copy(data, offset, buffer, 0, count);
                return true;
            }
        }

        public bool write(Area area, int offset, byte[] buffer, int count)
        {
            lock (m_lock)
            {
                byte[] data = m_areas[area];
                if (!m_open || offset < 0 || count < 0 || offset + count > data.Length || count > buffer.Length)
                {
                    return false;
                }
                Array.Copy(buffer, 0, data, offset, count);
                return true;
            }
        }

        public bool erase(Area area)
        {
            lock (m_lock)
            {
                if (!m_open)
                {
                    return false;
                }
                m_areas[area] = erased(m_areas[area].Length);
                return true;
            }
        }
        #endregion

        #region bootloader
        public bool bootloaderStart()
        {
            lock (m_lock)
            {
                if (!m_open)
                {
                    return false;
                }
                m_programmed = new SortedDictionary<uint, byte>();
                return true;
            }
        }

        public bool bootloaderWrite(uint address, byte[] data)
        {
            lock (m_lock)
            {
                if (!m_open || m_programmed == null)
                {
                    return false;
                }
                for (uint i = 0; i < data.Length; i++)
                {
                    m_programmed[address + i] = data[i];
                }
                return true;
            }
        }

        /// <summary>
        /// Starts the programmed firmware; its version is made from its byte count and CRC-8.
        /// </summary>
        public unsafe bool bootloaderFinish()
        {
            lock (m_lock)
            {
                if (!m_open || m_programmed == null)
                {
                    return false;
                }
                byte[] image = new byte[m_programmed.Count];
                m_programmed.Values.CopyTo(image, 0);
                byte crc = 0;
                fixed (byte* p = image)
                {
                    crc = Module1.vx(p, (uint)image.Length);
                }
                m_firmwareVersion = String.Format("{0}-{1:X2}", image.Length, crc);
                m_programmed = null;
                return true;
            }
        }
        #endregion

        #region modem
        /// <summary>
        /// Powers the modem on, or resets it: the SIM locks again while PIN checking is on, and the
        /// modem reports the SIM unprompted.
        /// </summary>
        public bool modemPowerOn()
        {
            lock (m_lock)
            {
                if (!m_open)
                {
                    return false;
                }
                m_modemOn = true;
                m_modemOut.Clear();
                m_smsNumber = null;
                m_simUnlocked = !m_pinChecking;
                m_modemOut.Enqueue("^SIMST: 1");
                return true;
            }
        }

        public bool isModemOn()
        {
            lock (m_lock) { return m_open && m_modemOn; }
        }

        public string modemRead()
        {
            lock (m_lock)
            {
                return (m_modemOut.Count > 0) ? m_modemOut.Dequeue() : null;
            }
        }

        public bool modemWrite(string text)
        {
            lock (m_lock)
            {
                if (!m_open || !m_modemOn)
                {
                    return false;
                }
                if (m_smsNumber != null)
                {
                    // Text mode after AT+CMGS: the message ends with Ctrl-Z.
                    m_sentSms.Add(m_smsNumber + ": " + text.TrimEnd('\x1A'));
                    m_smsNumber = null;
                    m_modemOut.Enqueue("+CMGS: " + m_sentSms.Count);
                    m_modemOut.Enqueue("OK");
                    return true;
                }
                string cmd = text.Trim();
                if (!cmd.StartsWith("AT", StringComparison.OrdinalIgnoreCase))
                {
                    m_modemOut.Enqueue("ERROR");
                    return true;
                }
                string upper = cmd.ToUpperInvariant();
                List<string> args = arguments(cmd);
                bool ok = true;
                if (upper == "ATI")
                {
                    m_modemOut.Enqueue("GarteRex stand-in modem, revision 1");
                }
                else if (upper == "AT+CFUN=1,1")
                {
                    // A reset: the modem starts again and sends no answer to the command.
                    m_modemOn = false;
                    // In this stub the reset answers nothing, not even OK, and only queues the new
                    // SIM report; modems following the usual AT command set answer AT+CFUN with a
                    // final result code.
                    return modemPowerOn();
                }
                else if (upper == "AT+CPIN?")
                {
                    m_modemOut.Enqueue("+CPIN: " + (m_simUnlocked ? "READY" : (m_pinTries > 0 ? "SIM PIN" : "SIM PUK")));
                }
                else if (upper.StartsWith("AT+CPIN="))
                {
                    ok = enterPin(args);
                }
                else if (upper == "AT+CLCK=\"SC\",2")
                {
                    m_modemOut.Enqueue("+CLCK: " + (m_pinChecking ? 1 : 0));
                }
                else if (upper.StartsWith("AT+CLCK=\"SC\",") && args.Count == 3)
                {
                    ok = m_simUnlocked && checkPin(args[2]);
                    if (ok)
                    {
                        m_pinChecking = (args[1] == "1");
                    }
                }
                else if (upper.StartsWith("AT+CPWD=\"SC\",") && args.Count == 3)
                {
                    // Here the new PIN must be exactly four characters, though SIM PINs may have
                    // four to eight digits.
                    ok = m_simUnlocked && args[2].Length == 4 && checkPin(args[1]);
                    if (ok)
                    {
                        m_pin = args[2];
                    }
                }
                else if (upper.StartsWith("AT+CMGS=") && args.Count == 1)
                {
                    ok = m_simUnlocked && args[0].Length > 0;
                    if (ok)
                    {
                        m_smsNumber = args[0];
                        m_modemOut.Enqueue("> ");
                        return true;
                    }
                }
                m_modemOut.Enqueue(ok ? "OK" : "ERROR");
                return true;
            }
        }

        /// <summary>
        /// The comma-separated values after '=', without their quotes.
        /// </summary>
        private static List<string> arguments(string cmd)
        {
            List<string> args = new List<string>();
            int eq = cmd.IndexOf('=');
            if (eq >= 0)
            {
                foreach (string arg in cmd.Substring(eq + 1).Split(','))
                {
                    args.Add(arg.Trim().Trim('"'));
                }
            }
            return args;
        }

        private bool checkPin(string pin)
        {
            if (m_pinTries > 0 && pin == m_pin)
            {
                m_pinTries = 3;
                return true;
            }
            if (m_pinTries > 0)
            {
                m_pinTries--;
            }
            if (m_pinTries == 0)
            {
                m_simUnlocked = false;
            }
            return false;
        }

        /// <summary>
        /// AT+CPIN="pin" unlocks the SIM; once it is blocked, AT+CPIN="puk","new pin" does.
        /// </summary>
        private bool enterPin(List<string> args)
        {
            if (m_pinTries == 0)
            {
                if (args.Count == 2 && args[0] == SIM_PUK && args[1].Length == 4)
                {
                    m_pin = args[1];
                    m_pinTries = 3;
                    m_simUnlocked = true;
                    return true;
                }
                return false;
            }
            if (m_simUnlocked)
            {
                return false;
            }
            m_simUnlocked = args.Count == 1 && checkPin(args[0]);
            return m_simUnlocked;
        }
        #endregion

        public bool setLeds(LedState led1, LedState led2)
        {
            lock (m_lock)
            {
                if (!m_open)
                {
                    return false;
                }
                Led1 = led1;
                Led2 = led2;
                return true;
            }
        }

        /// <summary>
        /// Tunes to an 18-byte transponder record; the tuner locks when its IF lies in 950..2150 MHz
        /// and its symbol rate in 1000..45000.
        /// </summary>
        public bool tune(byte[] record)
        {
            lock (m_lock)
            {
                if (!m_open || record.Length < 18)
                {
                    return false;
                }
                m_tunedIf = record[4] | (record[5] << 8);
                int symbolRate = record[8] | (record[9] << 8);
                m_tunerLocked = m_tunedIf >= 950 && m_tunedIf <= 2150 && symbolRate >= 1000 && symbolRate <= 45000;
                return true;
            }
        }

        /// <summary>
        /// The lock and the MER in dB; a locked signal's MER falls off towards the band's edges.
        /// </summary>
        public bool tunerStatus(out bool locked, out float mer)
        {
            lock (m_lock)
            {
                locked = m_open && m_tunerLocked;
                mer = locked ? 15.0f - Math.Abs(m_tunedIf - 1550) / 100.0f : 0.0f;
                return m_open;
            }
        }

        public bool storeCertificate(CertType type, byte[] data)
        {
            lock (m_lock)
            {
                if (!m_open || data == null || data.Length == 0)
                {
                    return false;
                }
                m_certificates[type] = data;
                return true;
            }
        }

        /// <summary>
        /// The device's self tests: they pass while it is connected.
        /// </summary>
        internal bool selfTest(TestJob job)
        {
            // The job is ignored in this stub: every self test passes while the device is open,
            // and nothing is measured.
            lock (m_lock) { return m_open; }
        }
    }
}
