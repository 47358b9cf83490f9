/*
 * A dialog that collects a SIM PIN, PUK, PIN2 or PUK2 and passes it to BootLib to unlock the SIM,
 * set a new PIN, or switch PIN checking on or off. The constructor reads the SimStatus to choose
 * the prompt, the code length (4 or 8) and whether the new-PIN box is shown. DisablePinChecking or
 * ChangePIN can then switch the mode, so they must be called before the user types. The two
 * TextChanged handlers enable Apply only once the input is full length. The click handler picks
 * the BootLib call from the code length and the mode flags, and a successful PIN or PUK unlock
 * stores the accepted PIN in settings.SimPIN, which the constructor pre-fills the next time.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GarteRex
{
    public class PinDialog : System.Windows.Forms.Form
    {
        private TextBox pinTextBox;
        private Label label;
        private Button buttonApply;
        private Label label1;
        private TextBox newPin;
        private System.ComponentModel.Container components;

        /// <summary>
        /// Decides the prompt, the 4 or 8 character length, which branch buttonApply_Click takes,
        /// and whether a successful unlock is remembered.
        /// </summary>
        protected SimStatus simStatus;
        protected MyUserSettings settings;
        protected bool disablePIN;  //PIN checking disable mode
        protected bool changePIN;   //PIN change mode


        public PinDialog(SimStatus status, MyUserSettings set)
        {
            this.simStatus = status;
            this.settings = set;
            try
            {
                this.InitializeComponent();

                string pLabelText = "Enter PIN:";

                this.disablePIN = false;
                this.changePIN = false;

                // Statuses not listed here keep the default prompt "Enter PIN:" with its colon.
                switch (status)
                {
                    case SimStatus.eSimLocked:
                    case SimStatus.eSimPIN:
                        pLabelText = "Enter PIN";
                        break;

                    case SimStatus.eSimPUK:
                        pLabelText = "Enter PUK";
                        break;
                
                    case SimStatus.eSimPIN2:
                        pLabelText = "Enter PIN2";
                        break;

                    case SimStatus.eSimPUK2:
                        pLabelText = "Enter PUK2";
                        break;
                }
                this.label.Text = pLabelText;

                // PUK codes are 8 characters and all other codes are 4. buttonApply_Click
                // recomputes the same rule from simStatus, so both places must change together.
                int pMaxLength = 4;
                if (this.simStatus == SimStatus.eSimPUK || this.simStatus == SimStatus.eSimPUK2)
                {
                    pMaxLength = 8;
                    // Unlocking with a PUK sets a new PIN, so the second box is shown. It stays
                    // disabled until pinTextBox is full, which pinTextBox_TextChanged enforces.
                    this.label1.Visible = true;
                    this.newPin.Visible = true;
                }
                else
                {
                    this.label1.Visible = false;
                    this.newPin.Visible = false;
                }
                this.pinTextBox.MaxLength = pMaxLength;
			
				//
				//inscriu o data ultimul PIN-ul introdus cu scopul autounlock sim
				//
				if(status == SimStatus.eSimPIN && this.settings != null)
				{
					// Setting Text fires pinTextBox_TextChanged; with 4 of 4 characters and change
					// mode still off, Apply is enabled at once.
					if(this.settings.SimPIN != null && this.settings.SimPIN.Length == 4)
					{
						this.pinTextBox.Text = this.settings.SimPIN;
					}
				}
			
			}
            catch
            {
                // Releases the partly built form before rethrowing, so a failed construction does
                // not leave a live window handle.
                base.Dispose(true);
                throw;
            }
        }


        /// <summary>
        /// Call after construction; it reuses label1 as an information line, hides newPin and
        /// forces a 4-character PIN. The text already typed and the Apply state are left as they
        /// are.
        /// </summary>
        public void DisablePinChecking()
        {
            this.Text = "Disable PIN checking for SIM ";
            this.label.Text = "Enter PIN";
            this.label1.Text = "The PIN checking will be disabled.";
            this.pinTextBox.MaxLength = 4;
            this.label1.Visible = true;
            this.newPin.Visible = false;
            this.disablePIN = true;
        }


        /// <summary>
        /// With changePIN set, a full pinTextBox enables newPin instead of Apply, so Apply waits
        /// until newPin reaches its 4-character MaxLength.
        /// </summary>
        public void ChangePIN()
        {
            this.changePIN = true;
            this.label1.Text = "Enter new PIN:";
            this.label1.Visible = true;
            this.newPin.Visible = true;
        }


        /// <summary>
        /// components may be null because InitializeComponent never assigns it.
        /// </summary>
        private void ReleaseResources()
        {
            System.ComponentModel.Container pComponents = this.components;
            if (pComponents != null)
            {
                pComponents.Dispose();
            }
        }


        private void InitializeComponent()
        {
            this.pinTextBox = new System.Windows.Forms.TextBox();
            this.label = new System.Windows.Forms.Label();
            this.buttonApply = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.newPin = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // pinTextBox
            // 
            this.pinTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pinTextBox.Location = new System.Drawing.Point(40, 90);
            this.pinTextBox.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pinTextBox.MaxLength = 8;
            this.pinTextBox.Name = "pinTextBox";
            this.pinTextBox.PasswordChar = '*';
            this.pinTextBox.Size = new System.Drawing.Size(252, 30);
            this.pinTextBox.TabIndex = 0;
            this.pinTextBox.TextChanged += new System.EventHandler(this.pinTextBox_TextChanged);
            // 
            // label
            // 
            this.label.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.label.AutoSize = true;
            this.label.Location = new System.Drawing.Point(40, 60);
            this.label.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(101, 25);
            this.label.TabIndex = 1;
            this.label.Text = "Enter PIN:";
            this.label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // buttonApply
            // 
            this.buttonApply.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonApply.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonApply.Enabled = false;
            this.buttonApply.Location = new System.Drawing.Point(78, 250);
            this.buttonApply.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new System.Drawing.Size(171, 44);
            this.buttonApply.TabIndex = 2;
            this.buttonApply.Text = "Apply";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(40, 150);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(142, 25);
            this.label1.TabIndex = 3;
            this.label1.Text = "Enter new PIN:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // newPin
            // 
            this.newPin.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.newPin.Enabled = false;
            this.newPin.Location = new System.Drawing.Point(40, 180);
            this.newPin.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.newPin.MaxLength = 4;
            this.newPin.Name = "newPin";
            this.newPin.PasswordChar = '*';
            this.newPin.Size = new System.Drawing.Size(252, 30);
            this.newPin.TabIndex = 4;
            this.newPin.TextChanged += new System.EventHandler(this.newPin_TextChanged);
            // 
            // PinDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(333, 318);
            this.Controls.Add(this.newPin);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonApply);
            this.Controls.Add(this.label);
            this.Controls.Add(this.pinTextBox);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PinDialog";
            this.Padding = new System.Windows.Forms.Padding(10);
            this.ShowIcon = false;
            this.Text = "Enter PIN";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        
        
        /// <summary>
        /// Input whose length does not match the expected code length is ignored without a message.
        /// For example, with eSimPUK, "12345678" plus newPin "1234" calls unlockSimSetNewPin and,
        /// on success, stores "1234" as SimPIN. Apply is disabled during the BootLib calls and
        /// re-enabled afterwards whatever they return.
        /// </summary>
        private void buttonApply_Click(object sender, EventArgs e)
        {
            int pMaxLength = 4;
            if (this.simStatus == SimStatus.eSimPUK || this.simStatus == SimStatus.eSimPUK2)
            {
                pMaxLength = 8;
            }
			//trimit pinul/pukul
            if (this.pinTextBox.Text != null && this.pinTextBox.Text.Length == pMaxLength)
            {
                this.buttonApply.Enabled = false;
                if (pMaxLength == 8)
                {
                    // A PUK whose new PIN is not exactly 4 characters causes no call at all.
                    if (this.newPin.Text.Length == 4)
                    {
                        // Only a PUK unlock that succeeds updates the remembered PIN; PUK2 does not.
                        if (BootLib.getInstance().unlockSimSetNewPin(this.pinTextBox.Text, this.newPin.Text) && this.simStatus == SimStatus.eSimPUK && this.settings != null)
                        {
                            settings.SimPIN = this.newPin.Text;
                        }
                    }
                }
                else if (pMaxLength == 4)
                {
                    //Initializez new PIN string
                    string pNewPIN = null;
                    // In change mode, setPinChecking(current PIN, true) runs first and its result
                    // is not checked; the unlock call below then receives the new PIN. If
                    // disablePIN is also set, the disable branch takes the place of that unlock.
                    if (this.changePIN)
                    {
                        pNewPIN = this.newPin.Text;
                        //Enable PIN checking
                        BootLib.getInstance().setPinChecking(this.pinTextBox.Text, true);
                    }
                    // Disable mode makes no unlock call and leaves SimPIN unchanged; only success
                    // shows a message.
                    if (this.disablePIN)
                    {
                        string pCaption = "GalvaBex";
                        if (BootLib.getInstance().setPinChecking(this.pinTextBox.Text, false))
                        {
                            MessageBox.Show(this, "The PIN checking was successfully disabled.", pCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        
                    }
                    else if (BootLib.getInstance().unlockSimSetNewPin(this.pinTextBox.Text, pNewPIN) && this.simStatus == SimStatus.eSimPIN && this.settings != null)
                    {
                        // Stores the text of pinTextBox, so in change mode this is the PIN typed
                        // in the first box, not newPin.
                        settings.SimPIN = this.pinTextBox.Text;
                    }
                }
                this.buttonApply.Enabled = true;
            }
        }


        /// <summary>
        /// A full 4-character code outside change mode enables Apply. A full box otherwise (an
        /// 8-character PUK, or change mode) enables newPin so that entry continues there. Dropping
        /// below MaxLength disables Apply but leaves newPin enabled.
        /// </summary>
        private void pinTextBox_TextChanged(object sender, EventArgs e)
        {
            //Condition for enabling "APPLY" button
            if (this.pinTextBox.MaxLength == this.pinTextBox.Text.Length)
            {
                if (this.pinTextBox.Text.Length == 4 && (!this.changePIN))
                {
                    this.buttonApply.Enabled = true;
                }
                else
                {
                    this.newPin.Enabled = true;
                }
            }
            else
            {
                this.buttonApply.Enabled = false;
            }
        }


        /// <summary>
        /// newPin's MaxLength is 4, so this requires exactly 4 characters.
        /// </summary>
        private void newPin_TextChanged(object sender, EventArgs e)
        {
            //Second condition for enabling "APPLY" button
            if (this.newPin.MaxLength == this.newPin.Text.Length)
            {
                this.buttonApply.Enabled = true;
            }
            else
            {
                this.buttonApply.Enabled = false;
            }
        }


        /// <summary>
        /// The finally block makes sure the base Form is disposed even if releasing components
        /// throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.ReleaseResources();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
