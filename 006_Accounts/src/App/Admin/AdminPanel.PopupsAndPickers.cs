using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Effects;

namespace App.Admin
{
	/// <summary>
	/// Code Behind Section
	/// </summary>
	public sealed partial class AdminPanel : UserControl
	{
		/// <summary>
		/// Each OpenPopupN handler opens the help popup with the same number. The handler names and
		/// the popup names must stay paired with the markup that wires them.
		/// </summary>
		private void OpenPopup1(object sender, RoutedEventArgs e)
		{
			Popup1.IsOpen = true;
		}

		private void OpenPopup2(object sender, RoutedEventArgs e)
		{
			Popup2.IsOpen = true;
		}

		private void OpenPopup3(object sender, RoutedEventArgs e)
		{
			Popup3.IsOpen = true;
		}

		private void OpenPopup4(object sender, RoutedEventArgs e)
		{
			Popup4.IsOpen = true;
		}

		private void OpenPopup5(object sender, RoutedEventArgs e)
		{
			Popup5.IsOpen = true;
		}

		private void OpenPopup6(object sender, RoutedEventArgs e)
		{
			Popup6.IsOpen = true;
		}

		private void OpenPopup7(object sender, RoutedEventArgs e)
		{
			Popup7.IsOpen = true;
		}

		private void OpenPopup8(object sender, RoutedEventArgs e)
		{
			Popup8.IsOpen = true;
		}

		private void OpenPopup9(object sender, RoutedEventArgs e)
		{
			Popup9.IsOpen = true;
		}

		private void OpenPopup10(object sender, RoutedEventArgs e)
		{
			Popup10.IsOpen = true;
		}

		private void OpenPopup11(object sender, RoutedEventArgs e)
		{
			Popup11.IsOpen = true;
		}

		private void OpenPopup12(object sender, RoutedEventArgs e)
		{
			Popup12.IsOpen = true;
		}

		private void OpenPopup13(object sender, RoutedEventArgs e)
		{
			Popup13.IsOpen = true;
		}

		private void OpenPopup14(object sender, RoutedEventArgs e)
		{
			Popup14.IsOpen = true;
		}

		private void OpenPopup15(object sender, RoutedEventArgs e)
		{
			Popup15.IsOpen = true;
		}

		private void OpenPopup16(object sender, RoutedEventArgs e)
		{
			Popup16.IsOpen = true;
		}

		private void OpenPopup17(object sender, RoutedEventArgs e)
		{
			Popup17.IsOpen = true;
		}

		private void OpenPopup18(object sender, RoutedEventArgs e)
		{
			Popup18.IsOpen = true;
		}

		private void OpenPopup19(object sender, RoutedEventArgs e)
		{
			Popup19.IsOpen = true;
		}

		private void OpenPopup20(object sender, RoutedEventArgs e)
		{
			Popup20.IsOpen = true;
		}

		private void OpenPopup21(object sender, RoutedEventArgs e)
		{
			Popup21.IsOpen = true;
		}

		private void OpenPopup22(object sender, RoutedEventArgs e)
		{
			Popup22.IsOpen = true;
		}

		private void OpenPopup23(object sender, RoutedEventArgs e)
		{
			Popup23.IsOpen = true;
		}

		private void OpenPopup24(object sender, RoutedEventArgs e)
		{
			Popup24.IsOpen = true;
		}

		private void OpenPopup25(object sender, RoutedEventArgs e)
		{
			Popup25.IsOpen = true;
		}

		private void OpenPopup26(object sender, RoutedEventArgs e)
		{
			Popup26.IsOpen = true;
		}

		private void OpenPopup27(object sender, RoutedEventArgs e)
		{
			Popup27.IsOpen = true;
		}

		private void OpenPopup28(object sender, RoutedEventArgs e)
		{
			Popup28.IsOpen = true;
		}

		private void OpenPopup29(object sender, RoutedEventArgs e)
		{
			Popup29.IsOpen = true;
		}

		private void OpenPopup30(object sender, RoutedEventArgs e)
		{
			Popup30.IsOpen = true;
		}

		private void OpenPopup31(object sender, RoutedEventArgs e)
		{
			Popup31.IsOpen = true;
		}

		private void OpenPopup32(object sender, RoutedEventArgs e)
		{
			Popup32.IsOpen = true;
		}

		private void OpenPopup33(object sender, RoutedEventArgs e)
		{
			Popup33.IsOpen = true;
		}

		private void OpenPopup34(object sender, RoutedEventArgs e)
		{
			Popup34.IsOpen = true;
		}

		private void OpenPopup35(object sender, RoutedEventArgs e)
		{
			Popup35.IsOpen = true;
		}

		private void OpenPopup36(object sender, RoutedEventArgs e)
		{
			Popup36.IsOpen = true;
		}

		private void OpenPopup37(object sender, RoutedEventArgs e)
		{
			Popup37.IsOpen = true;
		}

		private void OpenPopup38(object sender, RoutedEventArgs e)
		{
			Popup38.IsOpen = true;
		}

		private void OpenPopup39(object sender, RoutedEventArgs e)
		{
			Popup39.IsOpen = true;
		}

		private void OpenPopup40(object sender, RoutedEventArgs e)
		{
			Popup40.IsOpen = true;
		}

		private void OpenPopup41(object sender, RoutedEventArgs e)
		{
			Popup41.IsOpen = true;
		}

		private void OpenPopup42(object sender, RoutedEventArgs e)
		{
			Popup42.IsOpen = true;
		}

		private void OpenPopup43(object sender, RoutedEventArgs e)
		{
			Popup43.IsOpen = true;
		}

		private void OpenPopup44(object sender, RoutedEventArgs e)
		{
			Popup44.IsOpen = true;
		}

		private void OpenPopup45(object sender, RoutedEventArgs e)
		{
			Popup45.IsOpen = true;
		}

		private void OpenPopup46(object sender, RoutedEventArgs e)
		{
			Popup46.IsOpen = true;
		}

		private void OpenPopup47(object sender, RoutedEventArgs e)
		{
			Popup47.IsOpen = true;
		}

		private void OpenPopup48(object sender, RoutedEventArgs e)
		{
			Popup48.IsOpen = true;
		}

		private void OpenPopup49(object sender, RoutedEventArgs e)
		{
			Popup49.IsOpen = true;
		}

		private void OpenPopup50(object sender, RoutedEventArgs e)
		{
			Popup50.IsOpen = true;
		}

		private void OpenPopup51(object sender, RoutedEventArgs e)
		{
			Popup51.IsOpen = true;
		}

		private void OpenPopup52(object sender, RoutedEventArgs e)
		{
			Popup52.IsOpen = true;
		}

		private void OpenPopup53(object sender, RoutedEventArgs e)
		{
			Popup53.IsOpen = true;
		}

		private void OpenPopup54(object sender, RoutedEventArgs e)
		{
			Popup54.IsOpen = true;
		}

		private void OpenPopup55(object sender, RoutedEventArgs e)
		{
			Popup55.IsOpen = true;
		}

		private void OpenPopup56(object sender, RoutedEventArgs e)
		{
			Popup56.IsOpen = true;
		}

		private void OpenPopup57(object sender, RoutedEventArgs e)
		{
			Popup57.IsOpen = true;
		}

		private void OpenPopup58(object sender, RoutedEventArgs e)
		{
			Popup58.IsOpen = true;
		}

		private void OpenPopup59(object sender, RoutedEventArgs e)
		{
			Popup59.IsOpen = true;
		}

		private void OpenPopup60(object sender, RoutedEventArgs e)
		{
			Popup60.IsOpen = true;
		}

		private void OpenPopup61(object sender, RoutedEventArgs e)
		{
			Popup61.IsOpen = true;
		}

		private void OpenPopup62(object sender, RoutedEventArgs e)
		{
			Popup62.IsOpen = true;
		}

		private void OpenPopup63(object sender, RoutedEventArgs e)
		{
			Popup63.IsOpen = true;
		}

		private void OpenPopup64(object sender, RoutedEventArgs e)
		{
			Popup64.IsOpen = true;
		}

		private void OpenPopup65(object sender, RoutedEventArgs e)
		{
			Popup65.IsOpen = true;
		}

		private void OpenPopup66(object sender, RoutedEventArgs e)
		{
			Popup66.IsOpen = true;
		}

		private void OpenPopup67(object sender, RoutedEventArgs e)
		{
			Popup67.IsOpen = true;
		}

		private void OpenPopup68(object sender, RoutedEventArgs e)
		{
			Popup68.IsOpen = true;
		}

		private void PickAcadMainCuiFile(object sender, RoutedEventArgs e)
		{
			// Both menu file pickers, for the main and the secondary profile, share the filter
			// with this lookup key; changing it changes all four.
			SelectFile(AcadMainCuiBox, StringLookup.Get(1220820354));
		}

		private void PickAcadEnterpriseCuiFile(object sender, RoutedEventArgs e)
		{
			SelectFile(AcadEnterpriseCuiBox, StringLookup.Get(1220820354));
		}

		/// <summary>
		/// Append pickers serve settings that hold a list of folders, and they add to the existing
		/// text. Replace pickers serve settings that hold a single folder, and they overwrite it.
		/// </summary>
		private void AppendAcadSupportPathFolder(object sender, RoutedEventArgs e)
		{
			AppendFolder(AcadSupportPathBox);
		}

		private void PickAcadTrustedPathFolder(object sender, RoutedEventArgs e)
		{
			SelectFolder(AcadTrustedPathBox);
		}

		private void AppendAcadToolPalettesPathFolder(object sender, RoutedEventArgs e)
		{
			AppendFolder(AcadToolPalettesPathBox);
		}

		private void PickAcadPlotSpoolerPathFolder(object sender, RoutedEventArgs e)
		{
			SelectFolder(AcadPlotSpoolerPathBox);
		}

		private void AppendAcadPrinterConfigFolder(object sender, RoutedEventArgs e)
		{
			AppendFolder(AcadPrinterConfigBox);
		}

		private void AppendAcadPrinterDescriptionFolder(object sender, RoutedEventArgs e)
		{
			AppendFolder(AcadPrinterDescriptionBox);
		}

		private void AppendAcadPlotStyleLocationFolder(object sender, RoutedEventArgs e)
		{
			AppendFolder(AcadPlotStyleLocationBox);
		}

		private void PickAcadTemplatesLocationFolder(object sender, RoutedEventArgs e)
		{
			SelectFolder(AcadTemplatesLocationBox);
		}

		private void PickAcadSheetSetTemplatesFolder(object sender, RoutedEventArgs e)
		{
			SelectFolder(AcadSheetSetTemplatesBox);
		}

		private void PickAcadQnewTemplateFile(object sender, RoutedEventArgs e)
		{
			// The template file pickers share this one filter, for both profiles.
			SelectFile(AcadQnewTemplateBox, StringLookup.Get(1220820459));
		}

		private void PickAcadSheetTemplateFile(object sender, RoutedEventArgs e)
		{
			SelectFile(AcadSheetTemplateBox, StringLookup.Get(1220820459));
		}

		private void PickAcadLogFileLocationFolder(object sender, RoutedEventArgs e)
		{
			SelectFolder(AcadLogFileLocationBox);
		}

		private void PickAcadTempFileLocationFolder(object sender, RoutedEventArgs e)
		{
			SelectFolder(AcadTempFileLocationBox);
		}

		private void PickAcadTempXrefLocationFolder(object sender, RoutedEventArgs e)
		{
			SelectFolder(AcadTempXrefLocationBox);
		}

		private void PickAcadAutoSaveLocationFolder(object sender, RoutedEventArgs e)
		{
			SelectFolder(AcadAutoSaveLocationBox);
		}

		/// <summary>
		/// The secondary profile handlers mirror the main profile ones and use the same filters and
		/// the same append or replace behaviour for each matching setting.
		/// </summary>
		private void PickAcadSecondaryMainCuiFile(object sender, RoutedEventArgs e)
		{
			SelectFile(AcadSecondaryMainCuiBox, StringLookup.Get(1220820354));
		}

		private void PickAcadSecondaryEnterpriseCuiFile(object sender, RoutedEventArgs e)
		{
			SelectFile(AcadSecondaryEnterpriseCuiBox, StringLookup.Get(1220820354));
		}

		private void AppendAcadSecondarySupportPathFolder(object sender, RoutedEventArgs e)
		{
			AppendFolder(AcadSecondarySupportPathBox);
		}

		private void PickAcadSecondaryTrustedPathFolder(object sender, RoutedEventArgs e)
		{
			SelectFolder(AcadSecondaryTrustedPathBox);
		}

		private void AppendAcadSecondaryToolPalettesFolder(object sender, RoutedEventArgs e)
		{
			AppendFolder(AcadSecondaryToolPalettesBox);
		}

		private void PickAcadSecondaryPlotSpoolerFolder(object sender, RoutedEventArgs e)
		{
			SelectFolder(AcadSecondaryPlotSpoolerBox);
		}

		private void AppendAcadSecondaryPrinterConfigFolder(object sender, RoutedEventArgs e)
		{
			AppendFolder(AcadSecondaryPrinterConfigBox);
		}

		private void AppendAcadSecondaryPrinterDescriptionFolder(object sender, RoutedEventArgs e)
		{
			AppendFolder(AcadSecondaryPrinterDescriptionBox);
		}

		private void AppendAcadSecondaryPlotStyleFolder(object sender, RoutedEventArgs e)
		{
			AppendFolder(AcadSecondaryPlotStyleBox);
		}

		private void PickAcadSecondaryTemplatesFolder(object sender, RoutedEventArgs e)
		{
			SelectFolder(AcadSecondaryTemplatesBox);
		}

		private void PickAcadSecondarySheetSetTemplatesFolder(object sender, RoutedEventArgs e)
		{
			SelectFolder(AcadSecondarySheetSetTemplatesBox);
		}

		private void PickAcadSecondaryQnewTemplateFile(object sender, RoutedEventArgs e)
		{
			SelectFile(AcadSecondaryQnewTemplateBox, StringLookup.Get(1220820459));
		}

		private void PickAcadSecondarySheetTemplateFile(object sender, RoutedEventArgs e)
		{
			SelectFile(AcadSecondarySheetTemplateBox, StringLookup.Get(1220820459));
		}

		private void PickAcadSecondaryLogFileFolder(object sender, RoutedEventArgs e)
		{
			SelectFolder(AcadSecondaryLogFileBox);
		}

		// Lets the user choose a file and puts its full path into the box.
		private void SelectFile(TextBox box, string filter)
		{
			// The Windows Forms dialog is disposable, so the using block releases it however the
			// dialog closes.
			using (System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog())
			{
				dialog.Filter = filter;
				// Cancel leaves the box untouched; only a confirmed choice replaces its text.
				if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					SetBoxText(box, dialog.FileName);
				}
			}
		}

		// Lets the user choose a folder and replaces the box's text with it.
		private void SelectFolder(TextBox box)
		{
			using (System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog())
			{
				// As in AppendFolder, the box keeps its old text unless a non-empty folder was
				// chosen.
				if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(dialog.SelectedPath))
				{
					SetBoxText(box, dialog.SelectedPath);
				}
			}
		}

		// Lets the user choose a folder and adds it to the box's list of folders.
		private void AppendFolder(TextBox box)
		{
			using (System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog())
			{
				// Pressing OK with no folder selected returns an empty path, so that case leaves
				// the box unchanged, as Cancel does.
				if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(dialog.SelectedPath))
				{
					string selectedPath = dialog.SelectedPath;
					// The separator comes from the lookup table rather than a literal, so this
					// join and the EndsWith check below always use the same value.
					string separator = StringLookup.Get(1220805425);
					string text = string.Empty;
					// An empty box takes the chosen folder alone, so the list never starts with a
					// separator.
					if (string.IsNullOrEmpty(box.Text))
					{
						text = selectedPath;
					}
					else if (box.Text.EndsWith(separator))
					{
						text = box.Text + selectedPath;
					}
					else
					{
						// Otherwise one separator is placed between the old text and the new
						// folder, e.g. "C:\a" and "C:\b" become "C:\a", the separator, "C:\b".
						text = box.Text + separator + selectedPath;
					}
					// Only spaces at either end are removed; separators and spaces inside the list
					// stay as they are.
					text = text.Trim(' ');
					SetBoxText(box, text);
				}
			}
		}

		/// <summary>
		/// Every picker writes through this method, so chosen paths get the same focus and caret
		/// handling as typed text.
		/// </summary>
		private static void SetBoxText(TextBox box, string text)
		{
			// Keyboard.Focus has no effect on an element that cannot take focus, so Focusable is
			// switched on before focusing.
			box.Focusable = true;
			Keyboard.Focus(box);
			box.Text = text;
			// The caret is put after the last character so the path just added is at the insertion
			// point, and any typing continues after it.
			box.CaretIndex = box.Text.Length;
		}
	}
}
