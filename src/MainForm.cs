/*
 * Abstract Windows Forms main window for a device tool. It builds the connection, firmware,
 * database, configuration and log controls, and leaves device and database I/O and SIM status
 * handling to subclasses through abstract methods. The constructor starts a Worker at once, and
 * the worker reports back through ProgressChanged. A State object there drives the connection,
 * SIM, firmware and modem updates, a List<LogMsg> refills the log tab, and a report with no user
 * state moves the progress bar. m_connected and m_userDisconnected are shared by OnConnect,
 * OnConnected, Disconnect and OnActivated. m_cfgSrc, m_configFile, m_modifiedConfig and the source
 * label track where the configuration came from and whether it is unsaved, and the file actions
 * consult them before loading or saving.
 */
using System;
using System.IO;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.ConstrainedExecution;
using System.Runtime.ExceptionServices;

namespace GarteRex
{
    public abstract class MainForm : Form
    {
        private System.Windows.Forms.TextBox firmwareBox;
        private System.Windows.Forms.Label firmwareLabel;
        private System.Windows.Forms.Button connectButton;
        private System.Windows.Forms.Button updateFirmwareButton;
        protected System.Windows.Forms.OpenFileDialog openFirmwareFileDialog;
        protected System.Windows.Forms.Button uploadDbButton;
        protected System.Windows.Forms.OpenFileDialog openDbFileDialog;
        protected System.Windows.Forms.TabControl dbTabControl;
        protected System.Windows.Forms.TabPage generalTabPage;
        protected System.Windows.Forms.TabPage transpondersTabPage;
        protected System.Windows.Forms.Button readDevButton;
        protected System.Windows.Forms.Button writeDevButton;
        protected System.Windows.Forms.Panel devOperPanel;
        protected System.Windows.Forms.PropertyGrid propertyGrid;
        protected System.Windows.Forms.Button readDbFileButton;
        protected System.Windows.Forms.Button saveDbFileButton;
        protected System.Windows.Forms.MenuStrip menuStrip1;
        protected System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        protected System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        protected System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        protected System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        protected System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        protected System.Windows.Forms.Panel mainViewPanel;
        protected System.Windows.Forms.Panel middlePanel;
        protected System.Windows.Forms.StatusStrip statusStrip;
        protected System.Windows.Forms.ToolStripProgressBar toolStripProgressBar;
        protected System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        protected System.Windows.Forms.ToolStripStatusLabel simStatusLabel;
        protected System.Windows.Forms.ToolStripStatusLabel simStatus;
        protected System.Windows.Forms.TabPage logTabPage;
        private System.Windows.Forms.SplitContainer splitContainer1;
        protected System.Windows.Forms.ListView logListView;
        private System.Windows.Forms.ColumnHeader logEventType;
        private System.Windows.Forms.ColumnHeader logDateTime;
        private System.Windows.Forms.ColumnHeader logOffsetMin;
        private System.Windows.Forms.ColumnHeader logDescColHdr;
        private System.Windows.Forms.ListView logTpsListView;
        private System.Windows.Forms.ColumnHeader tpColumn;
        private System.Windows.Forms.ColumnHeader merColumn;
        private System.Windows.Forms.ColumnHeader powerColumn;
        private System.Windows.Forms.Panel smsPanel;
        private System.Windows.Forms.TextBox smsTextBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolStripMenuItem keywordsListToolStripMenuItem;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label sourceBox;
        private System.Windows.Forms.ToolStripMenuItem openFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem simToolStripMenuItem;
        protected System.Windows.Forms.ToolStripMenuItem disablePINCheckingMenuItem;
        protected System.Windows.Forms.ToolStripMenuItem enterPINMenuItem;
        protected System.Windows.Forms.ToolStripMenuItem changePinMenuItem;
        protected System.Windows.Forms.TabPage powerUpPage;
        protected System.Windows.Forms.TabPage monitorPage;
        protected System.Windows.Forms.TabPage noSignalPage;
        protected System.Windows.Forms.TabPage tpFailurePage;
        private System.ComponentModel.Container components;

        /// <summary>
        /// Shared instance from BootLib.getInstance(); this class uses it to load a binary database
        /// and to check '%' keys in edited strings.
        /// </summary>
        protected BootLib bootLib;
        /// <summary>
        /// Set to true only by OnConnected and back to false only by Disconnect; OnActivated and
        /// OnConnect branch on it.
        /// </summary>
        protected bool m_connected;
        protected bool m_userDisconnected;
        protected string m_lastFirmwareFileName;
        /// <summary>
        /// Edited through propertyGrid; its tp_lof value is passed to Transponder whenever the
        /// Transponders tab is selected.
        /// </summary>
        protected GenericProperties m_genProperties;
        protected Transponder[] m_transpondersList;
        /// <summary>
        /// The log's own properties and transponders, read by showLogMsg to render the selected
        /// entry; this class only reads them.
        /// </summary>
        protected GenericProperties m_logGenProperties;
        protected Transponder[] m_logTranspondersList;
        /// <summary>
        /// Replaced as a whole by OnLog, which adds list view items in list order, so a selected
        /// row index is also an index into this list.
        /// </summary>
        protected List<LogMsg> m_logMsgList;
        protected Worker m_worker;
        protected Form m_keywordList;
        /// <summary>
        /// Raised once by SetModifiedConfig and cleared by either SetConfigSource overload; with
        /// m_cfgSrc and m_configFile it decides whether Save writes directly or the user is asked.
        /// </summary>
        protected bool m_modifiedConfig;
        protected ConfigSource m_cfgSrc;
        protected string m_configFile;

        /// <summary>
        /// Raised with true after OnConnected handles a CONNECTED report, and with false at the end
        /// of Disconnect.
        /// </summary>
        public delegate void DevConnectionEventHandler(bool connected);
        public event DevConnectionEventHandler devConnectionEventHandler;

        /// <summary>
        /// Both events pass on the worker's strData unchanged: the command event for MODEM_AT_CMD
        /// reports and the answer event for MODEM_ANSWER reports.
        /// </summary>
        public delegate void ModemEventHandler(string cmd);
        public event ModemEventHandler modemAnswerEventHandler;
        public event ModemEventHandler modemCmdEventHandler;

        /// <summary>
        /// Controls must exist before the grid gets its object. The two handlers are attached
        /// before RunWorkerAsync starts the worker, so that its first reports reach them.
        /// </summary>
        protected MainForm()
        {
            InitializeComponent();
            bootLib = BootLib.getInstance();
            m_genProperties = new GenericProperties();
            propertyGrid.SelectedObject = m_genProperties;
            m_worker = new Worker();
            m_worker.ProgressChanged += new ProgressChangedEventHandler(backgroundWorker_ProgressChanged);
            m_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted);
            m_worker.RunWorkerAsync();
        }

        /// <summary>
        /// Subclass hooks: SIM status changes, the device read and write buttons, and loading or
        /// saving a database file at a full path.
        /// </summary>
        protected abstract void OnSimStatus(SimStatus simStatus);
        protected abstract void ReadDevice();
        protected abstract void WriteDevice();
        protected abstract void ReadDatabase(string fileName);
        protected abstract void SaveDatabase(string fileName);

        /// <summary>
        /// With disposing true, destroy and DisposeComponents run first, and the finally block
        /// makes sure base.Dispose still runs if either throws; with false only the base cleanup
        /// runs.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try { destroy(); DisposeComponents(); }
                finally { base.Dispose(disposing); }
            }
            else
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Detaches the progress handler so that later worker reports no longer call into the
        /// disposed form. Removing with a new delegate works because delegates compare equal by
        /// target and method.
        /// </summary>
        private void destroy()
        {
            m_worker.ProgressChanged -= new ProgressChangedEventHandler(backgroundWorker_ProgressChanged);
        }

        private void DisposeComponents()
        {
            if (components != null)
            {
                components.Dispose();
            }
        }

        /// <summary>
        /// Events
        /// </summary>
        #region events
        protected override void OnResizeBegin(EventArgs e)
        {
            mainViewPanel.SuspendLayout();	// suspend layout during resize (avoids flicker)
            base.OnResizeBegin(e);
        }

        protected override void OnResizeEnd(EventArgs e)
        {
            mainViewPanel.ResumeLayout();	// resume layout resize
            base.OnResizeEnd(e);
        }

        /// <summary>
        /// The bar's Maximum is 1000, so 0..999 are drawn directly; for example p = 500 shows it
        /// half full. Any other value, such as -1, hides the bar.
        /// </summary>
        protected void OnProgress(int p)
        {
            if (p >= 0 && p <= 999)
            {
                toolStripProgressBar.Value = p;
                toolStripProgressBar.Visible = true;
            }
            else
            {
                toolStripProgressBar.Visible = false;
            }
            // This one value also shows the certificate error box, after the bar has been hidden
            // by the branch above.
            if (p == -912213)
            {
                MessageBox.Show(this, "Write SSL certificate to device failed.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);

            // Every time the form is activated while not connected, a new connect attempt is
            // started, so regaining focus retries the connection, unless the user disconnected.
            if (!m_connected && !m_userDisconnected)
            {
                m_worker.connect();
            }
        }

        private void connectButton_Click(object sender, EventArgs e)
        {
            OnConnect();
        }

        /// <summary>
        /// Dispatches on the report's payload: null user state means a plain progress value, a
        /// State drives the switch, a List&lt;LogMsg&gt; replaces the log, and any other object is
        /// ignored.
        /// </summary>
        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState != null)
            {
                State state = e.UserState as State;
                if (state != null)
                {
                    switch (state.state)
                    {
                        // OnConnected runs before the event, so listeners already see m_connected
                        // set and the buttons enabled.
                        case State.Status.CONNECTED:
                            OnConnected();
                            if (devConnectionEventHandler != null)
                            {
                                devConnectionEventHandler(true);
                            }
                            break;
                        case State.Status.DISCONNECTED:
                            // nothing to do currently
                            break;
                        case State.Status.MODEM_READY:
                            break;
                        case State.Status.SIM_STATUS:
                            // The label shows the worker's text, while the subclass receives the
                            // structured simStatus value.
                            simStatus.Text = state.strData;
                            OnSimStatus(state.simStatus);
                            break;
                        case State.Status.FW_VERSION:
                            // The update button is enabled here as well as in OnConnected, which
                            // also re-enables it after UpdateFirmware disabled it.
                            firmwareBox.Text = state.strData;
                            updateFirmwareButton.Enabled = true;
                            break;
                        case State.Status.MODEM_AT_CMD:
                            if (modemCmdEventHandler != null)
                            {
                                modemCmdEventHandler(state.strData);
                            }
                            break;
                        case State.Status.MODEM_ANSWER:
                            if (modemAnswerEventHandler != null)
                            {
                                modemAnswerEventHandler(state.strData);
                            }
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // The list object is passed to OnLog as is, and the form keeps it as
                    // m_logMsgList.
                    List<LogMsg> l = e.UserState as List<LogMsg>;
                    if (l != null)
                    {
                        OnLog(l);
                    }
                }
            }
            else
            {
                OnProgress(e.ProgressPercentage);
            }
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Builds the layout. Of note: the progress bar's Maximum is 1000, and the device panel and
        /// the firmware and database buttons start disabled until a connection. The File Open item
        /// shares readDbFileButton_Click, and mainViewPanel accepts drops through the two drag
        /// handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.firmwareBox = new System.Windows.Forms.TextBox();
            this.firmwareLabel = new System.Windows.Forms.Label();
            this.connectButton = new System.Windows.Forms.Button();
            this.updateFirmwareButton = new System.Windows.Forms.Button();
            this.openFirmwareFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.uploadDbButton = new System.Windows.Forms.Button();
            this.openDbFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.dbTabControl = new System.Windows.Forms.TabControl();
            this.generalTabPage = new System.Windows.Forms.TabPage();
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.transpondersTabPage = new System.Windows.Forms.TabPage();
            this.logTabPage = new System.Windows.Forms.TabPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.logListView = new System.Windows.Forms.ListView();
            this.logEventType = new System.Windows.Forms.ColumnHeader();
            this.logDateTime = new System.Windows.Forms.ColumnHeader();
            this.logOffsetMin = new System.Windows.Forms.ColumnHeader();
            this.logDescColHdr = new System.Windows.Forms.ColumnHeader();
            this.smsPanel = new System.Windows.Forms.Panel();
            this.smsTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.logTpsListView = new System.Windows.Forms.ListView();
            this.tpColumn = new System.Windows.Forms.ColumnHeader();
            this.merColumn = new System.Windows.Forms.ColumnHeader();
            this.powerColumn = new System.Windows.Forms.ColumnHeader();
            this.readDevButton = new System.Windows.Forms.Button();
            this.writeDevButton = new System.Windows.Forms.Button();
            this.devOperPanel = new System.Windows.Forms.Panel();
            this.readDbFileButton = new System.Windows.Forms.Button();
            this.saveDbFileButton = new System.Windows.Forms.Button();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.simToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.enterPINMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.changePinMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.disablePINCheckingMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.keywordsListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mainViewPanel = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.sourceBox = new System.Windows.Forms.Label();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.simStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.simStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.middlePanel = new System.Windows.Forms.Panel();
            this.powerUpPage = new System.Windows.Forms.TabPage();
            this.monitorPage = new System.Windows.Forms.TabPage();
            this.noSignalPage = new System.Windows.Forms.TabPage();
            this.tpFailurePage = new System.Windows.Forms.TabPage();
            this.dbTabControl.SuspendLayout();
            this.generalTabPage.SuspendLayout();
            this.logTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.smsPanel.SuspendLayout();
            this.devOperPanel.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.mainViewPanel.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.middlePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // firmwareBox
            // 
            this.firmwareBox.Location = new System.Drawing.Point(162, 10);
            this.firmwareBox.Name = "firmwareBox";
            this.firmwareBox.ReadOnly = true;
            this.firmwareBox.ShortcutsEnabled = false;
            this.firmwareBox.Size = new System.Drawing.Size(100, 20);
            this.firmwareBox.TabIndex = 0;
            this.firmwareBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // firmwareLabel
            // 
            this.firmwareLabel.AutoSize = true;
            this.firmwareLabel.Location = new System.Drawing.Point(39, 10);
            this.firmwareLabel.Name = "firmwareLabel";
            this.firmwareLabel.Size = new System.Drawing.Size(89, 13);
            this.firmwareLabel.TabIndex = 1;
            this.firmwareLabel.Text = "Firmware version:";
            // 
            // connectButton
            // 
            this.connectButton.Location = new System.Drawing.Point(668, 10);
            this.connectButton.Name = "connectButton";
            this.connectButton.Size = new System.Drawing.Size(100, 23);
            this.connectButton.TabIndex = 2;
            this.connectButton.Text = "connect";
            this.connectButton.UseVisualStyleBackColor = true;
            this.connectButton.Click += new System.EventHandler(this.connectButton_Click);
            // 
            // updateFirmwareButton
            // 
            this.updateFirmwareButton.AutoSize = true;
            this.updateFirmwareButton.Enabled = false;
            this.updateFirmwareButton.Location = new System.Drawing.Point(320, 10);
            this.updateFirmwareButton.Name = "updateFirmwareButton";
            this.updateFirmwareButton.Size = new System.Drawing.Size(97, 23);
            this.updateFirmwareButton.TabIndex = 3;
            this.updateFirmwareButton.Text = "Update firmware";
            this.updateFirmwareButton.UseVisualStyleBackColor = true;
            this.updateFirmwareButton.Click += new System.EventHandler(this.updateFirmwareButton_Click);
            // 
            // openFirmwareFileDialog
            // 
            this.openFirmwareFileDialog.RestoreDirectory = true;
            // 
            // uploadDbButton
            // 
            this.uploadDbButton.AutoSize = true;
            this.uploadDbButton.Enabled = false;
            this.uploadDbButton.Location = new System.Drawing.Point(443, 10);
            this.uploadDbButton.Name = "uploadDbButton";
            this.uploadDbButton.Size = new System.Drawing.Size(99, 23);
            this.uploadDbButton.TabIndex = 4;
            this.uploadDbButton.Text = "Update database";
            this.uploadDbButton.UseVisualStyleBackColor = true;
            this.uploadDbButton.Click += new System.EventHandler(this.uploadDbButton_Click);
            // 
            // openDbFileDialog
            // 
            this.openDbFileDialog.RestoreDirectory = true;
            this.openDbFileDialog.SupportMultiDottedExtensions = true;
            // 
            // dbTabControl
            // 
            this.dbTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dbTabControl.Controls.Add(this.generalTabPage);
            this.dbTabControl.Controls.Add(this.powerUpPage);
            this.dbTabControl.Controls.Add(this.monitorPage);
            this.dbTabControl.Controls.Add(this.noSignalPage);
            this.dbTabControl.Controls.Add(this.tpFailurePage);
            this.dbTabControl.Controls.Add(this.transpondersTabPage);
            this.dbTabControl.Controls.Add(this.logTabPage);
            this.dbTabControl.Location = new System.Drawing.Point(12, 55);
            this.dbTabControl.Name = "dbTabControl";
            this.dbTabControl.SelectedIndex = 0;
            this.dbTabControl.Size = new System.Drawing.Size(780, 500);
            this.dbTabControl.TabIndex = 5;
            this.dbTabControl.Selected += new System.Windows.Forms.TabControlEventHandler(this.dbTabControl_Selected);
            // 
            // generalTabPage
            // 
            this.generalTabPage.Controls.Add(this.propertyGrid);
            this.generalTabPage.Location = new System.Drawing.Point(4, 22);
            this.generalTabPage.Name = "generalTabPage";
            this.generalTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.generalTabPage.Size = new System.Drawing.Size(772, 474);
            this.generalTabPage.TabIndex = 0;
            this.generalTabPage.Text = "General Parameters";
            this.generalTabPage.UseVisualStyleBackColor = true;
            // 
            // propertyGrid
            // 
            this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid.Font = new System.Drawing.Font("Verdana", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.propertyGrid.LineColor = System.Drawing.SystemColors.ControlDark;
            this.propertyGrid.Location = new System.Drawing.Point(3, 3);
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.propertyGrid.Size = new System.Drawing.Size(766, 468);
            this.propertyGrid.TabIndex = 0;
            this.propertyGrid.ToolbarVisible = false;
            this.propertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
            // 
            // transpondersTabPage
            // 
            this.transpondersTabPage.Location = new System.Drawing.Point(4, 22);
            this.transpondersTabPage.Name = "transpondersTabPage";
            this.transpondersTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.transpondersTabPage.Size = new System.Drawing.Size(772, 474);
            this.transpondersTabPage.TabIndex = 1;
            this.transpondersTabPage.Text = "Transponders";
            this.transpondersTabPage.UseVisualStyleBackColor = true;
            // 
            // logTabPage
            // 
            this.logTabPage.Controls.Add(this.splitContainer1);
            this.logTabPage.Location = new System.Drawing.Point(4, 22);
            this.logTabPage.Name = "logTabPage";
            this.logTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.logTabPage.Size = new System.Drawing.Size(772, 474);
            this.logTabPage.TabIndex = 2;
            this.logTabPage.Text = "Log";
            this.logTabPage.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(3, 3);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.logListView);
            this.splitContainer1.Panel2.Controls.Add(this.smsPanel);
            this.splitContainer1.Panel2.Controls.Add(this.logTpsListView);
            this.splitContainer1.Size = new System.Drawing.Size(766, 468);
            this.splitContainer1.SplitterDistance = 348;
            this.splitContainer1.TabIndex = 0;
            // 
            // logListView
            // 
            this.logListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.logEventType,
            this.logDateTime,
            this.logOffsetMin,
            this.logDescColHdr});
            this.logListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logListView.FullRowSelect = true;
            this.logListView.GridLines = true;
            this.logListView.HideSelection = false;
            this.logListView.Location = new System.Drawing.Point(0, 0);
            this.logListView.MultiSelect = false;
            this.logListView.Name = "logListView";
            this.logListView.Size = new System.Drawing.Size(348, 468);
            this.logListView.TabIndex = 0;
            this.logListView.UseCompatibleStateImageBehavior = false;
            this.logListView.View = System.Windows.Forms.View.Details;
            this.logListView.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.logListView_RetrieveVirtualItem);
            this.logListView.SelectedIndexChanged += new System.EventHandler(this.logListView_SelectedIndexChanged);
            // 
            // logEventType
            // 
            this.logEventType.Text = "Event";
            this.logEventType.Width = 120;
            // 
            // logDateTime
            // 
            this.logDateTime.Text = "Date/Time";
            this.logDateTime.Width = 100;
            // 
            // logOffsetMin
            // 
            this.logOffsetMin.Text = "Offset time [min]";
            this.logOffsetMin.Width = 100;
            // 
            // logDescColHdr
            // 
            this.logDescColHdr.Text = "Description";
            this.logDescColHdr.Width = 400;
            // 
            // smsPanel
            // 
            this.smsPanel.Controls.Add(this.smsTextBox);
            this.smsPanel.Controls.Add(this.label1);
            this.smsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.smsPanel.Location = new System.Drawing.Point(0, 347);
            this.smsPanel.Name = "smsPanel";
            this.smsPanel.Size = new System.Drawing.Size(414, 121);
            this.smsPanel.TabIndex = 1;
            // 
            // smsTextBox
            // 
            this.smsTextBox.AcceptsReturn = true;
            this.smsTextBox.AcceptsTab = true;
            this.smsTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.smsTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.smsTextBox.Location = new System.Drawing.Point(0, 20);
            this.smsTextBox.Multiline = true;
            this.smsTextBox.Name = "smsTextBox";
            this.smsTextBox.ReadOnly = true;
            this.smsTextBox.Size = new System.Drawing.Size(411, 98);
            this.smsTextBox.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(30, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "SMS";
            // 
            // logTpsListView
            // 
            this.logTpsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.tpColumn,
            this.merColumn,
            this.powerColumn});
            this.logTpsListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.logTpsListView.Location = new System.Drawing.Point(0, 0);
            this.logTpsListView.Name = "logTpsListView";
            this.logTpsListView.Size = new System.Drawing.Size(414, 468);
            this.logTpsListView.TabIndex = 0;
            this.logTpsListView.TabStop = false;
            this.logTpsListView.UseCompatibleStateImageBehavior = false;
            this.logTpsListView.View = System.Windows.Forms.View.Details;
            // 
            // tpColumn
            // 
            this.tpColumn.Text = "Transponder";
            this.tpColumn.Width = 89;
            // 
            // merColumn
            // 
            this.merColumn.Text = "MER [db]";
            this.merColumn.Width = 84;
            // 
            // powerColumn
            // 
            this.powerColumn.Text = "Signal Power [dbµV]";
            this.powerColumn.Width = 110;
            // 
            // readDevButton
            // 
            this.readDevButton.AutoSize = true;
            this.readDevButton.Location = new System.Drawing.Point(3, 6);
            this.readDevButton.Name = "readDevButton";
            this.readDevButton.Size = new System.Drawing.Size(101, 23);
            this.readDevButton.TabIndex = 6;
            this.readDevButton.Text = "Read from device";
            this.readDevButton.UseVisualStyleBackColor = true;
            this.readDevButton.Click += new System.EventHandler(this.readDevButton_Click);
            // 
            // writeDevButton
            // 
            this.writeDevButton.AutoSize = true;
            this.writeDevButton.Location = new System.Drawing.Point(124, 6);
            this.writeDevButton.Name = "writeDevButton";
            this.writeDevButton.Size = new System.Drawing.Size(101, 23);
            this.writeDevButton.TabIndex = 7;
            this.writeDevButton.Text = "Write to device";
            this.writeDevButton.UseVisualStyleBackColor = true;
            this.writeDevButton.Click += new System.EventHandler(this.writeDevButton_Click);
            // 
            // devOperPanel
            // 
            this.devOperPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.devOperPanel.Controls.Add(this.writeDevButton);
            this.devOperPanel.Controls.Add(this.readDevButton);
            this.devOperPanel.Enabled = false;
            this.devOperPanel.Location = new System.Drawing.Point(534, 560);
            this.devOperPanel.Name = "devOperPanel";
            this.devOperPanel.Size = new System.Drawing.Size(258, 30);
            this.devOperPanel.TabIndex = 8;
            // 
            // readDbFileButton
            // 
            this.readDbFileButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.readDbFileButton.AutoSize = true;
            this.readDbFileButton.Location = new System.Drawing.Point(12, 566);
            this.readDbFileButton.Name = "readDbFileButton";
            this.readDbFileButton.Size = new System.Drawing.Size(101, 23);
            this.readDbFileButton.TabIndex = 9;
            this.readDbFileButton.Text = "Read from file";
            this.readDbFileButton.UseVisualStyleBackColor = true;
            this.readDbFileButton.Click += new System.EventHandler(this.readDbFileButton_Click);
            // 
            // saveDbFileButton
            // 
            this.saveDbFileButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.saveDbFileButton.AutoSize = true;
            this.saveDbFileButton.Location = new System.Drawing.Point(140, 566);
            this.saveDbFileButton.Name = "saveDbFileButton";
            this.saveDbFileButton.Size = new System.Drawing.Size(101, 23);
            this.saveDbFileButton.TabIndex = 10;
            this.saveDbFileButton.Text = "Save in file";
            this.saveDbFileButton.UseVisualStyleBackColor = true;
            this.saveDbFileButton.Click += new System.EventHandler(this.saveDbFileButton_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.simToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(804, 24);
            this.menuStrip1.TabIndex = 11;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openFileToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.toolStripSeparator1,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // openFileToolStripMenuItem
            // 
            this.openFileToolStripMenuItem.Name = "openFileToolStripMenuItem";
            this.openFileToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
            this.openFileToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
            this.openFileToolStripMenuItem.Text = "Open";
            this.openFileToolStripMenuItem.Click += new System.EventHandler(this.readDbFileButton_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
            this.saveToolStripMenuItem.Text = "Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
            this.saveAsToolStripMenuItem.Text = "Save as";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(143, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.F4)));
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.viewToolStripMenuItem.Text = "View";
            // 
            // simToolStripMenuItem
            // 
            this.simToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.enterPINMenuItem,
            this.changePinMenuItem,
            this.disablePINCheckingMenuItem});
            this.simToolStripMenuItem.Name = "simToolStripMenuItem";
            this.simToolStripMenuItem.Size = new System.Drawing.Size(39, 20);
            this.simToolStripMenuItem.Text = "SIM";
            // 
            // enterPINMenuItem
            // 
            this.enterPINMenuItem.Name = "enterPINMenuItem";
            this.enterPINMenuItem.Size = new System.Drawing.Size(185, 22);
            this.enterPINMenuItem.Text = "Enter PIN";
            // 
            // changePinMenuItem
            // 
            this.changePinMenuItem.Name = "changePinMenuItem";
            this.changePinMenuItem.Size = new System.Drawing.Size(185, 22);
            this.changePinMenuItem.Text = "Change PIN";
            // 
            // disablePINCheckingMenuItem
            // 
            this.disablePINCheckingMenuItem.Enabled = false;
            this.disablePINCheckingMenuItem.Name = "disablePINCheckingMenuItem";
            this.disablePINCheckingMenuItem.Size = new System.Drawing.Size(185, 22);
            this.disablePINCheckingMenuItem.Text = "Disable PIN checking";
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.keywordsListToolStripMenuItem,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // keywordsListToolStripMenuItem
            // 
            this.keywordsListToolStripMenuItem.Name = "keywordsListToolStripMenuItem";
            this.keywordsListToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.keywordsListToolStripMenuItem.Text = "Keywords list";
            this.keywordsListToolStripMenuItem.Click += new System.EventHandler(this.keywordsListToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // mainViewPanel
            // 
            this.mainViewPanel.AllowDrop = true;
            this.mainViewPanel.Controls.Add(this.label2);
            this.mainViewPanel.Controls.Add(this.sourceBox);
            this.mainViewPanel.Controls.Add(this.devOperPanel);
            this.mainViewPanel.Controls.Add(this.dbTabControl);
            this.mainViewPanel.Controls.Add(this.saveDbFileButton);
            this.mainViewPanel.Controls.Add(this.readDbFileButton);
            this.mainViewPanel.Controls.Add(this.uploadDbButton);
            this.mainViewPanel.Controls.Add(this.updateFirmwareButton);
            this.mainViewPanel.Controls.Add(this.connectButton);
            this.mainViewPanel.Controls.Add(this.firmwareLabel);
            this.mainViewPanel.Controls.Add(this.firmwareBox);
            this.mainViewPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainViewPanel.Location = new System.Drawing.Point(0, 0);
            this.mainViewPanel.Name = "mainViewPanel";
            this.mainViewPanel.Size = new System.Drawing.Size(804, 594);
            this.mainViewPanel.TabIndex = 12;
            this.mainViewPanel.DragDrop += new System.Windows.Forms.DragEventHandler(this.MainForm_DragDrop);
            this.mainViewPanel.DragEnter += new System.Windows.Forms.DragEventHandler(this.MainForm_DragEnter);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(39, 36);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(44, 13);
            this.label2.TabIndex = 12;
            this.label2.Text = "Source:";
            // 
            // sourceBox
            // 
            this.sourceBox.AutoSize = true;
            this.sourceBox.Location = new System.Drawing.Point(100, 36);
            this.sourceBox.Margin = new System.Windows.Forms.Padding(4);
            this.sourceBox.Name = "sourceBox";
            this.sourceBox.Size = new System.Drawing.Size(51, 13);
            this.sourceBox.TabIndex = 11;
            this.sourceBox.Text = "unknown";
            // 
            // statusStrip
            // 
            this.statusStrip.BackColor = System.Drawing.SystemColors.ControlLight;
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripProgressBar,
            this.toolStripStatusLabel1,
            this.simStatus,
            this.simStatusLabel});
            this.statusStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.statusStrip.Location = new System.Drawing.Point(0, 622);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(804, 24);
            this.statusStrip.TabIndex = 11;
            // 
            // toolStripProgressBar
            // 
            this.toolStripProgressBar.Maximum = 1000;
            this.toolStripProgressBar.MergeAction = System.Windows.Forms.MergeAction.Insert;
            this.toolStripProgressBar.MergeIndex = 0;
            this.toolStripProgressBar.Name = "toolStripProgressBar";
            this.toolStripProgressBar.Size = new System.Drawing.Size(400, 18);
            this.toolStripProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.toolStripProgressBar.Visible = false;
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(0, 19);
            // 
            // simStatus
            // 
            this.simStatus.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.simStatus.BorderStyle = System.Windows.Forms.Border3DStyle.Raised;
            this.simStatus.Name = "simStatus";
            this.simStatus.Size = new System.Drawing.Size(57, 19);
            this.simStatus.Text = "unknown";
            // 
            // simStatusLabel
            // 
            this.simStatusLabel.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.simStatusLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.simStatusLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.simStatusLabel.Name = "simStatusLabel";
            this.simStatusLabel.Size = new System.Drawing.Size(71, 19);
            this.simStatusLabel.Text = "SIM status :";
            // 
            // middlePanel
            // 
            this.middlePanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.middlePanel.Controls.Add(this.mainViewPanel);
            this.middlePanel.Location = new System.Drawing.Point(0, 25);
            this.middlePanel.Name = "middlePanel";
            this.middlePanel.Size = new System.Drawing.Size(804, 594);
            this.middlePanel.TabIndex = 11;
            // 
            // powerUpPage
            // 
            this.powerUpPage.Location = new System.Drawing.Point(4, 22);
            this.powerUpPage.Name = "powerUpPage";
            this.powerUpPage.Padding = new System.Windows.Forms.Padding(3);
            this.powerUpPage.Size = new System.Drawing.Size(772, 474);
            this.powerUpPage.TabIndex = 3;
            this.powerUpPage.Text = "Power-Up";
            this.powerUpPage.UseVisualStyleBackColor = true;
            // 
            // monitorPage
            // 
            this.monitorPage.Location = new System.Drawing.Point(4, 22);
            this.monitorPage.Name = "monitorPage";
            this.monitorPage.Padding = new System.Windows.Forms.Padding(3);
            this.monitorPage.Size = new System.Drawing.Size(772, 474);
            this.monitorPage.TabIndex = 4;
            this.monitorPage.Text = "Monitoring";
            this.monitorPage.UseVisualStyleBackColor = true;
            // 
            // noSignalPage
            // 
            this.noSignalPage.Location = new System.Drawing.Point(4, 22);
            this.noSignalPage.Name = "noSignalPage";
            this.noSignalPage.Padding = new System.Windows.Forms.Padding(3);
            this.noSignalPage.Size = new System.Drawing.Size(772, 474);
            this.noSignalPage.TabIndex = 4;
            this.noSignalPage.Text = "No Signal";
            this.noSignalPage.UseVisualStyleBackColor = true;
            // 
            // tpFailurePage
            // 
            this.tpFailurePage.Location = new System.Drawing.Point(4, 22);
            this.tpFailurePage.Name = "tpFailurePage";
            this.tpFailurePage.Padding = new System.Windows.Forms.Padding(3);
            this.tpFailurePage.Size = new System.Drawing.Size(772, 474);
            this.tpFailurePage.TabIndex = 4;
            this.tpFailurePage.Text = "Tp-Failure";
            this.tpFailurePage.UseVisualStyleBackColor = true;
            // 
            // MainForm
            // 
            this.TopLevel = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(804, 646);
            this.Controls.Add(this.middlePanel);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(820, 680);
            this.Name = "MainForm";
            this.Text = "GalvaBex";
            this.dbTabControl.ResumeLayout(false);
            this.generalTabPage.ResumeLayout(false);
            this.logTabPage.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.smsPanel.ResumeLayout(false);
            this.smsPanel.PerformLayout();
            this.devOperPanel.ResumeLayout(false);
            this.devOperPanel.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.mainViewPanel.ResumeLayout(false);
            this.mainViewPanel.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.middlePanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Disables the button and hands the file to the worker, so the update runs off the UI
        /// thread; the button comes back on a later FW_VERSION or CONNECTED report.
        /// </summary>
        private void UpdateFirmware(string fileName)
        {
            updateFirmwareButton.Enabled = false;
            m_worker.updateFirmware(fileName);
        }

        /// <summary>
        /// Runs loadBinaryDB on the UI thread. The button is off only while the call runs, and if
        /// the call throws, the line that re-enables it is not reached.
        /// </summary>
        private void UpdateDatabase(string fileName)
        {
            uploadDbButton.Enabled = false;
            bootLib.loadBinaryDB(fileName);
            uploadDbButton.Enabled = true;
        }

        protected virtual void OnConnect()
        {
            // The same button toggles the connection: it connects when disconnected and
            // disconnects when connected.
            // After a disconnect click, activating the form connects no more until connect is
            // clicked.
            m_userDisconnected = m_connected;
            if (!m_connected)
            {
                m_worker.connect();
            }
            else
            {
                Disconnect();
            }
        }

        protected virtual void OnConnected()
        {
            // m_connected is set only here, on the CONNECTED report, not when connect is called,
            // so OnActivated can still retry while a connection is pending; the worker skips a
            // connect that finds the device connected.
            m_connected = true;
            updateFirmwareButton.Enabled = true;
            uploadDbButton.Enabled = true;
            devOperPanel.Enabled = true;
            connectButton.Text = "disconnect";
        }

        /// <summary>
        /// Clears m_connected before asking the worker to disconnect, then returns every
        /// connection-bound control to its start state. m_cfgSrc and m_modifiedConfig are left
        /// unchanged.
        /// </summary>
        protected virtual void Disconnect()
        {
            m_connected = false;
            m_worker.disconnect();
            firmwareBox.Text = "";
            connectButton.Text = "connect";
            updateFirmwareButton.Enabled = false;
            uploadDbButton.Enabled = false;
            devOperPanel.Enabled = false;

            if (devConnectionEventHandler != null)
            {
                devConnectionEventHandler(false);
            }
            // Only a configuration read from the device is relabelled, including the starred form
            // SetModifiedConfig produces; a file name stays on the label.
            if (sourceBox.Text == "device" || sourceBox.Text == "device*")
            {
                sourceBox.Text = "unknown";
            }
        }

        /// <summary>
        /// Does nothing unless there are unsaved changes. A file-backed configuration is saved to
        /// the same path, and any other configuration goes through the Save dialog. There is no
        /// cancel choice, so No just lets the caller go on.
        /// </summary>
        protected void checkForUnsavedFile()
        {
            if (m_modifiedConfig)
            {
                DialogResult res;
                string caption = "Warning";
                if(m_cfgSrc == ConfigSource.FILE)
                {
                    string msg = String.Format("The configuration file is not saved:\n {0}\nWould you like to save it ?", m_configFile);
                    res = MessageBox.Show(this, msg, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (res == DialogResult.Yes)
                    {
                        SaveDatabase(m_configFile);
                    }
                }
                else
                {
                    string  msg = String.Format("The configuration is not saved.\nWould you like to save it in file ?");
                    res = MessageBox.Show(this, msg, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (res == DialogResult.Yes)
                    {
                        // The handler does not use sender or e, so nulls are enough here.
                        saveDbFileButton_Click(null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Out-of-range indices, such as -1 or Count, do nothing and leave the previous entry on
        /// screen. The transponder list is cleared before any refill, and a null SMS empties the
        /// text box.
        /// </summary>
        protected void showLogMsg(int idx)
        {
            String sms;
 
            if(m_logMsgList != null && idx < m_logMsgList.Count && idx >= 0)
            {
                logTpsListView.Items.Clear();
                LogMsg lm = m_logMsgList[idx];
                if (lm.hasTpList())
                {
                    lm.fillTpList(m_logGenProperties, m_logTranspondersList, logTpsListView);
                }
                sms = lm.createSms(m_logGenProperties, m_logTranspondersList);
                if (sms != null)
                {
                    smsTextBox.Text = sms;
                }
                else
                {
                    smsTextBox.Text = "";
                }
            }
        }

        /// <summary>
        /// Marks the configuration modified only on the first change. A '*' is added to a label
        /// longer than two characters that does not already end in one: "device" becomes "device*",
        /// and "unknown" becomes "unknown*".
        /// </summary>
        protected void SetModifiedConfig()
        {
            if (!m_modifiedConfig)
            {
                String s = String.Copy(sourceBox.Text);
                if (s.Length > 2 && s[s.Length - 1] != '*')
                {
                    sourceBox.Text = s + "*";
                }
                m_modifiedConfig = true;
            }
        }

        /// <summary>
        /// Marks the configuration as coming from this path, shows the full path on the label, and
        /// clears the modified flag.
        /// </summary>
        protected void SetConfigSource(String fileName)
        {
            m_cfgSrc = ConfigSource.FILE;
            m_configFile = fileName;
            sourceBox.Text = fileName;
            m_modifiedConfig = false;
        }

        /// <summary>
        /// Only UNKNOWN and DEVICE change the label. Passing FILE here records the source but
        /// leaves the label and m_configFile as they were.
        /// </summary>
        protected void SetConfigSource(ConfigSource src)
        {
            if (src == ConfigSource.UNKNOWN)
            {
                sourceBox.Text = "unknown";
            }
            else if (src == ConfigSource.DEVICE)
            {
                sourceBox.Text = "device";
            }
            m_cfgSrc = src;
            m_modifiedConfig = false;
        }


        private void updateFirmwareButton_Click(object sender, EventArgs e)
        {
            openFirmwareFileDialog.Filter = "hex files (*.hex)|*.hex";
            if (openFirmwareFileDialog.ShowDialog().Equals(DialogResult.OK))
            {
                // Remembering the folder makes the next firmware dialog open where this file was
                // found.
                openFirmwareFileDialog.InitialDirectory = System.IO.Path.GetDirectoryName(openFirmwareFileDialog.FileName);
                UpdateFirmware(openFirmwareFileDialog.FileName);
            }
        }

        private void uploadDbButton_Click(object sender, EventArgs e)
        {
            openDbFileDialog.Filter = "db files (*.bin)|*.bin";
            // This dialog is shared with Open, so picking a file here also changes the name and
            // folder that the Open and Save dialogs start from.
            if (openDbFileDialog.ShowDialog().Equals(DialogResult.OK))
            {
                UpdateDatabase(openDbFileDialog.FileName);
            }
        }

        private void readDevButton_Click(object sender, EventArgs e)
        {
            ReadDevice();
        }

        private void writeDevButton_Click(object sender, EventArgs e)
        {
            WriteDevice();
        }

        /// <summary>
        /// The dialog starts from the Open dialog's folder and name. After a save, the folder goes
        /// to InitialDirectory and only the bare file name to FileName, so both dialogs pick up
        /// where this one ended.
        /// </summary>
        private void saveDbFileButton_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.Filter = "db files (*.bin)|*.bin|Text File( *.txt ) | *.txt";
                saveFileDialog.InitialDirectory = openDbFileDialog.InitialDirectory;
                saveFileDialog.FileName = openDbFileDialog.FileName;
                saveFileDialog.FilterIndex = 1;
                // FilterIndex counts from 1, so 2 selects the text filter; for example "cfg.txt"
                // starts the dialog on Text File.
                if (openDbFileDialog.FileName.EndsWith(".txt"))
                    saveFileDialog.FilterIndex = 2;
                if (saveFileDialog.ShowDialog(this).Equals(DialogResult.OK))
                {
                    openDbFileDialog.InitialDirectory = System.IO.Path.GetDirectoryName(saveFileDialog.FileName);
                    SaveDatabase(saveFileDialog.FileName);
                    openDbFileDialog.FileName = Path.GetFileName(saveFileDialog.FileName);
                }
            }
        }

        private void readDbFileButton_Click(object sender, EventArgs e)
        {
            // Runs before the dialog, so pending changes can be saved before ReadDatabase replaces
            // them.
            checkForUnsavedFile();
            openDbFileDialog.Filter = "db files (*.bin)|*.bin|Text File( *.txt ) | *.txt";
            // A remembered name longer than four characters sets the starting filter; for example
            // "a.txt" (five characters) picks filter 2.
            if (openDbFileDialog.FileName != null && openDbFileDialog.FileName.Length > 4)
            {
                openDbFileDialog.FilterIndex = 1;
                if (openDbFileDialog.FileName.EndsWith(".txt"))
                    openDbFileDialog.FilterIndex = 2;
            }
            if (openDbFileDialog.ShowDialog().Equals(DialogResult.OK))
            {
                openDbFileDialog.InitialDirectory = System.IO.Path.GetDirectoryName(openDbFileDialog.FileName);
                ReadDatabase(openDbFileDialog.FileName);
                // Keeps only the file name; the folder was stored in InitialDirectory just above.
                openDbFileDialog.FileName = openDbFileDialog.SafeFileName;
            }
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (About a = new About())
            {
                a.ShowDialog();
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void logListView_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
        }

        /// <summary>
        /// Clears both views and the SMS box so that no detail from the old list remains, then adds
        /// one row per message in list order, which showLogMsg relies on.
        /// </summary>
        protected void OnLog(List<LogMsg> lml)
        {
            m_logMsgList = lml;
            logListView.Items.Clear();
            logTpsListView.Items.Clear();
            smsTextBox.Text = "";

            foreach (LogMsg lm in lml)
            {
                logListView.Items.Add(lm.toListItem());
            }
        }

        protected void dbTabControl_Selected(object sender, TabControlEventArgs e)
        {
            // Every configuration tab shows the file buttons and the write button; only the log
            // tab hides the first and turns the last into a clear button.
            if(e.TabPage != logTabPage)
            {
                readDbFileButton.Visible = true;
                saveDbFileButton.Visible = true;
                writeDevButton.Visible = true;
                writeDevButton.Text = "Write to device";

                // Passes the current tp_lof to Transponder each time this tab is selected, so a
                // value changed in the grid is used on the Transponders page.
                if(e.TabPage == transpondersTabPage)
                {
                    Transponder.setLOfs(m_genProperties.tp_lof);
                }
            }
            else if(e.TabPage == logTabPage)
            {
                // The write button keeps its visibility and only changes its text; a click still
                // calls WriteDevice.
                readDbFileButton.Visible = false;
                saveDbFileButton.Visible = false;
                writeDevButton.Text = "Clear log";
            }
        }

        /// <summary>
        /// Only a single selected row is shown; when the selection is emptied, the last entry stays
        /// on screen.
        /// </summary>
        protected void logListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListView.SelectedIndexCollection slvic = logListView.SelectedIndices;
            if (slvic != null && slvic.Count == 1)
            {
                showLogMsg(slvic[0]);
            }
        }

        /// <summary>
        /// Every change to a grid value marks the configuration modified. A string that contains
        /// '%' is also checked by bootLib.checkForUnknownKey, which returns the unknown key or
        /// null. The error box reports that key but does not undo the edit.
        /// </summary>
        protected void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            if (propertyGrid != null && e != null)
            {
                if (e.ChangedItem != null)
                {
                    GridItem item = e.ChangedItem;
                    // Compares the type's short name, so only properties typed as System.String
                    // are checked.
                    if (item.PropertyDescriptor.PropertyType.Name == "String")
                    {
                        string text = item.Value as string;
                        if (text != null)
                        {
                            if (text.Contains("%"))
                            {
                                string res = bootLib.checkForUnknownKey(text);
                                if (res != null)
                                {
                                    string msg = String.Format("Unknown key '{0}' has been found.\nPlease edit it again.", res);
                                    MessageBox.Show(this, msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                        }
                    }
                    
                    SetModifiedConfig();
                }
            }
        }

        protected void keywordsListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // One non-modal keywords window at a time; the field is cleared when it is closed, so
            // the next click opens a new one.
            if (m_keywordList == null)
            {
                KeywordsForm form = new KeywordsForm();
                m_keywordList = form;
                form.FormClosed += delegate { m_keywordList = null; };
                form.Show();
            }
        }

        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {

        }

        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Save as behaves exactly like the Save in file button, always showing the dialog.
            saveDbFileButton_Click(sender, e);
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Writes straight to the remembered path only for a modified file-backed
            // configuration; in every other case, such as a configuration read from the device,
            // Ctrl+S does nothing.
            if (m_modifiedConfig && m_cfgSrc == ConfigSource.FILE && m_configFile != null)
            {
                SaveDatabase(m_configFile);
            }
        }

        private void MainForm_DragDrop(object sender, DragEventArgs e)
        {
            if (e != null && e.Data != null)
            {
                Object o = e.Data.GetData(DataFormats.FileDrop);
                if (o != null)
                {
                    string[] cs = o as string[];
                    // Only a single dropped file ending in .bin or .txt is loaded; several files
                    // or any other extension are ignored. As with Open, unsaved changes are
                    // offered for saving first.
                    if (cs != null && cs.Length == 1)
                    {
                        // EndsWith here is case-sensitive, so a name ending in ".BIN" is ignored.
                        // A dropped file does not update the Open dialog's remembered name.
                        if (cs[0].EndsWith(".bin") || cs[0].EndsWith(".txt"))
                        {
                            checkForUnsavedFile();
                            ReadDatabase(cs[0]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Offers a copy effect for any file drop; the count and extension checks are made only in
        /// MainForm_DragDrop.
        /// </summary>
        private void MainForm_DragEnter(object sender, DragEventArgs e)
        {
            if (e != null && e.Data != null)
            {
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    e.Effect = DragDropEffects.Copy;
                }
            }
        }
    }
}
