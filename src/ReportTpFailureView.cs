/*
 * A WinForms user control for editing the failed-transponder and recovered-transponder message
 * templates, the failure loop count and the report-all flag, all held in a GenericProperties
 * object, with a live preview of each message. The constructor builds the layout and turns on
 * autocomplete for the four template boxes. bind must then be called to attach the properties
 * object and transponder list, bind the controls and draw the first previews. Each template
 * TextChanged handler writes the converted text back only when it differs from the stored value,
 * then regenerates the matching preview, and each regeneration raises a configuration change.
 * Until bind runs, the preview methods do nothing.
 */
using JForms;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GarteRex
{
    public class ReportTpFailureView : UserControl 
    {
        // attributes
        protected GenericProperties m_genProp = null;
        /// <summary>
        /// Transponders passed to message generation for both previews; set by bind together with
        /// m_genProp.
        /// </summary>
        protected Transponder[] m_tpList = null;
        private System.ComponentModel.Container components = null;

        // constructors
        public ReportTpFailureView()
        {
            const int maxLoop = int.MaxValue;

            try
            {
                InitializeComponent();

                Dock = DockStyle.Fill;
                // Replaces the 100000 limit set in InitializeComponent, so this must run after it
                // or the designer value would win.
                numberOfFailures.Maximum = maxLoop;

                AutoCompleteList.createAutoComplete(failedTpHeaderTextBox, false);
                AutoCompleteList.createAutoComplete(failedTpMsgBodyTextBox, true);
                AutoCompleteList.createAutoComplete(recovTpMsgHeaderTextBox, false);
                AutoCompleteList.createAutoComplete(recovTpMsgTextBox, true);

            }
            catch
            {
                // If any setup step throws, the control is disposed before the exception reaches
                // the caller.
                base.Dispose(true);
                throw;
            }

        }

        // functions
        public void bind(GenericProperties genProp, Transponder[] tpList)
        {
            // Both fields are assigned before any binding is made, because createTextBinding reads
            // m_genProp.
            m_genProp = genProp;
            m_tpList = tpList;

            try
            {
                // Failure messages
                createTextBinding(failedTpHeaderTextBox, "failed_message_header");
                createTextBinding(failedTpMsgBodyTextBox, "failed_transponder_message");

                // Recovered messages
                createTextBinding(recovTpMsgHeaderTextBox, "rcovtp_msg_hdr");
                createTextBinding(recovTpMsgTextBox, "rcovtp_msg_tp");

                // setup the rest
                numberOfFailures.DataBindings.Clear();
                // OnPropertyChanged pushes every change in the spinner straight into genProp, not
                // just when the control is validated.
                numberOfFailures.DataBindings.Add("Value", genProp, "failtp_loops", true, DataSourceUpdateMode.OnPropertyChanged); 

                reportAllCheckBox.DataBindings.Clear();
                reportAllCheckBox.DataBindings.Add("Checked", genProp, "report_All", true, DataSourceUpdateMode.OnPropertyChanged);
                // The previews are drawn once here so they match the stored templates before any
                // edit.
                updatePreviewFailedTpMsg();
                updatePreviewRecovTpMsg();
            }
            catch (Exception e)
            {
                // A binding failure is only logged, and the fields set above stay in place, so the
                // previews can still be regenerated later.
                Console.WriteLine("ReportTpFailureView::bind exception:{0}", e.Message);
            }
        }

        public void updatePreviewFailedTpMsg()
        {
            if (m_genProp != null)
            {
                // The current time is used as the date in the preview.
                DateTime SatelliteDate = DateTime.Now;
                failedTpPreviewTextBox.Text = StringUtils.Unescape(m_genProp.generateMessageWithTpList(GenericProperties.SMS_TYPE.TP_PROBLEM, SatelliteDate, m_tpList));
                // Every preview refresh also raises a configuration change, so each accepted
                // template edit is reported through this call.
                m_genProp.RaiseConfigChanged();
            }
        }

        public void updatePreviewRecovTpMsg()
        {
            if (m_genProp != null)
            {
                DateTime SatelliteDate = DateTime.Now;
                recovPreviewTextBox.Text = StringUtils.Unescape(m_genProp.generateMessageWithTpList(GenericProperties.SMS_TYPE.TP_RECOVER, SatelliteDate, m_tpList));
                m_genProp.RaiseConfigChanged();
            }
        }

        private void disposeComponents() 
        {
            if (components != null)
                components.Dispose();
        }

        /// <summary>
        /// m_genProp must already be set, and propName names the GenericProperties property the
        /// binding uses.
        /// </summary>
        protected void createTextBinding(Control textBox, string propName)
        {
            textBox.DataBindings.Clear();
            Binding binding = m_genProp.createTextBinding(propName);
            textBox.DataBindings.Add(binding);
        }

        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.topPanel = new System.Windows.Forms.TableLayoutPanel();
            this.reportAllGroupBox = new System.Windows.Forms.GroupBox();
            this.reportAllCheckBox = new System.Windows.Forms.CheckBox();
            this.leftGroupBox = new System.Windows.Forms.GroupBox();
            this.numberOfFailures = new System.Windows.Forms.NumericUpDown();
            this.numberOfFailuresDescription = new System.Windows.Forms.Label();
            this.centerPanel = new System.Windows.Forms.Panel();
            this.mainSplitCont = new System.Windows.Forms.SplitContainer();
            this.signalLostSplitContainer = new System.Windows.Forms.SplitContainer();
            this.leftTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.failedTpHeaderTextBox = new JForms.JTextBox();
            this.failedTpMsgBodyTextBox = new JForms.JTextBox();
            this.failedTpPreviewTextBox = new JForms.JTextBox();
            this.signalBackSplitContainer = new System.Windows.Forms.SplitContainer();
            this.rightTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.recovTpMsgTextBox = new JForms.JTextBox();
            this.recovTpMsgHeaderTextBox = new JForms.JTextBox();
            this.recovPreviewTextBox = new JForms.JTextBox();
            this.topPanel.SuspendLayout();
            this.reportAllGroupBox.SuspendLayout();
            this.leftGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numberOfFailures)).BeginInit();
            this.centerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mainSplitCont)).BeginInit();
            this.mainSplitCont.Panel1.SuspendLayout();
            this.mainSplitCont.Panel2.SuspendLayout();
            this.mainSplitCont.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.signalLostSplitContainer)).BeginInit();
            this.signalLostSplitContainer.Panel1.SuspendLayout();
            this.signalLostSplitContainer.Panel2.SuspendLayout();
            this.signalLostSplitContainer.SuspendLayout();
            this.leftTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.signalBackSplitContainer)).BeginInit();
            this.signalBackSplitContainer.Panel1.SuspendLayout();
            this.signalBackSplitContainer.Panel2.SuspendLayout();
            this.signalBackSplitContainer.SuspendLayout();
            this.rightTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // topPanel
            // 
            this.topPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.topPanel.ColumnCount = 2;
            this.topPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.topPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.topPanel.Controls.Add(this.reportAllGroupBox, 1, 0);
            this.topPanel.Controls.Add(this.leftGroupBox, 0, 0);
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.Location = new System.Drawing.Point(0, 0);
            this.topPanel.Margin = new System.Windows.Forms.Padding(4);
            this.topPanel.Name = "topPanel";
            this.topPanel.Padding = new System.Windows.Forms.Padding(7, 6, 7, 6);
            this.topPanel.RowCount = 1;
            this.topPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.topPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.topPanel.Size = new System.Drawing.Size(815, 100);
            this.topPanel.TabIndex = 15;
            // 
            // reportAllGroupBox
            // 
            this.reportAllGroupBox.Controls.Add(this.reportAllCheckBox);
            this.reportAllGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reportAllGroupBox.Location = new System.Drawing.Point(411, 10);
            this.reportAllGroupBox.Margin = new System.Windows.Forms.Padding(4);
            this.reportAllGroupBox.Name = "reportAllGroupBox";
            this.reportAllGroupBox.Padding = new System.Windows.Forms.Padding(10, 4, 4, 4);
            this.reportAllGroupBox.Size = new System.Drawing.Size(393, 80);
            this.reportAllGroupBox.TabIndex = 14;
            this.reportAllGroupBox.TabStop = false;
            this.reportAllGroupBox.Text = "Report all";
            // 
            // reportAllCheckBox
            // 
            this.reportAllCheckBox.AutoSize = true;
            this.reportAllCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reportAllCheckBox.Location = new System.Drawing.Point(10, 17);
            this.reportAllCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.reportAllCheckBox.Name = "reportAllCheckBox";
            this.reportAllCheckBox.Size = new System.Drawing.Size(379, 59);
            this.reportAllCheckBox.TabIndex = 0;
            this.reportAllCheckBox.Text = "Informs whether all TP should be reported, or only the problematic ones";
            this.reportAllCheckBox.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.reportAllCheckBox.UseVisualStyleBackColor = true;
            // 
            // leftGroupBox
            // 
            this.leftGroupBox.AutoSize = true;
            this.leftGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.leftGroupBox.Controls.Add(this.numberOfFailures);
            this.leftGroupBox.Controls.Add(this.numberOfFailuresDescription);
            this.leftGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.leftGroupBox.Location = new System.Drawing.Point(11, 10);
            this.leftGroupBox.Margin = new System.Windows.Forms.Padding(4);
            this.leftGroupBox.Name = "leftGroupBox";
            this.leftGroupBox.Padding = new System.Windows.Forms.Padding(10, 4, 4, 4);
            this.leftGroupBox.Size = new System.Drawing.Size(392, 80);
            this.leftGroupBox.TabIndex = 13;
            this.leftGroupBox.TabStop = false;
            this.leftGroupBox.Text = "Failed TP loops";
            // 
            // numberOfFailures
            // 
            this.numberOfFailures.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numberOfFailures.Location = new System.Drawing.Point(19, 21);
            this.numberOfFailures.Margin = new System.Windows.Forms.Padding(0);
            this.numberOfFailures.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.numberOfFailures.Name = "numberOfFailures";
            this.numberOfFailures.Size = new System.Drawing.Size(133, 20);
            this.numberOfFailures.TabIndex = 4;
            this.numberOfFailures.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // numberOfFailuresDescription
            // 
            this.numberOfFailuresDescription.AutoSize = true;
            this.numberOfFailuresDescription.Location = new System.Drawing.Point(16, 52);
            this.numberOfFailuresDescription.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.numberOfFailuresDescription.Name = "numberOfFailuresDescription";
            this.numberOfFailuresDescription.Size = new System.Drawing.Size(290, 13);
            this.numberOfFailuresDescription.TabIndex = 4;
            this.numberOfFailuresDescription.Text = "Number of failures to lock, before notifying the signal is gone";
            // 
            // centerPanel
            // 
            this.centerPanel.Controls.Add(this.mainSplitCont);
            this.centerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.centerPanel.Location = new System.Drawing.Point(0, 100);
            this.centerPanel.Name = "centerPanel";
            this.centerPanel.Size = new System.Drawing.Size(815, 496);
            this.centerPanel.TabIndex = 16;
            // 
            // mainSplitCont
            // 
            this.mainSplitCont.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.mainSplitCont.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainSplitCont.Location = new System.Drawing.Point(0, 0);
            this.mainSplitCont.Name = "mainSplitCont";
            // 
            // mainSplitCont.Panel1
            // 
            this.mainSplitCont.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.mainSplitCont.Panel1.Controls.Add(this.signalLostSplitContainer);
            this.mainSplitCont.Panel1.Padding = new System.Windows.Forms.Padding(5);
            // 
            // mainSplitCont.Panel2
            // 
            this.mainSplitCont.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.mainSplitCont.Panel2.Controls.Add(this.signalBackSplitContainer);
            this.mainSplitCont.Panel2.Padding = new System.Windows.Forms.Padding(5);
            this.mainSplitCont.Size = new System.Drawing.Size(815, 496);
            this.mainSplitCont.SplitterDistance = 407;
            this.mainSplitCont.SplitterWidth = 3;
            this.mainSplitCont.TabIndex = 0;
            // 
            // signalLostSplitContainer
            // 
            this.signalLostSplitContainer.BackColor = System.Drawing.SystemColors.ControlDark;
            this.signalLostSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.signalLostSplitContainer.Location = new System.Drawing.Point(5, 5);
            this.signalLostSplitContainer.Margin = new System.Windows.Forms.Padding(4);
            this.signalLostSplitContainer.Name = "signalLostSplitContainer";
            this.signalLostSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // signalLostSplitContainer.Panel1
            // 
            this.signalLostSplitContainer.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.signalLostSplitContainer.Panel1.Controls.Add(this.leftTableLayoutPanel);
            // 
            // signalLostSplitContainer.Panel2
            // 
            this.signalLostSplitContainer.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.signalLostSplitContainer.Panel2.Controls.Add(this.failedTpPreviewTextBox);
            this.signalLostSplitContainer.Panel2.Padding = new System.Windows.Forms.Padding(3);
            this.signalLostSplitContainer.Size = new System.Drawing.Size(397, 486);
            this.signalLostSplitContainer.SplitterDistance = 240;
            this.signalLostSplitContainer.SplitterWidth = 2;
            this.signalLostSplitContainer.TabIndex = 0;
            // 
            // leftTableLayoutPanel
            // 
            this.leftTableLayoutPanel.ColumnCount = 1;
            this.leftTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.leftTableLayoutPanel.Controls.Add(this.failedTpHeaderTextBox, 0, 0);
            this.leftTableLayoutPanel.Controls.Add(this.failedTpMsgBodyTextBox, 0, 1);
            this.leftTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.leftTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.leftTableLayoutPanel.Name = "leftTableLayoutPanel";
            this.leftTableLayoutPanel.RowCount = 2;
            this.leftTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.leftTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.leftTableLayoutPanel.Size = new System.Drawing.Size(397, 240);
            this.leftTableLayoutPanel.TabIndex = 12;
            // 
            // failedTpHeaderTextBox
            // 
            this.failedTpHeaderTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.failedTpHeaderTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.failedTpHeaderTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.failedTpHeaderTextBox.LabelText = "Failed TP message header:";
            this.failedTpHeaderTextBox.Location = new System.Drawing.Point(4, 4);
            this.failedTpHeaderTextBox.Margin = new System.Windows.Forms.Padding(4);
            this.failedTpHeaderTextBox.Name = "failedTpHeaderTextBox";
            this.failedTpHeaderTextBox.ReadOnly = false;
            this.failedTpHeaderTextBox.Size = new System.Drawing.Size(389, 112);
            this.failedTpHeaderTextBox.TabIndex = 9;
            this.failedTpHeaderTextBox.TabStop = false;
            this.failedTpHeaderTextBox.TextChanged += new System.EventHandler(this.failedTpHeaderTextBox_TextChanged);
            // 
            // failedTpMsgBodyTextBox
            // 
            this.failedTpMsgBodyTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.failedTpMsgBodyTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.failedTpMsgBodyTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.failedTpMsgBodyTextBox.LabelText = "Failed transponder message :";
            this.failedTpMsgBodyTextBox.Location = new System.Drawing.Point(4, 124);
            this.failedTpMsgBodyTextBox.Margin = new System.Windows.Forms.Padding(4);
            this.failedTpMsgBodyTextBox.Name = "failedTpMsgBodyTextBox";
            this.failedTpMsgBodyTextBox.ReadOnly = false;
            this.failedTpMsgBodyTextBox.Size = new System.Drawing.Size(389, 112);
            this.failedTpMsgBodyTextBox.TabIndex = 10;
            this.failedTpMsgBodyTextBox.TabStop = false;
            this.failedTpMsgBodyTextBox.TextChanged += new System.EventHandler(this.failedTpMsgBodyTextBox_TextChanged);
            // 
            // failedTpPreviewTextBox
            // 
            this.failedTpPreviewTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.failedTpPreviewTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.failedTpPreviewTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.failedTpPreviewTextBox.LabelText = "Failed TP message preview:";
            this.failedTpPreviewTextBox.Location = new System.Drawing.Point(3, 3);
            this.failedTpPreviewTextBox.Name = "failedTpPreviewTextBox";
            this.failedTpPreviewTextBox.ReadOnly = true;
            this.failedTpPreviewTextBox.Size = new System.Drawing.Size(391, 238);
            this.failedTpPreviewTextBox.TabIndex = 11;
            this.failedTpPreviewTextBox.TabStop = false;
            // 
            // signalBackSplitContainer
            // 
            this.signalBackSplitContainer.BackColor = System.Drawing.SystemColors.ControlDark;
            this.signalBackSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.signalBackSplitContainer.Location = new System.Drawing.Point(5, 5);
            this.signalBackSplitContainer.Margin = new System.Windows.Forms.Padding(4);
            this.signalBackSplitContainer.Name = "signalBackSplitContainer";
            this.signalBackSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // signalBackSplitContainer.Panel1
            // 
            this.signalBackSplitContainer.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.signalBackSplitContainer.Panel1.Controls.Add(this.rightTableLayoutPanel);
            // 
            // signalBackSplitContainer.Panel2
            // 
            this.signalBackSplitContainer.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.signalBackSplitContainer.Panel2.Controls.Add(this.recovPreviewTextBox);
            this.signalBackSplitContainer.Panel2.Padding = new System.Windows.Forms.Padding(3);
            this.signalBackSplitContainer.Size = new System.Drawing.Size(395, 486);
            this.signalBackSplitContainer.SplitterDistance = 240;
            this.signalBackSplitContainer.SplitterWidth = 2;
            this.signalBackSplitContainer.TabIndex = 0;
            // 
            // rightTableLayoutPanel
            // 
            this.rightTableLayoutPanel.ColumnCount = 1;
            this.rightTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.rightTableLayoutPanel.Controls.Add(this.recovTpMsgTextBox, 0, 1);
            this.rightTableLayoutPanel.Controls.Add(this.recovTpMsgHeaderTextBox, 0, 0);
            this.rightTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rightTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.rightTableLayoutPanel.Name = "rightTableLayoutPanel";
            this.rightTableLayoutPanel.RowCount = 2;
            this.rightTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.rightTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.rightTableLayoutPanel.Size = new System.Drawing.Size(395, 240);
            this.rightTableLayoutPanel.TabIndex = 13;
            // 
            // recovTpMsgTextBox
            // 
            this.recovTpMsgTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.recovTpMsgTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.recovTpMsgTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.recovTpMsgTextBox.LabelText = "Recovered transponder message:";
            this.recovTpMsgTextBox.Location = new System.Drawing.Point(3, 123);
            this.recovTpMsgTextBox.Name = "recovTpMsgTextBox";
            this.recovTpMsgTextBox.ReadOnly = false;
            this.recovTpMsgTextBox.Size = new System.Drawing.Size(389, 114);
            this.recovTpMsgTextBox.TabIndex = 12;
            this.recovTpMsgTextBox.TextChanged += new System.EventHandler(this.recovMsgBodyTextBox_TextChanged);
            // 
            // recovTpMsgHeaderTextBox
            // 
            this.recovTpMsgHeaderTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.recovTpMsgHeaderTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.recovTpMsgHeaderTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.recovTpMsgHeaderTextBox.LabelText = "Recovered TP message header:";
            this.recovTpMsgHeaderTextBox.Location = new System.Drawing.Point(4, 4);
            this.recovTpMsgHeaderTextBox.Margin = new System.Windows.Forms.Padding(4);
            this.recovTpMsgHeaderTextBox.Name = "recovTpMsgHeaderTextBox";
            this.recovTpMsgHeaderTextBox.ReadOnly = false;
            this.recovTpMsgHeaderTextBox.Size = new System.Drawing.Size(387, 112);
            this.recovTpMsgHeaderTextBox.TabIndex = 9;
            this.recovTpMsgHeaderTextBox.TabStop = false;
            this.recovTpMsgHeaderTextBox.TextChanged += new System.EventHandler(this.recovTpHeaderTextBox_TextChanged);
            // 
            // recovPreviewTextBox
            // 
            this.recovPreviewTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.recovPreviewTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.recovPreviewTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.recovPreviewTextBox.LabelText = "Recovered TP message preview:";
            this.recovPreviewTextBox.Location = new System.Drawing.Point(3, 3);
            this.recovPreviewTextBox.Margin = new System.Windows.Forms.Padding(6);
            this.recovPreviewTextBox.Name = "recovPreviewTextBox";
            this.recovPreviewTextBox.ReadOnly = true;
            this.recovPreviewTextBox.Size = new System.Drawing.Size(389, 238);
            this.recovPreviewTextBox.TabIndex = 11;
            this.recovPreviewTextBox.TabStop = false;
            // 
            // ReportTpFailureView
            // 
            this.Controls.Add(this.centerPanel);
            this.Controls.Add(this.topPanel);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "ReportTpFailureView";
            this.Size = new System.Drawing.Size(815, 596);
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            this.reportAllGroupBox.ResumeLayout(false);
            this.reportAllGroupBox.PerformLayout();
            this.leftGroupBox.ResumeLayout(false);
            this.leftGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numberOfFailures)).EndInit();
            this.centerPanel.ResumeLayout(false);
            this.mainSplitCont.Panel1.ResumeLayout(false);
            this.mainSplitCont.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mainSplitCont)).EndInit();
            this.mainSplitCont.ResumeLayout(false);
            this.signalLostSplitContainer.Panel1.ResumeLayout(false);
            this.signalLostSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.signalLostSplitContainer)).EndInit();
            this.signalLostSplitContainer.ResumeLayout(false);
            this.leftTableLayoutPanel.ResumeLayout(false);
            this.signalBackSplitContainer.Panel1.ResumeLayout(false);
            this.signalBackSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.signalBackSplitContainer)).EndInit();
            this.signalBackSplitContainer.ResumeLayout(false);
            this.rightTableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        private Panel centerPanel;
        private TableLayoutPanel topPanel;
        private GroupBox leftGroupBox;
        private NumericUpDown numberOfFailures;
        private Label numberOfFailuresDescription;
        private GroupBox reportAllGroupBox;
        private CheckBox reportAllCheckBox;
        private SplitContainer mainSplitCont;
        private SplitContainer signalLostSplitContainer;
        private SplitContainer signalBackSplitContainer;
        private TableLayoutPanel rightTableLayoutPanel;
        private TableLayoutPanel leftTableLayoutPanel;
        private JTextBox failedTpHeaderTextBox;
        private JTextBox failedTpMsgBodyTextBox;
        private JTextBox failedTpPreviewTextBox;
        private JTextBox recovTpMsgHeaderTextBox;
        private JTextBox recovTpMsgTextBox;
        private JTextBox recovPreviewTextBox;

        private void failedTpHeaderTextBox_TextChanged(object sender, EventArgs e)
        {
            // If the text converts to the value already stored, nothing is written and no preview
            // refresh or change notification follows. The other three handlers follow the same
            // pattern for their own property and preview.
            string tmp = StringUtils.fromMultiline(failedTpHeaderTextBox.TextBox.Text);
            if (tmp != m_genProp.failed_message_header)
            {
                m_genProp.failed_message_header = tmp;
                updatePreviewFailedTpMsg();
            }
        }

        private void failedTpMsgBodyTextBox_TextChanged(object sender, EventArgs e)
        {
            string tmp = StringUtils.fromMultiline(failedTpMsgBodyTextBox.TextBox.Text);
            if (tmp != m_genProp.failed_transponder_message)
            {
                m_genProp.failed_transponder_message = tmp;
                updatePreviewFailedTpMsg();
            }
        }

        private void recovTpHeaderTextBox_TextChanged(object sender, EventArgs e)
        {
            string tmp = StringUtils.fromMultiline(recovTpMsgHeaderTextBox.TextBox.Text);
            if (tmp != m_genProp.rcovtp_msg_hdr)
            {
                m_genProp.rcovtp_msg_hdr = tmp;
                updatePreviewRecovTpMsg();
            }
        }

        private void recovMsgBodyTextBox_TextChanged(object sender, EventArgs e)
        {
            string tmp = StringUtils.fromMultiline(recovTpMsgTextBox.TextBox.Text);
            if (tmp != m_genProp.rcovtp_msg_tp)
            {
                m_genProp.rcovtp_msg_tp = tmp;
                updatePreviewRecovTpMsg();
            }
        }

        /// <summary>
        /// When disposing, owned components are released first, and finally makes sure the base
        /// control is still disposed if that throws. On the finalizer path, only the base cleanup
        /// runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    disposeComponents();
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
    } // class

} // namespace
