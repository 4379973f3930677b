/*
 * Shows a modal window that collects a new password for the given user name and hands it back to
 * the caller. As the user types, passwordBox_KeyUp turns five hint controls green or red for the
 * length, lowercase, uppercase, digit and special-character rules. newPasswordCopy_KeyUp reports
 * whether the confirmation box matches. The colours are advisory only: btnChangePW_Click checks
 * the match again and leaves acceptance to PasswordValidator.IsValid. On success it stores the
 * value and sets DialogResult, so the caller reads GetStoredValue after ShowDialog returns true.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Text.RegularExpressions;
using Harmony.Common;

namespace Accounts
{
    /// <summary>
    /// Interaction logic for PasswordDialog.xaml
    /// </summary>
    public sealed partial class PasswordDialog : Window
    {
        public PasswordDialog(string username)
        {
            InitializeComponent();

            // Starting from an empty string means a caller that reads the value after a cancelled
            // dialog gets "" rather than null.
            SetStoredValue(string.Empty);
            UserNameBox.Text = username;
        }

        private string newPassword;
        public string GetStoredValue()
        {
            return newPassword;
        }

        public void SetStoredValue(string newPassword)
        {
            this.newPassword = newPassword;
        }
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var owner = Application.Current.MainWindow;
            // The dialog is centred using the owner's Width and this window's measured
            // ActualWidth. For example, with owner Left 100 and Width 800, a 400-wide dialog gets
            // Left 300.
            Left = owner.Left + (owner.Width - this.ActualWidth) / 2;
            Top = owner.Top + (owner.Height - this.ActualHeight) / 2;

            StatusText.Text = "Enter a new password.";
            StatusText.Foreground = Brushes.Green;
        }

        private void passwordBox_KeyUp(object sender, KeyEventArgs e)
        {
            // The patterns are rebuilt on every key release. Each lookahead passes if at least one
            // such character appears anywhere, so an empty password fails all five rules.
            Regex lowercase = new Regex("(?=.*[a-z])");
            Regex uppercase = new Regex("(?=.*[A-Z])");
            Regex numeric = new Regex("(?=.*[0-9])");
            // Only space and ASCII punctuation count here; letters, digits and non-ASCII symbols
            // leave this hint red.
            Regex specialChar = new Regex("(?=.*[ !\"#$%&'()*+,-./:;<=>?@[\\]^_`_{|}~])");
            // Seven characters stay red and eight turn green; a newline would fail the match
            // because . excludes it.
            Regex minimumLength = new Regex("^.{8,}$");

            if (minimumLength.IsMatch(PasswordBox.Password))
            {
                LengthHint.Foreground = Brushes.Green;
            }
            else
            {
                LengthHint.Foreground = Brushes.Red;
            }

            // A lowercase match colours LowercaseHint, whose text reads "One lowercase letter".
            // The hint controls below are paired with their rules the same way.
            if (lowercase.IsMatch(PasswordBox.Password))
            {
                LowercaseHint.Foreground = Brushes.Green;
            }
            else
            {
                LowercaseHint.Foreground = Brushes.Red;
            }

            if (uppercase.IsMatch(PasswordBox.Password))
            {
                UppercaseHint.Foreground = Brushes.Green;
            }
            else
            {
                UppercaseHint.Foreground = Brushes.Red;
            }

            if (numeric.IsMatch(PasswordBox.Password))
            {
                DigitHint.Foreground = Brushes.Green;
            }
            else
            {
                DigitHint.Foreground = Brushes.Red;
            }

            if (specialChar.IsMatch(PasswordBox.Password))
            {
                SpecialCharHint.Foreground = Brushes.Green;
                // This early return does the work of an else, skipping the red assignment below.
                return;
            }

            SpecialCharHint.Foreground = Brushes.Red;
        }

        private void newPasswordCopy_KeyUp(object sender, KeyEventArgs e)
        {
            // The message and its colour show whether the two boxes match.
            if (ConfirmPasswordBox.Password == PasswordBox.Password)
            {
                StatusText.Text = "Passwords match.";
                StatusText.Foreground = Brushes.Green;
                return;
            }

            StatusText.Text = "Passwords don't match.";
            StatusText.Foreground = Brushes.Red;

        }

        private void btnChangePW_Click(object sender, RoutedEventArgs e)
        {
			try
			{
                StatusText.Text = string.Empty;

                // A mismatch is reported before complexity is checked, so a mismatched pair never
                // reaches the validator.
                if (PasswordBox.Password != ConfirmPasswordBox.Password)
                {
                    StatusText.Text = "Passwords don't match.";
                    StatusText.Foreground = Brushes.Red;
                    return;
                }

                // The password is stored and the dialog closed with DialogResult true only when
                // PasswordValidator.IsValid accepts it.
                if (PasswordValidator.IsValid(PasswordBox.Password))
                {
                    SetStoredValue(PasswordBox.Password);
                    // Setting DialogResult on a window opened with ShowDialog closes it and makes
                    // ShowDialog return true.
                    DialogResult = true;
                }
				else
				{
                    // On rejection the dialog stays open and the stored value keeps its previous
                    // content.
                    UiHelper.ShowOnUiThread("Select a complex password", GlobalVariables.appName);
                }
			}
			catch (Exception ex)
			{
                // Any exception is logged with this method's prefix, and the window stays open
                // showing a red status message.
                SolutionTools.Log("ChangePassword.btnChangePW_Click(): " + ex.Message);
                StatusText.Text = "Failed to get the new password.";
                StatusText.Foreground = Brushes.Red;
            }
        }
    }
}
