/*
 * Modal information dialog that centers itself over the main window and closes with a true result
 * on OK.
 */
using System.Windows;

namespace Accounts {
    public sealed partial class InfoDialog : Window {
        public InfoDialog() {
            InitializeComponent();
        }

        void CenterOnMainWindow(object sender, RoutedEventArgs e) {
            Window window = Application.Current.MainWindow;
            // Uses ActualWidth, so it needs a measured dialog: an 800-wide main window and
            // 200-wide dialog give Left = window.Left + 300.
            this.Left = window.Left + (window.Width - this.ActualWidth) / 2;
            this.Top = window.Top + (window.Height - this.ActualHeight) / 2;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e) {
            this.DialogResult = true;
        }
    }
}
