/*
 * A Windows Forms panel for driving a modem by hand: it sends typed or file-loaded AT commands
 * through the Worker and logs both commands and answers with timestamps in one text box. It also
 * sends SMS and uploads SSL certificate and key files. The constructor builds the controls and
 * then fills them from the settings object, and OnFormClosing writes the same five values back.
 * OnDevConnection turns the AT and SMS tabs on or off as a device comes and goes.
 */
using System;
using System.Windows.Forms;
using System.IO;
using GarteRex;
using System.Drawing;

namespace GarteRex {
	public partial class DebugView : Panel {

		/// <summary>
		/// If any setup step throws, the panel disposes itself before rethrowing, so the controls
		/// already created are released and no half-built panel is left behind.
		/// </summary>
		public DebugView(MyUserSettings set, Worker worker) {
			this.m_worker = worker;

			try {
				// Required by the Forms Designer to support design-time view preview.
				this.InitializeComponent();

				// Using UI measures as defined by the containing view.
				this.Dock = DockStyle.Fill;

				// The AT tab stays disabled until OnDevConnection(true) reports a device.
				modemTabPage.Enabled = false;

				smsBodyTxtBox.MaxLength = 160;
				this.openCertFileDialog.Filter = "Cert file(*.crt;*.key;*.pem)|*.crt;*.key;*.pem";

				// The null checks keep the empty designer text when a setting was never stored.
				if (set.SmsPhoneNumber != null) {
					this.smsPhoneTxtBox.Text = set.SmsPhoneNumber;
				}
				this.enterSendCmdCheckBox.Checked = set.KeyEnterSendCmd;

				if (set.SSLPrivKey != null) {
					this.pKeyTextBox.Text = set.SSLPrivKey;
				}
				if (set.SSLCert != null) {
					this.certTextBox.Text = set.SSLCert;
				}
				if (set.SSLCACert != null) {
					this.caCertTextBox.Text = set.SSLCACert;
				}


				// It warns me a bit about using constant string; but it's intended. it's a fixed list of ready commands.
				modemCmdTextBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
				// CustomSource is needed for the list below to take effect. The list starts with
				// these fixed commands, and sendATCmdBtn_Click adds every command sent later.
				modemCmdTextBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
				modemCmdTextBox.AutoCompleteCustomSource.Add("ATE0");
				modemCmdTextBox.AutoCompleteCustomSource.Add("ATI");
				modemCmdTextBox.AutoCompleteCustomSource.Add("AT+CMGF=1");
				modemCmdTextBox.AutoCompleteCustomSource.Add("AT+CMGD=1");
				modemCmdTextBox.AutoCompleteCustomSource.Add("AT+CMGL=\"ALL\"");
				modemCmdTextBox.AutoCompleteCustomSource.Add("AT+CMGL=\"REC UNREAD\"");
				modemCmdTextBox.AutoCompleteCustomSource.Add("AT+CMGR=1");
				modemCmdTextBox.AutoCompleteCustomSource.Add("AT+CMGS=");
				modemCmdTextBox.AutoCompleteCustomSource.Add("AT^EMSEND=");
				modemCmdTextBox.AutoCompleteCustomSource.Add("AT^IPINIT=\"internet\"");
				modemCmdTextBox.AutoCompleteCustomSource.Add("AT^IPOPEN=2,\"TCP\",");

				initialized = true;
			} catch {
				base.Dispose(true);
				throw;
			}
		}

        /// <summary>
        /// This sets the flag again on the first tick after OnShowView, OnDisconnect or a lost
        /// device cleared it.
        /// </summary>
        public void OnTimerTick() {
			if (!initialized) { // Initializes when we get shown.
                initialized = true;
			}
		}

		#region Event handlers
		public void OnConnect() {
		}

		public void OnDisconnect() {
			this.initialized = false;
		}

		public void OnShowView() {
            initialized = false;
            Visible = true;
		}

		/// <summary>
		/// Both tabs follow the connection state. A disconnect also clears initialized, so the next
		/// timer tick sets it again.
		/// </summary>
		public void OnDevConnection(bool connected) {
			if (connected) {
				modemTabPage.Enabled = true;
			} else {
				modemTabPage.Enabled = false;
				this.initialized = false;
			}

			this.smsTabPage.Enabled = connected;
		}

		#endregion


		/// <summary>
		/// The answer is stamped with the time and a "&lt;" marker and always ends with CRLF. For
		/// example, "OK" received at 12:03:04.005 is logged as "[12:03:04:005]&lt; OK" followed by
		/// "\r\n". "OK\r" gets only "\n" added, and "OK\r\n" gets nothing added. Null or empty
		/// answers are dropped.
		/// </summary>
		public void OnModemAnswer(string ans) {
			if (ans != null) {
				if (ans.Length > 0) {
					string timePrefix = DateTime.Now.ToString("[HH:mm:ss:fff]< ");
					ans = ans.Insert(0, timePrefix);

					this.modemAnswerTextBox.AppendText(ans);
					if (!ans.EndsWith("\r\n")) {
						if (ans.EndsWith("\r")) {
							this.modemAnswerTextBox.AppendText("\n");
						} else {
							this.modemAnswerTextBox.AppendText("\r\n");
						}
					}
				}
			}
		}

		/// <summary>
		/// This works like OnModemAnswer but uses "&gt;", so outgoing commands and incoming answers
		/// interleave in one log and can be told apart.
		/// </summary>
		public void OnModemCmd(string ans) {
			if (ans != null) {
				if (ans.Length > 0) {
					string timePrefix = DateTime.Now.ToString("[HH:mm:ss:fff]> ");
					ans = ans.Insert(0, timePrefix);

					this.modemAnswerTextBox.AppendText(ans);
					if (!ans.EndsWith("\r\n")) {
						if (ans.EndsWith("\r")) {
							this.modemAnswerTextBox.AppendText("\n");
						} else {
							this.modemAnswerTextBox.AppendText("\r\n");
						}
					}
				}
			}
		}

		/// <summary>
		/// This Worker receives every AT command and certificate upload from this panel.
		/// </summary>
		private Worker m_worker;
		private bool initialized;
		private System.ComponentModel.Container components;

        /// <summary>
        /// The components container is disposed first. The finally block makes sure the base
        /// disposal still runs if that throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    if (this.components != null)
                    {
                        this.components.Dispose();
                    }
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(disposing);
            }
        }

        private void InitializeComponent()
		{
            this.resetButton = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.modemAnswerTextBox = new System.Windows.Forms.TextBox();
            this.modemCmdTextBox = new System.Windows.Forms.TextBox();
            this.sendATCmdBtn = new System.Windows.Forms.Button();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.modemTabPage = new System.Windows.Forms.TabPage();
            this.enterSendCmdCheckBox = new System.Windows.Forms.CheckBox();
            this.smsTabPage = new System.Windows.Forms.TabPage();
            this.smsBodyTxtBox = new System.Windows.Forms.TextBox();
            this.smsPhoneTxtBox = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.smsSendBtn = new System.Windows.Forms.Button();
            this.sslPage = new System.Windows.Forms.TabPage();
            this.browsePKeyBtn = new System.Windows.Forms.Button();
            this.browseCertBtn = new System.Windows.Forms.Button();
            this.browseCaCertBtn = new System.Windows.Forms.Button();
            this.pKeyTextBox = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.certTextBox = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.caCertTextBox = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.uploadAllBtn = new System.Windows.Forms.Button();
            this.uploadPKeyBtn = new System.Windows.Forms.Button();
            this.uploadCertBtn = new System.Windows.Forms.Button();
            this.uploadCaCertBtn = new System.Windows.Forms.Button();
            this.openCertFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.sendFileBtn = new System.Windows.Forms.Button();
            this.tabControl.SuspendLayout();
            this.modemTabPage.SuspendLayout();
            this.smsTabPage.SuspendLayout();
            this.sslPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // resetButton
            // 
            this.resetButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.resetButton.Location = new System.Drawing.Point(607, 56);
            this.resetButton.Name = "resetButton";
            this.resetButton.Size = new System.Drawing.Size(75, 23);
            this.resetButton.TabIndex = 6;
            this.resetButton.Text = "reset";
            this.resetButton.UseVisualStyleBackColor = true;
            this.resetButton.Click += new System.EventHandler(this.resetButton_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 31);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(73, 13);
            this.label2.TabIndex = 4;
			this.label2.Text = "AT command:";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(9, 80);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(45, 13);
            this.label1.TabIndex = 3;
			this.label1.Text = "Answer:";
			// 
			// modemAnswerTextBox
			// 
			this.modemAnswerTextBox.AcceptsReturn = true;
            this.modemAnswerTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.modemAnswerTextBox.Location = new System.Drawing.Point(9, 100);
            this.modemAnswerTextBox.Multiline = true;
            this.modemAnswerTextBox.Name = "modemAnswerTextBox";
            this.modemAnswerTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.modemAnswerTextBox.Size = new System.Drawing.Size(759, 442);
            this.modemAnswerTextBox.TabIndex = 2;
			// 
			// modemCmdTextBox
			// 
			this.modemCmdTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.modemCmdTextBox.Location = new System.Drawing.Point(87, 27);
            this.modemCmdTextBox.Name = "modemCmdTextBox";
            this.modemCmdTextBox.Size = new System.Drawing.Size(420, 20);
            this.modemCmdTextBox.TabIndex = 1;
            this.modemCmdTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.modemCmdTextBox_KeyDown);
            // 
            // sendATCmdBtn
            // 
            this.sendATCmdBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.sendATCmdBtn.Location = new System.Drawing.Point(607, 27);
            this.sendATCmdBtn.Name = "sendATCmdBtn";
            this.sendATCmdBtn.Size = new System.Drawing.Size(75, 23);
            this.sendATCmdBtn.TabIndex = 0;
            this.sendATCmdBtn.Text = "send";
            this.sendATCmdBtn.UseVisualStyleBackColor = true;
            this.sendATCmdBtn.Click += new System.EventHandler(this.sendATCmdBtn_Click);
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Controls.Add(this.modemTabPage);
            this.tabControl.Controls.Add(this.smsTabPage);
            this.tabControl.Controls.Add(this.sslPage);
            this.tabControl.Location = new System.Drawing.Point(13, 13);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(782, 574);
            this.tabControl.TabIndex = 3;
            // 
            // modemTabPage
            // 
            this.modemTabPage.Controls.Add(this.sendFileBtn);
            this.modemTabPage.Controls.Add(this.enterSendCmdCheckBox);
            this.modemTabPage.Controls.Add(this.resetButton);
            this.modemTabPage.Controls.Add(this.label2);
            this.modemTabPage.Controls.Add(this.label1);
            this.modemTabPage.Controls.Add(this.modemAnswerTextBox);
            this.modemTabPage.Controls.Add(this.modemCmdTextBox);
            this.modemTabPage.Controls.Add(this.sendATCmdBtn);
            this.modemTabPage.Location = new System.Drawing.Point(4, 22);
            this.modemTabPage.Name = "modemTabPage";
            this.modemTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.modemTabPage.Size = new System.Drawing.Size(774, 548);
            this.modemTabPage.TabIndex = 0;
            this.modemTabPage.Text = "AT commands";
            this.modemTabPage.UseVisualStyleBackColor = true;
            // 
            // enterSendCmdCheckBox
            // 
            this.enterSendCmdCheckBox.AutoSize = true;
            this.enterSendCmdCheckBox.Location = new System.Drawing.Point(15, 56);
            this.enterSendCmdCheckBox.Name = "enterSendCmdCheckBox";
            this.enterSendCmdCheckBox.Size = new System.Drawing.Size(168, 17);
            this.enterSendCmdCheckBox.TabIndex = 7;
            this.enterSendCmdCheckBox.Text = "Key 'ENTER' sends command";
            this.enterSendCmdCheckBox.UseVisualStyleBackColor = true;
            // 
            // smsTabPage
            // 
            this.smsTabPage.Controls.Add(this.smsBodyTxtBox);
            this.smsTabPage.Controls.Add(this.smsPhoneTxtBox);
            this.smsTabPage.Controls.Add(this.label5);
            this.smsTabPage.Controls.Add(this.label4);
            this.smsTabPage.Controls.Add(this.smsSendBtn);
            this.smsTabPage.Location = new System.Drawing.Point(4, 22);
            this.smsTabPage.Name = "smsTabPage";
            this.smsTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.smsTabPage.Size = new System.Drawing.Size(774, 548);
            this.smsTabPage.TabIndex = 1;
            this.smsTabPage.Text = "SMS";
            this.smsTabPage.UseVisualStyleBackColor = true;
            // 
            // smsBodyTxtBox
            // 
            this.smsBodyTxtBox.AcceptsReturn = true;
            this.smsBodyTxtBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.smsBodyTxtBox.Location = new System.Drawing.Point(9, 82);
            this.smsBodyTxtBox.Multiline = true;
            this.smsBodyTxtBox.Name = "smsBodyTxtBox";
            this.smsBodyTxtBox.Size = new System.Drawing.Size(759, 460);
            this.smsBodyTxtBox.TabIndex = 4;
            // 
            // smsPhoneTxtBox
            // 
            this.smsPhoneTxtBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.smsPhoneTxtBox.Location = new System.Drawing.Point(120, 28);
            this.smsPhoneTxtBox.Name = "smsPhoneTxtBox";
            this.smsPhoneTxtBox.Size = new System.Drawing.Size(247, 20);
            this.smsPhoneTxtBox.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 57);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(62, 13);
            this.label5.TabIndex = 2;
            this.label5.Text = "SMS body: ";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 31);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(82, 13);
            this.label4.TabIndex = 1;
            this.label4.Text = "Phone number: ";
            // 
            // smsSendBtn
            // 
            this.smsSendBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.smsSendBtn.Location = new System.Drawing.Point(655, 26);
            this.smsSendBtn.Name = "smsSendBtn";
            this.smsSendBtn.Size = new System.Drawing.Size(75, 23);
            this.smsSendBtn.TabIndex = 0;
            this.smsSendBtn.Text = "send";
            this.smsSendBtn.UseVisualStyleBackColor = true;
            this.smsSendBtn.Click += new System.EventHandler(this.smsSendBtn_Click);
            // 
            // sslPage
            // 
            this.sslPage.Controls.Add(this.browsePKeyBtn);
            this.sslPage.Controls.Add(this.browseCertBtn);
            this.sslPage.Controls.Add(this.browseCaCertBtn);
            this.sslPage.Controls.Add(this.pKeyTextBox);
            this.sslPage.Controls.Add(this.label8);
            this.sslPage.Controls.Add(this.certTextBox);
            this.sslPage.Controls.Add(this.label7);
            this.sslPage.Controls.Add(this.caCertTextBox);
            this.sslPage.Controls.Add(this.label6);
            this.sslPage.Controls.Add(this.uploadAllBtn);
            this.sslPage.Controls.Add(this.uploadPKeyBtn);
            this.sslPage.Controls.Add(this.uploadCertBtn);
            this.sslPage.Controls.Add(this.uploadCaCertBtn);
            this.sslPage.Location = new System.Drawing.Point(4, 22);
            this.sslPage.Name = "sslPage";
            this.sslPage.Padding = new System.Windows.Forms.Padding(3);
            this.sslPage.Size = new System.Drawing.Size(774, 548);
            this.sslPage.TabIndex = 2;
            this.sslPage.Text = "SSL";
            this.sslPage.UseVisualStyleBackColor = true;
            // 
            // browsePKeyBtn
            // 
            this.browsePKeyBtn.Location = new System.Drawing.Point(515, 230);
            this.browsePKeyBtn.Name = "browsePKeyBtn";
            this.browsePKeyBtn.Size = new System.Drawing.Size(75, 23);
            this.browsePKeyBtn.TabIndex = 12;
            this.browsePKeyBtn.Text = "Browse";
            this.browsePKeyBtn.UseVisualStyleBackColor = true;
            this.browsePKeyBtn.Click += new System.EventHandler(this.browsePKeyBtn_Click);
            // 
            // browseCertBtn
            // 
            this.browseCertBtn.Location = new System.Drawing.Point(515, 160);
            this.browseCertBtn.Name = "browseCertBtn";
            this.browseCertBtn.Size = new System.Drawing.Size(75, 23);
            this.browseCertBtn.TabIndex = 11;
            this.browseCertBtn.Text = "Browse";
            this.browseCertBtn.UseVisualStyleBackColor = true;
            this.browseCertBtn.Click += new System.EventHandler(this.browseCertBtn_Click);
            // 
            // browseCaCertBtn
            // 
            this.browseCaCertBtn.Location = new System.Drawing.Point(515, 90);
            this.browseCaCertBtn.Name = "browseCaCertBtn";
            this.browseCaCertBtn.Size = new System.Drawing.Size(75, 23);
            this.browseCaCertBtn.TabIndex = 10;
            this.browseCaCertBtn.Text = "Browse";
            this.browseCaCertBtn.UseVisualStyleBackColor = true;
            this.browseCaCertBtn.Click += new System.EventHandler(this.browseCaCertBtn_Click);
            // 
            // pKeyTextBox
            // 
            this.pKeyTextBox.Location = new System.Drawing.Point(40, 230);
            this.pKeyTextBox.Name = "pKeyTextBox";
            this.pKeyTextBox.Size = new System.Drawing.Size(469, 20);
            this.pKeyTextBox.TabIndex = 9;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(40, 210);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(61, 13);
            this.label8.TabIndex = 8;
            this.label8.Text = "Private Key";
            // 
            // certTextBox
            // 
            this.certTextBox.Location = new System.Drawing.Point(40, 160);
            this.certTextBox.Name = "certTextBox";
            this.certTextBox.Size = new System.Drawing.Size(469, 20);
            this.certTextBox.TabIndex = 7;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(40, 140);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(54, 13);
            this.label7.TabIndex = 6;
            this.label7.Text = "Certificate";
            // 
            // caCertTextBox
            // 
            this.caCertTextBox.Location = new System.Drawing.Point(40, 90);
            this.caCertTextBox.Name = "caCertTextBox";
            this.caCertTextBox.Size = new System.Drawing.Size(469, 20);
            this.caCertTextBox.TabIndex = 5;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(40, 70);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(71, 13);
            this.label6.TabIndex = 4;
            this.label6.Text = "CA Certificate";
            // 
            // uploadAllBtn
            // 
            this.uploadAllBtn.Location = new System.Drawing.Point(247, 326);
            this.uploadAllBtn.Name = "uploadAllBtn";
            this.uploadAllBtn.Size = new System.Drawing.Size(230, 23);
            this.uploadAllBtn.TabIndex = 3;
            this.uploadAllBtn.Text = "Upload All";
            this.uploadAllBtn.UseVisualStyleBackColor = true;
            this.uploadAllBtn.Click += new System.EventHandler(this.uploadAllBtn_Click);
            // 
            // uploadPKeyBtn
            // 
            this.uploadPKeyBtn.Location = new System.Drawing.Point(611, 230);
            this.uploadPKeyBtn.Name = "uploadPKeyBtn";
            this.uploadPKeyBtn.Size = new System.Drawing.Size(75, 23);
            this.uploadPKeyBtn.TabIndex = 2;
            this.uploadPKeyBtn.Text = "Upload";
            this.uploadPKeyBtn.UseVisualStyleBackColor = true;
            this.uploadPKeyBtn.Click += new System.EventHandler(this.uploadPKeyBtn_Click);
            // 
            // uploadCertBtn
            // 
            this.uploadCertBtn.Location = new System.Drawing.Point(611, 160);
            this.uploadCertBtn.Name = "uploadCertBtn";
            this.uploadCertBtn.Size = new System.Drawing.Size(75, 23);
            this.uploadCertBtn.TabIndex = 1;
            this.uploadCertBtn.Text = "Upload";
            this.uploadCertBtn.UseVisualStyleBackColor = true;
            this.uploadCertBtn.Click += new System.EventHandler(this.uploadCertBtn_Click);
            // 
            // uploadCaCertBtn
            // 
            this.uploadCaCertBtn.Location = new System.Drawing.Point(611, 90);
            this.uploadCaCertBtn.Name = "uploadCaCertBtn";
            this.uploadCaCertBtn.Size = new System.Drawing.Size(75, 23);
            this.uploadCaCertBtn.TabIndex = 0;
            this.uploadCaCertBtn.Text = "Upload";
            this.uploadCaCertBtn.UseVisualStyleBackColor = true;
            this.uploadCaCertBtn.Click += new System.EventHandler(this.uploadCaCertBtn_Click);
            // 
            // openCertFileDialog
            // 
            this.openCertFileDialog.FileName = "cert.pem";
            // 
            // sendFileBtn
            // 
            this.sendFileBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.sendFileBtn.Location = new System.Drawing.Point(688, 27);
            this.sendFileBtn.Name = "sendFileBtn";
            this.sendFileBtn.Size = new System.Drawing.Size(75, 23);
            this.sendFileBtn.TabIndex = 8;
            this.sendFileBtn.Text = "send file";
            this.sendFileBtn.UseVisualStyleBackColor = true;
            this.sendFileBtn.Click += new System.EventHandler(this.sendFileBtn_Click);
            // 
            // DebugView
            // 
            this.Controls.Add(this.tabControl);
            this.Margin = new System.Windows.Forms.Padding(10);
            this.Name = "DebugView";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.Size = new System.Drawing.Size(800, 600);
            this.tabControl.ResumeLayout(false);
            this.modemTabPage.ResumeLayout(false);
            this.modemTabPage.PerformLayout();
            this.smsTabPage.ResumeLayout(false);
            this.smsTabPage.PerformLayout();
            this.sslPage.ResumeLayout(false);
            this.sslPage.PerformLayout();
            this.ResumeLayout(false);

        }

		#region Event handlers.
		/// <summary>
		/// Empty text is ignored. Each command that is sent becomes an autocomplete suggestion.
		/// </summary>
		private void sendATCmdBtn_Click(Object sender, EventArgs e) {
			if (this.modemCmdTextBox.Text.Length > 0) {
				m_worker.sendATCmd(this.modemCmdTextBox.Text);
				this.modemCmdTextBox.AutoCompleteCustomSource.Add(this.modemCmdTextBox.Text);
			}
		}

		/// <summary>
		/// The tab is disabled while resetModem runs, so no input arrives mid-reset. The log is
		/// cleared only after resetModem returns.
		/// </summary>
		private void resetButton_Click(Object sender, EventArgs e) {
			modemTabPage.Enabled = false;
			m_worker.resetModem();
			this.modemAnswerTextBox.Clear();
			modemTabPage.Enabled = true;
		}

		private void modemCmdTextBox_KeyDown(Object sender, KeyEventArgs e) {
			// Enter sends only while the checkbox is ticked. Setting Handled keeps the key from
			// reaching the text box. The null EventArgs is not used by the click handler.
			if (e.KeyCode == Keys.Return && enterSendCmdCheckBox.Checked) {
				e.Handled = true;
				this.sendATCmdBtn_Click(sender, null);
			}
		}

		/// <summary>
		/// Sends each non-empty line of a chosen text file as an AT command through the Worker.
		/// </summary>
		private void sendFileBtn_Click(Object sender, EventArgs e) {
			using (OpenFileDialog dialog = new OpenFileDialog()) {
				dialog.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
				if (dialog.ShowDialog() != DialogResult.OK) {
					return;
				}
				// The whole file is read at once. Lines are sent in file order, trimmed, and lines
				// that are blank or only whitespace are skipped.
				foreach (string line in File.ReadAllLines(dialog.FileName)) {
					if (line.Trim().Length > 0) {
						m_worker.sendATCmd(line.Trim());
					}
				}
			}
		}

		/// <summary>
		/// Stores what the constructor reads, so it comes back at the next start.
		/// </summary>
		public void OnFormClosing(MyUserSettings set) {
			// An empty box is stored as an empty string, not null, so the constructor copies it
			// back as empty.
			set.SmsPhoneNumber = this.smsPhoneTxtBox.Text;
			set.KeyEnterSendCmd = this.enterSendCmdCheckBox.Checked;
			set.SSLPrivKey = this.pKeyTextBox.Text;
			set.SSLCert = this.certTextBox.Text;
			set.SSLCACert = this.caCertTextBox.Text;
		}

		private void smsSendBtn_Click(Object sender, EventArgs e) {
			// SMS goes through the BootLib instance, not the Worker. The number and body are
			// passed exactly as typed.
			BootLib.getInstance().sendSms(this.smsPhoneTxtBox.Text, this.smsBodyTxtBox.Text);
		}

		/// <summary>
		/// The three uploads are made in this order: CA certificate, then certificate, then private
		/// key.
		/// </summary>
		private void uploadAllBtn_Click(Object sender, EventArgs e) {
			m_worker.sslStoreCertificate(this.caCertTextBox.Text, CertType.CA);
			m_worker.sslStoreCertificate(this.certTextBox.Text, CertType.Cert);
			m_worker.sslStoreCertificate(this.pKeyTextBox.Text, CertType.Key);
		}

		private void uploadCaCertBtn_Click(Object sender, EventArgs e) {
			m_worker.sslStoreCertificate(this.caCertTextBox.Text, CertType.CA);
		}
		private void uploadCertBtn_Click(Object sender, EventArgs e) {
			m_worker.sslStoreCertificate(this.certTextBox.Text, CertType.Cert);
		}
		private void uploadPKeyBtn_Click(Object sender, EventArgs e) {
			m_worker.sslStoreCertificate(this.pKeyTextBox.Text, CertType.Key);
		}

		private void browseCaCertBtn_Click(Object sender, EventArgs e) {
			this.browseFile(this.caCertTextBox);
		}
		private void browseCertBtn_Click(Object sender, EventArgs e) {
			this.browseFile(this.certTextBox);
		}
		private void browsePKeyBtn_Click(Object sender, EventArgs e) {
			this.browseFile(this.pKeyTextBox);
		}
		/// <summary>
		/// All three browse buttons share one dialog, so the last folder chosen carries over to
		/// them. A path already in the box preselects its folder and file, for example
		/// "C:\certs\ca.pem" gives the folder "C:\certs" and the file "ca.pem".
		/// </summary>
		private void browseFile(TextBox txtBox) {
			if (!string.IsNullOrEmpty(txtBox.Text)) {
				this.openCertFileDialog.InitialDirectory = Path.GetDirectoryName(txtBox.Text);
				this.openCertFileDialog.FileName = Path.GetFileName(txtBox.Text);
			}
			if (this.openCertFileDialog.ShowDialog() == DialogResult.OK) {
				// After OK, the box gets the full path. The dialog keeps only the bare file name,
				// because the folder is already held in InitialDirectory.
				this.openCertFileDialog.InitialDirectory = Path.GetDirectoryName(this.openCertFileDialog.FileName);
				txtBox.Text = this.openCertFileDialog.FileName;
				this.openCertFileDialog.FileName = this.openCertFileDialog.SafeFileName;
			}
		}
		#endregion


		#region Ui fields
		internal Button resetButton;
		internal Button button1;
		internal Label label2;
		internal Label label1;
		internal TextBox modemAnswerTextBox;
		internal TextBox modemCmdTextBox;
		internal Button sendATCmdBtn;
		internal TabControl tabControl;
		internal TabPage modemTabPage;
		internal TabPage smsTabPage;
		internal Label label3;
		internal TextBox textBox1;
		internal TextBox smsBodyTxtBox;
		internal TextBox smsPhoneTxtBox;
		internal Label label5;
		internal Label label4;
		internal Button smsSendBtn;
		internal CheckBox enterSendCmdCheckBox;
		internal TabPage sslPage;
		internal TextBox pKeyTextBox;
		private Label label8;
		internal TextBox certTextBox;
		private Label label7;
		internal TextBox caCertTextBox;
		private Label label6;
		private Button uploadAllBtn;
		private Button uploadPKeyBtn;
		private Button uploadCertBtn;
		private Button uploadCaCertBtn;
		private Button browsePKeyBtn;
		private Button browseCertBtn;
		private Button browseCaCertBtn;
		private OpenFileDialog openCertFileDialog;
		private Button sendFileBtn;
		#endregion
	}
}
