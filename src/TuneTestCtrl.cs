/*
 * A tuner test row that tunes one transponder through BootLib and then reports lock and signal
 * quality in its displayed name. SetTransponder must be called before the test runs, because both
 * testTune steps and the name use the transponder. Each testTune call does one step: testIndex
 * goes 0 → 1 → 2, TestFinished is true at 2, and SetStatus(eTsWaiting) resets it to 0.
 */
using System.Windows.Forms;

namespace GarteRex
{
	public partial class TuneTestCtrl : GarteRex.TestStatusCtrl
	{
		private bool testRunning;
		private int testIndex;
		private GarteRex.Transponder transponder;


		public TuneTestCtrl()
			: this(new TuneTestCtrl[1])
		{
		}


		/// <summary>
		/// The array carries this instance into the base-constructor lambda; self[0] is null until
		/// the body assigns it.
		/// </summary>
		private TuneTestCtrl(TuneTestCtrl[] self)
			: base("Tuner test", 
					new GarteRex.TestStatusCtrl.TestDelegate(() => self[0].testTune()))
		{
			self[0] = this;
			try
			{
				this.InitializeComponent();
				this.testRunning = false;
				this.testIndex = 0;
			}
			catch
			{
				base.Dispose(true);
				throw ;
			}
		}
		
		
		public void SetTransponder(GarteRex.Transponder tp)
		{
			this.transponder = tp;
			this.SetName("Tune " + tp.tuneString());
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
		/// Step 0 tunes the transponder, step 1 reads the lock and the MER; the test passes when the
		/// tuner locked.
		/// </summary>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool testTune()
		{
			if (this.testIndex == 0)
			{
				this.testIndex = 1;
				// Returns the tune result only; the lock check runs on the next call.
				return GarteRex.BootLib.getInstance().tune(this.transponder);
			}
			bool locked;
			float mer;
			// Passes only when the status call succeeds and the tuner is locked. A locked MER of
			// 12.34 appears as " MER 12.3 dB"; no lock appears as " no lock".
			bool result = GarteRex.BootLib.getInstance().getTunerStatus(out locked, out mer) && locked;
			this.SetName("Tune " + this.transponder.tuneString() + (locked ? " MER " + mer.ToString("0.0") + " dB" : " no lock"));
			this.testIndex = 2;
			return result;
		}


		public override bool TestFinished()
		{
			return this.testIndex > 1;
		}

		
		private void ReleaseResources()
		{
		}

		
		private void InitializeComponent()
		{
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}


		/// <summary>
		/// The finally block makes sure the base control is disposed even if ReleaseResources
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
