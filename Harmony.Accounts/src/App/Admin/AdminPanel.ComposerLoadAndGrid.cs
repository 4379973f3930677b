#pragma warning disable
namespace App.Admin
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using Harmony.Common;
    using Harmony.Desktop;
    using Harmony.DesignApps;
    using Harmony.ProjectWise.Retrieve;
    using MahApps.Metro.IconPacks;
    using Microsoft.Win32;
    using System.Windows.Markup;
    using System.Windows.Data;
    using System.Collections.Generic;
    using System.Windows.Media.Animation;
    using Accounts;

    public sealed partial class AdminPanel : UserControl, IComponentConnector, IStyleConnector
    {
        private void LoadComposerFields(object sender, RoutedEventArgs e)
        {
            try
            {
                // Fields are cleared first because each value below is written only when
                // non-empty. Without the clear, values from a previously loaded file would stay on
                // screen.
                ClearComposerFields();
                string composerFile = FileDialogHelper.PickFilePath();
                // The file is read only when the selector result differs from the marker it
                // returns for a cancelled pick. Otherwise the handler leaves the fields cleared and
                // does nothing more.
                if (composerFile != CallerValidator.cs(607444072))
                {
                    string platform = XmlTools.GetDesignAppPlatform(composerFile);
                    // A file whose platform cannot be read stops after the message. The fields
                    // stay cleared.
                    if (string.IsNullOrEmpty(platform))
                    {
                        MessageBox.Show(StringLookup.Get(1220819735), GlobalVariables.appName);
                        return;
                    }
                    if (platform == StringLookup.Get(1220811394))
                    {
                        string productType = XmlTools.GetAutodeskProductType(composerFile);
                        // Product types matching neither branch fall through with no fields filled
                        // and no message.
                        if (productType == StringLookup.Get(1220811455))
                        {
                            AcadComposerFile primaryComposer = new AcadComposerFile(composerFile);
                            primaryComposer.ReadAcadComposerFile();
                            ProductSelector.Text = StringLookup.Get(1220811455);
                            if (!string.IsNullOrEmpty(primaryComposer.AcadProfileName))
                            {
                                AcadProfileNameBox.Text = primaryComposer.AcadProfileName;
                            }
                            if (!string.IsNullOrEmpty(primaryComposer.AcadProductVersion))
                            {
                                AcadVersionSelector.Text = primaryComposer.AcadProductVersion;
                            }
                            if (!string.IsNullOrEmpty(primaryComposer.AcadMainCui))
                            {
                                AcadMainCuiBox.Text = primaryComposer.AcadMainCui;
                            }
                            if (!string.IsNullOrEmpty(primaryComposer.AcadEnterpriseCui))
                            {
                                AcadEnterpriseCuiBox.Text = primaryComposer.AcadEnterpriseCui;
                            }
                            if (!string.IsNullOrEmpty(primaryComposer.AcadTrustedPathValue))
                            {
                                AcadTrustedPathBox.Text = primaryComposer.AcadTrustedPathValue;
                            }
                            if (!string.IsNullOrEmpty(primaryComposer.AcadSupportPathValue))
                            {
                                AcadSupportPathBox.Text = primaryComposer.AcadSupportPathValue;
                                // The append check is only ever unchecked here, never checked. Its
                                // checked state is whatever the clear step left.
                                if (!primaryComposer.AcadSupportPathAppend)
                                {
                                    AcadSupportPathAppendCheck.IsChecked = false;
                                }
                            }
                            if (!string.IsNullOrEmpty(primaryComposer.AcadPlotSpoolerPathValue))
                            {
                                AcadPlotSpoolerPathBox.Text = primaryComposer.AcadPlotSpoolerPathValue;
                            }
                            if (!string.IsNullOrEmpty(primaryComposer.AcadPrinterConfigurationValue))
                            {
                                AcadPrinterConfigBox.Text = primaryComposer.AcadPrinterConfigurationValue;
                            }
                            if (!string.IsNullOrEmpty(primaryComposer.AcadPrinterDescriptionValue))
                            {
                                AcadPrinterDescriptionBox.Text = primaryComposer.AcadPrinterDescriptionValue;
                            }
                            if (!string.IsNullOrEmpty(primaryComposer.AcadPlotStyleLocationValue))
                            {
                                AcadPlotStyleLocationBox.Text = primaryComposer.AcadPlotStyleLocationValue;
                            }
                            if (!string.IsNullOrEmpty(primaryComposer.AcadTemplatesLocationValue))
                            {
                                AcadTemplatesLocationBox.Text = primaryComposer.AcadTemplatesLocationValue;
                            }
                            if (!string.IsNullOrEmpty(primaryComposer.AcadSheetSetTemplatesLocationValue))
                            {
                                AcadSheetSetTemplatesBox.Text = primaryComposer.AcadSheetSetTemplatesLocationValue;
                            }
                            if (!string.IsNullOrEmpty(primaryComposer.AcadQnewTemplateValue))
                            {
                                AcadQnewTemplateBox.Text = primaryComposer.AcadQnewTemplateValue;
                            }
                            if (!string.IsNullOrEmpty(primaryComposer.AcadSheetTemplateValue))
                            {
                                AcadSheetTemplateBox.Text = primaryComposer.AcadSheetTemplateValue;
                            }
                            if (!string.IsNullOrEmpty(primaryComposer.AcadLogFileLocationValue))
                            {
                                AcadLogFileLocationBox.Text = primaryComposer.AcadLogFileLocationValue;
                            }
                            if (!string.IsNullOrEmpty(primaryComposer.AcadTempFileLocationValue))
                            {
                                AcadTempFileLocationBox.Text = primaryComposer.AcadTempFileLocationValue;
                            }
                            if (!string.IsNullOrEmpty(primaryComposer.AcadTempXrefFileLocationValue))
                            {
                                AcadTempXrefLocationBox.Text = primaryComposer.AcadTempXrefFileLocationValue;
                            }
                            if (!string.IsNullOrEmpty(primaryComposer.AcadAutoSaveLocationValue))
                            {
                                AcadAutoSaveLocationBox.Text = primaryComposer.AcadAutoSaveLocationValue;
                            }
                            if (!string.IsNullOrEmpty(primaryComposer.AcadToolPalettesPathValue))
                            {
                                AcadToolPalettesPathBox.Text = primaryComposer.AcadToolPalettesPathValue;
                                if (!primaryComposer.AcadToolPalettesPathAppend)
                                {
                                    AcadToolPalettesAppendCheck.IsChecked = false;
                                }
                            }
                            if (!string.IsNullOrEmpty(primaryComposer.AdditionalContent))
                            {
                                AcadAdditionalContentBox.Text = primaryComposer.AdditionalContent;
                            }
                            if (!string.IsNullOrEmpty(primaryComposer.CadworxProductName))
                            {
                                // The stored product name is decoded for display. The version is
                                // copied only when a name is present.
                                CadworxProductSelector.Text = CodeTranslator.TranslateCode(primaryComposer.CadworxProductName);
                                CadworxVersionSelector.Text = primaryComposer.CadworxProductVersion;
                            }
                        }
                        else if (productType == StringLookup.Get(1220811405))
                        {
                            AcadComposerFile secondaryComposer = new AcadComposerFile(composerFile);
                            secondaryComposer.ReadAcadComposerFile();
                            // The selector shows a different resource string from the one the
                            // product type was matched against.
                            ProductSelector.Text = StringLookup.Get(1220818036);
                            if (!string.IsNullOrEmpty(secondaryComposer.AcadProfileName))
                            {
                                AcadSecondaryProfileBox.Text = secondaryComposer.AcadProfileName;
                            }
                            if (!string.IsNullOrEmpty(secondaryComposer.AcadProductVersion))
                            {
                                AcadSecondaryVersionSelector.Text = secondaryComposer.AcadProductVersion;
                            }
                            // Any unit value other than this one, including an empty value,
                            // selects metric.
                            if (secondaryComposer.UnitOfMeasure == StringLookup.Get(1220819641))
                            {
                                ImperialUnitsRadio.IsChecked = true;
                            }
                            else
                            {
                                MetricUnitsRadio.IsChecked = true;
                            }
                            if (!string.IsNullOrEmpty(secondaryComposer.AcadMainCui))
                            {
                                AcadSecondaryMainCuiBox.Text = secondaryComposer.AcadMainCui;
                            }
                            if (!string.IsNullOrEmpty(secondaryComposer.AcadEnterpriseCui))
                            {
                                AcadSecondaryEnterpriseCuiBox.Text = secondaryComposer.AcadEnterpriseCui;
                            }
                            if (!string.IsNullOrEmpty(secondaryComposer.AcadSupportPathValue))
                            {
                                AcadSecondarySupportPathBox.Text = secondaryComposer.AcadSupportPathValue;
                                if (!secondaryComposer.AcadSupportPathAppend)
                                {
                                    AcadSecondarySupportAppendCheck.IsChecked = false;
                                }
                            }
                            if (!string.IsNullOrEmpty(secondaryComposer.AcadTrustedPathValue))
                            {
                                AcadSecondaryTrustedPathBox.Text = secondaryComposer.AcadTrustedPathValue;
                            }
                            if (!string.IsNullOrEmpty(secondaryComposer.AcadPlotSpoolerPathValue))
                            {
                                AcadSecondaryPlotSpoolerBox.Text = secondaryComposer.AcadPlotSpoolerPathValue;
                            }
                            if (!string.IsNullOrEmpty(secondaryComposer.AcadPrinterConfigurationValue))
                            {
                                AcadSecondaryPrinterConfigBox.Text = secondaryComposer.AcadPrinterConfigurationValue;
                            }
                            if (!string.IsNullOrEmpty(secondaryComposer.AcadPrinterDescriptionValue))
                            {
                                AcadSecondaryPrinterDescriptionBox.Text = secondaryComposer.AcadPrinterDescriptionValue;
                            }
                            if (!string.IsNullOrEmpty(secondaryComposer.AcadPlotStyleLocationValue))
                            {
                                AcadSecondaryPlotStyleBox.Text = secondaryComposer.AcadPlotStyleLocationValue;
                            }
                            if (!string.IsNullOrEmpty(secondaryComposer.AcadTemplatesLocationValue))
                            {
                                AcadSecondaryTemplatesBox.Text = secondaryComposer.AcadTemplatesLocationValue;
                            }
                            if (!string.IsNullOrEmpty(secondaryComposer.AcadSheetSetTemplatesLocationValue))
                            {
                                AcadSecondarySheetSetTemplatesBox.Text = secondaryComposer.AcadSheetSetTemplatesLocationValue;
                            }
                            if (!string.IsNullOrEmpty(secondaryComposer.AcadQnewTemplateValue))
                            {
                                AcadSecondaryQnewTemplateBox.Text = secondaryComposer.AcadQnewTemplateValue;
                            }
                            if (!string.IsNullOrEmpty(secondaryComposer.AcadSheetTemplateValue))
                            {
                                AcadSecondarySheetTemplateBox.Text = secondaryComposer.AcadSheetTemplateValue;
                            }
                            if (!string.IsNullOrEmpty(secondaryComposer.AcadLogFileLocationValue))
                            {
                                AcadSecondaryLogFileBox.Text = secondaryComposer.AcadLogFileLocationValue;
                            }
                            if (!string.IsNullOrEmpty(secondaryComposer.AcadTempFileLocationValue))
                            {
                                AcadSecondaryTempFileBox.Text = secondaryComposer.AcadTempFileLocationValue;
                            }
                            if (!string.IsNullOrEmpty(secondaryComposer.AcadTempXrefFileLocationValue))
                            {
                                AcadSecondaryTempXrefBox.Text = secondaryComposer.AcadTempXrefFileLocationValue;
                            }
                            if (!string.IsNullOrEmpty(secondaryComposer.AcadAutoSaveLocationValue))
                            {
                                AcadSecondaryAutoSaveBox.Text = secondaryComposer.AcadAutoSaveLocationValue;
                            }
                            if (!string.IsNullOrEmpty(secondaryComposer.AcadToolPalettesPathValue))
                            {
                                AcadSecondaryToolPalettesBox.Text = secondaryComposer.AcadToolPalettesPathValue;
                                if (!secondaryComposer.AcadToolPalettesPathAppend)
                                {
                                    AcadSecondaryToolPalettesAppendCheck.IsChecked = false;
                                }
                            }
                            if (!string.IsNullOrEmpty(secondaryComposer.C3dPipeNetworkPipeCatalog))
                            {
                                C3dPipeNetworkPipeCatalogBox.Text = secondaryComposer.C3dPipeNetworkPipeCatalog;
                            }
                            if (!string.IsNullOrEmpty(secondaryComposer.C3dPipeNetworkStructureCatalog))
                            {
                                C3dPipeNetworkStructureCatalogBox.Text = secondaryComposer.C3dPipeNetworkStructureCatalog;
                            }
                            if (!string.IsNullOrEmpty(secondaryComposer.C3dPressureNetworkCatalogDbFile))
                            {
                                C3dPressureNetworkCatalogBox.Text = secondaryComposer.C3dPressureNetworkCatalogDbFile;
                            }
                            if (!string.IsNullOrEmpty(secondaryComposer.C3dPipeNetworkSharedContentPath))
                            {
                                C3dPipeNetworkSharedContentBox.Text = secondaryComposer.C3dPipeNetworkSharedContentPath;
                            }
                            if (!string.IsNullOrEmpty(secondaryComposer.AdditionalContent))
                            {
                                AcadSecondaryAdditionalContentBox.Text = secondaryComposer.AdditionalContent;
                            }
                            if (!string.IsNullOrEmpty(secondaryComposer.CadworxProductName))
                            {
                                CadworxSecondarySelector.Text = CodeTranslator.TranslateCode(secondaryComposer.CadworxProductName);
                                CadworxSecondaryVersionSelector.Text = secondaryComposer.CadworxProductVersion;
                            }
                        }
                    }
                    else if (platform == StringLookup.Get(1220811365))
                    {
                        string bentleyProductType = XmlTools.GetBentleyProductType(composerFile);
                        // Any Bentley product type other than this one is read as the other
                        // instruction format.
                        if (bentleyProductType == StringLookup.Get(1220819100))
                        {
                            BentleyCeInstructions ceInstructions = new BentleyCeInstructions(composerFile);
                            ceInstructions.ReadOrdComposerFile();
                            // Sets the selector to the product whose panel and Generate branch
                            // handle ConnectEdition files, not to a value read from the file.
                            ProductSelector.Text = "MicroStation";
                            if (ceInstructions.HarmonyInstructionName.StartsWith(StringLookup.Get(1220819095)))
                            {
                                // Drops the first eight characters whenever the name starts with
                                // the prefix resource. The cut is fixed at eight and does not use
                                // the prefix's own length.
                                BentleyCeHarmonyNameBox.Text = ceInstructions.HarmonyInstructionName.Remove(0, 8);
                            }
                            else
                            {
                                BentleyCeHarmonyNameBox.Text = ceInstructions.HarmonyInstructionName;
                            }
                            // Each product check box is set both ways from the file, so none keeps
                            // the state left from an earlier load.
                            if (ceInstructions.Microstation)
                            {
                                MicrostationCheck.IsChecked = true;
                            }
                            else
                            {
                                MicrostationCheck.IsChecked = false;
                            }
                            if (ceInstructions.OpenBridgeModeler)
                            {
                                OpenBridgeModelerCheck.IsChecked = true;
                            }
                            else
                            {
                                OpenBridgeModelerCheck.IsChecked = false;
                            }
                            if (ceInstructions.OpenBuildings)
                            {
                                OpenBuildingsCheck.IsChecked = true;
                            }
                            else
                            {
                                OpenBuildingsCheck.IsChecked = false;
                            }
                            if (ceInstructions.OpenPlantModeler)
                            {
                                OpenPlantModelerCheck.IsChecked = true;
                            }
                            else
                            {
                                OpenPlantModelerCheck.IsChecked = false;
                            }
                            if (ceInstructions.OpenPlantPID)
                            {
                                OpenPlantPidCheck.IsChecked = true;
                            }
                            else
                            {
                                OpenPlantPidCheck.IsChecked = false;
                            }
                            if (ceInstructions.OpenRail)
                            {
                                OpenRailCheck.IsChecked = true;
                            }
                            else
                            {
                                OpenRailCheck.IsChecked = false;
                            }
                            if (ceInstructions.OpenRoads)
                            {
                                OpenRoadsCheck.IsChecked = true;
                            }
                            else
                            {
                                OpenRoadsCheck.IsChecked = false;
                            }
                            if (ceInstructions.OpenSite)
                            {
                                OpenSiteCheck.IsChecked = true;
                            }
                            else
                            {
                                OpenSiteCheck.IsChecked = false;
                            }
                            // These fields are copied even when empty, unlike the Autodesk fields.
                            // Each lock check box is only ever unchecked.
                            UstnConfigurationBox.Text = ceInstructions.UstnConfigurationValue;
                            if (!ceInstructions.UstnConfigurationLock)
                            {
                                UstnConfigurationLockCheck.IsChecked = false;
                            }
                            UstnOrganizationBox.Text = ceInstructions.UstnOrganizationValue;
                            if (!ceInstructions.UstnOrganizationLock)
                            {
                                UstnOrganizationLockCheck.IsChecked = false;
                            }
                            CivilOrganizationRootBox.Text = ceInstructions.CivilOrganizationRootValue;
                            if (!ceInstructions.CivilOrganizationRootLock)
                            {
                                CivilOrganizationRootLockCheck.IsChecked = false;
                            }
                            UstnWorkspacesRootBox.Text = ceInstructions.UstnWorkspacesRootValue;
                            if (!ceInstructions.UstnWorkspacesRootLock)
                            {
                                UstnWorkspacesRootLockCheck.IsChecked = false;
                            }
                            UstnWorkspaceNameBox.Text = ceInstructions.UstnWorkspaceNameValue;
                            if (!ceInstructions.UstnWorkspaceNameLock)
                            {
                                UstnWorkspaceNameLockCheck.IsChecked = false;
                            }
                            UstnWorkspaceRootBox.Text = ceInstructions.UstnWorkspaceRootValue;
                            if (!ceInstructions.UstnWorkspaceRootLock)
                            {
                                UstnWorkspaceRootLockCheck.IsChecked = false;
                            }
                            UstnWorkspaceStandardsBox.Text = ceInstructions.UstnWorkspaceStandardsValue;
                            if (!ceInstructions.UstnWorkspaceStandardsLock)
                            {
                                UstnWorkspaceStandardsLockCheck.IsChecked = false;
                            }
                            UstnWorkspacesListBox.Text = ceInstructions.UstnWorkspacesListValue;
                            if (!ceInstructions.UstnWorkspacesListLock)
                            {
                                UstnWorkspacesListLockCheck.IsChecked = false;
                            }
                            UstnWorksetsRootPwBox.Text = ceInstructions.UstnWorksetsRootPwValue;
                            if (!ceInstructions.UstnWorksetsRootPwLock)
                            {
                                UstnWorksetsRootPwLockCheck.IsChecked = false;
                            }
                            UstnWorksetsRootNoPwBox.Text = ceInstructions.UstnWorksetsRootNoPwValue;
                            if (!ceInstructions.UstnWorksetsRootNoPwLock)
                            {
                                UstnWorksetsRootNoPwLockCheck.IsChecked = false;
                            }
                            UstnWorksetNamePwBox.Text = ceInstructions.UstnWorksetNamePwValue;
                            if (!ceInstructions.UstnWorksetNamePwLock)
                            {
                                UstnWorksetNamePwLockCheck.IsChecked = false;
                            }
                            UstnWorksetNameNoPwBox.Text = ceInstructions.UstnWorksetNameNoPwValue;
                            if (!ceInstructions.UstnWorksetNameNoPwLock)
                            {
                                UstnWorksetNameNoPwLockCheck.IsChecked = false;
                            }
                            UstnWorksetRootBox.Text = ceInstructions.UstnWorksetRootValue;
                            if (!ceInstructions.UstnWorksetRootLock)
                            {
                                UstnWorksetRootLockCheck.IsChecked = false;
                            }
                            UstnWorksetStandardsBox.Text = ceInstructions.UstnWorksetStandardsValue;
                            if (!ceInstructions.UstnWorksetStandardsLock)
                            {
                                UstnWorksetStandardsLockCheck.IsChecked = false;
                            }
                            UstnWorksetsListBox.Text = ceInstructions.UstnWorksetsListValue;
                            if (!ceInstructions.UstnWorksetsListLock)
                            {
                                UstnWorksetsListLockCheck.IsChecked = false;
                            }
                            UstnWorksetDgnsBox.Text = ceInstructions.UstnWorksetDgnsValue;
                            if (!ceInstructions.UstnWorksetDgnsLock)
                            {
                                UstnWorksetDgnsLockCheck.IsChecked = false;
                            }
                            UstnWorksetOutBox.Text = ceInstructions.UstnWorksetOutValue;
                            if (!ceInstructions.UstnWorksetOutLock)
                            {
                                UstnWorksetOutLockCheck.IsChecked = false;
                            }
                            UstnWorksetsDgnWsRootBox.Text = ceInstructions.UstnWorksetsDgnWsRootValue;
                            if (!ceInstructions.UstnWorksetsDgnWsRootLock)
                            {
                                UstnWorksetsDgnWsRootLockCheck.IsChecked = false;
                            }
                            UstnWorksetDgnWsBox.Text = ceInstructions.UstnWorksetDgnWsValue;
                            if (!ceInstructions.UstnWorksetDgnWsLock)
                            {
                                UstnWorksetDgnWsLockCheck.IsChecked = false;
                            }
                            BentleyCeAdditionalContentBox.Text = ceInstructions.AdditionalContent;
                            ProjectWiseCfgBox.Text = ceInstructions.ProjectWiseCfgLocation;
                        }
                        else
                        {
                            BentleySsInstructions ssInstructions = new BentleySsInstructions(composerFile);
                            ssInstructions.ReadSsComposerFile();
                            // The selector takes the product name stored in the file.
                            ProductSelector.Text = ssInstructions.ProductName;
                            if (ssInstructions.HarmonyInstructionName.StartsWith(StringLookup.Get(1220819095)))
                            {
                                // Same fixed eight-character cut as in the ConnectEdition branch,
                                // so both editions show the name the same way.
                                BentleySsHarmonyNameBox.Text = ssInstructions.HarmonyInstructionName.Remove(0, 8);
                            }
                            else
                            {
                                BentleySsHarmonyNameBox.Text = ssInstructions.HarmonyInstructionName;
                            }
                            BentleySsIncludeValueBox.Text = ssInstructions.IncludeValue;
                            BentleySsProjectWiseCfgBox.Text = ssInstructions.ProjectWiseCfgLocation;
                            BentleySsAdditionalContentBox.Text = ssInstructions.AdditionalContent;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading or filling fields is logged and shown. Fields filled
                // before the failure keep their values.
                SolutionTools.Log(StringLookup.Get(1220819172) + ex.Message);
                MessageBox.Show(ex.Message, GlobalVariables.appName);
            }
        }
        private void OnCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            try
            {
                // Any finished cell edit enables saving and sets the modified flag, whatever the
                // column. The source clean-up below runs only for the column whose binding path
                // matches the resource.
                SaveChangesButton.IsEnabled = true;
                SetStandardModified(true);
                DataGridBoundColumn column = e.Column as DataGridBoundColumn;
                if (column != null)
                {
                    // Assumes every DataGridBoundColumn here has a Binding. A null binding would
                    // throw here, and the outer catch would log it.
                    if ((column.Binding as Binding).Path.Path == StringLookup.Get(1220804715))
                    {
                        // Uses the grid's selected item as the edited row. This is not taken from
                        // the event args.
                        StandardInfoModel record = (StandardInfoModel)recordGrid.SelectedItem;
                        // An empty source skips all clean-up and leaves the title untouched.
                        if (!string.IsNullOrEmpty(record.StandardSource))
                        {
                            // Prefix and marker stripping apply to only one infrastructure type.
                            // The subscription check below applies to every type.
                            if (record.StandardInfrastructure == StringLookup.Get(1220806226))
                            {
                                if (record.StandardSource.StartsWith(StringLookup.Get(1220806588)))
                                {
                                    // Removes exactly three leading characters when the source
                                    // starts with the prefix resource, before the marker and trim
                                    // steps run.
                                    record.StandardSource = record.StandardSource.Remove(0, 3);
                                }
                                string marker = StringLookup.Get(1220806582);
                                if (record.StandardSource.Contains(marker))
                                {
                                    // Only the first occurrence of the marker is cut out. Any
                                    // later occurrences stay in the source. For example, with
                                    // marker "X", "aXbXc" becomes "abXc".
                                    int markerIndex = record.StandardSource.IndexOf(marker);
                                    int markerLength = marker.Length;
                                    string head = record.StandardSource.Substring(0, markerIndex);
                                    string tail = record.StandardSource.Substring(markerIndex + markerLength);
                                    record.StandardSource = head + tail;
                                }
                                // Trims spaces and backslashes from both ends. This happens after
                                // the prefix and marker removal, so a separator left dangling by
                                // those cuts is stripped too.
                                record.StandardSource = record.StandardSource.Trim(' ', '\\');
                            }
                            // The match ignores case. Sources of this kind need the subscription
                            // type checked just below. Otherwise they only have their trailing id
                            // removed before the title is taken.
                            if (record.StandardSource.IndexOf(StringLookup.Get(1220819155), System.StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                if (GlobalVariables.subscriptionType != StringLookup.Get(1220818977))
                                {
                                    MessageBox.Show(StringLookup.Get(1220818999), GlobalVariables.appName);
                                    // Clearing the source and returning early means the title and
                                    // display title keep their earlier values for this row.
                                    record.StandardSource = string.Empty;
                                    return;
                                }
                                record.StandardSource = AppBootstrap.ExtractSegment(record.StandardSource);
                            }
                            // The title is the text after the last backslash. For example, "A\B\C"
                            // gives "C", and a source with no backslash becomes its own title. A
                            // source ending in a backslash yields an empty title.
                            record.StandardTitle = record.StandardSource.Split('\\').Last();
                            record.StandardDisplayTitle = record.StandardTitle;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SolutionTools.Log(StringLookup.Get(1220819333) + ex.Message);
            }
        }
        private void TryApplySelected()
        {
            // Applies the selected row only while the modified flag is set. The edit and browse
            // handlers set this flag when they change a row. The flag is cleared after the apply
            // call returns.
            if (IsStandardModified())
            {
                try
                {
                    StandardInfoModel selected = recordGrid.SelectedItem as StandardInfoModel;
                    ApplyStandardAsync(selected);
                    // The flag is cleared right after ApplyStandardAsync is called, not when its
                    // work completes. If the call throws, the flag stays set.
                    SetStandardModified(false);
                }
                catch (Exception ex)
                {
                    SolutionTools.Log(StringLookup.Get(1220819426) + ex.Message);
                }
            }
        }
        private bool IsStandardComplete(StandardInfoModel record)
        {
            // A standard is complete only when both source and target are non-empty.
            // Whitespace-only values count as present.
            if (string.IsNullOrEmpty(record.StandardSource) || string.IsNullOrEmpty(record.StandardTarget))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Failures while clearing the sort are ignored on purpose, so the grid stays usable.
        /// </summary>
        private void ClearSortOrder()
        {
            try
            {
                recordGrid.Items.SortDescriptions.Clear();
            }
            catch
            {
            }
        }
        private void SortByColumn(int columnIndex)
        {
            try
            {
                // An out-of-range columnIndex throws and is silently swallowed, leaving the
                // previous sort in place.
                DataGridColumn sortColumn = recordGrid.Columns[columnIndex];
                recordGrid.Items.SortDescriptions.Clear();
                // Sorts ascending on the column's SortMemberPath. The column's header binding is
                // not used.
                recordGrid.Items.SortDescriptions.Add(new SortDescription(sortColumn.SortMemberPath, ListSortDirection.Ascending));
                // Clears every column's sort arrow so only the sorted column shows one.
                foreach (DataGridColumn column in recordGrid.Columns)
                {
                    column.SortDirection = null;
                }
                sortColumn.SortDirection = ListSortDirection.Ascending;
                // Refresh re-applies the new sort description to the visible items.
                recordGrid.Items.Refresh();
            }
            catch
            {
            }
        }
        private void RefreshFromCloud(object sender, RoutedEventArgs e)
        {
            try
            {
                // Pending edits of the selected row are applied before the standards are refreshed
                // and the grid is reloaded. Otherwise the reload could discard them.
                TryApplySelected();
                CatalogueSynchroniser dataProvider = new CatalogueSynchroniser();
                dataProvider.RefreshFromCloud();
                LoadGridData();
            }
            catch (Exception ex)
            {
                SolutionTools.Log(StringLookup.Get(1220819245) + ex.Message);
                MessageBox.Show(ex.Message.ToString(), GlobalVariables.appName);
            }
        }
        private void OnRowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            try
            {
                // Applies the selected row when a row edit ends, whether or not the modified flag is
                // set. Unlike TryApplySelected, it leaves the flag alone.
                StandardInfoModel selected = recordGrid.SelectedItem as StandardInfoModel;
                ApplyStandardAsync(selected);
            }
            catch (Exception ex)
            {
                SolutionTools.Log(StringLookup.Get(1220819229) + ex.Message);
            }
        }
        private void TrackSelectedStandards(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // SelectionChanged also bubbles up from selectors inside the grid's cells. Only
                // events raised by the grid itself may change SelectedRecords.
                if (e.OriginalSource != sender)
                {
                    return;
                }
                // SelectedRecords mirrors the grid's multi-selection by adding and removing the
                // changed items. The playlist export reads this list.
                foreach (StandardInfoModel added in e.AddedItems)
                {
                    SelectedRecords.Add(added);
                }
                foreach (StandardInfoModel removed in e.RemovedItems)
                {
                    SelectedRecords.Remove(removed);
                }
            }
            catch (Exception ex)
            {
                SolutionTools.Log(StringLookup.Get(1220819314) + ex.Message);
            }
        }
        private void WarnOnRestrictedSelection(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // A direct cast is used. A selected item of another type throws and is reported by
                // the catch below.
                StandardInfoModel selected = (StandardInfoModel)recordGrid.SelectedItem;
                if (selected == null)
                {
                    return;
                }
                // Only the two infrastructure types compared here are restricted. When the
                // subscription type differs, the row's infrastructure is reset to empty after the
                // message.
                if (selected.StandardInfrastructure == StringLookup.Get(1220807244) || selected.StandardInfrastructure == StringLookup.Get(1220806226))
                {
                    if (GlobalVariables.subscriptionType != StringLookup.Get(1220818977))
                    {
                        MessageBox.Show(selected.StandardInfrastructure + StringLookup.Get(1220820642), GlobalVariables.appName);
                        ClearInfrastructure(selected);
                    }
                }
            }
            catch (Exception ex)
            {
                SolutionTools.Log(ex.Message);
                MessageBox.Show(ex.Message.ToString(), GlobalVariables.appName);
            }
        }
        private void ClearInfrastructure(StandardInfoModel record)
        {
            try
            {
                // Only the infrastructure field is cleared. The source, target and title already
                // on the row are kept.
                record.StandardInfrastructure = string.Empty;
            }
            catch (Exception ex)
            {
                SolutionTools.Log(StringLookup.Get(1220820729) + ex.Message);
            }
        }
        private void AddStandard(object sender, RoutedEventArgs e)
        {
            // The first CommitEdit commits the pending cell edit and the second commits the row.
            // This way, the row being edited is saved before a new one is appended.
            recordGrid.CommitEdit();
            recordGrid.CommitEdit();
            recordGrid.Items.Refresh();
            StandardInfoModel newRecord = new StandardInfoModel();
            // The empty id marks the row as new. The loop below relies on it to find and select
            // the row.
            newRecord.StandardId = string.Empty;
            ObservedRecords.Add(newRecord);
            recordGrid.Items.Refresh();
            // Selects the first row whose StandardId is empty. This is the new row only if no
            // existing row also has an empty id. Otherwise an older row is selected and scrolled
            // to.
            for (int index = 0; index < recordGrid.Items.Count; index++)
            {
                if (string.IsNullOrEmpty((recordGrid.Items[index] as StandardInfoModel).StandardId))
                {
                    object item = recordGrid.Items[index];
                    recordGrid.SelectedItem = item;
                    recordGrid.ScrollIntoView(item);
                    return;
                }
            }
        }
        private void ShowProgressWindow()
        {
            // Disables the whole panel while the progress window is open, so no further grid input
            // can start competing work.
            this.IsEnabled = false;
            loadingWindow = new ProgressWindow();
            loadingWindow.Show();
        }
        private void HideProgressWindow()
        {
            // Sets the bar to 100, which closes the progress window, and re-enables the panel.
            loadingWindow.UpdateProgress(100);
            this.IsEnabled = true;
        }
        private void ExportPlaylist(object sender, RoutedEventArgs e)
        {
            try
            {
                // Applies pending edits of the selected row first, so the exported playlist
                // reflects them.
                TryApplySelected();
                // SelectedRecords holds the standards selected in the grid. With none selected,
                // nothing is exported.
                if (SelectedRecords.Count == 0)
                {
                    MessageBox.Show(StringLookup.Get(1220817914), GlobalVariables.appName);
                    return;
                }
                // This overload exports only the selected standards. The licensed export below
                // calls the parameterless overload instead.
                AppBootstrap.WritePlaylist(SelectedRecords);
                MessageBox.Show(StringLookup.Get(1220820543) + GlobalVariables.playlistOutputPath, GlobalVariables.appName);
                // Opens the output path with the shell's default handler. A missing path throws,
                // and the catch shows the generic failure message.
                Process.Start(GlobalVariables.playlistOutputPath);
            }
            catch (Exception ex)
            {
                SolutionTools.Log(StringLookup.Get(1220820501) + ex.Message);
                MessageBox.Show(StringLookup.Get(1220820552), GlobalVariables.appName);
            }
        }
        private void ExportLicensedPlaylist(object sender, RoutedEventArgs e)
        {
            try
            {
                TryApplySelected();
                // The licensed export runs only for the subscription type compared here. The check
                // comes after pending edits are applied, so those edits still go through.
                if (GlobalVariables.subscriptionType != StringLookup.Get(1220818977))
                {
                    MessageBox.Show(StringLookup.Get(1220820924), GlobalVariables.appName);
                    return;
                }
                AppBootstrap.WritePlaylistPause();
                MessageBox.Show(StringLookup.Get(1220820988) + GlobalVariables.playlistOutputPath, GlobalVariables.appName);
                Process.Start(GlobalVariables.playlistOutputPath);
            }
            catch (Exception ex)
            {
                SolutionTools.Log(StringLookup.Get(1220820944) + ex.Message);
                MessageBox.Show(StringLookup.Get(1220820760), GlobalVariables.appName);
            }
        }
        private void BrowseStandardSource(object sender, RoutedEventArgs e)
        {
            try
            {
                // Assumes a row is selected. With none selected, the null dereference below is
                // reported through the catch.
                StandardInfoModel selected = (StandardInfoModel)recordGrid.SelectedItem;
                // Puts the row into edit mode so that RowEditEnding fires and applies the changed
                // source later.
                recordGrid.BeginEdit();
                if (selected.StandardInfrastructure == StringLookup.Get(1220806974))
                {
                    CredentialDialog datasourceDialog = new CredentialDialog(selected.StandardSource);
                    bool? dialogResult = datasourceDialog.ShowDialog();
                    // True only when the dialog returned true. A false or null result leaves the
                    // row unchanged.
                    if (dialogResult == true)
                    {
                        // Builds the source as datasource, separator resource, then path. Other
                        // code that splits the source depends on this order.
                        selected.StandardSource = datasourceDialog.GetDomain() + StringLookup.Get(1220818162) + datasourceDialog.GetUser();
                        SaveChangesButton.IsEnabled = true;
                        SetStandardModified(true);
                    }
                    // The three dialog branches return whether or not the dialog was accepted.
                    // This skips the folder and datasource checks below.
                    return;
                }
                if (selected.StandardInfrastructure == StringLookup.Get(1220807118))
                {
                    TripleSegmentDialog threePartDialog = new TripleSegmentDialog(selected.StandardSource);
                    bool? dialogResult = threePartDialog.ShowDialog();
                    if (dialogResult == true)
                    {
                        // Joins three parts with the same separator resource, in dialog order.
                        selected.StandardSource = threePartDialog.GetFirstSegment() + StringLookup.Get(1220818162) + threePartDialog.GetSecondSegment() + StringLookup.Get(1220818162) + threePartDialog.GetThirdSegment();
                        SaveChangesButton.IsEnabled = true;
                        SetStandardModified(true);
                    }
                    return;
                }
                if (selected.StandardInfrastructure == StringLookup.Get(1220807120))
                {
                    PairSegmentDialog twoPartDialog = new PairSegmentDialog(selected.StandardSource);
                    bool? dialogResult = twoPartDialog.ShowDialog();
                    if (dialogResult == true)
                    {
                        // Joins two parts with the same separator resource.
                        selected.StandardSource = twoPartDialog.GetFirstSegment() + StringLookup.Get(1220818162) + twoPartDialog.GetSecondSegment();
                        SaveChangesButton.IsEnabled = true;
                        SetStandardModified(true);
                    }
                    return;
                }
                if (selected.StandardInfrastructure == StringLookup.Get(1220807244))
                {
                    System.Windows.Forms.FolderBrowserDialog workspaceBrowser = new System.Windows.Forms.FolderBrowserDialog();
                    // Starts the folder browser in the workspace location only if that folder
                    // exists. Otherwise the dialog's default start folder is used.
                    if (Directory.Exists(Bim360Tools.GetBim360WorkspaceLocation()))
                    {
                        workspaceBrowser.SelectedPath = Bim360Tools.GetBim360WorkspaceLocation();
                    }
                    if (workspaceBrowser.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        string selectedPath = workspaceBrowser.SelectedPath;
                        // Removes the trailing id from the chosen folder before it is stored and
                        // before the title is taken from its last segment.
                        selectedPath = AppBootstrap.ExtractSegment(selectedPath);
                        selected.StandardSource = selectedPath;
                        selected.StandardTitle = selected.StandardSource.Split('\\').Last();
                        selected.StandardDisplayTitle = selected.StandardTitle;
                        SaveChangesButton.IsEnabled = true;
                        SetStandardModified(true);
                    }
                    else
                    {
                        // Cancelling returns without touching the row or the modified flag.
                        return;
                    }
                }
                // The infrastructure strings compared in this method differ, so at most one of
                // these later branches matches a row.
                if (selected.StandardInfrastructure == StringLookup.Get(1220806226))
                {
                    SolutionTools.Log(StringLookup.Get(1220820801));
                    DatasourceBrowser datasourceBrowser = new DatasourceBrowser();
                    SolutionTools.Log(StringLookup.Get(1220820098));
                    datasourceBrowser.GetProjectFromUser();
                    // The row is updated only if both the datasource and the project selection
                    // succeeded.
                    if (datasourceBrowser.DatasourceResultsOk && datasourceBrowser.ProjectResultsOk)
                    {
                        // The source joins datasource name and project full name with the
                        // separator resource. The title is the project name, not the last path
                        // segment.
                        selected.StandardSource = datasourceBrowser.DatasourceName + StringLookup.Get(1220818162) + datasourceBrowser.ProjectFullName;
                        selected.StandardTitle = datasourceBrowser.ProjectName;
                        selected.StandardDisplayTitle = selected.StandardTitle;
                        SaveChangesButton.IsEnabled = true;
                        SetStandardModified(true);
                    }
                    else
                    {
                        return;
                    }
                }
                if (selected.StandardInfrastructure == StringLookup.Get(1220807160))
                {
                    // A plain folder choice is stored as chosen, with no id stripping.
                    System.Windows.Forms.FolderBrowserDialog folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
                    if (folderBrowser.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        selected.StandardSource = folderBrowser.SelectedPath;
                        selected.StandardTitle = selected.StandardSource.Split('\\').Last();
                        selected.StandardDisplayTitle = selected.StandardTitle;
                        SaveChangesButton.IsEnabled = true;
                        SetStandardModified(true);
                    }
                }
            }
            catch (Exception ex)
            {
                SolutionTools.Log(StringLookup.Get(1220820160) + ex.Message);
                MessageBox.Show(ex.Message.ToString(), GlobalVariables.appName);
            }
        }
        private void BrowseStandardTarget(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only the target changes. The title keeps coming from the source.
                StandardInfoModel selected = (StandardInfoModel)recordGrid.SelectedItem;
                recordGrid.BeginEdit();
                System.Windows.Forms.FolderBrowserDialog folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
                if (folderBrowser.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // Only a confirmed folder choice updates the target and marks the grid as
                    // changed.
                    selected.StandardTarget = folderBrowser.SelectedPath;
                    SaveChangesButton.IsEnabled = true;
                    SetStandardModified(true);
                }
            }
            catch (Exception ex)
            {
                SolutionTools.Log(StringLookup.Get(1220819981) + ex.Message);
                MessageBox.Show(ex.Message.ToString(), GlobalVariables.appName);
            }
        }
        private void ApplySelectedStandard(object sender, RoutedEventArgs e)
        {
            try
            {
                // Unlike TryApplySelected, this applies the selected row regardless of the modified
                // flag and leaves the flag as it is.
                StandardInfoModel selected = recordGrid.SelectedItem as StandardInfoModel;
                ApplyStandardAsync(selected);
            }
            catch (Exception ex)
            {
                SolutionTools.Log(StringLookup.Get(1220820071) + ex.Message);
                MessageBox.Show(StringLookup.Get(1220820397), GlobalVariables.appName);
            }
        }
        private void ShowHelpPopup(object sender, RoutedEventArgs e)
        {
            HelpPopup.IsOpen = true;
        }
        private void ShowNotePopup(object sender, RoutedEventArgs e)
        {
            NotePopup.IsOpen = true;
        }
        private void ShowTipPopup(object sender, RoutedEventArgs e)
        {
            TipPopup.IsOpen = true;
        }
        private void ShowDetailPopup(object sender, RoutedEventArgs e)
        {
            DetailPopup.IsOpen = true;
        }
        private void ShowInfoPopup(object sender, RoutedEventArgs e)
        {
            InfoPopup.IsOpen = true;
        }
        private void ShowWarningPopup(object sender, RoutedEventArgs e)
        {
            WarningPopup.IsOpen = true;
        }
        /// <summary>
        /// Fills the selectors: the AutoCAD releases by the version number DesignAppComposer looks
        /// up (Software\Autodesk\AutoCAD\R&lt;version&gt;), and the related apps by the names
        /// CodeTranslator gives them. The version selectors are editable, so other values can be typed.
        /// </summary>
        private void InitializeSelectors()
        {
            string[] acadVersions = { "24.0", "24.1", "24.2", "24.3", "25.0", "25.1" };
            string[] relatedApps = { CallerValidator.cs(607434123), CallerValidator.cs(607434175), CallerValidator.cs(607434159), CallerValidator.cs(607434335), CallerValidator.cs(607434325) };
            AcadVersionSelector.ItemsSource = acadVersions;
            AcadSecondaryVersionSelector.ItemsSource = acadVersions;
            CadworxProductSelector.ItemsSource = relatedApps;
            CadworxSecondarySelector.ItemsSource = relatedApps;
        }
        /// <summary>
        /// Empties the four product panels as ApplicationPanel's ResetInputs does: every box and
        /// selector is cleared and the product checks and radios unchecked, while the append and
        /// lock checks are left checked, because loading a file only ever unchecks them.
        /// </summary>
        private void ClearComposerFields()
        {
            foreach (ScrollViewer panel in new[] { AcadPanel, AcadSecondaryPanel, BentleyCePanel, BentleySsPanel })
            {
                ApplicationPanel.ResetInputs(panel);
            }
        }
        /// <summary>
        /// Saves the row as ApplicationPanel's SaveStandardAsync does: through the catalogue (the
        /// cloud, then the local master catalogue) off the UI thread, then reloads the grid from
        /// it. A standard that is not saved is reported and keeps its edits in the grid. It opens
        /// no progress window, because EditStandard opens its own right after it.
        /// </summary>
        private async void ApplyStandardAsync(StandardInfoModel standard)
        {
            try
            {
                CatalogueSynchroniser catalogue = new CatalogueSynchroniser();
                await System.Threading.Tasks.Task.Run(() => catalogue.SaveStandard(standard));
                if (!catalogue.GetSyncSucceeded())
                {
                    MessageBox.Show("The standard was not saved. A published standard needs its title, source, target, infrastructure and status.", GlobalVariables.appName);
                    return;
                }
                LoadGridData();
            }
            catch (Exception ex)
            {
                SolutionTools.Log("Error saving standard: " + ex.Message);
                MessageBox.Show(ex.Message, GlobalVariables.appName);
            }
        }
    }
}
