/*
 * Runs the factory test station and its test rows, together with the serial number page. The rows
 * are advanced by calling the page's timer handler directly, not by waiting for a real timer. When
 * a row waits for an operator, the test supplies the answer itself by setting the phone number and
 * clicking send, or by confirming the LEDs. Private handlers are invoked through reflection with a
 * null sender and empty event arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GarteRex;
using Xunit;

namespace GarteRex.Tests
{
    public class FactoryTests
    {
        /// <summary>
        /// Finds only methods that the given type itself exposes as non-public instance methods, so
        /// the type passed in must be the one that declares the handler.
        /// </summary>
        private static void invoke(object obj, Type type, string method)
        {
            type.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(obj, new object[] { null, EventArgs.Empty });
        }

        [Fact]
        public void WholeStationRunPassesWithTheSmsAndLedRowsAnswered()
        {
            UsbDevice.Instance = new UsbDevice();
            using (MainFormImpl form = new MainFormImpl(true))
            {
                form.Show();
                // Switches the full edition to its test view, then sleeps briefly before the
                // station is read.
                invoke(form, typeof(MainFormImpl), "ViewTestMenuItem_Click");
                Thread.Sleep(300);
                TestPage station = TestUtil.field<TestPage>(form, typeof(MainFormImpl), "testStation1");
                List<TestStatusCtrl> rows = TestUtil.field<List<TestStatusCtrl>>(station, typeof(TestPage), "m_tests");
                Assert.Equal(10, rows.Count);
                Assert.NotNull(station.pictureBox.Image);

                station.OnConnect();
                Label result = TestUtil.field<Label>(station, typeof(TestPage), "resultLabel");
                // The run is allowed at most 50 ticks and ends as soon as the result label shows
                // PASSED or FAILED.
                for (int tick = 0; tick < 50 && result.Text != "PASSED" && result.Text != "FAILED"; tick++)
                {
                    station.OnTimerTick(null, EventArgs.Empty);
                    SmsTestCtrl sms = rows.OfType<SmsTestCtrl>().Single();
                    // The SMS row is answered only while it is running and not yet finished: the
                    // SIM is unlocked, a number is entered and send is clicked.
                    if (sms.GetStatus() == TestStatusCtrl.enTestStatus.eTsRunning && !sms.TestFinished())
                    {
                        Assert.True(BootLib.getInstance().unlockSimSetNewPin(UsbDevice.SIM_PIN, null));
                        TestUtil.field<TextBox>(sms, typeof(SmsTestCtrl), "phoneNumberBox").Text = "+100";
                        invoke(sms, typeof(SmsTestCtrl), "buttonSms_Click");
                    }
                    LedsTestCtrl leds = rows.OfType<LedsTestCtrl>().Single();
                    // The LED question is answered "yes" only once LED 1 is green. After the
                    // answer, LED 2 must be off.
                    if (leds.GetStatus() == TestStatusCtrl.enTestStatus.eTsRunning && UsbDevice.Instance.Led1 == LedState.LED_GREEN)
                    {
                        invoke(leds, typeof(LedsTestCtrl), "buttonYes_Click");
                        Assert.Equal(LedState.LED_OFF, UsbDevice.Instance.Led2);
                    }
                }
                Assert.Equal("PASSED", result.Text);
                Assert.All(rows, r => Assert.Equal(TestStatusCtrl.enTestStatus.eTsSuccess, r.GetStatus()));
                form.Close();
            }
        }

        [Fact]
        public void AFailingRowFailsTheStationAndDisconnectStopsARun()
        {
            // Rows can be added from a name and a check function, or as a ready-made control. Here
            // they are: one check that passes, one that fails, and an LED row that nobody answers.
            TestPage page = new TestPage();
            page.AddTest("passes", () => true);
            page.AddTest("fails", () => false);
            page.AddTest(new LedsTestCtrl());
            List<TestStatusCtrl> rows = TestUtil.field<List<TestStatusCtrl>>(page, typeof(TestPage), "m_tests");
            Label result = TestUtil.field<Label>(page, typeof(TestPage), "resultLabel");
            UsbDevice.Instance = new UsbDevice();

            page.OnConnect();
            // One tick completes only the first row. The disconnect then leaves the second row
            // waiting, and the page reports "Stopped".
            page.OnTimerTick(null, EventArgs.Empty);
            page.OnDisconnect();
            page.OnTimerTick(null, EventArgs.Empty);
            Assert.Equal(TestStatusCtrl.enTestStatus.eTsSuccess, rows[0].GetStatus());
            Assert.Equal(TestStatusCtrl.enTestStatus.eTsWaiting, rows[1].GetStatus());
            Assert.Equal("Stopped", result.Text);

            page.OnConnect();
            // Five ticks after reconnecting are enough to reach a final result.
            for (int tick = 0; tick < 5; tick++)
            {
                page.OnTimerTick(null, EventArgs.Empty);
            }
            Assert.Equal(TestStatusCtrl.enTestStatus.eTsFail, rows[1].GetStatus());
            // The LED row ends failed even though it was never answered.
            Assert.Equal(TestStatusCtrl.enTestStatus.eTsFail, rows[2].GetStatus());
            Assert.Equal("FAILED", result.Text);
        }

        [Fact]
        public void TuneTestPassesWhenTheTunerLocks()
        {
            TestUtil.connectedDevice();
            TuneTestCtrl locks = new TuneTestCtrl(), misses = new TuneTestCtrl();
            locks.SetTransponder(new Transponder(11953, POLARIZATION.HORIZONTAL, 27500, DVB_STD.DVB_S1));
            misses.SetTransponder(new Transponder(11953, POLARIZATION.HORIZONTAL, 500, DVB_STD.DVB_S1));
            // testTune returns true while the tune is still pending, and the outcome comes on the
            // second call. The locking transponder stays true and finishes. The other returns
            // false on its second call and also finishes.
            Assert.True(locks.testTune());
            Assert.False(locks.TestFinished());
            Assert.True(locks.testTune());
            Assert.True(locks.TestFinished());
            Assert.True(misses.testTune());
            Assert.False(misses.testTune());
            Assert.True(misses.TestFinished());
        }

        [Fact]
        public void SerialNumberIsWrittenAsUniqueIdAndAnEmptyOneIsRefused()
        {
            BootLib lib = TestUtil.connectedDevice();
            SerialNumberPage page = new SerialNumberPage();
            TextBox box = TestUtil.field<TextBox>(page, typeof(SerialNumberPage), "serialTextBox");
            Label result = TestUtil.field<Label>(page, typeof(SerialNumberPage), "resultLabel");

            // Writing the serial number changes only unique_id. city_name keeps its existing
            // value, which shows the other properties are written back unchanged.
            box.Text = "SN-4711";
            invoke(page, typeof(SerialNumberPage), "writeButton_Click");
            GenericProperties read = new GenericProperties();
            Assert.True(lib.importProperties(read));
            Assert.Equal("SN-4711", read.unique_id);
            Assert.Equal("Springfield", read.city_name);
            Assert.Contains("written", result.Text);

            // Whitespace alone is refused, and the stored id stays unchanged.
            box.Text = " ";
            invoke(page, typeof(SerialNumberPage), "writeButton_Click");
            Assert.True(lib.importProperties(read));
            Assert.Equal("SN-4711", read.unique_id);
            Assert.Contains("nothing was written", result.Text);
        }
    }
}
