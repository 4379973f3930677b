/*
 * Gathers in one static class the names, paths and settings the rest of the program shares:
 * literal keys for status records, the registry and instruction files; machine-wide and per-user
 * folders; and a table of design applications with display names, executable paths and version
 * texts. The const members are fixed at compile time. The static fields are set once, when the
 * class is first used, in the order they appear, so later paths are built by joining earlier ones.
 * Several static fields (credentials, admin and organization details, trial and guest flags) start
 * null, empty or false and hold whatever other code assigns later, one copy per process.
 */
using System;

namespace Harmony.Common
{
    /// <summary>
    /// There is one copy of each field per process, and the static fields are public and not
    /// readonly, so any caller can reassign them and every later reader sees the new value. If any
    /// initializer throws, every later read of a static field throws TypeInitializationException;
    /// const members are unaffected because they are inlined into callers.
    /// </summary>
    public static class GlobalVariables
    {
        // Harmony components

        public const string STANDARDS_KEY_NAME = "Standards";
        /// <summary>
        /// Unlike standardsKey further down, which is built from STANDARDS_KEY_NAME but is a
        /// reassignable static, these const key names can't be changed at run time and are copied
        /// into every assembly that uses them.
        /// </summary>
        public const string PREFERENCES_KEY_NAME = "Preferences";
        /// <summary>
        /// STATUS, LAST_RUN, TIME_PROCESSED and OUTCOME read as value names, while READING,
        /// PROCESSING, COMPLETE, SUCCESS and FAIL read as the texts stored under them. Because
        /// these are const, each calling assembly carries its own copy of the text, so a changed
        /// literal takes effect only in assemblies rebuilt against this one. Readers should compare
        /// against the constants rather than retyped literals.
        /// </summary>
        public const string STATUS = "Status";
        public const string READING = "Reading";
        public const string PROCESSING = "Processing";
        public const string COMPLETE = "Complete";
        public const string LAST_RUN = "LastRun";
        public const string TIME_PROCESSED = "TimeProcessed";
        public const string OUTCOME = "Outcome";
        public const string SUCCESS = "Sucess";
        public const string FAIL = "Fail";
        /// <summary>
        /// The three instruction prefixes differ only in their middle segment, and none is a prefix
        /// of another, so a StartsWith test against one never matches a name built with another;
        /// e.g. "harmony-ce-x" starts with bentleyCeInstructionsPrefix but not with
        /// bentleySsInstructionsPrefix or acadInstructionsPrefix.
        /// </summary>
        public const string acadInstructionsPrefix = "harmony-acad-";
        public const string bentleyCeInstructionsPrefix = "harmony-ce-";
        public const string bentleySsInstructionsPrefix = "harmony-ss-";
        /// <summary>
        /// The ustn*Name constants are variable names without surrounding percent signs; to use one
        /// as a reference inside configuration text it must be wrapped, as bentleyConfigLocation
        /// does with %_USTN_WORKSETROOT%, which is the text of ustnWorksetRootName between two
        /// percent signs.
        /// </summary>
        public const string ustnConfigurationName = "_USTN_CONFIGURATION";
        public const string ustnOrganizationName = "_USTN_ORGANIZATION";
        public const string civilOrganizationRootName = "CIVIL_ORGANIZATION_ROOT";
        public const string ustnWorkspacesRootName = "_USTN_WORKSPACESROOT";
        public const string ustnWorkspaceName = "_USTN_WORKSPACENAME";
        public const string ustnWorkspaceRootName = "_USTN_WORKSPACEROOT";
        public const string ustnWorkspaceStandardsName = "_USTN_WORKSPACESTANDARDS";
        public const string ustnWorkspacesListName = "_USTN_WORKSPACESLIST";
        public const string ustnWorksetsRootName = "_USTN_WORKSETSROOT";
        public const string ustnWorksetName = "_USTN_WORKSETNAME";
        public const string ustnWorksetRootName = "_USTN_WORKSETROOT";
        public const string ustnWorksetStandardsName = "_USTN_WORKSETSTANDARDS";
        public const string ustnWorksetsListName = "_USTN_WORKSETSLIST";
        public const string ustnWorksetDgnsName = "_USTN_WORKSETDGNS";
        public const string ustnWorksetOutName = "_USTN_OUT";
        public const string ustnWorksetsDgnWsRootName = "_USTN_WORKSETSDGNWSROOT";
        public const string ustnWorksetDgnWsName = "_USTN_WORKSETDGNWS";
        public const string ustnUserConfigurationName = "_USTN_USER_CONFIGURATION";
        /// <summary>
        /// ustnLockCode carries a single leading percent sign and no closing one, so
        /// Environment.ExpandEnvironmentVariables, which only replaces text enclosed by a pair of
        /// percent signs, leaves it as it is.
        /// </summary>
        public const string ustnLockCode = "%lock";
        /// <summary>
        /// The three indents are 3, 6 and 9 spaces, one per nesting level, so ustnTab3 equals
        /// ustnTab repeated three times; text built with them is indented with spaces, not tab
        /// characters.
        /// </summary>
        public const string ustnTab = "   ";
        public const string ustnTab2 = "      ";
        public const string ustnTab3 = "         ";

        // Registry: every key lives under HKCU\baseKey. A standard's values are kept under
        // standardsSubKeyPath + its id, the children of standardsKey.
        public static string baseKey = @"SOFTWARE\Harmony\";
        /// <summary>
        /// standardsKey and standardsSubKeyPath are both built from STANDARDS_KEY_NAME, so the
        /// parent key and the prefix for its children stay in step; only standardsSubKeyPath
        /// carries the trailing backslash that a child id is appended to.
        /// </summary>
        public static string standardsKey = STANDARDS_KEY_NAME;
        public static string standardsSubKeyPath = STANDARDS_KEY_NAME + @"\";
        /// <summary>
        /// The request flag is a value named ProcessRequest holding the text "True", which is
        /// exactly what bool.ToString() returns for true and what bool.Parse accepts, so a stored
        /// flag can be compared as text or parsed.
        /// </summary>
        public static string standardProcessRequestKeyValue = "ProcessRequest";
        public static string standardProcessRequestValue = "True";
        /// <summary>
        /// updateResultsPath has a backslash at both ends, so it joins a key with no trailing
        /// separator on its left to a child name on its right; e.g. "Standards\42" +
        /// updateResultsPath + "x" gives Standards\42\UpdateResults\x. Appending it to a path that
        /// already ends in a backslash doubles the separator.
        /// </summary>
        public static string updateResultsPath = @"\UpdateResults\";

        /// <summary>
        /// The session credentials start as null, not String.Empty like the organization fields
        /// further down, so a reader must check for null before using them; nothing in this class
        /// assigns them.
        /// </summary>
        public static string pwSessionUserName;
        public static string pwSessionPassword;
        // The environment variables that hand the ProjectWise session credentials to
        // PlaylistAutomation.exe.
        public const string pwSessionUserNameVariable = "HARMONY_PW_SESSION_USER";
        /// <summary>
        /// The two variable names differ only in their last word.
        /// Environment.GetEnvironmentVariable returns null for a name that isn't set, so a child
        /// process reading these sees null when the parent passed nothing.
        /// </summary>
        public const string pwSessionPasswordVariable = "HARMONY_PW_SESSION_PASSWORD";
        /// <summary>
        /// trialMode is false until something assigns it, and as a plain static bool it is shared
        /// by every caller in the process.
        /// </summary>
        public static bool trialMode;

        // Microsoft
        public static string programFiles = Environment.ExpandEnvironmentVariables("%programfiles%");
        /// <summary>
        /// ExpandEnvironmentVariables leaves an undefined %NAME% untouched, so where no
        /// ProgramFiles(x86) variable exists, programFiles86 keeps the literal token and every path
        /// built on it names no real folder. In a 32-bit process on 64-bit Windows, %programfiles%
        /// itself expands to the x86 folder, so programFiles and programFiles86 can hold the same
        /// text.
        /// </summary>
        public static string programFiles86 = Environment.ExpandEnvironmentVariables("%programfiles(x86)%");
        /// <summary>
        /// GetFolderPath(CommonApplicationData) returns a folder with no trailing backslash (e.g.
        /// C:\ProgramData), so every path built on programData starts its suffix with a backslash.
        /// </summary>
        public static string programData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        public static string appName = "Harmony AppLauncher";
        /// <summary>
        /// The machine-wide root under CommonApplicationData is shared by all users, while
        /// localHarmonyUserDataRoot under LocalApplicationData is separate for each Windows user;
        /// e.g. C:\ProgramData\Harmony\ versus C:\Users\&lt;user&gt;\AppData\Local\Harmony\. Both
        /// end with a backslash, and the paths below rely on that when they append a bare folder or
        /// file name.
        /// </summary>
        public static string localHarmonyAppRoot = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\Harmony\";
        public static string localHarmonyUserDataRoot = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\Harmony\";
        /// <summary>
        /// The derived paths read localHarmonyAppRoot during class initialization, in textual
        /// order. If one were moved above that field it would see null, and because concatenating
        /// null yields the other operand, localMasterStandardsPath would become just Standards\ and
        /// resolve against the current directory.
        /// </summary>
        public static string localMasterStandardsPath = localHarmonyAppRoot + @"Standards\";
        public static string localStagingPath = localHarmonyAppRoot + @"Script_Staging\";
        public static string harmonyLogFile = localHarmonyAppRoot + @"com.log";
        /// <summary>
        /// localComparePath is a fixed drive path, not taken from a special folder, so it names the
        /// same location for every user and doesn't follow the roots above; harmonyNetworkFile is
        /// built on it in two steps, through harmonyNetworkFilePath.
        /// </summary>
        public static string localComparePath = @"C:\Org_Projects\Harmony\";
        public static string harmonyNetworkFilePath = localComparePath + @"Saved_Files\";
        public static string harmonyNetworkFile = harmonyNetworkFilePath + @"Harmony_Network.cfg";
        /// <summary>
        /// harmonyNetworkVariable and harmonyProjectWiseFile keep their %NAME% tokens unexpanded;
        /// they become real paths only once passed through Environment.ExpandEnvironmentVariables,
        /// and they stay literal when the variable isn't defined.
        /// </summary>
        public static string harmonyNetworkVariable = @"%HARMONY_NETWORK_PREFERENCES%\Harmony_Network.cfg";
        public static string harmonyProjectWiseFile = @"%WMS_PREFPATH%\SS2_PWMS_Preferences.cfg";
        public static string harmonyEmptyAppLauncherMessage = @"Harmony's AppLauncher has not yet passed instructions. AppLauncher exiting...";
        /// <summary>
        /// pwMasterStandardsRoot uses forward slashes and has no trailing separator, unlike the
        /// backslash-terminated local paths, so joining anything to it needs an explicit slash.
        /// </summary>
        public static string pwMasterStandardsRoot = @"pw://datasource.example:WorkSpace01/Documents/a_Project_Standards/a_Master_Configurations/Gateway/DST/Standards";
        public static string pwCommonConfigurationPath = localHarmonyAppRoot + @"~Common_Configuration\";
        /// <summary>
        /// pwConfigurationSetupCfg, ordCeConfigFileName and ceConfigFileName hold the same text but
        /// are three separate fields; reassigning one at run time leaves the other two unchanged.
        /// </summary>
        public static string pwConfigurationSetupCfg = ".configurationsetup.cfg";
        /// <summary>
        /// The master and local catalogue files sit side by side in the machine-wide root.
        /// localStandardsCatalogueVersion is four dot-separated numbers, the shape
        /// System.Version.Parse accepts.
        /// </summary>
        public static string masterStandardsCatalogue = localHarmonyAppRoot + @"Standards_Catalogue.xml";
        public static string localStandardsCatalogue = localHarmonyAppRoot + @"Local_Standards_Catalogue.xml";
        public static string localStandardsCatalogueVersion = @"0.2.0.2";
        /// <summary>
        /// Playlist output goes under the per-user root, while playlistAppdata goes under the
        /// machine-wide one. All three instruction files are named _instructions.xml and are told
        /// apart only by folder, e.g. Batch_Runs\_instructions.xml versus
        /// Batch_Runs\Resume_Playlist\_instructions.xml.
        /// </summary>
        public static string playlistOutputPath = localHarmonyUserDataRoot + @"Batch_Runs\";
        public static string playlistOutput = playlistOutputPath + @"_instructions.xml";
        public static string playlistPauseOutput = playlistOutputPath + @"Resume_Playlist\_instructions.xml";
        public static string playlistAppdataPath = localHarmonyAppRoot + @"Appdata\";
        public static string playlistAppdata = playlistAppdataPath + @"_instructions.xml";
        /// <summary>
        /// ordCeConfigRoot is a relative path with no leading or trailing backslash, so it names a
        /// location only after a caller joins it to a root and supplies both separators.
        /// </summary>
        public static string ordCeConfigRoot = @"Harmony\_USTATION_COORDINATE_MANAGER";
        public static string ordCeConfigFileName = ".configurationsetup.cfg";
        public static string ceConfigFileName = ".configurationsetup.cfg";

        // Programs

        // AutoCAD
        public static string autodeskAutocad2018 = "AutoCAD 2018";
        /// <summary>
        /// These entries carry only display texts, the product name followed by a space and the
        /// release number, with no executable path or version fields like those in the per-version
        /// groups further down.
        /// </summary>
        public static string autodeskAutocad2019 = "AutoCAD 2019";
        public static string autodeskAutocad2020 = "AutoCAD 2020";
        public static string autodeskAutocad2021 = "AutoCAD 2021";
        public static string autodeskAutocad2022 = "AutoCAD 2022";
        public static string autodeskAutocad2023 = "AutoCAD 2023";
        public static string autodeskAutocad2024 = "AutoCAD 2024";
        public static string autodeskAutocad2025 = "AutoCAD 2025";
        public static string autodeskAutocad2026 = "AutoCAD 2026";

        // AutoCAD Civil 3d
        public static string autodeskCivil3d2018 = "Civil 3d 2018";
        public static string autodeskCivil3d2019 = "Civil 3d 2019";
        public static string autodeskCivil3d2020 = "Civil 3d 2020";
        public static string autodeskCivil3d2021 = "Civil 3d 2021";
        public static string autodeskCivil3d2022 = "Civil 3d 2022";
        public static string autodeskCivil3d2023 = "Civil 3d 2023";
        public static string autodeskCivil3d2024 = "Civil 3d 2024";
        public static string autodeskCivil3d2025 = "Civil 3d 2025";
        public static string autodeskCivil3d2026 = "Civil 3d 2026";

        // AutoCAD Electrical
        public static string autodeskAutocadElectrical2023 = "AutoCAD Electrical 2023";
        /// <summary>
        /// The Electrical, MEP, Map 3d and Mechanical lists begin at a later release than the two
        /// lists above, so looking up an earlier release by these field names finds nothing.
        /// </summary>
        public static string autodeskAutocadElectrical2024 = "AutoCAD Electrical 2024";
        public static string autodeskAutocadElectrical2025 = "AutoCAD Electrical 2025";
        public static string autodeskAutocadElectrical2026 = "AutoCAD Electrical 2026";

        // AutoCAD MEP
        public static string autodeskAutocadMep2023 = "AutoCAD MEP 2023";
        public static string autodeskAutocadMep2024 = "AutoCAD MEP 2024";
        public static string autodeskAutocadMep2025 = "AutoCAD MEP 2025";
        public static string autodeskAutocadMep2026 = "AutoCAD MEP 2026";

        // AutoCAD Map 3d
        public static string autodeskAutocadMap3d2023 = "AutoCAD Map 3d 2023";
        public static string autodeskAutocadMap3d2024 = "AutoCAD Map 3d 2024";
        public static string autodeskAutocadMap3d2025 = "AutoCAD Map 3d 2025";
        public static string autodeskAutocadMap3d2026 = "AutoCAD Map 3d 2026";

        // AutoCAD Mechanical
        public static string autodeskAutocadMechanical2023 = "AutoCAD Mechanical 2023";
        public static string autodeskAutocadMechanical2024 = "AutoCAD Mechanical 2024";
        public static string autodeskAutocadMechanical2025 = "AutoCAD Mechanical 2025";
        public static string autodeskAutocadMechanical2026 = "AutoCAD Mechanical 2026";

        // Bentley
        public static string bentleyConnectEdition = "Bentley Connect";

        // Microstation
        public static string bentleyMicrostationCe = "Microstation";
        /// <summary>
        /// The unversioned executable path is a full path under programFiles, so it inherits that
        /// field's expansion; in a 32-bit process it points under the x86 folder. For this entry
        /// ExeName is exactly what Path.GetFileName returns for the Exe path.
        /// </summary>
        public static string bentleyMicrostationCeExe = programFiles + @"\Bentley\Microstation\bentley.microstation.general.cexplorer\default\microstation\microstation.exe";
        public static string bentleyMicrostationCeExeName = "microstation.exe";
        public static string bentleyMicrostationCeProductName = "Microstation CE";

        /// <summary>
        /// The versioned entries all share the display text Microstation and the same ProductName,
        /// so neither tells them apart; only ProductVersionShort differs for every entry, and the
        /// Exe folder differs only for the 2026 entry.
        /// </summary>
        public static string bentleyMicrostation2023 = "Microstation";
        public static string bentleyMicrostation2023ProductName = "Microstation CE 10.x";
        public static string bentleyMicrostation2023ProductNameShort = "Microstation CE 10.x";
        public static string bentleyMicrostation2023ProductVersionShort = "10.00.12.15";
        public static string bentleyMicrostation2023Exe = programFiles + @"\Bentley\Microstation\bentley.dgnv10.general.cexplorer\default\microstation\microstation.exe";
        public static string bentleyMicrostation2023ExeName = "microstation.exe";

        public static string bentleyMicrostation2024 = "Microstation";
        public static string bentleyMicrostation2024ProductName = "Microstation CE 10.x";
        public static string bentleyMicrostation2024ProductNameShort = "Microstation CE 10.x";
        public static string bentleyMicrostation2024ProductVersionShort = "10.01.03.516";
        public static string bentleyMicrostation2024Exe = programFiles + @"\Bentley\Microstation\bentley.dgnv10.general.cexplorer\default\microstation\microstation.exe";
        public static string bentleyMicrostation2024ExeName = "microstation.exe";

        public static string bentleyMicrostation2025 = "Microstation";
        public static string bentleyMicrostation2025ProductName = "Microstation CE 10.x";
        public static string bentleyMicrostation2025ProductNameShort = "Microstation CE 10.x";
        public static string bentleyMicrostation2025ProductVersionShort = "11.0.0.1122";
        public static string bentleyMicrostation2025Exe = programFiles + @"\Bentley\Microstation\bentley.dgnv10.general.cexplorer\default\microstation\microstation.exe";
        public static string bentleyMicrostation2025ExeName = "microstation.exe";

        public static string bentleyMicrostation2026 = "Microstation";
        public static string bentleyMicrostation2026ProductName = "Microstation CE 10.x";
        public static string bentleyMicrostation2026ProductNameShort = "Microstation CE 10.x";
        public static string bentleyMicrostation2026ProductVersionShort = "11.09.01";
        public static string bentleyMicrostation2026Exe = programFiles + @"\Bentley\Microstation\bentley.dgnv10.cexplorer.configurable\default\microstation\microstation.exe";
        public static string bentleyMicrostation2026ExeName = "microstation.exe";

        // Ord CE
        public static string bentleyOrdCe = "Ord Coordinate Manager CE";
        /// <summary>
        /// The Ord family uses three display texts: the unversioned entry has the long name also
        /// held by bentleyCivilCeApplicationName, the Ce101x entries use Ord CE, and the
        /// year-numbered entries use Ord CE 10.x.
        /// </summary>
        public static string bentleyOrdCeExe = programFiles + @"\Bentley\OrdCoordinateManagerCE10\OrdCoordinateManager\OrdCoordinateManager.exe";
        public static string bentleyOrdCeExeName = "OrdCoordinateManager.exe";
        public static string bentleyOrdCeProductName = "Ord Coordinate Manager CE";

        /// <summary>
        /// In the Ce1010, Ce1011 and Ce1012 entries, ProductName carries the full version while
        /// ProductNameShort collapses it to 10.x, so the short name can't tell these releases apart
        /// but ProductVersionShort can. The OrdCoordinateManagerCE10 install folder appears only in
        /// Ce1011 and the unversioned entry; every other Ord Exe uses OrdCoordinateManager.
        /// </summary>
        public static string bentleyOrdCe1010 = "Ord CE";
        public static string bentleyOrdCe1010Exe = programFiles + @"\Bentley\OrdCoordinateManager\OrdCoordinateManager.exe";
        public static string bentleyOrdCe1010ExeName = "OrdCoordinateManager.exe";
        public static string bentleyOrdCe1010ProductName = "Ord Coordinate Manager CE 10.1.0.10";
        public static string bentleyOrdCe1010ProductNameShort = "Ord Coordinate Manager CE 10.x";
        public static string bentleyOrdCe1010ProductVersionShort = "10.1.0.10";

        public static string bentleyOrdCe1011 = "Ord CE";
        public static string bentleyOrdCe1011Exe = programFiles + @"\Bentley\OrdCoordinateManagerCE10\OrdCoordinateManager\OrdCoordinateManager.exe";
        public static string bentleyOrdCe1011ExeName = "OrdCoordinateManager.exe";
        public static string bentleyOrdCe1011ProductName = "Ord Coordinate Manager CE 10.1.1.1";
        public static string bentleyOrdCe1011ProductNameShort = "Ord Coordinate Manager CE 10.x";
        public static string bentleyOrdCe1011ProductVersionShort = "10.1.1.1";

        public static string bentleyOrdCe1012 = "Ord CE";
        public static string bentleyOrdCe1012Exe = programFiles + @"\Bentley\OrdCoordinateManager\OrdCoordinateManager.exe";
        public static string bentleyOrdCe1012ExeName = "OrdCoordinateManager.exe";
        public static string bentleyOrdCe1012ProductName = "Ord Coordinate Manager CE 10.1.2";
        public static string bentleyOrdCe1012ProductNameShort = "Ord Coordinate Manager CE 10.x";
        public static string bentleyOrdCe1012ProductVersionShort = "10.1.2";

        public static string bentleyOrd2023 = "Ord CE 10.x";
        public static string bentleyOrd2023Exe = programFiles + @"\Bentley\OrdCoordinateManager\OrdCoordinateManager.exe";
        public static string bentleyOrd2023ExeName = "OrdCoordinateManager.exe";
        public static string bentleyOrd2023ProductName = "Ord CE 10.x";
        public static string bentleyOrd2023ProductNameShort = "Ord CE 10.x";
        public static string bentleyOrd2023ProductVersionShort = "10.00.12.15";

        public static string bentleyOrd2024 = "Ord CE 10.x";
        public static string bentleyOrd2024Exe = programFiles + @"\Bentley\OrdCoordinateManager\OrdCoordinateManager.exe";
        public static string bentleyOrd2024ExeName = "OrdCoordinateManager.exe";
        public static string bentleyOrd2024ProductName = "Ord CE 10.x";
        public static string bentleyOrd2024ProductNameShort = "Ord CE 10.x";
        public static string bentleyOrd2024ProductVersionShort = "10.01.03.516";

        public static string bentleyOrd2025 = "Ord CE 10.x";
        public static string bentleyOrd2025Exe = programFiles + @"\Bentley\OrdCoordinateManager\OrdCoordinateManager.exe";
        public static string bentleyOrd2025ExeName = "OrdCoordinateManager.exe";
        public static string bentleyOrd2025ProductName = "Ord CE 10.x";
        public static string bentleyOrd2025ProductNameShort = "Ord CE 10.x";
        public static string bentleyOrd2025ProductVersionShort = "11.0.0.1122";

        // OpenBuildings
        public static string bentleyOpenBuildingsCe = "OpenBuildings";
        /// <summary>
        /// The OpenBuildings executables sit under a Workspace\Default\WorkSet-Default folder
        /// rather than a bin folder. The 2024 entry drops the Designer10 suffix from the install
        /// folder, so it resolves to a different location than every earlier entry.
        /// </summary>
        public static string bentleyOpenBuildingsCeExe = programFiles + @"\Bentley\OpenBuildingsDesigner10\Workspace\Default\WorkSet-Default\OpenBuildings\OBXStation\OBXStation.exe";

        public static string bentleyOpenBuildingsCe1010 = "OpenBuildings";
        public static string bentleyOpenBuildingsCe1010Exe = programFiles + @"\Bentley\OpenBuildingsDesigner10\Workspace\Default\WorkSet-Default\OpenBuildings\OBXStation\OBXStation.exe";
        public static string bentleyOpenBuildingsCe1010ExeName = "OBXStation.exe";
        public static string bentleyOpenBuildingsCe1010ProductName = "OpenBuildings Designer CE 10.x";
        public static string bentleyOpenBuildingsCe1010ProductNameShort = "OpenBuildings Designer CE 10.x";
        public static string bentleyOpenBuildingsCe1010ProductVersionShort = "10.1.1.1";

        public static string bentleyOpenBuildingsCe1011 = "OpenBuildings";
        public static string bentleyOpenBuildingsCe1011Exe = programFiles + @"\Bentley\OpenBuildingsDesigner10\Workspace\Default\WorkSet-Default\OpenBuildings\OBXStation\OBXStation.exe";
        public static string bentleyOpenBuildingsCe1011ExeName = "OBXStation.exe";
        public static string bentleyOpenBuildingsCe1011ProductName = "";

        public static string bentleyOpenBuildings2023 = "OpenBuildings Designer CE 10.x";
        public static string bentleyOpenBuildings2023Exe = programFiles + @"\Bentley\OpenBuildingsDesigner10\Workspace\Default\WorkSet-Default\OpenBuildings\OBXStation\OBXStation.exe";
        public static string bentleyOpenBuildings2023ExeName = "OBXStation.exe";
        public static string bentleyOpenBuildings2023ProductName = "OpenBuildings Designer CE 10.x";
        public static string bentleyOpenBuildings2023ProductNameShort = "OpenBuildings Designer CE 10.x";
        public static string bentleyOpenBuildings2023ProductVersionShort = "10.00.12.15";

        public static string bentleyOpenBuildings2024 = "OpenBuildings Designer CE 10.x";
        public static string bentleyOpenBuildings2024Exe = programFiles + @"\Bentley\OpenBuildings\Workspace\Default\WorkSet-Default\OpenBuildings\OBXStation\OBXStation.exe";
        public static string bentleyOpenBuildings2024ExeName = "OBXStation.exe";
        public static string bentleyOpenBuildings2024ProductName = "OpenBuildings Designer CE 10.x";
        public static string bentleyOpenBuildings2024ProductNameShort = "OpenBuildings Designer CE 10.x";
        public static string bentleyOpenBuildings2024ProductVersionShort = "10.01.03.516";

        // OpenPlant Modeler
        public static string bentleyOpenPlantModelerCe = "OpenPlant Modeler";
        /// <summary>
        /// The unversioned and 2024 OpenPlant Modeler entries use different install folders, the
        /// CONNECT Edition (10) folder versus OpenPlant Modeler CE, so the two Exe paths never name
        /// the same file.
        /// </summary>
        public static string bentleyOpenPlantModelerCeExe = programFiles + @"\Bentley\OpenPlant Modeler CONNECT Edition (10)\lib\bin\OpmStation.exe";

        public static string bentleyOpenPlantModeler2024 = "OpenPlant Modeler CE 10.x";
        public static string bentleyOpenPlantModeler2024Exe = programFiles + @"\Bentley\OpenPlant Modeler CE\lib\bin\OpmStation.exe";
        public static string bentleyOpenPlantModeler2024ExeName = "OpmStation.exe";
        public static string bentleyOpenPlantModeler2024ProductName = "OpenPlant Modeler CE 10.x";
        public static string bentleyOpenPlantModeler2024ProductNameShort = "OpenPlant Modeler CE 10.x";
        public static string bentleyOpenPlantModeler2024ProductVersionShort = "10.01.03.516";

        // OpenPlant PID
        public static string bentleyOpenPlantPIDCe = "OpenPlant PID";
        /// <summary>
        /// The 2024 PID executable sits under a WorkSpace configuration folder rather than the
        /// lib\bin folder used by the unversioned entry, and the two also differ in the install
        /// folder name.
        /// </summary>
        public static string bentleyOpenPlantPIDCeExe = programFiles + @"\Bentley\OpenPlant PID Admin Tool CONNECT Edition (10)\lib\bin\OpidAdminStation.exe";

        public static string bentleyOpenPlantPID2024 = "OpenPlant PID Admin CE 10.x";
        public static string bentleyOpenPlantPID2024Exe = programFiles + @"\Bentley\OpenPlant PID Admin CE\WorkSpace\configuration\WorkSite-OpenPlant_PID_Admin\OpidAdmin\OpidAdminStation\OpidAdminStation.exe";
        public static string bentleyOpenPlantPID2024ExeName = "OpidAdminStation.exe";
        public static string bentleyOpenPlantPID2024ProductName = "OpenPlant PID Admin CE 10.x";
        public static string bentleyOpenPlantPID2024ProductNameShort = "OpenPlant PID Admin CE 10.x";
        public static string bentleyOpenPlantPID2024ProductVersionShort = "10.01.03.516";

        // OpenRail Designer
        public static string bentleyOpenRailCe = "OpenRail Designer";
        /// <summary>
        /// Every OpenRail entry names Surveying.exe, under three locations: Surveying\bin in the CE
        /// folder for the unversioned, Ce101x and 2023 entries; a WorkSpace configuration folder
        /// for 2024; and Surveying\bin under OpenRail Designer for 2025.
        /// </summary>
        public static string bentleyOpenRailCeExe = programFiles + @"\Bentley\OpenRail Designer CE\Surveying\bin\Surveying.exe";

        public static string bentleyOpenRailCe1010 = "OpenRail Designer";
        public static string bentleyOpenRailCe1010Exe = programFiles + @"\Bentley\OpenRail Designer CE\Surveying\bin\Surveying.exe";
        public static string bentleyOpenRailCe1010ExeName = "Surveying.exe";
        public static string bentleyOpenRailCe1010ProductName = "OpenRail Designer CE 10.1.0.10";
        public static string bentleyOpenRailCe1010ProductNameShort = "OpenRail Designer CE 10.x";
        public static string bentleyOpenRailCe1010ProductVersionShort = "10.1.0.10";

        public static string bentleyOpenRailCe1011 = "OpenRail Designer";
        public static string bentleyOpenRailCe1011Exe = programFiles + @"\Bentley\OpenRail Designer CE\Surveying\bin\Surveying.exe";
        public static string bentleyOpenRailCe1011ExeName = "Surveying.exe";
        public static string bentleyOpenRailCe1011ProductName = "OpenRail Designer CE 10.1.1.1";
        public static string bentleyOpenRailCe1011ProductNameShort = "OpenRail Designer CE 10.x";
        public static string bentleyOpenRailCe1011ProductVersionShort = "10.1.1.1";

        public static string bentleyOpenRailCe1012 = "OpenRail Designer";
        public static string bentleyOpenRailCe1012Exe = programFiles + @"\Bentley\OpenRail Designer CE\Surveying\bin\Surveying.exe";
        public static string bentleyOpenRailCe1012ExeName = "Surveying.exe";
        public static string bentleyOpenRailCe1012ProductName = "OpenRail Designer CE 10.1.2";
        public static string bentleyOpenRailCe1012ProductNameShort = "OpenRail Designer CE 10.x";
        public static string bentleyOpenRailCe1012ProductVersionShort = "10.1.2";

        public static string bentleyOpenRail2023 = "OpenRail Designer CE 10.x";
        public static string bentleyOpenRail2023Exe = programFiles + @"\Bentley\OpenRail Designer CE\Surveying\bin\Surveying.exe";
        public static string bentleyOpenRail2023ExeName = "Surveying.exe";
        public static string bentleyOpenRail2023ProductName = "OpenRail Designer CE 10.x";
        public static string bentleyOpenRail2023ProductNameShort = "OpenRail Designer CE 10.x";
        public static string bentleyOpenRail2023ProductVersionShort = "10.00.12.15";

        public static string bentleyOpenRail2024 = "OpenRail Designer CE 10.x";
        public static string bentleyOpenRail2024Exe = programFiles + @"\Bentley\OpenRail Designer\WorkSpace\Configuration\WorkSite-OpenRail_Designer\OpenRail_Designer\OpenRail_Designer\Surveying.exe";
        public static string bentleyOpenRail2024ExeName = "Surveying.exe";
        public static string bentleyOpenRail2024ProductName = "OpenRail Designer CE 10.x";
        public static string bentleyOpenRail2024ProductNameShort = "OpenRail Designer CE 10.x";
        public static string bentleyOpenRail2024ProductVersionShort = "10.01.03.516";

        public static string bentleyOpenRail2025 = "OpenRail Designer CE 10.x";
        public static string bentleyOpenRail2025Exe = programFiles + @"\Bentley\OpenRail Designer\Surveying\bin\Surveying.exe";
        public static string bentleyOpenRail2025ExeName = "Surveying.exe";
        public static string bentleyOpenRail2025ProductName = "OpenRail Designer CE 10.x";
        public static string bentleyOpenRail2025ProductNameShort = "OpenRail Designer CE 10.x";
        public static string bentleyOpenRail2025ProductVersionShort = "11.0.0.1122";

        // OpenSite Designer
        public static string bentleyOpenSiteCe = "OpenSite Designer";
        /// <summary>
        /// The Ce1011, Ce1012 and 2023 entries share one Exe path and one ProductNameShort and
        /// differ only in ProductName and ProductVersionShort; the 2025 entry reuses the same Exe
        /// path.
        /// </summary>
        public static string bentleyOpenSiteCeExe = programFiles + @"\Bentley\OpenSite Designer CONNECT Edition (10)\Civil\bin\CivilStation.exe";

        public static string bentleyOpenSiteCe1010 = "OpenSite Designer";
        public static string bentleyOpenSiteCe1010Exe = programFiles + @"\Bentley\OpenSite Designer CONNECT Edition (10)\Civil\bin\OpenSite Designer.exe";
        public static string bentleyOpenSiteCe1010ExeName = "CivilStation.exe";
        public static string bentleyOpenSiteCe1010ProductName = "OpenSite Designer CE 10.0.x.x";
        public static string bentleyOpenSiteCe1010ProductNameShort = "bcSITE 10.0.x.x";
        public static string bentleyOpenSiteCe1010ProductVersionShort = "10.1.0.10";

        public static string bentleyOpenSiteCe1011 = "OpenSite Designer";
        public static string bentleyOpenSiteCe1011Exe = programFiles + @"\Bentley\OpenSite Designer\Civil\bin\CivilStation.exe";
        public static string bentleyOpenSiteCe1011ExeName = "CivilStation.exe";
        public static string bentleyOpenSiteCe1011ProductName = "OpenSite Designer CE 10.1.1.1";
        public static string bentleyOpenSiteCe1011ProductNameShort = "OpenSite Designer CE 10.x";
        public static string bentleyOpenSiteCe1011ProductVersionShort = "10.1.1.1";

        public static string bentleyOpenSiteCe1012 = "OpenSite Designer";
        public static string bentleyOpenSiteCe1012Exe = programFiles + @"\Bentley\OpenSite Designer\Civil\bin\CivilStation.exe";
        public static string bentleyOpenSiteCe1012ExeName = "CivilStation.exe";
        public static string bentleyOpenSiteCe1012ProductName = "OpenSite Designer CE 10.1.2";
        public static string bentleyOpenSiteCe1012ProductNameShort = "OpenSite Designer CE 10.x";
        public static string bentleyOpenSiteCe1012ProductVersionShort = "10.1.2";

        public static string bentleyOpenSite2023 = "OpenSite Designer CE 10.x";
        public static string bentleyOpenSite2023Exe = programFiles + @"\Bentley\OpenSite Designer\Civil\bin\CivilStation.exe";
        public static string bentleyOpenSite2023ExeName = "CivilStation.exe";
        public static string bentleyOpenSite2023ProductName = "OpenSite Designer CE 10.x";
        public static string bentleyOpenSite2023ProductNameShort = "OpenSite Designer CE 10.x";
        public static string bentleyOpenSite2023ProductVersionShort = "10.00.12.15";

        public static string bentleyOpenSite2024 = "Open Site Designer ";
        public static string bentleyOpenSite2024Exe = programFiles + @"\Bentley\OpenSite Designer\WorkSpace\Configuration\WorkSite-OpenSite_Designer\OpenSite Designer\Civil\bin\CivilStation.exe";
        public static string bentleyOpenSite2024ExeName = "CivilStation.exe";
        public static string bentleyOpenSite2024ProductName = "Open Site Designer ";
        public static string bentleyOpenSite2024ProductNameShort = "Open Site Designer ";
        public static string bentleyOpenSite2024ProductVersionShort = "10.01.03.516";

        public static string bentleyOpenSite2025 = "Open Site Designer";
        public static string bentleyOpenSite2025Exe = programFiles + @"\Bentley\OpenSite Designer\Civil\bin\CivilStation.exe";
        public static string bentleyOpenSite2025ExeName = "CivilStation.exe";
        public static string bentleyOpenSite2025ProductName = "Open Site Designer";
        public static string bentleyOpenSite2025ProductNameShort = "Open Site Designer";
        public static string bentleyOpenSite2025ProductVersionShort = "11.0.0.1122";

        // Open Bridge Designer
        public static string bentleyOpenBridgeDesignerCe = "Open Bridge Designer";
        /// <summary>
        /// The Open Bridge Designer entries carry only a display text and an Exe path, with no
        /// ExeName or version fields. The 2023, 2024 and 2025 Exe paths are identical, so those
        /// entries differ only in display text.
        /// </summary>
        public static string bentleyOpenBridgeDesignerCeExe = programFiles + @"\Bentley\Open Bridge Designer CONNECT Edition (10)\OpenBridgeDesigner\Bridge\OpenBridgeDesigner\OpenBridgeDesigner.exe";
        
        public static string bentleyOpenBridgeDesignerCe101020 = "Open Bridge Designer";
        public static string bentleyOpenBridgeDesignerCe101020Exe = programFiles + @"\Bentley\Open Bridge Designer CONNECT Edition (10)\OpenBridgeDesigner\Bridge\OpenBridgeDesigner\OpenBridgeDesigner.exe";
        public static string bentleyOpenBridgeDesignerCe101100 = "Open Bridge Designer";
        public static string bentleyOpenBridgeDesignerCe101100Exe = programFiles + @"\Bentley\OpenBridge Designer CE\WorkSpace\configuration\WorkSite-OpenBridge_Designer\OpenBridge_Designer\Bridge\OpenBridgeDesigner\OpenBridgeDesigner.exe";
        public static string bentleyOpenBridgeDesignerCe101200 = "Open Bridge Designer";
        public static string bentleyOpenBridgeDesignerCe10121Exe = programFiles + @"\Bentley\OpenBridge Designer CE\WorkSpace\configuration\WorkSite-OpenBridge_Designer\OpenBridge_Designer\Bridge\OpenBridgeDesigner\OpenBridgeDesigner.exe";

        public static string bentleyOpenBridgeDesigner2023 = "Open Bridge Designer CE 10.0.X.X";
        public static string bentleyOpenBridgeDesigner2023Exe = programFiles + @"\Bentley\OpenBridge Designer\OpenBridgeDesigner\Bridge\OpenBridgeDesigner\OpenBridgeDesigner.exe";

        public static string bentleyOpenBridgeDesigner2024 = "Open Bridge Designer CE 10.x";
        public static string bentleyOpenBridgeDesigner2024Exe = programFiles + @"\Bentley\OpenBridge Designer\OpenBridgeDesigner\Bridge\OpenBridgeDesigner\OpenBridgeDesigner.exe";

        public static string bentleyOpenBridgeDesigner2025 = "Open Bridge Designer CE 10.x";
        public static string bentleyOpenBridgeDesigner2025Exe = programFiles + @"\Bentley\OpenBridge Designer\OpenBridgeDesigner\Bridge\OpenBridgeDesigner\OpenBridgeDesigner.exe";

        // Open Bridge Modeler
        public static string bentleyOpenBridgeModelerCe = "Open Bridge Modeler";
        /// <summary>
        /// For every entry from the unversioned one through 2024, ExeNested is the matching Exe
        /// path with one more OpenBridgeModeler.exe segment, so it names a file inside a folder
        /// that is itself called OpenBridgeModeler.exe.
        /// </summary>
        public static string bentleyOpenBridgeModelerCeExe = programFiles + @"\Bentley\Open Bridge Modeler CONNECT Edition (10)\OpenBridgeModeler\Bridge\OpenBridgeModeler\OpenBridgeModeler.exe";
        public static string bentleyOpenBridgeModelerCeExeNested = programFiles + @"\Bentley\Open Bridge Modeler CONNECT Edition (10)\OpenBridgeModeler\Bridge\OpenBridgeModeler\OpenBridgeModeler.exe\OpenBridgeModeler.exe";
        
        public static string bentleyOpenBridgeModelerCe1010 = "Open Bridge Modeler";
        public static string bentleyOpenBridgeModelerCe1010Exe = programFiles + @"\Bentley\Open Bridge Modeler CONNECT Edition (10)\OpenBridgeModeler\Bridge\OpenBridgeModeler\OpenBridgeModeler.exe";
        public static string bentleyOpenBridgeModelerCe1010ExeNested = programFiles + @"\Bentley\Open Bridge Modeler CONNECT Edition (10)\OpenBridgeModeler\Bridge\OpenBridgeModeler\OpenBridgeModeler.exe\OpenBridgeModeler.exe";
        public static string bentleyOpenBridgeModelerCe1010ExeName = "OpenBridgeModeler.exe";
        public static string bentleyOpenBridgeModelerCe1010ProductName = "Open Bridge Modeler CE 10.1.0.10";
        public static string bentleyOpenBridgeModelerCe1010ProductNameShort = "Open Bridge Modeler CE 10.x";
        public static string bentleyOpenBridgeModelerCe1010ProductVersionShort = "10.1.0.10";

        public static string bentleyOpenBridgeModelerCe1011 = "Open Bridge Modeler";
        public static string bentleyOpenBridgeModelerCe1011Exe = programFiles + @"\Bentley\Open Bridge Modeler\OpenBridgeModeler\Bridge\OpenBridgeModeler\OpenBridgeModeler.exe";
        public static string bentleyOpenBridgeModelerCe1011ExeNested = programFiles + @"\Bentley\Open Bridge Modeler\OpenBridgeModeler\Bridge\OpenBridgeModeler\OpenBridgeModeler.exe\OpenBridgeModeler.exe";
        public static string bentleyOpenBridgeModelerCe1011ExeName = "OpenBridgeModeler.exe";
        public static string bentleyOpenBridgeModelerCe1011ProductName = "Open Bridge Modeler CE 10.1.1.1";
        public static string bentleyOpenBridgeModelerCe1011ProductNameShort = "Open Bridge Modeler CE 10.x";
        public static string bentleyOpenBridgeModelerCe1011ProductVersionShort = "10.1.1.1";

        public static string bentleyOpenBridgeModelerCe1012 = "Open Bridge Modeler";
        public static string bentleyOpenBridgeModelerCe1012Exe = programFiles + @"\Bentley\Open Bridge Modeler\OpenBridgeModeler\Bridge\OpenBridgeModeler\OpenBridgeModeler.exe";
        public static string bentleyOpenBridgeModelerCe1012ExeNested = programFiles + @"\Bentley\Open Bridge Modeler\OpenBridgeModeler\Bridge\OpenBridgeModeler\OpenBridgeModeler.exe\OpenBridgeModeler.exe";
        public static string bentleyOpenBridgeModelerCe1012ExeName = "OpenBridgeModeler.exe";
        public static string bentleyOpenBridgeModelerCe1012ProductName = "Open Bridge Modeler CE 10.1.2";
        public static string bentleyOpenBridgeModelerCe1012ProductNameShort = "Open Bridge Modeler CE 10.x";
        public static string bentleyOpenBridgeModelerCe1012ProductVersionShort = "10.1.2";

        public static string bentleyOpenBridgeModeler2023 = "Open Bridge Modeler";
        public static string bentleyOpenBridgeModeler2023Exe = programFiles + @"\Bentley\Open Bridge Modeler\OpenBridgeModeler\Bridge\OpenBridgeModeler\OpenBridgeModeler.exe";
        public static string bentleyOpenBridgeModeler2023ExeNested = programFiles + @"\Bentley\Open Bridge Modeler\OpenBridgeModeler\Bridge\OpenBridgeModeler\OpenBridgeModeler.exe\OpenBridgeModeler.exe";
        public static string bentleyOpenBridgeModeler2023ExeName = "OpenBridgeModeler.exe";
        public static string bentleyOpenBridgeModeler2023ProductName = "Open Bridge Modeler";
        public static string bentleyOpenBridgeModeler2023ProductNameShort = "Open Bridge Modeler";
        public static string bentleyOpenBridgeModeler2023ProductVersionShort = "10.00.12.15";

        public static string bentleyOpenBridgeModeler2024 = "Open Bridge Modeler";
        public static string bentleyOpenBridgeModeler2024Exe = programFiles + @"\Bentley\Open Bridge Modeler\WorkSpace\Configuration\WorkSite-OpenBridge_Modeler\OpenBridge_Modeler\Bridge\OpenBridgeModeler\OpenBridgeModeler.exe";
        public static string bentleyOpenBridgeModeler2024ExeNested = programFiles + @"\Bentley\Open Bridge Modeler\WorkSpace\Configuration\WorkSite-OpenBridge_Modeler\OpenBridge_Modeler\Bridge\OpenBridgeModeler\OpenBridgeModeler.exe\OpenBridgeModeler.exe";
        public static string bentleyOpenBridgeModeler2024ExeName = "OpenBridgeModeler.exe";
        public static string bentleyOpenBridgeModeler2024ProductName = "Open Bridge Modeler";
        public static string bentleyOpenBridgeModeler2024ProductNameShort = "Open Bridge Modeler";
        public static string bentleyOpenBridgeModeler2024ProductVersionShort = "10.01.03.516";

        public static string bentleyOpenBridgeModeler2025 = "Open Bridge Modeler";
        public static string bentleyOpenBridgeModeler2025Exe = programFiles + @"\Bentley\Open Bridge Modeler\OpenBridgeModeler\Bridge\OpenBridgeModeler\OpenBridgeModeler.exe";
        public static string bentleyOpenBridgeModeler2025ExeNested = programFiles + @"\OpenBridgeModeler\OpenBridgeModeler.exe";
        public static string bentleyOpenBridgeModeler2025ExeName = "OpenBridgeModeler.exe";
        public static string bentleyOpenBridgeModeler2025ProductName = "Open Bridge Modeler";
        public static string bentleyOpenBridgeModeler2025ProductNameShort = "Open Bridge Modeler";
        public static string bentleyOpenBridgeModeler2025ProductVersionShort = "11.0.0.1122";

        // V8i SS8
        public static string bentleyMicrostationV8i = "Microstation";
        /// <summary>
        /// The three V8i-era entries build their Exe paths on programFiles86 rather than
        /// programFiles, so they inherit its fallback: with no ProgramFiles(x86) variable the path
        /// keeps the unexpanded token. All three share one ProductVersionShort, so that field alone
        /// doesn't separate them.
        /// </summary>
        public static string bentleyMicrostationV8iProductName = "MicroStation V8i (SELECT series 10)";
        public static string bentleyMicrostationV8iProductNameShort = "MicroStation V8i (SS8R1)";
        public static string bentleyMicrostationV8iProductVersionShort = "08.11.09.444";
        public static string bentleyMicrostationV8iExeName = "MicroStation.exe";
        public static string bentleyMicrostationV8iExe = programFiles86 + @"\SELECTseries8\Microstation\Microstation.exe";

        // PowerInRoads V8i SS2
        public static string bentleyPowerInRoadsV8i = "PowerInRoads";
        public static string bentleyPowerInRoadsV8iProductName = "PowerInRoads V8i";
        public static string bentleyPowerInRoadsV8iProductNameShort = "PowerInRoads";
        public static string bentleyPowerInRoadsV8iProductVersionShort = "08.11.09.444";
        public static string bentleyPowerInRoadsV8iExeName = "InRoadsSE.exe";
        public static string bentleyPowerInRoadsV8iExe = programFiles86 + @"\Bentley\Civil\bin\InRoadsSE.exe";

        // PowerGEOPAK V8i SS2
        public static string bentleyPowerGEOPAKV8i = "PowerGEOPAK";
        public static string bentleyPowerGEOPAKV8iProductName = "PowerGEOPAK V8i";
        public static string bentleyPowerGEOPAKV8iProductNameShort = "PowerGEOPAK";
        public static string bentleyPowerGEOPAKV8iProductVersionShort = "08.11.09.444";
        /// <summary>
        /// This ExeName matches bentleyMicrostationV8iExeName apart from letter case; Windows
        /// treats file names case-insensitively, but an ordinal string comparison sees
        /// Microstation.exe and MicroStation.exe as different.
        /// </summary>
        public static string bentleyPowerGEOPAKV8iExeName = "Microstation.exe";
        public static string bentleyPowerGEOPAKV8iExe = programFiles86 + @"\Bentley\Geopak\Projects\Microstation\install\Microstation.exe";

        // Identify the applicaton for the respective harmony network file
        public static string bentleyInRoadsSS2 = "PowerInRoadsV8i";
        /// <summary>
        /// Each of these is a display text from above with V8i appended, e.g. PowerInRoads becomes
        /// PowerInRoadsV8i, so code holding one form must add or strip the suffix before comparing
        /// with the other.
        /// </summary>
        public static string bentleyGEOPAKSS2 = "PowerGEOPAKV8i";

        /// <summary>
        /// bentleyV8iHarmonyNetwork and bentleyV8iHarmonyNetworkFilename hold the same file name as
        /// separate fields, and only the latter feeds bentleyV8iHarmonyNetworkFullPath. That full
        /// path is computed once at initialization, so later reassigning its location or file name
        /// field doesn't change it.
        /// </summary>
        public static string bentleyCeHarmonyNetwork = "CE_Harmony_Network.cfg";
        public static string bentleyV8iHarmonyNetwork = "V8i_Harmony_Network.cfg";
        public static string bentleyV8iHarmonyNetworkLocation = @"C:\CLIENT_RESOURCE\Configuration_Setup\Saved_Files\";
        public static string bentleyV8iHarmonyNetworkFilename = "V8i_Harmony_Network.cfg";
        public static string bentleyV8iHarmonyNetworkFullPath = bentleyV8iHarmonyNetworkLocation + bentleyV8iHarmonyNetworkFilename;

        /// <summary>
        /// The ConfigLocation files below all sit under programData\Bentley\, but each repeats that
        /// prefix instead of reading bentleyConfigRoot, so reassigning bentleyConfigRoot at run
        /// time moves none of them.
        /// </summary>
        public static string bentleyConfigRoot = programData + @"\Bentley\";
        /// <summary>
        /// bentleyConfigLocation stays unexpanded until the workset root variable is resolved; with
        /// a workset root of D:\W it would read D:\W\~Configuration\.
        /// </summary>
        public static string bentleyConfigLocation = @"%_USTN_WORKSETROOT%\~Configuration\";
        /// <summary>
        /// Each ConfigLocation names a .cfg file, and the LookupKey beside it is a
        /// Configuration\Config.cfg path that starts with an unexpanded product variable. Several
        /// products share a variable: both bridge entries use OPENBRIDGE_PRODUCT_PATH, and the
        /// OpenPlant Modeler, PID and Ord entries use PRODUCT_PATH, so the key text alone doesn't
        /// say which product it belongs to.
        /// </summary>
        public static string bentleyMicrostationCeConfigLocation = programData + @"\Bentley\Microstation CEConfig File Location.cfg";
        public static string bentleyMicrostationCeConfigLocationLookupKey = @"%_USTN_MSDIR%\Configuration\Config.cfg";
        public static string bentleyOpenBridgeDesignerCeConfigLocation = programData + @"\Bentley\OpenBridge Designer CEConfig File Location.cfg";
        public static string bentleyOpenBridgeDesignerCeConfigLocationLookupKey = @"%OPENBRIDGE_PRODUCT_PATH%\Configuration\Config.cfg";
        public static string bentleyOpenBridgeModelerCeConfigLocation = programData + @"\Bentley\Open Bridge Modeler CEConfig File Location.cfg";
        public static string bentleyOpenBridgeModelerCeConfigLocationLookupKey = @"%OPENBRIDGE_PRODUCT_PATH%\Configuration\Config.cfg";
        public static string bentleyOpenBuildingsCeConfigLocation = programData + @"\Bentley\OpenBuildings Designer CEConfig File Location.cfg";
        public static string bentleyOpenBuildingsCeConfigLocationLookupKey = @"%ARCHITECTURE_PRODUCT_PATH%\Configuration\Config.cfg";
        public static string bentleyOpenPlantModelerCeConfigLocation = programData + @"\Bentley\OpenPlant Modeler CEConfig File Location.cfg";
        public static string bentleyOpenPlantModelerCeConfigLocationLookupKey = @"%PRODUCT_PATH%\Configuration\Config.cfg";
        public static string bentleyOpenPlantPIDCeConfigLocation = programData + @"\Bentley\OpenPlant Modeler CEConfig File Location.cfg";
        public static string bentleyOpenPlantPIDCeConfigLocationLookupKey = @"%PRODUCT_PATH%\Configuration\Config.cfg";
        public static string bentleyOpenRailCeConfigLocation = programData + @"\Bentley\OpenRail Designer CEConfig File Location.cfg";
        public static string bentleyOpenRailCeConfigLocationLookupKey = @"%RAILWAYCIVILDESIGNER_PRODUCT_PATH%\Configuration\Config.cfg";
        public static string bentleyOrdCeConfigFileLocation = programData + @"\Bentley\Ord CE CoordinateManager\CEConfig File Location.cfg";
        public static string bentleyOrdCeConfigFileLocationLookupKey = @"%PRODUCT_PATH%\Configuration\Config.cfg";
        public static string bentleyOpenSiteDesignerCeConfigLocation = programData + @"\Bentley\OpenSiteDesigner CEConfig File Location.cfg";
        public static string bentleyOpenSiteDesignerCeConfigLocationLookupKey = @"%CIVIL_PRODUCT_PATH%\Configuration\Config.cfg";
        
        /// <summary>
        /// localAppInstructionsPath is per user and sits under the same root as the playlist
        /// output; like the other derived paths, it is fixed when the class initializes.
        /// </summary>
        public static string localAppInstructionsPath = localHarmonyUserDataRoot + @"Program_Instructions\";
        /// <summary>
        /// isAdmin and adminUserName start false and empty and hold whatever a caller assigns
        /// later; they are plain static fields with no locking, so every thread in the process
        /// reads the same copy.
        /// </summary>
        public static bool isAdmin = false;
        public static string adminUserName = String.Empty;
        /// <summary>
        /// quote is a single double-quote character, so quote + path + quote turns C:\a b\x.exe
        /// into "C:\a b\x.exe", which keeps a path containing spaces as one command-line argument.
        /// </summary>
        public static string quote = "\"";
        public static string machineName = String.Empty;
        /// <summary>
        /// organizationFile is a cfg path in the machine-wide root. The organization code, name and
        /// subscription fields after it start as String.Empty, so these fields alone can't show
        /// whether a value was never read or was read as empty.
        /// </summary>
        public static string organizationFile = localHarmonyAppRoot + @"Organization\code.cfg";
        public static string organizationCode = String.Empty;
        public static string organizationName = String.Empty;
        public static string subscriptionType = String.Empty;
        /// <summary>
        /// expirationDate defaults to the local time captured when the class initializes, not a
        /// fixed date. Until something assigns it, any comparison uses that moment; checked a
        /// minute later, it already lies a minute in the past.
        /// </summary>
        public static DateTime expirationDate = DateTime.Now;
        /// <summary>
        /// guestOrganizationCode and trialOrganizationInitialCode are four-character texts that
        /// share their first three characters and differ only in the last; guestOrganizationMode
        /// starts false.
        /// </summary>
        public static string guestOrganizationCode = "000L";
        public static bool guestOrganizationMode = false;
        public static string trialOrganizationInitialCode = "000T";

        // Design applications: the keys BentleyCeDesktopCfgFile is built with (each the same text
        // as the display name callers pass, e.g. bentleyMicrostationCe), and the vocabulary of the
        // instruction files. Root attributes the instruction-file readers look up by a literal
        // name carry that name; values compared with a hidden string come from the same lookup.
        public const string microstationCivilCeApplicationName = "Microstation";
        /// <summary>
        /// These names are const while the display fields they match are static, so the match holds
        /// only until a display field is reassigned at run time; openPowerCeApplicationName carries
        /// the PID display text, not a separate power product's name.
        /// </summary>
        public const string openBridgeCeApplicationName = "Open Bridge Modeler";
        public const string openBuildingsCeApplicationName = "OpenBuildings";
        public const string openPlantCeApplicationName = "OpenPlant Modeler";
        public const string openSiteCeApplicationName = "OpenSite Designer";
        public const string openPowerCeApplicationName = "OpenPlant PID";
        public const string openRailCeApplicationName = "OpenRail Designer";
        public const string bentleyCivilCeApplicationName = "Ord Coordinate Manager CE";
        /// <summary>
        /// Extension includes the leading dot, so a file name is formed as name + Extension, e.g.
        /// abc gives abc.xml.
        /// </summary>
        public const string Extension = ".xml";
        /// <summary>
        /// XML element and attribute names are case-sensitive, so these texts must match the
        /// instruction files exactly; e.g. an attribute written isLocked would not match Islocked's
        /// value, IsLocked.
        /// </summary>
        public const string InstructionsRootName = "BentleyInstructions";
        public const string Setting = "Setting";
        public const string Name = "Name";
        public const string Value = "Value";
        public const string Islocked = "IsLocked";
        public const string AdditionalSettings = "AdditionalSettings";
        /// <summary>
        /// The texts of PwCfgLoc, VersionId and others differ from their field names, and
        /// PlatformSpecifier and ConfigurationName start lower-case, so search the instruction
        /// files by each field's value, not by its C# name.
        /// </summary>
        public const string PwCfgLoc = "ProjectWiseCfgLocation";
        public const string PlatformSpecifier = "platformSpecifier";
        public const string VersionId = "mstncompprodname";
        public const string ConfigurationName = "configurationName";
        /// <summary>
        /// The application tokens from Microstation to ProjectWise are single words without spaces,
        /// unlike the display-name constants above; OpenBridgeModeler here corresponds to Open
        /// Bridge Modeler in openBridgeCeApplicationName, so the two sets can't be compared
        /// directly.
        /// </summary>
        public const string Microstation = "Microstation";
        public const string OpenBridgeModeler = "OpenBridgeModeler";
        public const string OpenBuildings = "OpenBuildings";
        public const string OpenPlantModeler = "OpenPlantModeler";
        public const string OpenPlantPID = "OpenPlantPID";
        public const string OpenRail = "OpenRail";
        public const string OpenRoads = "OpenRoads";
        public const string OpenSite = "OpenSite";
        public const string ProjectWise = "ProjectWise";
        /// <summary>
        /// TrueOrd and FalseOrd equal the texts bool.ToString() produces, so a flag written with
        /// ToString() matches them in an ordinal comparison, and bool.Parse reads them back.
        /// </summary>
        public const string TrueOrd = "True";
        public const string FalseOrd = "False";
        /// <summary>
        /// The Ustn aliases are const copies of the ustn*Name constants, so both names compile to
        /// the same literal, and changing an original changes its alias at the next build of each
        /// calling assembly.
        /// </summary>
        public const string UstnConfiguration = ustnConfigurationName;
        public const string UstnOrganization = ustnOrganizationName;
        public const string CivilOrganizationRoot = civilOrganizationRootName;
        public const string UstnWorkspacesRoot = ustnWorkspacesRootName;
        public const string UstnWorkspaceName = ustnWorkspaceName;
        public const string UstnWorkspaceRoot = ustnWorkspaceRootName;
        public const string UstnWorkspaceStandards = ustnWorkspaceStandardsName;
        public const string UstnWorkspacesList = ustnWorkspacesListName;
        public const string UstnWorksetsRoot = ustnWorksetsRootName;
        public const string UstnWorksetName = ustnWorksetName;
        public const string UstnWorksetRootOrig = ustnWorksetRootName;
        public const string UstnWorksetsStandards = ustnWorksetStandardsName;
        public const string UstnWorksetsList = ustnWorksetsListName;
        public const string UstnWorksetDgns = ustnWorksetDgnsName;
        public const string UstnWorksetOut = ustnWorksetOutName;
        public const string UstnWorksetsDgnsWsRoot = ustnWorksetsDgnWsRootName;
        public const string UstnWorksetsDgnWs = ustnWorksetDgnWsName;
        public const string UstnUserConfiguration = ustnUserConfigurationName;
        /// <summary>
        /// A method call isn't a constant expression, so these must be static rather than const.
        /// They are resolved once, after every field above, through StringLookup.Get; if a lookup
        /// throws, the whole class fails to initialize.
        /// </summary>
        public static string Windows64 = StringLookup.Get(1220811365);
        public static string PlatformId = StringLookup.Get(1220819100);
        public static string SelectInstructionsBentleyOrd = StringLookup.Get(1220819095);

        // URLs
        public static string baseUrl = "https://api.example/default/api";
        public static string lambdaAuthKey = "<LAMBDA_AUTH_KEY>";
        public static string helpUrl = "https://connect.bentley.com/communities/smartercommunities/besecure/";
        public static string userGuideUrl = "https://docs.example/User_Guide";

        /// <summary>
        /// The text is a name and a folder-like prefix joined by one forward slash, with no
        /// trailing slash, so a key appended to it needs its own leading slash, unlike the
        /// backslash-terminated file paths above.
        /// </summary>
        public static string autodeskProfileTemplateBucket = "infrastructure-harmony-resources/Autodesk_Profile_Resources";
    }
}
