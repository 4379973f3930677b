/*
 * Shows an open-file dialog with a fixed title and filter. It returns the chosen path, or a fixed
 * fallback string when the user does not confirm with OK.
 */
using System.Windows.Forms;

public sealed class FileDialogHelper
{
    public static string PickFilePath()
    {
        OpenFileDialog openFileDialog = new OpenFileDialog()
        {
            Title = CallerValidator.cs(607445901),
            Filter = CallerValidator.cs(607445921)
        };

        if (openFileDialog.ShowDialog() == DialogResult.OK)
        {
            return openFileDialog.FileName;
        }
        else
        {
            return CallerValidator.cs(607444072);
        }
    }
}
