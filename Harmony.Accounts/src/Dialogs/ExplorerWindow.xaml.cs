using Accounts;
using System.Windows;
using System.Windows.Controls;

namespace Dialogs
{
    /// <summary>
    /// The main window: the menu items and option items of MainMenuViewModel with their icon and
    /// label, and the page of the selected item, starting at MenuIndex.
    /// </summary>
    public sealed partial class ExplorerWindow : Window
    {
        public ExplorerWindow()
        {
            InitializeComponent();
            // The view model's constructor runs the organisation set-up, the cloud refresh and
            // the licence check before the menu is built.
            DataContext = new MainMenuViewModel();
        }

        /// <summary>
        /// Nothing in the program reads a path given at start, so the window only shows it in
        /// its title.
        /// </summary>
        public void OpenPath(string path)
        {
            Title = ((MainMenuViewModel)DataContext).MenuTitle + " - " + path;
        }

        /// <summary>
        /// One item is selected across both lists: choosing in one clears the other.
        /// </summary>
        private void ShowSelectedPage(object sender, SelectionChangedEventArgs e)
        {
            ListBox list = (ListBox)sender;
            if (list.SelectedItem == null)
            {
                return;
            }
            (list == MenuList ? OptionsList : MenuList).SelectedItem = null;
            PageHost.Content = list.SelectedItem;
        }
    }
}
