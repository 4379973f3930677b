/*
 * Shows a message under a given caption and records which button closed it: Yes stores true, No
 * stores false, and closing any other way leaves the result null. Callers read that value through
 * GetResult after the window has closed.
 */
using System.Windows;

namespace Accounts
{
    /// <summary>
    ///     Interaction logic for ConfirmDialog.xaml
    /// </summary>
    public sealed partial class ConfirmDialog : Window
    {
        private bool? result;

        public ConfirmDialog(string msg, string caption)
        {
            InitializeComponent();
            Title = caption;
            MessageText.Text = msg;
        }

        public bool? GetResult()
        {
            return result;
        }

        private void SetResult(bool? value)
        {
            result = value;
        }

        private void YesButtonClick(object sender, RoutedEventArgs e)
        {
            SetResult(true);
            Close();
        }

        private void NoButtonClick(object sender, RoutedEventArgs e)
        {
            SetResult(false);
            Close();
        }
    }
}
