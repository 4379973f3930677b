/*
 * Code-behind handlers for the AdminPanel's help and browse buttons. Each Open...Help handler
 * shows one named help element by setting its IsOpen to true. Each picker handler passes one named
 * TextBox to one of three helpers, which open WinForms dialogs. SelectFile and SelectFolder
 * replace the box's text with the chosen path, while AppendFolder adds the chosen folder to the
 * existing text using a separator from StringLookup. All three write through SetBoxText, which
 * focuses the box, sets the text and moves the caret to the end.
 */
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
		/// Each Open...Help handler opens the help popup of the same name, the one beside the box
		/// the name is taken from. The handler names and the popup names must stay paired with the
		/// markup that wires them.
		/// </summary>
		private void OpenAcadProfileNameHelp(object sender, RoutedEventArgs e)
		{
			// Assigning true rather than toggling means a second click on the same button leaves
			// the help shown. None of these handlers ever sets IsOpen back to false.
			AcadProfileNameHelp.IsOpen = true;
		}

		private void OpenAcadMainCuiHelp(object sender, RoutedEventArgs e)
		{
			AcadMainCuiHelp.IsOpen = true;
		}

		private void OpenAcadEnterpriseCuiHelp(object sender, RoutedEventArgs e)
		{
			AcadEnterpriseCuiHelp.IsOpen = true;
		}

		private void OpenAcadSupportPathHelp(object sender, RoutedEventArgs e)
		{
			AcadSupportPathHelp.IsOpen = true;
		}

		private void OpenAcadTrustedPathHelp(object sender, RoutedEventArgs e)
		{
			AcadTrustedPathHelp.IsOpen = true;
		}

		private void OpenAcadToolPalettesPathHelp(object sender, RoutedEventArgs e)
		{
			AcadToolPalettesPathHelp.IsOpen = true;
		}

		private void OpenAcadPlotSpoolerPathHelp(object sender, RoutedEventArgs e)
		{
			AcadPlotSpoolerPathHelp.IsOpen = true;
		}

		private void OpenAcadPrinterConfigHelp(object sender, RoutedEventArgs e)
		{
			AcadPrinterConfigHelp.IsOpen = true;
		}

		private void OpenAcadPrinterDescriptionHelp(object sender, RoutedEventArgs e)
		{
			AcadPrinterDescriptionHelp.IsOpen = true;
		}

		private void OpenAcadPlotStyleLocationHelp(object sender, RoutedEventArgs e)
		{
			AcadPlotStyleLocationHelp.IsOpen = true;
		}

		private void OpenAcadTemplatesLocationHelp(object sender, RoutedEventArgs e)
		{
			AcadTemplatesLocationHelp.IsOpen = true;
		}

		private void OpenAcadSheetSetTemplatesHelp(object sender, RoutedEventArgs e)
		{
			AcadSheetSetTemplatesHelp.IsOpen = true;
		}

		private void OpenAcadQnewTemplateHelp(object sender, RoutedEventArgs e)
		{
			AcadQnewTemplateHelp.IsOpen = true;
		}

		private void OpenAcadSheetTemplateHelp(object sender, RoutedEventArgs e)
		{
			AcadSheetTemplateHelp.IsOpen = true;
		}

		private void OpenAcadLogFileLocationHelp(object sender, RoutedEventArgs e)
		{
			AcadLogFileLocationHelp.IsOpen = true;
		}

		private void OpenAcadTempFileLocationHelp(object sender, RoutedEventArgs e)
		{
			AcadTempFileLocationHelp.IsOpen = true;
		}

		private void OpenAcadTempXrefLocationHelp(object sender, RoutedEventArgs e)
		{
			AcadTempXrefLocationHelp.IsOpen = true;
		}

		private void OpenAcadAutoSaveLocationHelp(object sender, RoutedEventArgs e)
		{
			AcadAutoSaveLocationHelp.IsOpen = true;
		}

		private void OpenAcadAdditionalContentHelp(object sender, RoutedEventArgs e)
		{
			AcadAdditionalContentHelp.IsOpen = true;
		}

		/// <summary>
		/// The Secondary handlers repeat the first set one-for-one, with Secondary in the names.
		/// Each opens only its own element, so showing a primary help does not affect the matching
		/// Secondary one, and the reverse is also true.
		/// </summary>
		private void OpenAcadSecondaryProfileHelp(object sender, RoutedEventArgs e)
		{
			AcadSecondaryProfileHelp.IsOpen = true;
		}

		private void OpenAcadSecondaryMainCuiHelp(object sender, RoutedEventArgs e)
		{
			AcadSecondaryMainCuiHelp.IsOpen = true;
		}

		private void OpenAcadSecondaryEnterpriseCuiHelp(object sender, RoutedEventArgs e)
		{
			AcadSecondaryEnterpriseCuiHelp.IsOpen = true;
		}

		private void OpenAcadSecondarySupportPathHelp(object sender, RoutedEventArgs e)
		{
			AcadSecondarySupportPathHelp.IsOpen = true;
		}

		private void OpenAcadSecondaryTrustedPathHelp(object sender, RoutedEventArgs e)
		{
			AcadSecondaryTrustedPathHelp.IsOpen = true;
		}

		private void OpenAcadSecondaryToolPalettesHelp(object sender, RoutedEventArgs e)
		{
			AcadSecondaryToolPalettesHelp.IsOpen = true;
		}

		private void OpenAcadSecondaryPlotSpoolerHelp(object sender, RoutedEventArgs e)
		{
			AcadSecondaryPlotSpoolerHelp.IsOpen = true;
		}

		private void OpenAcadSecondaryPrinterConfigHelp(object sender, RoutedEventArgs e)
		{
			AcadSecondaryPrinterConfigHelp.IsOpen = true;
		}

		private void OpenAcadSecondaryPrinterDescriptionHelp(object sender, RoutedEventArgs e)
		{
			AcadSecondaryPrinterDescriptionHelp.IsOpen = true;
		}

		private void OpenAcadSecondaryPlotStyleHelp(object sender, RoutedEventArgs e)
		{
			AcadSecondaryPlotStyleHelp.IsOpen = true;
		}

		private void OpenAcadSecondaryTemplatesHelp(object sender, RoutedEventArgs e)
		{
			AcadSecondaryTemplatesHelp.IsOpen = true;
		}

		private void OpenAcadSecondarySheetSetTemplatesHelp(object sender, RoutedEventArgs e)
		{
			AcadSecondarySheetSetTemplatesHelp.IsOpen = true;
		}

		private void OpenAcadSecondaryQnewTemplateHelp(object sender, RoutedEventArgs e)
		{
			AcadSecondaryQnewTemplateHelp.IsOpen = true;
		}

		private void OpenAcadSecondarySheetTemplateHelp(object sender, RoutedEventArgs e)
		{
			AcadSecondarySheetTemplateHelp.IsOpen = true;
		}

		private void OpenAcadSecondaryLogFileHelp(object sender, RoutedEventArgs e)
		{
			AcadSecondaryLogFileHelp.IsOpen = true;
		}

		private void OpenAcadSecondaryTempFileHelp(object sender, RoutedEventArgs e)
		{
			AcadSecondaryTempFileHelp.IsOpen = true;
		}

		private void OpenAcadSecondaryTempXrefHelp(object sender, RoutedEventArgs e)
		{
			AcadSecondaryTempXrefHelp.IsOpen = true;
		}

		private void OpenAcadSecondaryAutoSaveHelp(object sender, RoutedEventArgs e)
		{
			AcadSecondaryAutoSaveHelp.IsOpen = true;
		}

		/// <summary>
		/// Markup wires these handlers by name, so where a handler sits in the file does not
		/// matter. The C3d handlers here and the Secondary additional-content handler just after
		/// them behave exactly like the ones above.
		/// </summary>
		private void OpenC3dPressureNetworkCatalogHelp(object sender, RoutedEventArgs e)
		{
			C3dPressureNetworkCatalogHelp.IsOpen = true;
		}

		private void OpenC3dPipeNetworkPipeCatalogHelp(object sender, RoutedEventArgs e)
		{
			C3dPipeNetworkPipeCatalogHelp.IsOpen = true;
		}

		private void OpenC3dPipeNetworkStructureCatalogHelp(object sender, RoutedEventArgs e)
		{
			C3dPipeNetworkStructureCatalogHelp.IsOpen = true;
		}

		private void OpenC3dPipeNetworkSharedContentHelp(object sender, RoutedEventArgs e)
		{
			C3dPipeNetworkSharedContentHelp.IsOpen = true;
		}

		private void OpenAcadSecondaryAdditionalContentHelp(object sender, RoutedEventArgs e)
		{
			AcadSecondaryAdditionalContentHelp.IsOpen = true;
		}

		/// <summary>
		/// The Bentley, Ustn and ProjectWise help handlers follow the same one-handler-per-element
		/// rule. There is no shared popup and no state is passed between them.
		/// </summary>
		private void OpenBentleyCeHarmonyNameHelp(object sender, RoutedEventArgs e)
		{
			BentleyCeHarmonyNameHelp.IsOpen = true;
		}

		private void OpenUstnConfigurationHelp(object sender, RoutedEventArgs e)
		{
			UstnConfigurationHelp.IsOpen = true;
		}

		private void OpenUstnOrganizationHelp(object sender, RoutedEventArgs e)
		{
			UstnOrganizationHelp.IsOpen = true;
		}

		private void OpenCivilOrganizationRootHelp(object sender, RoutedEventArgs e)
		{
			CivilOrganizationRootHelp.IsOpen = true;
		}

		private void OpenUstnWorkspacesRootHelp(object sender, RoutedEventArgs e)
		{
			UstnWorkspacesRootHelp.IsOpen = true;
		}

		private void OpenUstnWorkspaceNameHelp(object sender, RoutedEventArgs e)
		{
			UstnWorkspaceNameHelp.IsOpen = true;
		}

		private void OpenUstnWorkspaceRootHelp(object sender, RoutedEventArgs e)
		{
			UstnWorkspaceRootHelp.IsOpen = true;
		}

		private void OpenUstnWorkspaceStandardsHelp(object sender, RoutedEventArgs e)
		{
			UstnWorkspaceStandardsHelp.IsOpen = true;
		}

		private void OpenUstnWorkspacesListHelp(object sender, RoutedEventArgs e)
		{
			UstnWorkspacesListHelp.IsOpen = true;
		}

		/// <summary>
		/// The Pw and NoPw handlers open two separate elements, so each variant of the field has
		/// its own help text.
		/// </summary>
		private void OpenUstnWorksetsRootPwHelp(object sender, RoutedEventArgs e)
		{
			UstnWorksetsRootPwHelp.IsOpen = true;
		}

		private void OpenUstnWorksetsRootNoPwHelp(object sender, RoutedEventArgs e)
		{
			UstnWorksetsRootNoPwHelp.IsOpen = true;
		}

		private void OpenUstnWorksetNamePwHelp(object sender, RoutedEventArgs e)
		{
			UstnWorksetNamePwHelp.IsOpen = true;
		}

		private void OpenUstnWorksetNameNoPwHelp(object sender, RoutedEventArgs e)
		{
			UstnWorksetNameNoPwHelp.IsOpen = true;
		}

		private void OpenUstnWorksetRootHelp(object sender, RoutedEventArgs e)
		{
			UstnWorksetRootHelp.IsOpen = true;
		}

		private void OpenUstnWorksetStandardsHelp(object sender, RoutedEventArgs e)
		{
			UstnWorksetStandardsHelp.IsOpen = true;
		}

		private void OpenUstnWorksetsListHelp(object sender, RoutedEventArgs e)
		{
			UstnWorksetsListHelp.IsOpen = true;
		}

		private void OpenUstnWorksetDgnsHelp(object sender, RoutedEventArgs e)
		{
			UstnWorksetDgnsHelp.IsOpen = true;
		}

		private void OpenUstnWorksetOutHelp(object sender, RoutedEventArgs e)
		{
			UstnWorksetOutHelp.IsOpen = true;
		}

		private void OpenUstnWorksetsDgnWsRootHelp(object sender, RoutedEventArgs e)
		{
			UstnWorksetsDgnWsRootHelp.IsOpen = true;
		}

		private void OpenUstnWorksetDgnWsHelp(object sender, RoutedEventArgs e)
		{
			UstnWorksetDgnWsHelp.IsOpen = true;
		}

		private void OpenBentleyCeAdditionalContentHelp(object sender, RoutedEventArgs e)
		{
			BentleyCeAdditionalContentHelp.IsOpen = true;
		}

		private void OpenProjectWiseCfgHelp(object sender, RoutedEventArgs e)
		{
			ProjectWiseCfgHelp.IsOpen = true;
		}

		private void OpenBentleySsHarmonyNameHelp(object sender, RoutedEventArgs e)
		{
			BentleySsHarmonyNameHelp.IsOpen = true;
		}

		private void OpenBentleySsIncludeValueHelp(object sender, RoutedEventArgs e)
		{
			BentleySsIncludeValueHelp.IsOpen = true;
		}

		private void OpenBentleySsProjectWiseCfgHelp(object sender, RoutedEventArgs e)
		{
			BentleySsProjectWiseCfgHelp.IsOpen = true;
		}

		private void OpenBentleySsAdditionalContentHelp(object sender, RoutedEventArgs e)
		{
			BentleySsAdditionalContentHelp.IsOpen = true;
		}

		/// <summary>
		/// Picker handlers come in three kinds. Pick...File goes to SelectFile, and Pick...Folder
		/// goes to SelectFolder; both replace the box's text. Append...Folder goes to AppendFolder,
		/// which adds to the text instead. The helper a box is wired to therefore decides whether
		/// that box holds one path or a list of folders.
		/// </summary>
		private void PickAcadMainCuiFile(object sender, RoutedEventArgs e)
		{
			// Key 1220820354 is passed by all four CUI file pickers, primary and Secondary, so
			// they all get the same dialog filter.
			SelectFile(AcadMainCuiBox, StringLookup.Get(1220820354));
		}

		private void PickAcadEnterpriseCuiFile(object sender, RoutedEventArgs e)
		{
			SelectFile(AcadEnterpriseCuiBox, StringLookup.Get(1220820354));
		}

		/// <summary>
		/// Support paths, tool palettes, printer config, printer description and plot style boxes
		/// use AppendFolder, so each pick extends the list rather than overwriting it.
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
			// Key 1220820459 is shared by the four template file pickers, so the QNEW and sheet
			// template boxes filter the same way.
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
		/// The Secondary pickers reuse the same helpers and filter keys as the primary ones. The
		/// only difference is the TextBox they target.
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
			// SelectFolder replaces the text, so this box holds a single folder.
			SelectFolder(AcadSecondaryLogFileBox);
		}

		// Lets the user choose a file and puts its full path into the box.
		private void SelectFile(TextBox box, string filter)
		{
			// The using block disposes the WinForms dialog once ShowDialog returns, whether or not
			// a file was chosen.
			using (System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog())
			{
				// An ill-formed filter string makes the Filter setter throw ArgumentException
				// before the dialog appears. In that case the box is left unchanged.
				dialog.Filter = filter;
				// ShowDialog blocks until the user closes the dialog. Cancel or closing the window
				// gives a result other than OK, so the box keeps its old text.
				if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					// The chosen file's full path replaces whatever the box held before. Unlike
					// the folder helpers, this step has no empty-path check.
					SetBoxText(box, dialog.FileName);
				}
			}
		}

		// Lets the user choose a folder and replaces the box's text with it.
		private void SelectFolder(TextBox box)
		{
			// The dialog is disposed when the using block ends, whatever the result was.
			using (System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog())
			{
				// Two checks must both pass: the result is OK and the selected path is not null or
				// empty. Otherwise the box is left untouched.
				if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(dialog.SelectedPath))
				{
					// The whole text is replaced, not appended. For example, a box holding C:\A
					// becomes D:\B after D:\B is picked.
					SetBoxText(box, dialog.SelectedPath);
				}
			}
		}

		// Lets the user choose a folder and adds it to the box's list of folders.
		private void AppendFolder(TextBox box)
		{
			// This helper differs from SelectFolder only in how the new path is combined with the
			// box's current text.
			using (System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog())
			{
				// Cancel or an empty selection leaves the box as it is, so an empty entry is never
				// added to the list.
				if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(dialog.SelectedPath))
				{
					string selectedPath = dialog.SelectedPath;
					// The separator is looked up on every call, and the same string is used both
					// to test the ending and to join entries.
					string separator = StringLookup.Get(1220805425);
					string text = string.Empty;
					// An empty box gets just the chosen path, so the list never starts with a
					// separator.
					if (string.IsNullOrEmpty(box.Text))
					{
						text = selectedPath;
					}
					else if (box.Text.EndsWith(separator))
					{
						// When the text already ends with the separator, the path is appended
						// directly, so no doubled separator appears between entries.
						text = box.Text + selectedPath;
					}
					else
					{
						// Otherwise the separator is inserted. For example, with separator S, a
						// box holding C:\A plus a pick of D:\B gives C:\A followed by S followed
						// by D:\B. Nothing checks for an entry that is already in the list, so
						// picking the same folder twice adds it twice.
						text = box.Text + separator + selectedPath;
					}
					// Trim(' ') removes only space characters, and only at the two ends. Tabs, and
					// spaces between entries, stay in place.
					text = text.Trim(' ');
					SetBoxText(box, text);
				}
			}
		}

		/// <summary>
		/// Static because it uses only the box it is given. Every path written by the three picker
		/// helpers goes through here.
		/// </summary>
		private static void SetBoxText(TextBox box, string text)
		{
			// Keyboard.Focus has no effect on an element whose Focusable is false, so that flag is
			// set first. It is not reset afterwards, so the box stays focusable.
			box.Focusable = true;
			// Focus moves to the box before its text changes, so the user sees where the new path
			// went and can edit it right away.
			Keyboard.Focus(box);
			box.Text = text;
			// Placing the caret after the last character means the end of a long path or list is
			// what the user sees, and typing continues from there.
			box.CaretIndex = box.Text.Length;
		}
	}
}
