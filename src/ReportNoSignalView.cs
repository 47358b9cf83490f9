/*
 * A WinForms control that edits a GenericProperties object's signal-lost and signal-back message
 * templates and its failure count, with a live preview under each template. bind stores the
 * object, data-binds the two template boxes and the counter, and renders both previews. Editing a
 * template box writes the converted text back to the object and rebuilds that box's preview, which
 * also raises the config-changed notification. The text-changed handlers read m_genProp without a
 * null check, so they rely on bind having run first.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using JForms;
namespace GarteRex
{
    public class ReportNoSignalView : System.Windows.Forms.UserControl
    {

        // SignalLoss Management
        protected GenericProperties m_genProp;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.NumericUpDown numberOfFailures;
        private System.Windows.Forms.Label numberOfFailuresDescription;
        private System.Windows.Forms.Panel topPanel;
        private System.Windows.Forms.Panel centerPanel;
        private System.Windows.Forms.SplitContainer mainSplitCont;
        private System.Windows.Forms.SplitContainer signalLostSplitContainer;
        private System.Windows.Forms.SplitContainer signalBackSplitContainer;
        private JForms.JTextBox signalLostTextBox;
        private JForms.JTextBox signalBackTextBox;
        private JForms.JTextBox signalLostPreviewTextBox;
        private JForms.JTextBox signalBackPreviewTextBox;

        private Container components;

        public ReportNoSignalView()
        {
            InitializeComponent();
            this.Dock = DockStyle.Fill;
            // Replaces the designer's limit of 100000 with int.MaxValue, so it must come after
            // InitializeComponent.
            int max_int = int.MaxValue;
            numberOfFailures.Maximum = max_int;

            // Both editable template boxes get the same auto-completion setup; the preview boxes
            // do not.
            AutoCompleteList.createAutoComplete(signalBackTextBox, false);
            AutoCompleteList.createAutoComplete(signalLostTextBox, false);

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public void bind(GenericProperties genProp)
        {
            this.m_genProp = genProp;
            // A failure here is only written to the console, so bindings added before the failing
            // step stay in place.
            try
            {
                // Clearing first lets bind be called again with another object, because WinForms
                // throws if a second binding for the same property is added.
                signalLostTextBox.DataBindings.Clear();
                Binding binding = new Binding("Text", genProp, "signal_lost_message", true, DataSourceUpdateMode.OnPropertyChanged);
                // The object's own Parse and Format handlers convert between the stored template
                // and the text shown in the box.
                binding.Parse += new ConvertEventHandler(genProp.Parse);
                binding.Format += new ConvertEventHandler(genProp.Format);
                signalLostTextBox.DataBindings.Add(binding);

                binding = new Binding("Text", genProp, "signal_back_message", true, DataSourceUpdateMode.OnPropertyChanged);
                binding.Parse += new ConvertEventHandler(genProp.Parse);
                binding.Format += new ConvertEventHandler(genProp.Format);
                signalBackTextBox.DataBindings.Clear();
                signalBackTextBox.DataBindings.Add(binding);

                numberOfFailures.DataBindings.Clear();
                // The counter has no Parse or Format handlers; it binds its Value directly.
                numberOfFailures.DataBindings.Add("Value", genProp, "number_of_failures", true, DataSourceUpdateMode.OnPropertyChanged);

                updatePreviewSignalLost();
                updatePreviewSignalBack();
            }
            catch (System.Exception ex)
            {
                Console.WriteLine("ReportNoSignalView::bind exception:" + ex.Message);
            }

        }

        public void updatePreviewSignalLost()
        {
            if (m_genProp != null)
            {
                DateTime curDateTime = DateTime.Now;
                // Renders the stored template for the current time and unescapes the result for
                // display.
                signalLostPreviewTextBox.Text = StringUtils.Unescape(m_genProp.generateMessage(GenericProperties.SMS_TYPE.SIGNAL_LOSS, curDateTime, true));
                // Every preview refresh also notifies config-changed listeners, including the two
                // calls made from bind.
                m_genProp.RaiseConfigChanged();
            }

        }

        public void updatePreviewSignalBack()
        {
            if (m_genProp != null)
            {
                DateTime curDateTime = DateTime.Now;
                signalBackPreviewTextBox.Text = StringUtils.Unescape(m_genProp.generateMessage(GenericProperties.SMS_TYPE.SIGNAL_BACK, curDateTime, true));
                m_genProp.RaiseConfigChanged();
            }

        }

        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.numberOfFailures = new System.Windows.Forms.NumericUpDown();
            this.numberOfFailuresDescription = new System.Windows.Forms.Label();
            this.topPanel = new System.Windows.Forms.Panel();
            this.centerPanel = new System.Windows.Forms.Panel();
            this.mainSplitCont = new System.Windows.Forms.SplitContainer();
            this.signalLostSplitContainer = new System.Windows.Forms.SplitContainer();
            this.signalLostTextBox = new JForms.JTextBox();
            this.signalLostPreviewTextBox = new JForms.JTextBox();
            this.signalBackSplitContainer = new System.Windows.Forms.SplitContainer();
            this.signalBackTextBox = new JForms.JTextBox();
            this.signalBackPreviewTextBox = new JForms.JTextBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numberOfFailures)).BeginInit();
            this.topPanel.SuspendLayout();
            this.centerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mainSplitCont)).BeginInit();
            this.mainSplitCont.Panel1.SuspendLayout();
            this.mainSplitCont.Panel2.SuspendLayout();
            this.mainSplitCont.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.signalLostSplitContainer)).BeginInit();
            this.signalLostSplitContainer.Panel1.SuspendLayout();
            this.signalLostSplitContainer.Panel2.SuspendLayout();
            this.signalLostSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.signalBackSplitContainer)).BeginInit();
            this.signalBackSplitContainer.Panel1.SuspendLayout();
            this.signalBackSplitContainer.Panel2.SuspendLayout();
            this.signalBackSplitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.numberOfFailures);
            this.groupBox1.Controls.Add(this.numberOfFailuresDescription);
            this.groupBox1.Location = new System.Drawing.Point(15, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(398, 87);
            this.groupBox1.TabIndex = 13;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Number of failures ";
            // 
            // numberOfFailures
            // 
            this.numberOfFailures.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.numberOfFailures.Location = new System.Drawing.Point(11, 22);
            this.numberOfFailures.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.numberOfFailures.Name = "numberOfFailures";
            this.numberOfFailures.Size = new System.Drawing.Size(100, 20);
            this.numberOfFailures.TabIndex = 4;
            this.numberOfFailures.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // numberOfFailuresDescription
            // 
            this.numberOfFailuresDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.numberOfFailuresDescription.AutoSize = true;
            this.numberOfFailuresDescription.Location = new System.Drawing.Point(6, 51);
            this.numberOfFailuresDescription.Name = "numberOfFailuresDescription";
            this.numberOfFailuresDescription.Size = new System.Drawing.Size(277, 13);
            this.numberOfFailuresDescription.TabIndex = 4;
            this.numberOfFailuresDescription.Text = "Number of stable states to consider no signal/signal back";
            // 
            // topPanel
            // 
            this.topPanel.AutoSize = true;
            this.topPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.topPanel.Controls.Add(this.groupBox1);
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.Location = new System.Drawing.Point(0, 0);
            this.topPanel.Name = "topPanel";
            this.topPanel.Padding = new System.Windows.Forms.Padding(5);
            this.topPanel.Size = new System.Drawing.Size(815, 100);
            this.topPanel.TabIndex = 14;
            // 
            // centerPanel
            // 
            this.centerPanel.Controls.Add(this.mainSplitCont);
            this.centerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.centerPanel.Location = new System.Drawing.Point(0, 100);
            this.centerPanel.Name = "centerPanel";
            this.centerPanel.Size = new System.Drawing.Size(815, 496);
            this.centerPanel.TabIndex = 15;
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
            this.mainSplitCont.Panel1.Padding = new System.Windows.Forms.Padding(4);
            // 
            // mainSplitCont.Panel2
            // 
            this.mainSplitCont.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.mainSplitCont.Panel2.Controls.Add(this.signalBackSplitContainer);
            this.mainSplitCont.Panel2.Padding = new System.Windows.Forms.Padding(4);
            this.mainSplitCont.Size = new System.Drawing.Size(815, 496);
            this.mainSplitCont.SplitterDistance = 408;
            this.mainSplitCont.SplitterWidth = 3;
            this.mainSplitCont.TabIndex = 0;
            // 
            // signalLostSplitContainer
            // 
            this.signalLostSplitContainer.BackColor = System.Drawing.SystemColors.ControlDark;
            this.signalLostSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.signalLostSplitContainer.Location = new System.Drawing.Point(4, 4);
            this.signalLostSplitContainer.Name = "signalLostSplitContainer";
            this.signalLostSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // signalLostSplitContainer.Panel1
            // 
            this.signalLostSplitContainer.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.signalLostSplitContainer.Panel1.Controls.Add(this.signalLostTextBox);
            this.signalLostSplitContainer.Panel1.Padding = new System.Windows.Forms.Padding(3);
            // 
            // signalLostSplitContainer.Panel2
            // 
            this.signalLostSplitContainer.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.signalLostSplitContainer.Panel2.Controls.Add(this.signalLostPreviewTextBox);
            this.signalLostSplitContainer.Panel2.Padding = new System.Windows.Forms.Padding(3);
            this.signalLostSplitContainer.Size = new System.Drawing.Size(400, 488);
            this.signalLostSplitContainer.SplitterDistance = 242;
            this.signalLostSplitContainer.SplitterWidth = 2;
            this.signalLostSplitContainer.TabIndex = 0;
            // 
            // signalLostTextBox
            // 
            this.signalLostTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.signalLostTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.signalLostTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.signalLostTextBox.LabelText = "Signal lost message:";
            this.signalLostTextBox.Location = new System.Drawing.Point(3, 3);
            this.signalLostTextBox.Name = "signalLostTextBox";
            this.signalLostTextBox.ReadOnly = false;
            this.signalLostTextBox.Size = new System.Drawing.Size(394, 236);
            this.signalLostTextBox.TabIndex = 9;
            this.signalLostTextBox.TabStop = false;
            this.signalLostTextBox.TextChanged += new System.EventHandler(this.signalLostTextBox_TextChanged);
            // 
            // signalLostPreviewTextBox
            // 
            this.signalLostPreviewTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.signalLostPreviewTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.signalLostPreviewTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.signalLostPreviewTextBox.LabelText = "Signal lost message preview:";
            this.signalLostPreviewTextBox.Location = new System.Drawing.Point(3, 3);
            this.signalLostPreviewTextBox.Name = "signalLostPreviewTextBox";
            this.signalLostPreviewTextBox.ReadOnly = true;
            this.signalLostPreviewTextBox.Size = new System.Drawing.Size(394, 238);
            this.signalLostPreviewTextBox.TabIndex = 11;
            this.signalLostPreviewTextBox.TabStop = false;
            // 
            // signalBackSplitContainer
            // 
            this.signalBackSplitContainer.BackColor = System.Drawing.SystemColors.ControlDark;
            this.signalBackSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.signalBackSplitContainer.Location = new System.Drawing.Point(4, 4);
            this.signalBackSplitContainer.Name = "signalBackSplitContainer";
            this.signalBackSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // signalBackSplitContainer.Panel1
            // 
            this.signalBackSplitContainer.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.signalBackSplitContainer.Panel1.Controls.Add(this.signalBackTextBox);
            this.signalBackSplitContainer.Panel1.Padding = new System.Windows.Forms.Padding(3);
            // 
            // signalBackSplitContainer.Panel2
            // 
            this.signalBackSplitContainer.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.signalBackSplitContainer.Panel2.Controls.Add(this.signalBackPreviewTextBox);
            this.signalBackSplitContainer.Panel2.Padding = new System.Windows.Forms.Padding(3);
            this.signalBackSplitContainer.Size = new System.Drawing.Size(396, 488);
            this.signalBackSplitContainer.SplitterDistance = 242;
            this.signalBackSplitContainer.SplitterWidth = 2;
            this.signalBackSplitContainer.TabIndex = 0;
            // 
            // signalBackTextBox
            // 
            this.signalBackTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.signalBackTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.signalBackTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.signalBackTextBox.LabelText = "Signal back message";
            this.signalBackTextBox.Location = new System.Drawing.Point(3, 3);
            this.signalBackTextBox.Name = "signalBackTextBox";
            this.signalBackTextBox.ReadOnly = false;
            this.signalBackTextBox.Size = new System.Drawing.Size(390, 236);
            this.signalBackTextBox.TabIndex = 9;
            this.signalBackTextBox.TabStop = false;
            this.signalBackTextBox.TextChanged += new System.EventHandler(this.signalBackTextBox_TextChanged);
            // 
            // signalBackPreviewTextBox
            // 
            this.signalBackPreviewTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.signalBackPreviewTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.signalBackPreviewTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.signalBackPreviewTextBox.LabelText = "Signal back message preview:";
            this.signalBackPreviewTextBox.Location = new System.Drawing.Point(3, 3);
            this.signalBackPreviewTextBox.Margin = new System.Windows.Forms.Padding(6);
            this.signalBackPreviewTextBox.Name = "signalBackPreviewTextBox";
            this.signalBackPreviewTextBox.ReadOnly = true;
            this.signalBackPreviewTextBox.Size = new System.Drawing.Size(390, 238);
            this.signalBackPreviewTextBox.TabIndex = 11;
            this.signalBackPreviewTextBox.TabStop = false;
            // 
            // ReportNoSignalView
            // 
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.centerPanel);
            this.Controls.Add(this.topPanel);
            this.Name = "ReportNoSignalView";
            this.Size = new System.Drawing.Size(815, 596);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numberOfFailures)).EndInit();
            this.topPanel.ResumeLayout(false);
            this.centerPanel.ResumeLayout(false);
            this.mainSplitCont.Panel1.ResumeLayout(false);
            this.mainSplitCont.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mainSplitCont)).EndInit();
            this.mainSplitCont.ResumeLayout(false);
            this.signalLostSplitContainer.Panel1.ResumeLayout(false);
            this.signalLostSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.signalLostSplitContainer)).EndInit();
            this.signalLostSplitContainer.ResumeLayout(false);
            this.signalBackSplitContainer.Panel1.ResumeLayout(false);
            this.signalBackSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.signalBackSplitContainer)).EndInit();
            this.signalBackSplitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void signalLostTextBox_TextChanged(object sender, EventArgs e)
        {
            String signalLostTextMultiline = StringUtils.fromMultiline(signalLostTextBox.Text);
            // Stores and re-renders only when the converted text differs from the stored value, so
            // text that already matches the object causes no write or notification.
            if (signalLostTextMultiline != m_genProp.signal_lost_message)
            {
                m_genProp.signal_lost_message = signalLostTextMultiline;
                updatePreviewSignalLost();
            }
        }

        private void signalBackTextBox_TextChanged(object sender, EventArgs e)
        {
            String signalBackTextMultiline = StringUtils.fromMultiline(signalBackTextBox.Text);
            // Same rule as the signal-lost handler: unchanged text causes no write and no preview
            // refresh.
            if (signalBackTextMultiline != m_genProp.signal_back_message)
            {
                m_genProp.signal_back_message = signalBackTextMultiline;
                updatePreviewSignalBack();
            }
        }

    }

}
