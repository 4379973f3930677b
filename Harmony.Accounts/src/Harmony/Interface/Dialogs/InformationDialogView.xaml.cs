using System.Windows;

namespace Harmony.Interface.Dialogs
{
    /// <summary>
    /// The message box behind UiHelper.ShowOnUiThread: the caption as title, the message and OK.
    /// </summary>
    public sealed partial class InformationDialogView : Window
    {
        public InformationDialogView(string caption, string message)
        {
            InitializeComponent();
            Title = caption;
            MessageText.Text = message;
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
