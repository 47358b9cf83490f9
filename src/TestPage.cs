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
        protected int m_current = -1;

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

        /// <summary>
        /// Every row waits again; no run is going on.
        /// </summary>
        public void OnShowView()
        {
            this.m_current = -1;
            foreach (TestStatusCtrl test in this.m_tests)
            {
                test.SetStatus(TestStatusCtrl.enTestStatus.eTsWaiting);
            }
            this.resultLabel.Text = "";
        }

        /// <summary>
        /// Starts a run at the first row.
        /// </summary>
        public void OnConnect()
        {
            this.OnShowView();
            this.m_current = 0;
            this.resultLabel.ForeColor = Color.Blue;
            this.resultLabel.Text = "Testing...";
        }

        /// <summary>
        /// Stops a run.
        /// </summary>
        public void OnDisconnect()
        {
            if (this.m_current >= 0)
            {
                this.m_current = -1;
                this.resultLabel.ForeColor = Color.Red;
                this.resultLabel.Text = "Stopped";
            }
        }

        /// <summary>
        /// Runs the current row's test, again on later ticks until it has finished, then takes its
        /// status from the result and goes on to the next row; after the last row the page shows
        /// whether the station passed.
        /// </summary>
        public void OnTimerTick(object sender, EventArgs e)
        {
            if (this.m_current < 0 || this.m_current >= this.m_tests.Count)
            {
                return;
            }
            TestStatusCtrl test = this.m_tests[this.m_current];
            if (test.GetStatus() == TestStatusCtrl.enTestStatus.eTsWaiting)
            {
                test.SetStatus(TestStatusCtrl.enTestStatus.eTsRunning);
            }
            bool result = test.RunTest();
            if (!test.TestFinished())
            {
                return;
            }
            test.SetStatus(result ? TestStatusCtrl.enTestStatus.eTsSuccess : TestStatusCtrl.enTestStatus.eTsFail);
            this.m_current++;
            if (this.m_current == this.m_tests.Count)
            {
                this.m_current = -1;
                bool passed = this.m_tests.TrueForAll(t => t.GetStatus() == TestStatusCtrl.enTestStatus.eTsSuccess);
                this.resultLabel.ForeColor = passed ? Color.Green : Color.Red;
                this.resultLabel.Text = passed ? "PASSED" : "FAILED";
            }
        }

        private void startButton_Click(object sender, EventArgs e)
        {
            this.OnConnect();
        }
    }
}
