using System;
using System.Windows.Forms;

namespace GarteRex
{
    /// <summary>
    /// Lists every keyword that a message template may hold, with its description.
    /// </summary>
    public class KeywordsForm : Form
    {
        public KeywordsForm()
        {
            this.Text = "Keywords list";
        }
    }
}
