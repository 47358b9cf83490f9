/*
 * Exercises the configuration paths end to end: properties and transponder lists written to a
 * connected device and read back, database files exported and imported in binary and text form,
 * and the main window and page views that show and edit them. Shared builders give one fixed
 * property set and a 32-slot transponder array, and two comparers check every public property and
 * thirteen transponder members. Window tests reach private members through reflection and
 * TestUtil.field, switch tab pages with Application.DoEvents, and clear m_modifiedConfig before
 * closing. Transponder.setLOfs sets static state that outlives a single test; sampleTransponders
 * sets it and the device-read window test zeroes it at its end.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GarteRex;
using JForms;
using Xunit;

namespace GarteRex.Tests
{
    public class ConfigurationTests
    {
        /// <summary>
        /// Builds a new object on every call, so a test can mutate one copy and still compare it
        /// against a fresh, untouched one. Every public property gets a non-default value, so a
        /// round trip that drops any of them fails the comparison.
        /// </summary>
        private static GenericProperties sampleProperties()
        {
            GenericProperties gp = new GenericProperties();
            gp.unique_id = "GR-0001"; gp.street_number = "12"; gp.street_name = "Main"; gp.zip_code = "700001";
            gp.city_name = "Bucharest"; gp.country_name = "Romania"; gp.phone = "+40123;+40456"; gp.PIN = "1234";
            gp.gps_lat = "44.43"; gp.gps_long = "26.10"; gp.timezone = -96; gp.sim_apn = "internet,user,pw";
            gp.remote_addr = "localhost"; gp.remote_port = 443; gp.remote_path = "/report";
            // The C# literal "\\n" stores a backslash followed by n, not a newline; later tests
            // expect the window and preview to turn it into a real line break.
            gp.message_power_up = "Up %city\\n%outages"; gp.trig_reports = 0x2F; gp.outage_thr_min = 15;
            gp.interval = 1440; gp.keep_alive_message = "Alive %uid"; gp.transponder_message = "%tpnum %tpname";
            gp.mon_tbase_min = 450; gp.mon_tp_fail_min = 5; gp.number_of_failures = 70000;
            gp.signal_lost_message = "Lost %date %time"; gp.signal_back_message = "Back";
            gp.failtp_loops = 4; gp.failed_message_header = "Failed"; gp.failed_transponder_message = "%tpfreq";
            gp.report_All = true; gp.rcovtp_msg_hdr = "Recovered"; gp.rcovtp_msg_tp = "%tppol";
            // These tp_lof values match the ones passed to Transponder.setLOfs in
            // sampleTransponders.
            gp.tp_tune_msec = 700; gp.tp_lof = new ushort[] { 9750, 10600, 11700 }; gp.tps_id = "list-7";
            gp.th_cmp_param = 200; gp.tp_freq_tune = true;
            return gp;
        }

        /// <summary>
        /// Returns 32 slots because the device and database tests read back into 32-element arrays
        /// and compare lengths. Slots 4 to 31 keep the index constructor, and the first four are
        /// replaced so that several DsqType and SAT_POS values survive the round trip.
        /// </summary>
        private static Transponder[] sampleTransponders()
        {
            // Static call: it changes state shared by every Transponder, so it must come before
            // the transponders are built.
            Transponder.setLOfs(new ushort[] { 9750, 10600, 11700 });
            Transponder[] tps = Enumerable.Range(0, 32).Select(i => new Transponder(i)).ToArray();
            tps[0] = new Transponder(11953, POLARIZATION.HORIZONTAL, 27500, DVB_STD.DVB_S2) { NickName = "Sat1" };
            tps[0].DiseqType = DsqType.DiSEqC_1_0; tps[0].SatPos = SAT_POS.SAT_B;
            tps[0].MinMER = 8.5f; tps[0].MinLevel = 45f; tps[0].voltage = true;
            tps[1] = new Transponder(10817, POLARIZATION.VERTICAL, 22000, DVB_STD.DVB_S1) { NickName = "Uni1" };
            tps[1].DiseqType = DsqType.Unicable_I; tps[1].SatPos = SAT_POS.SAT_B; tps[1].UB = 3;
            tps[2] = new Transponder(12188, POLARIZATION.HORIZONTAL, 30000, DVB_STD.DVB_S2) { NickName = "U2" };
            tps[2].DiseqType = DsqType.Unicable_II; tps[2].UB = 20; tps[2].SatPos = SAT_POS.SAT_D;
            tps[3] = new Transponder(11000, POLARIZATION.VERTICAL, 1000, DVB_STD.DVB_S1);
            tps[3].DiseqType = DsqType.DiSEqC_1_1; tps[3].SatPos = SAT_POS.SAT_C;
            return tps;
        }

        /// <summary>
        /// Walks the public properties by reflection, so any property added later is compared
        /// automatically.
        /// </summary>
        private static void assertSameProperties(GenericProperties expected, GenericProperties actual)
        {
            foreach (PropertyInfo p in typeof(GenericProperties).GetProperties())
            {
                object e = p.GetValue(expected, null), a = p.GetValue(actual, null);
                // Arrays need Assert.Equal's element-by-element comparison; object.Equals on two
                // arrays compares only the references.
                if (e is ushort[]) Assert.Equal((ushort[])e, (ushort[])a);
                else Assert.True(Equals(e, a), p.Name + ": " + e + " != " + a);
            }
            // The reflection loop sees only public properties, so these two members are compared
            // by name as well, whether they are fields or properties.
            Assert.Equal(expected.th_cmp_param, actual.th_cmp_param);
            Assert.Equal(expected.tp_freq_tune, actual.tp_freq_tune);
        }

        /// <summary>
        /// Both arrays must have the same length and every slot must be non-null, because each
        /// member is read from e and a.
        /// </summary>
        private static void assertSameTransponders(Transponder[] expected, Transponder[] actual)
        {
            Assert.Equal(expected.Length, actual.Length);
            for (int i = 0; i < expected.Length; i++)
            {
                Transponder e = expected[i], a = actual[i];
                // Packing the thirteen members into one object array gives a single assertion
                // whose failure message shows both sets side by side.
                Assert.Equal(new object[] { e.NickName, e.RealFrequency, e.Frequency, e.Polarization, e.SymbolRate, e.Standard,
                        e.DiseqType, e.SatPos, e.UB, e.MinMER, e.MinLevel, e.voltage, e.unicable },
                    new object[] { a.NickName, a.RealFrequency, a.Frequency, a.Polarization, a.SymbolRate, a.Standard,
                        a.DiseqType, a.SatPos, a.UB, a.MinMER, a.MinLevel, a.voltage, a.unicable });
            }
        }

        /// <summary>
        /// Checks a full write and read against the device, then checks that an out-of-range value
        /// and a lost connection each fail with a distinct error.
        /// </summary>
        [Fact]
        public void WriteToDeviceThenReadBackGivesEveryTagAndTransponder()
        {
            BootLib lib = TestUtil.connectedDevice();
            GenericProperties gp = sampleProperties();
            Transponder[] tps = sampleTransponders();
            BootLibErrors err;
            Assert.True(lib.exportProperties(gp, out err));
            Assert.True(lib.exportTransponders(tps));

            GenericProperties read = new GenericProperties();
            // importTransponders fills this caller-sized array, so it has to match the 32 slots
            // written.
            Transponder[] readTps = new Transponder[32];
            Assert.True(lib.importProperties(read));
            Assert.True(lib.importTransponders(readTps));
            assertSameProperties(gp, read);
            assertSameTransponders(tps, readTps);

            // A 256-character city name must be rejected before anything is written, and it is
            // reported as WrongConfigFile.
            gp.city_name = new string('x', 256);
            Assert.False(lib.exportProperties(gp, out err));
            Assert.Equal(BootLibErrors.WrongConfigFile, err);
            // Once disconnected, even the valid sample fails, and the error changes to
            // PropWriteFailed.
            lib.disconnect();
            Assert.False(lib.exportProperties(sampleProperties(), out err));
            Assert.Equal(BootLibErrors.PropWriteFailed, err);
        }

        [Fact]
        public void ReadFromDeviceShowsTheConfigurationInTheWindow()
        {
            BootLib lib = TestUtil.connectedDevice();
            BootLibErrors err;
            GenericProperties written = sampleProperties();
            written.tp_lof[1] = 10750;
            Assert.True(lib.exportProperties(written, out err));
            Assert.True(lib.exportTransponders(sampleTransponders()));
            using (MainFormImpl form = new MainFormImpl(false))
            {
                form.Show();
                // ReadDevice is private, so it is invoked through reflection, as the menu would
                // call it.
                typeof(MainFormImpl).GetMethod("ReadDevice", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
                PropertyGrid grid = TestUtil.field<PropertyGrid>(form, typeof(MainForm), "propertyGrid");
                Label source = TestUtil.field<Label>(form, typeof(MainForm), "sourceBox");
                assertSameProperties(written, (GenericProperties)grid.SelectedObject);
                Assert.Equal("device", source.Text);
                Transponder sat1 = TestUtil.field<Transponder[]>(form, typeof(MainForm), "m_transpondersList")[0];
                Assert.Equal("Sat1", sat1.NickName);
                // Worked example: 11953 minus the device's second tp_lof entry, 10750, gives 1203,
                // so the horizontal Sat1 transponder is expected to use that entry.
                Assert.Equal(11953u - 10750u, sat1.calcInterFreq());

                TabControl tabs = TestUtil.field<TabControl>(form, typeof(MainForm), "dbTabControl");
                // The page views appear to bind only once their tab is shown, so each page is
                // selected and the message loop is pumped; afterwards the grid must still match
                // and the source label must not gain a '*'.
                foreach (string page in new[] { "powerUpPage", "monitorPage", "noSignalPage", "tpFailurePage" })
                {
                    tabs.SelectedTab = TestUtil.field<TabPage>(form, typeof(MainForm), page);
                    Application.DoEvents();
                }
                PowerUpView powerUp = TestUtil.field<PowerUpView>(form, typeof(MainFormImpl), "powerUpView");
                // The stored backslash-n is shown as a real CRLF in the editor.
                Assert.Equal("Up %city\r\n%outages", TestUtil.field<JTextBox>(powerUp, typeof(PowerUpView), "messageTextBox").Text);
                assertSameProperties(written, (GenericProperties)grid.SelectedObject);
                Assert.Equal("device", source.Text);

                MonitoringView monitoring = TestUtil.field<MonitoringView>(form, typeof(MainFormImpl), "monitoringView");
                // Typing into the monitoring header updates the bound properties straight away and
                // appends '*' to the source label to mark an unsaved edit.
                TestUtil.field<JTextBox>(monitoring, typeof(MonitoringView), "headerTextBox").Text = "Alive at %city";
                Assert.Equal("device*", source.Text);
                // The header text becomes the monitoring message: %city expands to Bucharest.
                Assert.Equal("Alive at Bucharest", ((GenericProperties)grid.SelectedObject).generateMessage(GenericProperties.SMS_TYPE.MONITORING, DateTime.Now));
                Assert.StartsWith("Alive at Bucharest", TestUtil.field<JTextBox>(monitoring, typeof(MonitoringView), "previewTextBox").Text);

                // A read that fails after disconnect must keep the transponder list and the static
                // tp_lof already loaded, so the intermediate frequency is still 1203.
                lib.disconnect();
                typeof(MainFormImpl).GetMethod("ReadDevice", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
                Assert.Equal("Sat1", TestUtil.field<Transponder[]>(form, typeof(MainForm), "m_transpondersList")[0].NickName);
                Assert.Equal(11953u - 10750u, sat1.calcInterFreq());
                // Clears the private modified flag so the window closes with no pending edits
                // recorded.
                typeof(MainForm).GetField("m_modifiedConfig", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, false);
                form.Close();
            }
            // Zeroes the static tp_lof values so later tests do not inherit 10750.
            Transponder.setLOfs(new ushort[3]);
        }

        /// <summary>
        /// With nothing loaded, the source label reads "unknown", and visiting every tab alone must
        /// not mark it modified.
        /// </summary>
        [Fact]
        public void AMessageTypedOnAFreshStartMarksTheConfigurationModified()
        {
            using (MainFormImpl form = new MainFormImpl(false))
            {
                form.Show();
                Label source = TestUtil.field<Label>(form, typeof(MainForm), "sourceBox");
                TabControl tabs = TestUtil.field<TabControl>(form, typeof(MainForm), "dbTabControl");
                foreach (TabPage page in tabs.TabPages)
                {
                    tabs.SelectedTab = page;
                    Application.DoEvents();
                }
                // Passing this check shows that binding the views during the tab visits raised no
                // change.
                Assert.Equal("unknown", source.Text);
                MonitoringView monitoring = TestUtil.field<MonitoringView>(form, typeof(MainFormImpl), "monitoringView");
                TestUtil.field<JTextBox>(monitoring, typeof(MonitoringView), "headerTextBox").Text = "Alive";
                Assert.Equal("unknown*", source.Text);
                typeof(MainForm).GetField("m_modifiedConfig", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, false);
                form.Close();
            }
        }

        /// <summary>
        /// Makes the configuration dirty, then drops a file; the test expects a modal "Warning"
        /// prompt, answers No, and expects the dropped file to load anyway.
        /// </summary>
        [Fact]
        public void ADroppedFileIsLoadedAfterTheUnsavedEditsAreOffered()
        {
            // The extension appended to the temp name picks the binary database format for
            // exportDb.
            string file = Path.GetTempFileName() + ".bin";
            Assert.True(BootLib.getInstance().exportDb(file, new Database(sampleProperties(), sampleTransponders())));
            string prompt = null;
            using (MainFormImpl form = new MainFormImpl(false))
            using (Timer answer = new Timer { Interval = 100 })
            {
                form.Show();
                Label source = TestUtil.field<Label>(form, typeof(MainForm), "sourceBox");
                MonitoringView monitoring = TestUtil.field<MonitoringView>(form, typeof(MainFormImpl), "monitoringView");
                TestUtil.field<JTextBox>(monitoring, typeof(MonitoringView), "headerTextBox").Text = "Alive";
                Assert.Equal("unknown*", source.Text);
                answer.Tick += delegate
                {
                    // The prompt is found as any modal open form other than the main window;
                    // setting its DialogResult closes it and returns No to the caller.
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f != form);
                    if (box != null)
                    {
                        prompt = box.Text;
                        box.DialogResult = DialogResult.No;
                    }
                };
                answer.Start();
                DataObject data = new DataObject(DataFormats.FileDrop, new[] { file });
                // The drop handler is private and ignores its sender here; the event arguments
                // carry a FileDrop DataObject holding the one exported path.
                typeof(MainForm).GetMethod("MainForm_DragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form,
                    new object[] { null, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) });
                Assert.Equal("Warning", prompt);
                // After a successful load the source label shows the file path, with no '*'.
                Assert.Equal(file, source.Text);
                Assert.Equal("Bucharest", ((GenericProperties)TestUtil.field<PropertyGrid>(form, typeof(MainForm), "propertyGrid").SelectedObject).city_name);
                form.Close();
            }
            File.Delete(file);
        }

        /// <summary>
        /// Runs once per format: ".bin" for the binary database and ".txt" for the text form, with
        /// different damage applied to each.
        /// </summary>
        [Theory]
        [InlineData(".bin")]
        [InlineData(".txt")]
        public void DatabaseFileRoundTripsAndBrokenFilesChangeNothing(string extension)
        {
            string file = Path.GetTempFileName() + extension;
            try
            {
                BootLib lib = BootLib.getInstance();
                Assert.True(lib.exportDb(file, new Database(sampleProperties(), sampleTransponders())));
                GenericProperties gp = new GenericProperties();
                Database db = new Database(gp);
                Assert.True(lib.importDb(file, db));
                assertSameProperties(sampleProperties(), gp);
                assertSameTransponders(sampleTransponders(), db.tpList);

                // The text form is kept as a string so that damaged copies can be made by editing
                // known lines; the binary case has no text.
                string good = extension == ".bin" ? null : File.ReadAllText(file);
                byte[] bytes = File.ReadAllBytes(file);
                // Binary damage: drop the last byte ("size") or flip the low bit of byte 20
                // ("crc"). Text damage: append an unknown key, make interval non-numeric, or put a
                // stray G at the start of the tp01 value.
                string[] broken = extension == ".bin"
                    ? new[] { "size", "crc" }
                    : new[] { good + "colour=red\n", good.Replace("interval=1440", "interval=abc"), good.Replace("tp01=", "tp01=G") };
                foreach (string how in broken)
                {
                    if (how == "size") File.WriteAllBytes(file, bytes.Take(bytes.Length - 1).ToArray());
                    else if (how == "crc") { byte[] b = (byte[])bytes.Clone(); b[20] ^= 1; File.WriteAllBytes(file, b); }
                    else File.WriteAllText(file, how);
                    // A fresh target for each damaged file, so a partial import would show up as a
                    // change from the defaults.
                    GenericProperties unchanged = new GenericProperties();
                    Database failed = new Database(unchanged);
                    Assert.False(lib.importDb(file, failed));
                    Assert.Equal(BootLibErrors.WrongConfigFile, failed.lastError);
                    // importDb must be all or nothing: after a failure the properties still equal
                    // a new GenericProperties.
                    assertSameProperties(new GenericProperties(), unchanged);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void UpdateDatabaseWritesACheckedBinFileToTheDevice()
        {
            BootLib lib = TestUtil.connectedDevice();
            string file = Path.GetTempFileName() + ".bin";
            try
            {
                Assert.True(lib.exportDb(file, new Database(sampleProperties(), sampleTransponders())));
                Assert.True(lib.loadBinaryDB(file));
                GenericProperties read = new GenericProperties();
                Transponder[] readTps = new Transponder[32];
                Assert.True(lib.importProperties(read));
                Assert.True(lib.importTransponders(readTps));
                assertSameProperties(sampleProperties(), read);
                assertSameTransponders(sampleTransponders(), readTps);

                // Ten zero bytes stand for a file that fails the checks, so loadBinaryDB must
                // refuse it.
                File.WriteAllBytes(file, new byte[10]);
                Assert.False(lib.loadBinaryDB(file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void KeywordCheckAndMessagesWithWidthAndPercent()
        {
            BootLib lib = BootLib.getInstance();
            // Returns null when every keyword is known; "%%" is a literal percent and a digit
            // width such as "%4country" is allowed.
            Assert.Null(lib.checkForUnknownKey("%city, %4country: 100%% %tpname"));
            // An unknown keyword is returned as typed, with its percent sign.
            Assert.Equal("%cty", lib.checkForUnknownKey("At %uid %cty %zip"));
            // A width with no keyword after it is reported as unknown too.
            Assert.Equal("%5", lib.checkForUnknownKey("width %5 only"));

            GenericProperties gp = sampleProperties();
            gp.signal_lost_message = "Lost in %4city at %date %time, 100%% sure";
            DateTime dt = new DateTime(2026, 3, 4, 5, 6, 0);
            // Worked example: %4city cuts Bucharest to its first 4 characters, "Buch"; 4 March
            // 2026 05:06 formats as "26/03/04" and "05:06"; "100%%" becomes "100%".
            Assert.Equal("Lost in Buch at 26/03/04 05:06, 100% sure", gp.generateMessage(GenericProperties.SMS_TYPE.SIGNAL_LOSS, dt, false));
            // With the last argument false, the stored backslash-n stays as two characters and
            // %outages adds nothing here.
            Assert.Equal("Up Bucharest\\n", gp.generateMessage(GenericProperties.SMS_TYPE.POWER_UP, dt, false));
            // With the last argument true, the same message gains text containing "# ".
            Assert.Contains("# ", gp.generateMessage(GenericProperties.SMS_TYPE.POWER_UP, dt, true));
            // An UNKNOWN message type produces no message at all.
            Assert.Null(gp.generateMessage(GenericProperties.SMS_TYPE.UNKNOWN, dt, true));
        }

        [Fact]
        public void KeywordsWindowListsEveryKeywordOnceAtATime()
        {
            using (MainFormImpl form = new MainFormImpl(false))
            {
                // The menu handler is private and is called twice to check that a second click
                // does not open a second KeywordsForm.
                MethodInfo click = typeof(MainForm).GetMethod("keywordsListToolStripMenuItem_Click", BindingFlags.NonPublic | BindingFlags.Instance);
                click.Invoke(form, new object[] { null, null });
                click.Invoke(form, new object[] { null, null });
                KeywordsForm[] open = Application.OpenForms.OfType<KeywordsForm>().ToArray();
                Assert.Single(open);
                // The window lists one row per entry in BootLib.keywords.
                Assert.Equal(BootLib.keywords.Length, open[0].Controls.OfType<ListView>().Single().Items.Count);
                open[0].Close();
                click.Invoke(form, new object[] { null, null });
                // After the first window is closed, a click must create a new instance instead of
                // reusing the closed one.
                Assert.NotSame(open[0], Application.OpenForms.OfType<KeywordsForm>().Single());
                Application.OpenForms.OfType<KeywordsForm>().Single().Close();
            }
        }

        [Fact]
        public void AutoCompleteOffersTheKeywordsAndInsertsTheChosenOne()
        {
            // The flag passed to createAutoComplete chooses the keyword set: false leaves out the
            // per-transponder keywords such as tpname, and true includes them.
            JTextBox general = new JTextBox(), perTp = new JTextBox();
            AutoCompleteList.createAutoComplete(general, false);
            AutoCompleteList.createAutoComplete(perTp, true);
            string[] offered = general.TextBox.ContextMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
            Assert.Contains("city", offered);
            Assert.DoesNotContain("tpname", offered);
            Assert.Contains("tpname", perTp.TextBox.ContextMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text));

            // The caret sits just after the '%', so choosing "city" must complete the keyword in
            // place without doubling the '%'.
            general.Text = "At %";
            general.TextBox.SelectionStart = general.Text.Length;
            general.TextBox.ContextMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == "city").PerformClick();
            Assert.Equal("At %city", general.Text);
        }

        [Fact]
        public void PowerUpViewEditsTheMessageThresholdAndOptions()
        {
            GenericProperties gp = sampleProperties();
            int changes = 0;
            // Counts ConfigChangedEvent raises; the test needs only at least three across bind and
            // the two edits, not an exact number.
            gp.ConfigChangedEvent += () => changes++;
            PowerUpView view = new PowerUpView();
            view.bind(gp);
            JTextBox preview = TestUtil.field<JTextBox>(view, typeof(PowerUpView), "previewTextBox");
            // The preview turns the stored backslash-n into CRLF, and %outages expands to text
            // that begins with "# ".
            Assert.StartsWith("Up Bucharest\r\n# ", preview.Text);

            TestUtil.field<JTextBox>(view, typeof(PowerUpView), "messageTextBox").Text = "Power %zip";
            Assert.Equal("Power %zip", gp.message_power_up);
            // The preview is rebuilt as soon as the message changes; %zip becomes 700001, and
            // nothing is appended when %outages is absent.
            Assert.Equal("Power 700001", preview.Text);
            TestUtil.field<NumericUpDown>(view, typeof(PowerUpView), "outageThrUpDown").Value = 30;
            Assert.Equal(30, gp.outage_thr_min);
            Assert.True(changes >= 3);
            Assert.True(TestUtil.field<GenericProperties.Options>(view, typeof(PowerUpView), "m_options").b54 == 2);
        }

        [Fact]
        public void PowerUpPageShowsOptionsAndThresholdSetInTheGeneralGrid()
        {
            // Values set on the grid's object before the page is first shown must appear in the
            // view, and an option change must update only the matching bit.
            using (MainFormImpl form = new MainFormImpl(false))
            {
                form.Show();
                GenericProperties gp = (GenericProperties)TestUtil.field<PropertyGrid>(form, typeof(MainForm), "propertyGrid").SelectedObject;
                gp.trig_reports = 8;
                gp.outage_thr_min = 20;
                TabControl tabs = TestUtil.field<TabControl>(form, typeof(MainForm), "dbTabControl");
                tabs.SelectedTab = TestUtil.field<TabPage>(form, typeof(MainForm), "powerUpPage");
                Application.DoEvents();
                PowerUpView view = TestUtil.field<PowerUpView>(form, typeof(MainFormImpl), "powerUpView");
                Assert.Equal(20, TestUtil.field<NumericUpDown>(view, typeof(PowerUpView), "outageThrUpDown").Value);
                // Setting b0 and raising the grid handler by hand turns trig_reports from 8 into
                // 9, while the threshold stays at 20.
                TestUtil.field<GenericProperties.Options>(view, typeof(PowerUpView), "m_options").b0 = true;
                typeof(PowerUpView).GetMethod("optionsGrid_PropertyValueChanged", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { null, null });
                Assert.Equal(9, gp.trig_reports);
                Assert.Equal(20, gp.outage_thr_min);
                Assert.NotNull(TestUtil.field<JTextBox>(view, typeof(PowerUpView), "messageTextBox").TextBox.ContextMenuStrip);
                // MyCategoryAttribute.Equals must return false, not throw, when it is given an
                // unrelated object.
                Assert.False(new MyCategoryAttribute("MAIN").Equals(new object()));
                typeof(MainForm).GetField("m_modifiedConfig", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, false);
                form.Close();
            }
        }

        [Fact]
        public void MonitoringViewLeavesAnOffTimeBaseOff()
        {
            GenericProperties gp = sampleProperties();
            // A base of -1 means the time base is off; bind must keep that value and must not
            // replace it with a default.
            gp.mon_tbase_min = -1;
            MonitoringView view = new MonitoringView();
            view.bind(gp, sampleTransponders());
            Assert.Equal(-1, gp.mon_tbase_min);
            Assert.False(gp.mon_tbase_enabled);
        }
    }
}
