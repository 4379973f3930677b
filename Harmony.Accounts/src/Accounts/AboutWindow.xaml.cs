/*
 * Code-behind for an about panel: the constructor fills its text blocks with the assembly version,
 * organization name and license status, and builds two link targets from GlobalVariables. The
 * hyperlink handlers open the clicked address with Process.Start. The deactivate handler removes
 * the stored organization code after the user confirms, then shuts the application down.
 */
using Harmony.Common;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Accounts {
    public sealed partial class AboutWindow : UserControl {
        public AboutWindow() {
            InitializeComponent();
            VersionText.Text = GetVersion();
            OrganizationText.Text = GetOrganizationName();
            ExpirationText.Text = GetLicenseStatus();
            // The summary line shows the same version string as VersionText.
            VersionSummaryText.Text = GetVersion();
            UserGuideLink.NavigateUri = new Uri(GlobalVariables.userGuideUrl ?? string.Empty);
            // The help address is helpUrl with a path appended that ends in the organization code.
            HelpLink.NavigateUri = new Uri(GlobalVariables.helpUrl + string.Format("create-new-from-web-organization-code/-gid-s-{0}", GlobalVariables.organizationCode));
        }

        public string GetVersion() {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        public string GetOrganizationName() {
            return GlobalVariables.organizationName;
        }

        public string GetLicenseStatus() {
            DateTime today = DateTime.Today;
            // Whole days from today to the expiration date; an expiration five days after today
            // shows "5 days left", one before today "expired".
            TimeSpan timeSpan = GlobalVariables.expirationDate.Subtract(today);
            // Zero is not below TimeSpan.Zero, so an expiration of today reads "0 days left."
            string left = timeSpan < TimeSpan.Zero ? "expired." : timeSpan.Days.ToString() + " days left.";
            // Trial mode replaces the subscription type in the label, giving "Trial - 5 days
            // left." rather than "<subscriptionType> - 5 days left.".
            if (GlobalVariables.trialMode) {
                return "Trial" + " - " + left;
            }

            return GlobalVariables.subscriptionType + " - " + left;
        }

        private void deleteOrgFile(object sender, RoutedEventArgs e) {
            // A null dialog result, from closing without choosing, counts as no.
            if (UiHelper.ShowConfirmDialog("Deactivate", "Deactivate this organisation on this computer?").GetValueOrDefault()) {
                SolutionTools.DeleteOrganizationCode();
                // Shutdown is queued on the application dispatcher only after the code is deleted.
                Application.Current.Dispatcher.Invoke(new Action(Application.Current.Shutdown));
            }
        }

        private void UserGuideNav(object sender, RequestNavigateEventArgs e) {
            Process.Start(e.Uri.ToString());
        }

        private void LinkNav(object sender, RequestNavigateEventArgs e) {
            Process.Start(e.Uri.ToString());
        }

        private void VersionNav(object sender, RequestNavigateEventArgs e) {
            Process.Start(e.Uri.ToString());
        }

        private void NameNav(object sender, RequestNavigateEventArgs e) {
            Process.Start(e.Uri.ToString());
        }

        private void ReleaseNotesNav(object sender, RequestNavigateEventArgs e) {
            Process.Start(e.Uri.AbsoluteUri);
            // Marks the routed event handled so nothing further processes the navigation.
            e.Handled = true;
        }

        private void LicenseNav(object sender, RequestNavigateEventArgs e) {
            Process.Start(e.Uri.ToString());
        }

        private void PricingNav(object sender, RequestNavigateEventArgs e) {
            Process.Start(e.Uri.ToString());
        }

        private void WebsiteNav(object sender, RequestNavigateEventArgs e) {
            Process.Start(e.Uri.ToString());
        }
    }
}
