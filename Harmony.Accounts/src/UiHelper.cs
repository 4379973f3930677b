/*
 * Shows modal dialogs: ShowOnUiThread marshals onto the application dispatcher and blocks the
 * caller until the information dialog closes, while ShowConfirmDialog runs on the caller's thread
 * and returns the dialog's result.
 */
using Accounts;
using Harmony.Interface.Dialogs;
using System.Windows;

public static class UiHelper
{
    public static void ShowOnUiThread(string message, string caption)
    {
        Application.Current.Dispatcher.Invoke(() =>
        {
            InformationDialogView infoDialog = new InformationDialogView(caption, message);
            infoDialog.ShowDialog();
        });
    }

    public static bool? ShowConfirmDialog(string caption, string message)
    {
        ConfirmDialog confirmDialog = new ConfirmDialog(message, caption);
        confirmDialog.ShowDialog();
        return confirmDialog.GetResult();
    }
}
