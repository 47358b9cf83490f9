/*
 * Models a satellite transponder and the switch command bytes needed to reach it, plus a category
 * attribute for property grids. A Transponder holds its real frequency, polarization, satellite
 * position and user band. Setters that change any of these call updateDsqFrame, so m_diseqBytes
 * stays in step with the current DsqType. Frames are built from getPort, calcInterFreq and the two
 * Unicable builders, and read or written raw through the unsafe pointer methods. The local
 * oscillator values are static, so setLOfs changes them for all instances.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Media;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Xml.Serialization;


namespace GarteRex
{		
	public class Transponder
	{
		public delegate void ConfigChangedEventHandler(Transponder sender);

		// Fields
		private string _NickName;
		private DVB_STD _Std;
		public BAND Band;
		private bool _voltage;
		public bool unicable;
		/// <summary>
		/// Shared by all instances; setLOfs replaces them, and a value of 5150 for LOF1 switches
		/// calcInterFreq to inverted subtraction.
		/// </summary>
		private static ushort LOF1 = 9750;
		private static ushort LOF2 = 10600;
		private static ushort LOF_TRANS = 11700;
		private int m_frequency;
		private int m_transponder;
		private POLARIZATION m_polar;
		private SAT_POS m_satPosition;
		private ushort m_symbolRate;
		/// <summary>
		/// Stored zero-based; the UB property exposes it one-based.
		/// </summary>
		private ushort m_ub;
		/// <summary>
		/// Holds MER in tenths, so 0 to 25.5 round-trips through MinMER.
		/// </summary>
		private byte m_minMer;
		private byte m_minLevel;
		private int _Index;
		private DsqType m_dsqType;
		private byte[] m_diseqBytes;

		// Events
		public event Transponder.ConfigChangedEventHandler ConfigChanged;

		// Methods
		public Transponder(int rFreq, POLARIZATION pol, ushort sr, DVB_STD st) {
			Band = BAND.LOW;
			unicable = false;
			m_frequency = 0;
			m_transponder = rFreq;
			m_symbolRate = sr;
			m_diseqBytes = null;
			this._NickName = "";
			// The intermediate frequency uses fixed oscillator values here, not the static LOFs:
			// 12000 gives HIGH and 1400, 11000 gives 1250, and 3800 gives 1350.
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
			// Yields text such as "12000 HORIZONTAL", using the enum's own name.
			return (m_transponder.ToString() + " " + m_polar.ToString());
		}

		unsafe public int getDiseqBytes(byte* dsq, int size) {
			// Copies nothing and returns 0 unless a frame exists and the caller's buffer can hold
			// all of it; otherwise it returns the byte count written.
			if ((m_diseqBytes != null) && 
				(size >= m_diseqBytes.Length)) {
				if (dsq == null) {
					return 0;
				}
				for (int i = 0; i < m_diseqBytes.Length; i++) {
					*(dsq + i) = m_diseqBytes[i];
				}
				return m_diseqBytes.Length;
			}
			return 0;	
		}

		unsafe public void setDiseqBytes(byte* dsq, int size) {
			// Resets position, user band and the Unicable flag before parsing, so a frame that
			// matches no known pattern leaves them at defaults while m_dsqType keeps its previous
			// value.
			unicable = false;
			m_satPosition = SAT_POS.SAT_A;
			m_ub = 0;
			if (size > 0 && dsq != null) {
				m_diseqBytes = new byte[size];
				for (int i = 0; i < size; i++) {
					m_diseqBytes[i] = *(dsq + i);
				}
				if (size == 4) {
					if ((*dsq == 224) && (*(dsq + 1) == 16)) {
						if (*(dsq + 2) == 57) {
							m_dsqType = DsqType.DiSEqC_1_1;
							m_satPosition = (SAT_POS)(*(dsq + 3) & 3);
						} else {
							m_dsqType = DsqType.DiSEqC_1_0;
							m_satPosition = (SAT_POS)((*(dsq + 3) & 12) >> 2);
						}
					}
					if (*dsq == 112) {
						unicable = true;
						m_dsqType = DsqType.Unicable_II;
						m_satPosition = (SAT_POS)((*(dsq + 3) & 12) >> 2);
						// Reverses getDsqDataForTuneUnicableII, which puts the user band in the
						// top five bits of the second byte.
						m_ub = (ushort)(*(dsq + 1) >> 3);
					}
				} else if (size == 5 && ((*dsq == 224) && (*(dsq + 1) == 0)) && (*(dsq + 2) == 90)) {
					unicable = true;
					m_dsqType = DsqType.Unicable_I;
					if ((*(dsq + 3) & 16) != 0) {
						m_satPosition = SAT_POS.SAT_B;
					}
					// Reverses getDsqDataForTuneUnicable: the user band is in the top three bits
					// of the fourth byte and bit 16 marks the second position.
					m_ub = (ushort)(*(dsq + 3) >> 5);
				}
			} else {
				m_diseqBytes = null;
				m_dsqType = DsqType.NoDsq;
			}
		}

		public byte getPort() {
			// Packs position, polarization and band into four bits: a position with numeric value
			// 1, horizontal and 12000 above an LOF_TRANS of 11700 give 4 | 2 | 1 = 7.
			int port = ((int)m_satPosition << 2) |
				((m_polar == POLARIZATION.HORIZONTAL) ? 2 : 0);
			int band = (m_transponder >= LOF_TRANS) ? 1 : 0;
			return (byte)((port | band) & 15);
		}

		public uint calcInterFreq() {
			if (LOF1 == 5150) {
				return (uint)(LOF1 - m_transponder);
			}
			ushort lof = (m_transponder >= LOF_TRANS) ? LOF2 : LOF1;
			return (uint)(m_transponder - lof);
		}
 
		public byte[] getDsqDataForTuneUnicable() {
			byte[] dat = new byte[5];
			// The channel word is ((frequency + IF + 2) >> 2) - 350, kept to ten bits: 1210 and
			// 1250 give 2462 >> 2 = 615, then 265, so byte 3 gets 1 and byte 4 gets 9.
			ushort channel = (ushort)(((((ushort)(m_frequency + (int)calcInterFreq() + 2)) >> 2) - 350) & 1023);
			// Byte 3 carries the user band in bits 5 to 7, with flags for high band (4),
			// horizontal (8) and second or fourth position (16).
			byte bank = (byte)(m_ub << 5);
			if (m_transponder >= LOF_TRANS) {
				bank = (byte)(bank | 4);
			}
			if (m_polar == POLARIZATION.HORIZONTAL) {
				bank = (byte)(bank | 8);
			}
			if (m_satPosition == SAT_POS.SAT_B || m_satPosition == SAT_POS.SAT_D) {
				bank = (byte)(bank | 16);
			}
			dat[0] = 224;
			dat[1] = 0;
			dat[2] = 90;
			dat[3] = (byte)((channel >> 8) | bank);
			dat[4] = (byte)channel;
			return dat;
		}

		public byte[] getDsqDataForTuneUnicableII() {
			byte[] dat = new byte[4];
			// The subtraction is unsigned: an IF of 1250 gives 1150, so byte 1 gets 4 in its low
			// bits and byte 2 gets 126; an IF below 100 wraps and is then reduced and masked to
			// eleven bits.
			uint freqWord = calcInterFreq() - 100u;
			if (freqWord >= 2048u) {
				freqWord = freqWord - 2038u;
			}
			freqWord = freqWord & 2047u;
			dat[0] = 112;
			dat[1] = (byte)((m_ub << 3) | (freqWord >> 8));
			dat[2] = (byte)freqWord;
			dat[3] = getPort();
			return dat;
		}

		public void updateDsqFrame(DsqType t) {
			// NoDsq clears the frame and the user band; the DiSEqC cases keep m_ub unchanged.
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
						m_diseqBytes = new byte[4];
						m_diseqBytes[0] = 224;
						m_diseqBytes[1] = 16;
						if (t == DsqType.DiSEqC_1_0) {
							m_diseqBytes[2] = 56;
							// The 1.0 frame encodes position, polarization and band through
							// getPort, while 1.1 encodes only the position.
							m_diseqBytes[3] = (byte)(getPort() | 240);
						} else {
							m_diseqBytes[2] = 57;
							m_diseqBytes[3] = (byte)((byte)m_satPosition | 240);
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

		public static void setLOfs(ushort[] lofs) {
			if (lofs != null) {
				// Takes effect only with exactly three entries; a zero entry restores that
				// oscillator's default.
				if (lofs.Length == 3) {
					LOF1 = (lofs[0] != 0) ? lofs[0] : (ushort)9750;
					LOF2 = (lofs[1] != 0) ? lofs[1] : (ushort)10600;
					LOF_TRANS = (lofs[2] != 0) ? lofs[2] : (ushort)11700;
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
				Transponder.ConfigChangedEventHandler handler = this.ConfigChanged;
				if (handler != null) {
					handler(this);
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
				// The value 65535 and negatives become 0, and anything at or above 20000 is capped
				// at 20000, before the frame is rebuilt and ConfigChanged is raised.
				if (value < 0 || value == 65535) {
					value = 0;
				} else if (value >= 20000) {
					value = 20000;
				}
				m_frequency = value;
				updateDsqFrame(m_dsqType);
				Transponder.ConfigChangedEventHandler handler = this.ConfigChanged;
				if (handler != null) {
					handler(this);
				}
			}
		}

		public int RealFrequency {
			get {
				return m_transponder;
			}
			set {
				m_transponder = value;
				if (value == 65535) {
					m_transponder = 0;
					Band = BAND.LOW;
				} else {
					// Exactly LOF_TRANS stays LOW here, while getPort and the Unicable builders
					// treat it as high band.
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
				if (m_dsqType == DsqType.Unicable_I) {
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
				if (m_dsqType != DsqType.Unicable_I && m_dsqType != DsqType.Unicable_II) {
					return 0;
				}
				// Returns 0 for non-Unicable types, otherwise the stored band plus one.
				return (byte)(m_ub + 1);
			}
			set {
				if (m_dsqType == DsqType.Unicable_I || m_dsqType == DsqType.Unicable_II) {
					byte val = (value != 0) ? value : (byte)1;
					m_ub = (ushort)(val - 1);
					if (m_dsqType == DsqType.Unicable_I && val > 8) {
						m_ub = 7;
					} else {
						if (val > 32) {
							m_ub = 31;
						}
					}
					updateDsqFrame(m_dsqType);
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
				this.UB = this.UB;
			}
		}

		public float MinMER {
			get {
				return (float)(m_minMer / 10.0);
			}
			set {
				// Rounds to tenths by adding 0.49 and keeps only the low byte: 12.3 stores 123.
				m_minMer = (byte)((uint)(value * 10.0 + 0.49f) & 255u);
			}
		}
	
		public float MinLevel {
			get {
				return (float)(m_minLevel * 0.5);
			}
			set {
				// Stores half steps, so 0 to 127.5 round-trips; 40.25 stores 80 and reads back
				// 40.0.
				m_minLevel = (byte)((uint)(value * 2.0 + 0.49f) & 255u);
			}
		}
	
		public bool voltage {
			// Marshalled as a one-byte value for native callers.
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
	
	/// <summary>
	/// Applies to properties only; its Equals lets a category match any other category whose name
	/// occurs within this one.
	/// </summary>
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
