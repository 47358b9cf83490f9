/*
 * Shows a details list with one row per entry of BootLib.keywords, each showing the keyword and
 * its description. The list is filled once, in the constructor, and is never refreshed afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GarteRex
{
    /// <summary>
    /// Lists every keyword that a message template may hold, with its description.
    /// </summary>
    public class KeywordsForm : Form
    {
        private ListView listView;

        public KeywordsForm()
        {
            this.listView = new ListView();
            this.SuspendLayout();
            this.listView.Dock = DockStyle.Fill;
            this.listView.View = View.Details;
            this.listView.FullRowSelect = true;
            this.listView.Columns.Add("Keyword", 100);
            this.listView.Columns.Add("Description", 260);
            foreach (KeyValuePair<string, string> keyword in BootLib.keywords)
            {
                // Keys are stored without the percent sign that templates use, so the key tpnum
                // appears as %tpnum.
                this.listView.Items.Add(new ListViewItem(new string[] { "%" + keyword.Key, keyword.Value }));
            }
            this.ClientSize = new Size(380, 480);
            this.Controls.Add(this.listView);
            this.Text = "Keywords list";
            this.ResumeLayout(false);
        }
    }
}
