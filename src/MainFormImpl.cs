/*
 * Main window that restores its size, position and last file paths from user settings, adds
 * Normal, Test and Debug views when built with full set, and keeps the shared configuration
 * (m_genProperties plus 32 transponders) bound to the grid, property grid and report views. Device
 * and database reads replace that data, rebind the views and keep SetModifiedConfig subscribed to
 * the live properties object. activeViewPanel tracks the front view and decides which view gets
 * connect, disconnect and timer calls. Closing saves settings and stops the worker, and Dispose
 * unhooks the timer.
 */
namespace GarteRex
{
    using System;
    using System.IO;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Reflection;
    using System.Windows.Forms;
    using JForms;
    using System.Runtime.InteropServices;
    using System.Runtime.ExceptionServices;
    
    public class MainFormImpl : GarteRex.MainForm
    {
        private ToolStripMenuItem viewNormalMenuItem;
        private ToolStripMenuItem viewTestMenuItem;
        private ToolStripMenuItem viewDebugMenuItem;
        private TranspondersGrid transpondersGrid;
        private TabControl testTabControl;
        private DebugView debugView;
        /// <summary>
        /// Fires every 500 ms while the form lives and forwards ticks to the test station or debug
        /// view when one is in front; Dispose unhooks and disposes it.
        /// </summary>
        private Timer myTimer; 
        /// <summary>
        /// Loaded once in the constructor, shared with the debug view, PIN dialogs and SMS test,
        /// and written back in OnFormClosing.
        /// </summary>
        private MyUserSettings mySettings;

        /// <summary>
        /// The view now in front, starting as mainViewPanel; OnConnect, Disconnect and OnTimerTick
        /// compare it by reference with mainViewPanel, testStation1 and debugView.
        /// </summary>
        protected Panel activeViewPanel; 
        protected TestPage testStation1;
        protected SerialNumberPage testSerialPage;
        protected PowerUpView powerUpView;
        protected MonitoringView monitoringView;
        protected ReportNoSignalView noSignalView;
        protected ReportTpFailureView tpFailureView;

        /// <summary>
        /// When full is false, testTabControl, testStation1, testSerialPage and debugView stay
        /// null, and the View menu is hidden, so only the normal view is ever active.
        /// </summary>
        public MainFormImpl([MarshalAs(UnmanagedType.U1)] bool full) : base()
        {   
            myTimer = new Timer();
            if (myTimer != null)
            {
                myTimer.Interval = 500;
                myTimer.Start();
                myTimer.Tick += new EventHandler(this.OnTimerTick);
            }

            mySettings = new MyUserSettings();

            FormClosing += new FormClosingEventHandler(OnFormClosing);
            Size = mySettings.FormSize;
            Location = mySettings.FormLocation;
            if (mySettings.FormMaximized)
            {
                WindowState = FormWindowState.Maximized;
            }
            
            // With no remembered firmware file the dialog opens in the documents folder; otherwise
            // it reopens on the last file's folder and name.
            if (mySettings.FirmwareFile.Length == 0)
            {
                this.openFirmwareFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);                
            }
            else if (mySettings.FirmwareFile.Length > 0)
            {
                openFirmwareFileDialog.InitialDirectory = Path.GetDirectoryName(mySettings.FirmwareFile);
                openFirmwareFileDialog.FileName = Path.GetFileName(mySettings.FirmwareFile);
            }

            // An empty remembered config path leaves the database dialog at its default folder.
            if (mySettings.ConfigFile.Length > 0)
            {
                openDbFileDialog.InitialDirectory = Path.GetDirectoryName(mySettings.ConfigFile);
                openDbFileDialog.FileName = Path.GetFileName(mySettings.ConfigFile);
            }
            
            this.viewNormalMenuItem = new ToolStripMenuItem("Normal");
            // Normal starts checked to match activeViewPanel, which is set to mainViewPanel below.
            this.viewNormalMenuItem.Checked = true;
            this.viewNormalMenuItem.CheckOnClick = true;
            this.viewTestMenuItem = new ToolStripMenuItem("Test");
            this.viewTestMenuItem.CheckOnClick = true;
            this.viewDebugMenuItem = new ToolStripMenuItem("Debug");
            this.viewDebugMenuItem.CheckOnClick = true;
            
            viewToolStripMenuItem.Enabled = full;
            viewToolStripMenuItem.Visible = full;

            Assembly exe = Assembly.GetExecutingAssembly();

            this.activeViewPanel = this.mainViewPanel;
            
            // adding event handlers manualy
            disablePINCheckingMenuItem.Click += new EventHandler(disablePINCheckingMenuItemClick);
            // The PIN menu handlers are wired in both modes, unlike the view items below.
            enterPINMenuItem.Click += new EventHandler(enterPINMenuItemClick);
            changePinMenuItem.Click += new EventHandler(changePINMenuItemClick);

            if (full)
            {
                // adding event handlers manualy
                this.viewNormalMenuItem.Click += new EventHandler(this.ViewNormalMenuItem_Click);
                this.viewTestMenuItem.Click += new EventHandler(this.ViewTestMenuItem_Click);
                this.viewDebugMenuItem.Click += new EventHandler(this.ViewDebugMenuItem_Click);

                this.viewToolStripMenuItem.DropDownItems.Add(this.viewNormalMenuItem);
                this.viewToolStripMenuItem.DropDownItems.Add(this.viewTestMenuItem);
                
                this.viewToolStripMenuItem.DropDownItems.Add(this.viewDebugMenuItem);

                this.testTabControl = new TabControl();
                // Layout is suspended while the tab pages are added and resumed once after the
                // control is placed in middlePanel.
                this.testTabControl.SuspendLayout();
                this.testTabControl.Dock = DockStyle.Fill;

                CreateTestStation1();
                this.testSerialPage = new SerialNumberPage();
                this.testTabControl.Controls.Add(testSerialPage);

                middlePanel.Controls.Add(this.testTabControl);

                this.testTabControl.ResumeLayout(false);

                // The debug view gets the settings and worker and is subscribed to device
                // connection, modem answer and modem command events.
                this.debugView = new DebugView(this.mySettings, m_worker);
                middlePanel.Controls.Add(this.debugView);
                devConnectionEventHandler += debugView.OnDevConnection;
                modemAnswerEventHandler += debugView.OnModemAnswer;
                modemCmdEventHandler += debugView.OnModemCmd;
                
            } // if (full)

            this.transpondersGrid = new TranspondersGrid();
            this.transpondersGrid.Dock = DockStyle.Fill;
            this.transpondersGrid.Location = new Point(3, 3);
            this.transpondersGrid.Name = "transpondersGrid";
            this.transpondersGrid.Size = new Size(746, 468);
            this.transpondersGrid.TabIndex = 0;
            this.transpondersTabPage.Controls.Add(this.transpondersGrid);

            // Always 32 default transponders, indices 0 to 31, so the views have data before any
            // device or file is read.
            m_transpondersList = new Transponder[32];
            int tpIdx = 0;
            do
            {
                m_transpondersList[tpIdx] = new Transponder(tpIdx);
                tpIdx++;
            }
            while (tpIdx < 32);
            
            this.transpondersGrid.setDataSource(m_transpondersList, m_genProperties);
            // Both a cell edit and a global transponder parameter change mark the configuration as
            // modified.
            this.transpondersGrid.grid.CellValueChanged += new DataGridViewCellEventHandler(tpsGrid_CellValueChanged);
            this.transpondersGrid.GlobalTpParamEvent += SetModifiedConfig;

            this.powerUpView = new PowerUpView();
            this.powerUpView.bind(m_genProperties);
            this.powerUpPage.Controls.Add(this.powerUpView);

            this.monitoringView = new MonitoringView();
            this.monitorPage.Controls.Add(this.monitoringView);
            this.monitoringView.bind(m_genProperties, m_transpondersList);

            this.noSignalView = new ReportNoSignalView();
            this.noSignalPage.Controls.Add(this.noSignalView);
            this.noSignalView.bind(m_genProperties);
            
            this.tpFailureView = new ReportTpFailureView();
            this.tpFailurePage.Controls.Add(this.tpFailureView);
            this.tpFailureView.bind(m_genProperties, m_transpondersList);
            // Hooked after the views are bound, whose first previews raise a change, so that
            // only later edits of the start-up configuration mark it as modified.
            m_genProperties.ConfigChangedEvent += SetModifiedConfig;

            this.PerformLayout();
        }


        /// <summary>
        /// Removing a newly created delegate works because delegates compare equal when target and
        /// method match.
        /// </summary>
        private void DetachTimerHandler()
        {
            this.myTimer.Tick -= new EventHandler(this.OnTimerTick);
            this.myTimer.Dispose();
        }

        /// <summary>
        /// Imports properties and transponders into new objects so a failed read leaves the current
        /// configuration untouched; then the selected tab decides whether the data feeds the log
        /// view or replaces the configuration.
        /// </summary>
        protected override void ReadDevice()
        {
            bool readResult = false;
            bool trResult = false;
            GenericProperties tempGenProperties = new GenericProperties();
            Transponder[] tempTranspondersList = new Transponder[32];
           
            if (bootLib.importProperties(tempGenProperties))
            {
                readResult = true;
            }
            
            // The device's offsets are set in Transponder's static state before its transponders
            // are imported; each branch below then decides which offsets remain, and only the
            // success branch keeps these.
            Transponder.setLOfs(tempGenProperties.tp_lof);
            if (bootLib.importTransponders(tempTranspondersList))
            {
                trResult = true;
            }

            // On the log tab the read goes to the log fields whatever the import results, and the
            // current configuration and its offsets stay in place.
            if (this.dbTabControl.SelectedTab == this.logTabPage)
            {
                Transponder.setLOfs(m_genProperties.tp_lof);

                m_logGenProperties = tempGenProperties;
                m_logTranspondersList = tempTranspondersList;
                
                m_worker.readLog();
            }
            else if (readResult && trResult)
            {
                // Called before the swap so the user can still save the configuration being
                // replaced.
                checkForUnsavedFile();

                // The replaced object, which controls may still write to, no longer marks the
                // configuration.
                m_genProperties.ConfigChangedEvent -= SetModifiedConfig;
                m_genProperties = tempGenProperties;
                m_transpondersList = tempTranspondersList;

                // tempGenProperties is now m_genProperties, so the handler moves to the live
                // object, and every view is rebound to the new data.
                tempGenProperties.ConfigChangedEvent += SetModifiedConfig;
                propertyGrid.SelectedObject = m_genProperties;
                powerUpView.bind(m_genProperties);
                monitoringView.bind(m_genProperties, m_transpondersList);
                noSignalView.bind(m_genProperties);
                tpFailureView.bind(m_genProperties, m_transpondersList);
                transpondersGrid.setDataSource(m_transpondersList, m_genProperties);

                SetConfigSource(ConfigSource.DEVICE);
            }
            else
            {
                // A failed read keeps the current configuration, and so its offsets.
                Transponder.setLOfs(m_genProperties.tp_lof);
            }
        }

        /// <summary>
        /// On the log tab this clears the device log instead of writing settings; otherwise
        /// properties are written first, and transponders only if that succeeds.
        /// </summary>
        protected override void WriteDevice()
        {
            BootLibErrors err = BootLibErrors.None;

            // log clearing
            if (this.dbTabControl.SelectedTab == this.logTabPage)
            {
                string message = "Are you sure that you want clear whole log from device ?" + "\n" +
                " This operation is irreversible.";
                string title = "Log clearing";
                if (MessageBox.Show(this, message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    m_worker.clearLog();
                }
                // Returns whether or not the user confirmed, so settings are never written from
                // the log tab.
                return;
            }

            // writing settings to device GUI
            if (bootLib.exportProperties(m_genProperties, out err))
            {
                if (!bootLib.exportTransponders(m_transpondersList))
                {
                    // The transponder failure replaces the code, so ShowErrorMsg reports a write
                    // failure.
                    err = BootLibErrors.TpWriteFailed;
                }
                else
                {
                    // A configuration loaded from a file keeps FILE as its source after being
                    // written; any other source becomes DEVICE.
                    if (m_cfgSrc != ConfigSource.FILE)
                    {
                        SetConfigSource(ConfigSource.DEVICE);
                    }

                    MessageBox.Show(this, "The configuration was successfully written into the device.\nPlease disconnect device from USB to test changes.",
                        "GalvaBex", MessageBoxButtons.OK, MessageBoxIcon.Information);

                    return;
                }
            }
            
            // Reached only on a failure; codes ShowErrorMsg does not handle show nothing.
            ShowErrorMsg(err);
        }
  
        /// <summary>
        /// The database is built around the current properties object, which stays in place; only
        /// the transponder list is taken from db.tpList on success, and a failed import changes
        /// nothing.
        /// </summary>
        protected override void ReadDatabase(string fileName)
        {
            Database db = new Database(m_genProperties);
            if (bootLib.importDb(fileName, db))
            {
                if (!this.viewNormalMenuItem.Checked)
                {
                    // Passing the Normal item as sender keeps it checked while DeselectViewItems
                    // unchecks the others.
                    this.ViewNormalMenuItem_Click(this.viewNormalMenuItem, null);
                }

                // Removing before adding leaves exactly one subscription, since removing an absent
                // handler does nothing.
                m_genProperties.ConfigChangedEvent -= SetModifiedConfig;
                m_genProperties.ConfigChangedEvent += SetModifiedConfig;
                propertyGrid.SelectedObject = m_genProperties;
                m_transpondersList = db.tpList;
                powerUpView.bind(m_genProperties);
                monitoringView.bind(m_genProperties, m_transpondersList);
                noSignalView.bind(m_genProperties);
                tpFailureView.bind(m_genProperties, m_transpondersList);
                transpondersGrid.setDataSource(m_transpondersList, m_genProperties);

                SetConfigSource(fileName);
            }
        }

        protected override void SaveDatabase(string fileName)
        {
            // On failure the error comes from db.lastError, not from bootLib.
            Database db = new Database(m_genProperties, m_transpondersList);
            if (bootLib.exportDb(fileName, db))
            {
                SetConfigSource(fileName);
            }
            else
            {
                ShowErrorMsg(db.lastError);
            }
        }

        protected void ViewTestMenuItem_Click(Object sender, EventArgs e)
        {
            // The worker disconnects before entering factory test, so the test pages start from a
            // disconnected device.
            m_worker.disconnect();
            m_worker.enterFactoryTest();

            this.testTabControl.BringToFront();
            // CheckOnClick unchecks an already checked item when clicked; setting Checked here
            // keeps the chosen view checked.
            this.viewTestMenuItem.Checked = true;
            DeselectViewItems(sender);

            // The selected tab is stored; if it is the serial number page, OnConnect, Disconnect
            // and OnTimerTick route nothing to the test views.
            this.activeViewPanel = this.testTabControl.SelectedTab;

            // Station 1 is told to show even when another tab is selected.
            this.testStation1.OnShowView();
        }

        protected void ViewNormalMenuItem_Click(Object sender, EventArgs e)
        {
            // Leaving the test view, or reloading a database, takes the worker out of factory
            // test.
            m_worker.exitFactoryTest();

            mainViewPanel.BringToFront();
            this.viewNormalMenuItem.Checked = true;
            DeselectViewItems(sender);

            this.activeViewPanel = this.mainViewPanel;
        }

        protected void ViewDebugMenuItem_Click(Object sender, EventArgs e)
        {
            m_worker.exitFactoryTest();
            this.viewDebugMenuItem.Checked = true;

            DeselectViewItems(sender);
            this.debugView.BringToFront();
            this.activeViewPanel = this.debugView;
            // Layout is redone after the debug view comes to the front and before it is told it is
            // shown.
            this.PerformLayout();

            this.debugView.OnShowView();
        }
        
        protected void tpsGrid_CellValueChanged(Object sender, DataGridViewCellEventArgs e)
        {
            SetModifiedConfig();
        }

        protected void disablePINCheckingMenuItemClick(Object sender, EventArgs e)
        {
            // The dialog opens only while PIN checking is on; otherwise an information box says it
            // is already disabled.
            if (!BootLib.getInstance().getPinChecking())
            {
                MessageBox.Show(this, "The PIN checking is already disabled.", "GalvaBex", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                // The dialog starts with SimStatus.NOT_INIT rather than the device's status and is
                // switched to disable mode before showing.
                using (PinDialog dialog = new PinDialog(SimStatus.NOT_INIT, this.mySettings))
                {
                    dialog.DisablePinChecking();
                    if (dialog.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
                    {
                        return;
                    }
                }
            }
        }

        protected void enterPINMenuItemClick(Object sender, EventArgs e)
        {
            // This only asks the worker for the SIM status; a PIN prompt follows only when
            // OnSimStatus gets a status at or above PIN_WRONG.
            m_worker.getSimStatus();
        }

        protected void changePINMenuItemClick(Object sender, EventArgs e)
        {
            // Unlike the disable dialog, this one starts with the status BootLib reports now.
            using (PinDialog dialog = new PinDialog(BootLib.getInstance().getSimStatus(), this.mySettings))
            {
                dialog.ChangePIN();
                dialog.ShowDialog(this);
            }
        }

        /// <summary>
        /// Unchecks every View item except the sender, compared by reference; all items are cast to
        /// ToolStripMenuItem.
        /// </summary>
        protected void DeselectViewItems(Object sender)
        {
            for (int i = 0; i < viewToolStripMenuItem.DropDownItems.Count; i++)
            {
                ToolStripMenuItem menuItem = (ToolStripMenuItem)viewToolStripMenuItem.DropDownItems[i];
                if (menuItem != sender)
                {
                    menuItem.Checked = false;
                }
            }
        }


        protected void CreateTestStation1()
        {
            TestPage station = new TestPage();
            station.Text = "Test Station 1";

            // The picture is looked up by the page text, so changing that text changes which
            // picture is found.
            station.pictureBox.Image = AppResManager.getInstance().getPicture(station.Text);
            station.pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            
            // Tests are added in this order: six bootLib checks, then SMS, LED and two tune tests.
            station.AddTest("USB connection", bootLib.testUSBConn);
            station.AddTest("Bootloader and firmware versions", bootLib.testFirmwares);
            station.AddTest("Flash write and read", bootLib.testFlashWriteRead);
            station.AddTest("Communication with 2G/3G", bootLib.testModem);
            station.AddTest("Communication with tuner/demodulator", bootLib.testTunerComm);
            station.AddTest("Voltage levels", bootLib.testVoltages);
            station.AddTest(new SmsTestCtrl(this.mySettings));
            station.AddTest(new LedsTestCtrl());

            
            TuneTestCtrl ctrl = new TuneTestCtrl();
            // The two tune tests use fixed transponders with opposite polarizations and different
            // DVB standards.
            Transponder trans = new Transponder(11953, POLARIZATION.HORIZONTAL, 27500, DVB_STD.DVB_S1);
            ctrl.SetTransponder(trans);
            station.AddTest(ctrl);

            TuneTestCtrl ctrl2 = new TuneTestCtrl();
            Transponder trans2 = new Transponder(10817, POLARIZATION.VERTICAL, 22000, DVB_STD.DVB_S2);
            ctrl2.SetTransponder(trans2);
            station.AddTest(ctrl2);

            this.testStation1 = station;
            this.testTabControl.Controls.Add(station);
        }

        /// <summary>
        /// Only TpWriteFailed and WrongConfigFile show a message; any other code is ignored.
        /// </summary>
        protected void ShowErrorMsg(BootLibErrors err)
        {
            if (err == BootLibErrors.TpWriteFailed)
            {
                System.Windows.Forms.MessageBox.Show(this, "Write to device failed.", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
            else if (err == BootLibErrors.WrongConfigFile)
            {
                System.Windows.Forms.MessageBox.Show(this, "Wrong keys or parameters.", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Main and debug views take the base connect handling, station 1 its own, and any other
        /// front view, such as the serial number page, gets nothing.
        /// </summary>
        protected override void OnConnect()
        {
            Panel activePanel = this.activeViewPanel;
            if (activePanel == this.mainViewPanel)
            {
                base.OnConnect();
            }
            else
            {
                TestPage testStation1 = this.testStation1;
                if (activePanel == testStation1)
                {
                    testStation1.OnConnect();
                }
                else if (activePanel == this.debugView)
                {
                    base.OnConnect();
                }
            }
        }

        protected override void Disconnect()
        {
            // The base disconnect always runs first; station 1 is told afterwards only when it is
            // in front.
            base.Disconnect();

            TestPage testStation1 = this.testStation1;
            if (this.activeViewPanel == testStation1)
            {
                testStation1.OnDisconnect();
            }
        }

        protected override void OnSimStatus(SimStatus simStatus)
        {
            // This relies on the enum order: every status from PIN_WRONG up opens the PIN dialog
            // and leaves the menu items unchanged.
            if (simStatus >= SimStatus.PIN_WRONG)
            {               
                using (PinDialog dialog = new PinDialog(simStatus, this.mySettings))
                {
                    if (dialog.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
                    {
                        return;
                    }

                    // After an accepted dialog the status is asked for again, so a wrong PIN
                    // prompts again until accepted or cancelled.
                    m_worker.getSimStatus();
                }
                return;
            }


            // Below PIN_WRONG, entering a PIN is offered unless the status is PIN_OK, and
            // disabling checking only when it is PIN_OK.
            bool enterPin = !(simStatus == SimStatus.PIN_OK);
            this.enterPINMenuItem.Enabled = enterPin;

            bool disablePin = (simStatus == SimStatus.PIN_OK);
            this.disablePINCheckingMenuItem.Enabled = disablePin;           
        }

        /// <summary>
        /// Each 500 ms tick reaches at most one view, station 1 or the debug view, whichever is in
        /// front.
        /// </summary>
        protected void OnTimerTick(Object sender, EventArgs e)
        {
            TestPage testStation1; 
            if (this.activeViewPanel == (testStation1 = this.testStation1))
            {
                testStation1.OnTimerTick(sender, e);
            }

            DebugView debugView; 
            if (activeViewPanel == (debugView = this.debugView))
            {
                debugView.OnTimerTick();
            }
        }

        protected void OnFormClosing(Object sender, FormClosingEventArgs e)
        {
            // Unsaved changes are offered for saving before any settings are stored.
            checkForUnsavedFile();

            if (this.debugView != null)
            {
                debugView.OnFormClosing(this.mySettings);
            }

            // Size and location are stored only from the normal state, so a maximized or minimized
            // window keeps the last restored geometry.
            if(this.WindowState == FormWindowState.Normal)
            {
                this.mySettings.FormSize = this.Size;
                this.mySettings.FormLocation = this.Location;
            }
            this.mySettings.FormMaximized = (this.WindowState == FormWindowState.Maximized);
            // The next start reopens the dialogs on the last used files; with no firmware file
            // chosen yet, it opens the documents folder again.
            this.mySettings.FirmwareFile = (openFirmwareFileDialog.SafeFileName.Length == 0) ? "" : Path.Combine(openFirmwareFileDialog.InitialDirectory, openFirmwareFileDialog.SafeFileName);
            // The config path is always stored as folder plus the dialog's file name.
            this.mySettings.ConfigFile = Path.Combine(openDbFileDialog.InitialDirectory, openDbFileDialog.SafeFileName);
            this.mySettings.Save();

            // The worker is stopped last, after settings are saved.
            m_worker.stop();
        }

        /// <summary>
        /// When disposing, the timer is unhooked first, and base.Dispose(true) sits in finally so
        /// it runs even if that throws; otherwise only base.Dispose(false) runs.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            if (A_0)
            {
                try
                {
                    this.DetachTimerHandler();
                }
                finally
                {
                    base.Dispose(true);
                }                
            }
            else
            {
                base.Dispose(false);                               
            }
        }
    }
}
