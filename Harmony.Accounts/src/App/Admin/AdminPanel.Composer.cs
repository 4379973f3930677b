/*
 * Builds an installation-instructions file from the admin panel's form fields, and switches which
 * form panel is visible for the chosen product. OnProductSelectionChanged shows one of four panels
 * when the product combo box changes. OnGenerateClicked later compares the same product text to
 * pick its matching branch, so the two methods are tied only by four string literals. Each branch
 * builds a path under GlobalVariables.localAppInstructionsPath and fills an AcadComposerFile,
 * BentleyCeInstructions or BentleySsInstructions object from its panel's controls. It checks
 * required fields with a message box and early return, then calls that object's Create method. The
 * handler then reports the instructions folder and passes it to Process.Start.
 */
namespace App.Admin
{
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;

    using Harmony.Common;
    using Harmony.DesignApps;

    /// <summary>
    /// Interaction logic for AdminPanel.xaml
    /// </summary>
    public sealed partial class AdminPanel : UserControl
    {
        /// <summary>
        /// Reads ProductSelector.Text and runs at most one of four blocks, because the four if
        /// statements compare it with distinct literals and no block changes it. A failed check
        /// shows a message and returns from the whole handler, not just the block. In that case
        /// neither the block's Create call nor the closing message and Process.Start run.
        /// </summary>
        private void OnGenerateClicked(object sender, RoutedEventArgs e)
        {
            // Wraps every step below, including the composer constructors and Create calls, so
            // anything they throw ends up in the catch at the bottom rather than escaping the
            // click handler.
            try
            {
                // When ProductSelector is null the handler does nothing at all. No message is
                // shown and no folder is opened.
                if (this.ProductSelector != null)
                {
                    // Holds the full path of the file that the chosen block targets. Each block
                    // assigns it before constructing its composer object, which receives it
                    // through the constructor.
                    var instructionPath = string.Empty;

                    // ************************* AutoCAD ***********************************************
                    if (this.ProductSelector.Text == "AutoCAD")
                    {
                        // Worked example: version "2022" and profile "Design" give
                        // "AcadInstructions-2022-Design". The name is built from the box texts
                        // before they are checked, so an empty version would give
                        // "AcadInstructions--Design". The version check below returns before the
                        // Create call in that case.
                        var instructionName = "AcadInstructions-" + this.AcadVersionSelector.Text + "-" + this.AcadProfileNameBox.Text;

                        // The extension comes from GlobalVariables, so all four blocks produce
                        // file names with the same ending.
                        var instructionFileName = instructionName + GlobalVariables.Extension;

                        try
                        {
                            // Path.Combine can throw for a null argument, and under .NET Framework
                            // also for characters that are invalid in paths, such as a '|' typed
                            // into the profile name. The catch turns any such failure into a
                            // message and stops the handler.
                            instructionPath = System.IO.Path.Combine(GlobalVariables.localAppInstructionsPath, instructionFileName);
                        }
                        catch
                        {
                            // Returning here also skips the completion message and Process.Start
                            // at the end of the handler.
                            MessageBox.Show("There was a problem creating the file, please contact us to report this issue.", GlobalVariables.appName);
                            return;
                        }

                        // The composer object exists before the profile and version checks run.
                        // When a check fails, the method returns and the object is dropped without
                        // CreateEncryptedAcadInstructionsFile being called.
                        var acadFile = new AcadComposerFile(instructionPath);

                        // ******************* Profile Name *******************
                        if (string.IsNullOrEmpty(this.AcadProfileNameBox.Text))
                        {
                            // Required field. string.IsNullOrEmpty treats a name made only of
                            // spaces as present, so such a name passes this check.
                            MessageBox.Show("Please enter the name for an AutoCAD profile", GlobalVariables.appName);
                            return;
                        }

                        // Stores the raw text, the same text already placed in the file name. The
                        // product name assigned next is the selector text, which is "AutoCAD"
                        // whenever this block runs.
                        acadFile.AcadProfileName = this.AcadProfileNameBox.Text;

                        // ******************* Product Name *******************
                        acadFile.AcadProductName = this.ProductSelector.Text;

                        // ******************* Product Version *******************
                        if (string.IsNullOrEmpty(this.AcadVersionSelector.Text))
                        {
                            // Version is required in this block; the same selector text also forms
                            // the middle part of the file name built above.
                            MessageBox.Show("Please select a version of AutoCAD", GlobalVariables.appName);
                            return;
                        }

                        // Stored as the selector's displayed text, with no trimming or conversion.
                        acadFile.AcadProductVersion = this.AcadVersionSelector.Text;

                        // ******************* Trusted Path *****************
                        if (!string.IsNullOrEmpty(this.AcadTrustedPathBox.Text))
                        {
                            // Only the trusted path goes through FormatTrustedPath. The
                            // other AutoCAD paths are stored exactly as typed.
                            acadFile.AcadTrustedPathValue = this.FormatTrustedPath(this.AcadTrustedPathBox.Text);
                        }

                        // ******************* Main CUIX *******************
                        acadFile.AcadMainCui = this.AcadMainCuiBox.Text;

                        // ******************* Enterprise CUIX *******************
                        acadFile.AcadEnterpriseCui = this.AcadEnterpriseCuiBox.Text;

                        // ******************* Support Paths *******************

                        if (!string.IsNullOrEmpty(this.AcadSupportPathBox.Text))
                        {
                            // The support path is set only when the box has text. When the box is
                            // empty, neither the path nor AcadSupportPathAppend is assigned, so
                            // the composer keeps whatever values it already holds for both.
                            acadFile.AcadSupportPathValue = this.AcadSupportPathBox.Text;
                            // IsChecked is a nullable bool. Comparing with true treats both the
                            // unchecked state and the indeterminate null state as false.
                            if (this.AcadSupportPathAppendCheck.IsChecked == true)
                            {
                                acadFile.AcadSupportPathAppend = true;
                            }
                            else
                            {
                                acadFile.AcadSupportPathAppend = false;
                            }
                        }

                        // ******************* Tool Palette Path *****************
                        if (!string.IsNullOrEmpty(this.AcadToolPalettesPathBox.Text))
                        {
                            // Follows the same rule as the support path: the value and its append
                            // flag are assigned together, or neither is assigned.
                            acadFile.AcadToolPalettesPathValue = this.AcadToolPalettesPathBox.Text;
                            if (this.AcadToolPalettesAppendCheck.IsChecked == true)
                            {
                                acadFile.AcadToolPalettesPathAppend = true;
                            }
                            else
                            {
                                acadFile.AcadToolPalettesPathAppend = false;
                            }
                        }

                        // *************** Plot and Publish ***********************
                        acadFile.AcadPlotSpoolerPathValue = this.AcadPlotSpoolerPathBox.Text;

                        // Like the plot spooler path just before it, this and each following
                        // location or template value is copied without an emptiness check. An
                        // empty box therefore stores an empty string, unlike the support and tool
                        // palette paths, which are skipped when empty.
                        acadFile.AcadPrinterConfigurationValue = this.AcadPrinterConfigBox.Text;

                        acadFile.AcadPrinterDescriptionValue = this.AcadPrinterDescriptionBox.Text;

                        acadFile.AcadPlotStyleLocationValue = this.AcadPlotStyleLocationBox.Text;

                        acadFile.AcadTemplatesLocationValue = this.AcadTemplatesLocationBox.Text;

                        acadFile.AcadSheetSetTemplatesLocationValue = this.AcadSheetSetTemplatesBox.Text;

                        acadFile.AcadQnewTemplateValue = this.AcadQnewTemplateBox.Text;

                        acadFile.AcadSheetTemplateValue = this.AcadSheetTemplateBox.Text;

                        acadFile.AcadLogFileLocationValue = this.AcadLogFileLocationBox.Text;

                        acadFile.AcadTempFileLocationValue = this.AcadTempFileLocationBox.Text;

                        acadFile.AcadTempXrefFileLocationValue = this.AcadTempXrefLocationBox.Text;

                        acadFile.AcadAutoSaveLocationValue = this.AcadAutoSaveLocationBox.Text;

                        // *************** Additional Content ************************

                        acadFile.AdditionalContent = this.AcadAdditionalContentBox.Text;

                        // The related app is optional, but once one is chosen its version becomes
                        // required by the check just below.
                        if (!string.IsNullOrEmpty(this.CadworxProductSelector.Text))
                        {
                            // Lower-cased with the current culture before storing, so a selection
                            // of "ABC" is stored as "abc". The version below is stored exactly as
                            // displayed.
                            acadFile.CadworxProductName = this.CadworxProductSelector.Text.ToLower();
                            if (string.IsNullOrEmpty(this.CadworxVersionSelector.Text))
                            {
                                // This return happens after every other field has been filled, so
                                // the fully populated acadFile is discarded without its Create
                                // call.
                                MessageBox.Show("Please select the version of the related app", GlobalVariables.appName);
                                return;
                            }

                            acadFile.CadworxProductVersion = this.CadworxVersionSelector.Text;
                        }

                        // Reached only after the profile name, the version and, when a related app
                        // is chosen, its version have all passed. It is the last step of the
                        // AutoCAD block.
                        acadFile.CreateEncryptedAcadInstructionsFile();
                    }

                    // ********************** AutoCAD based product with unit of measure and pipe networks ***************
                    if (this.ProductSelector.Text == "OpenBridge Modeler")
                    {
                        // Uses the same naming scheme as the AutoCAD block but reads the secondary
                        // panel's controls. Version "2023" and profile "Bridge" give
                        // "AcadInstructions-2023-Bridge", so both blocks produce the same file
                        // name for the same version and profile.
                        var instructionName = "AcadInstructions-" + this.AcadSecondaryVersionSelector.Text + "-" + this.AcadSecondaryProfileBox.Text;

                        var instructionFileName = instructionName + GlobalVariables.Extension;

                        try
                        {
                            // Same combine and catch as the AutoCAD block; a failure here also
                            // stops the handler before any composer object is built.
                            instructionPath = System.IO.Path.Combine(GlobalVariables.localAppInstructionsPath, instructionFileName);
                        }
                        catch
                        {
                            // Returning skips the completion message and folder opening as well.
                            MessageBox.Show("There was a problem creating the file, please contact us to report this issue.", GlobalVariables.appName);
                            return;
                        }

                        // Same AcadComposerFile type as the AutoCAD block. This block additionally
                        // sets a unit of measure and four pipe network values.
                        var acadFile = new AcadComposerFile(instructionPath);

                        // ******************* Profile Name *******************
                        if (string.IsNullOrEmpty(this.AcadSecondaryProfileBox.Text))
                        {
                            // Required, checked after the composer object is built, as in the
                            // AutoCAD block.
                            MessageBox.Show("Please enter the name for an AutoCAD profile", GlobalVariables.appName);
                            return;
                        }

                        // The product name stored right after this is the fixed text "AutoCAD",
                        // not the selector text "OpenBridge Modeler" that chose this block.
                        acadFile.AcadProfileName = this.AcadSecondaryProfileBox.Text;

                        // ******************* Product Name *******************
                        acadFile.AcadProductName = "AutoCAD";

                        // ******************* Product Version *******************
                        if (string.IsNullOrEmpty(this.AcadSecondaryVersionSelector.Text))
                        {
                            // Required, and also part of the file name built above.
                            MessageBox.Show("Please select a version of AutoCAD", GlobalVariables.appName);
                            return;
                        }

                        // Stored as the selector's displayed text.
                        acadFile.AcadProductVersion = this.AcadSecondaryVersionSelector.Text;

                        // ******************* Unit Of Measure ************************
                        if (this.MetricUnitsRadio.IsChecked == true)
                        {
                            // "Metric" is stored only when the radio's IsChecked is true.
                            // Unchecked or null gives "Imperial", so one of the two strings is
                            // always assigned.
                            acadFile.UnitOfMeasure = "Metric";
                        }
                        else
                        {
                            acadFile.UnitOfMeasure = "Imperial";
                        }

                        // ******************* Trusted Path *****************
                        if (!string.IsNullOrEmpty(this.AcadSecondaryTrustedPathBox.Text))
                        {
                            // As in the AutoCAD branch, only the trusted path gets
                            // FormatTrustedPath.
                            acadFile.AcadTrustedPathValue = this.FormatTrustedPath(this.AcadSecondaryTrustedPathBox.Text);
                        }

                        // ******************* Main CUIX *******************
                        acadFile.AcadMainCui = this.AcadSecondaryMainCuiBox.Text;

                        // ******************* Enterprise CUIX *******************
                        acadFile.AcadEnterpriseCui = this.AcadSecondaryEnterpriseCuiBox.Text;

                        // ******************* Support Paths *******************
                        if (!string.IsNullOrEmpty(this.AcadSecondarySupportPathBox.Text))
                        {
                            // Assigned only when the secondary support box has text; the append
                            // flag is set in the same step.
                            acadFile.AcadSupportPathValue = this.AcadSecondarySupportPathBox.Text;
                            // A null IsChecked counts as unchecked here, as in the AutoCAD block.
                            if (this.AcadSecondarySupportAppendCheck.IsChecked == true)
                            {
                                acadFile.AcadSupportPathAppend = true;
                            }
                            else
                            {
                                acadFile.AcadSupportPathAppend = false;
                            }
                        }

                        // ******************* Tool Palette Path *****************
                        if (!string.IsNullOrEmpty(this.AcadSecondaryToolPalettesBox.Text))
                        {
                            // The tool palette value and its append flag are assigned together, or
                            // not at all when the box is empty.
                            acadFile.AcadToolPalettesPathValue = this.AcadSecondaryToolPalettesBox.Text;
                            if (this.AcadSecondaryToolPalettesAppendCheck.IsChecked == true)
                            {
                                acadFile.AcadToolPalettesPathAppend = true;
                            }
                            else
                            {
                                acadFile.AcadToolPalettesPathAppend = false;
                            }
                        }

                        // *************** Plot and Publish ***********************
                        acadFile.AcadPlotSpoolerPathValue = this.AcadSecondaryPlotSpoolerBox.Text;

                        // From the plot spooler path through the auto-save location, values are
                        // copied unconditionally, so empty boxes store empty strings.
                        acadFile.AcadPrinterConfigurationValue = this.AcadSecondaryPrinterConfigBox.Text;

                        acadFile.AcadPrinterDescriptionValue = this.AcadSecondaryPrinterDescriptionBox.Text;

                        acadFile.AcadPlotStyleLocationValue = this.AcadSecondaryPlotStyleBox.Text;

                        acadFile.AcadTemplatesLocationValue = this.AcadSecondaryTemplatesBox.Text;

                        acadFile.AcadSheetSetTemplatesLocationValue = this.AcadSecondarySheetSetTemplatesBox.Text;

                        acadFile.AcadQnewTemplateValue = this.AcadSecondaryQnewTemplateBox.Text;

                        acadFile.AcadSheetTemplateValue = this.AcadSecondarySheetTemplateBox.Text;

                        acadFile.AcadLogFileLocationValue = this.AcadSecondaryLogFileBox.Text;

                        acadFile.AcadTempFileLocationValue = this.AcadSecondaryTempFileBox.Text;

                        acadFile.AcadTempXrefFileLocationValue = this.AcadSecondaryTempXrefBox.Text;

                        acadFile.AcadAutoSaveLocationValue = this.AcadSecondaryAutoSaveBox.Text;

                        // *************** Pipe Network Paths *****************

                        acadFile.C3dPressureNetworkCatalogDbFile = this.C3dPressureNetworkCatalogBox.Text;

                        // The four pipe network values are copied as typed, without emptiness
                        // checks, alongside the pressure network catalog set just before.
                        acadFile.C3dPipeNetworkPipeCatalog = this.C3dPipeNetworkPipeCatalogBox.Text;

                        acadFile.C3dPipeNetworkStructureCatalog = this.C3dPipeNetworkStructureCatalogBox.Text;

                        acadFile.C3dPipeNetworkSharedContentPath = this.C3dPipeNetworkSharedContentBox.Text;

                        // *************** Additional Content ************************

                        acadFile.AdditionalContent = this.AcadSecondaryAdditionalContentBox.Text;

                        // The related app is optional here too; choosing one makes its version
                        // required.
                        if (!string.IsNullOrEmpty(this.CadworxSecondarySelector.Text))
                        {
                            // Lower-cased with the current culture before storing, matching the
                            // AutoCAD block.
                            acadFile.CadworxProductName = this.CadworxSecondarySelector.Text.ToLower();
                            if (string.IsNullOrEmpty(this.CadworxSecondaryVersionSelector.Text))
                            {
                                // Returning here discards the fully filled object without its
                                // Create call.
                                MessageBox.Show("Please select the version of the related app", GlobalVariables.appName);
                                return;
                            }

                            // Stored as displayed, without lower-casing.
                            acadFile.CadworxProductVersion = this.CadworxSecondaryVersionSelector.Text;
                        }

                        // Reached only when the profile name, the version and any required
                        // related-app version are present.
                        acadFile.CreateEncryptedAcadInstructionsFile();
                    }

                    // **************************************** MicroStation ******************************
                    if (this.ProductSelector.Text == "MicroStation")
                    {
                        // This name is checked before the path is built, so an empty name never
                        // reaches the file name in this block.
                        if (string.IsNullOrEmpty(this.BentleyCeHarmonyNameBox.Text))
                        {
                            MessageBox.Show("Please include a name for this Workspace Configuration", GlobalVariables.appName);
                            return;
                        }

                        // Worked example: name "Roads2024" gives "OrdInstructions-Roads2024" plus
                        // the extension. The prefix carries no product or version, so a
                        // MicroStation and an OpenRail Designer configuration with the same name
                        // map to the same path.
                        var instructionName = "OrdInstructions-" + this.BentleyCeHarmonyNameBox.Text;

                        var instructionFileName = instructionName + GlobalVariables.Extension;

                        try
                        {
                            // Same combine-and-catch step as the other blocks.
                            instructionPath = System.IO.Path.Combine(GlobalVariables.localAppInstructionsPath, instructionFileName);
                        }
                        catch
                        {
                            // Returning here skips the completion message and folder opening.
                            MessageBox.Show("There was a problem creating the file, please contact us to report this issue.", GlobalVariables.appName);
                            return;
                        }

                        // Every property set below stays on this object. Any check that returns
                        // further down drops it without calling CreateEncryptedOrdComposerFile.
                        var bentleyInstructions = new BentleyCeInstructions(instructionPath);
                        // Stores the raw name, the same text used in the file name.
                        bentleyInstructions.HarmonyInstructionName = this.BentleyCeHarmonyNameBox.Text;

                        // Becomes true once any of the eight product check boxes below is checked.
                        // Each box also assigns its own flag explicitly, true or false, so every
                        // product flag is set regardless of the others.
                        var productSelected = false;

                        // Each of these eight blocks both records its flag and may set
                        // productSelected. A null IsChecked counts as unchecked.
                        if (this.MicrostationCheck.IsChecked == true)
                        {
                            productSelected = true;
                            bentleyInstructions.Microstation = true;
                        }
                        else
                        {
                            bentleyInstructions.Microstation = false;
                        }

                        // Same pattern: the flag is set to false explicitly when unchecked, rather
                        // than left untouched.
                        if (this.OpenBridgeModelerCheck.IsChecked == true)
                        {
                            productSelected = true;
                            bentleyInstructions.OpenBridgeModeler = true;
                        }
                        else
                        {
                            bentleyInstructions.OpenBridgeModeler = false;
                        }

                        if (this.OpenBuildingsCheck.IsChecked == true)
                        {
                            productSelected = true;
                            bentleyInstructions.OpenBuildings = true;
                        }
                        else
                        {
                            bentleyInstructions.OpenBuildings = false;
                        }

                        if (this.OpenPlantPidCheck.IsChecked == true)
                        {
                            productSelected = true;
                            bentleyInstructions.OpenPlantPID = true;
                        }
                        else
                        {
                            bentleyInstructions.OpenPlantPID = false;
                        }

                        if (this.OpenPlantModelerCheck.IsChecked == true)
                        {
                            productSelected = true;
                            bentleyInstructions.OpenPlantModeler = true;
                        }
                        else
                        {
                            bentleyInstructions.OpenPlantModeler = false;
                        }

                        if (this.OpenRailCheck.IsChecked == true)
                        {
                            productSelected = true;
                            bentleyInstructions.OpenRail = true;
                        }
                        else
                        {
                            bentleyInstructions.OpenRail = false;
                        }

                        if (this.OpenRoadsCheck.IsChecked == true)
                        {
                            productSelected = true;
                            bentleyInstructions.OpenRoads = true;
                        }
                        else
                        {
                            bentleyInstructions.OpenRoads = false;
                        }

                        if (this.OpenSiteCheck.IsChecked == true)
                        {
                            productSelected = true;
                            bentleyInstructions.OpenSite = true;
                        }
                        else
                        {
                            bentleyInstructions.OpenSite = false;
                        }

                        // With all eight boxes unchecked, the handler stops here after a message,
                        // and the flags already set are lost with the object.
                        if (productSelected == false)
                        {
                            MessageBox.Show("Please select at least one product", GlobalVariables.appName);
                            return;
                        }

                        // ******************** Bentley Configuration *****************************
                        if (string.IsNullOrEmpty(this.UstnConfigurationBox.Text))
                        {
                            // The configuration path is required. Apart from the name and at least
                            // one product, it and the workspace name further down are the only
                            // required values in this block.
                            MessageBox.Show("Please include the Bentley Configuration Path", GlobalVariables.appName);
                            return;
                        }
                        else
                        {
                            // Passes through EnsureTrailingPath, as most folder values in this
                            // block do. Several values are stored without EnsureTrailingPath: the
                            // workspace name, the workspaces list, both worksets root values for
                            // ProjectWise, both workset names, the worksets list and the workset
                            // DgnWs value.
                            bentleyInstructions.UstnConfigurationValue = this.EnsureTrailingPath(this.UstnConfigurationBox.Text);
                            // For this required value the lock flag is always assigned. For
                            // optional values below, the lock is read only when the value is
                            // present.
                            if (this.UstnConfigurationLockCheck.IsChecked == true)
                            {
                                bentleyInstructions.UstnConfigurationLock = true;
                            }
                            else
                            {
                                bentleyInstructions.UstnConfigurationLock = false;
                            }
                        }

                        // The user configuration value is a copy of the configuration value after
                        // EnsureTrailingPath. It has no box of its own, and no lock flag is set
                        // for it here.
                        bentleyInstructions.UstnUserConfigurationValue = bentleyInstructions.UstnConfigurationValue;

                        // ********************* Organization Path ******************************
                        if (!string.IsNullOrEmpty(this.UstnOrganizationBox.Text))
                        {
                            // Optional. When the box is empty, neither the value nor its lock flag
                            // is assigned and the object keeps its own values. The same rule holds
                            // for every optional path below.
                            bentleyInstructions.UstnOrganizationValue = this.EnsureTrailingPath(this.UstnOrganizationBox.Text);
                            if (this.UstnOrganizationLockCheck.IsChecked == true)
                            {
                                bentleyInstructions.UstnOrganizationLock = true;
                            }
                            else
                            {
                                bentleyInstructions.UstnOrganizationLock = false;
                            }
                        }

                        // ********************* Civil Organization Root Path ******************************
                        if (!string.IsNullOrEmpty(this.CivilOrganizationRootBox.Text))
                        {
                            // Optional, passed through EnsureTrailingPath, with its lock read only
                            // when a value is given.
                            bentleyInstructions.CivilOrganizationRootValue = this.EnsureTrailingPath(this.CivilOrganizationRootBox.Text);
                            if (this.CivilOrganizationRootLockCheck.IsChecked == true)
                            {
                                bentleyInstructions.CivilOrganizationRootLock = true;
                            }
                            else
                            {
                                bentleyInstructions.CivilOrganizationRootLock = false;
                            }
                        }

                        // ******************* Workspaces Root Path ***************************
                        if (!string.IsNullOrEmpty(this.UstnWorkspacesRootBox.Text))
                        {
                            // Optional folder value, passed through EnsureTrailingPath like the
                            // organization path.
                            bentleyInstructions.UstnWorkspacesRootValue = this.EnsureTrailingPath(this.UstnWorkspacesRootBox.Text);
                            if (this.UstnWorkspacesRootLockCheck.IsChecked == true)
                            {
                                bentleyInstructions.UstnWorkspacesRootLock = true;
                            }
                            else
                            {
                                bentleyInstructions.UstnWorkspacesRootLock = false;
                            }
                        }

                        // ************************ Workspace Name ***********************
                        if (string.IsNullOrEmpty(this.UstnWorkspaceNameBox.Text))
                        {
                            // Required. A missing workspace name stops the handler after the
                            // products and configuration path have already passed.
                            MessageBox.Show("Please include the Bentley Interface Configuration", GlobalVariables.appName);
                            return;
                        }
                        else
                        {
                            // Stored as typed, without EnsureTrailingPath; its lock flag is always
                            // assigned because the value is required.
                            bentleyInstructions.UstnWorkspaceNameValue = this.UstnWorkspaceNameBox.Text;
                            if (this.UstnWorkspaceNameLockCheck.IsChecked == true)
                            {
                                bentleyInstructions.UstnWorkspaceNameLock = true;
                            }
                            else
                            {
                                bentleyInstructions.UstnWorkspaceNameLock = false;
                            }
                        }

                        // ********************* Workspace Root Path ****************
                        if (!string.IsNullOrEmpty(this.UstnWorkspaceRootBox.Text))
                        {
                            // Optional, passed through EnsureTrailingPath.
                            bentleyInstructions.UstnWorkspaceRootValue = this.EnsureTrailingPath(this.UstnWorkspaceRootBox.Text);
                            if (this.UstnWorkspaceRootLockCheck.IsChecked == true)
                            {
                                bentleyInstructions.UstnWorkspaceRootLock = true;
                            }
                            else
                            {
                                bentleyInstructions.UstnWorkspaceRootLock = false;
                            }
                        }

                        // ********************** Workspace Standards Path *****************************
                        if (!string.IsNullOrEmpty(this.UstnWorkspaceStandardsBox.Text))
                        {
                            // Optional, passed through EnsureTrailingPath.
                            bentleyInstructions.UstnWorkspaceStandardsValue = this.EnsureTrailingPath(this.UstnWorkspaceStandardsBox.Text);
                            if (this.UstnWorkspaceStandardsLockCheck.IsChecked == true)
                            {
                                bentleyInstructions.UstnWorkspaceStandardsLock = true;
                            }
                            else
                            {
                                bentleyInstructions.UstnWorkspaceStandardsLock = false;
                            }
                        }

                        // ********************* Workspace List Path ***********************
                        if (!string.IsNullOrEmpty(this.UstnWorkspacesListBox.Text))
                        {
                            // Stored as typed, without EnsureTrailingPath.
                            bentleyInstructions.UstnWorkspacesListValue = this.UstnWorkspacesListBox.Text;
                            if (this.UstnWorkspacesListLockCheck.IsChecked == true)
                            {
                                bentleyInstructions.UstnWorkspacesListLock = true;
                            }
                            else
                            {
                                bentleyInstructions.UstnWorkspacesListLock = false;
                            }
                        }

                        // ********************* Worksets Root Path Pw ***************
                        if (!string.IsNullOrEmpty(this.UstnWorksetsRootPwBox.Text))
                        {
                            // Text that begins with "$(" and contains a backslash is cut to start
                            // at its first '$'. Other text is stored as typed. Neither form goes
                            // through EnsureTrailingPath.
                            if (this.UstnWorksetsRootPwBox.Text.StartsWith("$(") && this.UstnWorksetsRootPwBox.Text.Contains("\\"))

                            {
                                // IndexOf('$') cannot return -1 here, because the condition above
                                // requires the text to start with "$(". Substring therefore never
                                // receives a negative start.
                                bentleyInstructions.UstnWorksetsRootPwValue = this.UstnWorksetsRootPwBox.Text.Substring(this.UstnWorksetsRootPwBox.Text.IndexOf('$'));
                            }
                            else
                            {
                                bentleyInstructions.UstnWorksetsRootPwValue = this.UstnWorksetsRootPwBox.Text;
                            }

                            // The lock is read after the value is chosen, and only when the box
                            // was non-empty.
                            if (this.UstnWorksetsRootPwLockCheck.IsChecked == true)
                            {
                                bentleyInstructions.UstnWorksetsRootPwLock = true;
                            }
                            else
                            {
                                bentleyInstructions.UstnWorksetsRootPwLock = false;
                            }
                        }

                        // ********************* Worksets Root Path No Pw ***************
                        if (!string.IsNullOrEmpty(this.UstnWorksetsRootNoPwBox.Text))
                        {
                            // Unlike the ProjectWise variant above, this root passes through
                            // EnsureTrailingPath and gets no "$(" handling.
                            bentleyInstructions.UstnWorksetsRootNoPwValue = this.EnsureTrailingPath(this.UstnWorksetsRootNoPwBox.Text);
                            if (this.UstnWorksetsRootNoPwLockCheck.IsChecked == true)
                            {
                                bentleyInstructions.UstnWorksetsRootNoPwLock = true;
                            }
                            else
                            {
                                bentleyInstructions.UstnWorksetsRootNoPwLock = false;
                            }
                        }

                        // ********************** Worksets Name Pw ***********************
                        if (!string.IsNullOrEmpty(this.UstnWorksetNamePwBox.Text))
                        {
                            // Uses the same "$(" and backslash test as the ProjectWise worksets
                            // root above.
                            if (this.UstnWorksetNamePwBox.Text.StartsWith("$(") && this.UstnWorksetNamePwBox.Text.Contains("\\"))
                            {
                                // As above, the start index is never negative, because the text
                                // begins with "$(".
                                bentleyInstructions.UstnWorksetNamePwValue = this.UstnWorksetNamePwBox.Text.Substring(this.UstnWorksetNamePwBox.Text.IndexOf('$'));
                            }
                            else
                            {
                                bentleyInstructions.UstnWorksetNamePwValue = this.UstnWorksetNamePwBox.Text;
                            }

                            if (this.UstnWorksetNamePwLockCheck.IsChecked == true)
                            {
                                bentleyInstructions.UstnWorksetNamePwLock = true;
                            }
                            else
                            {
                                bentleyInstructions.UstnWorksetNamePwLock = false;
                            }
                        }

                        // ********************* Worksets Name No Pw **************************
                        if (!string.IsNullOrEmpty(this.UstnWorksetNameNoPwBox.Text))
                        {
                            // Stored as typed, without EnsureTrailingPath or "$(" handling.
                            bentleyInstructions.UstnWorksetNameNoPwValue = this.UstnWorksetNameNoPwBox.Text;
                            if (this.UstnWorksetNameNoPwLockCheck.IsChecked == true)
                            {
                                bentleyInstructions.UstnWorksetNameNoPwLock = true;
                            }
                            else
                            {
                                bentleyInstructions.UstnWorksetNameNoPwLock = false;
                            }
                        }

                        // ************************** Workset Root Path ***************************
                        if (!string.IsNullOrEmpty(this.UstnWorksetRootBox.Text))
                        {
                            // Optional folder value, passed through EnsureTrailingPath.
                            bentleyInstructions.UstnWorksetRootValue = this.EnsureTrailingPath(this.UstnWorksetRootBox.Text);
                            if (this.UstnWorksetRootLockCheck.IsChecked == true)
                            {
                                bentleyInstructions.UstnWorksetRootLock = true;
                            }
                            else
                            {
                                bentleyInstructions.UstnWorksetRootLock = false;
                            }
                        }

                        // ************************ Workset Standards Path ************************
                        if (!string.IsNullOrEmpty(this.UstnWorksetStandardsBox.Text))
                        {
                            // Optional, passed through EnsureTrailingPath.
                            bentleyInstructions.UstnWorksetStandardsValue = this.EnsureTrailingPath(this.UstnWorksetStandardsBox.Text);
                            if (this.UstnWorksetStandardsLockCheck.IsChecked == true)
                            {
                                bentleyInstructions.UstnWorksetStandardsLock = true;
                            }
                            else
                            {
                                bentleyInstructions.UstnWorksetStandardsLock = false;
                            }
                        }

                        // ************************* Workset List Path *************************
                        if (!string.IsNullOrEmpty(this.UstnWorksetsListBox.Text))
                        {
                            // Stored as typed, without EnsureTrailingPath.
                            bentleyInstructions.UstnWorksetsListValue = this.UstnWorksetsListBox.Text;
                            if (this.UstnWorksetsListLockCheck.IsChecked == true)
                            {
                                bentleyInstructions.UstnWorksetsListLock = true;
                            }
                            else
                            {
                                bentleyInstructions.UstnWorksetsListLock = false;
                            }
                        }

                        // ********************** Workset Dgns Path *************************
                        if (!string.IsNullOrEmpty(this.UstnWorksetDgnsBox.Text))
                        {
                            // Optional, passed through EnsureTrailingPath.
                            bentleyInstructions.UstnWorksetDgnsValue = this.EnsureTrailingPath(this.UstnWorksetDgnsBox.Text);
                            if (this.UstnWorksetDgnsLockCheck.IsChecked == true)
                            {
                                bentleyInstructions.UstnWorksetDgnsLock = true;
                            }
                            else
                            {
                                bentleyInstructions.UstnWorksetDgnsLock = false;
                            }
                        }

                        // ************************ Workset Out Path **************************
                        if (!string.IsNullOrEmpty(this.UstnWorksetOutBox.Text))
                        {
                            // Optional, passed through EnsureTrailingPath.
                            bentleyInstructions.UstnWorksetOutValue = this.EnsureTrailingPath(this.UstnWorksetOutBox.Text);
                            if (this.UstnWorksetOutLockCheck.IsChecked == true)
                            {
                                bentleyInstructions.UstnWorksetOutLock = true;
                            }
                            else
                            {
                                bentleyInstructions.UstnWorksetOutLock = false;
                            }
                        }

                        // *********************** Worksets DgnWs Root Path ********************
                        if (!string.IsNullOrEmpty(this.UstnWorksetsDgnWsRootBox.Text))
                        {
                            // Optional, passed through EnsureTrailingPath.
                            bentleyInstructions.UstnWorksetsDgnWsRootValue = this.EnsureTrailingPath(this.UstnWorksetsDgnWsRootBox.Text);
                            if (this.UstnWorksetsDgnWsRootLockCheck.IsChecked == true)
                            {
                                bentleyInstructions.UstnWorksetsDgnWsRootLock = true;
                            }
                            else
                            {
                                bentleyInstructions.UstnWorksetsDgnWsRootLock = false;
                            }
                        }

                        // ************************** Workset DgnWs Path ***********************
                        if (!string.IsNullOrEmpty(this.UstnWorksetDgnWsBox.Text))
                        {
                            // Stored as typed, without EnsureTrailingPath.
                            bentleyInstructions.UstnWorksetDgnWsValue = this.UstnWorksetDgnWsBox.Text;
                            if (this.UstnWorksetDgnWsLockCheck.IsChecked == true)
                            {
                                bentleyInstructions.UstnWorksetDgnWsLock = true;
                            }
                            else
                            {
                                bentleyInstructions.UstnWorksetDgnWsLock = false;
                            }
                        }

                        // *************************** Additional Content ***********************
                        if (!string.IsNullOrEmpty(this.BentleyCeAdditionalContentBox.Text))
                        {
                            // Assigned only when non-empty, whereas both AutoCAD blocks assign
                            // additional content even when it is empty.
                            bentleyInstructions.AdditionalContent = this.BentleyCeAdditionalContentBox.Text;
                        }

                        // ************************** ProjectWise Configuration ******************************
                        if (!string.IsNullOrEmpty(this.ProjectWiseCfgBox.Text))
                        {
                            // Optional; when the box is empty the object's own value stays in
                            // place.
                            bentleyInstructions.ProjectWiseCfgLocation = this.ProjectWiseCfgBox.Text;
                        }

                        // Reached only after the name, at least one product, the configuration
                        // path and the workspace name have all been supplied.
                        bentleyInstructions.CreateEncryptedOrdComposerFile();
                    }

                    // ********************* SS Products ********************************************
                    if (this.ProductSelector.Text == "OpenRail Designer")
                    {
                        // As in the MicroStation branch, the workspace name is checked before the
                        // file name "OrdInstructions-<name>" is built.
                        if (string.IsNullOrEmpty(this.BentleySsHarmonyNameBox.Text))
                        {
                            // Returning here happens before any path or object is built.
                            MessageBox.Show("Please include a name for this Workspace Configuration", GlobalVariables.appName);
                            return;
                        }

                        // Uses the same "OrdInstructions-" prefix as the MicroStation block, e.g.
                        // "Rail01" gives "OrdInstructions-Rail01" plus the extension.
                        var instructionName = "OrdInstructions-" + this.BentleySsHarmonyNameBox.Text;

                        var instructionFileName = instructionName + GlobalVariables.Extension;

                        try
                        {
                            // Same combine-and-catch step as the other blocks.
                            instructionPath = System.IO.Path.Combine(GlobalVariables.localAppInstructionsPath, instructionFileName);
                        }
                        catch
                        {
                            // Returning here skips the completion message and folder opening.
                            MessageBox.Show("There was a problem creating the file, please contact us to report this issue.", GlobalVariables.appName);
                            return;
                        }

                        // Apart from the name, no field in this block is checked. Every value
                        // below is copied as typed, even when empty.
                        var bentleyInstructions = new BentleySsInstructions(instructionPath);
                        bentleyInstructions.HarmonyInstructionName = this.BentleySsHarmonyNameBox.Text;

                        // Stores the selector text, which is "OpenRail Designer" whenever this
                        // block runs.
                        bentleyInstructions.ProductName = this.ProductSelector.Text;

                        bentleyInstructions.IncludeValue = this.BentleySsIncludeValueBox.Text;

                        bentleyInstructions.AdditionalContent = this.BentleySsAdditionalContentBox.Text;

                        bentleyInstructions.ProjectWiseCfgLocation = this.BentleySsProjectWiseCfgBox.Text;

                        // The only Create call in this block, and it follows the property
                        // assignments directly.
                        bentleyInstructions.CreateEncryptedSsComposerFile();
                    }

                    // Runs after whichever block matched. If ProductSelector's text matches none
                    // of the four literals, no instructions object is built, but this message and
                    // the folder opening still run. The message names the folder, not the file.
                    MessageBox.Show("The installation instructions have been created and can be found here - " + GlobalVariables.localAppInstructionsPath, GlobalVariables.appName);

                    // Process.Start receives the instructions folder path, not the path of the
                    // file just produced.
                    Process.Start(GlobalVariables.localAppInstructionsPath);
                }
            }
            catch (Exception exception)
            {
                // Only the exception message is logged, and the same text is shown to the user. No
                // partial result is kept.
                SolutionTools.Log("There was an error creating the instructions: " + exception.Message);
                MessageBox.Show(exception.Message.ToString(), GlobalVariables.appName);
            }
        }

        /// <summary>
        /// Runs when the product combo box changes. It shows the panel for the chosen product and
        /// enables GenerateButton, which nothing in this handler disables again. Its case labels
        /// must match the literals compared in OnGenerateClicked, since that handler reads the
        /// controls of the panel for its matched block.
        /// </summary>
        private void OnProductSelectionChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                // Runs first, so its effect stays in place even when the casts below throw or the
                // selection matches no case.
                this.HideScrollViewers();

                // The as cast gives null when sender is not a ComboBox, and the next line then
                // throws NullReferenceException, which the catch below logs. The same happens when
                // SelectedItem is null or not a ComboBoxItem.
                var appComboBox = sender as ComboBox;
                var appComboBoxItem = appComboBox.SelectedItem as ComboBoxItem;
                // Content that is not a string gives null. A null switch value matches no case, so
                // no panel is made visible and GenerateButton keeps its current state.
                var appComboBoxString = appComboBoxItem.Content as string;

                // Each case repeats the hiding of the other panels after HideScrollViewers, so
                // exactly one panel ends up visible.
                switch (appComboBoxString)
                {
                    // Must equal the "AutoCAD" test in OnGenerateClicked, or the shown panel and
                    // the generated block would not correspond.
                    case "AutoCAD":
                        this.AcadPanel.Visibility = Visibility.Visible;
                        this.AcadSecondaryPanel.Visibility = Visibility.Hidden;
                        this.BentleySsPanel.Visibility = Visibility.Hidden;
                        this.BentleyCePanel.Visibility = Visibility.Hidden;
                        // Enabled on every recognised selection; an unrecognised one leaves the
                        // button as it was.
                        this.GenerateButton.IsEnabled = true;
                        break;
                    // Shows the secondary AutoCAD panel, whose controls feed the unit-of-measure
                    // and pipe-network block in OnGenerateClicked.
                    case "OpenBridge Modeler":
                        this.AcadSecondaryPanel.Visibility = Visibility.Visible;
                        this.AcadPanel.Visibility = Visibility.Hidden;
                        this.BentleySsPanel.Visibility = Visibility.Hidden;
                        this.BentleyCePanel.Visibility = Visibility.Hidden;
                        this.GenerateButton.IsEnabled = true;
                        break;
                    // Shows the panel whose controls feed the BentleyCeInstructions block.
                    case "MicroStation":
                        this.BentleyCePanel.Visibility = Visibility.Visible;
                        this.BentleySsPanel.Visibility = Visibility.Hidden;
                        this.AcadPanel.Visibility = Visibility.Hidden;
                        this.AcadSecondaryPanel.Visibility = Visibility.Hidden;
                        this.GenerateButton.IsEnabled = true;
                        break;
                    // Shows the panel whose controls feed the BentleySsInstructions block.
                    case "OpenRail Designer":
                        this.BentleySsPanel.Visibility = Visibility.Visible;
                        this.BentleyCePanel.Visibility = Visibility.Hidden;
                        this.AcadPanel.Visibility = Visibility.Hidden;
                        this.AcadSecondaryPanel.Visibility = Visibility.Hidden;
                        this.GenerateButton.IsEnabled = true;
                        break;
                }
            }
            catch (Exception exception)
            {
                // Errors here are only logged. No message box is shown, unlike the generate
                // handler.
                SolutionTools.Log("Error selecting a Bentley Application - " + exception.Message);
            }
        }
    }
}
