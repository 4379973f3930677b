/*
 * Handles the panel's user actions. The grid handlers edit a StandardInfoModel row: one appends a
 * chosen application to a ';' list and one sets a target folder from a folder dialog, and both
 * then enable the apply button and mark the standard modified; a third passes the selected row to
 * SaveStandardAsync. A text-change handler rebuilds a derived path from the workspace name box,
 * numbered handlers each open the help popup with the same number, and one handler puts a fixed
 * path on the clipboard. The picker handlers open a Windows Forms file or folder dialog, then
 * either replace one text box's text or append the choice to a '|'-separated list in it, and focus
 * that box with the caret at the end. The handlers share only the panel's named controls and the
 * grid's items; the pickers touch no model and no modified flag, and each dialog is disposed
 * before its handler returns.
 */
using Harmony.Common;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;


namespace Accounts
{

    public sealed partial class ApplicationPanel : UserControl, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector
    {
        #region Event Handlers

        // Add standard applications for route
        private void OnApplicationSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A sender that is not a ComboBox, or a selected item that is not a string, falls
            // through every check and changes nothing. A cleared selection also gives a null
            // SelectedItem and falls through the same way.
            ComboBox comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                string application = comboBox.SelectedItem as string;
                if (application != null)
                {
                    // Walks up the visual tree from the combo box to the DataGridRow that hosts
                    // it, so the edit lands on the row the box sits in rather than on the grid's
                    // selected row. If no row encloses the box, GetParent returns null at the
                    // root, the loop ends with element null and the handler does nothing.
                    DependencyObject element = comboBox;
                    while (element != null && !(element is DataGridRow))
                        element = VisualTreeHelper.GetParent(element);

                    DataGridRow row = element as DataGridRow;
                    if (row != null)
                    {
                        // The row's Item is the object bound to that row. If it is not a
                        // StandardInfoModel, as on a new-item placeholder row, the cast gives null
                        // and no edit is made.
                        StandardInfoModel standard = row.Item as StandardInfoModel;
                        if (standard != null)
                        {
                            // Applications build up as a list separated by ';', the separator the
                            // run that applies the standard splits on. An empty or null value takes
                            // the choice as it is, so the list never starts with a separator.
                            // Picking "A" then "B" gives "A;B". Picking the same entry twice adds
                            // it twice.
                            if (string.IsNullOrEmpty(standard.StandardApplication))
                                standard.StandardApplication = application;
                            else
                                standard.StandardApplication += ";" + application;

                            // The apply button and the modified flag are set only after a string
                            // has actually been added to the list; the folder pick below uses the
                            // same pair of calls after its change.
                            BtnInfrastructureApply.IsEnabled = true;
                            SetStandardModified(true);
                        }
                    }
                }
            }
        }

        // Event handler for route Output Folder
        private void OnBrowseTargetClicked(object sender, RoutedEventArgs e)
        {
            // Any exception from the cast, BeginEdit, the dialog or the assignment is caught here,
            // logged with its message and shown to the user, so none of them leaves the handler.
            try
            {
                // This handler edits the grid's selected item, not the row that holds the clicked
                // button. The direct cast throws into the catch below when the selected item is
                // some other type.
                StandardInfoModel standard = (StandardInfoModel)UxDgMain.SelectedItem;
                // BeginEdit runs before the dialog opens, so the grid's current cell is already in
                // edit mode even when the user then cancels the dialog.
                UxDgMain.BeginEdit();
                // The using block disposes the Windows Forms dialog on every path, including when
                // ShowDialog throws.
                using (System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog())
                {
                    if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // Only an OK result writes SelectedPath to StandardTarget. Cancel or close
                        // leaves the target, the apply button and the modified flag as they were.
                        standard.StandardTarget = dialog.SelectedPath;
                        BtnInfrastructureApply.IsEnabled = true;
                        SetStandardModified(true);
                    }
                }
            }
            catch (Exception ex)
            {
                // Both the log entry and the message shown to the user carry the exception
                // message; the message is passed to the UI-thread helper together with
                // GlobalVariables.appName.
                SolutionTools.Log("route Output Folder Error:" + ex.Message);
                UiHelper.ShowOnUiThread(ex.Message, GlobalVariables.appName);
            }
        }

        // Save the selected standard
        private void OnShowApplicationClicked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Because of the 'as' cast, a missing selection or one that is not a model passes
                // null to SaveStandardAsync, and that method decides what happens with null.
                StandardInfoModel standard = UxDgMain.SelectedItem as StandardInfoModel;
                // The call is not awaited, so this handler returns once SaveStandardAsync hands
                // back control. Only exceptions thrown before that point reach the catch below.
                SaveStandardAsync(standard);
            }
            catch (Exception ex)
            {
                // The log keeps the exception message, while the user sees only a fixed failure
                // text.
                SolutionTools.Log("route for processing Error:" + ex.Message);
                UiHelper.ShowOnUiThread("routed for processing failed.", GlobalVariables.appName);
            }
        }

        // Recalculate Job Destination when JobName text changed
        private void OnPathTextChanged(object sender, TextChangedEventArgs e)
        {
            // The whole text is rebuilt on each change and always reads UstnWorkspaceNameBox,
            // whichever control raised the event, so a hand edit in ImagePathCombo is replaced at
            // the next change. The result is a fixed prefix, then the current name, then
            // "\02_Construction_Documents", all inside parentheses. A name of X ends the text with
            // "\X\02_Construction_Documents)". An empty name puts two backslashes side by side.
            ImagePathCombo.Text = "(R:\\Jobs\\PELVONO_PAN_HD\\" + UstnWorkspaceNameBox.Text + "\\02_Construction_Documents)";
        }

        // event handler for help words
        private void OpenPopup01(object sender, RoutedEventArgs e)
        {
            // Each OpenPopupNN handler only opens the help popup with the same number. None of
            // them closes a popup, and setting IsOpen to true on a popup that is already open
            // changes nothing.
            HelpPopup01.IsOpen = true;
        }

        /// <summary>
        /// Numbers match one to one: OpenPopup02 opens HelpPopup02, and so on through 72. A new
        /// help entry therefore needs both a popup with the next number and a handler here.
        /// </summary>
        private void OpenPopup02(object sender, RoutedEventArgs e)
        {
            HelpPopup02.IsOpen = true;
        }

        private void OpenPopup03(object sender, RoutedEventArgs e)
        {
            HelpPopup03.IsOpen = true;
        }

        private void OpenPopup04(object sender, RoutedEventArgs e)
        {
            HelpPopup04.IsOpen = true;
        }

        private void OpenPopup05(object sender, RoutedEventArgs e)
        {
            HelpPopup05.IsOpen = true;
        }

        private void OpenPopup06(object sender, RoutedEventArgs e)
        {
            HelpPopup06.IsOpen = true;
        }

        private void OpenPopup07(object sender, RoutedEventArgs e)
        {
            HelpPopup07.IsOpen = true;
        }

        private void OpenPopup08(object sender, RoutedEventArgs e)
        {
            HelpPopup08.IsOpen = true;
        }

        private void OpenPopup09(object sender, RoutedEventArgs e)
        {
            HelpPopup09.IsOpen = true;
        }

        private void OpenPopup10(object sender, RoutedEventArgs e)
        {
            HelpPopup10.IsOpen = true;
        }

        private void OpenPopup11(object sender, RoutedEventArgs e)
        {
            HelpPopup11.IsOpen = true;
        }

        private void OpenPopup12(object sender, RoutedEventArgs e)
        {
            HelpPopup12.IsOpen = true;
        }

        private void OpenPopup13(object sender, RoutedEventArgs e)
        {
            HelpPopup13.IsOpen = true;
        }

        private void OpenPopup14(object sender, RoutedEventArgs e)
        {
            HelpPopup14.IsOpen = true;
        }

        private void OpenPopup15(object sender, RoutedEventArgs e)
        {
            HelpPopup15.IsOpen = true;
        }

        private void OpenPopup16(object sender, RoutedEventArgs e)
        {
            HelpPopup16.IsOpen = true;
        }

        private void OpenPopup17(object sender, RoutedEventArgs e)
        {
            HelpPopup17.IsOpen = true;
        }

        private void OpenPopup18(object sender, RoutedEventArgs e)
        {
            HelpPopup18.IsOpen = true;
        }

        private void OpenPopup19(object sender, RoutedEventArgs e)
        {
            HelpPopup19.IsOpen = true;
        }

        private void OpenPopup20(object sender, RoutedEventArgs e)
        {
            HelpPopup20.IsOpen = true;
        }

        /// <summary>
        /// Like the others, this handler ignores its sender and event data; which popup opens
        /// depends only on the method's number.
        /// </summary>
        private void OpenPopup21(object sender, RoutedEventArgs e)
        {
            HelpPopup21.IsOpen = true;
        }

        private void OpenPopup22(object sender, RoutedEventArgs e)
        {
            HelpPopup22.IsOpen = true;
        }

        private void OpenPopup23(object sender, RoutedEventArgs e)
        {
            HelpPopup23.IsOpen = true;
        }

        private void OpenPopup24(object sender, RoutedEventArgs e)
        {
            HelpPopup24.IsOpen = true;
        }

        private void OpenPopup25(object sender, RoutedEventArgs e)
        {
            HelpPopup25.IsOpen = true;
        }

        private void OpenPopup26(object sender, RoutedEventArgs e)
        {
            HelpPopup26.IsOpen = true;
        }

        private void OpenPopup27(object sender, RoutedEventArgs e)
        {
            HelpPopup27.IsOpen = true;
        }

        private void OpenPopup28(object sender, RoutedEventArgs e)
        {
            HelpPopup28.IsOpen = true;
        }

        private void OpenPopup29(object sender, RoutedEventArgs e)
        {
            HelpPopup29.IsOpen = true;
        }

        private void OpenPopup30(object sender, RoutedEventArgs e)
        {
            HelpPopup30.IsOpen = true;
        }

        private void OpenPopup31(object sender, RoutedEventArgs e)
        {
            HelpPopup31.IsOpen = true;
        }

        private void OpenPopup32(object sender, RoutedEventArgs e)
        {
            HelpPopup32.IsOpen = true;
        }

        private void OpenPopup33(object sender, RoutedEventArgs e)
        {
            HelpPopup33.IsOpen = true;
        }

        private void OpenPopup34(object sender, RoutedEventArgs e)
        {
            HelpPopup34.IsOpen = true;
        }

        private void OpenPopup35(object sender, RoutedEventArgs e)
        {
            HelpPopup35.IsOpen = true;
        }

        private void OpenPopup36(object sender, RoutedEventArgs e)
        {
            HelpPopup36.IsOpen = true;
        }

        private void OpenPopup37(object sender, RoutedEventArgs e)
        {
            HelpPopup37.IsOpen = true;
        }

        private void OpenPopup38(object sender, RoutedEventArgs e)
        {
            HelpPopup38.IsOpen = true;
        }

        private void OpenPopup39(object sender, RoutedEventArgs e)
        {
            HelpPopup39.IsOpen = true;
        }

        private void OpenPopup40(object sender, RoutedEventArgs e)
        {
            HelpPopup40.IsOpen = true;
        }

        private void OpenPopup41(object sender, RoutedEventArgs e)
        {
            HelpPopup41.IsOpen = true;
        }

        private void OpenPopup42(object sender, RoutedEventArgs e)
        {
            HelpPopup42.IsOpen = true;
        }

        private void OpenPopup43(object sender, RoutedEventArgs e)
        {
            HelpPopup43.IsOpen = true;
        }

        private void OpenPopup44(object sender, RoutedEventArgs e)
        {
            HelpPopup44.IsOpen = true;
        }

        private void OpenPopup45(object sender, RoutedEventArgs e)
        {
            HelpPopup45.IsOpen = true;
        }

        private void OpenPopup46(object sender, RoutedEventArgs e)
        {
            HelpPopup46.IsOpen = true;
        }

        private void OpenPopup47(object sender, RoutedEventArgs e)
        {
            HelpPopup47.IsOpen = true;
        }
        private void OpenPopup48(object sender, RoutedEventArgs e)
        {
            HelpPopup48.IsOpen = true;
        }
        private void OpenPopup49(object sender, RoutedEventArgs e)
        {
            HelpPopup49.IsOpen = true;
        }
        private void OpenPopup50(object sender, RoutedEventArgs e)
        {
            HelpPopup50.IsOpen = true;
        }
        private void OpenPopup51(object sender, RoutedEventArgs e)
        {
            HelpPopup51.IsOpen = true;
        }
        private void OpenPopup52(object sender, RoutedEventArgs e)
        {
            HelpPopup52.IsOpen = true;
        }
        private void OpenPopup53(object sender, RoutedEventArgs e)
        {
            HelpPopup53.IsOpen = true;
        }
        private void OpenPopup54(object sender, RoutedEventArgs e)
        {
            HelpPopup54.IsOpen = true;
        }
        private void OpenPopup55(object sender, RoutedEventArgs e)
        {
            HelpPopup55.IsOpen = true;
        }
        private void OpenPopup56(object sender, RoutedEventArgs e)
        {
            HelpPopup56.IsOpen = true;
        }
        private void OpenPopup57(object sender, RoutedEventArgs e)
        {
            HelpPopup57.IsOpen = true;
        }
        /// <summary>
        /// Replaces whatever the clipboard holds with one fixed executable path. It reads no
        /// control and is not tied to any numbered popup or to the grid.
        /// </summary>
        private void CopyToClipboard(object sender, RoutedEventArgs e)
        {
            Clipboard.SetText(@"C:\Program Files\Harmony\Harmony Exchange\OpenTextToolkit\OpenTextToolkit.exe");
        }
        /// <summary>
        /// Numbering picks up again at 58 after the clipboard handler, and handlers 58 to 72 follow
        /// the same one-line pattern.
        /// </summary>
        private void OpenPopup58(object sender, RoutedEventArgs e)
        {
            HelpPopup58.IsOpen = true;
        }
        private void OpenPopup59(object sender, RoutedEventArgs e)
        {
            HelpPopup59.IsOpen = true;
        }
        private void OpenPopup60(object sender, RoutedEventArgs e)
        {
            HelpPopup60.IsOpen = true;
        }
        private void OpenPopup61(object sender, RoutedEventArgs e)
        {
            HelpPopup61.IsOpen = true;
        }
        private void OpenPopup62(object sender, RoutedEventArgs e)
        {
            HelpPopup62.IsOpen = true;
        }
        private void OpenPopup63(object sender, RoutedEventArgs e)
        {
            HelpPopup63.IsOpen = true;
        }
        private void OpenPopup64(object sender, RoutedEventArgs e)
        {
            HelpPopup64.IsOpen = true;
        }
        private void OpenPopup65(object sender, RoutedEventArgs e)
        {
            HelpPopup65.IsOpen = true;
        }
        private void OpenPopup66(object sender, RoutedEventArgs e)
        {
            HelpPopup66.IsOpen = true;
        }
        private void OpenPopup67(object sender, RoutedEventArgs e)
        {
            HelpPopup67.IsOpen = true;
        }
        private void OpenPopup68(object sender, RoutedEventArgs e)
        {
            HelpPopup68.IsOpen = true;
        }
        private void OpenPopup69(object sender, RoutedEventArgs e)
        {
            HelpPopup69.IsOpen = true;
        }
        private void OpenPopup70(object sender, RoutedEventArgs e)
        {
            HelpPopup70.IsOpen = true;
        }
        private void OpenPopup71(object sender, RoutedEventArgs e)
        {
            HelpPopup71.IsOpen = true;
        }
        private void OpenPopup72(object sender, RoutedEventArgs e)
        {
            HelpPopup72.IsOpen = true;
        }
        #endregion Event Handlers



        /// <summary>
        /// Lets the user pick one file and writes its full path into AcadMainCuiBox, replacing any
        /// earlier text. The six file pickers differ only in their filter id and target box: 01,
        /// 02, 05 and 06 share one id, while 03 and 04 share another.
        /// </summary>
        private void PickFile01(object sender, RoutedEventArgs e)
        {
            // The dialog is created before the try and disposed in the finally, which works like a
            // using block: it is released whether the pick succeeds, is cancelled or throws.
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            try
            {
                // The customization file filter, the one the other version's pickers use.
                dialog.Filter = StringLookup.Get(1220820354);
                // Only OK writes to the box; cancel leaves its text untouched. Unlike the folder
                // pickers, there is no empty-path check here, because the file dialog reports OK
                // only with a file chosen.
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string fileName = dialog.FileName;
                    // Keyboard.Focus succeeds only on a focusable element, so Focusable is turned
                    // on first, and it stays on afterwards. The text is set after focusing, and
                    // the caret is then placed after the last character, so further typing
                    // continues at the end of the chosen path.
                    AcadMainCuiBox.Focusable = true;
                    Keyboard.Focus(AcadMainCuiBox);
                    AcadMainCuiBox.Text = fileName;
                    AcadMainCuiBox.CaretIndex = AcadMainCuiBox.Text.Length;
                }
            }
            finally
            {
                // Dispose in the finally also runs when ShowDialog or a text assignment throws.
                // There is no catch here, unlike the grid handlers above, so such an exception
                // still leaves the method.
                dialog.Dispose();
            }
        }

        /// <summary>
        /// Same as PickFile01 with the same filter id, but the chosen path goes into
        /// AcadEnterpriseCuiBox.
        /// </summary>
        private void PickFile02(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            try
            {
                // The filter string is looked up by id on every call rather than stored, so each
                // picker asks StringLookup again when it runs.
                dialog.Filter = StringLookup.Get(1220820354);
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string fileName = dialog.FileName;
                    AcadEnterpriseCuiBox.Focusable = true;
                    Keyboard.Focus(AcadEnterpriseCuiBox);
                    AcadEnterpriseCuiBox.Text = fileName;
                    AcadEnterpriseCuiBox.CaretIndex = AcadEnterpriseCuiBox.Text.Length;
                }
            }
            finally
            {
                dialog.Dispose();
            }
        }

        /// <summary>
        /// Adds the chosen folder to the '|'-separated list in AcadSupportPathBox. The appending
        /// pickers all share the same rules and differ only in the box they read and write.
        /// </summary>
        private void PickFolderAppend01(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            try
            {
                // The box is touched only when the result is OK and SelectedPath is non-empty. If
                // either fails, the box keeps its text and focus does not move.
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(dialog.SelectedPath))
                {
                    string selectedPath = dialog.SelectedPath;
                    string newValue = string.Empty;
                    // An empty box takes the path as its whole value, so the list never starts
                    // with an added '|'. Text ending in '|' gets the path directly: "C:\a|" plus
                    // "C:\b" gives "C:\a|C:\b". Otherwise a separator is put in between: "C:\a"
                    // gives the same "C:\a|C:\b". Duplicates are not checked, so picking "C:\a"
                    // again gives "C:\a|C:\a".
                    if (string.IsNullOrEmpty(AcadSupportPathBox.Text))
                    {
                        newValue = selectedPath;
                    }
                    else
                    {
                        if (AcadSupportPathBox.Text.EndsWith("|"))
                        {
                            newValue = AcadSupportPathBox.Text + selectedPath;
                        }
                        else
                        {
                            newValue = AcadSupportPathBox.Text + "|" + selectedPath;
                        }
                    }
                    // Trim removes only space characters, and only at the two ends of the joined
                    // string; tabs and spaces around an inner '|' stay. A box holding "C:\a| "
                    // does not end with '|', so it gets another separator before the trim: "C:\a|
                    // |C:\b".
                    newValue = newValue.Trim(new char[] { ' ' });
                    AcadSupportPathBox.Focusable = true;
                    Keyboard.Focus(AcadSupportPathBox);
                    // The box is set from newValue, not appended to, so text the user typed in the
                    // box before the pick is kept in front of the new entry.
                    AcadSupportPathBox.Text = newValue;
                    AcadSupportPathBox.CaretIndex = AcadSupportPathBox.Text.Length;
                }
            }
            finally
            {
                dialog.Dispose();
            }
        }

        /// <summary>
        /// Overwrites AcadTrustedPathBox with the single chosen folder and drops its earlier text.
        /// This is the replace counterpart of the appending pickers and has no separator handling.
        /// </summary>
        private void PickFolderReplace01(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            try
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(dialog.SelectedPath))
                {
                    // Unlike the appending pickers, SelectedPath is written as returned, with no
                    // trim.
                    string selectedPath = dialog.SelectedPath;
                    AcadTrustedPathBox.Focusable = true;
                    Keyboard.Focus(AcadTrustedPathBox);
                    AcadTrustedPathBox.Text = selectedPath;
                    AcadTrustedPathBox.CaretIndex = AcadTrustedPathBox.Text.Length;
                }
            }
            finally
            {
                dialog.Dispose();
            }
        }

        /// <summary>
        /// Applies the PickFolderAppend01 list rules to AcadToolPalettesPathBox. The box text is
        /// read at the moment of the pick.
        /// </summary>
        private void PickFolderAppend02(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            try
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(dialog.SelectedPath))
                {
                    string selectedPath = dialog.SelectedPath;
                    string newValue = string.Empty;
                    if (string.IsNullOrEmpty(AcadToolPalettesPathBox.Text))
                    {
                        newValue = selectedPath;
                    }
                    else
                    {
                        if (AcadToolPalettesPathBox.Text.EndsWith("|"))
                        {
                            newValue = AcadToolPalettesPathBox.Text + selectedPath;
                        }
                        else
                        {
                            newValue = AcadToolPalettesPathBox.Text + "|" + selectedPath;
                        }
                    }
                    // The trim runs after joining, so a leading space in the old text goes as
                    // well: " C:\a" plus "C:\b" becomes " C:\a|C:\b" and then "C:\a|C:\b".
                    newValue = newValue.Trim(new char[] { ' ' });
                    AcadToolPalettesPathBox.Focusable = true;
                    Keyboard.Focus(AcadToolPalettesPathBox);
                    AcadToolPalettesPathBox.Text = newValue;
                    AcadToolPalettesPathBox.CaretIndex = AcadToolPalettesPathBox.Text.Length;
                }
            }
            finally
            {
                dialog.Dispose();
            }
        }

        /// <summary>
        /// Overwrites AcadPlotSpoolerPathBox with the chosen folder; one pick always leaves exactly
        /// one path in the box.
        /// </summary>
        private void PickFolderReplace02(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            try
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(dialog.SelectedPath))
                {
                    string selectedPath = dialog.SelectedPath;
                    AcadPlotSpoolerPathBox.Focusable = true;
                    Keyboard.Focus(AcadPlotSpoolerPathBox);
                    AcadPlotSpoolerPathBox.Text = selectedPath;
                    AcadPlotSpoolerPathBox.CaretIndex = AcadPlotSpoolerPathBox.Text.Length;
                }
            }
            finally
            {
                dialog.Dispose();
            }
        }

        /// <summary>
        /// Applies the same append rules to AcadPrinterConfigBox.
        /// </summary>
        private void PickFolderAppend03(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            try
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(dialog.SelectedPath))
                {
                    string selectedPath = dialog.SelectedPath;
                    string newValue = string.Empty;
                    if (string.IsNullOrEmpty(AcadPrinterConfigBox.Text))
                    {
                        newValue = selectedPath;
                    }
                    else
                    {
                        // Only the last character is checked. A box holding just "|" is not empty
                        // and ends with '|', so the result is "|C:\b", and a list can begin with a
                        // separator the user typed.
                        if (AcadPrinterConfigBox.Text.EndsWith("|"))
                        {
                            newValue = AcadPrinterConfigBox.Text + selectedPath;
                        }
                        else
                        {
                            newValue = AcadPrinterConfigBox.Text + "|" + selectedPath;
                        }
                    }
                    newValue = newValue.Trim(new char[] { ' ' });
                    AcadPrinterConfigBox.Focusable = true;
                    Keyboard.Focus(AcadPrinterConfigBox);
                    AcadPrinterConfigBox.Text = newValue;
                    AcadPrinterConfigBox.CaretIndex = AcadPrinterConfigBox.Text.Length;
                }
            }
            finally
            {
                dialog.Dispose();
            }
        }

        /// <summary>
        /// Applies the same append rules to AcadPrinterDescriptionBox.
        /// </summary>
        private void PickFolderAppend04(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            try
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(dialog.SelectedPath))
                {
                    string selectedPath = dialog.SelectedPath;
                    string newValue = string.Empty;
                    if (string.IsNullOrEmpty(AcadPrinterDescriptionBox.Text))
                    {
                        newValue = selectedPath;
                    }
                    else
                    {
                        // Text ending in "||" keeps both separators, because the path is added
                        // directly after them: "C:\a||" gives "C:\a||C:\b".
                        if (AcadPrinterDescriptionBox.Text.EndsWith("|"))
                        {
                            newValue = AcadPrinterDescriptionBox.Text + selectedPath;
                        }
                        else
                        {
                            newValue = AcadPrinterDescriptionBox.Text + "|" + selectedPath;
                        }
                    }
                    newValue = newValue.Trim(new char[] { ' ' });
                    AcadPrinterDescriptionBox.Focusable = true;
                    Keyboard.Focus(AcadPrinterDescriptionBox);
                    AcadPrinterDescriptionBox.Text = newValue;
                    AcadPrinterDescriptionBox.CaretIndex = AcadPrinterDescriptionBox.Text.Length;
                }
            }
            finally
            {
                dialog.Dispose();
            }
        }

        /// <summary>
        /// Applies the same append rules to AcadPlotStyleLocationBox.
        /// </summary>
        private void PickFolderAppend05(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            try
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(dialog.SelectedPath))
                {
                    string selectedPath = dialog.SelectedPath;
                    string newValue = string.Empty;
                    if (string.IsNullOrEmpty(AcadPlotStyleLocationBox.Text))
                    {
                        newValue = selectedPath;
                    }
                    else
                    {
                        if (AcadPlotStyleLocationBox.Text.EndsWith("|"))
                        {
                            newValue = AcadPlotStyleLocationBox.Text + selectedPath;
                        }
                        else
                        {
                            newValue = AcadPlotStyleLocationBox.Text + "|" + selectedPath;
                        }
                    }
                    newValue = newValue.Trim(new char[] { ' ' });
                    // Focusable is never set back, so after any picker has run its box stays
                    // reachable by keyboard and focus.
                    AcadPlotStyleLocationBox.Focusable = true;
                    Keyboard.Focus(AcadPlotStyleLocationBox);
                    AcadPlotStyleLocationBox.Text = newValue;
                    AcadPlotStyleLocationBox.CaretIndex = AcadPlotStyleLocationBox.Text.Length;
                }
            }
            finally
            {
                dialog.Dispose();
            }
        }

        /// <summary>
        /// Overwrites AcadTemplatesLocationBox with the chosen folder.
        /// </summary>
        private void PickFolderReplace03(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            try
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(dialog.SelectedPath))
                {
                    string selectedPath = dialog.SelectedPath;
                    AcadTemplatesLocationBox.Focusable = true;
                    Keyboard.Focus(AcadTemplatesLocationBox);
                    AcadTemplatesLocationBox.Text = selectedPath;
                    AcadTemplatesLocationBox.CaretIndex = AcadTemplatesLocationBox.Text.Length;
                }
            }
            finally
            {
                dialog.Dispose();
            }
        }

        /// <summary>
        /// Overwrites AcadSheetSetTemplatesBox with the chosen folder.
        /// </summary>
        private void PickFolderReplace04(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            try
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(dialog.SelectedPath))
                {
                    string selectedPath = dialog.SelectedPath;
                    AcadSheetSetTemplatesBox.Focusable = true;
                    Keyboard.Focus(AcadSheetSetTemplatesBox);
                    AcadSheetSetTemplatesBox.Text = selectedPath;
                    AcadSheetSetTemplatesBox.CaretIndex = AcadSheetSetTemplatesBox.Text.Length;
                }
            }
            finally
            {
                dialog.Dispose();
            }
        }

        /// <summary>
        /// Writes the chosen file into AcadQnewTemplateBox and replaces its text. It uses the
        /// second filter id, which only this picker and PickFile04 use.
        /// </summary>
        private void PickFile03(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            try
            {
                // The filter comes from StringLookup by id, like the other pickers; only the id
                // differs from the one the four other file pickers use.
                dialog.Filter = StringLookup.Get(1220820459);
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string fileName = dialog.FileName;
                    AcadQnewTemplateBox.Focusable = true;
                    Keyboard.Focus(AcadQnewTemplateBox);
                    AcadQnewTemplateBox.Text = fileName;
                    AcadQnewTemplateBox.CaretIndex = AcadQnewTemplateBox.Text.Length;
                }
            }
            finally
            {
                dialog.Dispose();
            }
        }

        /// <summary>
        /// Same as PickFile03 with the same filter id, but the chosen path goes into
        /// AcadSheetTemplateBox.
        /// </summary>
        private void PickFile04(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            try
            {
                dialog.Filter = StringLookup.Get(1220820459);
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string fileName = dialog.FileName;
                    AcadSheetTemplateBox.Focusable = true;
                    Keyboard.Focus(AcadSheetTemplateBox);
                    AcadSheetTemplateBox.Text = fileName;
                    AcadSheetTemplateBox.CaretIndex = AcadSheetTemplateBox.Text.Length;
                }
            }
            finally
            {
                dialog.Dispose();
            }
        }

        /// <summary>
        /// Overwrites AcadLogFileLocationBox with the chosen folder.
        /// </summary>
        private void PickFolderReplace05(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            try
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(dialog.SelectedPath))
                {
                    string selectedPath = dialog.SelectedPath;
                    AcadLogFileLocationBox.Focusable = true;
                    Keyboard.Focus(AcadLogFileLocationBox);
                    AcadLogFileLocationBox.Text = selectedPath;
                    AcadLogFileLocationBox.CaretIndex = AcadLogFileLocationBox.Text.Length;
                }
            }
            finally
            {
                dialog.Dispose();
            }
        }

        /// <summary>
        /// Overwrites AcadTempFileLocationBox with the chosen folder.
        /// </summary>
        private void PickFolderReplace06(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            try
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(dialog.SelectedPath))
                {
                    string selectedPath = dialog.SelectedPath;
                    AcadTempFileLocationBox.Focusable = true;
                    Keyboard.Focus(AcadTempFileLocationBox);
                    AcadTempFileLocationBox.Text = selectedPath;
                    AcadTempFileLocationBox.CaretIndex = AcadTempFileLocationBox.Text.Length;
                }
            }
            finally
            {
                dialog.Dispose();
            }
        }

        /// <summary>
        /// Overwrites AcadTempXrefLocationBox with the chosen folder.
        /// </summary>
        private void PickFolderReplace07(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            try
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(dialog.SelectedPath))
                {
                    string selectedPath = dialog.SelectedPath;
                    AcadTempXrefLocationBox.Focusable = true;
                    Keyboard.Focus(AcadTempXrefLocationBox);
                    AcadTempXrefLocationBox.Text = selectedPath;
                    AcadTempXrefLocationBox.CaretIndex = AcadTempXrefLocationBox.Text.Length;
                }
            }
            finally
            {
                dialog.Dispose();
            }
        }

        /// <summary>
        /// Overwrites AcadAutoSaveLocationBox with the chosen folder. It is the last Acad-prefixed
        /// picker; the Second-prefixed pickers after it repeat part of the same set of boxes with
        /// the same rules.
        /// </summary>
        private void PickFolderReplace08(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            try
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(dialog.SelectedPath))
                {
                    string selectedPath = dialog.SelectedPath;
                    AcadAutoSaveLocationBox.Focusable = true;
                    Keyboard.Focus(AcadAutoSaveLocationBox);
                    AcadAutoSaveLocationBox.Text = selectedPath;
                    AcadAutoSaveLocationBox.CaretIndex = AcadAutoSaveLocationBox.Text.Length;
                }
            }
            finally
            {
                dialog.Dispose();
            }
        }

        /// <summary>
        /// Same as PickFile01, including the filter id, but the chosen path goes into
        /// SecondMainCuiBox.
        /// </summary>
        private void PickFile05(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            try
            {
                dialog.Filter = StringLookup.Get(1220820354);
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string fileName = dialog.FileName;
                    SecondMainCuiBox.Focusable = true;
                    Keyboard.Focus(SecondMainCuiBox);
                    SecondMainCuiBox.Text = fileName;
                    SecondMainCuiBox.CaretIndex = SecondMainCuiBox.Text.Length;
                }
            }
            finally
            {
                dialog.Dispose();
            }
        }

        /// <summary>
        /// Same as PickFile02, including the filter id, but the chosen path goes into
        /// SecondEnterpriseCuiBox.
        /// </summary>
        private void PickFile06(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            try
            {
                dialog.Filter = StringLookup.Get(1220820354);
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string fileName = dialog.FileName;
                    SecondEnterpriseCuiBox.Focusable = true;
                    Keyboard.Focus(SecondEnterpriseCuiBox);
                    SecondEnterpriseCuiBox.Text = fileName;
                    SecondEnterpriseCuiBox.CaretIndex = SecondEnterpriseCuiBox.Text.Length;
                }
            }
            finally
            {
                dialog.Dispose();
            }
        }

        /// <summary>
        /// Applies the PickFolderAppend01 list rules to SecondSupportPathBox; the Acad and Second
        /// lists are kept in separate boxes and never read from each other.
        /// </summary>
        private void PickFolderAppend06(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            try
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(dialog.SelectedPath))
                {
                    string selectedPath = dialog.SelectedPath;
                    string newValue = string.Empty;
                    if (string.IsNullOrEmpty(SecondSupportPathBox.Text))
                    {
                        newValue = selectedPath;
                    }
                    else
                    {
                        if (SecondSupportPathBox.Text.EndsWith("|"))
                        {
                            newValue = SecondSupportPathBox.Text + selectedPath;
                        }
                        else
                        {
                            newValue = SecondSupportPathBox.Text + "|" + selectedPath;
                        }
                    }
                    newValue = newValue.Trim(new char[] { ' ' });
                    SecondSupportPathBox.Focusable = true;
                    Keyboard.Focus(SecondSupportPathBox);
                    SecondSupportPathBox.Text = newValue;
                    SecondSupportPathBox.CaretIndex = SecondSupportPathBox.Text.Length;
                }
            }
            finally
            {
                dialog.Dispose();
            }
        }

        /// <summary>
        /// Overwrites SecondTrustedPathBox with the chosen folder, as PickFolderReplace01 does for
        /// AcadTrustedPathBox.
        /// </summary>
        private void PickFolderReplace09(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            try
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(dialog.SelectedPath))
                {
                    string selectedPath = dialog.SelectedPath;
                    SecondTrustedPathBox.Focusable = true;
                    Keyboard.Focus(SecondTrustedPathBox);
                    SecondTrustedPathBox.Text = selectedPath;
                    SecondTrustedPathBox.CaretIndex = SecondTrustedPathBox.Text.Length;
                }
            }
            finally
            {
                dialog.Dispose();
            }
        }

        /// <summary>
        /// Applies the same append rules to SecondToolPalettesPathBox.
        /// </summary>
        private void PickFolderAppend07(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            try
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(dialog.SelectedPath))
                {
                    string selectedPath = dialog.SelectedPath;
                    string newValue = string.Empty;
                    if (string.IsNullOrEmpty(SecondToolPalettesPathBox.Text))
                    {
                        newValue = selectedPath;
                    }
                    else
                    {
                        if (SecondToolPalettesPathBox.Text.EndsWith("|"))
                        {
                            newValue = SecondToolPalettesPathBox.Text + selectedPath;
                        }
                        else
                        {
                            newValue = SecondToolPalettesPathBox.Text + "|" + selectedPath;
                        }
                    }
                    newValue = newValue.Trim(new char[] { ' ' });
                    SecondToolPalettesPathBox.Focusable = true;
                    Keyboard.Focus(SecondToolPalettesPathBox);
                    SecondToolPalettesPathBox.Text = newValue;
                    SecondToolPalettesPathBox.CaretIndex = SecondToolPalettesPathBox.Text.Length;
                }
            }
            finally
            {
                dialog.Dispose();
            }
        }

        /// <summary>
        /// Overwrites SecondPlotSpoolerPathBox with the chosen folder.
        /// </summary>
        private void PickFolderReplace10(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            try
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(dialog.SelectedPath))
                {
                    string selectedPath = dialog.SelectedPath;
                    SecondPlotSpoolerPathBox.Focusable = true;
                    Keyboard.Focus(SecondPlotSpoolerPathBox);
                    SecondPlotSpoolerPathBox.Text = selectedPath;
                    SecondPlotSpoolerPathBox.CaretIndex = SecondPlotSpoolerPathBox.Text.Length;
                }
            }
            finally
            {
                dialog.Dispose();
            }
        }

        /// <summary>
        /// Applies the same append rules to SecondPrinterConfigBox.
        /// </summary>
        private void PickFolderAppend08(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            try
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(dialog.SelectedPath))
                {
                    string selectedPath = dialog.SelectedPath;
                    string newValue = string.Empty;
                    if (string.IsNullOrEmpty(SecondPrinterConfigBox.Text))
                    {
                        newValue = selectedPath;
                    }
                    else
                    {
                        if (SecondPrinterConfigBox.Text.EndsWith("|"))
                        {
                            newValue = SecondPrinterConfigBox.Text + selectedPath;
                        }
                        else
                        {
                            newValue = SecondPrinterConfigBox.Text + "|" + selectedPath;
                        }
                    }
                    newValue = newValue.Trim(new char[] { ' ' });
                    SecondPrinterConfigBox.Focusable = true;
                    Keyboard.Focus(SecondPrinterConfigBox);
                    SecondPrinterConfigBox.Text = newValue;
                    SecondPrinterConfigBox.CaretIndex = SecondPrinterConfigBox.Text.Length;
                }
            }
            finally
            {
                dialog.Dispose();
            }
        }
        /// <summary>
        /// Applies the same append rules to SecondPrinterDescriptionBox.
        /// </summary>
        private void PickFolderAppend09(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            try
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(dialog.SelectedPath))
                {
                    string selectedPath = dialog.SelectedPath;
                    string newValue = string.Empty;
                    if (string.IsNullOrEmpty(SecondPrinterDescriptionBox.Text))
                    {
                        newValue = selectedPath;
                    }
                    else
                    {
                        if (SecondPrinterDescriptionBox.Text.EndsWith("|"))
                        {
                            newValue = SecondPrinterDescriptionBox.Text + selectedPath;
                        }
                        else
                        {
                            newValue = SecondPrinterDescriptionBox.Text + "|" + selectedPath;
                        }
                    }
                    newValue = newValue.Trim(new char[] { ' ' });
                    SecondPrinterDescriptionBox.Focusable = true;
                    Keyboard.Focus(SecondPrinterDescriptionBox);
                    SecondPrinterDescriptionBox.Text = newValue;
                    SecondPrinterDescriptionBox.CaretIndex = SecondPrinterDescriptionBox.Text.Length;
                }
            }
            finally
            {
                dialog.Dispose();
            }
        }

        /// <summary>
        /// Applies the same append rules to SecondPlotStyleLocationBox.
        /// </summary>
        private void PickFolderAppend10(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            try
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(dialog.SelectedPath))
                {
                    string selectedPath = dialog.SelectedPath;
                    string newValue = string.Empty;
                    if (string.IsNullOrEmpty(SecondPlotStyleLocationBox.Text))
                    {
                        newValue = selectedPath;
                    }
                    else
                    {
                        if (SecondPlotStyleLocationBox.Text.EndsWith("|"))
                        {
                            newValue = SecondPlotStyleLocationBox.Text + selectedPath;
                        }
                        else
                        {
                            newValue = SecondPlotStyleLocationBox.Text + "|" + selectedPath;
                        }
                    }
                    newValue = newValue.Trim(new char[] { ' ' });
                    SecondPlotStyleLocationBox.Focusable = true;
                    Keyboard.Focus(SecondPlotStyleLocationBox);
                    SecondPlotStyleLocationBox.Text = newValue;
                    SecondPlotStyleLocationBox.CaretIndex = SecondPlotStyleLocationBox.Text.Length;
                }
            }
            finally
            {
                dialog.Dispose();
            }
        }

        /// <summary>
        /// Overwrites SecondTemplatesLocationBox with the chosen folder. Like every picker here, it
        /// changes only the box text and sets no modified flag and no apply button.
        /// </summary>
        private void PickFolderReplace11(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            try
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(dialog.SelectedPath))
                {
                    string selectedPath = dialog.SelectedPath;
                    SecondTemplatesLocationBox.Focusable = true;
                    Keyboard.Focus(SecondTemplatesLocationBox);
                    SecondTemplatesLocationBox.Text = selectedPath;
                    SecondTemplatesLocationBox.CaretIndex = SecondTemplatesLocationBox.Text.Length;
                }
            }
            finally
            {
                dialog.Dispose();
            }
        }
    }
}
