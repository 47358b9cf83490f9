using System;
using System.Windows.Forms;

namespace GarteRex
{
    /// <summary>
    /// The Power-Up tab: the power-up message, its preview, the outage threshold and the report
    /// options.
    /// </summary>
    public class PowerUpView : UserControl
    {
        protected GenericProperties m_genProp;

        public PowerUpView()
        {
            this.Dock = DockStyle.Fill;
        }

        public void bind(GenericProperties genProp)
        {
            this.m_genProp = genProp;
        }
    }
}
