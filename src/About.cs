/*
 * Builds a fixed-size modal dialog showing a bold title and the running assembly's version, with
 * an OK button that closes it.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace GarteRex
{
    /// <summary>
    /// Shows the program's name and version.
    /// </summary>
    public class About : Form
    {
        private Label nameLabel;
        private Label versionLabel;
        private Button okButton;

        public About()
        {
            this.nameLabel = new Label();
            this.versionLabel = new Label();
            this.okButton = new Button();
            // Layout is suspended while the controls are set up and added, then resumed once, with
            // a single PerformLayout at the end.
            this.SuspendLayout();
            this.nameLabel.AutoSize = true;
            this.nameLabel.Location = new Point(20, 20);
            this.nameLabel.Font = new Font(this.Font.FontFamily, 12F, FontStyle.Bold);
            this.nameLabel.Text = "GalvaBex";
            this.versionLabel.AutoSize = true;
            this.versionLabel.Location = new Point(20, 50);
            // The version comes from the executing assembly's metadata, so it follows each build,
            // shown as four dot-separated parts such as 1.2.0.0.
            this.versionLabel.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
            // With DialogResult set here and AcceptButton pointing at this button, a click or
            // Enter closes the dialog when it is shown by ShowDialog, returning OK.
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new Point(100, 80);
            this.okButton.Text = "OK";
            this.AcceptButton = this.okButton;
            this.ClientSize = new Size(270, 115);
            this.Controls.Add(this.nameLabel);
            this.Controls.Add(this.versionLabel);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "About GalvaBex";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
