using System;
using System.Windows.Forms;

namespace GarteRex
{
    /// <summary>
    /// Lights both LEDs and asks the operator whether they are lit.
    /// </summary>
    public class LedsTestCtrl : GarteRex.TestStatusCtrl
    {
        public LedsTestCtrl()
            : base("LEDs test", null)
        {
        }
    }
}
