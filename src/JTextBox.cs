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
        private bool m_creating;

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

        /// <summary>
        /// While the control is created its bindings push their values into the box. Under Mono
        /// a binding that DataBindings.Clear() removed still handles HandleCreated and pushes its
        /// old source's value before the current binding pushes its own. Those text changes are
        /// not passed on, so neither a binding nor a view writes them into the current source.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            whileCreating(delegate { base.OnHandleCreated(e); });
        }

        protected override void OnCreateControl()
        {
            whileCreating(delegate { base.OnCreateControl(); });
        }

        private void whileCreating(MethodInvoker step)
        {
            bool creating = m_creating;
            m_creating = true;
            try
            {
                step();
            }
            finally
            {
                m_creating = creating;
            }
        }

        private void textBox_TextChanged(object sender, EventArgs e)
        {
            if (!m_creating)
            {
                this.OnTextChanged(e);
            }
        }
    }
}
