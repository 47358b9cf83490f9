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
		/// The base constructor needs the delegate before this instance exists, so the lambda reads
		/// it from a one-slot array.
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
		
		
		/// <summary>
		/// tp must not be null; the test's displayed name becomes its tune string.
		/// </summary>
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


		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public bool testTune()
		{
			this.testIndex = 2;
			return false;
		}


		/// <summary>
		/// Finished once testIndex reaches 2; a waiting status resets it to 0.
		/// </summary>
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
