using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GarteRex
{
    /// <summary>
    /// A factory test station: the station's picture, its test rows in the order added, a Start
    /// button and the station's result.
    /// </summary>
    public class TestPage : TabPage
    {
        public PictureBox pictureBox;
        protected FlowLayoutPanel testsPanel;
        protected Button startButton;
        protected Label resultLabel;
        protected List<TestStatusCtrl> m_tests = new List<TestStatusCtrl>();

        public TestPage()
        {
            this.pictureBox = new PictureBox();
            this.testsPanel = new FlowLayoutPanel();
            this.startButton = new Button();
            this.resultLabel = new Label();
            this.SuspendLayout();
            this.pictureBox.Dock = DockStyle.Right;
            this.pictureBox.Width = 320;
            this.testsPanel.Dock = DockStyle.Fill;
            this.testsPanel.FlowDirection = FlowDirection.TopDown;
            this.testsPanel.WrapContents = false;
            this.testsPanel.AutoScroll = true;
            this.startButton.Text = "Start";
            this.startButton.Click += new EventHandler(this.startButton_Click);
            this.resultLabel.AutoSize = true;
            this.resultLabel.Font = new Font(this.Font.FontFamily, 14F, FontStyle.Bold);
            this.testsPanel.Controls.Add(this.startButton);
            this.testsPanel.Controls.Add(this.resultLabel);
            this.Controls.Add(this.testsPanel);
            this.Controls.Add(this.pictureBox);
            this.ResumeLayout(false);
        }

        public void AddTest(string name, TestStatusCtrl.TestDelegate test)
        {
            this.AddTest(new TestStatusCtrl(name, test));
        }

        public void AddTest(TestStatusCtrl ctrl)
        {
            this.m_tests.Add(ctrl);
            this.testsPanel.Controls.Add(ctrl);
            this.testsPanel.Controls.SetChildIndex(ctrl, this.m_tests.Count - 1);
        }

        public void OnShowView()
        {
        }

        public void OnConnect()
        {
        }

        public void OnDisconnect()
        {
        }

        public void OnTimerTick(object sender, EventArgs e)
        {
        }

        private void startButton_Click(object sender, EventArgs e)
        {
            this.OnConnect();
        }
    }
}
