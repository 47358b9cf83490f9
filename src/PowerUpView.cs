/*
 * Edits the power-up part of a GenericProperties object: a text box bound to message_power_up, a
 * numeric box for outage_thr_min, and a property grid whose object m_options packs and unpacks
 * trig_reports. bind attaches the object, and from then on every edit writes back to it and calls
 * RaiseConfigChanged; message edits also rebuild the read-only preview. m_genProp stays null while
 * values are being loaded, so the change handlers fired by that loading write nothing back. The
 * threshold and options are loaded again whenever the control becomes visible.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using JForms;

namespace GarteRex
{
    /// <summary>
    /// The Power-Up tab: the power-up message with its preview, the outage threshold, and the
    /// report options edited as bits of trig_reports.
    /// </summary>
    public class PowerUpView : UserControl
    {
        protected GenericProperties m_genProp;
        /// <summary>
        /// The grid shows this object itself; setValue loads it from trig_reports and getValue
        /// packs it back, so it only matches the configuration after showValues.
        /// </summary>
        protected GenericProperties.Options m_options = new GenericProperties.Options();
        private JTextBox messageTextBox;
        private JTextBox previewTextBox;
        private NumericUpDown outageThrUpDown;
        private Label outageThrLabel;
        private PropertyGrid optionsGrid;

        public PowerUpView()
        {
            this.messageTextBox = new JTextBox();
            this.previewTextBox = new JTextBox();
            this.outageThrUpDown = new NumericUpDown();
            this.outageThrLabel = new Label();
            this.optionsGrid = new PropertyGrid();
            TableLayoutPanel table = new TableLayoutPanel();
            Panel thrPanel = new Panel();
            this.SuspendLayout();

            this.messageTextBox.Dock = DockStyle.Fill;
            this.messageTextBox.LabelText = "Message power-up:";
            // Until bind has set m_genProp, this handler does nothing, so the text set by the data
            // binding does not count as an edit.
            this.messageTextBox.TextChanged += new EventHandler(this.messageTextBox_TextChanged);
            // The power-up message has no transponders, so it offers the general keywords only.
            AutoCompleteList.createAutoComplete(this.messageTextBox, false);
            this.previewTextBox.Dock = DockStyle.Fill;
            this.previewTextBox.LabelText = "Power-up report preview:";
            this.previewTextBox.ReadOnly = true;
            this.outageThrLabel.Text = "Outage minimum threshold:";
            this.outageThrLabel.Location = new Point(3, 8);
            this.outageThrLabel.AutoSize = true;
            this.outageThrUpDown.Location = new Point(180, 5);
            // Minimum stays 0 and there are no decimals, so the box holds exactly the range
            // 0..65535 and the ushort cast in the handler always fits.
            this.outageThrUpDown.Maximum = UInt16.MaxValue;
            this.outageThrUpDown.ValueChanged += new EventHandler(this.outageThrUpDown_ValueChanged);
            thrPanel.Dock = DockStyle.Fill;
            thrPanel.Controls.Add(this.outageThrLabel);
            thrPanel.Controls.Add(this.outageThrUpDown);
            this.optionsGrid.Dock = DockStyle.Fill;
            this.optionsGrid.ToolbarVisible = false;
            this.optionsGrid.SelectedObject = m_options;
            this.optionsGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.optionsGrid_PropertyValueChanged);

            table.Dock = DockStyle.Fill;
            table.ColumnCount = 2;
            table.RowCount = 2;
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            // Row 0 is a fixed 36-pixel strip for the threshold, spanning both columns; row 1
            // takes the rest, with message and options on the left and the preview on the right.
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 36F));
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            table.Controls.Add(thrPanel, 0, 0);
            table.SetColumnSpan(thrPanel, 2);
            SplitContainer left = new SplitContainer();
            left.Dock = DockStyle.Fill;
            left.Orientation = Orientation.Horizontal;
            left.Panel1.Controls.Add(this.messageTextBox);
            left.Panel2.Controls.Add(this.optionsGrid);
            table.Controls.Add(left, 0, 1);
            table.Controls.Add(this.previewTextBox, 1, 1);
            this.Controls.Add(table);
            this.Dock = DockStyle.Fill;
            this.ResumeLayout(false);
        }

        public void bind(GenericProperties genProp)
        {
            // Cleared first so that the TextChanged and ValueChanged events raised by the new
            // binding and by showValues find null and write nothing into either object.
            this.m_genProp = null;
            try
            {
                // Existing bindings are cleared first, so bind can be called again with another
                // object.
                messageTextBox.DataBindings.Clear();
                messageTextBox.DataBindings.Add(genProp.createTextBinding("message_power_up"));
                showValues(genProp);
            }
            catch (Exception ex)
            {
                // A failure is only printed; the object is still attached below, so the page works
                // with whatever values were loaded before the exception.
                Console.WriteLine("PowerUpView::bind exception:" + ex.Message);
            }
            this.m_genProp = genProp;
            // This must come after m_genProp is set, because updatePreview does nothing while it
            // is null; each bind therefore also raises ConfigChanged once.
            updatePreview();
        }

        /// <summary>
        /// The threshold and the options are set from the configuration each time the page is
        /// shown, as they can be edited in the General Parameters grid as well.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (this.Visible && m_genProp != null)
            {
                showValues(m_genProp);
            }
        }

        private void showValues(GenericProperties genProp)
        {
            // This fires outageThrUpDown_ValueChanged, which writes back only when the value
            // differs, so reloading the same threshold raises no change.
            outageThrUpDown.Value = genProp.outage_thr_min;
            m_options.setValue(genProp.trig_reports);
            // The grid does not notice changes made to m_options outside it, so it is redrawn
            // after setValue.
            optionsGrid.Refresh();
        }

        private void updatePreview()
        {
            if (m_genProp != null)
            {
                // The message is generated for the current time, and the stored \n pairs become CR
                // LF so the read-only box shows real lines.
                previewTextBox.Text = StringUtils.Unescape(m_genProp.generateMessage(GenericProperties.SMS_TYPE.POWER_UP, DateTime.Now, true));
                m_genProp.RaiseConfigChanged();
            }
        }

        private void messageTextBox_TextChanged(object sender, EventArgs e)
        {
            if (m_genProp != null)
            {
                // Typed line breaks are converted before comparing; "On\r\nOK" becomes "On\nOK"
                // with a literal backslash, and when that equals the stored text nothing is
                // written and the preview is not rebuilt.
                string target = StringUtils.fromMultiline(messageTextBox.Text);
                if (target != m_genProp.message_power_up)
                {
                    m_genProp.message_power_up = target;
                    updatePreview();
                }
            }
        }

        private void outageThrUpDown_ValueChanged(object sender, EventArgs e)
        {
            // The comparison keeps a reload of the same value from raising ConfigChanged.
            if (m_genProp != null && m_genProp.outage_thr_min != (ushort)outageThrUpDown.Value)
            {
                m_genProp.outage_thr_min = (ushort)outageThrUpDown.Value;
                m_genProp.RaiseConfigChanged();
            }
        }

        private void optionsGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            if (m_genProp != null)
            {
                // The whole packed value is written back after any single option changes.
                m_genProp.trig_reports = m_options.getValue();
                m_genProp.RaiseConfigChanged();
            }
        }
    }
}
