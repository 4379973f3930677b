using System.Windows;

namespace Dialogs
{
	public sealed partial class InputDialog : Window
	{
		public InputDialog(string prompt, string title = "Harmony", string label = null)
		{
			InitializeComponent();
			Title = title;
			MessageText.Text = label ?? title;
			InputText.Text = prompt;
		}

		private void OkButton_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
		}

		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
		}
	}
}
