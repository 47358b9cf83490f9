/*
 * Lets the operator type a serial number and write it to the device. The button handler reads the
 * device's configuration through the BootLib instance into a new GenericProperties object,
 * replaces only unique_id and writes the whole object back. It reports each outcome in the result
 * label.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GarteRex
{
    /// <summary>
    /// Writes the serial number that the operator types to the device as its unique_id.
    /// </summary>
    public class SerialNumberPage : TabPage
    {
        private Label serialLabel;
        private TextBox serialTextBox;
        private Button writeButton;
        private Label resultLabel;

        public SerialNumberPage()
        {
            this.serialLabel = new Label();
            this.serialTextBox = new TextBox();
            this.writeButton = new Button();
            this.resultLabel = new Label();
            this.SuspendLayout();
            this.serialLabel.AutoSize = true;
            this.serialLabel.Location = new Point(20, 23);
            this.serialLabel.Text = "Serial number:";
            this.serialTextBox.Location = new Point(120, 20);
            this.serialTextBox.Size = new Size(200, 20);
            this.writeButton.Location = new Point(330, 18);
            this.writeButton.Size = new Size(120, 23);
            this.writeButton.Text = "Write to device";
            this.writeButton.Click += new EventHandler(this.writeButton_Click);
            this.resultLabel.AutoSize = true;
            this.resultLabel.Location = new Point(20, 60);
            this.Controls.Add(this.serialLabel);
            this.Controls.Add(this.serialTextBox);
            this.Controls.Add(this.writeButton);
            this.Controls.Add(this.resultLabel);
            this.Text = "Serial number";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Reads the device's configuration, sets its unique_id and writes it back; an empty box
        /// writes nothing.
        /// </summary>
        private void writeButton_Click(object sender, EventArgs e)
        {
            // Surrounding spaces are dropped, so "  A12 " is written as "A12", and a box holding
            // only spaces counts as empty.
            string serial = this.serialTextBox.Text.Trim();
            if (serial.Length == 0)
            {
                this.resultLabel.Text = "Enter a serial number; nothing was written.";
                return;
            }
            BootLib bootLib = BootLib.getInstance();
            GenericProperties genProp = new GenericProperties();
            BootLibErrors err;
            // The || stops at the first failure, so importProperties is not tried without a
            // connection. Reading first means every field except unique_id goes back with the
            // value read from the device.
            if (!bootLib.connect(false) || !bootLib.importProperties(genProp))
            {
                this.resultLabel.Text = "Reading the device failed; nothing was written.";
                return;
            }
            genProp.unique_id = serial;
            // The label tells only success or failure; the error code from exportProperties is not
            // shown.
            this.resultLabel.Text = bootLib.exportProperties(genProp, out err)
                ? "Serial number " + serial + " was written."
                : "Writing the serial number failed.";
        }
    }
}
