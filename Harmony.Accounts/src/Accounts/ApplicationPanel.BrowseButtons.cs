/*
 * Lets the user fill the panel's path fields by browsing instead of typing, and sets the
 * status-bar hints shown on hover. Each Browse handler follows one pattern: it creates a Windows
 * Forms folder or file dialog and shows it modally. On OK it makes the target box focusable, gives
 * it keyboard focus, writes the chosen path into it and, for the text boxes, moves the caret to
 * the end. The dialog is disposed in a finally block on every path. The solution, APC and project
 * handlers also check or rewrite the path before storing it, and the mouse handlers set or reset
 * StatusText by the sender's Name.
 */
namespace Accounts
{
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Input;
    using static Harmony.Common.GlobalVariables;
    using static Harmony.Common.SolutionTools;

    public sealed partial class ApplicationPanel : System.Windows.Controls.UserControl
    {
        #region browse button controls

        /// <summary>
        /// Fills SecondSheetSetTemplatesBox with a chosen folder. A cancelled dialog or an empty
        /// SelectedPath leaves the box untouched, so any earlier value survives. Focusable is set
        /// before Keyboard.Focus because WPF moves keyboard focus only to a focusable element. Text
        /// is set after focusing, then CaretIndex is set to Text.Length so the caret sits after the
        /// last character. For example, picking C:\Jobs\Templates gives Text "C:\Jobs\Templates"
        /// and CaretIndex 17.
        /// </summary>
        private void BrowseSourceFolder(object sender, RoutedEventArgs e)
        {
            // The dialog is created before the try so the finally can always reach it; it is
            // disposed whether the user confirms, cancels, or an assignment below throws.
            var fbd = new FolderBrowserDialog();

            try
            {
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    if (!string.IsNullOrEmpty(fbd.SelectedPath))
                    {
                        var selectedPath = fbd.SelectedPath;
                        SecondSheetSetTemplatesBox.Focusable = true;
                        Keyboard.Focus(SecondSheetSetTemplatesBox);
                        SecondSheetSetTemplatesBox.Text = selectedPath;
                        SecondSheetSetTemplatesBox.CaretIndex = SecondSheetSetTemplatesBox.Text.Length;
                    }
                }
            }
            finally
            {
                fbd.Dispose();
            }
        }

        /// <summary>
        /// Fills ConfigFileBox with a chosen file. Unlike the folder handlers there is no
        /// empty-path check: on OK the full FileName is written as returned. The order is the same
        /// as in the folder handlers: focus first, then text, then caret at the end.
        /// </summary>
        private void BrowseConfigFile(object sender, RoutedEventArgs e)
        {
            var ofd = new OpenFileDialog();

            try
            {
                // A single filter entry matching *.*, so any file type can be picked; the part
                // before the bar is the label the dialog shows.
                ofd.Filter = "All files (*.*)|*.*";
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    var filePath = ofd.FileName;
                    ConfigFileBox.Focusable = true;
                    Keyboard.Focus(ConfigFileBox);
                    ConfigFileBox.Text = filePath;
                    ConfigFileBox.CaretIndex = ConfigFileBox.Text.Length;
                }
            }
            finally
            {
                ofd.Dispose();
            }
        }

        /// <summary>
        /// Same steps as BrowseConfigFile, but the file path goes into SecondSheetTemplateBox, and
        /// the filter again admits any file.
        /// </summary>
        private void BrowseTemplateFile(object sender, RoutedEventArgs e)
        {
            var ofd = new OpenFileDialog();

            try
            {
                ofd.Filter = "All files (*.*)|*.*";
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    var filePath = ofd.FileName;
                    SecondSheetTemplateBox.Focusable = true;
                    Keyboard.Focus(SecondSheetTemplateBox);
                    SecondSheetTemplateBox.Text = filePath;
                    SecondSheetTemplateBox.CaretIndex = SecondSheetTemplateBox.Text.Length;
                }
            }
            finally
            {
                ofd.Dispose();
            }
        }

        /// <summary>
        /// Same folder pattern as BrowseSourceFolder, writing into OutputFolderBox; cancel or an
        /// empty selection changes nothing.
        /// </summary>
        private void BrowseOutputFolder(object sender, RoutedEventArgs e)
        {
            var fbd = new FolderBrowserDialog();

            try
            {
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    if (!string.IsNullOrEmpty(fbd.SelectedPath))
                    {
                        var selectedPath = fbd.SelectedPath;
                        OutputFolderBox.Focusable = true;
                        Keyboard.Focus(OutputFolderBox);
                        OutputFolderBox.Text = selectedPath;
                        OutputFolderBox.CaretIndex = OutputFolderBox.Text.Length;
                    }
                }
            }
            finally
            {
                fbd.Dispose();
            }
        }

        /// <summary>
        /// Folder pattern targeting CacheFolderBox; the path is stored exactly as the dialog
        /// returns it, with no trailing separator added.
        /// </summary>
        private void BrowseCacheFolder(object sender, RoutedEventArgs e)
        {
            var fbd = new FolderBrowserDialog();

            try
            {
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    if (!string.IsNullOrEmpty(fbd.SelectedPath))
                    {
                        var selectedPath = fbd.SelectedPath;
                        CacheFolderBox.Focusable = true;
                        Keyboard.Focus(CacheFolderBox);
                        CacheFolderBox.Text = selectedPath;
                        CacheFolderBox.CaretIndex = CacheFolderBox.Text.Length;
                    }
                }
            }
            finally
            {
                fbd.Dispose();
            }
        }

        /// <summary>
        /// Folder pattern targeting LogFolderBox, with the caret moved to the end of the new text.
        /// </summary>
        private void BrowseLogFolder(object sender, RoutedEventArgs e)
        {
            var fbd = new FolderBrowserDialog();

            try
            {
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    if (!string.IsNullOrEmpty(fbd.SelectedPath))
                    {
                        var selectedPath = fbd.SelectedPath;
                        LogFolderBox.Focusable = true;
                        Keyboard.Focus(LogFolderBox);
                        LogFolderBox.Text = selectedPath;
                        LogFolderBox.CaretIndex = LogFolderBox.Text.Length;
                    }
                }
            }
            finally
            {
                fbd.Dispose();
            }
        }

        /// <summary>
        /// Folder pattern targeting ReportFolderBox; on cancel the box keeps its previous value.
        /// </summary>
        private void BrowseReportFolder(object sender, RoutedEventArgs e)
        {
            var fbd = new FolderBrowserDialog();

            try
            {
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    if (!string.IsNullOrEmpty(fbd.SelectedPath))
                    {
                        var selectedPath = fbd.SelectedPath;
                        ReportFolderBox.Focusable = true;
                        Keyboard.Focus(ReportFolderBox);
                        ReportFolderBox.Text = selectedPath;
                        ReportFolderBox.CaretIndex = ReportFolderBox.Text.Length;
                    }
                }
            }
            finally
            {
                fbd.Dispose();
            }
        }

        /// <summary>
        /// Accepts a folder only if it directly holds at least one .sln file, and then writes it
        /// into C3dPressureNetworkCatalogBox. Whitespace-only selections are rejected here, a
        /// stricter test than the plain folder handlers use. Before the search and before storing,
        /// the path gets a trailing backslash, so the box always holds a separator-terminated path:
        /// choosing C:\Src yields "C:\Src\", and a drive root such as C:\ stays "C:\".
        /// </summary>
        private void BrowseSolutionFolder(object sender, RoutedEventArgs e)
        {
            var fbd = new FolderBrowserDialog();

            try
            {
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    if (!string.IsNullOrWhiteSpace(fbd.SelectedPath))
                    {
                        var selectedPath = fbd.SelectedPath;
                        if (!selectedPath.EndsWith(@"\"))
                        {
                            selectedPath += @"\";
                        }
                        // TopDirectoryOnly means a .sln file in a subfolder does not count.
                        // GetFiles can throw for a missing or unreadable folder; no catch is
                        // present, but the finally still disposes the dialog.
                        var solutionFiles = Directory.GetFiles(selectedPath, "*.sln", SearchOption.TopDirectoryOnly);
                        if (!solutionFiles.Any())
                        {
                            // When no match is found the box keeps its previous value and the user
                            // sees a message titled with appName; returning inside the try still
                            // runs the finally.
                            UiHelper.ShowOnUiThread("Visual Studio solution file (*.sln) not found.", appName);
                            return;
                        }
                        C3dPressureNetworkCatalogBox.Focusable = true;
                        Keyboard.Focus(C3dPressureNetworkCatalogBox);
                        C3dPressureNetworkCatalogBox.Text = selectedPath;
                        // selectedPath.Length equals the length of the text just assigned, so this
                        // puts the caret at the end, as the other handlers do.
                        C3dPressureNetworkCatalogBox.CaretIndex = selectedPath.Length;
                    }
                }
            }
            finally
            {
                fbd.Dispose();
            }
        }

        /// <summary>
        /// Works like BrowseSolutionFolder, but the check is ContainsApc on the
        /// backslash-terminated path and the result goes into ApcFolderBox. When ContainsApc
        /// returns false, a message is shown and the box is left as it was.
        /// </summary>
        private void BrowseApcFolder(object sender, RoutedEventArgs e)
        {
            var fbd = new FolderBrowserDialog();

            try
            {
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    if (!string.IsNullOrWhiteSpace(fbd.SelectedPath))
                    {
                        var selectedPath = fbd.SelectedPath;
                        // Appending the separator here means ContainsApc and the stored text both
                        // see the same terminated path, for example D:\Reports becomes
                        // "D:\Reports\".
                        if (!selectedPath.EndsWith(@"\"))
                        {
                            selectedPath += @"\";
                        }
                        if (!ContainsApc(selectedPath))
                        {
                            UiHelper.ShowOnUiThread("Crystal Reports Report Application files (*.apc) not found.", appName);
                            return;
                        }
                        ApcFolderBox.Focusable = true;
                        Keyboard.Focus(ApcFolderBox);
                        ApcFolderBox.Text = selectedPath;
                        ApcFolderBox.CaretIndex = ApcFolderBox.Text.Length;
                    }
                }
            }
            finally
            {
                fbd.Dispose();
            }
        }

        /// <summary>
        /// Folder pattern targeting BackupFolderBox; the path is stored as returned, with no
        /// trailing separator added.
        /// </summary>
        private void BrowseBackupFolder(object sender, RoutedEventArgs e)
        {
            var fbd = new FolderBrowserDialog();

            try
            {
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    if (!string.IsNullOrEmpty(fbd.SelectedPath))
                    {
                        var selectedPath = fbd.SelectedPath;
                        BackupFolderBox.Focusable = true;
                        Keyboard.Focus(BackupFolderBox);
                        BackupFolderBox.Text = selectedPath;
                        BackupFolderBox.CaretIndex = BackupFolderBox.Text.Length;
                    }
                }
            }
            finally
            {
                fbd.Dispose();
            }
        }

        /// <summary>
        /// Folder pattern targeting ToolFolderBox, with the caret placed at the end.
        /// </summary>
        private void BrowseToolFolder(object sender, RoutedEventArgs e)
        {
            var fbd = new FolderBrowserDialog();

            try
            {
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    if (!string.IsNullOrEmpty(fbd.SelectedPath))
                    {
                        var selectedPath = fbd.SelectedPath;
                        ToolFolderBox.Focusable = true;
                        Keyboard.Focus(ToolFolderBox);
                        ToolFolderBox.Text = selectedPath;
                        ToolFolderBox.CaretIndex = ToolFolderBox.Text.Length;
                    }
                }
            }
            finally
            {
                fbd.Dispose();
            }
        }

        /// <summary>
        /// Folder pattern for IncludePathCombo. The combo targets only get focus and Text, and no
        /// caret position is set, unlike the text-box handlers.
        /// </summary>
        private void BrowseIncludePath(object sender, RoutedEventArgs e)
        {
            var fbd = new FolderBrowserDialog();

            try
            {
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    if (!string.IsNullOrEmpty(fbd.SelectedPath))
                    {
                        var selectedPath = fbd.SelectedPath;
                        IncludePathCombo.Focusable = true;
                        Keyboard.Focus(IncludePathCombo);
                        IncludePathCombo.Text = selectedPath;
                    }
                }
            }
            finally
            {
                fbd.Dispose();
            }
        }

        /// <summary>
        /// Writes the chosen folder into CivilOrganizationRootBox. This is handled like the combo
        /// targets: focus and Text only, with no caret move.
        /// </summary>
        private void BrowseResourcePath(object sender, RoutedEventArgs e)
        {
            var fbd = new FolderBrowserDialog();

            try
            {
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    if (!string.IsNullOrEmpty(fbd.SelectedPath))
                    {
                        var selectedPath = fbd.SelectedPath;
                        CivilOrganizationRootBox.Focusable = true;
                        Keyboard.Focus(CivilOrganizationRootBox);
                        CivilOrganizationRootBox.Text = selectedPath;
                    }
                }
            }
            finally
            {
                fbd.Dispose();
            }
        }

        /// <summary>
        /// Folder pattern for DocPathCombo; cancel or an empty selection leaves it unchanged.
        /// </summary>
        private void BrowseDocPath(object sender, RoutedEventArgs e)
        {
            var fbd = new FolderBrowserDialog();

            try
            {
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    if (!string.IsNullOrEmpty(fbd.SelectedPath))
                    {
                        var selectedPath = fbd.SelectedPath;
                        DocPathCombo.Focusable = true;
                        Keyboard.Focus(DocPathCombo);
                        DocPathCombo.Text = selectedPath;
                    }
                }
            }
            finally
            {
                fbd.Dispose();
            }
        }

        /// <summary>
        /// Folder pattern for ScriptPathCombo; only focus and Text are set.
        /// </summary>
        private void BrowseScriptPath(object sender, RoutedEventArgs e)
        {
            var fbd = new FolderBrowserDialog();

            try
            {
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    if (!string.IsNullOrEmpty(fbd.SelectedPath))
                    {
                        var selectedPath = fbd.SelectedPath;
                        ScriptPathCombo.Focusable = true;
                        Keyboard.Focus(ScriptPathCombo);
                        ScriptPathCombo.Text = selectedPath;
                    }
                }
            }
            finally
            {
                fbd.Dispose();
            }
        }

        /// <summary>
        /// Folder pattern for ModelPathCombo; only focus and Text are set.
        /// </summary>
        private void BrowseModelPath(object sender, RoutedEventArgs e)
        {
            var fbd = new FolderBrowserDialog();

            try
            {
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    if (!string.IsNullOrEmpty(fbd.SelectedPath))
                    {
                        var selectedPath = fbd.SelectedPath;
                        ModelPathCombo.Focusable = true;
                        Keyboard.Focus(ModelPathCombo);
                        ModelPathCombo.Text = selectedPath;
                    }
                }
            }
            finally
            {
                fbd.Dispose();
            }
        }

        /// <summary>
        /// File pattern into ImagePathCombo. The filter does not restrict the dialog to image
        /// types, the FileName is written without an empty check, and no caret is set.
        /// </summary>
        private void BrowseImageFile(object sender, RoutedEventArgs e)
        {
            var ofd = new OpenFileDialog();

            try
            {
                ofd.Filter = "All files (*.*)|*.*";
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    var filePath = ofd.FileName;
                    ImagePathCombo.Focusable = true;
                    Keyboard.Focus(ImagePathCombo);
                    ImagePathCombo.Text = filePath;
                }
            }
            finally
            {
                ofd.Dispose();
            }
        }

        /// <summary>
        /// Folder pattern for LibraryPathCombo; only focus and Text are set.
        /// </summary>
        private void BrowseLibraryPath(object sender, RoutedEventArgs e)
        {
            var fbd = new FolderBrowserDialog();

            try
            {
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    if (!string.IsNullOrEmpty(fbd.SelectedPath))
                    {
                        var selectedPath = fbd.SelectedPath;
                        LibraryPathCombo.Focusable = true;
                        Keyboard.Focus(LibraryPathCombo);
                        LibraryPathCombo.Text = selectedPath;
                    }
                }
            }
            finally
            {
                fbd.Dispose();
            }
        }

        /// <summary>
        /// Folder pattern for DllPathCombo; only focus and Text are set.
        /// </summary>
        private void BrowseDllPath(object sender, RoutedEventArgs e)
        {
            var fbd = new FolderBrowserDialog();

            try
            {
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    if (!string.IsNullOrEmpty(fbd.SelectedPath))
                    {
                        var selectedPath = fbd.SelectedPath;
                        DllPathCombo.Focusable = true;
                        Keyboard.Focus(DllPathCombo);
                        DllPathCombo.Text = selectedPath;
                    }
                }
            }
            finally
            {
                fbd.Dispose();
            }
        }

        /// <summary>
        /// Folder pattern for ExtraPathCombo; only focus and Text are set.
        /// </summary>
        private void BrowseExtraPath(object sender, RoutedEventArgs e)
        {
            var fbd = new FolderBrowserDialog();

            try
            {
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    if (!string.IsNullOrEmpty(fbd.SelectedPath))
                    {
                        var selectedPath = fbd.SelectedPath;
                        ExtraPathCombo.Focusable = true;
                        Keyboard.Focus(ExtraPathCombo);
                        ExtraPathCombo.Text = selectedPath;
                    }
                }
            }
            finally
            {
                fbd.Dispose();
            }
        }

        /// <summary>
        /// File pattern into ProfilePathCombo. Any file type is accepted and the full FileName is
        /// stored as returned.
        /// </summary>
        private void BrowseProfileFile(object sender, RoutedEventArgs e)
        {
            var ofd = new OpenFileDialog();

            try
            {
                ofd.Filter = "All files (*.*)|*.*";
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    var filePath = ofd.FileName;
                    ProfilePathCombo.Focusable = true;
                    Keyboard.Focus(ProfilePathCombo);
                    ProfilePathCombo.Text = filePath;
                }
            }
            finally
            {
                ofd.Dispose();
            }
        }

        /// <summary>
        /// Folder pattern for ThemePathCombo; only focus and Text are set.
        /// </summary>
        private void BrowseThemePath(object sender, RoutedEventArgs e)
        {
            var fbd = new FolderBrowserDialog();

            try
            {
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    if (!string.IsNullOrEmpty(fbd.SelectedPath))
                    {
                        var selectedPath = fbd.SelectedPath;
                        ThemePathCombo.Focusable = true;
                        Keyboard.Focus(ThemePathCombo);
                        ThemePathCombo.Text = selectedPath;
                    }
                }
            }
            finally
            {
                fbd.Dispose();
            }
        }

        /// <summary>
        /// Folder pattern for SamplePathCombo; only focus and Text are set.
        /// </summary>
        private void BrowseSamplePath(object sender, RoutedEventArgs e)
        {
            var fbd = new FolderBrowserDialog();

            try
            {
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    if (!string.IsNullOrEmpty(fbd.SelectedPath))
                    {
                        var selectedPath = fbd.SelectedPath;
                        SamplePathCombo.Focusable = true;
                        Keyboard.Focus(SamplePathCombo);
                        SamplePathCombo.Text = selectedPath;
                    }
                }
            }
            finally
            {
                fbd.Dispose();
            }
        }

        /// <summary>
        /// Folder pattern for TestPathCombo; only focus and Text are set.
        /// </summary>
        private void BrowseTestPath(object sender, RoutedEventArgs e)
        {
            var fbd = new FolderBrowserDialog();

            try
            {
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    if (!string.IsNullOrEmpty(fbd.SelectedPath))
                    {
                        var selectedPath = fbd.SelectedPath;
                        TestPathCombo.Focusable = true;
                        Keyboard.Focus(TestPathCombo);
                        TestPathCombo.Text = selectedPath;
                    }
                }
            }
            finally
            {
                fbd.Dispose();
            }
        }

        /// <summary>
        /// Folder pattern for BuildPathCombo; only focus and Text are set.
        /// </summary>
        private void BrowseBuildPath(object sender, RoutedEventArgs e)
        {
            var fbd = new FolderBrowserDialog();

            try
            {
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    if (!string.IsNullOrEmpty(fbd.SelectedPath))
                    {
                        var selectedPath = fbd.SelectedPath;
                        BuildPathCombo.Focusable = true;
                        Keyboard.Focus(BuildPathCombo);
                        BuildPathCombo.Text = selectedPath;
                    }
                }
            }
            finally
            {
                fbd.Dispose();
            }
        }

        /// <summary>
        /// Fills ProjectPathCombo from a chosen folder, usually turning it into a path to
        /// harmonyProjectWiseFile inside that folder. A path ending in "aws" is stored unchanged.
        /// Otherwise harmonyProjectWiseFile is appended, with a backslash inserted only when the
        /// path lacks one. Traces: "D:\src\aws" stays as it is; "D:\src" becomes "D:\src\" +
        /// harmonyProjectWiseFile; "E:\" becomes "E:\" + harmonyProjectWiseFile.
        /// </summary>
        private void BrowseProjectPath(object sender, RoutedEventArgs e)
        {
            var fbd = new FolderBrowserDialog();

            try
            {
                // Text shown in the dialog to tell the user which folder to pick.
                fbd.Description = "Select the folder location of your AWS source code.";
                if (fbd.ShowDialog() == DialogResult.OK)
                {
                    if (!string.IsNullOrEmpty(fbd.SelectedPath))
                    {
                        var selectedPath = fbd.SelectedPath;
                        ProjectPathCombo.Focusable = true;
                        Keyboard.Focus(ProjectPathCombo);
                        // EndsWith(string) is case-sensitive here and looks only at the tail of
                        // the whole path, so "D:\src\AWS" gets the file appended, while "D:\myaws"
                        // is kept as it is.
                        if (!selectedPath.EndsWith("aws"))
                        {
                            if (!selectedPath.EndsWith(@"\"))
                            {
                                ProjectPathCombo.Text = selectedPath + @"\" + harmonyProjectWiseFile;
                                // These early returns skip the plain assignment below; the finally
                                // still disposes the dialog.
                                return;
                            }
                            ProjectPathCombo.Text = selectedPath + harmonyProjectWiseFile;
                            return;
                        }
                        ProjectPathCombo.Text = selectedPath;
                    }
                }
            }
            finally
            {
                fbd.Dispose();
            }
        }
        #endregion
        
        /// <summary>
        /// Shows a hint in StatusText for the browse button under the pointer, chosen by the
        /// button's Name. A sender that is not a Button, or a Name not listed, leaves StatusText as
        /// it was, so text from an earlier hover stays until a reset handler runs.
        /// </summary>
        private void OnButtonMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var button = sender as System.Windows.Controls.Button;
            if (button != null)
            {
                // Matching uses the exact, case-sensitive Name string set on the control, so
                // renaming a button drops its hint with no error.
                switch (button.Name)
                {
                    case "btnBrowseTest":
                        StatusText.Text = "Specify the location of the Visual Studio solutions (*.sln) folder.";
                        break;
                    case "btnBrowseApc":
                        StatusText.Text = "Specify the location of the Crystal Reports Report Application files (*.apc).";
                        break;
                    case "btnBrowseSq":
                        StatusText.Text = "Specify the location of the SQL Server database scripts.";
                        break;
                    case "btnBrowseHrmxmlBasePath":
                        StatusText.Text = "Specify the location of the main HRMXML schema file.";
                        break;
                    case "btnBrowseHrmxmlSchemaDir":
                        StatusText.Text = "Specify the location where the HRMXML schema files are stored.";
                        break;
                    case "btnBrowseXeDirectory":
                        StatusText.Text = "Specify the location of the Inbound and Outbound XML files.";
                        break;
                    case "btnBrowseAwsDirectory":
                        StatusText.Text = "Specify the location of the AWS source code.";
                        break;
                    case "btnBrowseFsDirectory":
                        StatusText.Text = "Specify the location of the folders that are monitored by the AWS.";
                        break;
                    case "btnBrowsePwWebService":
                        StatusText.Text = "Specify the location of the Web Service software folder.";
                        break;
                    case "btnBrowsePwConfigService":
                        StatusText.Text = "Specify the location of the WCF Configuration Service software folder.";
                        break;
                }
            }
        }

        /// <summary>
        /// Calls BlankLabelText, the same call OnMouseLeaveReset makes, so entering and leaving the
        /// wired controls reset the status the same way.
        /// </summary>
        private void OnMouseEnterReset(object sender, System.Windows.Input.MouseEventArgs e)
        {
            BlankLabelText();
        }

        /// <summary>
        /// Only the label named lblBatchId sets a hint; other labels and non-Label senders change
        /// nothing.
        /// </summary>
        private void OnLabelMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            var label = sender as System.Windows.Controls.Label;
            if (label != null && label.Name == "lblBatchId")
            {
                StatusText.Text = "Enter the name of the batch file used for generating product server files.";
            }
        }

        /// <summary>
        /// Runs BlankLabelText when the pointer leaves a wired control, matching OnMouseEnterReset.
        /// </summary>
        private void OnMouseLeaveReset(object sender, System.Windows.Input.MouseEventArgs e)
        {
            BlankLabelText();
        }
    }
}
