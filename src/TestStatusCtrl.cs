/*
 * Shows one test as a row with a status label and a name label, and holds the delegate that
 * performs the test. m_testRun joins the methods: SetStatus sets it only for a success or failure
 * status, RunTest sets it after calling the delegate, and TestFinished reports it. A plain row
 * therefore counts as finished after one RunTest call. A subclass can override TestFinished or
 * SetStatus to keep a test going over several calls.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace GarteRex
{
    /// <summary>
    /// One row of a test page: the test's status, then its name in label.
    /// </summary>
    public class TestStatusCtrl : UserControl
    {
        public enum enTestStatus
        {
            eTsWaiting,
            eTsRunning,
            eTsSuccess,
            eTsFail
        }

        /// <summary>
        /// MarshalAs U1 makes the bool a single byte when the delegate or method is called from
        /// native code; for managed callers it changes nothing.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public delegate bool TestDelegate();

        protected Label statusLabel;
        protected Label label;
        protected TestDelegate m_test;
        protected enTestStatus m_status;
        protected bool m_testRun;

        public TestStatusCtrl(string name, TestDelegate test)
        {
            this.m_test = test;
            this.statusLabel = new Label();
            this.label = new Label();
            this.SuspendLayout();
            this.statusLabel.Location = new Point(3, 6);
            this.statusLabel.Size = new Size(50, 20);
            this.label.Location = new Point(54, 6);
            this.label.Size = new Size(346, 20);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.label);
            this.Size = new Size(410, 36);
            this.ResumeLayout(false);
            this.SetName(name);
            // SetStatus is virtual, so an override in a subclass runs here, before that subclass's
            // own constructor body has run.
            this.SetStatus(enTestStatus.eTsWaiting);
        }

        public void SetName(string name)
        {
            this.label.Text = name;
        }

        public virtual void SetStatus(enTestStatus st)
        {
            this.m_status = st;
            // Waiting or Running clears the flag, so a row that is reset for a new run is
            // unfinished again until RunTest or a final status.
            this.m_testRun = (st == enTestStatus.eTsSuccess || st == enTestStatus.eTsFail);
            switch (st)
            {
                case enTestStatus.eTsRunning:
                    this.statusLabel.Text = "running";
                    this.statusLabel.ForeColor = Color.Blue;
                    break;
                case enTestStatus.eTsSuccess:
                    this.statusLabel.Text = "OK";
                    this.statusLabel.ForeColor = Color.Green;
                    break;
                case enTestStatus.eTsFail:
                    this.statusLabel.Text = "FAILED";
                    this.statusLabel.ForeColor = Color.Red;
                    break;
                // This branch also covers eTsWaiting and any value outside the enum.
                default:
                    this.statusLabel.Text = "waiting";
                    this.statusLabel.ForeColor = Color.Black;
                    break;
            }
        }

        public enTestStatus GetStatus()
        {
            return this.m_status;
        }

        /// <summary>
        /// True once the test has run; tests that take several steps override it.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool TestFinished()
        {
            return this.m_testRun;
        }

        /// <summary>
        /// Runs the test's delegate once and gives its result.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool RunTest()
        {
            // With no delegate, the row fails without calling anything. If the delegate throws,
            // m_testRun keeps its old value and the exception reaches the caller.
            bool result = (this.m_test != null) && this.m_test();
            this.m_testRun = true;
            return result;
        }
    }
}
