/*
 * Holds one device's configuration as properties for data binding and serialises it to and from a
 * byte buffer of tagged records. exportData and importData walk the same fixed list of numeric
 * keys; writing appends each record after the ones already in the buffer, while reading looks each
 * key up on its own. Setters built on SetVal raise PropertyChanged and then RaiseConfigChanged
 * only when the value really changes, and many plain setters raise nothing. The generateMessage
 * methods fill the stored text templates with address, date, time, outage and per-transponder
 * keywords to produce report texts for each SMS_TYPE.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using JForms;
using System.Text;

namespace GarteRex
{
    public partial class GenericProperties : INotifyPropertyChanged
    {
    	/// <summary>
    	/// Packs option flags into one 16-bit value: b0 to b3 are single bits 0 to 3, and b54 is
    	/// the two-bit field in bits 4 and 5. getValue and setValue move the whole word in and out
    	/// unchanged, so bits 6 to 15 survive any flag edit.
    	/// </summary>
    	public class Options
    	{
    		[Description("If true, don't generate 'late monitoring report' i.e. if device was off on time of previous scheduled monitoring.")]
            [MyCategory("Options")]
    		public bool b0 
    		{
    			get
    			{
    				return (wholeValue & 1) != 0;
    			}
    			set
    			{
    				if (value)
    					wholeValue |= 1;
    				else
    					wholeValue &= unchecked((ushort)~(1));
    			}
    		}

            [Description("If true, don't generate first signal_back report (usually after boot all TPs are tuned and fine).")]
            [MyCategory("Options")]
    		public bool b1 
    		{
    			get
    			{
    				return (wholeValue >> 1 & 1) != 0;
    			}
    			set
    			{
    				if (value)
    					wholeValue |= 1 << 1;
    				else
    					wholeValue &= unchecked((ushort)~(1 << 1));
    			}
    		}

            [Description("If true, don't 'include' monitoring report just after signal_back report.")]
            [MyCategory("Options")]
    		public bool b2 
    		{
    			get
    			{
    				return (wholeValue >> 2 & 1) != 0;
    			}
    			set
    			{
    				if (value)
    					wholeValue |= 1 << 2;
    				else
    					wholeValue &= unchecked((ushort)~(1 << 2));
    			}
    		}

            [Description("If true send monitoring report after all TPs recovered.")]
            [MyCategory("Options")]
    		public bool b3 
    		{
    			get
    			{
    				return (wholeValue >> 3 & 1) != 0;
    			}
    			set
    			{
    				if (value)
    					wholeValue |= 1 << 3;
    				else
    					wholeValue &= unchecked((ushort)~(1 << 3));
    			}
    		}

            [Description("b[5:4] : various setting for additional monitoring reports when signal goes below threshold\n  0 : do not report further notification after signal_below_threshold \n  1 : report once after mon_tp_fail_min, if signal still below threshold \n  2 : report 3 times every mon_tp_fail, and until signal below threshold \n  3 : report every mon_tp_fail, until signal remains below threshold \n")]
            [MyCategory("Options")]
    		public byte b54 
    		{
    			get
    			{
    				return (byte)((wholeValue >> 4 & 3));
    			}
    			set
    			{
                    // Clears bits 4 and 5 and then ORs in the new two bits, so only the low two
                    // bits of value count. For example, wholeValue 0x0035 with value 2 gives
                    // 0x0035 & ~0x30 = 0x0005, then 0x0005 | 0x20 = 0x0025; a value of 6 stores
                    // the same 2.
                    wholeValue = (ushort)((wholeValue & unchecked((ushort)~(3 << 4))) | ((value & 3) << 4));
    			}
    		}

    		/// <summary>
    		/// Backing word for all the flags; it starts at 0, so every option reads false or 0
    		/// until set.
    		/// </summary>
    		protected ushort wholeValue;

    		public ushort getValue()
    		{
    			return this.wholeValue;
    		}

    		public void setValue(ushort v)
    		{
    			this.wholeValue = v;
    		}
    	}

    	public virtual event PropertyChangedEventHandler PropertyChanged;
    	public delegate void ConfigChangedEventHandler();

    	/// <summary>
    	/// Raised by RaiseConfigChanged after any SetVal change and by the mon_tbase_enabled
    	/// setter, but not by the plain string setters.
    	/// </summary>
    	public event ConfigChangedEventHandler ConfigChangedEvent;


    	#region Message types
		/// <summary>
		/// Only the six non-zero members have templates in generateMessage; UNKNOWN, or any value
		/// not listed, makes it return null.
		/// </summary>
		public enum SMS_TYPE
		{
			UNKNOWN = 0,
			SIGNAL_LOSS = 0x20,
			SIGNAL_BACK = 0x30,
			TP_PROBLEM = 0x40,
			TP_RECOVER = 0x50,
			MONITORING = 0x60,
			POWER_UP = 0x100,
		}
		#endregion

		#region private fields
		/// <summary>
		/// Destination of the current export, set by exportData and read by exportBlock and
		/// exportBool. It keeps pointing at the caller's memory after exportData returns, so the
		/// export helpers may only be called while that buffer is still valid.
		/// </summary>
		private unsafe byte* m_exportBuffer = null;
		/// <summary>
		/// Capacity in bytes of m_exportBuffer, checked by exportBlock before each record is
		/// reserved.
		/// </summary>
		private UInt32 m_exportSize;


		//------------------------

		string m_unique_id;
		string m_street_number;
		string m_street_name;
		string m_zip_code;
		string m_city_name;
		string m_country_name;
		string m_phone;
		string m_PIN;
		string m_gps_lat;
		string m_gps_long;
		sbyte m_timezone;
		string m_sim_apn;
		string m_remote_addr;
		ushort m_remote_port;
		string m_remote_path;
		ushort m_trig_reports;
		ushort m_outage_thr_min;
		string m_keep_alive_message;
		string m_transponder_message;
		string m_signal_lost_message;
		string m_signal_back_message;
		string m_failed_message_header;
		string m_failed_transponder_message;
		string m_rcovtp_msg_hdr;
		string m_rcovtp_msg_tp;
		ushort m_tp_tune_msec;
		/// <summary>
		/// Always three entries from the constructor; importUIntArray fills this same array in
		/// place rather than replacing it.
		/// </summary>
		ushort[] m_tp_lof; 
		string m_tps_id;
		/// <summary>
		/// Public fields with no notification; they are exported under keys 85 and 86 like the
		/// properties.
		/// </summary>
		public byte th_cmp_param;
		public bool tp_freq_tune;

        String m_message_power_up; //power-up
        string m_simulatedOutages;
        int m_interval;//int
        /// <summary>
        /// Negative means the time base is off, as read by mon_tbase_enabled; it goes to the buffer
        /// as two bytes, so -1 is stored as 0xFF 0xFF.
        /// </summary>
        short m_mon_tbase_min; //monitoring
        ushort m_mon_tp_fail_min;


        Int32 m_number_of_failures; //no_signal
        Int32 m_failtp_loops; //tp_failure

        Boolean m_report_All; //tp_failure

		#endregion

        #region Events
		/// <summary>
		/// Copies the delegate into a local first, so a handler removed between the null check and
		/// the call cannot make the call hit null.
		/// </summary>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			var handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion

        #region protected methods
		/// <summary>
		/// Each overload compares with the default equality comparer and, only on a real change,
		/// stores the value, raises PropertyChanged with propertyName and then RaiseConfigChanged.
		/// Setting an equal value raises nothing; a real change raises PropertyChanged twice, once
		/// for the name and once for "main".
		/// </summary>
		protected void SetVal(string propertyName, ref Int32 field, Int32 newValue)
        {
            if (!EqualityComparer<Int32>.Default.Equals(field, newValue))
            {
                field = newValue;
                OnPropertyChanged(propertyName);
                RaiseConfigChanged();
            }
        }
		protected void SetVal(string propertyName,ref Int16 field, Int16 newValue)
        {
            if (!EqualityComparer<Int16>.Default.Equals(field, newValue))
            {
                field = newValue;
                OnPropertyChanged(propertyName);
                RaiseConfigChanged();
            }
        }
		protected void SetVal(string propertyName, ref UInt16 field, UInt16 newValue)//ushort
        {
            if (!EqualityComparer<UInt16>.Default.Equals(field, newValue))
            {
                field = newValue;
                OnPropertyChanged(propertyName);
                RaiseConfigChanged();
            }
        }
		/// <summary>
		/// MarshalAs U1 makes the bool cross into native code as one byte; the same attribute on
		/// the other bool members here does the same.
		/// </summary>
		protected void SetVal(string propertyName, ref Boolean field, [MarshalAs(UnmanagedType.U1)] Boolean newValue)
        {
            if (!EqualityComparer<Boolean>.Default.Equals(field, newValue))
            {
                field = newValue;
                OnPropertyChanged(propertyName);
                RaiseConfigChanged();
            }
        }

		#endregion

		public GenericProperties()
		{
			// Three entries match the three values listed in the tp_lof description and the up to
			// six bytes that key 82 carries.
			m_tp_lof = new ushort[3];
			// -128 is the default that the timezone description gives for using the network time,
			// and it is exported as the single byte 0x80.
			m_timezone = -128;
		}
		/// <summary>
		/// Writes value as one byte under key through AppUtils.exportData; it returns false when no
		/// space comes back. Unlike the other export helpers, it does not go through exportBlock's
		/// size check.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
        public unsafe Boolean exportBool([MarshalAs(UnmanagedType.U1)] Boolean value, Int32 key)
        {
            Byte* p = AppUtils.exportData(key, m_exportBuffer, 1);
            if (p != null)
            {
                *(Boolean*)p = value;
                return true;
            }
            return false;
        }

		/// <summary>
		/// The twin of importData: writes every tag as a TLV list into the size bytes at ptrBuf.
		/// False when a value does not fit the format.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
        public unsafe Boolean exportData(byte* ptrBuf, Int32 size)
        {
            // The buffer and size are stored before they are checked, so the helpers below see
            // this call's buffer.
            m_exportBuffer = ptrBuf;
            m_exportSize = (UInt32)size;
            if (ptrBuf == null || size < 1)
                return false;
            *ptrBuf = 255;
            // Keys are grouped by property category: 1-11 main, 97-100 network, 17-19 power-up,
            // 33-37 monitoring, 49-51 no-signal, 65-70 TP failure and 81-86 transponders. The byte
            // sizes given to exportInteger must match how importData casts each value back. &&
            // stops at the first record that does not fit or is too long, so the buffer then holds
            // only the records written before it.
            return exportString(m_unique_id, 1) && exportString(m_street_number, 2) &&
                exportString(m_street_name, 3) && exportString(m_zip_code, 4) &&
                exportString(m_city_name, 5) && exportString(m_country_name, 6) &&
                exportString(m_phone, 7) && exportString(m_PIN, 8) &&
                exportString(m_gps_lat, 9) && exportString(m_gps_long, 10) &&
                exportInteger(m_timezone, 11, 1) && exportString(m_sim_apn, 97) &&
                exportString(m_remote_addr, 98) && exportInteger(m_remote_port, 99, 2) &&
                exportString(m_remote_path, 100) && exportString(m_message_power_up, 17) &&
                exportInteger(m_trig_reports, 18, 2) && exportInteger(m_outage_thr_min, 19, 2) &&
                exportInteger(m_interval, 33, 4) && exportString(m_keep_alive_message, 34) &&
                exportString(m_transponder_message, 35) && exportInteger(m_mon_tbase_min, 36, 2) &&
                exportInteger(m_mon_tp_fail_min, 37, 2) && exportInteger(m_number_of_failures, 49, 4) &&
                exportString(m_signal_lost_message, 50) && exportString(m_signal_back_message, 51) &&
                exportInteger(m_failtp_loops, 65, 4) && exportString(m_failed_message_header, 66) &&
                exportString(m_failed_transponder_message, 67) && exportBool(m_report_All, 68) &&
                exportString(m_rcovtp_msg_hdr, 69) && exportString(m_rcovtp_msg_tp, 70) &&
                exportInteger(m_tp_tune_msec, 81, 2) && exportUIntArray(m_tp_lof, 82) &&
                exportString(m_tps_id, 84) && exportInteger(th_cmp_param, 85, 1) &&
                exportBool(tp_freq_tune, 86);
        }

        /// <summary>
        /// Reserves a block of size bytes under key; null when it would not fit the buffer.
        /// </summary>
        protected unsafe byte* exportBlock(Int32 key, Int32 size)
        {
            // Without a prior exportData there is no buffer, so nothing is reserved.
            if (m_exportBuffer == null)
                return null;
            byte* end = m_exportBuffer;
            // The walk treats each record as a key byte, a length byte and that many data bytes,
            // so it steps length + 2 until it reaches a 255 byte; end then marks the bytes already
            // used.
            while (*end != 255)
                end = end + *(end + 1) + 2;
            // Room is needed for the data, the two header bytes and one more byte. For example, in
            // a 10-byte buffer holding one 6-byte record, a 2-byte integer needs 6 + 2 + 3 = 11 >
            // 10 and is refused, while in an empty buffer it needs 0 + 2 + 3 = 5 and fits.
            if ((end - m_exportBuffer) + size + 3 > m_exportSize)
                return null;
            return AppUtils.exportData(key, m_exportBuffer, size);
        }

		/// <summary>
		/// ASCII, at most 255 bytes; null is stored as empty.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
        public unsafe Boolean exportString(string value, Int32 key)
        {
            // A null string becomes an empty record instead of a missing one. Encoding.ASCII turns
            // each non-ASCII character into '?', so text with other characters changes when it is
            // written.
            byte[] bytes = Encoding.ASCII.GetBytes(value ?? "");
            // The limit is 255 because the record length is read back as a single byte by
            // findData.
            if (bytes.Length > 255)
                return false;
            byte* p = exportBlock(key, bytes.Length);
            if (p == null)
                return false;
            for (int i = 0; i < bytes.Length; i++)
                p[i] = bytes[i];
            return true;
        }

		/// <summary>
		/// Little endian in size bytes (1, 2 or 4).
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
        public unsafe Boolean exportInteger(Int32 value, Int32 key, Int32 size)
        {
            byte* p = exportBlock(key, size);
            if (p == null)
                return false;
            // Bytes are written low first and anything above size bytes is dropped. For example,
            // remote_port 443 (0x01BB) written in 2 bytes gives 0xBB 0x01, and -128 in 1 byte
            // gives 0x80.
            for (int i = 0; i < size; i++)
                p[i] = (byte)(value >> (8 * i));
            return true;
        }

		[return: MarshalAs(UnmanagedType.U1)]
        public unsafe Boolean exportUIntArray(ushort[] values, Int32 key)
        {
            // A null array is written as a zero-length record, so the key is still present.
            ushort[] v = values ?? new ushort[0];
            byte* p = exportBlock(key, v.Length * 2);
            if (p == null)
                return false;
            for (int i = 0; i < v.Length; i++)
            {
                // Each entry is written as two bytes, low byte first, matching how importUIntArray
                // reads it back.
                p[i * 2] = (byte)v[i];
                p[i * 2 + 1] = (byte)(v[i] >> 8);
            }
            return true;
        }

		/// <summary>
		/// Reads every key from the list, including keys that are missing. A missing string becomes
		/// "" and a missing number becomes 0, so an import fully replaces the earlier values except
		/// tp_lof. Some values go through properties, so they raise change events when they differ;
		/// the rest are written straight to fields and raise nothing.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
        public unsafe Boolean importData(byte* ptrBuf, Int32 size)
		{
            m_unique_id = importString(1, ptrBuf, size);
			m_street_number = importString(2, ptrBuf, size);
			m_street_name = importString(3, ptrBuf, size);
			m_zip_code = importString(4, ptrBuf, size);
			m_city_name = importString(5, ptrBuf, size);
			m_country_name = importString(6, ptrBuf, size);
			m_phone = importString(7, ptrBuf, size);
			m_PIN = importString(8, ptrBuf, size);
            m_gps_lat = importString(9, ptrBuf, size);
			m_gps_long = importString(10, ptrBuf, size);
			// A one-byte record comes back as 0 to 255 and the sbyte cast restores the sign: 0x80
			// gives 128 and then -128.
			m_timezone = (sbyte)importInteger(11, ptrBuf, size);
			m_sim_apn = importString(97, ptrBuf, size);
			m_remote_addr = importString(98, ptrBuf, size);
			m_remote_port = (ushort)importInteger(99, ptrBuf, size);
			m_remote_path = importString(100, ptrBuf, size);
			// The property is assigned rather than the field, so a change raises PropertyChanged
			// for message_power_up.
			message_power_up = importString(17, ptrBuf, size);
			m_trig_reports = (ushort)importInteger(18, ptrBuf, size);
			m_outage_thr_min = (ushort)importInteger(19, ptrBuf, size);
			interval = importInteger(33, ptrBuf, size);
			m_keep_alive_message = importString(34, ptrBuf, size);
			m_transponder_message = importString(35, ptrBuf, size);
			// A two-byte record reads as 0 to 65535, and the short cast restores negatives: 0xFF
			// 0xFF gives 65535 and then -1.
			mon_tbase_min = (short)importInteger(36, ptrBuf, size);
			mon_tp_fail_min = (ushort)importInteger(37, ptrBuf, size);
			number_of_failures = importInteger(49, ptrBuf, size);
            m_signal_lost_message = importString(50, ptrBuf, size);
            m_signal_back_message = importString(51, ptrBuf, size);
            failtp_loops = importInteger(65, ptrBuf, size);
			m_failed_message_header = importString(66, ptrBuf, size);
            m_failed_transponder_message = importString(67, ptrBuf, size);
            // Any non-zero stored value counts as true, in whatever number of bytes it was stored.
            report_All = (importInteger(68, ptrBuf, size) != 0);
			m_rcovtp_msg_hdr = importString(69, ptrBuf, size);
            m_rcovtp_msg_tp = importString(70, ptrBuf, size);
			m_tp_tune_msec = (ushort)importInteger(81, ptrBuf, size);
			// Fills m_tp_lof in place; when key 82 is missing, the earlier values stay.
			importUIntArray(82, ptrBuf, size, m_tp_lof);
			m_tps_id = importString(84, ptrBuf, size);
			th_cmp_param = (byte)importInteger(85, ptrBuf, size);
			tp_freq_tune = (importInteger(86, ptrBuf, size) != 0);
            // Returns true even when keys are missing or the buffer is null, since each read then
            // gives its default.
            return true;
		}

		[return: MarshalAs(UnmanagedType.U1)]
        public unsafe Boolean importBool(Int32 key, byte* ptrBuf, Int32 size)
		{
			return importInteger(key, ptrBuf, size) != 0;
		}

        /// <summary>
        /// Finds the data of key within the size bytes of the list; null when it is missing or
        /// runs past them.
        /// </summary>
        protected unsafe byte* findData(Int32 key, byte* ptrBuf, Int32 size, out int length)
        {
            byte len = 0;
            length = 0;
            if (ptrBuf == null)
                return null;
            // Module1.aiv returns where the data for key starts and sets len to its length in
            // bytes, or returns null when it gives no data.
            byte* p = Module1.aiv(key, ptrBuf, &len);
            // Data running past the end of the size bytes is treated as missing, so a read never
            // goes beyond the caller's buffer.
            if (p == null || p + len > ptrBuf + size)
                return null;
            length = len;
            return p;
        }

        public unsafe string importString(Int32 key, byte* ptrBuf, Int32 size)
        {
            int length;
            byte* p = findData(key, ptrBuf, size, out length);
            if (p == null)
                return "";
            // The bytes are decoded as ASCII with exactly length characters, so the result does
            // not depend on a terminating zero byte.
            return new string((sbyte*)p, 0, length, Encoding.ASCII);
        }

        /// <summary>
        /// Little endian in 1, 2 or 4 bytes; a missing key reads as 0.
        /// </summary>
        public unsafe Int32 importInteger(Int32 key, byte* ptrBuf, Int32 size)
        {
            int length;
            byte* p = findData(key, ptrBuf, size, out length);
            if (p == null)
                return 0;
            // The record length picks the width: 4 or more bytes read four bytes, 2 or 3 read two
            // bytes, 1 reads one and 0 reads as 0. For example, a 3-byte record 01 02 03 gives
            // 0x0201 = 513.
            if (length >= 4)
                return p[0] | (p[1] << 8) | (p[2] << 16) | (p[3] << 24);
            if (length >= 2)
                return p[0] | (p[1] << 8);
            if (length == 1)
                return p[0];
            return 0;
        }

        /// <summary>
        /// Fills values with the 16-bit entries stored under key, as many as both hold.
        /// </summary>
        public unsafe void importUIntArray(Int32 key, byte* ptrBuf, Int32 size, ushort[] values)
        {
            int length;
            byte* p = findData(key, ptrBuf, size, out length);
            if (p == null || values == null)
                return;
            // An entry is filled only when both of its bytes are inside the record. For example, a
            // 5-byte record with a 3-entry array fills entries 0 and 1 (bytes 1 and 3 are below
            // 5), then stops at entry 2 because 5 is not below 5, so the odd byte is ignored and
            // entry 2 keeps its old value.
            for (int i = 0; i < values.Length && (i * 2 + 1) < length; i++)
                values[i] = (ushort)(p[i * 2] | (p[i * 2 + 1] << 8));
        }

        /// <summary>
        /// Fills the template of smsType with the general keywords; the outages list only when
        /// withOutages is true. UNKNOWN gives null.
        /// </summary>
        public string generateMessage(SMS_TYPE smsType, DateTime dt, [MarshalAs(UnmanagedType.U1)] Boolean withOutages)
        {
            string template;
            // Each message type maps to the stored template for that report, in the header form
            // for types that also have a per-transponder part.
            switch (smsType)
            {
                case SMS_TYPE.SIGNAL_LOSS: template = m_signal_lost_message; break;
                case SMS_TYPE.SIGNAL_BACK: template = m_signal_back_message; break;
                case SMS_TYPE.TP_PROBLEM: template = m_failed_message_header; break;
                case SMS_TYPE.TP_RECOVER: template = m_rcovtp_msg_hdr; break;
                case SMS_TYPE.MONITORING: template = m_keep_alive_message; break;
                case SMS_TYPE.POWER_UP: template = m_message_power_up; break;
                default: return null;
            }
            // A null template gives an empty text, not null; only an unmapped type returns null.
            StringBuilder sb = new StringBuilder(template ?? "");
            // Double percent signs collapse to single ones before any keyword is replaced.
            sb.Replace("%%", "%");
            AppUtils.overrideVar(sb, "uid", m_unique_id ?? "");
            AppUtils.overrideVar(sb, "strnum", m_street_number ?? "");
            AppUtils.overrideVar(sb, "street", m_street_name ?? "");
            AppUtils.overrideVar(sb, "zip", m_zip_code ?? "");
            AppUtils.overrideVar(sb, "city", m_city_name ?? "");
            AppUtils.overrideVar(sb, "country", m_country_name ?? "");
            AppUtils.overrideVar(sb, "phone", m_phone ?? "");
            AppUtils.overrideVar(sb, "lat", m_gps_lat ?? "");
            AppUtils.overrideVar(sb, "long", m_gps_long ?? "");
            // In .NET custom formats '/' and ':' are the culture's date and time separators, so
            // the printed characters depend on the current culture.
            AppUtils.overrideVar(sb, "date", dt.ToString("yy/MM/dd"));
            AppUtils.overrideVar(sb, "time", dt.ToString("HH:mm"));
            // With withOutages false, an outages keyword in the template is replaced by nothing.
            AppUtils.overrideVar(sb, "outages", withOutages ? simulateOutages() : "");
            return sb.ToString();
        }

        /// <summary>
        /// The same as the three-argument form with no outages list.
        /// </summary>
        public string generateMessage(SMS_TYPE smsType, DateTime dt)
        {
            return generateMessage(smsType, dt, false);
        }

		/// <summary>
		/// Builds the header with outages included, then appends one filled copy of the
		/// per-transponder template for each transponder with a non-zero Frequency. Only
		/// TP_PROBLEM, TP_RECOVER and MONITORING have such a template; the other types get the
		/// header alone, and an unmapped type gives an empty string. tpList must not be null when
		/// that template is non-empty.
		/// </summary>
		public string generateMessageWithTpList(SMS_TYPE smsType, DateTime dt, Transponder[] tpList)
        {
            StringBuilder str = new StringBuilder(4096);
            
            string msgTransponder = null;
            const float threshold_min_mer = 2.3f;
            const float threshold_min_ss = -22.1f;


            Boolean handle_tp_problem = false;
            string value = generateMessage(smsType, dt, true);
            if (value != null)
                str.Append(value);
            
            // For TP_PROBLEM with report_All false, the loop below keeps only the transponders
            // that fail the threshold test.
            if (smsType == SMS_TYPE.TP_PROBLEM)
            {
                msgTransponder = m_failed_transponder_message;
                if (m_report_All == false)
                    handle_tp_problem = true;
            }
            else if(smsType == SMS_TYPE.TP_RECOVER)
                msgTransponder = m_rcovtp_msg_tp;
            else if(smsType == SMS_TYPE.MONITORING)
                msgTransponder = m_transponder_message;
            // A null or empty per-transponder template adds nothing, so tpList is not read at all
            // in that case.
            if ((msgTransponder != null) && (msgTransponder.Length > 0))
            {
                for (int i = 0; i < tpList.Length; i++)
                {
                    Transponder tp = tpList[i];
                    if (tp.Frequency == 0)
                        continue;
                    
                    // A transponder is skipped only when both fixed readings meet its minimums,
                    // that is 2.3 >= MinMER and -22.1 >= MinLevel. For example, MinMER 3.0 makes
                    // 2.3 >= 3.0 false, so it is included; MinMER 2.0 with MinLevel -30 satisfies
                    // both tests and is left out.
                    if((handle_tp_problem == false) || 
                      !(threshold_min_mer >= tp.MinMER) || !(threshold_min_ss >= tp.MinLevel))
                    {
                        StringBuilder tp_sb = new StringBuilder(msgTransponder);
                        tp_sb.Replace("%%","%");
                        // The number is the 1-based position in tpList, so a skipped entry still
                        // uses up its number.
                        AppUtils.overrideVar(tp_sb, "tpnum", (i + 1).ToString());
                        AppUtils.overrideVar(tp_sb,"tpname",tp.NickName);
            		    AppUtils.overrideVar(tp_sb,"tpif",tp.Frequency.ToString());
            		    AppUtils.overrideVar(tp_sb,"tpfreq",tp.RealFrequency.ToString());
            		    AppUtils.overrideVar(tp_sb,"tppol", tp.Polarization.ToString());
            		    AppUtils.overrideVar(tp_sb,"tpsr", tp.SymbolRate.ToString());
            		    AppUtils.overrideVar(tp_sb,"tpstd",tp.Standard.ToString());
            		    AppUtils.overrideVar(tp_sb,"tpband",tp.Band.ToString());
            		    // The measured keywords are filled with the same fixed figures as the
            		    // thresholds above, plus a fixed 15.8 and a lock of 1. Float ToString uses
            		    // the current culture's decimal separator.
            		    AppUtils.overrideVar(tp_sb, "tpmer", 2.3f.ToString());
            		    AppUtils.overrideVar(tp_sb,"tpss",(-22.1f).ToString());
            		    AppUtils.overrideVar(tp_sb,"tpsnr",15.8f.ToString());
            		    AppUtils.overrideVar(tp_sb,"tplock","1");
            		    AppUtils.overrideVar(tp_sb,"tptmer",tp.MinMER.ToString());
            		    AppUtils.overrideVar(tp_sb,"tptss",tp.MinLevel.ToString());
            		    AppUtils.overrideVar(tp_sb,"tpmsl",2.3f.ToString());
            		    str.Append(tp_sb.ToString());
                    }
                }
            }
			return str.ToString();
		}
        

		/// <summary>
		/// Binds a control's Text to the named property with formatting on and updates the source
		/// on every change. Parse and Format are attached so the text is converted in both
		/// directions; if any step throws, the message is written to the console and null is
		/// returned.
		/// </summary>
		public Binding createTextBinding(string propName)
		{
			Binding binding = null;
			try
			{
				binding = new Binding(
											   "Text",
					this,					// The Data source
					propName,				// the property to bind with
				    true,					//FormattingEnabled
					DataSourceUpdateMode.OnPropertyChanged
				);
				// set Parse event handler
				binding.Parse += new ConvertEventHandler(Parse);
				// set Format event handler
				binding.Format += new ConvertEventHandler(Format);
			}
			catch (Exception e)
			{
				Console.WriteLine("GenericProperties::createTextBinding exception:{0}", e.Message);
			}
			
			return binding;
		}
		// Parse event handler
		public void Parse(object sender, ConvertEventArgs e)
		{
			// Runs when the control's text goes back to the property, passing it through
			// StringUtils.fromMultiline; a null value is left as it is.
			if (e != null)
			{
				if (null != e.Value)
					e.Value = StringUtils.fromMultiline(e.Value.ToString());
			}
		}
		// Format event handler
		public void Format(object sender, ConvertEventArgs e)
		{
			// Runs when the property value goes to the control, passing its text through
			// StringUtils.Unescape.
			if (e != null)
			{
				if (null != e.Value)
					e.Value = StringUtils.Unescape(e.Value.ToString());
			}
		}
		public string getPropertyDescription(string pName)
		{
			// pName must name a property of this object, because the descriptor lookup gives null
			// for an unknown name; a property without a Description gives an empty string.
			var attr = TypeDescriptor.GetProperties(this)[pName].Attributes[typeof(DescriptionAttribute)] as DescriptionAttribute;
			if (attr != null)
			{
				return attr.Description;
			}
			return string.Empty;
		}
        #region ConfigProperties

		[MyCategory("MAIN")]
        [DisplayName(" Unique ID")]
        [Description("Unique ID of the product")]
		public string unique_id
		{
			get
			{
				return this.m_unique_id;
			}
			set
			{
				this.m_unique_id = value;
			}
		}


    	[DisplayName("\t Street number"),MyCategory("MAIN")]
		public string street_number
		{
			get
			{
				return this.m_street_number;
			}
			set
			{
				this.m_street_number = value;
			}
		}


		[DisplayName("\t Street"), MyCategory("MAIN")]
		public string street_name
		{
			get
			{
				return this.m_street_name;
			}
			set
			{
				this.m_street_name = value;
			}
		}

        [DisplayName("\t ZIP code"), MyCategory("MAIN")]
		public string zip_code
		{
			get
			{
				return this.m_zip_code;
			}
			set
			{
				this.m_zip_code = value;
			}
		}

		[DisplayName("\t\t City name"), MyCategory("MAIN")]
		public string city_name
		{
			get
			{
				return this.m_city_name;
			}
			set
			{
				this.m_city_name = value;
			}
		}

		[DisplayName("\t\t Country name"), MyCategory("MAIN")]
		public string country_name
		{
			get
			{
				return this.m_country_name;
			}
			set
			{
				this.m_country_name = value;
			}
		}

		[DisplayName("\v Phone"), Description("The recipient’s phone number (separate by ; if more than one required)"), MyCategory("MAIN")]
		public string phone
		{
			get
			{
				return this.m_phone;
			}
			set
			{
				this.m_phone = value;
			}
		}

		[DisplayName("\v PIN"), Description("The PIN code for SIM card"), MyCategory("MAIN")]
		public string PIN
		{
			get
			{
				return this.m_PIN;
			}
			set
			{
				this.m_PIN = value;
			}
		}

		[MyCategory("MAIN"),DisplayName("\v\v GPS latitude")]
		public string gps_lat
		{
			get
			{
				return this.m_gps_lat;
			}
			set
			{
				this.m_gps_lat = value;
			}
		}
		[MyCategory("MAIN"),DisplayName("\v\v GPS longitude")]
		public string gps_long
		{
			get
			{
				return this.m_gps_long;
			}
			set
			{
				this.m_gps_long = value;
			}
		}

		[MyCategory("MAIN"), DisplayName("\v\v Timezone offset"), Description("Timezone offset in 15 minutes units, valid range <-96,+96>, or -128 - use GSM network time (default)")]
		public sbyte timezone
		{
			get
			{
				return this.m_timezone;
			}
			set
			{
				this.m_timezone = value;
			}
		}

		[DisplayName(" APN"), Description("The string defining SIM operator’s APN settings: APN,USER,PASSWD\nSome operators do require APN only, in such case don’t provide any USER & PASSWD strings if not required e.g. “internet” OR “internet,user,passwd”"),MyCategory("NETWORK")]
		public string sim_apn
		{
			get
			{
				return m_sim_apn;
			}
			set
			{
				m_sim_apn = value;
			}
		}
		[DisplayName(" Remote address"),
 Description("The location of the HTTPS server"), MyCategory("NETWORK")]
		public string remote_addr
		{
			get
			{
				return this.m_remote_addr;
			}
			set
			{
				this.m_remote_addr = value;
			}
		}
		[DisplayName(" Remote port"),
Description("The port number to access the HTTPS server e.g. 443"), MyCategory("NETWORK")]
		public ushort remote_port
		{
			get
			{
				return this.m_remote_port;
			}
			set
			{
				this.m_remote_port = value;
			}
		}
		[DisplayName("\v Remote path"), MyCategory("NETWORK"),
 Description("Optional path inside remote server.")]
		public string remote_path
		{
			get
			{
				return this.m_remote_path;
			}
			set
			{
				this.m_remote_path = value;
			}
		}

		[DisplayName(" Message power-up"), Description("Message to be sent on power up of device"),
		MyCategory("POWER-UP")]
		public string message_power_up
		{
			get
			{
				return m_message_power_up;
			}
			set
			{
				// Compares and raises PropertyChanged itself, without RaiseConfigChanged, unlike
				// the SetVal-based setters.
				if (m_message_power_up != value)
				{
					m_message_power_up = value;
					OnPropertyChanged("message_power_up");
				}
			}
		}

		/// <summary>
		/// This is the same word that Options packs; the bit meanings are listed in the
		/// description, but the setter stores the value without checking them.
		/// </summary>
		[DisplayName(" Power-up options bit-fields"),
          MyCategory("POWER-UP"),
          Description("b0: if 1, don't generate 'late monitoring report' i.e. if device was off on time of previous scheduled monitoring\nb1: if 1, don't generate first signal_back report (usually after boot all TPs are tuned and fine)\nb2: if 1, don't 'include' monitoring report just after signal_back report\nb3: if 1 send monitoring report after all TPs recovered\nb[5:4] : various setting for additional monitoring reports when signal goes below threshold\n  00 : do not report further notification after signal_below_threshold \n  01 : report once after mon_tp_fail_min, if signal still below threshold \n  10 : report 3 times every mon_tp_fail, and until signal below threshold \n  11 : report every mon_tp_fail, until signal remains below threshold \n")]
		public ushort trig_reports
		{
			get
			{
				return m_trig_reports;
			}
			set
			{
				m_trig_reports = value;
			}
		}

		[DisplayName(" Outage minimum threshold"), Description("The threshold value of outage(s) duration below which not to generate the power-up reports"), MyCategory("POWER-UP")]
		public ushort outage_thr_min
		{
			get
			{
				return m_outage_thr_min;
			}
			set
			{
				m_outage_thr_min = value;
			}
		}

		[DisplayName(" Interval"), Description("Time interval to send monitoring data in minutes."), MyCategory("MONITORING")]
		public int interval
		{
			get
			{
				return m_interval;
			}
			set
			{
				// Goes through SetVal, so a real change also raises ConfigChangedEvent and
				// PropertyChanged("main").
				SetVal("interval", ref m_interval, value);
			}
		}

		[DisplayName(" Keep alive message"), MyCategory("MONITORING"), Description("Monitoring report header")]
		public string keep_alive_message
		{
			get
			{
				return m_keep_alive_message;
			}
			set
			{
				m_keep_alive_message = value;
			}
		}

		[DisplayName(" Transponder message"),
 Description("Message for every TP, you can use %tpnum, %tpname, %tpif, %tpfreq, %tppol"), MyCategory("MONITORING")]
		public string transponder_message
		{
			get
			{
				return m_transponder_message;
			}
			set
			{
				m_transponder_message = value;
			}
		}

        [MyCategory("MONITORING")]
		public Boolean mon_tbase_enabled
		{
			[return:MarshalAs(UnmanagedType.U1)]
            get 
			{
				// The switch is not stored on its own: a time base of 0 or more means on and any
				// negative value means off, so setting mon_tbase_min to 30 also turns this on.
				return m_mon_tbase_min >= 0;
			}
			[param: MarshalAs(UnmanagedType.U1)]
            set
			{
				// Changes only when the requested state differs, so the existing time base is kept
				// when enabling an already enabled value.
				if( (m_mon_tbase_min >= 0) != value)
				{
					// Enabling sets the time base to 0 and disabling sets ~0, which is -1. The
					// property setter already raises mon_tbase_min and ConfigChanged through
					// SetVal, so the lines below raise them a second time along with
					// mon_tbase_enabled.
					this.mon_tbase_min = (short)(value ? 0 : ~0);
					OnPropertyChanged("mon_tbase_enabled");
					OnPropertyChanged("mon_tbase_min");
					RaiseConfigChanged();
				}
			}
		}

		[DisplayName("\t Time base"), MyCategory("MONITORING"), Description("The time base 0-1439 in minutes since 00:00AM for monitoring message, otherwise interval periods from power-up.")]
		public short mon_tbase_min
		{
			get
			{
				return m_mon_tbase_min;
			}
			set
			{
				SetVal("mon_tbase_min", ref m_mon_tbase_min, value);
			}
		}

		[DisplayName("\t\t Delay for tp event "), MyCategory("MONITORING"), Description("If not 0 the delay in minutes for additional monitoring event after last TP fail report")]
		public ushort mon_tp_fail_min
		{
			get
			{
				return m_mon_tp_fail_min;
			}
			set
			{
				SetVal("mon_tp_fail_min", ref m_mon_tp_fail_min, value);
			}
		}

        [DisplayName(" Number of failures"), MyCategory("NO-SIGNAL"), Description("No. of stable states to consider no signal/signal back")]
		public int number_of_failures
		{
			get
			{
				return m_number_of_failures;
			}
			set
			{
				SetVal("number_of_failures", ref m_number_of_failures, value);
			}
		}

		[DisplayName(" Signal lost message"), Description("Message to be send when no lock on all TPs"), MyCategory("NO-SIGNAL")]
		public string signal_lost_message
		{
			get
			{
				return m_signal_lost_message;
			}
			set
			{
				m_signal_lost_message = value;
			}
		}
		[DisplayName("\t Signal back message"), Description("Message to be send when locked to all TPs"), MyCategory("NO-SIGNAL")]
		public string signal_back_message
		{
			get
			{
				return m_signal_back_message;
			}
			set
			{
				m_signal_back_message = value;
			}
		}

		[DisplayName(" Failed TP loops"), Description("Number of failures to lock, before notifying the signal is gone"), MyCategory("TP-FAILURE")]
		public int failtp_loops
		{
			get
			{
				return m_failtp_loops;
			}
			set
			{
				SetVal("failtp_loops", ref m_failtp_loops, value);
			}
		}

		[DisplayName(" Failed TP message header"),
 Description("The message header to be send to notify TP(s) is not working"), MyCategory("TP-FAILURE")]
		public string failed_message_header
		{
			get
			{
				return m_failed_message_header;
			}
			set
			{
				m_failed_message_header = value;
			}
		}

		[DisplayName(" Failed transponder message  \t"), Description("Message for defective transponder"), MyCategory("TP-FAILURE")]
		public string failed_transponder_message
		{
			get
			{
				return m_failed_transponder_message;
			}
			set
			{
				m_failed_transponder_message = value;
			}
		}

		/// <summary>
		/// Read by generateMessageWithTpList: when false, a TP_PROBLEM message lists only the
		/// transponders that fail the threshold test.
		/// </summary>
		[DisplayName(" Report all"), MyCategory("TP-FAILURE"), Description("Informs whether all TP should be reported, or only the problematic ones")]
		public Boolean report_All
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_report_All;
			}
			[param: MarshalAs(UnmanagedType.U1)]
            set
			{
				SetVal("report_All", ref m_report_All, value);
			}
		}

		[DisplayName(" Recovered TP message header"),
 Description("Message header to be sent to notify recovered TP"), MyCategory("TP-FAILURE")]
		public string rcovtp_msg_hdr
		{
			get
			{
				return m_rcovtp_msg_hdr;
			}
			set
			{
				m_rcovtp_msg_hdr = value;
			}
		}

		[DisplayName(" Recovered transponder message"), Description("Message for each recovered TP"), MyCategory("TP-FAILURE")]
		public string rcovtp_msg_tp
		{
			get
			{
				return m_rcovtp_msg_tp;
			}
			set
			{
				m_rcovtp_msg_tp = value;
			}
		}


		[MyCategory("TRANSPONDERS"), Description("Tuning time per transponder")]
		public ushort tp_tune_msec
		{
			get
			{
				return this.m_tp_tune_msec;
			}
			set
			{
				this.m_tp_tune_msec = value;
			}
		}

		/// <summary>
		/// The setter stores the array it is given, so callers share it; a later import writes into
		/// that same array.
		/// </summary>
		[MyCategory("TRANSPONDERS"), Description("Fictive values: LOF1,LOF2,LOSWITCH  [MHz]")]
		public ushort[] tp_lof
		{
			get
			{
				return m_tp_lof;
			}
			set
			{
				m_tp_lof = value;
			}
		}

		[MyCategory("TRANSPONDERS"), Description("the ID of the TP list")]
		public string tps_id
		{
			get
			{
				return m_tps_id;
			}
			set
			{
				m_tps_id = value;
			}
		}
		#endregion

		/// <summary>
		/// Returns the cached text when it holds at least 7 characters; otherwise it builds seven
		/// outage lines and caches them. Nothing else in this class clears the cache, so later
		/// calls return the same times.
		/// </summary>
		protected string simulateOutages()
		{
			if (m_simulatedOutages != null)
			{
				if (m_simulatedOutages.Length >= 7)
				{
					return m_simulatedOutages;
				}
			}
			StringBuilder sb = new StringBuilder(4096);
			uint i = 7;
			DateTime dtStart = System.DateTime.Now;
			// Starts 7 days 14 hours 59 minutes before now. Each line spans 14 minutes and the
			// next starts 8 hours later, so line k starts k × 8h14m after that point; the seventh
			// ends 49h38m after it, still days before now.
			TimeSpan tsMin6 = new TimeSpan(7, 14, 59, 00);
			dtStart = dtStart.Subtract(tsMin6);
			do
			{
				// '#' and '-' are not date format specifiers, so they are printed as they are,
				// giving lines of the form "# start - end".
				sb.Append(dtStart.ToString("# yy/MM/dd HH:mm "));
				dtStart = dtStart.AddMinutes(14.00);
				sb.AppendLine(dtStart.ToString("- yy/MM/dd HH:mm"));
				dtStart = dtStart.AddHours(8.00);
				--i;
			} while (i > 0);
			string ret = sb.ToString();
			m_simulatedOutages = ret;
			return ret;
		}

		#region EventHandlers		
		/// <summary>
		/// Called after every SetVal change; it raises ConfigChangedEvent and then PropertyChanged
		/// for "main", so bindings to any property can refresh.
		/// </summary>
		public void RaiseConfigChanged()
		{
			ConfigChangedEventHandler eh = this.ConfigChangedEvent;
			if (eh != null)
			{
				eh();
			}
			OnPropertyChanged("main");
		}
	    #endregion
    }
}
