/*
 * Asks for a domain and user name, prefilling both from a single backslash-joined string and
 * centring itself over the main window on load. OK shows a red message if either box is empty;
 * otherwise it copies both boxes into fields that GetDomain and GetUser return.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;

namespace Accounts
{
    /// <summary>
    ///     Interaction logic for CredentialDialog.xaml
    /// </summary>
    public sealed partial class CredentialDialog : Window
    {
        private string domainValue;

        private string userValue;

        public CredentialDialog(string user)
        {
            InitializeComponent();

            if (string.IsNullOrEmpty(user) == false)
            {
                // Splits only at the first backslash: "dom\jo\x" gives domain "dom" and user
                // "jo\x", "\jo" leaves the domain box empty, and text with no backslash fills only
                // the domain box.
                string[] parts = user.Split(new[] {'\\'}, 2);
                if (string.IsNullOrEmpty(parts[0]) == false)
                {
                    DomainTextBox.Text = parts[0];
                }

                if (parts.Length > 1 && string.IsNullOrEmpty(parts[1]) == false)
                {
                    UserTextBox.Text = parts[1];
                }
            }
        }

        public string GetDomain()
        {
            return domainValue;
        }

        public void SetDomain(string value)
        {
            domainValue = value;
        }

        public string GetUser()
        {
            return userValue;
        }

        public void SetUser(string value)
        {
            userValue = value;
        }

        private void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            Window mainWindow = Application.Current.MainWindow;
            // Uses this window's ActualWidth and ActualHeight, which are only known once it has
            // loaded, against the main window's Width and Height.
            Left = mainWindow.Left + (mainWindow.Width - ActualWidth) / 2.0;
            Top = mainWindow.Top + (mainWindow.Height - ActualHeight) / 2.0;
            StatusText.Text = "Please enter CONNECT credentials";
            StatusText.Foreground = Brushes.Green;
        }

        private void OnHyperlinkRequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            Process.Start(e.Uri.ToString());
        }

        private void OnOkButtonClick(object sender, RoutedEventArgs e)
        {
            StatusText.Text = string.Empty;
            if (string.IsNullOrEmpty(DomainTextBox.Text))
            {
                StatusText.Text = "Please enter domain";
                StatusText.Foreground = Brushes.Red;
                return;
            }

            if (string.IsNullOrEmpty(UserTextBox.Text))
            {
                StatusText.Text = "Please enter username";
                StatusText.Foreground = Brushes.Red;
                return;
            }

            SetDomain(DomainTextBox.Text);
            SetUser(UserTextBox.Text);
            // Setting DialogResult closes a window opened with ShowDialog and makes that call
            // return true; until this point the domain and user fields stay null.
            DialogResult = true;
        }
    }
}
