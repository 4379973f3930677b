using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Harmony.Common;
using Harmony.DesignApps;

namespace Accounts
{
    public sealed partial class ApplicationPanel
    {
        /// <summary>
        /// Click handler that collects the fields of the visible product panel, writes one
        /// encrypted instruction file into GlobalVariables.localAppInstructionsPath, then reports
        /// the folder and opens it. The branch is chosen by ProductComboBox.Text, and each case
        /// returns early, writing nothing, at the first missing required field.
        /// </summary>
        private void CreateInstructions(object sender, RoutedEventArgs e)
        {
            try
            {
                // If the combo box is null, the handler does nothing: no file, no message and no
                // folder opened.
                if (ProductComboBox != null)
                {
                    string instructionsFilePath;
                    switch (ProductComboBox.Text)
                    {
                        case string selected when selected == CallerValidator.cs(607450136):
                            // The file name is built from the version and profile text before
                            // either is checked for emptiness. An empty profile or version still
                            // yields a name here, and the empty-field checks further down stop the
                            // run before anything is written.
                            string acadInstructionsFile = CallerValidator.cs(607443259) + AcadVersionBox.Text + CallerValidator.cs(607440598) + AcadProfileBox.Text + CallerValidator.cs(607440590);
                            instructionsFilePath = string.Empty;
                            // Path.Combine throws on characters that are illegal in a path, and
                            // typed profile or version text can contain them. The catch turns that
                            // into a message and stops before the file object is created.
                            try
                            {
                                instructionsFilePath = System.IO.Path.Combine(GlobalVariables.localAppInstructionsPath, acadInstructionsFile);
                            }
                            catch
                            {
                                UiHelper.ShowOnUiThread(CallerValidator.cs(607440581), GlobalVariables.appName);
                                return;
                            }
                            // Only the target path is set here. Nothing reaches disk until
                            // CreateEncryptedAcadInstructionsFile runs at the end of this case.
                            AcadComposerFile acadCompFile = new AcadComposerFile(instructionsFilePath);
                            if (string.IsNullOrEmpty(AcadProfileBox.Text))
                            {
                                UiHelper.ShowOnUiThread(CallerValidator.cs(607440561), GlobalVariables.appName);
                                return;
                            }
                            acadCompFile.AcadProfileName = AcadProfileBox.Text;
                            // The two Contains tests run in this order. A product text that
                            // contains the first token takes the combo text as the product name as
                            // it stands, and the variant radios are then ignored.
                            if (ProductComboBox.Text.Contains(CallerValidator.cs(607450122)))
                            {
                                acadCompFile.AcadProductName = ProductComboBox.Text;
                            }
                            else if (ProductComboBox.Text.Contains(CallerValidator.cs(607450136)))
                            {
                                // The radios are tested in order and the first checked one wins.
                                // IsChecked is a nullable bool, so an indeterminate state counts
                                // as unchecked. If none is checked, the product name falls back to
                                // the same value the case label matched on.
                                if (AcadVariantOneRadio.IsChecked ?? false)
                                {
                                    acadCompFile.AcadProductName = CallerValidator.cs(607450460);
                                }
                                else if (AcadVariantTwoRadio.IsChecked ?? false)
                                {
                                    acadCompFile.AcadProductName = CallerValidator.cs(607440716);
                                }
                                else if (AcadVariantThreeRadio.IsChecked ?? false)
                                {
                                    acadCompFile.AcadProductName = CallerValidator.cs(607440755);
                                }
                                else if (AcadVariantFourRadio.IsChecked ?? false)
                                {
                                    acadCompFile.AcadProductName = CallerValidator.cs(607440664);
                                }
                                else if (AcadVariantFiveRadio.IsChecked ?? false)
                                {
                                    acadCompFile.AcadProductName = CallerValidator.cs(607450582);
                                }
                                else if (AcadVariantSixRadio.IsChecked ?? false)
                                {
                                    acadCompFile.AcadProductName = CallerValidator.cs(607450598);
                                }
                                else
                                {
                                    acadCompFile.AcadProductName = CallerValidator.cs(607450136);
                                }
                            }
                            if (string.IsNullOrEmpty(AcadVersionBox.Text))
                            {
                                UiHelper.ShowOnUiThread(CallerValidator.cs(607440641), GlobalVariables.appName);
                                return;
                            }
                            acadCompFile.AcadProductVersion = AcadVersionBox.Text;
                            
                            // Optional Parameters
                            if (!string.IsNullOrEmpty(AcadTrustedPathBox.Text))
                            {
                                acadCompFile.AcadTrustedPathValue = FormatTrustedPath(AcadTrustedPathBox.Text);
                            }
                            // The CUI fields and the plot, template and location fields below are
                            // assigned even when empty. The file object therefore always receives
                            // them, possibly as empty strings.
                            acadCompFile.AcadMainCui = AcadMainCuiBox.Text;
                            acadCompFile.AcadEnterpriseCui = AcadEnterpriseCuiBox.Text;
                            // The append flag is only set when a support path is given. With an
                            // empty path, both the value and the flag keep whatever default the
                            // file object has.
                            if (!string.IsNullOrEmpty(AcadSupportPathBox.Text))
                            {
                                acadCompFile.AcadSupportPathValue = AcadSupportPathBox.Text;
                                if (AcadSupportPathAppendCheck.IsChecked ?? false)
                                {
                                    acadCompFile.AcadSupportPathAppend = true;
                                }
                                else
                                {
                                    acadCompFile.AcadSupportPathAppend = false;
                                }
                            }
                            // Same rule as the support path: the append flag is only written
                            // together with a non-empty tool palettes path.
                            if (!string.IsNullOrEmpty(AcadToolPalettesPathBox.Text))
                            {
                                acadCompFile.AcadToolPalettesPathValue = AcadToolPalettesPathBox.Text;
                                if (AcadToolPalettesAppendCheck.IsChecked ?? false)
                                {
                                    acadCompFile.AcadToolPalettesPathAppend = true;
                                }
                                else
                                {
                                    acadCompFile.AcadToolPalettesPathAppend = false;
                                }
                            }
                            acadCompFile.AcadPlotSpoolerPathValue = AcadPlotSpoolerPathBox.Text;
                            acadCompFile.AcadPrinterConfigurationValue = AcadPrinterConfigBox.Text;
                            acadCompFile.AcadPrinterDescriptionValue = AcadPrinterDescriptionBox.Text;
                            acadCompFile.AcadPlotStyleLocationValue = AcadPlotStyleLocationBox.Text;
                            acadCompFile.AcadTemplatesLocationValue = AcadTemplatesLocationBox.Text;
                            acadCompFile.AcadSheetSetTemplatesLocationValue = AcadSheetSetTemplatesBox.Text;
                            acadCompFile.AcadQnewTemplateValue = AcadQnewTemplateBox.Text;
                            acadCompFile.AcadSheetTemplateValue = AcadSheetTemplateBox.Text;
                            acadCompFile.AcadLogFileLocationValue = AcadLogFileLocationBox.Text;
                            acadCompFile.AcadTempFileLocationValue = AcadTempFileLocationBox.Text;
                            acadCompFile.AcadTempXrefFileLocationValue = AcadTempXrefLocationBox.Text;
                            acadCompFile.AcadAutoSaveLocationValue = AcadAutoSaveLocationBox.Text;
                            acadCompFile.AdditionalContent = AcadAdditionalContentBox.Text;
                            // The add-on version is required only once an add-on product is
                            // chosen. The product name is lower-cased with the current culture
                            // before the version is checked, so a missing version still returns
                            // before any write.
                            if (!string.IsNullOrEmpty(CadworxProductComboBox.Text))
                            {
                                acadCompFile.CadworxProductName = CadworxProductComboBox.Text.ToLower();
                                if (string.IsNullOrEmpty(CadworxVersionComboBox.Text))
                                {
                                    UiHelper.ShowOnUiThread(CallerValidator.cs(607440674), GlobalVariables.appName);
                                    return;
                                }
                                acadCompFile.CadworxProductVersion = CadworxVersionComboBox.Text;
                            }
                            // Writes the encrypted file. Any exception from the write goes to the
                            // outer catch, which logs it and shows it, and the completion message
                            // and folder opening are then skipped.
                            acadCompFile.CreateEncryptedAcadInstructionsFile();
                            break;
                        case string selected when selected == CallerValidator.cs(607440414):
                            // Same naming scheme as the first case, using the second panel's
                            // version and profile. As there, the name is built before the profile
                            // and version are checked.
                            string civilUserInstructionsFile = CallerValidator.cs(607440895) + SecondVersionComboBox.Text + CallerValidator.cs(607440598) + SecondProfileBox.Text + CallerValidator.cs(607440590);
                            instructionsFilePath = string.Empty;
                            try
                            {
                                instructionsFilePath = System.IO.Path.Combine(GlobalVariables.localAppInstructionsPath, civilUserInstructionsFile);
                            }
                            catch
                            {
                                UiHelper.ShowOnUiThread(CallerValidator.cs(607440581), GlobalVariables.appName);
                                return;
                            }
                            AcadComposerFile civilCompFile = new AcadComposerFile(instructionsFilePath);
                            if (string.IsNullOrEmpty(SecondProfileBox.Text))
                            {
                                UiHelper.ShowOnUiThread(CallerValidator.cs(607440561), GlobalVariables.appName);
                                return;
                            }
                            civilCompFile.AcadProfileName = SecondProfileBox.Text;
                            // This case always uses this fixed product name. No variant radios are
                            // read here.
                            civilCompFile.AcadProductName = CallerValidator.cs(607450122);
                            if (string.IsNullOrEmpty(SecondVersionComboBox.Text))
                            {
                                UiHelper.ShowOnUiThread(CallerValidator.cs(607440641), GlobalVariables.appName);
                                return;
                            }
                            civilCompFile.AcadProductVersion = SecondVersionComboBox.Text;
                            {
                                // Metric is the only state tested. Unchecked or indeterminate both
                                // give the other unit, so a unit is always written.
                                if (SecondMetricRadio.IsChecked ?? false)
                                {
                                    civilCompFile.UnitOfMeasure = CallerValidator.cs(607440871);
                                }
                                else
                                {
                                    civilCompFile.UnitOfMeasure = CallerValidator.cs(607440790);
                                }
                            }

                            // Optional Parameters
                            if (!string.IsNullOrEmpty(SecondTrustedPathBox.Text))
                            {
                                civilCompFile.AcadTrustedPathValue = FormatTrustedPath(SecondTrustedPathBox.Text);
                            }
                            civilCompFile.AcadMainCui = SecondMainCuiBox.Text;
                            civilCompFile.AcadEnterpriseCui = SecondEnterpriseCuiBox.Text;
                            if (!string.IsNullOrEmpty(SecondSupportPathBox.Text))
                            {
                                civilCompFile.AcadSupportPathValue = SecondSupportPathBox.Text;
                                if (SecondSupportPathAppendCheck.IsChecked ?? false)
                                {
                                    civilCompFile.AcadSupportPathAppend = true;
                                }
                                else
                                {
                                    civilCompFile.AcadSupportPathAppend = false;
                                }
                            }
                            if (!string.IsNullOrEmpty(SecondToolPalettesPathBox.Text))
                            {
                                civilCompFile.AcadToolPalettesPathValue = SecondToolPalettesPathBox.Text;
                                if (SecondToolPalettesAppendCheck.IsChecked ?? false)
                                {
                                    civilCompFile.AcadToolPalettesPathAppend = true;
                                }
                                else
                                {
                                    civilCompFile.AcadToolPalettesPathAppend = false;
                                }
                            }
                            civilCompFile.AcadPlotSpoolerPathValue = SecondPlotSpoolerPathBox.Text;
                            civilCompFile.AcadPrinterConfigurationValue = SecondPrinterConfigBox.Text;
                            civilCompFile.AcadPrinterDescriptionValue = SecondPrinterDescriptionBox.Text;
                            civilCompFile.AcadPlotStyleLocationValue = SecondPlotStyleLocationBox.Text;
                            civilCompFile.AcadTemplatesLocationValue = SecondTemplatesLocationBox.Text;
                            civilCompFile.AcadSheetSetTemplatesLocationValue = SecondSheetSetTemplatesBox.Text;
                            // These setters take their values from boxes whose names differ from
                            // the property names. The boxes are read as named, so a change to the
                            // XAML bindings must keep this pairing.
                            civilCompFile.AcadQnewTemplateValue = ConfigFileBox.Text;
                            civilCompFile.AcadSheetTemplateValue = SecondSheetTemplateBox.Text;
                            civilCompFile.AcadLogFileLocationValue = OutputFolderBox.Text;
                            civilCompFile.AcadTempFileLocationValue = CacheFolderBox.Text;
                            civilCompFile.AcadTempXrefFileLocationValue = LogFolderBox.Text;
                            civilCompFile.AcadAutoSaveLocationValue = ReportFolderBox.Text;
                            // The three C3d catalog and content properties are set only in this
                            // case.
                            civilCompFile.C3dPressureNetworkCatalogDbFile = C3dPressureNetworkCatalogBox.Text;
                            civilCompFile.C3dPipeNetworkPipeCatalog = ApcFolderBox.Text;
                            civilCompFile.C3dPipeNetworkSharedContentPath = BackupFolderBox.Text;
                            civilCompFile.AdditionalContent = SecondAdditionalContentBox.Text;

                            // Same add-on rule as the first case: a chosen add-on product requires
                            // a version, otherwise nothing is written.
                            if (!string.IsNullOrEmpty(SecondCadworxProductComboBox.Text))
                            {
                                civilCompFile.CadworxProductName = SecondCadworxProductComboBox.Text.ToLower();
                                if (string.IsNullOrEmpty(SecondCadworxVersionComboBox.Text))
                                {
                                    UiHelper.ShowOnUiThread(CallerValidator.cs(607440674), GlobalVariables.appName);
                                    return;
                                }
                                civilCompFile.CadworxProductVersion = SecondCadworxVersionComboBox.Text;
                            }
                            civilCompFile.CreateEncryptedAcadInstructionsFile();
                            break;
                        case string selected when selected == CallerValidator.cs(607440390):
                            // Here the instruction name is checked before it is used in the file
                            // name, unlike the profile and version in the first two cases.
                            if (string.IsNullOrEmpty(BentleyInstructionNameBox.Text))
                            {
                                UiHelper.ShowOnUiThread(CallerValidator.cs(607440779), GlobalVariables.appName);
                                return;
                            }
                            // The file name is prefix + instruction name + suffix, with no version
                            // part.
                            string msOrganizationUserInstructionsFile = CallerValidator.cs(607443239) + BentleyInstructionNameBox.Text + CallerValidator.cs(607440590);
                            instructionsFilePath = string.Empty;
                            try
                            {
                                instructionsFilePath = System.IO.Path.Combine(GlobalVariables.localAppInstructionsPath, msOrganizationUserInstructionsFile);
                            }
                            catch
                            {
                                UiHelper.ShowOnUiThread(CallerValidator.cs(607438941), GlobalVariables.appName);
                                return;
                            }
                            // Only the target path is set here. The file is written by
                            // CreateEncryptedOrdComposerFile at the end of the case.
                            BentleyCeInstructions ceInstructions = new BentleyCeInstructions(instructionsFilePath);
                            ceInstructions.HarmonyInstructionName = BentleyInstructionNameBox.Text;
                            // Every application flag is written true or false explicitly.
                            // mSAppSelected records whether at least one is on, and the check
                            // after the last flag rejects an instruction with no application.
                            bool mSAppSelected = false;
                            if (MicrostationCheck.IsChecked ?? false)
                            {
                                mSAppSelected = true;
                                ceInstructions.Microstation = true;
                            }
                            else
                            {
                                ceInstructions.Microstation = false;
                            }
                            if (OpenBridgeModelerCheck.IsChecked ?? false)
                            {
                                mSAppSelected = true;
                                ceInstructions.OpenBridgeModeler = true;
                            }
                            else
                            {
                                ceInstructions.OpenBridgeModeler = false;
                            }
                            if (OpenBuildingsCheck.IsChecked ?? false)
                            {
                                mSAppSelected = true;
                                ceInstructions.OpenBuildings = true;
                            }
                            else
                            {
                                ceInstructions.OpenBuildings = false;
                            }
                            if (OpenPlantModelerCheck.IsChecked ?? false)
                            {
                                mSAppSelected = true;
                                ceInstructions.OpenPlantModeler = true;
                            }
                            else
                            {
                                ceInstructions.OpenPlantModeler = false;
                            }
                            if (OpenPlantPidCheck.IsChecked ?? false)
                            {
                                mSAppSelected = true;
                                ceInstructions.OpenPlantPID = true;
                            }
                            else
                            {
                                ceInstructions.OpenPlantPID = false;
                            }
                            if (OpenRailCheck.IsChecked ?? false)
                            {
                                mSAppSelected = true;
                                ceInstructions.OpenRail = true;
                            }
                            else
                            {
                                ceInstructions.OpenRail = false;
                            }
                            if (OpenRoadsCheck.IsChecked ?? false)
                            {
                                mSAppSelected = true;
                                ceInstructions.OpenRoads = true;
                            }
                            else
                            {
                                ceInstructions.OpenRoads = false;
                            }
                            if (OpenSiteCheck.IsChecked ?? false)
                            {
                                mSAppSelected = true;
                                ceInstructions.OpenSite = true;
                            }
                            else
                            {
                                ceInstructions.OpenSite = false;
                            }
                            // Runs only after all eight flags are read, so every flag is set
                            // before this return.
                            if (mSAppSelected == false)
                            {
                                UiHelper.ShowOnUiThread(CallerValidator.cs(607438850), GlobalVariables.appName);
                                return;
                            }
                            // The configuration folder is required. Its value is also copied into
                            // the user configuration value below.
                            if (string.IsNullOrEmpty(ToolFolderBox.Text))
                            {
                                UiHelper.ShowOnUiThread(CallerValidator.cs(607439062), GlobalVariables.appName);
                                return;
                            }
                            ceInstructions.UstnConfigurationValue = FormatConfigValue(ToolFolderBox.Text);
                            if (UstnConfigurationLockCheck.IsChecked ?? false)
                            {
                                ceInstructions.UstnConfigurationLock = true;
                            }
                            else
                            {
                                ceInstructions.UstnConfigurationLock = false;
                            }
                            // Must stay after the configuration value is assigned. It copies the
                            // already formatted value, so both settings always carry the same
                            // string, and the user value has no lock flag of its own.
                            ceInstructions.UstnUserConfigurationValue = ceInstructions.UstnConfigurationValue;
                            // For each optional path from here on, the value and its lock flag are
                            // set only when the box is non-empty. An empty box leaves both at the
                            // object's defaults.
                            if (!string.IsNullOrEmpty(IncludePathCombo.Text))
                            {
                                ceInstructions.UstnOrganizationValue = FormatConfigValue(IncludePathCombo.Text);
                                if (UstnOrganizationLockCheck.IsChecked ?? false)
                                {
                                    ceInstructions.UstnOrganizationLock = true;
                                }
                                else
                                {
                                    ceInstructions.UstnOrganizationLock = false;
                                }
                            }
                            if (!string.IsNullOrEmpty(CivilOrganizationRootBox.Text))
                            {
                                ceInstructions.CivilOrganizationRootValue = FormatConfigValue(CivilOrganizationRootBox.Text);
                                if (CivilOrganizationRootLockCheck.IsChecked ?? false)
                                {
                                    ceInstructions.CivilOrganizationRootLock = true;
                                }
                                else
                                {
                                    ceInstructions.CivilOrganizationRootLock = false;
                                }
                            }
                            if (!string.IsNullOrEmpty(DocPathCombo.Text))
                            {
                                ceInstructions.UstnWorkspacesRootValue = FormatConfigValue(DocPathCombo.Text);
                                if (UstnWorkspacesRootLockCheck.IsChecked ?? false)
                                {
                                    ceInstructions.UstnWorkspacesRootLock = true;
                                }
                                else
                                {
                                    ceInstructions.UstnWorkspacesRootLock = false;
                                }
                            }
                            // The workspace name is required even though the roots around it are
                            // optional. Its lock flag is always written.
                            if (string.IsNullOrEmpty(UstnWorkspaceNameBox.Text))
                            {
                                UiHelper.ShowOnUiThread(CallerValidator.cs(607439087), GlobalVariables.appName);
                                return;
                            }
                            // The name is stored as typed, without FormatConfigValue, unlike the
                            // path values.
                            ceInstructions.UstnWorkspaceNameValue = UstnWorkspaceNameBox.Text;
                            if (UstnWorkspaceNameLockCheck.IsChecked ?? false)
                            {
                                ceInstructions.UstnWorkspaceNameLock = true;
                            }
                            else
                            {
                                ceInstructions.UstnWorkspaceNameLock = false;
                            }
                            if (!string.IsNullOrEmpty(ScriptPathCombo.Text))
                            {
                                ceInstructions.UstnWorkspaceRootValue = FormatConfigValue(ScriptPathCombo.Text);
                                if (UstnWorkspaceRootLockCheck.IsChecked ?? false)
                                {
                                    ceInstructions.UstnWorkspaceRootLock = true;
                                }
                                else
                                {
                                    ceInstructions.UstnWorkspaceRootLock = false;
                                }
                            }
                            if (!string.IsNullOrEmpty(ModelPathCombo.Text))
                            {
                                ceInstructions.UstnWorkspaceStandardsValue = FormatConfigValue(ModelPathCombo.Text);
                                if (UstnWorkspaceStandardsLockCheck.IsChecked ?? false)
                                {
                                    ceInstructions.UstnWorkspaceStandardsLock = true;
                                }
                                else
                                {
                                    ceInstructions.UstnWorkspaceStandardsLock = false;
                                }
                            }
                            // The workspaces list is stored as typed, without FormatConfigValue.
                            if (!string.IsNullOrEmpty(ImagePathCombo.Text))
                            {
                                ceInstructions.UstnWorkspacesListValue = ImagePathCombo.Text;
                                if (UstnWorkspacesListLockCheck.IsChecked ?? false)
                                {
                                    ceInstructions.UstnWorkspacesListLock = true;
                                }
                                else
                                {
                                    ceInstructions.UstnWorkspacesListLock = false;
                                }
                            }
                            if (!string.IsNullOrEmpty(UstnWorksetsRootPwBox.Text))
                            {
                                // When the text starts with the first token and contains the
                                // second, everything before the first '$' is dropped. For example,
                                // "abc$(X)" becomes "$(X)" before formatting. If the text passes
                                // both tests but has no '$', IndexOf returns -1, Substring throws,
                                // and the outer catch reports the error. In that case nothing is
                                // written.
                                if (UstnWorksetsRootPwBox.Text.StartsWith(CallerValidator.cs(607445407)) && UstnWorksetsRootPwBox.Text.Contains(CallerValidator.cs(607438984)))
                                {
                                    ceInstructions.UstnWorksetsRootPwValue = FormatConfigValue(UstnWorksetsRootPwBox.Text.Substring(UstnWorksetsRootPwBox.Text.IndexOf('$')));
                                }
                                else
                                {
                                    ceInstructions.UstnWorksetsRootPwValue = FormatConfigValue(UstnWorksetsRootPwBox.Text);
                                }
                                if (UstnWorksetsRootPwLockCheck.IsChecked ?? false)
                                {
                                    ceInstructions.UstnWorksetsRootPwLock = true;
                                }
                                else
                                {
                                    ceInstructions.UstnWorksetsRootPwLock = false;
                                }
                            }
                            if (!string.IsNullOrEmpty(LibraryPathCombo.Text))
                            {
                                ceInstructions.UstnWorksetsRootNoPwValue = FormatConfigValue(LibraryPathCombo.Text);
                                if (UstnWorksetsRootNoPwLockCheck.IsChecked ?? false)
                                {
                                    ceInstructions.UstnWorksetsRootNoPwLock = true;
                                }
                                else
                                {
                                    ceInstructions.UstnWorksetsRootNoPwLock = false;
                                }
                            }
                            // Same prefix stripping as the workset root above, but the result is
                            // stored without FormatConfigValue.
                            if (!string.IsNullOrEmpty(UstnWorksetNamePwBox.Text))
                            {
                                if (UstnWorksetNamePwBox.Text.StartsWith(CallerValidator.cs(607445407)) && UstnWorksetNamePwBox.Text.Contains(CallerValidator.cs(607438984)))
                                {
                                    ceInstructions.UstnWorksetNamePwValue = UstnWorksetNamePwBox.Text.Substring(UstnWorksetNamePwBox.Text.IndexOf('$'));
                                }
                                else
                                {
                                    ceInstructions.UstnWorksetNamePwValue = UstnWorksetNamePwBox.Text;
                                }
                                if (UstnWorksetNamePwLockCheck.IsChecked ?? false)
                                {
                                    ceInstructions.UstnWorksetNamePwLock = true;
                                }
                                else
                                {
                                    ceInstructions.UstnWorksetNamePwLock = false;
                                }

                            }
                            if (!string.IsNullOrEmpty(DllPathCombo.Text))
                            {
                                ceInstructions.UstnWorksetRootValue = FormatConfigValue(DllPathCombo.Text);
                                if (UstnWorksetRootLockCheck.IsChecked ?? false)
                                {
                                    ceInstructions.UstnWorksetRootLock = true;
                                }
                                else
                                {
                                    ceInstructions.UstnWorksetRootLock = false;
                                }
                            }
                            if (!string.IsNullOrEmpty(ExtraPathCombo.Text))
                            {
                                ceInstructions.UstnWorksetStandardsValue = FormatConfigValue(ExtraPathCombo.Text);
                                if (UstnWorksetStandardsLockCheck.IsChecked ?? false)
                                {
                                    ceInstructions.UstnWorksetStandardsLock = true;
                                }
                                else
                                {
                                    ceInstructions.UstnWorksetStandardsLock = false;
                                }
                            }
                            // The worksets list is stored as typed, without FormatConfigValue.
                            if (!string.IsNullOrEmpty(ProfilePathCombo.Text))
                            {
                                ceInstructions.UstnWorksetsListValue = ProfilePathCombo.Text;
                                if (UstnWorksetsListLockCheck.IsChecked ?? false)
                                {
                                    ceInstructions.UstnWorksetsListLock = true;
                                }
                                else
                                {
                                    ceInstructions.UstnWorksetsListLock = false;
                                }
                            }
                            if (!string.IsNullOrEmpty(ThemePathCombo.Text))
                            {
                                ceInstructions.UstnWorksetDgnsValue = FormatConfigValue(ThemePathCombo.Text);
                                if (UstnWorksetDgnsLockCheck.IsChecked ?? false)
                                {
                                    ceInstructions.UstnWorksetDgnsLock = true;
                                }
                                else
                                {
                                    ceInstructions.UstnWorksetDgnsLock = false;
                                }
                            }
                            if (!string.IsNullOrEmpty(SamplePathCombo.Text))
                            {
                                ceInstructions.UstnWorksetOutValue = FormatConfigValue(SamplePathCombo.Text);
                                if (UstnWorksetOutLockCheck.IsChecked ?? false)
                                {
                                    ceInstructions.UstnWorksetOutLock = true;
                                }
                                else
                                {
                                    ceInstructions.UstnWorksetOutLock = false;
                                }
                            }
                            if (!string.IsNullOrEmpty(TestPathCombo.Text))
                            {
                                ceInstructions.UstnWorksetsDgnWsRootValue = FormatConfigValue(TestPathCombo.Text);
                                if (UstnWorksetsDgnWsRootLockCheck.IsChecked ?? false)
                                {
                                    ceInstructions.UstnWorksetsDgnWsRootLock = true;
                                }
                                else
                                {
                                    ceInstructions.UstnWorksetsDgnWsRootLock = false;
                                }
                            }
                            // This value is stored as typed, while its root in the block above is
                            // formatted.
                            if (!string.IsNullOrEmpty(BuildPathCombo.Text))
                            {
                               ceInstructions.UstnWorksetDgnWsValue = BuildPathCombo.Text;
                                if (UstnWorksetDgnWsLockCheck.IsChecked ?? false)
                                {
                                    ceInstructions.UstnWorksetDgnWsLock = true;
                                }
                                else
                                {
                                    ceInstructions.UstnWorksetDgnWsLock = false;
                                }
                            }
                            // Additional content and the ProjectWise location are set only when
                            // non-empty, so empty boxes leave the object's defaults.
                            if (!string.IsNullOrEmpty(ThirdAdditionalContentBox.Text))
                            {
                                ceInstructions.AdditionalContent = ThirdAdditionalContentBox.Text;
                            }
                            if (!string.IsNullOrEmpty(ProjectPathCombo.Text))
                            {
                                ceInstructions.ProjectWiseCfgLocation = ProjectPathCombo.Text;
                            }
                            ceInstructions.CreateEncryptedOrdComposerFile();
                            break;
                        case string selected when selected == CallerValidator.cs(607440424):
                            // The instruction name is not checked in this case. An empty name
                            // gives a file name made of the prefix and suffix alone.
                            string msProjectInstructionFile = CallerValidator.cs(607443413) + SsInstructionNameBox.Text + CallerValidator.cs(607440590);
                            instructionsFilePath = string.Empty;
                            try
                            {
                                instructionsFilePath = System.IO.Path.Combine(GlobalVariables.localAppInstructionsPath, msProjectInstructionFile);
                            }
                            catch
                            {
                                UiHelper.ShowOnUiThread(CallerValidator.cs(607438941), GlobalVariables.appName);
                                return;
                            }
                            BentleySsInstructions ssInstructions = new BentleySsInstructions(instructionsFilePath);
                            ssInstructions.HarmonyInstructionName = SsInstructionNameBox.Text;
                            // The product name is the combo text itself, i.e. the value this case
                            // matched on.
                            ssInstructions.ProductName = ProductComboBox.Text;
                            ssInstructions.IncludeValue = SsIncludeValueBox.Text;
                            ssInstructions.AdditionalContent = SsAdditionalContentBox.Text;
                            ssInstructions.ProjectWiseCfgLocation = SsProjectWiseCfgBox.Text;
                            // Unlike the other cases, this case requires no field and can write
                            // with every box empty.
                            ssInstructions.CreateEncryptedSsComposerFile();
                            break;
                    } //EndSwitch

                    // Runs after any case that reaches its break, and also when the combo text
                    // matches no case. In that situation no file is written, yet the message still
                    // appears and the folder is still opened.
                    UiHelper.ShowOnUiThread(CallerValidator.cs(607438976) + GlobalVariables.localAppInstructionsPath, GlobalVariables.appName);


                    // Starting a process with a folder path opens it in the shell's file browser.
                    // A missing folder makes Process.Start throw, which the catch below logs and
                    // shows.
                    System.Diagnostics.Process.Start(GlobalVariables.localAppInstructionsPath);
                }
            }
            catch (Exception ex)
            {
                SolutionTools.Log(CallerValidator.cs(607439192) + ex.Message);
                UiHelper.ShowOnUiThread(ex.Message, GlobalVariables.appName);
            }
        }
        /// <summary>
        /// Selection-changed handler. It clears the inputs, then shows only the panel for the
        /// chosen product and enables the apply button.
        /// </summary>
        private void ShowProductPanels(object sender, RoutedEventArgs e)
        {
            try
            {
                // Inputs are cleared before the panels switch, so values typed for one product are
                // not carried into another product's file.
                ResetInputs();
                // Throws NullReferenceException if the sender is not a ComboBox, if nothing is
                // selected, or if the item is not a ComboBoxItem. That exception is only logged:
                // the user sees no message, and the panels stay as they were.
                string selectedProduct = ((sender as System.Windows.Controls.ComboBox).SelectedItem as System.Windows.Controls.ComboBoxItem).Content as string;

                // OptionsPanel is hidden in every case. A value that matches no case changes no
                // panel and leaves ApplyButton as it was, although ResetInputs has already run.
                switch (selectedProduct)
                {
                    case string selected when selected == CallerValidator.cs(607450136):
                        FirstProductPanel.Visibility = System.Windows.Visibility.Visible;
                        SecondProductPanel.Visibility = System.Windows.Visibility.Hidden;
                        OptionsPanel.Visibility = System.Windows.Visibility.Hidden;
                        ThirdProductPanel.Visibility = System.Windows.Visibility.Hidden;
                        FourthProductPanel.Visibility = System.Windows.Visibility.Hidden;
                        ApplyButton.IsEnabled = true;
                        break;
                    case string selected when selected == CallerValidator.cs(607440414):
                        SecondProductPanel.Visibility = System.Windows.Visibility.Visible;
                        FirstProductPanel.Visibility = System.Windows.Visibility.Hidden;
                        OptionsPanel.Visibility = System.Windows.Visibility.Hidden;
                        ThirdProductPanel.Visibility = System.Windows.Visibility.Hidden;
                        FourthProductPanel.Visibility = System.Windows.Visibility.Hidden;
                        ApplyButton.IsEnabled = true;
                        break;
                    case string selected when selected == CallerValidator.cs(607440390):
                        ThirdProductPanel.Visibility = System.Windows.Visibility.Visible;
                        FirstProductPanel.Visibility = System.Windows.Visibility.Hidden;
                        OptionsPanel.Visibility = System.Windows.Visibility.Hidden;
                        SecondProductPanel.Visibility = System.Windows.Visibility.Hidden;
                        FourthProductPanel.Visibility = System.Windows.Visibility.Hidden;
                        ApplyButton.IsEnabled = true;
                        break;
                    case string selected when selected == CallerValidator.cs(607440424):
                        FourthProductPanel.Visibility = System.Windows.Visibility.Visible;
                        ThirdProductPanel.Visibility = System.Windows.Visibility.Hidden;
                        FirstProductPanel.Visibility = System.Windows.Visibility.Hidden;
                        OptionsPanel.Visibility = System.Windows.Visibility.Hidden;
                        SecondProductPanel.Visibility = System.Windows.Visibility.Hidden;
                        ApplyButton.IsEnabled = true;
                        break;
                }//EndSwitch
            }
            catch (Exception ex)
            {
                SolutionTools.Log(CallerValidator.cs(607439208) + ex.Message);
            }
        }
    }
}
