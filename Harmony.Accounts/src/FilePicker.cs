/*
 * Opens a Windows Forms file dialog filtered to .harmony files and returns the selected path, or
 * the literal string "Failed" if the dialog is cancelled or closed.
 */
using System.Windows.Forms;

public sealed class FilePicker
{
    public FilePicker()
    {

    }

    public static string PickFile()
    {
        OpenFileDialog uploadFileDialog = new OpenFileDialog();
        uploadFileDialog.Title = "Select a file";
        uploadFileDialog.Filter = "Harmony Files|*.harmony";
        if (uploadFileDialog.ShowDialog() == DialogResult.OK)
        {
            return uploadFileDialog.FileName;
        }
        else
        {
            return "Failed";
        }
    }
}
