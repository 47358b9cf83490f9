/*
 * A row in the test list that sends one SMS to a number the user types and passes or fails on what
 * BootLib.sendSms returns. testIndex moves from 0 to 1 when testSMS first shows the input panel,
 * and to 3 in the Send handler, after which TestFinished is true. SetStatus(eTsWaiting) sets it
 * back to 0. The number is saved in settings after each send, success or not.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace GarteRex
{
	public class SmsTestCtrl : GarteRex.TestStatusCtrl
	{
		protected int testIndex;
		protected GarteRex.MyUserSettings settings;
		private Panel smsPanel;
		private Button buttonSend;
		private TextBox phoneNumberBox;
		private Label label1;



		public SmsTestCtrl(GarteRex.MyUserSettings set)
			: this(set, new SmsTestCtrl[1])
		{
		}


		/// <summary>
		/// The array lets the delegate given to the base constructor reach this instance; self[0]
		/// stays null until the body runs, so the base must not invoke the delegate during
		/// construction.
		/// </summary>
		private SmsTestCtrl(GarteRex.MyUserSettings set, SmsTestCtrl[] self)
			: base("SMS test", 
					new TestDelegate(() => self[0].testSMS()))
		{
			self[0] = this;
			try
			{
				this.InitializeComponent();
				this.phoneNumberBox.Text = set.TestSmsPhoneNumber; // inicializezo textboxul la ultimul numar sunat
				this.settings = set;
			}
			catch
			{
				this.Dispose(true);
				throw ;
			}
		}

		
		public override void SetStatus(GarteRex.TestStatusCtrl.enTestStatus st)
		{
			base.SetStatus(st);
			if (st == GarteRex.TestStatusCtrl.enTestStatus.eTsWaiting)
			{
				this.testIndex = 0;
			}
		}


		public override bool TestFinished()
		{
			return this.testIndex > 2;
		}
		
		
		/// <summary>
		/// Returns true while waiting for the Send click; once the click has pushed testIndex past
		/// 2, it returns whether the status is eTsSuccess.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool testSMS()
		{
			if(this.testIndex == 0)
			{
				this.label.Visible = false;
				this.smsPanel.BringToFront();
				this.smsPanel.Visible = true;
				this.testIndex++;
			}

			if(this.TestFinished())
			{
				return this.GetStatus() == GarteRex.TestStatusCtrl.enTestStatus.eTsSuccess;
			}
			
			return true;
		}


		private void InitializeComponent()
		{
			this.buttonSend = new Button();
			this.phoneNumberBox = new TextBox();
			this.smsPanel = new Panel();
			this.label1 = new Label();
			this.smsPanel.SuspendLayout();
			this.SuspendLayout();

			this.buttonSend.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.buttonSend.Location = new System.Drawing.Point(216, 6);
			this.buttonSend.Name = "buttonSend";
			this.buttonSend.Size = new System.Drawing.Size(108, 23);
			this.buttonSend.TabIndex = 0;
			this.buttonSend.Text = "send";
			this.buttonSend.UseVisualStyleBackColor = true;
			this.buttonSend.Click += new EventHandler(this.buttonSms_Click);

			this.phoneNumberBox.Location = new System.Drawing.Point(110, 6);
			this.phoneNumberBox.Name = "phoneNumberBox";
			this.phoneNumberBox.Size = new System.Drawing.Size(100, 20);
			this.phoneNumberBox.TabIndex = 1;

			this.smsPanel.Controls.Add(this.label1);
			this.smsPanel.Controls.Add(this.phoneNumberBox);
			this.smsPanel.Controls.Add(this.buttonSend);
			this.smsPanel.Location = new System.Drawing.Point(54, 0);
			this.smsPanel.Name = "smsPanel";
			this.smsPanel.Size = new System.Drawing.Size(346, 36);
			this.smsPanel.TabIndex = 2;

			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(4, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(35, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Phone number:";

			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.smsPanel);
			this.Name = "SmsTestCtrl";
			this.smsPanel.ResumeLayout(false);
			this.smsPanel.PerformLayout();
			this.ResumeLayout(false);
		}
		
		
		private void buttonSms_Click(object sender, EventArgs e)
		{
			this.smsPanel.Visible = false;
			this.label.Visible = true;
			// The two increments take testIndex from 1 to 3, with the status set between them, so
			// TestFinished turns true only after the result is known.
			this.testIndex++;

			if(BootLib.getInstance().sendSms(this.phoneNumberBox.Text, "Test sms."))
			{
				this.SetStatus(GarteRex.TestStatusCtrl.enTestStatus.eTsSuccess);
			}
			else
			{
				this.SetStatus(GarteRex.TestStatusCtrl.enTestStatus.eTsFail);	
			}
			
			this.testIndex++;
			
			this.settings.TestSmsPhoneNumber = this.phoneNumberBox.Text;
			this.settings.Save();
		}
	}
}
