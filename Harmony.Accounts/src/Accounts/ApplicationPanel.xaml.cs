/*
 * Fills four product panels from an instruction file the user picks, and keeps a grid of standards
 * that is read from a local catalogue and written back to it through CatalogueSynchroniser. Edits
 * to the selected row set both the Apply button and the _standardModified flag, and
 * SaveCurrentStandard saves only while that flag is set. SaveStandardAsync runs the save on a
 * worker thread behind a progress window and then calls ReloadStandards. ReloadStandards replaces
 * allStandards with a new collection, rebinds the grid and clears both the flag and Apply. The
 * grid's own selection events keep the playlist list in step with the selected rows, and the
 * playlist buttons write the list out and open the output path.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Harmony.Common;
using Harmony.DesignApps;
using Harmony.Desktop;
using Harmony.ProjectWise.Retrieve;
using Common = Harmony.Common;
using DialogResult = System.Windows.Forms.DialogResult;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;
using ListSortDirection = System.ComponentModel.ListSortDirection;

namespace Accounts
{
    public sealed partial class ApplicationPanel : UserControl
    {
        // The standards of the local catalogue that the grid shows.
        private ObservableCollection<StandardInfoModel> allStandards = new ObservableCollection<StandardInfoModel>();

        // The standards selected in the grid, which make the playlist.
        private readonly List<StandardInfoModel> playlist = new List<StandardInfoModel>();

        // Shown while a standard is saved.
        private ProgressWindow _loadingWindow;

        // Set by an edit of the selected standard that is not saved yet.
        private bool _standardModified;

        /// <summary>
        /// The product choices and the toolset names are the texts the composer switches on and
        /// writes, so they come from the same lookup. A catalogue that cannot be read leaves the
        /// grid empty; the error is logged.
        /// </summary>
        public ApplicationPanel()
        {
            // This must run before anything below, because ProductComboBox, the six radios,
            // InfrastructureColumn and the grid are all created by it.
            InitializeComponent();

            // The four ids are added in this order as ComboBoxItem entries. The loader later picks
            // a product by setting ProductComboBox.Text, so a product is selected only when the
            // text it writes equals one of these contents.
            foreach (int product in new[] { 607450136, 607440414, 607440390, 607440424 })
            {
                // Each entry is a ComboBoxItem with text content, so a text assignment to the
                // combo can match it.
                ProductComboBox.Items.Add(new ComboBoxItem { Content = CallerValidator.cs(product) });
            }

            // These six captions are only labels. ReadInstalledAppSettings checks the radios by
            // testing AcadProductName against other StringTable ids, not against these captions,
            // so changing a caption here does not change which radio a file selects.
            AcadVariantOneRadio.Content = CallerValidator.cs(607450460);
            AcadVariantTwoRadio.Content = CallerValidator.cs(607440716);
            AcadVariantThreeRadio.Content = CallerValidator.cs(607440755);
            AcadVariantFourRadio.Content = CallerValidator.cs(607440664);
            AcadVariantFiveRadio.Content = CallerValidator.cs(607450582);
            AcadVariantSixRadio.Content = CallerValidator.cs(607450598);

            // The infrastructure types OnBrowseSourceClick has a picker for.
            InfrastructureColumn.ItemsSource = new[] { StringTable.Get(607443319), StringTable.Get(607443111), StringTable.Get(607443277), StringTable.Get(607444592), StringTable.Get(607445407), @"Standards Source Directory" };

            // If the catalogue read throws, the assignment inside ReloadStandards never runs.
            // allStandards then keeps its empty initial collection and the constructor still
            // completes.
            try
            {
                ReloadStandards();
            }
            catch (Exception ex)
            {
                // The error is only logged here, and no dialog is shown while the control is being
                // built.
                SolutionTools.Log(@"Problem While Attempting to Load the Standards Catalogue " + ex.Message);
            }
        }

        #region Methods

        #region Event Methods

        /// <summary>
        /// Clears the panels, asks for an instruction file, reads its platform and product type,
        /// and fills exactly one panel. The first two panels copy a value only when the file holds
        /// a non-empty one. ResetInputs running first is therefore what keeps values from an
        /// earlier file from showing through.
        /// </summary>
        private void ReadInstalledAppSettings(object sender, RoutedEventArgs e)
        {
            // Any exception while reading or filling is caught at the bottom, logged and shown.
            // Controls filled before the throw keep their new values.
            try
            {
                #region Prepare UI Elements for Data In

                // This runs before the file dialog opens, so cancelling the dialog still leaves
                // every panel cleared.
                ResetInputs();

                #endregion

                #region Get Instructions File

                // Any result other than cStringInstAbsent is treated as a path to read. That
                // constant is the only no-file case tested here.
                string sInstructionFile = FileDialogHelper.PickFilePath();

                if (sInstructionFile != Common.Resources.cStringInstAbsent)
                {
                    #region Determine Platform Selection

                    // Read Instruction File for Platform Declaration
                    var productPlatform = XmlTools.GetDesignAppPlatform(sInstructionFile);

                    // A null or empty platform stops with a message. A non-empty platform that
                    // equals neither cStringCadSoftware nor cStringDesignSoftware falls past both
                    // branches, and the panels stay cleared with no message.
                    if (string.IsNullOrEmpty(productPlatform))
                    {
                        UiHelper.ShowOnUiThread(Common.Resources.cmErrorUnRecognizedPlatformType, GlobalVariables.appName);

                        return;
                    }

                    #endregion

                    #region AutoCAD Selection

                    // Platform in Instructions File is CAD Software
                    if (productPlatform == Common.Resources.cStringCadSoftware)
                    {
                        #region Redefine Interface

                        // Read Instruction File for Product Name
                        // The AutoCAD test uses Contains but the Civil 3D test uses exact
                        // equality. A product type that merely contains the AutoCAD full name is
                        // therefore read as AutoCAD. A Civil 3D name with extra text matches
                        // neither branch, and no fields are filled.
                        var autodeskProductType = XmlTools.GetAutodeskProductType(sInstructionFile);

                        // Both branches below read the file with the same AcadComposerFile type.
                        // Only the panel the values go to differs.
                        if (autodeskProductType.Contains(Common.Resources.cStringAcadFullProductName))
                        {
                            #region AutoCAD Instructions

                            // Open File
                            AcadComposerFile acadCompFile = new AcadComposerFile(sInstructionFile);
                            // The file must be read before any property below is used. Every later
                            // test reads what this call loaded.
                            acadCompFile.ReadAcadComposerFile();

                            // Update Interface

                            #region AutoCAD

                            // AutoCAD Header Tab
                            ProductComboBox.Text = Common.Resources.cStringAcadFullProductName;

                            #endregion

                            #region Enable User Profile Modifications

                            // Every field in this branch follows this pattern: an empty or absent
                            // entry leaves the box as ResetInputs left it, which is empty.
                            if (!string.IsNullOrEmpty(acadCompFile.AcadProfileName))
                            {
                                AcadProfileBox.Text = acadCompFile.AcadProfileName;

                            }

                            #endregion

                            #region AutoCAD Toolsets

                            // The six toolset tests are independent and run in this order. If the
                            // product name contains none of the texts, all radios stay unchecked.
                            // If it contains several, each matching radio is set in turn, and when
                            // the radios share a group the last match stays checked.
                            if (!string.IsNullOrEmpty(acadCompFile.AcadProductName) && acadCompFile.AcadProductName.Contains(StringTable.Get(607450287)))
                            {
                                AcadVariantOneRadio.IsChecked = true;
                            }

                            if (!string.IsNullOrEmpty(acadCompFile.AcadProductName) && acadCompFile.AcadProductName.Contains(StringTable.Get(607439291)))
                            {
                                AcadVariantTwoRadio.IsChecked = true;
                            }

                            if (!string.IsNullOrEmpty(acadCompFile.AcadProductName) && acadCompFile.AcadProductName.Contains(StringTable.Get(607439270)))
                            {
                                AcadVariantThreeRadio.IsChecked = true;
                            }

                            if (!string.IsNullOrEmpty(acadCompFile.AcadProductName) && acadCompFile.AcadProductName.Contains(StringTable.Get(607439447)))
                            {
                                AcadVariantFourRadio.IsChecked = true;
                            }

                            if (!string.IsNullOrEmpty(acadCompFile.AcadProductName) && acadCompFile.AcadProductName.Contains(StringTable.Get(607450405)))
                            {
                                AcadVariantFiveRadio.IsChecked = true;
                            }

                            if (!string.IsNullOrEmpty(acadCompFile.AcadProductName) && acadCompFile.AcadProductName.Contains(StringTable.Get(607450617)))
                            {
                                AcadVariantSixRadio.IsChecked = true;
                            }

                            #endregion

                            #region AutoCAD Product Release

                            // The release text is copied as it is, with no check on its form.
                            if (!string.IsNullOrEmpty(acadCompFile.AcadProductVersion))
                            {
                                AcadVersionBox.Text = acadCompFile.AcadProductVersion;
                            }

                            #endregion

                            #region AutoCAD CUI Files

                            // The main and enterprise CUI values are tested separately, so a file
                            // may fill either one alone.
                            if (!string.IsNullOrEmpty(acadCompFile.AcadMainCui))
                            {
                                AcadMainCuiBox.Text = acadCompFile.AcadMainCui;
                            }

                            if (!string.IsNullOrEmpty(acadCompFile.AcadEnterpriseCui))
                            {
                                AcadEnterpriseCuiBox.Text = acadCompFile.AcadEnterpriseCui;
                            }

                            #endregion

                            #region AutoCAD Settings-Options-Files-Support File Search Path

                            // ResetInputs leaves AcadSupportPathAppendCheck checked. It is cleared
                            // only when a path is present and the file's append flag is false.
                            // With no path, the check stays checked whatever the flag says.
                            if (!string.IsNullOrEmpty(acadCompFile.AcadSupportPathValue))
                            {
                                AcadSupportPathBox.Text = acadCompFile.AcadSupportPathValue;

                                if (!acadCompFile.AcadSupportPathAppend)
                                {
                                    AcadSupportPathAppendCheck.IsChecked = false;
                                }
                            }

                            #endregion

                            #region AutoCAD Settings-Options-Files-Trusted Locations

                            // This value and the settings after it are copied verbatim, with no
                            // separator or path normalisation.
                            if (!string.IsNullOrEmpty(acadCompFile.AcadTrustedPathValue))
                            {
                                AcadTrustedPathBox.Text = acadCompFile.AcadTrustedPathValue;
                            }

                            #endregion

                            #region AutoCAD Settings-Options-Plot and Publish-Default Plot Settings-Use as Default Output Destination Folder

                            if (!string.IsNullOrEmpty(acadCompFile.AcadPlotSpoolerPathValue))
                            {
                                AcadPlotSpoolerPathBox.Text = acadCompFile.AcadPlotSpoolerPathValue;

                            }

                            #endregion

                            #region AutoCAD Settings-Options-Plot and Publish-Default Plot Settings-Use as Default Output Printer/Plotter

                            if (!string.IsNullOrEmpty(acadCompFile.AcadPrinterConfigurationValue))
                            {
                                AcadPrinterConfigBox.Text = acadCompFile.AcadPrinterConfigurationValue;

                            }

                            #endregion

                            #region AutoCAD Settings-Options-Plot and Publish-Add or Configure Plotters

                            if (!string.IsNullOrEmpty(acadCompFile.AcadPrinterDescriptionValue))
                            {
                                AcadPrinterDescriptionBox.Text = acadCompFile.AcadPrinterDescriptionValue;
                            }

                            #endregion

                            #region AutoCAD Settings-Options-Plot and Publish-Plot Style Table Settings-Default Plot Style Table

                            if (!string.IsNullOrEmpty(acadCompFile.AcadPlotStyleLocationValue))
                            {
                                AcadPlotStyleLocationBox.Text = acadCompFile.AcadPlotStyleLocationValue;

                            }

                            #endregion

                            #region AutoCAD Templates Location

                            if (!string.IsNullOrEmpty(acadCompFile.AcadTemplatesLocationValue))
                            {
                                AcadTemplatesLocationBox.Text = acadCompFile.AcadTemplatesLocationValue;
                            }

                            #endregion

                            #region AutoCAD Settings-Options-Drafting-Template Settings-Template Description File for New Sheet Set

                            if (!string.IsNullOrEmpty(acadCompFile.AcadSheetSetTemplatesLocationValue))
                            {
                                AcadSheetSetTemplatesBox.Text = acadCompFile.AcadSheetSetTemplatesLocationValue;

                            }

                            #endregion

                            #region AutoCAD Settings-Options-Open and Save-File Save As-QNEW Uses-Default Template File Name for QNEW

                            // Box names in this branch follow the setting named in each region
                            // heading. In the second branch, several of the same settings land in
                            // boxes named differently.
                            if (!string.IsNullOrEmpty(acadCompFile.AcadQnewTemplateValue))
                            {
                                AcadQnewTemplateBox.Text = acadCompFile.AcadQnewTemplateValue;

                            }

                            #endregion

                            #region AutoCAD Settings-Options-Open and Save-File Save As-New Sheet-Specify Sheet Template

                            if (!string.IsNullOrEmpty(acadCompFile.AcadSheetTemplateValue))
                            {
                                AcadSheetTemplateBox.Text = acadCompFile.AcadSheetTemplateValue;

                            }

                            #endregion

                            #region AutoCAD Settings-Options-File Locations-Support File Search Path-Logfile Location

                            if (!string.IsNullOrEmpty(acadCompFile.AcadLogFileLocationValue))
                            {
                                AcadLogFileLocationBox.Text = acadCompFile.AcadLogFileLocationValue;
                            }

                            #endregion

                            #region AutoCAD Settings-Options-File Locations-Support File Search Path-Temporary File Location

                            if (!string.IsNullOrEmpty(acadCompFile.AcadTempFileLocationValue))
                            {
                                AcadTempFileLocationBox.Text = acadCompFile.AcadTempFileLocationValue;
                            }

                            #endregion

                            #region AutoCAD Settings-Options-File Locations-Support File Search Path-Temporary File Location for Xref Copies

                            if (!string.IsNullOrEmpty(acadCompFile.AcadTempXrefFileLocationValue))
                            {
                                AcadTempXrefLocationBox.Text = acadCompFile.AcadTempXrefFileLocationValue;
                            }

                            #endregion

                            #region AutoCAD Settings-Options-Files-Automatic Save File Location

                            if (!string.IsNullOrEmpty(acadCompFile.AcadAutoSaveLocationValue))
                            {
                                AcadAutoSaveLocationBox.Text = acadCompFile.AcadAutoSaveLocationValue;
                            }

                            #endregion

                            #region AutoCAD Settings-Options-File Locations-Support File Search Path-Tool Catalog File Location

                            // This uses the same append rule as the support path: the check is
                            // cleared only when a value is present and AcadToolPalettesPathAppend
                            // is false.
                            if (!string.IsNullOrEmpty(acadCompFile.AcadToolPalettesPathValue))
                            {
                                AcadToolPalettesPathBox.Text = acadCompFile.AcadToolPalettesPathValue;

                                if (!acadCompFile.AcadToolPalettesPathAppend)
                                {
                                    AcadToolPalettesAppendCheck.IsChecked = false;

                                }
                            }

                            #endregion

                            #region AutoCAD User Supplied Content

                            // Free-form additional content is copied whole into its box.
                            if (!string.IsNullOrEmpty(acadCompFile.AdditionalContent))
                            {
                                AcadAdditionalContentBox.Text = acadCompFile.AdditionalContent;
                            }

                            #endregion

                            #region AutoCAD CADworx Product Specifications

                            // The product name goes through CodeTranslator before it is shown,
                            // while the version is copied raw. Both are set only when a name
                            // exists, so a version with no name is not shown.
                            if (!string.IsNullOrEmpty(acadCompFile.CadworxProductName))
                            {
                                CadworxProductComboBox.Text = CodeTranslator.TranslateCode(acadCompFile.CadworxProductName);
                                CadworxVersionComboBox.Text = acadCompFile.CadworxProductVersion;
                            }

                            #endregion

                            #endregion
                        }
                        else if (autodeskProductType == Common.Resources.cStringC3dFullProductName)
                        {
                            #region Civil 3D Instructions

                            // Open File
                            AcadComposerFile civilCompFile = new AcadComposerFile(sInstructionFile);
                            // The same reader as the first branch, but every value goes to the
                            // second panel's controls.
                            civilCompFile.ReadAcadComposerFile();

                            // Update Interface

                            #region Civil 3D

                            // Civil 3D Header Tab
                            ProductComboBox.Text = StringTable.Get(607440414);

                            #endregion

                            #region Civil 3D User Profile

                            // Update Profile Name
                            if (!string.IsNullOrEmpty(civilCompFile.AcadProfileName))
                            {
                                // The profile goes to SecondProfileBox, not AcadProfileBox, so the
                                // first panel stays empty after a file of this type.
                                SecondProfileBox.Text = civilCompFile.AcadProfileName;

                            }
                            #endregion

                            #region AutoCAD Product Release

                            if (!string.IsNullOrEmpty(civilCompFile.AcadProductVersion))
                            {
                                // The version is given as combo text rather than a selected index,
                                // so any text from the file is accepted.
                                SecondVersionComboBox.Text = civilCompFile.AcadProductVersion;
                            }

                            #endregion

                            #region Units of measure

                            // Only an exact match with cString11_imperial checks imperial. Every
                            // other value, including an empty or absent one, checks metric, so
                            // this branch always leaves one unit radio set.
                            if (civilCompFile.UnitOfMeasure == Common.Resources.cString11_imperial)
                            {
                                SecondImperialRadio.IsChecked = true;
                            }
                            else
                            {
                                SecondMetricRadio.IsChecked = true;
                            }

                            #endregion

                            #region Civil 3D CUI Files

                            if (!string.IsNullOrEmpty(civilCompFile.AcadMainCui))
                            {
                                SecondMainCuiBox.Text = civilCompFile.AcadMainCui;
                            }

                            if (!string.IsNullOrEmpty(civilCompFile.AcadEnterpriseCui))
                            {
                                SecondEnterpriseCuiBox.Text = civilCompFile.AcadEnterpriseCui;
                            }

                            #endregion

                            #region Civil 3D Settings-Options-Files-Support File Search Path

                            // This uses the same append rule as the first panel:
                            // SecondSupportPathAppendCheck is cleared only when a path is present
                            // and the flag is false.
                            if (!string.IsNullOrEmpty(civilCompFile.AcadSupportPathValue))
                            {
                                SecondSupportPathBox.Text = civilCompFile.AcadSupportPathValue;

                                if (!civilCompFile.AcadSupportPathAppend)
                                {
                                    SecondSupportPathAppendCheck.IsChecked = false;
                                }
                            }

                            #endregion

                            #region Civil 3D Settings-Options-Files-Trusted Locations

                            if (!string.IsNullOrEmpty(civilCompFile.AcadTrustedPathValue))
                            {
                                SecondTrustedPathBox.Text = civilCompFile.AcadTrustedPathValue;
                            }

                            #endregion

                            #region Civil 3D Settings-Options-Plot and Publish-Default Plot Settings-Use as Default Output Destination Folder

                            if (!string.IsNullOrEmpty(civilCompFile.AcadPlotSpoolerPathValue))
                            {
                                SecondPlotSpoolerPathBox.Text = civilCompFile.AcadPlotSpoolerPathValue;

                            }

                            #endregion

                            #region Civil 3D Settings-Options-Plot and Publish-Default Plot Settings-Use as Default Output Printer/Plotter

                            if (!string.IsNullOrEmpty(civilCompFile.AcadPrinterConfigurationValue))
                            {
                                SecondPrinterConfigBox.Text = civilCompFile.AcadPrinterConfigurationValue;

                            }

                            #endregion

                            #region Civil 3D Settings-Options-Plot and Publish-Add or Configure Plotters

                            if (!string.IsNullOrEmpty(civilCompFile.AcadPrinterDescriptionValue))
                            {
                                SecondPrinterDescriptionBox.Text = civilCompFile.AcadPrinterDescriptionValue;
                            }

                            #endregion

                            #region Civil 3D Settings-Options-Plot and Publish-Plot Style Table Settings-Default Plot Style Table

                            if (!string.IsNullOrEmpty(civilCompFile.AcadPlotStyleLocationValue))
                            {
                                SecondPlotStyleLocationBox.Text = civilCompFile.AcadPlotStyleLocationValue;

                            }

                            #endregion

                            #region Civil 3D Templates Location

                            if (!string.IsNullOrEmpty(civilCompFile.AcadTemplatesLocationValue))
                            {
                                SecondTemplatesLocationBox.Text = civilCompFile.AcadTemplatesLocationValue;
                            }

                            #endregion

                            #region Civil 3D Settings-Options-Drafting-Template Settings-Template Description File for New Sheet Set

                            if (!string.IsNullOrEmpty(civilCompFile.AcadSheetSetTemplatesLocationValue))
                            {
                                SecondSheetSetTemplatesBox.Text = civilCompFile.AcadSheetSetTemplatesLocationValue;

                            }

                            #endregion

                            #region Civil 3D Settings-Options-Open and Save-File Save As-QNEW Uses-Default Template File Name for QNEW

                            // From here on, the box names do not follow the region headings. The
                            // QNEW template goes into ConfigFileBox, the log file location into
                            // OutputFolderBox, the temporary location into CacheFolderBox, the
                            // xref temporary location into LogFolderBox and the auto-save location
                            // into ReportFolderBox. The headings, not the box names, say which
                            // value lands where.
                            if (!string.IsNullOrEmpty(civilCompFile.AcadQnewTemplateValue))
                            {
                                ConfigFileBox.Text = civilCompFile.AcadQnewTemplateValue;

                            }

                            #endregion

                            #region Civil 3D Settings-Options-Open and Save-File Save As-New Sheet-Specify Sheet Template

                            if (!string.IsNullOrEmpty(civilCompFile.AcadSheetTemplateValue))
                            {
                                SecondSheetTemplateBox.Text = civilCompFile.AcadSheetTemplateValue;

                            }

                            #endregion

                            #region Civil 3D Settings-Options-File Locations-Support File Search Path-Logfile Location

                            if (!string.IsNullOrEmpty(civilCompFile.AcadLogFileLocationValue))
                            {
                                // The log file location is shown in OutputFolderBox.
                                OutputFolderBox.Text = civilCompFile.AcadLogFileLocationValue;
                            }

                            #endregion

                            #region Civil 3D Settings-Options-File Locations-Support File Search Path-Temporary File Location

                            if (!string.IsNullOrEmpty(civilCompFile.AcadTempFileLocationValue))
                            {
                                // The temporary file location is shown in CacheFolderBox.
                                CacheFolderBox.Text = civilCompFile.AcadTempFileLocationValue;
                            }

                            #endregion

                            #region Civil 3D Settings-Options-File Locations-Support File Search Path-Temporary File Location for Xref Copies

                            if (!string.IsNullOrEmpty(civilCompFile.AcadTempXrefFileLocationValue))
                            {
                                // The xref temporary location is shown in LogFolderBox.
                                LogFolderBox.Text = civilCompFile.AcadTempXrefFileLocationValue;
                            }

                            #endregion

                            #region Civil 3D Settings-Options-Files-Automatic Save File Location

                            if (!string.IsNullOrEmpty(civilCompFile.AcadAutoSaveLocationValue))
                            {
                                // The auto-save location is shown in ReportFolderBox.
                                ReportFolderBox.Text = civilCompFile.AcadAutoSaveLocationValue;
                            }

                            #endregion

                            #region Civil 3D Settings-Options-File Locations-Support File Search Path-Tool Catalog File Location

                            if (!string.IsNullOrEmpty(civilCompFile.AcadToolPalettesPathValue))
                            {
                                SecondToolPalettesPathBox.Text = civilCompFile.AcadToolPalettesPathValue;

                                // The append check follows the same rule as the support path
                                // above.
                                if (!civilCompFile.AcadToolPalettesPathAppend)
                                {
                                    SecondToolPalettesAppendCheck.IsChecked = false;

                                }
                            }

                            #endregion

                            #region Civil 3D (P&ID Graphical Browser) Primary Pipe Catalog

                            // The pipe catalogue value is reduced to a folder. A value ending in
                            // the cStringCatalogFile text, compared without case, counts as a file
                            // path and yields the folder two levels above the file. Any other
                            // value counts as a folder already.
                            if (!string.IsNullOrEmpty(civilCompFile.C3dPipeNetworkPipeCatalog))
                            {
                                string updatedCatalogValue = string.Empty;

                                if (civilCompFile.C3dPipeNetworkPipeCatalog.EndsWith(Common.Resources.cStringCatalogFile, StringComparison.OrdinalIgnoreCase))
                                {
                                    // Receive Fully Qualified Path

                                    FileInfo fileInfoObj = new FileInfo(civilCompFile.C3dPipeNetworkPipeCatalog);

                                    // The path goes up two levels. For "D:\Catalogs\Pipes\Sizes\"
                                    // followed by a name ending in cStringCatalogFile, Directory
                                    // is D:\Catalogs\Pipes\Sizes and its Parent is
                                    // D:\Catalogs\Pipes.
                                    DirectoryInfo parentDirInfoObj = fileInfoObj.Directory?.Parent;

                                    // A file whose folder is a drive root has no grandparent.
                                    // updatedCatalogValue then stays empty, and the box below is
                                    // set to empty.
                                    if (parentDirInfoObj != null)
                                    {
                                        // Trimming before appending leaves exactly one trailing
                                        // separator: D:\Catalogs\Pipes becomes D:\Catalogs\Pipes
                                        // plus cStringBackslash.
                                        updatedCatalogValue = parentDirInfoObj.FullName.TrimEnd('\\') + Common.Resources.cStringBackslash;
                                    }
                                }
                                else
                                {
                                    // Receive Directory Path
                                    updatedCatalogValue = civilCompFile.C3dPipeNetworkPipeCatalog.TrimEnd('\\') + Common.Resources.cStringBackslash;

                                }

                                // Either way the box receives a folder ending in one
                                // cStringBackslash. A folder given as "D:\Catalogs\Pipes\\" is
                                // trimmed and then gets a single separator back.
                                ApcFolderBox.Text = updatedCatalogValue;
                            }


                            #endregion

                            #region Civil 3D (P&ID Graphical Browser) Secondary Part Catalog

                            if (!string.IsNullOrEmpty(civilCompFile.C3dPressureNetworkCatalogDbFile))
                            {
                                string updatedCatalogValue = string.Empty;

                                // Unlike the pipe catalogue, a file path here climbs only one
                                // level, to the folder that holds the file. For "D:\Data\Parts\"
                                // plus a name ending in cStringCatalogAccessDbFile, the result is
                                // D:\Data\Parts plus cStringBackslash.
                                if (civilCompFile.C3dPressureNetworkCatalogDbFile.EndsWith(Common.Resources.cStringCatalogAccessDbFile, StringComparison.OrdinalIgnoreCase))
                                {
                                    // Receive Fully Qualified Path
                                    updatedCatalogValue = Path.GetDirectoryName(civilCompFile.C3dPressureNetworkCatalogDbFile)?.TrimEnd('\\') + Common.Resources.cStringBackslash;
                                }
                                else
                                {
                                    // Receive Directory Path
                                    updatedCatalogValue = civilCompFile.C3dPressureNetworkCatalogDbFile.TrimEnd('\\') + Common.Resources.cStringBackslash;

                                }

                                C3dPressureNetworkCatalogBox.Text = updatedCatalogValue;
                            }


                            #endregion

                            #region Civil 3D (P&ID Graphical Browser) Shared Content Path

                            if (!string.IsNullOrEmpty(civilCompFile.C3dPipeNetworkSharedContentPath))
                            {
                                // The shared content path is shown in BackupFolderBox, copied
                                // without the separator handling the two catalogues get.
                                BackupFolderBox.Text = civilCompFile.C3dPipeNetworkSharedContentPath;
                            }

                            #endregion

                            #region Civil 3D User Supplied Content

                            if (!string.IsNullOrEmpty(civilCompFile.AdditionalContent))
                            {
                                SecondAdditionalContentBox.Text = civilCompFile.AdditionalContent;
                            }

                            #endregion

                            #region Civil 3D CADworx Product Specifications

                            if (!string.IsNullOrEmpty(civilCompFile.CadworxProductName))
                            {
                                // This follows the same rule as the first panel: the name is
                                // translated, the version is copied raw, and both are set only
                                // when a name exists.
                                SecondCadworxProductComboBox.Text = CodeTranslator.TranslateCode(civilCompFile.CadworxProductName);
                                SecondCadworxVersionComboBox.Text = civilCompFile.CadworxProductVersion;
                            }

                            #endregion

                            #endregion
                        }

                        #endregion
                    }

                    #endregion

                    #region MicroStation Selection

                    else if (productPlatform == Common.Resources.cStringDesignSoftware)
                    {
                        // Read Instruction File for Product Name

                        var bentleyProductType = XmlTools.GetBentleyProductType(sInstructionFile);

                        // Only an exact match with cStringCe takes the CE reader. Any other
                        // product type, including an empty one, is read as an SS file.
                        if (bentleyProductType == Common.Resources.cStringCe)
                        {
                            #region Ord Install

                            // Open file
                            BentleyCeInstructions ceInstructions = new BentleyCeInstructions(sInstructionFile);
                            // The CE file must be read here before its properties are copied
                            // below.
                            ceInstructions.ReadOrdComposerFile();

                            // Redefine Interface

                            #region MicroStation

                            // Bentley CE Header Tab
                            ProductComboBox.Text = StringTable.Get(607440390);

                            #endregion

                            #region Enable User Profile Modifications

                            // The markup prefix the writer adds is removed by its own length.
                            // StartsWith here uses the current culture.
                            if (ceInstructions.HarmonyInstructionName.StartsWith(Common.Resources.cStringOrdInstMarkup))
                                BentleyInstructionNameBox.Text = ceInstructions.HarmonyInstructionName.Remove(0, Common.Resources.cStringOrdInstMarkup.Length);
                            else
                                BentleyInstructionNameBox.Text = ceInstructions.HarmonyInstructionName;

                            #region Civil Rail

                            // Unlike the first two panels, each application check is set both ways
                            // from the file, so its final state does not depend on ResetInputs.
                            if (ceInstructions.OpenRail)
                            {
                                OpenRailCheck.IsChecked = true;
                            }
                            else
                            {
                                OpenRailCheck.IsChecked = false;
                            }

                            #endregion

                            #region Civil Roads

                            if (ceInstructions.OpenRoads)
                            {
                                OpenRoadsCheck.IsChecked = true;
                            }
                            else
                            {
                                OpenRoadsCheck.IsChecked = false;
                            }

                            #endregion

                            #region Civil Site

                            if (ceInstructions.OpenSite)
                            {
                                OpenSiteCheck.IsChecked = true;
                            }
                            else
                            {
                                OpenSiteCheck.IsChecked = false;
                            }

                            #endregion

                            #region MicroStation

                            if (ceInstructions.Microstation)
                            {
                                MicrostationCheck.IsChecked = true;
                            }
                            else
                            {
                                MicrostationCheck.IsChecked = false;
                            }

                            #endregion

                            #region Open Bridge

                            if (ceInstructions.OpenBridgeModeler)
                            {
                                OpenBridgeModelerCheck.IsChecked = true;
                            }
                            else
                            {
                                OpenBridgeModelerCheck.IsChecked = false;
                            }

                            #endregion

                            #region Open Building Designer

                            if (ceInstructions.OpenBuildings)
                            {
                                OpenBuildingsCheck.IsChecked = true;
                            }
                            else
                            {
                                OpenBuildingsCheck.IsChecked = false;
                            }

                            #endregion

                            #region Open Plant Modeler

                            if (ceInstructions.OpenPlantModeler)
                            {
                                OpenPlantModelerCheck.IsChecked = true;
                            }
                            else
                            {
                                OpenPlantModelerCheck.IsChecked = false;
                            }

                            #endregion

                            #region Open Plant P&ID

                            if (ceInstructions.OpenPlantPID)
                            {
                                OpenPlantPidCheck.IsChecked = true;
                            }
                            else
                            {
                                OpenPlantPidCheck.IsChecked = false;
                            }

                            #endregion

                            #region User Configuration

                            // From here, CE values are copied even when they are empty. Each lock
                            // check was left checked by ResetInputs and is cleared only when the
                            // file's lock flag is false.
                            ToolFolderBox.Text = ceInstructions.UstnConfigurationValue;
                            if (!ceInstructions.UstnConfigurationLock)
                                UstnConfigurationLockCheck.IsChecked = false;

                            #endregion

                            #region Organization Folder

                            // As in the civil branch, several combo names here do not match the
                            // setting they hold. The property on the right is what each control
                            // shows.
                            IncludePathCombo.Text = ceInstructions.UstnOrganizationValue;
                            if (!ceInstructions.UstnOrganizationLock)
                                UstnOrganizationLockCheck.IsChecked = false;
                            CivilOrganizationRootBox.Text = ceInstructions.CivilOrganizationRootValue;
                            if (!ceInstructions.CivilOrganizationRootLock)
                                CivilOrganizationRootLockCheck.IsChecked = false;

                            #endregion

                            #region Workspace Configurations

                            // The five workspace values each have a lock check that follows the
                            // same rule: checked unless the file says unlocked.
                            DocPathCombo.Text = ceInstructions.UstnWorkspacesRootValue;
                            if (!ceInstructions.UstnWorkspacesRootLock)
                                UstnWorkspacesRootLockCheck.IsChecked = false;
                            UstnWorkspaceNameBox.Text = ceInstructions.UstnWorkspaceNameValue;
                            if (!ceInstructions.UstnWorkspaceNameLock)
                                UstnWorkspaceNameLockCheck.IsChecked = false;
                            ScriptPathCombo.Text = ceInstructions.UstnWorkspaceRootValue;
                            if (!ceInstructions.UstnWorkspaceRootLock)
                                UstnWorkspaceRootLockCheck.IsChecked = false;
                            ModelPathCombo.Text = ceInstructions.UstnWorkspaceStandardsValue;
                            if (!ceInstructions.UstnWorkspaceStandardsLock)
                                UstnWorkspaceStandardsLockCheck.IsChecked = false;
                            ImagePathCombo.Text = ceInstructions.UstnWorkspacesListValue;
                            if (!ceInstructions.UstnWorkspacesListLock)
                                UstnWorkspacesListLockCheck.IsChecked = false;

                            #endregion

                            #region User Workset Configurations

                            // The eight workset values pair a property with a lock check. The Pw
                            // and NoPw roots go to different controls and are filled
                            // independently.
                            UstnWorksetsRootPwBox.Text = ceInstructions.UstnWorksetsRootPwValue;
                            if (!ceInstructions.UstnWorksetsRootPwLock)
                                UstnWorksetsRootPwLockCheck.IsChecked = false;
                            LibraryPathCombo.Text = ceInstructions.UstnWorksetsRootNoPwValue;
                            if (!ceInstructions.UstnWorksetsRootNoPwLock)
                                UstnWorksetsRootNoPwLockCheck.IsChecked = false;
                            UstnWorksetNamePwBox.Text = ceInstructions.UstnWorksetNamePwValue;
                            if (!ceInstructions.UstnWorksetNamePwLock)
                                UstnWorksetNamePwLockCheck.IsChecked = false;
                            DllPathCombo.Text = ceInstructions.UstnWorksetRootValue;
                            if (!ceInstructions.UstnWorksetRootLock)
                                UstnWorksetRootLockCheck.IsChecked = false;
                            ExtraPathCombo.Text = ceInstructions.UstnWorksetStandardsValue;
                            if (!ceInstructions.UstnWorksetStandardsLock)
                                UstnWorksetStandardsLockCheck.IsChecked = false;
                            ProfilePathCombo.Text = ceInstructions.UstnWorksetsListValue;
                            if (!ceInstructions.UstnWorksetsListLock)
                                UstnWorksetsListLockCheck.IsChecked = false;
                            ThemePathCombo.Text = ceInstructions.UstnWorksetDgnsValue;
                            if (!ceInstructions.UstnWorksetDgnsLock)
                                UstnWorksetDgnsLockCheck.IsChecked = false;
                            SamplePathCombo.Text = ceInstructions.UstnWorksetOutValue;
                            if (!ceInstructions.UstnWorksetOutLock)
                                UstnWorksetOutLockCheck.IsChecked = false;

                            #endregion

                            #region WorkSpace Configuration

                            // The two DgnWs values use the same value-and-lock pattern.
                            TestPathCombo.Text = ceInstructions.UstnWorksetsDgnWsRootValue;
                            if (!ceInstructions.UstnWorksetsDgnWsRootLock)
                                UstnWorksetsDgnWsRootLockCheck.IsChecked = false;
                            BuildPathCombo.Text = ceInstructions.UstnWorksetDgnWsValue;
                            if (!ceInstructions.UstnWorksetDgnWsLock)
                                UstnWorksetDgnWsLockCheck.IsChecked = false;

                            #endregion

                            #region Environment Variables

                            // Environment content replaces the box text whole, empty included.
                            ThirdAdditionalContentBox.Text = ceInstructions.AdditionalContent;

                            #endregion

                            #region Locations

                            // The cfg location is set as combo text, so values outside the combo's
                            // list are still shown.
                            ProjectPathCombo.Text = ceInstructions.ProjectWiseCfgLocation;

                            #endregion

                            #endregion

                            #endregion
                        }
                        else
                        {
                            #region SS Install

                            // Open File
                            BentleySsInstructions ssInstructions = new BentleySsInstructions(sInstructionFile);
                            // The SS file supplies its own ProductName, which is written to
                            // ProductComboBox as text. A product is selected only if that name
                            // equals one of the constructor's entries.
                            ssInstructions.ReadSsComposerFile();

                            // Redefine Interface

                            #region MicroStation

                            // SS Header Tab
                            ProductComboBox.Text = ssInstructions.ProductName;

                            #endregion

                            #region Enable User Profile Modifications

                            // This is the same prefix strip as in the CE branch.
                            if (ssInstructions.HarmonyInstructionName.StartsWith(Common.Resources.cStringOrdInstMarkup))
                                SsInstructionNameBox.Text = ssInstructions.HarmonyInstructionName.Remove(0, Common.Resources.cStringOrdInstMarkup.Length);
                            else
                                SsInstructionNameBox.Text = ssInstructions.HarmonyInstructionName;

                            #endregion

                            #region Settings

                            // The SS values are copied without emptiness checks, so an absent
                            // value leaves its box empty.
                            SsIncludeValueBox.Text = ssInstructions.IncludeValue;

                            #endregion

                            #region Locations

                            SsProjectWiseCfgBox.Text = ssInstructions.ProjectWiseCfgLocation;

                            #endregion

                            #region Environment Variables

                            SsAdditionalContentBox.Text = ssInstructions.AdditionalContent;

                            #endregion

                            #endregion
                        }
                    }

                    #endregion
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Log error snd report to user.
                SolutionTools.Log(Common.Resources.cmErrorLoadRestSettings + ex.Message);
                // The user sees the raw exception text, while the log line carries the
                // cmErrorLoadRestSettings prefix.
                UiHelper.ShowOnUiThread(ex.Message, GlobalVariables.appName);
            }
        }

        /// <summary>
        /// Any ended cell edit enables Apply and marks the standard modified, before the column is
        /// checked. Only edits in the column bound to StandardSource get the clean-up below.
        /// </summary>
        private void OnCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            try
            {
                // Enable Apply
                BtnInfrastructureApply.IsEnabled = true;

                SetStandardModified(true);

                // Check for Specific Column so we can verify the Standard Source Location
                if (e.Column is DataGridBoundColumn dataGridBoundColumn)
                {
                    // The column's binding is cast to Binding and its path compared with the
                    // property name. Renaming StandardSource in the binding without changing this
                    // text skips the clean-up.
                    if (((Binding)dataGridBoundColumn.Binding).Path.Path == @"StandardSource")
                    {
                        // Remove identifiers that might have been persisted
                        StandardInfoModel standard = (StandardInfoModel)UxDgMain.SelectedItem;

                        // An empty source skips every step below, and the title is left as it was.
                        if (!string.IsNullOrEmpty(standard.StandardSource))
                        {
                            // The id matches the infrastructure type that OnBrowseSourceClick
                            // fills from the datasource picker. Only that type has its prefix and
                            // marker removed.
                            if (standard.StandardInfrastructure == StringTable.Get(607445407))
                            {
                                // Prepare data for View
                                if (standard.StandardSource.StartsWith(@"ID:"))
                                {
                                    // Three is the length of "ID:". For example, "ID:Server\Proj
                                    // (default, default)\" becomes "Server\Proj (default,
                                    // default)\".
                                    standard.StandardSource = standard.StandardSource.Remove(0, 3);
                                }

                                string marker = @"(default, default)";

                                if (standard.StandardSource.Contains(marker))
                                {
                                    // Only the first occurrence of the marker is removed.
                                    // Continuing the example, "Server\Proj (default, default)\"
                                    // becomes "Server\Proj \".
                                    int markerIndex = standard.StandardSource.IndexOf(marker, StringComparison.Ordinal);
                                    int markerLength = marker.Length;

                                    string firstPart = standard.StandardSource.Substring(0, markerIndex);
                                    string secondPart = standard.StandardSource.Substring(markerIndex + markerLength);

                                    standard.StandardSource = firstPart + secondPart;
                                }

                                // Spaces and backslashes are trimmed from both ends, so the
                                // example ends as "Server\Proj".
                                standard.StandardSource = standard.StandardSource.Trim(' ', '\\');

                            }

                            // This test runs for every infrastructure type and ignores case.
                            if (standard.StandardSource.IndexOf(@"files.autodesk", StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                // The subscription check is an exact, case-sensitive match with
                                // "Commercial".
                                if (GlobalVariables.subscriptionType != @"Commercial")
                                {
                                    UiHelper.ShowOnUiThread("File Autodesk Drive Standards Retrieval is Not Supported for Non-Commercial Licenses", GlobalVariables.appName);

                                    // The source is emptied and the method returns before the
                                    // title lines, so the row keeps whatever title it had.
                                    standard.StandardSource = string.Empty;

                                    return;
                                }
                                // For a Commercial subscription, the typed source is replaced by
                                // the part AppBootstrap.ExtractSegment returns.
                                standard.StandardSource = AppBootstrap.ExtractSegment(standard.StandardSource);
                            }

                            // Fill Standard Title with Display Title
                            standard.StandardTitle = Path.GetFileName(standard.StandardSource.TrimEnd('\\'));
                            // The title is the last path part after trailing backslashes are
                            // dropped, so "Server\Proj\" gives "Proj". The display title copies
                            // it.
                            standard.StandardDisplayTitle = standard.StandardTitle;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, and the edit in the grid stands.
                SolutionTools.Log(Common.Resources.cmErrorCellEditingModification + ex.Message);
            }
        }

        /// <summary>
        /// Runs only after IsStandardModified passes. The Apply state is reset once the save has
        /// started, and the returned task ends when the save has finished; save failures do not
        /// reach this catch.
        /// </summary>
        private async Task SaveCurrentStandard()
        {
            // With no pending edit, this returns a finished task and nothing is saved.
            if (IsStandardModified())
            {
                // SelectedItem is used with "as", so a selection that is not a StandardInfoModel,
                // or no selection, is passed on as null.
                try
                {
                    // Pull selected item out to manipulate
                    StandardInfoModel standard = UxDgMain.SelectedItem as StandardInfoModel;

                    // Start Validation process for Infrastructure Item
                    Task save = SaveStandardAsync(standard);

                    // Disable Apply
                    SetStandardModified(false);
                    // Awaiting here is what lets OnLaunchTool wait for the save before its
                    // refresh.
                    await save;
                }
                catch (Exception ex)
                {
                    SolutionTools.Log(Common.Resources.cmErrorStandardsSelectedApplyButton + ex.Message);
                }
            }
        }

        private bool IsStandardComplete(StandardInfoModel standard)
        {
            // Only the source and the target are required here. An empty string counts the same as
            // null.
            if (string.IsNullOrEmpty(standard.StandardSource) || string.IsNullOrEmpty(standard.StandardTarget))
            {
                // Information Incomplete
                return false;
            }

            // All information Provided, can proceed to install
            return true;
        }

        private void ClearSortDescriptions()
        {
            // Any error while clearing is swallowed, and nothing is logged.
            try
            {
                UxDgMain.Items.SortDescriptions.Clear();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sorts the grid ascending on one column and shows the arrow on that column only. An index
        /// outside the column list throws inside the try and leaves the sort unchanged.
        /// </summary>
        private void SortByColumn(int columnIndex)
        {
            try
            {
                DataGridColumn sortColumn = UxDgMain.Columns[columnIndex];

                UxDgMain.Items.SortDescriptions.Clear();
                // The column's SortMemberPath is what sorts, not its header, so a column without
                // one gives a description with no property.
                UxDgMain.Items.SortDescriptions.Add(new SortDescription(sortColumn.SortMemberPath, ListSortDirection.Ascending));

                foreach (DataGridColumn column in UxDgMain.Columns)
                {
                    // The arrows on every other column are cleared so that only the sorted column
                    // shows a direction.
                    column.SortDirection = null;
                }

                sortColumn.SortDirection = ListSortDirection.Ascending;

                // Refresh makes the view apply the new description at once.
                UxDgMain.Items.Refresh();
            }
            catch
            {
            }
        }

        /// <summary>
        /// The current row is saved before the cloud refresh, so the reload afterwards does not
        /// drop unsaved edits. The refresh waits until the save has finished.
        /// </summary>
        private async void OnLaunchTool(object sender, RoutedEventArgs e)
        {
            try
            {
                // The save can show a dialog and reload the grid before the refresh starts.
                await SaveCurrentStandard();

                CatalogueSynchroniser catalogueSynchroniser = new CatalogueSynchroniser();
                // The refresh runs on the UI thread with no progress window, unlike the save, so
                // the control is not disabled while it runs.
                catalogueSynchroniser.RefreshFromCloud();

                // The grid is rebound to a newly read collection, and Apply is reset.
                ReloadStandards();
            }
            catch (Exception ex)
            {
                // The message is shown as well as logged.
                SolutionTools.Log(StringTable.Get(607439836) + ex.Message);
                UiHelper.ShowOnUiThread(ex.Message, GlobalVariables.appName);
            }
        }

        /// <summary>
        /// Every ended row edit saves the selected row, whether or not the modified flag is set.
        /// The task is not awaited, so this catch sees only errors raised before the save's first
        /// await; later failures are reported inside SaveStandardAsync.
        /// </summary>
        private void OnRowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            try
            {
                // The selected item, not the row in the event arguments, is what gets saved.
                StandardInfoModel standard = UxDgMain.SelectedItem as StandardInfoModel;

                SaveStandardAsync(standard);
            }
            catch (Exception ex)
            {
                SolutionTools.Log(StringTable.Get(607439852) + ex.Message);
            }
        }

        private void OnPlaylistSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // SelectionChanged bubbles up from selectors inside the cells, such as the
                // infrastructure combo. Skipping events that did not come from this grid stops
                // their string items from reaching the StandardInfoModel casts below.
                if (e.OriginalSource != sender)
                {
                    return;
                }

                foreach (StandardInfoModel addedStandard in e.AddedItems)
                {
                    // Rows are added in the order the user selects them, and that order is the
                    // order the playlist is written in.
                    playlist.Add(addedStandard);
                }

                foreach (StandardInfoModel removedStandard in e.RemovedItems)
                {
                    // Remove takes out the first entry equal to the row. A row that is not in the
                    // list is ignored.
                    playlist.Remove(removedStandard);
                }
            }
            catch (Exception ex)
            {
                SolutionTools.Log(StringTable.Get(607439807) + ex.Message);
            }
        }

        /// <summary>
        /// Two infrastructure types need a Commercial subscription. Choosing one of them under
        /// another licence shows the message and clears the choice again. With no selected
        /// standard there is nothing to check.
        /// </summary>
        private void OnStandardSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                StandardInfoModel standard = UxDgMain.SelectedItem as StandardInfoModel;

                // These are the same two ids that OnBrowseSourceClick opens the folder browser and
                // the datasource picker for.
                if (standard != null && (standard.StandardInfrastructure == StringTable.Get(607444592) || standard.StandardInfrastructure == StringTable.Get(607445407)))
                {
                    // This is an exact, case-sensitive comparison, so any other subscription text
                    // counts as non-Commercial.
                    if (GlobalVariables.subscriptionType != "Commercial")
                    {
                        UiHelper.ShowOnUiThread($@"{standard.StandardInfrastructure} Retrieval {Harmony.Common.Resources.licensedError}", GlobalVariables.appName);
                        // Only the infrastructure is cleared; the row keeps its source and title.
                        ClearInfrastructure(standard);
                    }
                }
            }
            catch (Exception ex)
            {
                SolutionTools.Log(ex.Message);
                UiHelper.ShowOnUiThread(ex.Message, GlobalVariables.appName);
            }
        }

        /// <summary>
        /// Clears the selected infrastructure type for a given standard, effectively deselecting the current infrastructure.
        /// </summary>
        /// <param name="standard">The standard for which the infrastructure selection should be cleared.</param>
        private void ClearInfrastructure(StandardInfoModel standard)
        {
            try
            {
                // The empty value matches none of the six choices in InfrastructureColumn, and
                // OnBrowseSourceClick opens no picker for it.
                standard.StandardInfrastructure = string.Empty;
            }
            catch (Exception ex)
            {
                SolutionTools.Log(@"Problem While Attempting to Clear ComboBox Selection for Standard " + ex.Message);
            }
        }

        /// <summary>
        /// Commits the current edit, adds a blank standard to allStandards and selects the first
        /// row whose StandardId is empty. There is no try block here, so an exception reaches the
        /// caller of the handler.
        /// </summary>
        private void OnAddStandardClick(object sender, RoutedEventArgs e)
        {
            // Need to validate current editing line.
            UxDgMain.CommitEdit();


            // Close out any edits that might be taking place.
            UxDgMain.CommitEdit();

            // Update memory listing
            UxDgMain.Items.Refresh();

            // Create a new item
            StandardInfoModel newStandard = new StandardInfoModel();

            // An empty id is how the loop below finds the new row. If an earlier unsaved row still
            // has an empty id, that row is selected instead.
            newStandard.StandardId = string.Empty;

            // Add a new line
            allStandards.Add(newStandard);

            // Update memory listing
            UxDgMain.Items.Refresh();

            // Enter Edit mode on the first cell of the new item
            for (var i = 0; i < UxDgMain.Items.Count; i++)
            {
                // The rows are searched in view order, so with a sort active the new row is found
                // wherever the sort placed it.
                if (string.IsNullOrEmpty((UxDgMain.Items[i] as StandardInfoModel).StandardId))
                {
                    // Selects the current cell
                    object item = UxDgMain.Items[i];
                    // Selecting and scrolling are all that happen here; no cell edit is started.
                    UxDgMain.SelectedItem = item;

                    UxDgMain.ScrollIntoView(item);

                    // Only the first row with an empty id is selected.
                    return;
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Publishes the standard through the catalogue synchroniser off the UI thread, behind the
        /// progress window, then reloads the grid from the catalogue it rewrote. Not every caller
        /// awaits it, so its failures are logged and shown here. A standard that is not saved
        /// keeps its edits in the grid.
        /// </summary>
        private async Task SaveStandardAsync(StandardInfoModel standard)
        {
            try
            {
                CatalogueSynchroniser catalogueSynchroniser = new CatalogueSynchroniser();

                // This disables the whole control while the save runs. The finally below is what
                // re-enables it, even when SaveStandard throws.
                ShowBusyIndicator();
                try
                {
                    // SaveStandard runs on a thread-pool thread. The await resumes on the UI
                    // thread, which is why the dialogs and ReloadStandards below can touch
                    // controls.
                    await Task.Run(() => catalogueSynchroniser.SaveStandard(standard));
                }
                finally
                {
                    // HideBusyIndicator runs before the success check, so the window gets its
                    // final update even for a failed save.
                    HideBusyIndicator();
                }

                // The result is read from the same synchroniser instance that ran the save.
                if (!catalogueSynchroniser.GetSyncSucceeded())
                {
                    UiHelper.ShowOnUiThread(@"The standard was not saved. A published standard needs its title, source, target, infrastructure and status.", GlobalVariables.appName);

                    // Returning here skips the reload, so the grid keeps the unsaved row as
                    // edited.
                    return;
                }

                // After a good save, the grid shows the catalogue as rewritten, and Apply and the
                // flag are reset.
                ReloadStandards();
            }
            catch (Exception ex)
            {
                // This message prefix is the same one the cell-edit handler uses, so the log does
                // not tell the two apart.
                SolutionTools.Log(Common.Resources.cmErrorCellEditingModification + ex.Message);
                UiHelper.ShowOnUiThread(ex.Message, GlobalVariables.appName);
            }
        }

        /// <summary>
        /// Shows the standards of the local catalogue, every status, with nothing left to save.
        /// </summary>
        private void ReloadStandards()
        {
            // A new synchroniser reads the catalogue each time, and the collection is replaced
            // rather than refilled. The grid must therefore be rebound, and any reference to the
            // old collection stops following the grid.
            allStandards = new CatalogueSynchroniser().Resources();
            UxDgMain.ItemsSource = allStandards;

            // Both the button and the flag are reset here together. Elsewhere in this class
            // callers set them one by one.
            BtnInfrastructureApply.IsEnabled = false;
            SetStandardModified(false);
        }

        /// <summary>
        /// True while the selected standard holds an edit that is not saved yet.
        /// </summary>
        private bool IsStandardModified()
        {
            return _standardModified;
        }

        private void SetStandardModified(bool modified)
        {
            // The flag is separate from BtnInfrastructureApply.IsEnabled, so setting one does not
            // change the other.
            _standardModified = modified;
        }

        /// <summary>
        /// Clears every box of the four product panels. The append and lock checks are checked
        /// again, because loading a file only ever clears them; the application checks and the
        /// radios are cleared. The product choice and the panels shown stay as they are.
        /// </summary>
        private void ResetInputs()
        {
            // The four panels are reset one after another. Controls outside them, such as the
            // product combo, are not touched.
            foreach (UIElement panel in new UIElement[] { FirstProductPanel, SecondProductPanel, ThirdProductPanel, FourthProductPanel })
            {
                ResetInputs(panel);
            }
        }

        /// <summary>
        /// Walks the logical tree and resets each input by type. The input types are tested before
        /// the DependencyObject case because all of them are DependencyObjects too. A matched
        /// control is not descended into.
        /// </summary>
        internal static void ResetInputs(object element)
        {
            if (element is TextBox textBox)
            {
                textBox.Clear();
            }
            else if (element is ComboBox comboBox)
            {
                // Setting Text to empty clears what the combo shows but leaves its item list
                // alone.
                comboBox.Text = string.Empty;
            }
            else if (element is CheckBox checkBox)
            {
                // The name alone decides the result. UstnConfigurationLockCheck and
                // AcadSupportPathAppendCheck become checked, OpenRailCheck becomes unchecked, and
                // an unnamed check, whose Name is empty, becomes unchecked.
                checkBox.IsChecked = checkBox.Name.EndsWith("AppendCheck") || checkBox.Name.EndsWith("LockCheck");
            }
            else if (element is RadioButton radioButton)
            {
                radioButton.IsChecked = false;
            }
            else if (element is DependencyObject dependencyObject)
            {
                // Logical children can include plain content such as strings. Those match no
                // branch and are passed over.
                foreach (object child in LogicalTreeHelper.GetChildren(dependencyObject))
                {
                    ResetInputs(child);
                }
            }
        }

        private void BlankLabelText()
        {
            StatusText.Text = string.Empty;
        }

        /// <summary>
        /// A trusted location is stored with a trailing separator.
        /// </summary>
        private string FormatTrustedPath(string path)
        {
            return SolutionTools.EnsurePathEndsWithBackSlash(path);
        }

        /// <summary>
        /// A configuration path keeps a trailing separator, either kind, so the paths the
        /// configuration joins to it stay separated.
        /// </summary>
        private string FormatConfigValue(string path)
        {
            // A path already ending in cStringBackslash or "/" is returned unchanged. Otherwise
            // cStringBackslash is appended, so "C:\Cfg" gains one and "C:/Cfg/" is kept. An empty
            // path becomes cStringBackslash alone.
            return path.EndsWith(Common.Resources.cStringBackslash) || path.EndsWith(@"/") ? path : path + Common.Resources.cStringBackslash;
        }

        private void ShowBusyIndicator()
        {
            // Disabling the control disables all of its child controls while the window is up.
            IsEnabled = false;
            // Each call makes a new window and overwrites the field, so only the latest window is
            // reached by HideBusyIndicator.
            _loadingWindow = new ProgressWindow();
            _loadingWindow.Show();
        }

        private void HideBusyIndicator()
        {
            // The window is reached here only through UpdateProgress(100). Re-enabling the control
            // does not depend on what that call does, unless it throws.
            _loadingWindow.UpdateProgress(100);
            IsEnabled = true;
        }

        #endregion Methods

        #region Event Methods

        /// <summary>
        /// Starts a save of the current row, then writes the selected rows as a playlist and opens
        /// the output path. Any error shows a general message, and the details go only to the log.
        /// </summary>
        private void OnCreatePlaylistClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // The task is not awaited. The steps below run as soon as the save reaches its
                // first await, and failures of the save are handled inside it, not by this catch.
                SaveCurrentStandard();

                // An empty selection stops with a message before anything is written.
                if (playlist.Count == 0)
                {
                    UiHelper.ShowOnUiThread(@"No selection was made for instructions. Please select an instruction to Add To Playlist", GlobalVariables.appName);

                    return;
                }

                // Rows are written in the order they were selected, not in grid order.
                AppBootstrap.WritePlaylist(playlist);

                UiHelper.ShowOnUiThread($@"Playlist was created as requested. Values were stored @{GlobalVariables.playlistOutputPath}", GlobalVariables.appName);

                // The output path is opened through the shell, so what opens depends on what the
                // path points to.
                Process.Start(GlobalVariables.playlistOutputPath);
            }
            catch (Exception ex)
            {
                SolutionTools.Log($@"Problem while attempting to generate a playlist |Message| {ex.Message}");

                UiHelper.ShowOnUiThread($@"Problem While Attempting to Build Playlist. Please Verify the Specific Page, Instruction or Standard then Try Again.", GlobalVariables.appName);
            }
        }

        /// <summary>
        /// Writes the full standards playlist without using the row selection. The save starts
        /// before the licence check, so non-Commercial users still get their pending edit saved.
        /// </summary>
        private void OnExportPlaylistClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // The save is not awaited here either, so the export can start while it is still
                // running.
                SaveCurrentStandard();

                // This is the same exact "Commercial" test the other licence checks use. Failing
                // it cancels with a message after the save has started.
                if (GlobalVariables.subscriptionType != "Commercial")
                {
                    UiHelper.ShowOnUiThread($@"Full Standards Playlist Export {Common.Resources.licensedError}{Environment.NewLine}The Operation has been Canceled.", GlobalVariables.appName);

                    return;
                }


                // No rows are passed, so the selected rows have no effect on this export.
                AppBootstrap.WritePlaylistPause();

                UiHelper.ShowOnUiThread(StringTable.Get(607438093) + GlobalVariables.playlistOutputPath, GlobalVariables.appName);

                // The output path is opened the same way as in OnCreatePlaylistClick.
                Process.Start(GlobalVariables.playlistOutputPath);
            }
            catch (Exception ex)
            {
                SolutionTools.Log(@"Problem while attempting to process standards to playlist |Message| " + ex.Message);

                UiHelper.ShowOnUiThread($@"Problem While Attempting to Build Full Standards Playlist. Please Verify the Particular Standard Location then Try Again.", GlobalVariables.appName);
            }
        }

        /// <summary>
        /// Opens the source picker that matches the row's infrastructure type. Each picker is an
        /// independent if, and the first three return at once. A confirmed pick sets the source,
        /// enables Apply and marks the standard modified. A cancelled pick changes nothing.
        /// </summary>
        private void OnBrowseSourceClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no selection, the cast gives null, and the first property read below
                // throws. The catch then logs it and shows it.
                StandardInfoModel standard = (StandardInfoModel)UxDgMain.SelectedItem;
                // The current cell is put into edit mode before the source is changed.
                UxDgMain.BeginEdit();

                #region Credential Source Selection

                if (standard.StandardInfrastructure == StringTable.Get(607443319))
                {
                    CredentialDialog credentialDialog = new CredentialDialog(standard.StandardSource);

                    if (credentialDialog.ShowDialog() == true)
                    {
                        // Domain and user are joined with one separator, so domain CORP and user
                        // svc give CORP, cStringBackslash, svc. The title is not changed by this
                        // picker.
                        standard.StandardSource = credentialDialog.GetDomain() + Common.Resources.cStringBackslash + credentialDialog.GetUser();
                        BtnInfrastructureApply.IsEnabled = true;
                        SetStandardModified(true);
                    }

                    return;
                }

                #endregion

                #region Three Segment Source Selection

                if (standard.StandardInfrastructure == StringTable.Get(607443111))
                {
                    TripleSegmentDialog tripleSegmentDialog = new TripleSegmentDialog(standard.StandardSource);

                    if (tripleSegmentDialog.ShowDialog() == true)
                    {
                        // The three parts are joined in order with a separator between each. As
                        // with the credential picker, the title is left alone.
                        standard.StandardSource = tripleSegmentDialog.GetFirstSegment() + Common.Resources.cStringBackslash + tripleSegmentDialog.GetSecondSegment() + Common.Resources.cStringBackslash + tripleSegmentDialog.GetThirdSegment();
                        BtnInfrastructureApply.IsEnabled = true;
                        SetStandardModified(true);
                    }

                    return;
                }

                #endregion

                #region Two Segment Source Selection

                if (standard.StandardInfrastructure == StringTable.Get(607443277))
                {
                    PairSegmentDialog pairSegmentDialog = new PairSegmentDialog(standard.StandardSource);

                    if (pairSegmentDialog.ShowDialog() == true)
                    {
                        // The two parts are joined with one separator. Cancelling leaves the
                        // source and the flag unchanged.
                        standard.StandardSource = pairSegmentDialog.GetFirstSegment() + Common.Resources.cStringBackslash + pairSegmentDialog.GetSecondSegment();
                        BtnInfrastructureApply.IsEnabled = true;
                        SetStandardModified(true);
                    }

                    return;
                }

                #endregion

                #region BIM 360 Folder Location

                if (standard.StandardInfrastructure == StringTable.Get(607444592))
                {
                    FolderBrowserDialog bimFolderDialog = new FolderBrowserDialog();

                    // The workspace location is offered as the start folder only when it exists on
                    // disk.
                    if (Directory.Exists(Bim360Tools.GetBim360WorkspaceLocation()))
                    {
                        bimFolderDialog.SelectedPath = Bim360Tools.GetBim360WorkspaceLocation();
                    }

                    if (bimFolderDialog.ShowDialog() == DialogResult.OK)
                    {
                        string selectedPath = bimFolderDialog.SelectedPath;

                        // The stored source is the part ExtractSegment returns, not the folder
                        // that was picked.
                        selectedPath = AppBootstrap.ExtractSegment(selectedPath);

                        standard.StandardSource = selectedPath;

                        // Fill Standard Title with Display Title
                        standard.StandardTitle = standard.StandardSource.Split('\\').Last();
                        // The title is the last backslash-separated part of the stored source. A
                        // source ending in a backslash gives an empty title.
                        standard.StandardDisplayTitle = standard.StandardTitle;
                        BtnInfrastructureApply.IsEnabled = true;
                        SetStandardModified(true);
                    }
                    else
                    {
                        // Operation Cancelled
                        return;
                    }
                }

                #endregion

                #region Datasource Project Selection

                if (standard.StandardInfrastructure == StringTable.Get(607445407))
                {
                    // Both log lines come before the picker opens, so the log shows how far the
                    // step reached if creating the browser throws.
                    SolutionTools.Log(StringTable.Get(607438256));

                    DatasourceBrowser datasourceBrowser = new DatasourceBrowser();

                    SolutionTools.Log(StringTable.Get(607438447));

                    // The picker blocks until the user finishes. Both result flags must be true
                    // for anything to change.
                    datasourceBrowser.GetProjectFromUser();

                    if (datasourceBrowser.DatasourceResultsOk && datasourceBrowser.ProjectResultsOk)
                    {
                        // The source joins the datasource and the project's full name with a
                        // separator. The title uses ProjectName, not the last part of the source.
                        standard.StandardSource = datasourceBrowser.DatasourceName + Common.Resources.cStringBackslash + datasourceBrowser.ProjectFullName;
                        standard.StandardTitle = datasourceBrowser.ProjectName;
                        standard.StandardDisplayTitle = standard.StandardTitle;
                        BtnInfrastructureApply.IsEnabled = true;
                        SetStandardModified(true);
                    }
                    else
                    {
                        // Operation Cancelled
                        return;
                    }
                }

                #endregion

                #region Physical Folder Location

                // This type is the one text in InfrastructureColumn that is not looked up, and
                // this test uses the same literal.
                if (standard.StandardInfrastructure == @"Standards Source Directory")
                {
                    // Prepare data for Directory based retrieval
                    FolderBrowserDialog fbd = new FolderBrowserDialog();

                    if (fbd.ShowDialog() == DialogResult.OK)
                    {
                        // Process Right Value
                        standard.StandardSource = fbd.SelectedPath;

                        // Fill Standard Title with Display Title
                        standard.StandardTitle = standard.StandardSource.Split('\\').Last();
                        // The picked folder is stored as it is, and the title is its last part, so
                        // D:\Standards\Civil gives Civil. A drive root such as D:\ gives an empty
                        // title.
                        standard.StandardDisplayTitle = standard.StandardTitle;
                        BtnInfrastructureApply.IsEnabled = true;
                        SetStandardModified(true);
                    }
                }

                #endregion
            }
            catch (Exception ex)
            {
                // Errors from any picker are logged and the raw message is shown. The row keeps
                // any parts set before the throw.
                SolutionTools.Log(@"Problem While Attempting to Retrieve Source Standard " + ex.Message);
                UiHelper.ShowOnUiThread(ex.Message, GlobalVariables.appName);
            }
        }

        #endregion Event Methods

        #endregion Methods
    }
}
