/*
 * Confirmation window that centres itself over the application's main window once its grid loads,
 * and closes with a true dialog result when its button is clicked.
 */
using System.Windows;
using System.Windows.Controls;


namespace App.Admin
{
    /// <summary>
    /// Interaction logic for ConfirmDialog.xaml
    /// </summary>
    public sealed partial class ConfirmDialog : Window
    {
        public ConfirmDialog()
        {
            InitializeComponent();
        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            Window parentWindow = Application.Current.MainWindow;

            // Example: parent Left 100 and Width 800 with a dialog ActualWidth of 400 gives Left =
            // 100 + (800 - 400) / 2 = 300; Top is worked out the same way.
            this.Left = parentWindow.Left + (parentWindow.Width - this.ActualWidth) / 2;
            this.Top = parentWindow.Top + (parentWindow.Height - this.ActualHeight) / 2;
 
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
