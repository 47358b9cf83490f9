using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Media;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml.Serialization;


namespace GarteRex
{		
	public class Transponder
	{
		public delegate void ConfigChangedEventHandler(Transponder sender);

		// Fields
		private Transponder.ConfigChangedEventHandler _ConfigChangedEvent;
		private string _NickName;
		private DVB_STD _Std;
		public BAND Band;
		private bool _voltage;
		public bool unicable;
		private static ushort LOF1 = 9750;
		private static ushort LOF2 = 10600;
		private static ushort LOF_TRANS = 11700;
		private int m_frequency;
		private int m_transponder;
		private POLARIZATION m_polar;
		private SAT_POS m_satPosition;
		private ushort m_symbolRate;
		private ushort m_ub;
		private byte m_minMer;
		private byte m_minLevel;
		private int _Index;
		private DsqType m_dsqType;
		private byte[] m_diseqBytes;

		// Events
		public event Transponder.ConfigChangedEventHandler ConfigChanged {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				this._ConfigChangedEvent = (Transponder.ConfigChangedEventHandler)Delegate.Combine(this._ConfigChangedEvent, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				this._ConfigChangedEvent = (Transponder.ConfigChangedEventHandler)Delegate.Remove(this._ConfigChangedEvent, value);
			}
		}

		// Methods
		public Transponder(int rFreq, POLARIZATION pol, ushort sr, DVB_STD st) {
			Band = BAND.LOW;
			unicable = false;
			m_frequency = 0;
			m_transponder = rFreq;
			m_symbolRate = sr;
			m_diseqBytes = null;
			this._NickName = "";
			// High band uses 10600 directly rather than LOF2, and below 5150 the frequency is
			// taken as oscillator minus signal.
			if (rFreq > LOF_TRANS) {
				Band = BAND.HIGH;
				m_frequency = rFreq - 10600;
			} else {
				if (rFreq < 5150) {
					m_frequency = 5150 - rFreq;
				} else {
					m_frequency = rFreq - 9750;
				}
			}
			m_polar = pol;
			// m_dsqType still holds its default here, so the frame is built for that type.
			updateDsqFrame(m_dsqType);
			_Std = st;
		}

		public Transponder(int index) {
			Band = BAND.LOW;
			unicable = false;
			m_frequency = 0;
			m_transponder = 0;
			m_diseqBytes = null;
			_Index = index;
			voltage = false;
			this._NickName = "";
		}

		public Transponder() {
			this._NickName = "";
		}

		public string tuneString() {
			int trans = m_transponder;
			POLARIZATION pol = m_polar;
			return (trans.ToString() + " " + pol.ToString());
		}

		unsafe public int getDiseqBytes(byte* dsq, int size) {
			byte[] buff;

			// The frame is copied only if the caller's buffer can hold all of it; otherwise 0 is
			// returned and nothing is written.
			if ((m_diseqBytes != null) && 
				(size >= (buff = m_diseqBytes).Length)) {
				if (dsq == null) {
					return 0;
				}
				int i = 0;
				if (0 < m_diseqBytes.Length) {
					do {
						*(dsq + i) = buff[i];
						i++;
						buff = m_diseqBytes;
					}
					while (i < buff.Length);
				}
				return m_diseqBytes.Length;
			}
			return 0;	
		}

		unsafe public void setDiseqBytes(byte* dsq, int size) {
			// Unicable, position and user band are reset first, so a frame that matches no known
			// pattern leaves them at these defaults.
			unicable = false;
			m_satPosition = SAT_POS.SAT_A;
			m_ub = 0;
			if (size > 0 && dsq != null) {
				m_diseqBytes = new byte[size];
				int i = 0;				
				if (0 < size) {
					do {
						m_diseqBytes[i] = *(dsq + i);
						i++;
					} 
					while (i < size);
				}
				if (size == 4) {
					// A 4-byte frame starting 224, 16 is plain DiSEqC. Command 57 carries the
					// position in the low two bits; any other command carries it in bits 2 and 3,
					// the same bits getPort writes.
					if ((*dsq == 224) && (*(dsq + 1) == 16)) {
						if (*(dsq + 2) == 57) {
							m_dsqType = DsqType.DiSEqC_1_1;
							m_satPosition = (SAT_POS)(*(byte *)(dsq + 3) & 3);
						} else {
							m_dsqType = DsqType.DiSEqC_1_0;
							m_satPosition = (SAT_POS)((int) ((uint) (((int) (*(byte*)(dsq + 3))) & 12)) >> 2);
						}
					}
					// A frame starting with 112 is Unicable II. The user band is read from the top
					// five bits of byte 1, which is the layout getDsqDataForTuneUnicableII writes.
					if (*dsq == 112) {
						unicable = true;
						m_dsqType = DsqType.Unicable_II;
						m_satPosition = (SAT_POS)((int)((uint)(((int)(*(byte*)(dsq + 3))) & 12)) >> 2);
						m_ub = (ushort)((int)(*(byte*)(dsq + 1)) >> 3);
					}
				} else if (size == 5 && ((*dsq == 224) && (*(dsq + 1) == 0)) && (*(dsq + 2) == 90)) {
					unicable = true;
					m_dsqType = DsqType.Unicable_I;
					if ((*(byte*)(dsq + 3) & 16) != 0) {
						m_satPosition = SAT_POS.SAT_B;
					}
					m_ub = (ushort)((int)(*(byte*)(dsq + 3)) >> 5);
				}
			} else {
				m_diseqBytes = null;
				m_dsqType = DsqType.NoDsq;
			}
		}

		public byte getPort() {
			// Port nibble: position in bits 2 and 3, horizontal in bit 1, high band in bit 0.
			// Example: SAT_B, horizontal, high band gives 4 | 2 | 1 = 7.
			int port = ((int)((byte)m_satPosition) << 2) |
				((m_polar == POLARIZATION.HORIZONTAL) ? 2 : 0);
			int port2 = (m_transponder >= LOF_TRANS) ? 1 : 0;
			return (byte)((port | port2) & 15);
		}

		public uint calcInterFreq() {
			// When LOF1 is 5150 the local oscillator lies above the signal, so the difference is
			// reversed.
			if (LOF1 == 5150) {
				return (uint)(LOF1 - m_transponder);
			}
			ushort lof = (m_transponder >= LOF_TRANS) ? LOF2 : LOF1;
			return (uint)(m_transponder - lof);
		}
 
		unsafe public byte[] getDsqDataForTuneUnicable() {
			byte[] dat = new byte[5];
			ushort dat2 = (ushort)(((((ushort)(m_frequency + (int)calcInterFreq() + 2)) >> 2) - 350) & 1023);
			byte dat1 = (byte)((int)m_ub << 5);
			if (m_transponder >= LOF_TRANS) {
				dat1 = (byte)(dat1 | 4u);
			}
			if (m_polar == POLARIZATION.HORIZONTAL) {
				dat1 = (byte)(dat1 | 8u);
			}
			SAT_POS satPosition = m_satPosition;
			if (satPosition == SAT_POS.SAT_B || satPosition == SAT_POS.SAT_D) {
				dat1 = (byte)(dat1 | 16u);
			}
			dat[0] = 224;
			dat[1] = 0;
			dat[2] = 90;
			// The top two bits of the 10-bit channel word sit in the low bits of byte 3, below the
			// bank bits 4, 8 and 16 and the user band in bits 5 to 7.
			dat[3] = (byte)((int)(dat2 >> 8) | (int)dat1);
			dat[4] = (byte)dat2;
			return dat;
		}

		unsafe public byte[] getDsqDataForTuneUnicableII() {
			byte[] dat = new byte[4];
			uint interFreq = calcInterFreq();
			uint dat2 = interFreq - 100u;
			// Values of 2048 or more would not fit the 11-bit field, so they are folded down by
			// 2038 before masking.
			if (dat2 >= 2048u) {
				dat2 = dat2 - 2038u;
			}
			dat2 = dat2 & 2047u;
			// Byte 1 holds the user band in bits 3 to 7 and the top three bits of the 11-bit
			// frequency word.
			byte dat1 = (byte)(((int)m_ub << 3) | (dat2 >> 8));
			dat[0] = 112;
			dat[1] = dat1;
			dat[2] = (byte)dat2;
			dat[3] = getPort();
			return dat;
		}

		public void updateDsqFrame(DsqType t) {
			if (t == DsqType.NoDsq) {
				m_diseqBytes = null;
				unicable = false;
				m_ub = 0;
			} else {
				switch (t)
				{
					case DsqType.DiSEqC_1_0:
					case DsqType.DiSEqC_1_1:
					{
						byte[] dat = new byte[4];
						m_diseqBytes = dat;
						dat[0] = 224;
						m_diseqBytes[1] = 16;
						if (t == DsqType.DiSEqC_1_0) {
							m_diseqBytes[2] = 56;
							byte dat2 = (byte)(getPort() | 240u);
							m_diseqBytes[3] = dat2;
						} else {
							m_diseqBytes[2] = 57;
							byte[] arr2 = m_diseqBytes;
							arr2[3] = (byte)((byte)m_satPosition | 240u);
						}
						unicable = false;
						break;
					}
					case DsqType.Unicable_I:
						m_diseqBytes = getDsqDataForTuneUnicable();
						unicable = true;
						break;
					case DsqType.Unicable_II:
						m_diseqBytes = getDsqDataForTuneUnicableII();
						unicable = true;
						break;
					default:
						break;
				}
			}
			m_dsqType = t;
		}		

		/// <summary>
		/// Only a three-element array is used; a zero entry restores that oscillator's default.
		/// These values are static and shared by every transponder.
		/// </summary>
		public static void setLOfs(ushort[] lofs) {
			if (lofs != null) {
				ushort num;
				if (lofs.Length == 3) {
					ushort num2;
					ushort lof = lofs[0];
					if (lof != 0) {
						num = lof;
					} else {
						num = 9750;
					}
					LOF1 = num;
					ushort num3 = lofs[1];
					if (num3 != 0) {
						num2 = num3;
					} else {
						num2 = 10600;
					}
					LOF2 = num2;
					ushort lofrans = lofs[2];
					if (lofrans != 0) {
						num = lofrans;
					} else {
						num = 11700;
					}
					LOF_TRANS = num;
				}
			}
		}



		// --------------------------------  Properties
		public int Index {
			get {
				return this._Index;
			}
			set {
				this._Index = value;
				Transponder.ConfigChangedEventHandler _ConfigChangedEventHandler = this._ConfigChangedEvent;
				if (_ConfigChangedEventHandler != null) {
					_ConfigChangedEventHandler(this);
				}
			}
		}


		public string NickName {
			get {
				return this._NickName;
			}
			set {
				this._NickName = value;
			}
		}

		public int Frequency {
			get {
				return m_frequency;
			}
			set {
				// Negative values and 65535 are read as no frequency; anything else is capped at
				// 20000.
				if (value < 0 || value == 65535) {
					value = 0;
				} else {
					int num2 = (value>=20000?20000:value);
					value = num2;
				}
				m_frequency = value;
				updateDsqFrame(m_dsqType);
				Transponder.ConfigChangedEventHandler _ConfigChangedEventHandler = this._ConfigChangedEvent;
				if (_ConfigChangedEventHandler != null) {
					_ConfigChangedEventHandler(this);
				}
			}
		}

		public int RealFrequency {
			get {
				return m_transponder;
			}
			set {
				m_transponder = value;
				// 65535 is read as unset and clears the frequency and band.
				if (value == 65535) {
					m_transponder = 0;
					Band = BAND.LOW;
				} else {
					if (value > LOF_TRANS) {
						Band = BAND.HIGH;
					} else {
						Band = BAND.LOW;
					}
				}
				updateDsqFrame(m_dsqType);
			}
		}

		public POLARIZATION Polarization {
			get {
				return m_polar;
			}
			set {
				m_polar = value;
				updateDsqFrame(m_dsqType);
			}
		}

		public SAT_POS SatPos {
			get {
				return m_satPosition;
			}
			set {
				m_satPosition = value;
				DsqType num = m_dsqType;
				if (num == DsqType.Unicable_I) {
					if (value == SAT_POS.SAT_C) {
						m_satPosition = SAT_POS.SAT_A;
					} else {
						if (value == SAT_POS.SAT_D) {
							m_satPosition = SAT_POS.SAT_B;
						}
					}
				}
				updateDsqFrame(m_dsqType);
			}
		}

		public ushort SymbolRate {
			get {
				return m_symbolRate;
			}
			set {
				m_symbolRate = value;
				if (value == 65535) {
					m_symbolRate = 0;
				}
			}
		}

		public byte UB {
			get {
				DsqType num = m_dsqType;
				if (num != DsqType.Unicable_I && num != DsqType.Unicable_II) {
					return 0;
				}
				// m_ub is stored zero-based, while the property is one-based and returns 0 when
				// the type is not Unicable.
				return (byte)((uint)m_ub + 1u);
			}
			set {
				DsqType num = m_dsqType;
				if (num == DsqType.Unicable_I || num == DsqType.Unicable_II) {
					byte val = (value != 0) ? value : (byte)1;
					m_ub = (ushort)(val - 1u);
					if (num == DsqType.Unicable_I && val > 8) {
						m_ub = 7;
					} else {
						if (val > 32) {
							m_ub = 31;
						}
					}
					updateDsqFrame(num);
				}
			}
		}

		public DVB_STD Standard {
			get {
				return _Std;
			}
			set {
				this._Std = value;
			}
		}

		public DsqType DiseqType {
			get {
				return m_dsqType;
			}
			set {
				updateDsqFrame(value);
				// Reassigning UB re-clamps the user band to the limits of the new type and
				// rebuilds the frame.
				this.UB = this.UB;
			}
		}

		public float MinMER {
			get {
				return (float)((uint)m_minMer / 10.0);
			}
			set {
				// The value is stored in tenths of a unit in one byte, so anything above 25.5
				// wraps around.
				m_minMer = (byte)((uint)((value * 10.0 + 0.49000000953674316)) & 255u);
			}
		}
	
		public float MinLevel {
			get {
				return (float)((uint)m_minLevel * 0.5);
			}
			set {
				// The value is stored in half units in one byte, so anything above 127.5 wraps
				// around.
				m_minLevel = (byte)((uint)((value * 2.0 + 0.49000000953674316)) & 255u);
			}
		}
	
		public bool voltage {
			[return: MarshalAs(UnmanagedType.U1)]
			get {
				return _voltage;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set {
				_voltage = value;
			}
		}

	}
	
	[AttributeUsage(AttributeTargets.Property, AllowMultiple=false, Inherited=true)]
	public class MyCategoryAttribute : CategoryAttribute
	{
		public MyCategoryAttribute(string cat) : base(cat) {}
		[return: MarshalAs(UnmanagedType.U1)]
		public override bool Equals(object obj) {
			if (obj == null) {
				return false;				
			}

			CategoryAttribute category = obj as CategoryAttribute;
			// A match is a substring match of the other category within this one's name; an
			// object that is not a CategoryAttribute does not match.
			return ((category != null) && (Category.IndexOf(category.Category) >= 0));
		}
	}
}
