using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GarteRex
{
    /// <summary>
    /// One record of the device log.
    /// </summary>
    public class LogMsg
    {
        public static void updateListTime(List<LogMsg> log)
        {
        }

        public ListViewItem toListItem()
        {
            return new ListViewItem();
        }

        public bool hasTpList()
        {
            return false;
        }

        public void fillTpList(GenericProperties genProp, Transponder[] tpList, ListView listView)
        {
        }

        public string createSms(GenericProperties genProp, Transponder[] tpList)
        {
            return null;
        }
    }
}
