/*
 * Modal dialog that accepts only the user name and password held in two fixed StringTable entries,
 * and records the outcome in the static IsConfirmed flag and in DialogResult.
 */
using System.Windows;
using Harmony.Common;

namespace Accounts
{
	public sealed partial class CredentialsDialog : Window
	{
		public static bool IsConfirmed;

		public CredentialsDialog()
		{
			InitializeComponent();
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			Window mainWindow = Application.Current.MainWindow;
			// Centres the dialog over the main window; ActualWidth and ActualHeight are only known
			// after layout, which is why this runs on Loaded.
			base.Left = mainWindow.Left + (mainWindow.Width - base.ActualWidth) / 2.0;
			base.Top = mainWindow.Top + (mainWindow.Height - base.ActualHeight) / 2.0;
		}

		private void OnConfirmClick(object sender, RoutedEventArgs e)
		{
			if (UserNameEntry.Text != StringTable.cs(607452250) || PasswordEntry.Password != StringTable.cs(607452233))
			{
				UiHelper.ShowOnUiThread(StringTable.cs(607452279), GlobalVariables.appName);
			}
			else
			{
				IsConfirmed = true;
				DialogResult = true;
			}
		}

		private void OnCancelClick(object sender, RoutedEventArgs e)
		{
			IsConfirmed = false;
			DialogResult = false;
			Close();
		}
	}
}
