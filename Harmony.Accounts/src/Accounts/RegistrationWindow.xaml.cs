/*
 * Collects a user name, email and password, checks the first two locally and registers a trial
 * through CatalogueSynchroniser. Success refreshes from the cloud and closes with a true dialog
 * result, and failure shows a status message.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Navigation;
using Harmony.Common;

namespace Accounts
{
    public sealed partial class RegistrationWindow : Window
    {
        public RegistrationWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the Entra/AKS ID box with the user name given at sign-in.
        /// </summary>
        public void SetUserName(string name)
        {
            NameBox.Text = name;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            var parent = Application.Current.MainWindow;
            // Centers over the main window using its Width but this window's rendered size, which
            // is why this runs on Loaded. For example, parent Left 100, Width 800 and ActualWidth
            // 400 give Left 300.
            Left = parent.Left + (parent.Width - ActualWidth) / 2.0;
            Top = parent.Top + (parent.Height - ActualHeight) / 2.0;
        }

        private void Register_Click(object sender, RoutedEventArgs e)
        {
            // Clears any earlier message so each attempt starts blank.
            StatusText.Text = string.Empty;

            if (string.IsNullOrEmpty(NameBox.Text))
            {
                StatusText.Text = "Please provide your Entra/AKS ID.";
                StatusText.Foreground = Brushes.Red;
                return;
            }

            if (!SolutionTools.IsValidEmail(EmailBox.Text))
            {
                StatusText.Text = "Your email address doesn't appear to be valid.";
                StatusText.Foreground = Brushes.Red;
                return;
            }
            
            try
            {
                var ws = new CatalogueSynchroniser();
                if (ws.RegisterTrial(NameBox.Text, EmailBox.Text, PasswordBox.Text))
                {
                    // The refresh runs before DialogResult is set, since setting it closes a
                    // window shown with ShowDialog.
                    ws.RefreshFromCloud();
                    DialogResult = true;
                    return;
                }

                StatusText.Text = "User unrecognized, please request access from the Librarian.";
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, and the user sees the same text as for a
                // refused registration.
                SolutionTools.Log($"Error updating user registration: {ex.Message}");
                StatusText.Text = "User unrecognized, please request access from the Librarian.";
                StatusText.Foreground = Brushes.Red;
            }
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            System.Diagnostics.Process.Start(e.Uri.ToString());
        }
    }
}
