using System;
using System.Collections.Generic;
using System.Windows.Forms;
using JForms;

namespace GarteRex
{
    /// <summary>
    /// Offers the message keywords in a template box: typing % opens the list, and choosing one
    /// inserts it at the caret.
    /// </summary>
    public static class AutoCompleteList
    {
        /// <summary>
        /// tpKeywords adds the per-transponder keywords to the general ones.
        /// </summary>
        public static void createAutoComplete(JTextBox textBox, bool tpKeywords)
        {
            TextBox box = textBox.TextBox;
            ContextMenuStrip menu = new ContextMenuStrip();
            foreach (KeyValuePair<string, string> keyword in BootLib.keywords)
            {
                if (tpKeywords || !keyword.Key.StartsWith("tp"))
                {
                    ToolStripItem item = menu.Items.Add(keyword.Key);
                    item.ToolTipText = keyword.Value;
                    item.Click += (sender, e) => insertKeyword(box, ((ToolStripItem)sender).Text);
                }
            }
            box.ContextMenuStrip = menu;
            box.KeyPress += (sender, e) =>
            {
                if (e.KeyChar == '%' && !box.ReadOnly)
                {
                    menu.Show(box, box.GetPositionFromCharIndex(Math.Max(0, box.SelectionStart - 1)));
                }
            };
        }

        /// <summary>
        /// Inserts the keyword at the caret, with a % before it unless one is already there.
        /// </summary>
        private static void insertKeyword(TextBox box, string keyword)
        {
            int pos = box.SelectionStart;
            string text = (pos > 0 && box.Text[pos - 1] == '%') ? keyword : "%" + keyword;
            box.SelectedText = text;
        }
    }
}
