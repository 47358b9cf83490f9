/*
 * Drives the device library and the window against a fresh UsbDevice placed in UsbDevice.Instance
 * for each test. Most tests start from TestUtil.connectedDevice, so the library is connected and
 * the modem is on before any call. The window and Worker tests run the worker in the background
 * and wait with TestUtil.pumpUntil, which keeps window messages and posted calls flowing while it
 * polls a condition. Together they cover the connect button, firmware loading, the SIM PIN/PUK
 * rules, the PIN dialog, the events the worker raises, and SMS and modem reset.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GarteRex;
using Xunit;

namespace GarteRex.Tests
{
    public class DeviceTests
    {
        [Fact]
        public void ConnectButtonConnectsTheWindowAndDisconnectClearsIt()
        {
            // The SIM is unlocked and PIN checking turned off before the window connects, and the
            // window is then expected to reach the "ready" status; the library is disconnected so
            // that the connect button starts from scratch.
            BootLib lib = TestUtil.connectedDevice();
            Assert.True(lib.unlockSimSetNewPin(UsbDevice.SIM_PIN, null));
            Assert.True(lib.setPinChecking(UsbDevice.SIM_PIN, false));
            lib.disconnect();

            using (MainFormImpl form = TestUtil.pumpedForm(false))
            {
                form.Show();
                TextBox firmwareBox = TestUtil.field<TextBox>(form, typeof(MainForm), "firmwareBox");
                Button connectButton = TestUtil.field<Button>(form, typeof(MainForm), "connectButton");
                ToolStripStatusLabel simStatus = TestUtil.field<ToolStripStatusLabel>(form, typeof(MainForm), "simStatus");
                connectButton.PerformClick();
                // Both conditions are awaited because the status label and the LED are updated by
                // the worker at different moments.
                TestUtil.pumpUntil(() => simStatus.Text == "ready" && UsbDevice.Instance.Led1 == LedState.LED_GREEN);
                Assert.Equal("2.10", firmwareBox.Text);
                Assert.Equal("disconnect", connectButton.Text);

                connectButton.PerformClick();
                TestUtil.pumpUntil(() => simStatus.Text == "unknown");
                Assert.Equal("", firmwareBox.Text);
                Assert.Null(BootLib.getInstance().getFirmware());

                // Form.OnActivated is protected, so it is reached through reflection. This checks
                // that activating the window after a manual disconnect does not connect it again.
                typeof(Form).GetMethod("OnActivated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { EventArgs.Empty });
                Stopwatch watch = Stopwatch.StartNew();
                // The one-second wait goes through pumpUntil instead of Thread.Sleep so that
                // messages and posted calls still run while time passes.
                TestUtil.pumpUntil(() => watch.ElapsedMilliseconds > 1000);
                Assert.Equal("connect", connectButton.Text);
                Assert.Null(BootLib.getInstance().getFirmware());
                form.Close();
            }
        }

        /// <summary>
        /// Builds one Intel HEX record: byte count, 16-bit address high byte first, record type,
        /// data, then the two's-complement checksum of all preceding bytes. For example, hexLine(1,
        /// 0) sums 00 00 00 01 to 1, and (byte)(-1) is FF, which gives ":00000001FF".
        /// </summary>
        private static string hexLine(int type, int address, params byte[] data)
        {
            List<byte> bytes = new List<byte> { (byte)data.Length, (byte)(address >> 8), (byte)address, (byte)type };
            bytes.AddRange(data);
            bytes.Add((byte)(-bytes.Sum(b => b)));
            return ":" + string.Concat(bytes.Select(b => b.ToString("X2")));
        }

        [Fact]
        public void FirmwareUpdateProgramsAHexFileAndRefusesABrokenOne()
        {
            BootLib lib = TestUtil.connectedDevice();
            List<int> progress = new List<int>();
            ProgressDelegate onProgress = p => progress.Add(p);
            lib.progressEvent += onProgress;
            string file = Path.GetTempFileName();
            try
            {
                // Type 4 sets the upper address, type 0 carries data, and type 1 ends the file.
                string[] good = {
                    hexLine(4, 0, 0x08, 0x00),
                    hexLine(0, 0x0000, Enumerable.Range(0, 16).Select(i => (byte)i).ToArray()),
                    hexLine(0, 0x0010, 0xDE, 0xAD, 0xBE, 0xEF),
                    hexLine(1, 0) };
                string before = lib.getFirmware();
                // Only the data byte 0F occurs as "0F" in that line, so the record's checksum no
                // longer matches. The next file makes the byte count non-hex, and the one after
                // that drops the end-of-file record.
                File.WriteAllLines(file, new[] { good[0], good[1].Replace("0F", "0E"), good[2], good[3] });
                Assert.False(lib.loadFile(file));
                File.WriteAllLines(file, new[] { good[0], good[1].Replace(":10", ":1G"), good[2], good[3] });
                Assert.False(lib.loadFile(file));
                File.WriteAllLines(file, good.Take(3));
                Assert.False(lib.loadFile(file));
                // None of the rejected files may change the firmware or report any progress.
                Assert.Equal(before, lib.getFirmware());
                Assert.Empty(progress);

                File.WriteAllLines(file, good);
                Assert.True(lib.loadFile(file));
                Assert.StartsWith("20-", lib.getFirmware());
                // Progress is reported in the range 0 to 999, and a final -1 marks the end.
                Assert.Contains(progress, p => p >= 0 && p <= 999);
                Assert.Equal(-1, progress.Last());
            }
            finally
            {
                lib.progressEvent -= onProgress;
                File.Delete(file);
            }
        }

        [Fact]
        public void ThreeWrongPinsNeedThePukThenThePinCanBeChangedAndItsCheckingTurnedOff()
        {
            BootLib lib = TestUtil.connectedDevice();
            Assert.Equal(SimStatus.eSimPIN, lib.getSimStatus());
            // Three failed PINs in a row move the SIM to the PUK state.
            for (int i = 0; i < 3; i++)
            {
                Assert.False(lib.unlockSimSetNewPin("0000", null));
            }
            Assert.Equal(SimStatus.eSimPUK, lib.getSimStatus());
            // With a wrong PUK nothing changes. The correct PUK both unlocks the SIM and sets
            // "4321" as the new PIN.
            Assert.False(lib.unlockSimSetNewPin("87654321", "4321"));
            Assert.True(lib.unlockSimSetNewPin(UsbDevice.SIM_PUK, "4321"));
            Assert.Equal(SimStatus.PIN_OK, lib.getSimStatus());

            Assert.True(lib.unlockSimSetNewPin("4321", "5678"));
            Assert.True(lib.getPinChecking());
            // Once the PIN has been changed to "5678", the old PIN no longer switches checking
            // off.
            Assert.False(lib.setPinChecking("4321", false));
            Assert.True(lib.setPinChecking("5678", false));
            Assert.False(lib.getPinChecking());
        }

        [Fact]
        public void PinDialogUnlocksTheSimAndRemembersThePin()
        {
            BootLib lib = TestUtil.connectedDevice();
            MyUserSettings settings = new MyUserSettings();
            settings.SimPIN = "";
            // The settings start with an empty PIN, so the final assertion shows that the dialog
            // stored it.
            using (PinDialog dialog = new PinDialog(SimStatus.eSimPIN, settings))
            {
                dialog.Show();
                TextBox pin = TestUtil.field<TextBox>(dialog, typeof(PinDialog), "pinTextBox");
                Button apply = TestUtil.field<Button>(dialog, typeof(PinDialog), "buttonApply");
                pin.Text = UsbDevice.SIM_PIN;
                Assert.True(apply.Enabled);
                // A three-digit PIN disables Apply.
                pin.Text = "123";
                Assert.False(apply.Enabled);
                pin.Text = UsbDevice.SIM_PIN;
                apply.PerformClick();
            }
            Assert.Equal(SimStatus.PIN_OK, lib.getSimStatus());
            Assert.Equal(UsbDevice.SIM_PIN, settings.SimPIN);
        }

        [Fact]
        public void WorkerRaisesAtCommandsAndAnswersAndTheSslFailure()
        {
            UsbDevice.Instance = new UsbDevice();
            Worker stopped = new Worker();
            stopped.RunWorkerAsync();
            stopped.connect();
            // Stops a running worker on a background thread and requires that the stop returns
            // within five seconds.
            Thread stopping = new Thread(stopped.stop) { IsBackground = true };
            stopping.Start();
            Assert.True(stopping.Join(5000));

            ConcurrentQueue<object> reports = new ConcurrentQueue<object>();
            Worker worker = new Worker();
            // Each report is queued as its State, or as the boxed percentage when no state is
            // attached. The handler may run off the test thread, which is why the queue is
            // concurrent.
            worker.ProgressChanged += (s, e) => reports.Enqueue(e.UserState ?? (object)e.ProgressPercentage);
            worker.RunWorkerAsync();
            try
            {
                worker.connect();
                // The second connect must not produce a second CONNECTED report.
                worker.connect();
                TestUtil.pumpUntil(() => reports.OfType<State>().Any(st => st.state == State.Status.SIM_STATUS));
                Assert.Single(reports.OfType<State>(), st => st.state == State.Status.CONNECTED);
                worker.sendATCmd("ATI");
                worker.sendATCmd("hello");
                worker.sslStoreCertificate(Path.Combine(Path.GetTempPath(), "missing.pem"), CertType.CA);
                // The missing certificate file is reported through the percentage value -912213.
                // The unknown command "hello" must produce exactly one ERROR answer.
                TestUtil.pumpUntil(() => reports.Contains(-912213) &&
                    reports.OfType<State>().Count(st => st.state == State.Status.MODEM_ANSWER && st.strData == "ERROR") == 1);
                State[] states = reports.OfType<State>().ToArray();
                Assert.Contains(states, st => st.state == State.Status.MODEM_AT_CMD && st.strData == "ATI");
                Assert.Contains(states, st => st.state == State.Status.MODEM_ANSWER && st.strData.StartsWith("GarteRex"));
                Assert.Contains(states, st => st.state == State.Status.SIM_STATUS && st.simStatus == SimStatus.eSimPIN && st.strData == "PIN required");
            }
            finally
            {
                worker.stop();
            }
        }

        [Fact]
        public void ResetModemReportsTheSimAgainAndSmsNeedsAnUnlockedSim()
        {
            BootLib lib = TestUtil.connectedDevice();
            // Connecting is expected to leave a SIM status report in the modem output.
            Assert.Contains("^SIMST: 1", lib.recvProcessATCmd());
            // Sending fails while the SIM is locked, and it also fails with an empty number even
            // after the unlock.
            Assert.False(lib.sendSms("+100", "text"));
            Assert.True(lib.unlockSimSetNewPin(UsbDevice.SIM_PIN, null));
            Assert.False(lib.sendSms("", "text"));
            Assert.True(lib.sendSms("+100", "text"));
            Assert.True(lib.resetModem());
            // A modem reset reports the SIM again and brings it back to needing the PIN.
            Assert.Contains("^SIMST: 1", lib.recvProcessATCmd());
            Assert.Equal(SimStatus.eSimPIN, lib.getSimStatus());
        }
    }
}
