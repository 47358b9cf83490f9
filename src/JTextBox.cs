using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace JForms
{
    /// <summary>
    /// A multiline text box with a label on top. Text, ReadOnly and TextChanged are those of the
    /// inner box, so bindings on "Text" reach it.
    /// </summary>
    public class JTextBox : UserControl
    {
        private Label label;
        private TextBox textBox;

        public JTextBox()
        {
            this.label = new Label();
            this.textBox = new TextBox();
            this.SuspendLayout();
            this.label.Dock = DockStyle.Top;
            this.label.AutoSize = true;
            this.textBox.Dock = DockStyle.Fill;
            this.textBox.Multiline = true;
            this.textBox.AcceptsReturn = true;
            this.textBox.ScrollBars = ScrollBars.Vertical;
            this.textBox.TextChanged += new EventHandler(this.textBox_TextChanged);
            this.Controls.Add(this.textBox);
            this.Controls.Add(this.label);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public string LabelText
        {
            get { return this.label.Text; }
            set { this.label.Text = value; }
        }

        public TextBox TextBox
        {
            get { return this.textBox; }
        }

        [Browsable(true)]
        [Bindable(true)]
        public override string Text
        {
            get { return this.textBox.Text; }
            set { this.textBox.Text = value; }
        }

        public bool ReadOnly
        {
            get { return this.textBox.ReadOnly; }
            set { this.textBox.ReadOnly = value; }
        }

        private void textBox_TextChanged(object sender, EventArgs e)
        {
            this.OnTextChanged(e);
        }
    }
}
