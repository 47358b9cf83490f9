using System;
using System.Windows.Forms;

namespace GarteRex
{
    /// <summary>
    /// Writes the serial number that the operator types to the device as its unique_id.
    /// </summary>
    public class SerialNumberPage : TabPage
    {
        public SerialNumberPage()
        {
            this.Text = "Serial number";
        }
    }
}
