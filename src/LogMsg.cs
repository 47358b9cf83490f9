using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace GarteRex
{
    /// <summary>
    /// One record of the device log: what happened, when, and the transponders it concerns with
    /// their MER (tenths of a dB) and level (half dBuV).
    /// </summary>
    public class LogMsg
    {
        public struct TpEntry
        {
            public byte slot;
            public byte mer;
            public byte level;
        }

        public static readonly DateTime TIME_BASE = new DateTime(2000, 1, 1, 0, 0, 0);

        public GenericProperties.SMS_TYPE type;
        public DateTime time;
        public int offsetMin;
        public List<TpEntry> tpList = new List<TpEntry>();

        public LogMsg(GenericProperties.SMS_TYPE type, uint seconds)
        {
            this.type = type;
            this.time = TIME_BASE.AddSeconds(seconds);
        }

        /// <summary>
        /// Sets each entry's offset to the minutes since the entry before it; the first gets 0.
        /// </summary>
        public static void updateListTime(List<LogMsg> log)
        {
            for (int i = 0; i < log.Count; i++)
            {
                log[i].offsetMin = (i == 0) ? 0 : (int)(log[i].time - log[i - 1].time).TotalMinutes;
            }
        }

        public string eventName()
        {
            switch (type)
            {
                case GenericProperties.SMS_TYPE.SIGNAL_LOSS: return "Signal loss";
                case GenericProperties.SMS_TYPE.SIGNAL_BACK: return "Signal back";
                case GenericProperties.SMS_TYPE.TP_PROBLEM: return "TP problem";
                case GenericProperties.SMS_TYPE.TP_RECOVER: return "TP recovered";
                case GenericProperties.SMS_TYPE.MONITORING: return "Monitoring";
                case GenericProperties.SMS_TYPE.POWER_UP: return "Power-up";
                default: return "Unknown";
            }
        }

        public ListViewItem toListItem()
        {
            string description = hasTpList() ? String.Format("{0} transponder(s)", tpList.Count) : "";
            return new ListViewItem(new string[] {
                eventName(),
                time.ToString("yy/MM/dd HH:mm", CultureInfo.InvariantCulture),
                offsetMin.ToString(),
                description });
        }

        public bool hasTpList()
        {
            return tpList.Count > 0;
        }

        private static Transponder transponder(Transponder[] tps, int slot)
        {
            return (tps != null && slot < tps.Length) ? tps[slot] : null;
        }

        /// <summary>
        /// Lists the entry's transponders (the slot's name, or its tune string when it has none),
        /// MER [dB] and signal power [dBuV].
        /// </summary>
        public void fillTpList(GenericProperties genProp, Transponder[] tps, ListView listView)
        {
            foreach (TpEntry entry in tpList)
            {
                Transponder tp = transponder(tps, entry.slot);
                string name = (tp == null) ? "slot " + (entry.slot + 1) :
                    (String.IsNullOrEmpty(tp.NickName) ? tp.tuneString() : tp.NickName);
                listView.Items.Add(new ListViewItem(new string[] {
                    name,
                    (entry.mer / 10.0).ToString("0.0", CultureInfo.InvariantCulture),
                    (entry.level * 0.5).ToString("0.0", CultureInfo.InvariantCulture) }));
            }
        }

        /// <summary>
        /// The SMS that the device sent for this entry, unescaped for display; null without a
        /// configuration.
        /// </summary>
        public string createSms(GenericProperties genProp, Transponder[] tps)
        {
            if (genProp == null)
            {
                return null;
            }
            if (type == GenericProperties.SMS_TYPE.TP_PROBLEM || type == GenericProperties.SMS_TYPE.TP_RECOVER ||
                type == GenericProperties.SMS_TYPE.MONITORING)
            {
                // The transponders stay in their slots, which %tpnum counts; a slot that the
                // entry doesn't name holds an empty one (frequency 0), which the message skips.
                Transponder[] entryTps = new Transponder[(tps == null) ? 0 : tps.Length];
                for (int i = 0; i < entryTps.Length; i++)
                {
                    entryTps[i] = new Transponder(i);
                }
                foreach (TpEntry entry in tpList)
                {
                    Transponder tp = transponder(tps, entry.slot);
                    if (tp != null)
                    {
                        entryTps[entry.slot] = tp;
                    }
                }
                return StringUtils.Unescape(genProp.generateMessageWithTpList(type, time, entryTps));
            }
            return StringUtils.Unescape(genProp.generateMessage(type, time));
        }
    }
}
