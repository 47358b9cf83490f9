/*
 * A settings panel that edits the monitoring fields of a GenericProperties object and shows a live
 * preview of the monitoring report. The constructor builds the controls, and bind then attaches
 * them to a properties object and transponder list; the text-change handlers read m_genProp, so
 * bind has to run before the user edits. The text boxes, check box and up-downs use two-way
 * bindings that write back on each change. The time picker is not bound: its handler stores
 * minutes after midnight only while the time base is enabled. Each message edit regenerates the
 * preview, which also raises the config-changed notice.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GarteRex
{
  public class MonitoringView : UserControl
  {
    /// <summary>
    /// Both fields stay null until bind sets them; updatePreview does nothing while m_genProp is
    /// null.
    /// </summary>
    protected GenericProperties m_genProp = null;
    protected Transponder[] m_tpList = null;

    private System.Windows.Forms.Label label5;
    private JForms.JTextBox headerTextBox;
    private JForms.JTextBox bodyTextBox;
    private JForms.JTextBox previewTextBox;
    private System.Windows.Forms.SplitContainer splitContMain;
    private System.Windows.Forms.SplitContainer splitContMsg;
    private System.Windows.Forms.GroupBox groupBox;
    private System.Windows.Forms.CheckBox timeBaseCheckBox;
    private System.Windows.Forms.Label intervalLabel;
    private System.Windows.Forms.NumericUpDown intervalUpDown;
    private System.Windows.Forms.DateTimePicker baseTimePicker;
    private System.Windows.Forms.NumericUpDown delayForTpUpDown;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.ComponentModel.Container components = null;

    public MonitoringView()
    {
      try
      {
        InitializeComponent();

        this.Dock = DockStyle.Fill;

        // NumericUpDown defaults to a maximum of 100, so larger bound values need a wider range.
        delayForTpUpDown.Maximum = UInt16.MaxValue;
        intervalUpDown.Maximum = Int32.MaxValue;

        // The picker is enabled only while the time base box is checked.
        baseTimePicker.DataBindings.Add("Enabled", timeBaseCheckBox, "Checked");

        AutoCompleteList.createAutoComplete(headerTextBox, false);
        AutoCompleteList.createAutoComplete(bodyTextBox, true);

      }
      catch (Exception)
      {
        // Releases the controls already created before the exception is rethrown with its stack
        // trace intact.
        this.Dispose();
        throw;
      }
    }

    /// <summary>
    /// May be called more than once, because each control's old bindings are cleared before new
    /// ones are added. Any exception is only logged, which can leave the controls partly bound.
    /// </summary>
    public void bind(GenericProperties genProp, Transponder[] tpList)
    {
      m_genProp = genProp;
      m_tpList = tpList;

      try
      {
        // WinForms throws if a second binding targets the same control property, so the old one is
        // removed first.
        headerTextBox.DataBindings.Clear();
        Binding bind = new System.Windows.Forms.Binding("Text", genProp,
          "keep_alive_message", true, DataSourceUpdateMode.OnPropertyChanged);
        // genProp converts in both directions between the stored message and the text shown in the
        // box.
        bind.Parse += new ConvertEventHandler(genProp.Parse);
        bind.Format += new ConvertEventHandler(genProp.Format);
        headerTextBox.DataBindings.Add(bind);

        bind = new System.Windows.Forms.Binding("Text", genProp,
          "transponder_message", true, DataSourceUpdateMode.OnPropertyChanged);
        bind.Parse += new ConvertEventHandler(genProp.Parse);
        bind.Format += new ConvertEventHandler(genProp.Format);

        bodyTextBox.DataBindings.Clear();
        bodyTextBox.DataBindings.Add(bind);

        if (genProp.mon_tbase_min >= 0 && genProp.mon_tbase_min < 1440)
        {
          // mon_tbase_min counts minutes after midnight, split into hours and minutes. Example:
          // 450 gives 07:30. The date is a fixed placeholder; only the time of day is used.
          DateTime now = new DateTime(2020, 1, 1, genProp.mon_tbase_min / 60, genProp.mon_tbase_min % 60, 0);
          // m_genProp is already set, so ValueChanged runs here. For an in-range base, the
          // picker's minutes equal mon_tbase_min, so nothing is written back.
          baseTimePicker.Value = now;
        }
        else
        {
          // A negative base, or one of a day or more, is shown as 00:00. The picker writes only
          // while the time base is on, so this leaves it off.
          DateTime now = new DateTime(2020, 1, 1, 0, 0, 0);
          baseTimePicker.Value = now;
        }

        timeBaseCheckBox.DataBindings.Clear();
        timeBaseCheckBox.DataBindings.Add("Checked", genProp,
          "mon_tbase_enabled", false, DataSourceUpdateMode.OnPropertyChanged);

        intervalUpDown.DataBindings.Clear();
        intervalUpDown.DataBindings.Add("Value", genProp,
          "interval", false, DataSourceUpdateMode.OnPropertyChanged);

        delayForTpUpDown.DataBindings.Clear();
        delayForTpUpDown.DataBindings.Add("Value", genProp,
          "mon_tp_fail_min", false, DataSourceUpdateMode.OnPropertyChanged);

        // Fills the preview once all bindings are in place.
        updatePreview();
      }
      catch (Exception ex)
      {
        Console.WriteLine("MonitoringView::bind exception:{0}", ex.Message);
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the layout: the settings group boxes sit on top, with the two message editors on the
    /// left of the main splitter and the read-only preview on the right.
    /// </summary>
    private void InitializeComponent()
    {
      this.label5 = new System.Windows.Forms.Label();
      this.headerTextBox = new JForms.JTextBox();
      this.bodyTextBox = new JForms.JTextBox();
      this.previewTextBox = new JForms.JTextBox();
      this.splitContMain = new System.Windows.Forms.SplitContainer();
      this.splitContMsg = new System.Windows.Forms.SplitContainer();
      this.groupBox = new System.Windows.Forms.GroupBox();
      this.intervalUpDown = new System.Windows.Forms.NumericUpDown();
      this.baseTimePicker = new System.Windows.Forms.DateTimePicker();
      this.timeBaseCheckBox = new System.Windows.Forms.CheckBox();
      this.intervalLabel = new System.Windows.Forms.Label();
      this.delayForTpUpDown = new System.Windows.Forms.NumericUpDown();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      ((System.ComponentModel.ISupportInitialize)(this.splitContMain)).BeginInit();
      this.splitContMain.Panel1.SuspendLayout();
      this.splitContMain.Panel2.SuspendLayout();
      this.splitContMain.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.splitContMsg)).BeginInit();
      this.splitContMsg.Panel1.SuspendLayout();
      this.splitContMsg.Panel2.SuspendLayout();
      this.splitContMsg.SuspendLayout();
      this.groupBox.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.intervalUpDown)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.delayForTpUpDown)).BeginInit();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // label5
      // 
      this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
        | System.Windows.Forms.AnchorStyles.Right)));
      this.label5.Location = new System.Drawing.Point(11, 19);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(321, 37);
      this.label5.TabIndex = 4;
      this.label5.Text = "If not 0 the delay in minutes for additional monitoring event after last TP fail report";
      // 
      // headerTextBox
      // 
      this.headerTextBox.BackColor = System.Drawing.SystemColors.Control;
      this.headerTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.headerTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.headerTextBox.LabelText = "Keep alive message:";
      this.headerTextBox.Location = new System.Drawing.Point(3, 3);
      this.headerTextBox.Name = "headerTextBox";
      this.headerTextBox.ReadOnly = false;
      this.headerTextBox.Size = new System.Drawing.Size(388, 227);
      this.headerTextBox.TabIndex = 7;
      this.headerTextBox.TabStop = false;
      this.headerTextBox.TextChanged += new System.EventHandler(this.headerTextBox_TextChanged);
      // 
      // bodyTextBox
      // 
      this.bodyTextBox.BackColor = System.Drawing.SystemColors.Control;
      this.bodyTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.bodyTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.bodyTextBox.LabelText = "Transponder message:";
      this.bodyTextBox.Location = new System.Drawing.Point(3, 3);
      this.bodyTextBox.Name = "bodyTextBox";
      this.bodyTextBox.ReadOnly = false;
      this.bodyTextBox.Size = new System.Drawing.Size(388, 225);
      this.bodyTextBox.TabIndex = 8;
      this.bodyTextBox.TextChanged += new System.EventHandler(this.bodyTextBox_TextChanged);
      // 
      // previewTextBox
      // 
      this.previewTextBox.BackColor = System.Drawing.SystemColors.Window;
      this.previewTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.previewTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.previewTextBox.LabelText = "Monitoring report preview:";
      this.previewTextBox.Location = new System.Drawing.Point(6, 6);
      this.previewTextBox.Name = "previewTextBox";
      this.previewTextBox.ReadOnly = true;
      this.previewTextBox.Size = new System.Drawing.Size(400, 460);
      this.previewTextBox.TabIndex = 9;
      // 
      // splitContMain
      // 
      this.splitContMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
        | System.Windows.Forms.AnchorStyles.Left)
        | System.Windows.Forms.AnchorStyles.Right)));
      this.splitContMain.BackColor = System.Drawing.SystemColors.ControlDark;
      this.splitContMain.Location = new System.Drawing.Point(0, 124);
      this.splitContMain.Name = "splitContMain";
      // 
      // splitContMain.Panel1
      // 
      this.splitContMain.Panel1.BackColor = System.Drawing.SystemColors.Control;
      this.splitContMain.Panel1.Controls.Add(this.splitContMsg);
      this.splitContMain.Panel1.Padding = new System.Windows.Forms.Padding(3);
      // 
      // splitContMain.Panel2
      // 
      this.splitContMain.Panel2.BackColor = System.Drawing.SystemColors.Control;
      this.splitContMain.Panel2.Controls.Add(this.previewTextBox);
      this.splitContMain.Panel2.Padding = new System.Windows.Forms.Padding(6);
      this.splitContMain.Size = new System.Drawing.Size(815, 472);
      this.splitContMain.SplitterDistance = 400;
      this.splitContMain.SplitterWidth = 3;
      this.splitContMain.TabIndex = 10;
      // 
      // splitContMsg
      // 
      this.splitContMsg.BackColor = System.Drawing.SystemColors.ControlDark;
      this.splitContMsg.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splitContMsg.Location = new System.Drawing.Point(3, 3);
      this.splitContMsg.Name = "splitContMsg";
      this.splitContMsg.Orientation = System.Windows.Forms.Orientation.Horizontal;
      // 
      // splitContMsg.Panel1
      // 
      this.splitContMsg.Panel1.BackColor = System.Drawing.SystemColors.Control;
      this.splitContMsg.Panel1.Controls.Add(this.headerTextBox);
      this.splitContMsg.Panel1.Padding = new System.Windows.Forms.Padding(3);
      // 
      // splitContMsg.Panel2
      // 
      this.splitContMsg.Panel2.BackColor = System.Drawing.SystemColors.Control;
      this.splitContMsg.Panel2.Controls.Add(this.bodyTextBox);
      this.splitContMsg.Panel2.Padding = new System.Windows.Forms.Padding(3);
      this.splitContMsg.Size = new System.Drawing.Size(394, 466);
      this.splitContMsg.SplitterDistance = 233;
      this.splitContMsg.SplitterWidth = 2;
      this.splitContMsg.TabIndex = 9;
      // 
      // groupBox
      // 
      this.groupBox.Controls.Add(this.intervalUpDown);
      this.groupBox.Controls.Add(this.baseTimePicker);
      this.groupBox.Controls.Add(this.timeBaseCheckBox);
      this.groupBox.Controls.Add(this.intervalLabel);
      this.groupBox.Location = new System.Drawing.Point(11, 5);
      this.groupBox.Name = "groupBox";
      this.groupBox.Size = new System.Drawing.Size(445, 110);
      this.groupBox.TabIndex = 11;
      this.groupBox.TabStop = false;
      this.groupBox.Text = "Monitoring start time:  ";
      // 
      // intervalUpDown
      // 
      this.intervalUpDown.Location = new System.Drawing.Point(306, 30);
      this.intervalUpDown.Name = "intervalUpDown";
      this.intervalUpDown.Size = new System.Drawing.Size(100, 20);
      this.intervalUpDown.TabIndex = 3;
      this.intervalUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      // 
      // baseTimePicker
      // 
      this.baseTimePicker.CustomFormat = "  HH:mm ";
      this.baseTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      this.baseTimePicker.Location = new System.Drawing.Point(306, 70);
      this.baseTimePicker.Name = "baseTimePicker";
      this.baseTimePicker.ShowUpDown = true;
      this.baseTimePicker.Size = new System.Drawing.Size(100, 20);
      this.baseTimePicker.TabIndex = 2;
      this.baseTimePicker.ValueChanged += new System.EventHandler(this.baseTimePicker_ValueChanged);
      // 
      // timeBaseCheckBox
      // 
      this.timeBaseCheckBox.AutoSize = true;
      this.timeBaseCheckBox.Location = new System.Drawing.Point(40, 70);
      this.timeBaseCheckBox.Name = "timeBaseCheckBox";
      this.timeBaseCheckBox.Size = new System.Drawing.Size(114, 17);
      this.timeBaseCheckBox.TabIndex = 1;
      this.timeBaseCheckBox.TabStop = true;
      this.timeBaseCheckBox.Text = "Time base [hh:mm]";
      this.timeBaseCheckBox.UseVisualStyleBackColor = true;
      this.timeBaseCheckBox.CheckedChanged += new System.EventHandler(this.timeBaseRadioButton_CheckedChanged);
      // 
      // intervalLabel
      // 
      this.intervalLabel.AutoSize = true;
      this.intervalLabel.Location = new System.Drawing.Point(40, 30);
      this.intervalLabel.Name = "intervalLabel";
      this.intervalLabel.Size = new System.Drawing.Size(180, 17);
      this.intervalLabel.TabIndex = 0;
      this.intervalLabel.TabStop = true;
      this.intervalLabel.Text = "Time interval from power-up [min]";
      // 
      // delayForTpUpDown
      // 
      this.delayForTpUpDown.Location = new System.Drawing.Point(14, 69);
      this.delayForTpUpDown.Name = "delayForTpUpDown";
      this.delayForTpUpDown.Size = new System.Drawing.Size(100, 20);
      this.delayForTpUpDown.TabIndex = 4;
      this.delayForTpUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.delayForTpUpDown);
      this.groupBox1.Controls.Add(this.label5);
      this.groupBox1.Location = new System.Drawing.Point(462, 5);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(341, 110);
      this.groupBox1.TabIndex = 12;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Delay for tp event";
      // 
      // MonitoringView
      // 
      this.BackColor = System.Drawing.SystemColors.Window;
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.groupBox);
      this.Controls.Add(this.splitContMain);
      this.Name = "MonitoringView";
      this.Size = new System.Drawing.Size(815, 596);
      this.splitContMain.Panel1.ResumeLayout(false);
      this.splitContMain.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.splitContMain)).EndInit();
      this.splitContMain.ResumeLayout(false);
      this.splitContMsg.Panel1.ResumeLayout(false);
      this.splitContMsg.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.splitContMsg)).EndInit();
      this.splitContMsg.ResumeLayout(false);
      this.groupBox.ResumeLayout(false);
      this.groupBox.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.intervalUpDown)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.delayForTpUpDown)).EndInit();
      this.groupBox1.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    private void updatePreview()
    {
      if (m_genProp != null)
      {
        // The preview is generated for the current time, so times in the text reflect when it was
        // last refreshed.
        DateTime now = DateTime.Now;

        previewTextBox.Text = StringUtils.Unescape(m_genProp.generateMessageWithTpList(GenericProperties.SMS_TYPE.MONITORING, now, m_tpList));

        // Runs after every preview refresh, so each accepted message edit also notifies config
        // listeners.
        m_genProp.RaiseConfigChanged();
      }
    }

    private void timeBaseRadioButton_CheckedChanged(object sender, EventArgs e)
    {

    }


    private void baseTimePicker_ValueChanged(object sender, EventArgs e)
    {
      if (m_genProp != null && m_genProp.mon_tbase_enabled)
      {
        if (m_genProp.mon_tbase_min !=
          (baseTimePicker.Value.Hour * 60 + baseTimePicker.Value.Minute))
        {
          // Hour * 60 + Minute is at most 1439, which fits in a short; 07:30 gives 450.
          m_genProp.mon_tbase_min = (short)(baseTimePicker.Value.Hour * 60 + baseTimePicker.Value.Minute);
          m_genProp.RaiseConfigChanged();
        }
      }
    }


    private void headerTextBox_TextChanged(object sender, EventArgs e)
    {
      // The comparison uses the converted form, so text that converts to the stored value causes
      // no write.
      string target = StringUtils.fromMultiline(headerTextBox.Text);

      // this check is necessary to prevent recurrent calls 
      if (target != m_genProp.keep_alive_message)
      {
        m_genProp.keep_alive_message = target;
        updatePreview();
      }
    }

    private void bodyTextBox_TextChanged(object sender, EventArgs e)
    {
      string target = StringUtils.fromMultiline(bodyTextBox.Text);

      // this check is necessary to prevent recurrent calls 
      if (target != m_genProp.transponder_message)
      {
        m_genProp.transponder_message = target;
        updatePreview();
      }
    }
  }
}
