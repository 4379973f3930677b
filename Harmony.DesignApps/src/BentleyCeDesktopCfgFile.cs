/*
 * Finds the desktop configuration folders of one design application and edits the configuration
 * file in each of them. It can either append an include block that points at a shared network
 * configuration file, or replace the file with a generated one after saving the old file under a
 * ".org" name. The constructor fills ConfigFileLocations from the application's location files,
 * and every public method then walks that list. For each folder it points the _bentleyCfgFile and
 * _bentleyCfgFileOriginal fields at the current file before calling private helpers that read
 * those fields. A generated file is recognised later by the product identifier line it carries,
 * and that check decides whether a file is deleted and its backup moved back, or first renamed to
 * a backup.
 */
using Harmony.Common;
using System;
using System.Collections.Generic;
using System.IO;

namespace Harmony.DesignApps
{
    public class BentleyCeDesktopCfgFile : BentleyCfgFile
    {
        #region Public Fields

        /// <summary>
        /// Configuration folders found by the constructor, in the order their lines were read.
        /// Every public method that touches desktop files iterates this list. An unknown
        /// application name leaves it empty, and those methods then do nothing.
        /// </summary>
        public List<string> ConfigFileLocations;

        #endregion Public Fields

        #region Private Fields

        /// <summary>
        /// Backup path, the desktop file path plus ".org". Callers set it for the current folder
        /// before DeleteHarmonyDesktopConfigFile or RestoreNonHarmonyDesktopConfigFileName run,
        /// because both read it instead of taking a parameter.
        /// </summary>
        private string _bentleyCfgFileOriginal;
        private bool _appInstalled;

        // The left-hand sides of the lines this class writes into configuration files.
        private const string HarmonyConfigFileVariable = "HARMONY_NETWORK_CONFIGURATION";
        private const string ConfigFileIncludeLabel = "HARMONY_NETWORK_INCLUDE";
        /// <summary>
        /// Written as the first line of a generated desktop file, followed by " : " and
        /// HarmonyInstructionName, so that CheckNameOfHarmonyManagedConfigFile can find the
        /// configuration name in the file text.
        /// </summary>
        private const string OriginalConfigNameLabel = "#/ HARMONY_CONFIGURATION_NAME";

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Resolves the folders for the named application and records whether any were found. No
        /// file is read or written here apart from the location files.
        /// </summary>
        public BentleyCeDesktopCfgFile(string application)
        {
            ConfigFileLocations = new List<string>();

            // There is no default case: an unmatched name adds no locations, and AppInstalled
            // keeps its default of false.
            switch (application)
            {
                case GlobalVariables.microstationCivilCeApplicationName:

                    FindConfigLocation(GlobalVariables.bentleyMicrostationCeConfigLocation, GlobalVariables.bentleyMicrostationCeConfigLocationLookupKey);
                    AppInstalled = ConfigFileLocations.Count > 0;
                    break;

                case GlobalVariables.openBridgeCeApplicationName:
                    // This application reads two location files. Folders from both accumulate in
                    // the same list, so AppInstalled is true if either file yields a matching
                    // line.
                    FindConfigLocation(GlobalVariables.bentleyOpenBridgeModelerCeConfigLocation, GlobalVariables.bentleyOpenBridgeModelerCeConfigLocationLookupKey);
                    FindConfigLocation(GlobalVariables.bentleyOpenBridgeDesignerCeConfigLocation, GlobalVariables.bentleyOpenBridgeDesignerCeConfigLocationLookupKey);
                    AppInstalled = ConfigFileLocations.Count > 0;
                    break;

                case GlobalVariables.openBuildingsCeApplicationName:
                    FindConfigLocation(GlobalVariables.bentleyOpenBuildingsCeConfigLocation, GlobalVariables.bentleyOpenBuildingsCeConfigLocationLookupKey);
                    AppInstalled = ConfigFileLocations.Count > 0;
                    break;

                case GlobalVariables.openPlantCeApplicationName:
                    FindConfigLocation(GlobalVariables.bentleyOpenPlantModelerCeConfigLocation, GlobalVariables.bentleyOpenPlantModelerCeConfigLocationLookupKey);
                    AppInstalled = ConfigFileLocations.Count > 0;
                    break;

                case GlobalVariables.openSiteCeApplicationName:
                    FindConfigLocation(GlobalVariables.bentleyOpenSiteDesignerCeConfigLocation, GlobalVariables.bentleyOpenSiteDesignerCeConfigLocationLookupKey);
                    AppInstalled = ConfigFileLocations.Count > 0;
                    break;

                case GlobalVariables.openPowerCeApplicationName:
                    FindConfigLocation(GlobalVariables.bentleyOpenPlantPIDCeConfigLocation, GlobalVariables.bentleyOpenPlantPIDCeConfigLocationLookupKey);
                    AppInstalled = ConfigFileLocations.Count > 0;
                    break;

                case GlobalVariables.openRailCeApplicationName:
                    FindConfigLocation(GlobalVariables.bentleyOpenRailCeConfigLocation, GlobalVariables.bentleyOpenRailCeConfigLocationLookupKey);
                    AppInstalled = ConfigFileLocations.Count > 0;
                    break;

                case GlobalVariables.bentleyCivilCeApplicationName:
                    FindConfigLocation(GlobalVariables.bentleyOrdCeConfigFileLocation, GlobalVariables.bentleyOrdCeConfigFileLocationLookupKey);
                    AppInstalled = ConfigFileLocations.Count > 0;
                    break;
            };
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// Set only by the constructor: true when the product's configuration-location file names
        /// at least one folder. The folder itself may still be absent on disk.
        /// </summary>
        public bool AppInstalled
        {
            get { return _appInstalled; }
            set { _appInstalled = value; }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Adds the network include block to each existing desktop file that does not already
        /// contain it. A file that is already a generated Harmony file is first deleted and
        /// replaced by its ".org" backup, so the block lands in the user's own file.
        /// </summary>
        public void WriteToBentleyOrdCeLocalDesktopConfigFile()
        {
            foreach (String location in ConfigFileLocations)
            {
                // Folders missing on disk are skipped without a log entry.
                if (Directory.Exists(location))
                {
                    try
                    {
                        // The field is reassigned for each folder; the helper methods read it, so
                        // they always act on the current folder's file.
                        _bentleyCfgFile = Path.Combine(location, GlobalVariables.ceConfigFileName);
                        // Only an existing file is edited; when no desktop file exists in the
                        // folder, none is created here.
                        if (File.Exists(_bentleyCfgFile))
                        {
                            if (ExistingHarmonyConfigFileExists())
                            {
                                // Must be set before the two calls below, which read it to find
                                // the backup for this folder.
                                _bentleyCfgFileOriginal = _bentleyCfgFile + "." + "org";
                                DeleteHarmonyDesktopConfigFile();
                                // Delete only removes the file when a backup exists, and Restore
                                // only moves the backup into a free name. If there is no backup,
                                // both calls leave the generated file in place, and the block
                                // check below runs against it.
                                RestoreNonHarmonyDesktopConfigFileName();
                            }

                            // The exact-text check keeps repeated runs from appending a second
                            // copy of the block.
                            if (!ExistingHarmonyCfgDesktopFileExists())
                            {
                                File.AppendAllText(_bentleyCfgFile, HarmonyIncludeBlock);
                            }
                        }
                    }
                    catch
                    {
                        // The exception detail is not logged. A failure at one folder does not
                        // stop the loop, so later folders are still processed.
                        SolutionTools.Log("WriteToBentleyOrdCeLocalDesktopConfigFile Error");
                    }
                }
            }
        }

        /// <summary>
        /// The include block appended to a desktop file: blank lines, a separator, the network
        /// file variable and include lines, a separator. The detector and the remover look for
        /// exactly this text.
        /// </summary>
        private string HarmonyIncludeBlock
        {
            get
            {
                string separator = "#/--------------------------------------------------/#";
                // Joining eight parts with seven newlines gives two empty lines, the separator,
                // the variable line, the include line, the separator, and two empty lines. The
                // text depends on Environment.NewLine and the GlobalVariables values, so if either
                // differs from when the block was appended, the old block is no longer matched.
                return String.Join(Environment.NewLine, "", "", separator,
                    HarmonyConfigFileVariable + "=" + GlobalVariables.harmonyNetworkVariable,
                    ConfigFileIncludeLabel + "=\"" + GlobalVariables.harmonyNetworkFile,
                    separator, "", "");
            }
        }

        private bool ExistingHarmonyCfgDesktopFileExists()
        {
            // A missing file counts as not containing the block. Otherwise the whole file is read
            // and searched for the block as one substring.
            return File.Exists(_bentleyCfgFile) && File.ReadAllText(_bentleyCfgFile).Contains(HarmonyIncludeBlock);
        }

        /// <summary>
        /// Takes the appended include block out of each desktop file again, leaving the rest of
        /// the file as it was.
        /// </summary>
        public void RemoveHarmonyIncludeBlock()
        {
            // Unlike the write path, there is no folder check or try/catch, so an I/O error while
            // reading or rewriting propagates to the caller.
            foreach (String location in ConfigFileLocations)
            {
                _bentleyCfgFile = Path.Combine(location, GlobalVariables.ceConfigFileName);
                if (ExistingHarmonyCfgDesktopFileExists())
                {
                    // Replace removes every copy of the block, not just the first. A file without
                    // the block is never rewritten.
                    File.WriteAllText(_bentleyCfgFile, File.ReadAllText(_bentleyCfgFile).Replace(HarmonyIncludeBlock, String.Empty));
                }
            }
        }

        /// <summary>
        /// Writes the shared network configuration file that the include block points to. Each
        /// value is written as a "#/NAME : value" line, with a "#/NAME:LOCK" line after it when its
        /// lock flag is set. Values that are null or empty are left out with their lock line, so a
        /// lock flag alone writes nothing.
        /// </summary>
        public void CreateHarmonyNetworkOrdConfigFile()
        {
            // The directory is created outside the try block, so a failure here propagates instead
            // of being logged.
            if (!Directory.Exists(GlobalVariables.harmonyNetworkFilePath))
            {
                Directory.CreateDirectory(GlobalVariables.harmonyNetworkFilePath);
            }

            try
            {
                // CreateText truncates any existing network file, so each call replaces the whole
                // file rather than adding to it.
                using (StreamWriter sw = File.CreateText(GlobalVariables.harmonyNetworkFile))
                {
                    sw.WriteLine("# HarmonyNetwork configuration file.");
                    sw.WriteLine("#/--------------------------------------------------/#");

                    if (!String.IsNullOrEmpty(HarmonyStandardId))
                    {
                        sw.WriteLine("#/" + " HARMONY_STANDARD_ID:" + HarmonyStandardId);
                    }
                    sw.WriteLine();

                    // Example: a configuration value of "Std" with its lock flag set writes an
                    // empty line, "#/ CONFIGURATION : Std", then "#/ CONFIGURATION:LOCK". This key
                    // keeps the space after "#/", unlike the keys below.
                    if (!String.IsNullOrEmpty(UstnConfigurationValue))
                    {
                        sw.WriteLine();
                        sw.WriteLine("#/" + " CONFIGURATION" + " : " + UstnConfigurationValue);
                        if (UstnConfigurationLock)
                        {
                            sw.WriteLine("#/" + " CONFIGURATION" + ":LOCK");
                        }
                    }
                    if (!String.IsNullOrEmpty(UstnOrganizationValue))
                    {
                        sw.WriteLine();
                        sw.WriteLine("#/" + "PROJECTWISE_ORGANIZATION_ROOT" + " : " + UstnOrganizationValue);
                        if (UstnOrganizationLock)
                        {
                            sw.WriteLine("#/" + "PROJECTWISE_ORGANIZATION_ROOT" + ":LOCK");
                        }
                    }
                    if (!String.IsNullOrEmpty(CivilOrganizationRootValue))
                    {
                        sw.WriteLine();
                        sw.WriteLine("#/" + "CIVIL_ORGANIZATION_ROOT" + " : " + CivilOrganizationRootValue);
                        if (CivilOrganizationRootLock)
                        {
                            sw.WriteLine("#/" + "CIVIL_ORGANIZATION_ROOT" + ":LOCK");
                        }
                    }
                    if (!String.IsNullOrEmpty(UstnWorkspacesRootValue))
                    {
                        sw.WriteLine();
                        sw.WriteLine("#/" + "PROJECTWISE_WORKSPACES_ROOT" + " : " + UstnWorkspacesRootValue);
                        if (UstnWorkspacesRootLock)
                        {
                            sw.WriteLine("#/" + "PROJECTWISE_WORKSPACES_ROOT" + ":LOCK");
                        }
                    }
                    if (!String.IsNullOrEmpty(UstnWorkspaceNameValue))
                    {
                        sw.WriteLine();
                        sw.WriteLine("#/" + "PROJECTWISE_WORKSPACE_NAME" + " : " + UstnWorkspaceNameValue);
                        if (UstnWorkspaceNameLock)
                        {
                            sw.WriteLine("#/" + "PROJECTWISE_WORKSPACE_NAME" + ":LOCK");
                        }
                    }
                    if (!String.IsNullOrEmpty(UstnWorkspaceRootValue))
                    {
                        sw.WriteLine();
                        sw.WriteLine("#/" + "PROJECTWISE_WORKSPACE_ROOT" + " : " + UstnWorkspaceRootValue);
                        if (UstnWorkspaceRootLock)
                        {
                            sw.WriteLine("#/" + "PROJECTWISE_WORKSPACE_ROOT" + ":LOCK");
                        }
                    }
                    if (!String.IsNullOrEmpty(UstnWorkspaceStandardsValue))
                    {
                        sw.WriteLine();
                        sw.WriteLine("#/" + "PROJECTWISE_WORKSPACE_STANDARDS" + " : " + UstnWorkspaceStandardsValue);
                        if (UstnWorkspaceStandardsLock)
                        {
                            sw.WriteLine("#/" + "PROJECTWISE_WORKSPACE_STANDARDS" + ":LOCK");
                        }
                    }
                    if (!String.IsNullOrEmpty(UstnWorkspacesListValue))
                    {
                        sw.WriteLine();
                        sw.WriteLine("#/" + "PROJECTWISE_WORKSPACE_LIST" + " : " + UstnWorkspacesListValue);
                        if (UstnWorkspacesListLock)
                        {
                            sw.WriteLine("#/" + "PROJECTWISE_WORKSPACE_LIST" + ":LOCK");
                        }
                    }

                    // The override takes precedence over UstnWorksetsRootNoPwValue, and only one
                    // HARMONY_WORKSETS_PATH entry is ever written. Only the override has
                    // environment variables expanded.
                    if (!String.IsNullOrEmpty(UstnWorksetsRootNoPwValueOverride))
                    {
                        String expandedPath = String.Empty;
                        try
                        {
                            expandedPath = Environment.ExpandEnvironmentVariables(UstnWorksetsRootNoPwValueOverride);
                        }
                        catch
                        {
                            // If expansion throws, the override is written unexpanded rather than
                            // dropping the entry.
                            expandedPath = UstnWorksetsRootNoPwValueOverride;
                        }
                        sw.WriteLine();
                        sw.WriteLine("#/" + "HARMONY_WORKSETS_PATH" + " : " + expandedPath);
                        if (UstnWorksetsRootNoPwLock)
                        {
                            sw.WriteLine("#/" + "HARMONY_WORKSETS_PATH" + ":LOCK");
                        }
                        // Only the override branch writes an extra empty line after the entry.
                        sw.WriteLine();
                    }
                    else if (!String.IsNullOrEmpty(UstnWorksetsRootNoPwValue))
                    {
                        sw.WriteLine();
                        sw.WriteLine("#/" + "HARMONY_WORKSETS_PATH" + " : " + UstnWorksetsRootNoPwValue);
                        if (UstnWorksetsRootNoPwLock)
                        {
                            sw.WriteLine("#/" + "HARMONY_WORKSETS_PATH" + ":LOCK");
                        }
                    }
                    if (!String.IsNullOrEmpty(UstnWorksetsListValue))
                    {
                        sw.WriteLine();
                        sw.WriteLine("#/" + "HARMONY_WORKSETS_LIST" + " : " + UstnWorksetsListValue);
                        if (UstnWorksetsListLock)
                        {
                            sw.WriteLine("#/" + "HARMONY_WORKSETS_LIST" + ":LOCK");
                        }
                    }
                    if (!String.IsNullOrEmpty(UstnWorksetDgnsValue))
                    {
                        sw.WriteLine();
                        sw.WriteLine("#/" + "HARMONY_WORKSET_DGNS" + " : " + UstnWorksetDgnsValue);
                        if (UstnWorksetDgnsLock)
                        {
                            sw.WriteLine("#/" + "HARMONY_WORKSET_DGNS" + ":LOCK");
                        }
                    }
                    if (!String.IsNullOrEmpty(UstnWorksetOutValue))
                    {
                        sw.WriteLine();
                        sw.WriteLine("#/" + "HARMONY_WORKSET_OUT" + " : " + UstnWorksetOutValue);
                        if (UstnWorksetOutLock)
                        {
                            sw.WriteLine("#/" + "HARMONY_WORKSET_OUT" + ":LOCK");
                        }
                    }
                    if (!String.IsNullOrEmpty(UstnWorksetsDgnWsRootValue))
                    {
                        // This entry is written without a preceding empty line, so it follows the
                        // previous entry directly.
                        sw.WriteLine("#/" + "HARMONY_WORKSETS_DGNWS_ROOT" + " : " + UstnWorksetsDgnWsRootValue);
                        if (UstnWorksetsDgnWsRootLock)
                        {
                            sw.WriteLine("#/" + "HARMONY_WORKSETS_DGNWS_ROOT" + ":LOCK");
                        }
                    }
                    if (!String.IsNullOrEmpty(UstnWorksetDgnWsValue))
                    {
                        sw.WriteLine();
                        sw.WriteLine("#/" + "HARMONY_WORKSET_DGNWS" + " : " + UstnWorksetDgnWsValue);
                        if (UstnWorksetDgnWsLock)
                        {
                            sw.WriteLine("#/" + "HARMONY_WORKSET_DGNWS" + ":LOCK");
                        }
                    }
                    // Extra text is written verbatim after the generated entries, with no prefix
                    // or lock handling.
                    if (!String.IsNullOrEmpty(AdditionalContent))
                    {
                        sw.WriteLine();
                        sw.WriteLine(AdditionalContent);
                    }
                    sw.WriteLine();
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged; the file may be left partly written.
                SolutionTools.Log("CreateHarmonyNetworkOrdConfigFile " + ex.Message);
            }
        }

        /// <summary>
        /// Replaces the desktop file in each existing folder with a generated Harmony file. The
        /// user's file is kept as a backup on the first run, and a previous generated file is
        /// simply overwritten on later runs. The generated file lists the same kinds of entries as
        /// the network file, plus the workset name, root and standards entries.
        /// </summary>
        public void CreateBentleyOrdCeLocalDesktopConfigFile()
        {
            foreach (String location in ConfigFileLocations)
            {
                if (Directory.Exists(location))
                {
                    try
                    {
                        _bentleyCfgFile = Path.Combine(location, GlobalVariables.ceConfigFileName);
                        // A file that already carries the product identifier is a generated file.
                        // Renaming it would save Harmony's own output as the user's backup, so it
                        // is deleted or overwritten instead.
                        if (ExistingHarmonyConfigFileExists())
                        {
                            DeleteHarmonyDesktopConfigFile();
                        }
                        else
                        {
                            // Must happen before CreateText below, which truncates the file at
                            // this path; renaming first keeps the user's content as the backup.
                            RenameNonHarmonyDesktopConfigFile();
                        }
                        // Runs in both branches. When the earlier delete was skipped because no
                        // backup existed, CreateText overwrites the generated file in place.
                        using (StreamWriter sw = File.CreateText(_bentleyCfgFile))
                        {
                            sw.WriteLine(OriginalConfigNameLabel + " : " + HarmonyInstructionName);
                            sw.WriteLine("# HarmonyNetwork configuration file.");
                            sw.WriteLine("#/--------------------------------------------------/#");
                            sw.WriteLine("# Harmony Instructional configuration file used to set Harmony network configuration.");
                            sw.WriteLine("# Restoration instructions appended at the end of the file.");
                            sw.WriteLine("#/--------------------------------------------------/#");

                            sw.WriteLine();
                            // This identifier line is what ExistingHarmonyConfigFileExists looks
                            // for. Removing or renaming it would make later runs treat the
                            // generated file as the user's original and rename it to a backup.
                            sw.WriteLine(_productIdentifierName + " : " + _productIdentifierValue);

                            if (!String.IsNullOrEmpty(UstnConfigurationValue))
                            {
                                sw.WriteLine();
                                sw.WriteLine("#/" + " CONFIGURATION" + " : " + UstnConfigurationValue);
                                if (UstnConfigurationLock)
                                {
                                    sw.WriteLine("#/" + " CONFIGURATION" + ":LOCK");
                                }
                            }
                            if (!String.IsNullOrEmpty(UstnOrganizationValue))
                            {
                                sw.WriteLine();
                                sw.WriteLine("#/" + "PROJECTWISE_ORGANIZATION_ROOT" + " : " + UstnOrganizationValue);
                                if (UstnOrganizationLock)
                                {
                                    sw.WriteLine("#/" + "PROJECTWISE_ORGANIZATION_ROOT" + ":LOCK");
                                }
                            }
                            if (!String.IsNullOrEmpty(CivilOrganizationRootValue))
                            {
                                sw.WriteLine();
                                sw.WriteLine("#/" + "CIVIL_ORGANIZATION_ROOT" + " : " + CivilOrganizationRootValue);
                                if (CivilOrganizationRootLock)
                                {
                                    sw.WriteLine("#/" + "CIVIL_ORGANIZATION_ROOT" + ":LOCK");
                                }
                            }
                            if (!String.IsNullOrEmpty(UstnWorkspacesRootValue))
                            {
                                sw.WriteLine();
                                sw.WriteLine("#/" + "PROJECTWISE_WORKSPACES_ROOT" + " : " + UstnWorkspacesRootValue);
                                if (UstnWorkspacesRootLock)
                                {
                                    sw.WriteLine("#/" + "PROJECTWISE_WORKSPACES_ROOT" + ":LOCK");
                                }
                            }
                            if (!String.IsNullOrEmpty(UstnWorkspaceNameValue))
                            {
                                sw.WriteLine();
                                sw.WriteLine("#/" + "PROJECTWISE_WORKSPACE_NAME" + " : " + UstnWorkspaceNameValue);
                                if (UstnWorkspaceNameLock)
                                {
                                    sw.WriteLine("#/" + "PROJECTWISE_WORKSPACE_NAME" + ":LOCK");
                                }
                            }
                            if (!String.IsNullOrEmpty(UstnWorkspaceRootValue))
                            {
                                sw.WriteLine();
                                sw.WriteLine("#/" + "PROJECTWISE_WORKSPACE_ROOT" + " : " + UstnWorkspaceRootValue);
                                if (UstnWorkspaceRootLock)
                                {
                                    sw.WriteLine("#/" + "PROJECTWISE_WORKSPACE_ROOT" + ":LOCK");
                                }
                            }
                            if (!String.IsNullOrEmpty(UstnWorkspaceStandardsValue))
                            {
                                sw.WriteLine();
                                sw.WriteLine("#/" + "PROJECTWISE_WORKSPACE_STANDARDS" + " : " + UstnWorkspaceStandardsValue);
                                if (UstnWorkspaceStandardsLock)
                                {
                                    sw.WriteLine("#/" + "PROJECTWISE_WORKSPACE_STANDARDS" + ":LOCK");
                                }
                            }
                            if (!String.IsNullOrEmpty(UstnWorkspacesListValue))
                            {
                                sw.WriteLine();
                                sw.WriteLine("#/" + "PROJECTWISE_WORKSPACE_LIST" + " : " + UstnWorkspacesListValue);
                                if (UstnWorkspacesListLock)
                                {
                                    sw.WriteLine("#/" + "PROJECTWISE_WORKSPACE_LIST" + ":LOCK");
                                }
                            }
                            // Here the worksets path is written as stored, with no override and no
                            // environment variable expansion, unlike the network file.
                            if (!String.IsNullOrEmpty(UstnWorksetsRootNoPwValue))
                            {
                                sw.WriteLine();
                                sw.WriteLine("#/" + "HARMONY_WORKSETS_PATH" + " : " + UstnWorksetsRootNoPwValue);
                                if (UstnWorksetsRootNoPwLock)
                                {
                                    sw.WriteLine("#/" + "HARMONY_WORKSETS_PATH" + ":LOCK");
                                }
                            }
                            if (!String.IsNullOrEmpty(UstnWorksetNameNoPwValue))
                            {
                                sw.WriteLine();
                                sw.WriteLine("#/" + "HARMONY_WORKSET_NAME_NO_PROJECTWISE" + " : " + UstnWorksetNameNoPwValue);
                                if (UstnWorksetNameNoPwLock)
                                {
                                    sw.WriteLine("#/" + "HARMONY_WORKSET_NAME_NO_PROJECTWISE" + ":LOCK");
                                }
                            }
                            if (!String.IsNullOrEmpty(UstnWorksetRootValue))
                            {
                                sw.WriteLine();
                                sw.WriteLine("#/" + "HARMONY_WORKSET_ROOT" + " : " + UstnWorksetRootValue);
                                if (UstnWorksetRootLock)
                                {
                                    sw.WriteLine("#/" + "HARMONY_WORKSET_ROOT" + ":LOCK");
                                }
                            }
                            if (!String.IsNullOrEmpty(UstnWorksetStandardsValue))
                            {
                                sw.WriteLine();
                                sw.WriteLine("#/" + "HARMONY_WORKSET_STANDARDS" + " : " + UstnWorksetStandardsValue);
                                if (UstnWorksetStandardsLock)
                                {
                                    sw.WriteLine("#/" + "HARMONY_WORKSET_STANDARDS" + ":LOCK");
                                }
                            }
                            if (!String.IsNullOrEmpty(UstnWorksetsListValue))
                            {
                                sw.WriteLine();
                                sw.WriteLine("#/" + "HARMONY_WORKSETS_LIST" + " : " + UstnWorksetsListValue);
                                if (UstnWorksetsListLock)
                                {
                                    sw.WriteLine("#/" + "HARMONY_WORKSETS_LIST" + ":LOCK");
                                }
                            }
                            if (!String.IsNullOrEmpty(UstnWorksetDgnsValue))
                            {
                                sw.WriteLine();
                                sw.WriteLine("#/" + "HARMONY_WORKSET_DGNS" + " : " + UstnWorksetDgnsValue);
                                if (UstnWorksetDgnsLock)
                                {
                                    sw.WriteLine("#/" + "HARMONY_WORKSET_DGNS" + ":LOCK");
                                }
                            }
                            if (!String.IsNullOrEmpty(UstnWorksetOutValue))
                            {
                                sw.WriteLine();
                                sw.WriteLine("#/" + "HARMONY_WORKSET_OUT" + " : " + UstnWorksetOutValue);
                                if (UstnWorksetOutLock)
                                {
                                    sw.WriteLine("#/" + "HARMONY_WORKSET_OUT" + ":LOCK");
                                }
                            }
                            if (!String.IsNullOrEmpty(UstnWorksetsDgnWsRootValue))
                            {
                                sw.WriteLine("#/" + "HARMONY_WORKSETS_DGNWS_ROOT" + " : " + UstnWorksetsDgnWsRootValue);
                                if (UstnWorksetsDgnWsRootLock)
                                {
                                    sw.WriteLine("#/" + "HARMONY_WORKSETS_DGNWS_ROOT" + ":LOCK");
                                }
                            }
                            if (!String.IsNullOrEmpty(UstnWorksetDgnWsValue))
                            {
                                sw.WriteLine();
                                sw.WriteLine("#/" + "HARMONY_WORKSET_DGNWS" + " : " + UstnWorksetDgnWsValue);
                                if (UstnWorksetDgnWsLock)
                                {
                                    sw.WriteLine("#/" + "HARMONY_WORKSET_DGNWS" + ":LOCK");
                                }
                            }
                            if (!String.IsNullOrEmpty(AdditionalContent))
                            {
                                sw.WriteLine();
                                sw.WriteLine(AdditionalContent);
                            }
                            sw.WriteLine();
                        }
                    }
                    catch (Exception ex)
                    {
                        // The error is logged per folder and the loop continues with the next
                        // folder.
                        SolutionTools.Log("CreateBentleyOrdCeLocalDesktopConfigFile " + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Undoes CreateBentleyOrdCeLocalDesktopConfigFile for each folder: a generated file is
        /// deleted, and the exact ".org" backup is moved back to the original name. A generated
        /// file with no ".org" backup is left unchanged. A backup saved under the time-based suffix
        /// is not looked at.
        /// </summary>
        public void RestoreOriginalConfigFile()
        {
            foreach (String location in ConfigFileLocations)
            {
                _bentleyCfgFile = Path.Combine(location, GlobalVariables.ceConfigFileName);
                _bentleyCfgFileOriginal = _bentleyCfgFile + "." + "org";
                if (ExistingHarmonyConfigFileExists())
                {
                    DeleteHarmonyDesktopConfigFile();
                    RestoreNonHarmonyDesktopConfigFileName();
                }
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// True when any line of the current desktop file contains _productIdentifierName as a
        /// case-sensitive substring. Reading stops at the first match. A missing file gives false.
        /// </summary>
        private bool ExistingHarmonyConfigFileExists()
        {
            string line;
            bool identifierFound = false;

            if (File.Exists(_bentleyCfgFile))
            {
                using (StreamReader sr = new StreamReader(_bentleyCfgFile))
                {
                    while ((line = sr.ReadLine()) != null)
                    {
                        if (line.Contains(_productIdentifierName))
                        {
                            identifierFound = true;
                            break;
                        }
                    }
                }
            }

            return identifierFound;
        }

        /// <summary>
        /// Restores the backup only in folders whose generated file mentions configName somewhere
        /// in its text, for example on its first OriginalConfigNameLabel line. Generated files for
        /// other configuration names are left alone.
        /// </summary>
        public void CheckNameOfHarmonyManagedConfigFile(String configName)
        {
            string line;
            bool configNameFound;

            foreach (String location in ConfigFileLocations)
            {
                _bentleyCfgFile = Path.Combine(location, GlobalVariables.ceConfigFileName);
                _bentleyCfgFileOriginal = _bentleyCfgFile + "." + "org";
                // Reset for each folder so that a match in one file does not carry over to the
                // next.
                configNameFound = false;

                if (File.Exists(_bentleyCfgFile))
                {
                    using (StreamReader sr = new StreamReader(_bentleyCfgFile))
                    {
                        while ((line = sr.ReadLine()) != null)
                        {
                            // Any line containing the name as a substring counts, not only the
                            // label line.
                            if (line.Contains(configName))
                            {
                                configNameFound = true;
                                break;
                            }
                        }
                    }
                }

                // Both conditions are needed: a user's own file that happens to contain the name
                // lacks the product identifier, and so it is never deleted.
                if (configNameFound && ExistingHarmonyConfigFileExists())
                {
                    DeleteHarmonyDesktopConfigFile();
                    RestoreNonHarmonyDesktopConfigFileName();
                }
            }
        }
        /// <summary>
        /// Deletes the current file only when its backup exists as well, so a folder is never left
        /// without any desktop file.
        /// </summary>
        private void DeleteHarmonyDesktopConfigFile()
        {
            //Delete the Harmony config file if a previous Config file exists
            if (File.Exists(_bentleyCfgFileOriginal) && File.Exists(_bentleyCfgFile))
            {
                File.Delete(_bentleyCfgFile);
            }
        }

        /// <summary>
        /// Moves the current file to a backup name. For example, "x.cfg" becomes "x.cfg.org", or
        /// "x.cfg.org" followed by a time-based id when "x.cfg.org" is already taken. That way an
        /// earlier backup is never overwritten and File.Move does not fail on an existing target.
        /// Unlike the other helpers, it does not use _bentleyCfgFileOriginal.
        /// </summary>
        private void RenameNonHarmonyDesktopConfigFile()
        {
            if (File.Exists(_bentleyCfgFile))
            {

                String newOriginalConfigFile = _bentleyCfgFile + "." + "org";
                if (File.Exists(newOriginalConfigFile))
                {
                    newOriginalConfigFile += SolutionTools.GetTimeBasedId();
                }
                File.Move(_bentleyCfgFile, newOriginalConfigFile);
            }
        }

        /// <summary>
        /// Moves the backup back only when the original name is free. After a skipped delete, the
        /// generated file still occupies that name, so nothing moves.
        /// </summary>
        private void RestoreNonHarmonyDesktopConfigFileName()
        {
            //Restore the previous config naming convention
            if (!File.Exists(_bentleyCfgFile) && File.Exists(_bentleyCfgFileOriginal))
            {
                File.Move(_bentleyCfgFileOriginal, _bentleyCfgFile);
            }
        }

        /// <summary>
        /// Reads the configuration-location file paired with lookupKey. Each of its lines of the
        /// form "lookupKey=folder" adds that folder's configuration location, so a key found on
        /// several lines adds several paths. A missing file adds none. The paths are not checked
        /// for existence here.
        /// </summary>
        private void FindConfigLocation(string locationFile, string lookupKey)
        {
            if (!File.Exists(locationFile))
            {
                return;
            }
            foreach (String line in File.ReadAllLines(locationFile))
            {
                int equals = line.IndexOf('=');
                // The key before the first '=' is trimmed and compared case-sensitively; lines
                // with no '=' or another key are ignored.
                if (equals < 0 || line.Substring(0, equals).Trim() != lookupKey)
                {
                    continue;
                }
                // Example: the line " KEY = C:\Prod " read for lookupKey "KEY" gives "C:\Prod" and
                // the location "C:\Prod\" followed by bentleyConfigLocation. Any later '='
                // characters remain part of the folder value.
                String productFolder = line.Substring(equals + 1).Trim();
                String configLocation = String.Empty;
                // The Designer shares its key text with the Modeler; its file tells it apart.
                if (locationFile == GlobalVariables.bentleyOpenBridgeDesignerCeConfigLocation)
                {
                    // The Designer's configuration lies in a deeper subfolder of its product
                    // folder, so a fixed relative path is inserted before the common configuration
                    // location.
                    configLocation = productFolder + "\\" + "Civil\\PowerCivil\\" + GlobalVariables.bentleyConfigLocation;
                }
                else
                {
                    configLocation = productFolder + "\\" + GlobalVariables.bentleyConfigLocation;
                }

                ConfigFileLocations.Add(configLocation);
            }
        }
        #endregion Private Methods
    }
}
