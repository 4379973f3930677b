/*
 * Shows a modal dialog that lets the user pick an organization code by typing one, choosing guest
 * access or registering a new organization. The chosen code goes out through the static
 * SelectedOrganizationCode, and callers should read it only after ShowDialog returns true. Each
 * path that succeeds writes that field before setting DialogResult to true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Amazon.Runtime;
using Harmony.Common;
using Harmony.Desktop;

namespace Accounts
{
    /// <summary>
    /// Interaction logic for OrganizationLoginWindow.xaml
    /// </summary>
    public sealed partial class OrganizationLoginWindow : Window
    {
        public OrganizationLoginWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Static, so it is shared by every instance and keeps its last value. Cancel leaves it
        /// unchanged, so a cancelled dialog can still leave an older code here.
        /// </summary>
        public static String SelectedOrganizationCode = String.Empty;

        /// <summary>
        /// Reads ActualWidth and ActualHeight, which are only meaningful after layout. Example:
        /// main window Left 100 and Width 800, this window 400 wide, gives Left = 100 + (800 − 400)
        /// / 2 = 300.
        /// </summary>
        private void CenterOnMainWindow(object sender, RoutedEventArgs e)
        {
            Window	mainWindow = System.Windows.Application.Current.MainWindow;
            this.Left = mainWindow.Left + (mainWindow.Width - this.ActualWidth) / 2;
            this.Top = mainWindow.Top + (mainWindow.Height - this.ActualHeight) / 2;
        }

        private void ConfirmButton_Click(object sender, RoutedEventArgs e)
        {
            string	code = this.OrganizationCodeBox.Text;
            // If validation fails, a message is shown and the method returns, so the dialog stays
            // open and the field keeps its old value.
            if (!SolutionTools.ValidateOrganizationCode(code))
            {
                UiHelper.ShowOnUiThread(StringTable.cs(607444612), GlobalVariables.appName);
                return;
            }

            OrganizationLoginWindow.SelectedOrganizationCode = code;
            // Setting DialogResult closes a window opened with ShowDialog, and ShowDialog then
            // returns this value.
            DialogResult = true;
        }

        private void GuestButton_Click(object sender, RoutedEventArgs e)
        {
            OrganizationLoginWindow.SelectedOrganizationCode = GlobalVariables.guestOrganizationCode;
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void RegisterLink_RequestNavigate(object	sender, RequestNavigateEventArgs	e)
        {
            RegistrationWindow	registrationWindow = new RegistrationWindow();
            registrationWindow.ShowDialog();
            // Only when the registration dialog closes as registered is the code read back from
            // GlobalVariables.organizationCode and this dialog closed as confirmed; else it stays open.
            if (registrationWindow.DialogResult.GetValueOrDefault())
            {
                OrganizationLoginWindow.SelectedOrganizationCode = GlobalVariables.organizationCode;
                DialogResult = true;
            }
        }

        private	void OpenLink_RequestNavigate(object sender,	RequestNavigateEventArgs e)
        {
            // The link opens in a separate process, and this dialog stays open with its result
            // unchanged.
            System.Diagnostics.Process.Start(e.Uri.ToString());
        }
    }
}
