using System;
using System.Windows.Forms;
using JForms;

namespace GarteRex
{
    /// <summary>
    /// Offers the message keywords in a template box when % is typed.
    /// </summary>
    public static class AutoCompleteList
    {
        public static void createAutoComplete(JTextBox textBox, bool tpKeywords)
        {
        }
    }
}
