/*
 * Starts with one selected tab opened at the saved startupDirectory setting; refresh passes on to
 * every tab, so each item must be a Tab for the cast.
 */
using System.Windows.Controls;
using System.Windows;

namespace APE.presentation
{
    public partial class TabPanel : TabControl
    {
        private const int captionbuttonsWidth = 132;

        public TabPanel()
        {
            InitializeComponent();

            Tab first = new Tab(Properties.Settings.Default.startupDirectory);
            first.IsSelected = true;
            Items.Add(first);
        }

        public void refresh()
        {
            foreach (Tab tab in Items)
                tab.refresh();
        }
    }
}
