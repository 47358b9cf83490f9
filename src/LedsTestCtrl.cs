/*
 * Runs an LED check that the operator judges, inside a TestStatusCtrl row. The first testLeds call
 * turns both LEDs green and swaps the status label for a yes/no panel. Later calls report that the
 * test is still running until a button is clicked. The answer turns the LEDs off, brings the label
 * back, sets success or fail and moves testIndex to 2, after which testLeds returns whether the
 * status is success.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace GarteRex
{
	/// <summary>
	/// Lights both LEDs and asks the operator whether they are lit; the answer is the test's status.
	/// </summary>
	public class LedsTestCtrl : GarteRex.TestStatusCtrl
	{
		protected int testIndex;
		private Panel ledsPanel;
		private Label questionLabel;
		private Button buttonYes;
		private Button buttonNo;


		public LedsTestCtrl()
			: this(new LedsTestCtrl[1])
		{
		}


		/// <summary>
		/// The one-slot array lets the delegate given to base reach this instance, which can't be
		/// named before base runs. A call during base construction would find self[0] still null.
		/// </summary>
		private LedsTestCtrl(LedsTestCtrl[] self)
			: base("LEDs test", 
					new TestDelegate(() => self[0].testLeds()))
		{
			self[0] = this;
			this.InitializeComponent();
		}


		public override void SetStatus(GarteRex.TestStatusCtrl.enTestStatus st)
		{
			base.SetStatus(st);
			if (st == GarteRex.TestStatusCtrl.enTestStatus.eTsWaiting)
			{
				this.testIndex = 0;
			}
		}


		/// <summary>
		/// testIndex goes 0 before the LEDs are lit, 1 while waiting for the answer, 2 once answered.
		/// </summary>
		public override bool TestFinished()
		{
			return this.testIndex > 1;
		}


		[return: MarshalAs(UnmanagedType.U1)]
		public bool testLeds()
		{
			if (this.testIndex == 0)
			{
				// If the LEDs can't be lit, the test ends at once as failed and the question is
				// never shown.
				if (!BootLib.getInstance().updateLeds(LedState.LED_GREEN, LedState.LED_GREEN))
				{
					this.testIndex = 2;
					return false;
				}
				this.label.Visible = false;
				this.ledsPanel.BringToFront();
				this.ledsPanel.Visible = true;
				this.testIndex++;
			}

			if (this.TestFinished())
			{
				return this.GetStatus() == GarteRex.TestStatusCtrl.enTestStatus.eTsSuccess;
			}

			// Not answered yet, so the test keeps running.
			return true;
		}


		private void InitializeComponent()
		{
			this.ledsPanel = new Panel();
			this.questionLabel = new Label();
			this.buttonYes = new Button();
			this.buttonNo = new Button();
			this.ledsPanel.SuspendLayout();
			this.SuspendLayout();

			this.questionLabel.AutoSize = true;
			this.questionLabel.Location = new System.Drawing.Point(4, 12);
			this.questionLabel.Text = "Are both LEDs lit?";

			this.buttonYes.Location = new System.Drawing.Point(140, 6);
			this.buttonYes.Size = new System.Drawing.Size(80, 23);
			this.buttonYes.Text = "yes";
			this.buttonYes.Click += new EventHandler(this.buttonYes_Click);

			this.buttonNo.Location = new System.Drawing.Point(226, 6);
			this.buttonNo.Size = new System.Drawing.Size(80, 23);
			this.buttonNo.Text = "no";
			this.buttonNo.Click += new EventHandler(this.buttonNo_Click);

			this.ledsPanel.Controls.Add(this.questionLabel);
			this.ledsPanel.Controls.Add(this.buttonYes);
			this.ledsPanel.Controls.Add(this.buttonNo);
			this.ledsPanel.Location = new System.Drawing.Point(54, 0);
			this.ledsPanel.Size = new System.Drawing.Size(346, 36);
			this.ledsPanel.Visible = false;

			this.Controls.Add(this.ledsPanel);
			this.Name = "LedsTestCtrl";
			this.ledsPanel.ResumeLayout(false);
			this.ledsPanel.PerformLayout();
			this.ResumeLayout(false);
		}


		private void answer(bool lit)
		{
			this.ledsPanel.Visible = false;
			this.label.Visible = true;
			BootLib.getInstance().updateLeds(LedState.LED_OFF, LedState.LED_OFF);
			this.SetStatus(lit ? GarteRex.TestStatusCtrl.enTestStatus.eTsSuccess : GarteRex.TestStatusCtrl.enTestStatus.eTsFail);
			this.testIndex = 2;
		}


		private void buttonYes_Click(object sender, EventArgs e)
		{
			this.answer(true);
		}


		private void buttonNo_Click(object sender, EventArgs e)
		{
			this.answer(false);
		}
	}
}
