/*
 * Reads event logs from the device's log area and turns entries into rows on the Log tab and into
 * SMS text. The window test works on the log already present on a freshly connected device. The
 * other tests overwrite the whole log area with hand-built records through readLog and then parse
 * it back. The record parser must stop at an end mark or at a record cut short by the end of the
 * area, and the SMS templates fill in placeholders from the entry and the transponder list.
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
    public class LogTests
    {
        [Fact]
        public void LogTabReadsTheSeededLogShowsAnEntryAndClearsIt()
        {
            TestUtil.connectedDevice();
            using (MainFormImpl form = TestUtil.pumpedForm(false))
            {
                form.Show();
                TabControl tabs = TestUtil.field<TabControl>(form, typeof(MainForm), "dbTabControl");
                tabs.SelectedTab = TestUtil.field<TabPage>(form, typeof(MainForm), "logTabPage");
                // With the Log tab selected, the write button turns into "Clear log".
                Assert.Equal("Clear log", TestUtil.field<Button>(form, typeof(MainForm), "writeDevButton").Text);
                typeof(MainFormImpl).GetMethod("ReadDevice", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
                ListView log = TestUtil.field<ListView>(form, typeof(MainForm), "logListView");
                // The list is filled asynchronously by the worker, hence the wait for all seven
                // entries.
                TestUtil.pumpUntil(() => log.Items.Count == 7);
                Assert.Equal(new[] { "Power-up", "26/11/02 08:00", "0", "" }, log.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
                Assert.Equal(new[] { "Monitoring", "26/11/02 08:05", "5", "3 transponder(s)" }, log.Items[1].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));

                log.Items[1].Selected = true;
                // Selecting an entry with a transponder list fills the transponder view and
                // prepares the SMS text for that entry.
                typeof(MainForm).GetMethod("showLogMsg", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { 1 });
                ListView tps = TestUtil.field<ListView>(form, typeof(MainForm), "logTpsListView");
                Assert.Equal(3, tps.Items.Count);
                Assert.Equal(new[] { "ASTR", "11.8", "65.0" }, tps.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
                Assert.StartsWith("GR-000123 monitoring 26/11/02 08:05\r\n1 ASTR MER 2.3\r\n2 HOTB", TestUtil.field<TextBox>(form, typeof(MainForm), "smsTextBox").Text);

                // Clearing goes through the worker, and afterwards both the window list and the
                // device log are empty.
                TestUtil.field<Worker>(form, typeof(MainForm), "m_worker").clearLog();
                TestUtil.pumpUntil(() => log.Items.Count == 0);
                List<LogMsg> after = new List<LogMsg>();
                Assert.True(BootLib.getInstance().readLog(after));
                Assert.Empty(after);
                form.Close();
            }
        }

        /// <summary>
        /// Record layout: a 2-byte type with the low byte first, 4 bytes of seconds in
        /// BitConverter's byte order, a count byte, then 3 bytes per entry. For example,
        /// record(0x40, 4200, 1, 20, 40, 2, 30, 50) has a count of 2 and is 13 bytes long.
        /// </summary>
        private static byte[] record(int type, uint seconds, params byte[] entries)
        {
            List<byte> bytes = new List<byte> { (byte)type, (byte)(type >> 8) };
            bytes.AddRange(BitConverter.GetBytes(seconds));
            bytes.Add((byte)(entries.Length / 3));
            bytes.AddRange(entries);
            return bytes.ToArray();
        }

        private static List<LogMsg> readLog(params byte[][] records)
        {
            BootLib lib = TestUtil.connectedDevice();
            // The 16384-byte area is filled with 0xFF before the records are copied in. Anything
            // longer than the area is cut off at its end.
            byte[] area = Enumerable.Repeat((byte)0xFF, 16384).ToArray();
            byte[] data = records.SelectMany(r => r).ToArray();
            Array.Copy(data, area, Math.Min(data.Length, area.Length));
            Assert.True(UsbDevice.Instance.write(UsbDevice.Area.Log, 0, area, area.Length));
            List<LogMsg> log = new List<LogMsg>();
            Assert.True(lib.readLog(log));
            LogMsg.updateListTime(log);
            return log;
        }

        [Fact]
        public void RecordsEndAtEitherMarkOrWhereARecordIsCutShort()
        {
            // The type-0 record ends the list, so the 0x30 record after it is never read. Offsets
            // are counted from the first entry: 4200 - 600 = 3600 seconds, which is 60 minutes.
            // 600 seconds after midnight on 1 January 2000 is 00:10.
            List<LogMsg> log = readLog(record(0x20, 600), record(0x40, 4200, 1, 20, 40, 2, 30, 50), record(0, 0), record(0x30, 9000));
            Assert.Equal(new[] { GenericProperties.SMS_TYPE.SIGNAL_LOSS, GenericProperties.SMS_TYPE.TP_PROBLEM }, log.Select(m => m.type).ToArray());
            Assert.Equal(new[] { 0, 60 }, log.Select(m => m.offsetMin));
            Assert.Equal(new DateTime(2000, 1, 1, 0, 10, 0), log[0].time);
            Assert.False(log[0].hasTpList());
            Assert.True(log[1].hasTpList());

            // The 0xFF bytes after the record end the log, so only one entry is read.
            Assert.Single(readLog(record(0x60, 60), Enumerable.Repeat((byte)0xFF, 2).ToArray()));

            // 2339 records of 7 bytes fill 16373 bytes. The last record needs 13 bytes and would
            // end at 16386, so it is cut short and not counted.
            byte[][] full = Enumerable.Repeat(record(0x100, 60), 2339).Concat(new[] { record(0x40, 120, 0, 1, 2, 3, 4, 5) }).ToArray();
            Assert.Equal(2339, readLog(full).Count);
        }

        [Fact]
        public void SmsOfAPlainEntryAndOfATransponderEntry()
        {
            GenericProperties gp = new GenericProperties();
            gp.unique_id = "GR-1";
            // A literal backslash-n in a template becomes "\r\n" in the SMS. %date is printed as
            // yy/MM/dd.
            gp.signal_lost_message = "%uid lost %date %time\\nend";
            gp.rcovtp_msg_hdr = "%uid recovered\\n";
            gp.rcovtp_msg_tp = "%tpnum %tpname %tpfreq\\n";
            Transponder[] tps = { new Transponder(11953, POLARIZATION.HORIZONTAL, 27500, DVB_STD.DVB_S1) { NickName = "ASTR" },
                new Transponder(12000, POLARIZATION.HORIZONTAL, 27500, DVB_STD.DVB_S1) { NickName = "SKY" },
                new Transponder(10817, POLARIZATION.VERTICAL, 22000, DVB_STD.DVB_S2) { NickName = "HOTB" } };
            // The entry's first byte, 2, selects the third transponder, HOTB, which %tpnum shows
            // as number 3.
            List<LogMsg> log = readLog(record(0x20, 600), record(0x50, 660, 2, 99, 118));
            Assert.Equal("GR-1 lost 00/01/01 00:10\r\nend", log[0].createSms(gp, tps));
            Assert.Equal("GR-1 recovered\r\n3 HOTB 10817\r\n", log[1].createSms(gp, tps));
            // Without properties, no SMS is produced.
            Assert.Null(log[0].createSms(null, tps));
        }
    }
}
