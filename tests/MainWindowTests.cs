/*
 * Checks that the main window shows the same title and parameter tabs in both editions, and that
 * its View menu is visible, with three items, only in the full edition.
 */
using System.Linq;
using System.Windows.Forms;
using GarteRex;
using Xunit;

namespace GarteRex.Tests
{
    [Collection("UI")]
    public class MainWindowTests
    {
        /// <summary>
        /// Searches the control tree depth first and returns the first TabControl that has a
        /// "General Parameters" page, or null if there is none.
        /// </summary>
        private static TabControl findTabs(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                TabControl tabs = c as TabControl;
                if (tabs != null && tabs.TabPages.Cast<TabPage>().Any(p => p.Text == "General Parameters"))
                {
                    return tabs;
                }
                TabControl inner = findTabs(c);
                if (inner != null)
                {
                    return inner;
                }
            }
            return null;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void MainWindowShowsItsTabsAndTheViewMenuInTheFullEdition(bool full)
        {
            using (MainFormImpl form = new MainFormImpl(full))
            {
                form.Show();
                Assert.Equal("GalvaBex", form.Text);
                TabControl tabs = findTabs(form);
                Assert.Equal(new[] { "General Parameters", "Power-Up", "Monitoring", "No Signal", "Tp-Failure", "Transponders", "Log" },
                    tabs.TabPages.Cast<TabPage>().Select(p => p.Text).ToArray());

                ToolStripMenuItem view = form.MainMenuStrip.Items.Cast<ToolStripMenuItem>().First(i => i.Text == "View");
                Assert.Equal(full, view.Visible);
                string[] items = view.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
                // In the normal edition the View menu is hidden and has no items at all.
                Assert.Equal(full ? new[] { "Normal", "Test", "Debug" } : new string[0], items);
                form.Close();
            }
        }
    }
}
