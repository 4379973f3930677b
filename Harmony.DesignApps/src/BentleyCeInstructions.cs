/*
 * Holds one instruction set for a group of desktop design applications and moves it between three
 * places: its own properties, an encrypted XML instruction file, and the configuration-file
 * objects that write the applications' settings. CreateEncryptedOrdComposerFile turns the
 * properties into the file, and ReadOrdComposerFile turns the file back into the properties. Both
 * use the same element names, the same TrueOrd/FalseOrd text, and the same ProjectWise attribute
 * to tell paired settings apart. ProcessBentleyCeInstructions reads the file first. It then passes
 * the values either to one desktop configuration object for each selected and installed
 * application, or, when ProjectWiseStatus is set, to one shared configuration object. The
 * properties are the only state the methods share, so the file replaces what a caller set before
 * processing, except for the few values the file never holds.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Harmony.Common;

namespace Harmony.DesignApps
{
    /// <summary>
    /// Each instance is bound to the one instruction file path given at construction, and every
    /// read and write goes to that path. Beyond that path, an instance holds only plain property
    /// values. Two instances on the same path therefore see each other's work only through the
    /// file, and only after one has written it and the other has read it.
    /// </summary>
    public class BentleyCeInstructions
    {
        #region BentleyCeInstructionsVariables

        /// <summary>
        /// Never written to or read from the instruction file. It reaches the desktop configuration
        /// objects only through GetConfigFileSettings, and only when it is non-empty.
        /// </summary>
        string _harmonyStandardId;
        /// <summary>
        /// Path of the instruction file, fixed by the constructor. The create method deletes and
        /// rewrites this path, and the read method loads from it. A read before any create
        /// therefore needs a file already there, because XmlDocument.Load throws when the file is
        /// missing.
        /// </summary>
        string _ordFile;
        string _ordFileValue;
        /// <summary>
        /// Set to GlobalVariables.Windows64 by the constructor and written as a root attribute by
        /// the create method. The read method does not load it back, so after a read it still holds
        /// whatever the instance had.
        /// </summary>
        string _platform;
        string _productName;
        /// <summary>
        /// The eight application flags are written as root attributes and read back by
        /// SetDgnAppSettings. In ProcessBentleyCeInstructions they decide which applications get a
        /// desktop configuration file, or which flags are set on the shared configuration object.
        /// </summary>
        bool _microstation;
        bool _openBridgeModeler;
        bool _openBuildings;
        bool _openPlantModeler;
        bool _openPlantPID;
        bool _openRail;
        bool _openRoads;
        bool _openSite;
        /// <summary>
        /// Stored as the ConfigurationName root attribute. On write, the
        /// SelectInstructionsBentleyOrd prefix is added if it is missing, so after a read this
        /// field holds the prefixed form.
        /// </summary>
        string _harmonyInstructionName;
        /// <summary>
        /// Each setting is a value plus, for most settings, a lock flag. A null or empty value is
        /// left out of the file entirely, lock included. After a read, the properties of a setting
        /// that is absent from the file keep whatever they held before.
        /// </summary>
        string _ustnConfigurationValue;
        bool _ustnConfigurationLock;
        string _ustnOrganizationValue;
        bool _ustnOrganizationLock;
        string _civilOrganizationRootValue;
        bool _civilOrganizationRootLock;
        string _ustnWorkspacesRootValue;
        bool _ustnWorkspacesRootLock;
        string _ustnWorkspaceNameValue;
        bool _ustnWorkspaceNameLock;
        string _ustnWorkspaceRootValue;
        bool _ustnWorkspaceRootLock;
        string _ustnWorkspaceStandardsValue;
        bool _ustnWorkspaceStandardsLock;
        string _ustnWorkspacesListValue;
        bool _ustnWorkspacesListLock;
        /// <summary>
        /// The user configuration value has no lock partner. It is the one setting the create
        /// method writes without an Islocked child.
        /// </summary>
        string _ustnUserConfigurationValue;
        /// <summary>
        /// Pw and NoPw fields come in pairs. Both halves of a pair are written under the same
        /// setting name and told apart by the ProjectWise attribute on the name element. The pairs
        /// cover the worksets root, the workset name, the original workset root and the workset
        /// standards.
        /// </summary>
        string _ustnWorksetsRootPwValue;
        bool _ustnWorksetsRootPwLock;
        string _ustnWorksetsRootNoPwValue;
        /// <summary>
        /// Not written to or read from the instruction file; only the caller sets it.
        /// GetConfigFileSettings passes it to each desktop configuration object, and
        /// GetPwConfigFileSettings does not pass it on.
        /// </summary>
        string _ustnWorksetsRootNoPwValueOverride;
        bool _ustnWorksetsRootNoPwLock;
        string _ustnWorksetNamePwValue;
        bool _ustnWorksetNamePwLock;
        string _ustnWorksetNameNoPwValue;
        bool _ustnWorksetNameNoPwLock;
        /// <summary>
        /// Holds the Pw half of the original workset root, even though its name has no Pw suffix.
        /// Its NoPw partner is _ustnWorksetRootNoPwValue.
        /// </summary>
        string _ustnWorksetRootValue;
        bool _ustnWorksetRootLock;
        string _ustnWorksetRootNoPwValue;
        bool _ustnWorksetRootNoPwLock;
        /// <summary>
        /// Holds the Pw half of the workset standards, again without a Pw suffix. It is written
        /// under the UstnWorksetsStandards name, as is _ustnWorksetStandardsNoPwValue.
        /// </summary>
        string _ustnWorksetStandardsValue;
        bool _ustnWorksetStandardsLock;
        string _ustnWorksetStandardsNoPwValue;
        bool _ustnWorksetStandardsNoPwLock;
        string _ustnWorksetsListValue;
        bool _ustnWorksetsListLock;
        string _ustnWorksetDgnsValue;
        bool _ustnWorksetDgnsLock;
        string _ustnWorksetOutValue;
        bool _ustnWorksetOutLock;
        string _ustnWorksetsDgnWsRootValue;
        bool _ustnWorksetsDgnWsRootLock;
        string _ustnWorksetDgnWsValue;
        bool _ustnWorksetDgnWsLock;

        /// <summary>
        /// Written as its own element, outside the list of settings. It is copied to both kinds of
        /// configuration object, so it reaches the output whichever path
        /// ProcessBentleyCeInstructions takes.
        /// </summary>
        string _additionalContent;
        /// <summary>
        /// Full path of the shared configuration file. It is stored in the instruction file, and
        /// ProcessBentleyCeInstructions splits it into folder and file name only when
        /// ProjectWiseStatus is true.
        /// </summary>
        string _projectWiseCfgLocation;
        /// <summary>
        /// Chooses between writing one desktop file for each application and writing the single
        /// shared file. It is not stored in the instruction file, so ReadOrdComposerFile leaves it
        /// alone and its default of false selects the desktop path.
        /// </summary>
        bool _projectWiseStatus;

        #endregion

        #region BentleyCeInstructionsConstructor

        /// <summary>
        /// Only records the path and the default platform. It does not touch the disk, so the file
        /// need not exist until ReadOrdComposerFile or ProcessBentleyCeInstructions runs.
        /// </summary>
        public BentleyCeInstructions(string filename)
        {
            // The path is not checked here. A null or empty path fails only later, when one of the
            // file methods tries to save or load it.
            _ordFile = filename;
            // The platform is set through the property, so a caller can still replace it before
            // the create method runs. Only the create method uses the value.
            Platform = GlobalVariables.Windows64;
        }

        #endregion

        #region BentleyCeInstructionsProperties

        /// <summary>
        /// The properties pass values straight through to the fields with no checks, so null and
        /// empty strings are accepted. The create method later treats both as a reason to leave the
        /// setting out.
        /// </summary>
        public string HarmonyStandardId { get => _harmonyStandardId; set => _harmonyStandardId = value; }
        /// <summary>
        /// OrdFile reads and writes _ordFileValue, not the _ordFile path the file methods use.
        /// Setting it does not change which file is read or written.
        /// </summary>
        public string OrdFile { get => _ordFileValue; set => _ordFileValue = value; }
        public string Platform { get => _platform; set => _platform = value; }
        public string ProductName { get => _productName; set => _productName = value; }
        /// <summary>
        /// The flag properties are plain booleans. False is both their default and the value read
        /// back for any attribute text that is not exactly TrueOrd.
        /// </summary>
        public bool Microstation { get => _microstation; set => _microstation = value; }
        public bool OpenBridgeModeler { get => _openBridgeModeler; set => _openBridgeModeler = value; }
        public bool OpenBuildings { get => _openBuildings; set => _openBuildings = value; }
        public bool OpenPlantModeler { get => _openPlantModeler; set => _openPlantModeler = value; }
        public bool OpenPlantPID { get => _openPlantPID; set => _openPlantPID = value; }
        public bool OpenRail { get => _openRail; set => _openRail = value; }
        public bool OpenRoads { get => _openRoads; set => _openRoads = value; }
        public bool OpenSite { get => _openSite; set => _openSite = value; }
        public string HarmonyInstructionName { get => _harmonyInstructionName; set => _harmonyInstructionName = value; }
        public string UstnConfigurationValue { get => _ustnConfigurationValue; set => _ustnConfigurationValue = value; }
        public bool UstnConfigurationLock { get => _ustnConfigurationLock; set => _ustnConfigurationLock = value; }
        public string UstnOrganizationValue { get => _ustnOrganizationValue; set => _ustnOrganizationValue = value; }
        public bool UstnOrganizationLock { get => _ustnOrganizationLock; set => _ustnOrganizationLock = value; }
        public string CivilOrganizationRootValue { get => _civilOrganizationRootValue; set => _civilOrganizationRootValue = value; }
        public bool CivilOrganizationRootLock { get => _civilOrganizationRootLock; set => _civilOrganizationRootLock = value; }
        public string UstnWorkspacesRootValue { get => _ustnWorkspacesRootValue; set => _ustnWorkspacesRootValue = value; }
        public bool UstnWorkspacesRootLock { get => _ustnWorkspacesRootLock; set => _ustnWorkspacesRootLock = value; }
        public string UstnWorkspaceNameValue { get => _ustnWorkspaceNameValue; set => _ustnWorkspaceNameValue = value; }
        public bool UstnWorkspaceNameLock { get => _ustnWorkspaceNameLock; set => _ustnWorkspaceNameLock = value; }
        public string UstnWorkspaceRootValue { get => _ustnWorkspaceRootValue; set => _ustnWorkspaceRootValue = value; }
        public bool UstnWorkspaceRootLock { get => _ustnWorkspaceRootLock; set => _ustnWorkspaceRootLock = value; }
        public string UstnWorkspaceStandardsValue { get => _ustnWorkspaceStandardsValue; set => _ustnWorkspaceStandardsValue = value; }
        public bool UstnWorkspaceStandardsLock { get => _ustnWorkspaceStandardsLock; set => _ustnWorkspaceStandardsLock = value; }
        public string UstnWorkspacesListValue { get => _ustnWorkspacesListValue; set => _ustnWorkspacesListValue = value; }
        public bool UstnWorkspacesListLock { get => _ustnWorkspacesListLock; set => _ustnWorkspacesListLock = value; }
        public string UstnUserConfigurationValue { get => _ustnUserConfigurationValue; set => _ustnUserConfigurationValue = value; }
        /// <summary>
        /// The Pw properties are filled from settings whose name element carries ProjectWise set to
        /// TrueOrd, some other text, or no ProjectWise attribute at all.
        /// </summary>
        public string UstnWorksetsRootPwValue { get => _ustnWorksetsRootPwValue; set => _ustnWorksetsRootPwValue = value; }
        public bool UstnWorksetsRootPwLock { get => _ustnWorksetsRootPwLock; set => _ustnWorksetsRootPwLock = value; }
        /// <summary>
        /// The NoPw properties are filled only from settings whose name element is explicitly
        /// marked with ProjectWise set to FalseOrd.
        /// </summary>
        public string UstnWorksetsRootNoPwValue { get => _ustnWorksetsRootNoPwValue; set => _ustnWorksetsRootNoPwValue = value; }
        public string UstnWorksetsRootNoPwValueOverride { get => _ustnWorksetsRootNoPwValueOverride; set => _ustnWorksetsRootNoPwValueOverride = value; }
        public bool UstnWorksetsRootNoPwLock { get => _ustnWorksetsRootNoPwLock; set => _ustnWorksetsRootNoPwLock = value; }
        public string UstnWorksetNamePwValue { get => _ustnWorksetNamePwValue; set => _ustnWorksetNamePwValue = value; }
        public bool UstnWorksetNamePwLock { get => _ustnWorksetNamePwLock; set => _ustnWorksetNamePwLock = value; }
        public string UstnWorksetNameNoPwValue { get => _ustnWorksetNameNoPwValue; set => _ustnWorksetNameNoPwValue = value; }
        public bool UstnWorksetNameNoPwLock { get => _ustnWorksetNameNoPwLock; set => _ustnWorksetNameNoPwLock = value; }
        public string UstnWorksetRootValue { get => _ustnWorksetRootValue; set => _ustnWorksetRootValue = value; }
        public bool UstnWorksetRootLock { get => _ustnWorksetRootLock; set => _ustnWorksetRootLock = value; }
        public string UstnWorksetRootNoPwValue { get => _ustnWorksetRootNoPwValue; set => _ustnWorksetRootNoPwValue = value; }
        public bool UstnWorksetRootNoPwLock { get => _ustnWorksetRootNoPwLock; set => _ustnWorksetRootNoPwLock = value; }
        public string UstnWorksetStandardsValue { get => _ustnWorksetStandardsValue; set => _ustnWorksetStandardsValue = value; }
        public bool UstnWorksetStandardsLock { get => _ustnWorksetStandardsLock; set => _ustnWorksetStandardsLock = value; }
        public string UstnWorksetStandardsNoPwValue { get => _ustnWorksetStandardsNoPwValue; set => _ustnWorksetStandardsNoPwValue = value; }
        public bool UstnWorksetStandardsNoPwLock { get => _ustnWorksetStandardsNoPwLock; set => _ustnWorksetStandardsNoPwLock = value; }
        public string UstnWorksetsListValue { get => _ustnWorksetsListValue; set => _ustnWorksetsListValue = value; }
        public bool UstnWorksetsListLock { get => _ustnWorksetsListLock; set => _ustnWorksetsListLock = value; }
        public string UstnWorksetDgnsValue { get => _ustnWorksetDgnsValue; set => _ustnWorksetDgnsValue = value; }
        public bool UstnWorksetDgnsLock { get => _ustnWorksetDgnsLock; set => _ustnWorksetDgnsLock = value; }
        public string UstnWorksetOutValue { get => _ustnWorksetOutValue; set => _ustnWorksetOutValue = value; }
        public bool UstnWorksetOutLock { get => _ustnWorksetOutLock; set => _ustnWorksetOutLock = value; }
        public string UstnWorksetsDgnWsRootValue { get => _ustnWorksetsDgnWsRootValue; set => _ustnWorksetsDgnWsRootValue = value; }
        public bool UstnWorksetsDgnWsRootLock { get => _ustnWorksetsDgnWsRootLock; set => _ustnWorksetsDgnWsRootLock = value; }
        public string UstnWorksetDgnWsValue { get => _ustnWorksetDgnWsValue; set => _ustnWorksetDgnWsValue = value; }
        public bool UstnWorksetDgnWsLock { get => _ustnWorksetDgnWsLock; set => _ustnWorksetDgnWsLock = value; }

        /// <summary>
        /// AdditionalContent and ProjectWiseCfgLocation are read from their own elements after the
        /// settings loop. When the file lacks those elements, both keep their earlier values.
        /// </summary>
        public string AdditionalContent { get => _additionalContent; set => _additionalContent = value; }
        public string ProjectWiseCfgLocation { get => _projectWiseCfgLocation; set => _projectWiseCfgLocation = value; }
        public bool ProjectWiseStatus { get => _projectWiseStatus; set => _projectWiseStatus = value; }

        #endregion

        #region BentleyCeInstructionsFileMethods

        /// <summary>
        /// Rebuilds the instruction file from the current property values. The old file is deleted
        /// first, so nothing from a previous run survives and the file holds exactly what the
        /// properties hold now.
        /// </summary>
        public void CreateEncryptedOrdComposerFile()
        {
            // File.Exists returns false for a path that does not exist. On a first run nothing is
            // deleted, and the method goes on to build the file from nothing.
            if (File.Exists(_ordFile))
            {
                File.Delete(_ordFile);
            }
            // CreateDirectory creates every missing folder in the chain and does nothing when the
            // folder already exists, so repeated runs do not fail at this step.
            Directory.CreateDirectory(GlobalVariables.localAppInstructionsPath);
            XmlDocument ordFileCreate = new XmlDocument();
            // The root is looked up by this same name right after the reload below. The name used
            // here and the name in that lookup must match, or rootElement comes back null and the
            // attribute writes fail.
            XmlNode root = ordFileCreate.CreateElement(GlobalVariables.InstructionsRootName);
            ordFileCreate.AppendChild(root);
            // The empty root is saved and then loaded back into a second document. Every node
            // below is created from ordFile, not ordFileCreate, because nodes can only be appended
            // to the document that created them.
            ordFileCreate.Save(_ordFile);
            // If saving or loading throws here, the file on disk is left holding only the empty
            // root written just above, and no settings.
            XmlDocument ordFile = new XmlDocument();
            ordFile.Load(_ordFile);
            // SelectSingleNode with a bare name matches the document element when its name is
            // InstructionsRootName. That element is the root of the reloaded copy, and all
            // settings are appended to it.
            XmlNode rootElement = ordFile.SelectSingleNode(GlobalVariables.InstructionsRootName);
            // The as-cast gives an XmlElement view of the same root, which is needed for
            // SetAttribute. rootElement and rootXNode refer to one node, so attributes and
            // children end up together.
            XmlElement rootXNode = rootElement as XmlElement;
            // Attribute order on the root follows the order of these calls. The reader looks
            // attributes up by name, so the order does not matter when the file is read.
            rootXNode.SetAttribute(GlobalVariables.PlatformSpecifier, Platform);
            // The root attributes carry the platform, the platform id, the instruction name and
            // one true/false flag for each application. Only the setting elements below are
            // conditional.
            rootXNode.SetAttribute(GlobalVariables.VersionId, GlobalVariables.PlatformId);
            // Check to make sure the instructions file name doesn't already have 'SELECTINSTRUCTIONS_', if not add it on
            if (!HarmonyInstructionName.StartsWith(GlobalVariables.SelectInstructionsBentleyOrd))
            {
                // The prefix is added only when it is missing, so it never doubles. With a name of
                // "X" the attribute becomes the prefix followed by "X"; a name that already starts
                // with the prefix is stored as it is.
                rootXNode.SetAttribute(GlobalVariables.ConfigurationName, GlobalVariables.SelectInstructionsBentleyOrd + HarmonyInstructionName);
            }
            else
            {
                rootXNode.SetAttribute(GlobalVariables.ConfigurationName, HarmonyInstructionName);
            }
            // Every application flag is always written as TrueOrd or FalseOrd. SetDgnAppSettings
            // reads anything other than TrueOrd back as false.
            if (Microstation)
            {
                // The eight flags all follow this same if/else. A new application needs an
                // attribute written here and a matching read in SetDgnAppSettings, or it always
                // reads back as false.
                rootXNode.SetAttribute(GlobalVariables.Microstation, GlobalVariables.TrueOrd);
            }
            else
            {
                rootXNode.SetAttribute(GlobalVariables.Microstation, GlobalVariables.FalseOrd);
            }
            if (OpenBridgeModeler)
            {
                rootXNode.SetAttribute(GlobalVariables.OpenBridgeModeler, GlobalVariables.TrueOrd);
            }
            else
            {
                rootXNode.SetAttribute(GlobalVariables.OpenBridgeModeler, GlobalVariables.FalseOrd);
            }
            if (OpenBuildings)
            {
                rootXNode.SetAttribute(GlobalVariables.OpenBuildings, GlobalVariables.TrueOrd);
            }
            else
            {
                rootXNode.SetAttribute(GlobalVariables.OpenBuildings, GlobalVariables.FalseOrd);
            }
            if (OpenPlantModeler)
            {
                rootXNode.SetAttribute(GlobalVariables.OpenPlantModeler, GlobalVariables.TrueOrd);
            }
            else
            {
                rootXNode.SetAttribute(GlobalVariables.OpenPlantModeler, GlobalVariables.FalseOrd);
            }
            if (OpenPlantPID)
            {
                rootXNode.SetAttribute(GlobalVariables.OpenPlantPID, GlobalVariables.TrueOrd);
            }
            else
            {
                rootXNode.SetAttribute(GlobalVariables.OpenPlantPID, GlobalVariables.FalseOrd);
            }
            if (OpenRail)
            {
                rootXNode.SetAttribute(GlobalVariables.OpenRail, GlobalVariables.TrueOrd);
            }
            else
            {
                rootXNode.SetAttribute(GlobalVariables.OpenRail, GlobalVariables.FalseOrd);
            }
            if (OpenRoads)
            {
                rootXNode.SetAttribute(GlobalVariables.OpenRoads, GlobalVariables.TrueOrd);
            }
            else
            {
                rootXNode.SetAttribute(GlobalVariables.OpenRoads, GlobalVariables.FalseOrd);
            }
            if (OpenSite)
            {
                rootXNode.SetAttribute(GlobalVariables.OpenSite, GlobalVariables.TrueOrd);
            }
            else
            {
                rootXNode.SetAttribute(GlobalVariables.OpenSite, GlobalVariables.FalseOrd);
            }
            //USTN_CONFIGURATION
            if (!string.IsNullOrEmpty(UstnConfigurationValue))
            {
                // Each setting element holds Name, Value and Islocked children in that order. The
                // reader finds each child by its element name, not by its position.
                XmlNode setting = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement nameElement = ordFile.CreateElement(GlobalVariables.Name);
                // The Name text is the key that ReadOrdComposerFile switches on. It must be one of
                // the GlobalVariables constants listed in that switch, or the setting is skipped
                // when the file is read.
                nameElement.InnerText = GlobalVariables.UstnConfiguration;
                setting.AppendChild(nameElement);
                XmlElement valueElement = ordFile.CreateElement(GlobalVariables.Value);
                // Setting InnerText stores the value as text. Characters such as '<' and '&' are
                // escaped on save and come back unchanged through InnerText on read.
                valueElement.InnerText = UstnConfigurationValue;
                setting.AppendChild(valueElement);
                // Every setting except the user configuration gets an Islocked child.
                // ReadOrdComposerFile reads that child without a null check, so any setting that
                // carries a lock must keep it.
                XmlElement lockElement = ordFile.CreateElement(GlobalVariables.Islocked);
                // Example: with UstnConfigurationValue set and UstnConfigurationLock true, the
                // result is a Setting with Name UstnConfiguration, Value the text, and Islocked
                // TrueOrd. The reader sets the lock back to true only for that exact text.
                if (UstnConfigurationLock)
                {
                    lockElement.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    lockElement.InnerText = GlobalVariables.FalseOrd;
                }
                setting.AppendChild(lockElement);
                // Settings are appended in this fixed order, so each file lists them the same way.
                // The reader does not depend on that order, except that a later duplicate
                // overrides an earlier one.
                rootElement.AppendChild(setting);
            }
            //USTN_ORGANIZATION
            if (!string.IsNullOrEmpty(UstnOrganizationValue))
            {
                XmlNode setting = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement nameElement = ordFile.CreateElement(GlobalVariables.Name);
                nameElement.InnerText = GlobalVariables.UstnOrganization;
                setting.AppendChild(nameElement);
                XmlElement valueElement = ordFile.CreateElement(GlobalVariables.Value);
                valueElement.InnerText = UstnOrganizationValue;
                setting.AppendChild(valueElement);
                XmlElement lockElement = ordFile.CreateElement(GlobalVariables.Islocked);
                // The lock text written here is TrueOrd or FalseOrd and never empty. Files this
                // method writes therefore always give the reader's comparison a definite value.
                if (UstnOrganizationLock)
                {
                    lockElement.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    lockElement.InnerText = GlobalVariables.FalseOrd;
                }
                setting.AppendChild(lockElement);
                rootElement.AppendChild(setting);
            }
            //CIVIL_ORGANIZATION_ROOT
            if (!string.IsNullOrEmpty(CivilOrganizationRootValue))
            {
                // Like every other setting, an empty value drops the lock along with it. A lock
                // flag set without a value is not saved, so on the next read that property keeps
                // whatever the instance already held.
                XmlNode setting = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement nameElement = ordFile.CreateElement(GlobalVariables.Name);
                nameElement.InnerText = GlobalVariables.CivilOrganizationRoot;
                setting.AppendChild(nameElement);
                XmlElement valueElement = ordFile.CreateElement(GlobalVariables.Value);
                valueElement.InnerText = CivilOrganizationRootValue;
                setting.AppendChild(valueElement);
                XmlElement lockElement = ordFile.CreateElement(GlobalVariables.Islocked);
                if (CivilOrganizationRootLock)
                {
                    lockElement.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    lockElement.InnerText = GlobalVariables.FalseOrd;
                }
                setting.AppendChild(lockElement);
                rootElement.AppendChild(setting);
            }
            //USTN_WORKSPACESROOT
            if (!string.IsNullOrEmpty(UstnWorkspacesRootValue))
            {
                XmlNode setting = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement nameElement = ordFile.CreateElement(GlobalVariables.Name);
                nameElement.InnerText = GlobalVariables.UstnWorkspacesRoot;
                setting.AppendChild(nameElement);
                XmlElement valueElement = ordFile.CreateElement(GlobalVariables.Value);
                valueElement.InnerText = UstnWorkspacesRootValue;
                setting.AppendChild(valueElement);
                XmlElement lockElement = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnWorkspacesRootLock)
                {
                    lockElement.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    lockElement.InnerText = GlobalVariables.FalseOrd;
                }
                setting.AppendChild(lockElement);
                rootElement.AppendChild(setting);
            }
            //USTN_WORKSPACENAME
            if (!string.IsNullOrEmpty(UstnWorkspaceNameValue))
            {
                // The workspace name, root and standards settings are independent entries. Nothing
                // here checks that one agrees with another, or that a path exists on disk.
                XmlNode setting = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement nameElement = ordFile.CreateElement(GlobalVariables.Name);
                nameElement.InnerText = GlobalVariables.UstnWorkspaceName;
                setting.AppendChild(nameElement);
                XmlElement valueElement = ordFile.CreateElement(GlobalVariables.Value);
                valueElement.InnerText = UstnWorkspaceNameValue;
                setting.AppendChild(valueElement);
                XmlElement lockElement = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnWorkspaceNameLock)
                {
                    lockElement.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    lockElement.InnerText = GlobalVariables.FalseOrd;
                }
                setting.AppendChild(lockElement);
                rootElement.AppendChild(setting);
            }
            //USTN_WORKSPACEROOT
            if (!string.IsNullOrEmpty(UstnWorkspaceRootValue))
            {
                XmlNode setting = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement nameElement = ordFile.CreateElement(GlobalVariables.Name);
                nameElement.InnerText = GlobalVariables.UstnWorkspaceRoot;
                setting.AppendChild(nameElement);
                XmlElement valueElement = ordFile.CreateElement(GlobalVariables.Value);
                valueElement.InnerText = UstnWorkspaceRootValue;
                setting.AppendChild(valueElement);
                XmlElement lockElement = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnWorkspaceRootLock)
                {
                    lockElement.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    lockElement.InnerText = GlobalVariables.FalseOrd;
                }
                setting.AppendChild(lockElement);
                rootElement.AppendChild(setting);
            }
            //USTN_WORKSPACESTANDARDS
            if (!string.IsNullOrEmpty(UstnWorkspaceStandardsValue))
            {
                XmlNode setting = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement nameElement = ordFile.CreateElement(GlobalVariables.Name);
                nameElement.InnerText = GlobalVariables.UstnWorkspaceStandards;
                setting.AppendChild(nameElement);
                XmlElement valueElement = ordFile.CreateElement(GlobalVariables.Value);
                valueElement.InnerText = UstnWorkspaceStandardsValue;
                setting.AppendChild(valueElement);
                XmlElement lockElement = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnWorkspaceStandardsLock)
                {
                    lockElement.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    lockElement.InnerText = GlobalVariables.FalseOrd;
                }
                setting.AppendChild(lockElement);
                rootElement.AppendChild(setting);
            }
            //USTN_WORKSPACESLIST
            if (!string.IsNullOrEmpty(UstnWorkspacesListValue))
            {
                // The list is stored as one string. Any separators inside it are kept as they are,
                // neither split nor checked.
                XmlNode setting = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement nameElement = ordFile.CreateElement(GlobalVariables.Name);
                nameElement.InnerText = GlobalVariables.UstnWorkspacesList;
                setting.AppendChild(nameElement);
                XmlElement valueElement = ordFile.CreateElement(GlobalVariables.Value);
                valueElement.InnerText = UstnWorkspacesListValue;
                setting.AppendChild(valueElement);
                XmlElement lockElement = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnWorkspacesListLock)
                {
                    lockElement.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    lockElement.InnerText = GlobalVariables.FalseOrd;
                }
                setting.AppendChild(lockElement);
                rootElement.AppendChild(setting);
            }
            //USTN_WORKSETSROOT_PW
            if (!string.IsNullOrEmpty(UstnWorksetsRootPwValue))
            {
                // First of the paired settings. A Pw value and a NoPw value can both be present,
                // and each becomes its own Setting, with the Pw entry written first.
                XmlNode setting = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement nameElement = ordFile.CreateElement(GlobalVariables.Name);
                // The Pw and NoPw forms of a setting share the same name text. Only the ProjectWise
                // attribute on the name element, TrueOrd or FalseOrd, tells them apart when the
                // file is read, so the attribute must stay on both forms.
                nameElement.InnerText = GlobalVariables.UstnWorksetsRoot;
                setting.AppendChild(nameElement);
                // The attribute is set after the name element has been appended. The same node
                // object is changed, so the attribute still ends up in the saved file.
                nameElement.SetAttribute(GlobalVariables.ProjectWise, GlobalVariables.TrueOrd);
                XmlElement valueElement = ordFile.CreateElement(GlobalVariables.Value);
                valueElement.InnerText = UstnWorksetsRootPwValue;
                setting.AppendChild(valueElement);
                XmlElement lockElement = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnWorksetsRootPwLock)
                {
                    lockElement.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    lockElement.InnerText = GlobalVariables.FalseOrd;
                }
                setting.AppendChild(lockElement);
                rootElement.AppendChild(setting);
            }
            //USTN_WORKSETSROOT_NOPW
            if (!string.IsNullOrEmpty(UstnWorksetsRootNoPwValue))
            {
                XmlNode setting = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement nameElement = ordFile.CreateElement(GlobalVariables.Name);
                nameElement.InnerText = GlobalVariables.UstnWorksetsRoot;
                setting.AppendChild(nameElement);
                // Example: with both worksets root values non-empty, the file holds two settings
                // with the same name, one marked TrueOrd and one FalseOrd. On read, each goes back
                // into its own property.
                nameElement.SetAttribute(GlobalVariables.ProjectWise, GlobalVariables.FalseOrd);
                XmlElement valueElement = ordFile.CreateElement(GlobalVariables.Value);
                valueElement.InnerText = UstnWorksetsRootNoPwValue;
                setting.AppendChild(valueElement);
                XmlElement lockElement = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnWorksetsRootNoPwLock)
                {
                    lockElement.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    lockElement.InnerText = GlobalVariables.FalseOrd;
                }
                setting.AppendChild(lockElement);
                // With the NoPw value empty, only the Pw entry is written. A later read then
                // leaves the NoPw worksets root properties as they were.
                rootElement.AppendChild(setting);
            }
            //USTN_WORKSETNAME_PW
            if (!string.IsNullOrEmpty(UstnWorksetNamePwValue))
            {
                XmlNode setting = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement nameElement = ordFile.CreateElement(GlobalVariables.Name);
                // The workset name pair uses the UstnWorksetName constant for both halves. As with
                // the worksets root, only the attribute on the name element keeps them apart.
                nameElement.InnerText = GlobalVariables.UstnWorksetName;
                setting.AppendChild(nameElement);
                nameElement.SetAttribute(GlobalVariables.ProjectWise, GlobalVariables.TrueOrd);
                XmlElement valueElement = ordFile.CreateElement(GlobalVariables.Value);
                valueElement.InnerText = UstnWorksetNamePwValue;
                setting.AppendChild(valueElement);
                XmlElement lockElement = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnWorksetNamePwLock)
                {
                    lockElement.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    lockElement.InnerText = GlobalVariables.FalseOrd;
                }
                setting.AppendChild(lockElement);
                rootElement.AppendChild(setting);
            }
            //USTN_WORKSETNAME_NOPW
            if (!string.IsNullOrEmpty(UstnWorksetNameNoPwValue))
            {
                XmlNode setting = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement nameElement = ordFile.CreateElement(GlobalVariables.Name);
                // The NoPw workset name carries its own lock, so the two halves of the pair can be
                // locked differently.
                nameElement.InnerText = GlobalVariables.UstnWorksetName;
                setting.AppendChild(nameElement);
                nameElement.SetAttribute(GlobalVariables.ProjectWise, GlobalVariables.FalseOrd);
                XmlElement valueElement = ordFile.CreateElement(GlobalVariables.Value);
                valueElement.InnerText = UstnWorksetNameNoPwValue;
                setting.AppendChild(valueElement);
                XmlElement lockElement = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnWorksetNameNoPwLock)
                {
                    lockElement.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    lockElement.InnerText = GlobalVariables.FalseOrd;
                }
                setting.AppendChild(lockElement);
                rootElement.AppendChild(setting);
            }
            //USTN_WORKSETROOT_ORIG - always PW
            if (!string.IsNullOrEmpty(UstnWorksetRootValue))
            {
                // Pw form of the original workset root. The name is the same as the NoPw block
                // below; the ProjectWise attribute is TrueOrd here.
                XmlNode setting = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement nameElement = ordFile.CreateElement(GlobalVariables.Name);
                nameElement.InnerText = GlobalVariables.UstnWorksetRootOrig;
                setting.AppendChild(nameElement);
                nameElement.SetAttribute(GlobalVariables.ProjectWise, GlobalVariables.TrueOrd);
                XmlElement valueElement = ordFile.CreateElement(GlobalVariables.Value);
                valueElement.InnerText = UstnWorksetRootValue;
                setting.AppendChild(valueElement);
                XmlElement lockElement = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnWorksetRootLock)
                {
                    lockElement.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    lockElement.InnerText = GlobalVariables.FalseOrd;
                }
                setting.AppendChild(lockElement);
                rootElement.AppendChild(setting);
            }
            //USTN_WORKSETROOT_ORIG - always NO PW
            if (!string.IsNullOrEmpty(UstnWorksetRootNoPwValue))
            {
                XmlNode setting = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement nameElement = ordFile.CreateElement(GlobalVariables.Name);
                nameElement.InnerText = GlobalVariables.UstnWorksetRootOrig;
                setting.AppendChild(nameElement);
                nameElement.SetAttribute(GlobalVariables.ProjectWise, GlobalVariables.FalseOrd);
                XmlElement valueElement = ordFile.CreateElement(GlobalVariables.Value);
                valueElement.InnerText = UstnWorksetRootNoPwValue;
                setting.AppendChild(valueElement);
                XmlElement lockElement = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnWorksetRootNoPwLock)
                {
                    lockElement.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    lockElement.InnerText = GlobalVariables.FalseOrd;
                }
                setting.AppendChild(lockElement);
                rootElement.AppendChild(setting);
            }
            //USTN_WORKSETSTANDARDS_PW
            if (!string.IsNullOrEmpty(UstnWorksetStandardsValue))
            {
                XmlNode setting = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement nameElement = ordFile.CreateElement(GlobalVariables.Name);
                // Both halves of the workset standards use the UstnWorksetsStandards constant, and
                // the reader's switch case uses the same constant. Renaming one without the other
                // would leave these settings unread.
                nameElement.InnerText = GlobalVariables.UstnWorksetsStandards;
                setting.AppendChild(nameElement);
                nameElement.SetAttribute(GlobalVariables.ProjectWise, GlobalVariables.TrueOrd);
                XmlElement valueElement = ordFile.CreateElement(GlobalVariables.Value);
                valueElement.InnerText = UstnWorksetStandardsValue;
                setting.AppendChild(valueElement);
                XmlElement lockElement = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnWorksetStandardsLock)
                {
                    lockElement.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    lockElement.InnerText = GlobalVariables.FalseOrd;
                }
                setting.AppendChild(lockElement);
                rootElement.AppendChild(setting);
            }
            //USTN_WORKSETSTANDARDS_NOPW
            if (!string.IsNullOrEmpty(UstnWorksetStandardsNoPwValue))
            {
                XmlNode setting = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement nameElement = ordFile.CreateElement(GlobalVariables.Name);
                nameElement.InnerText = GlobalVariables.UstnWorksetsStandards;
                setting.AppendChild(nameElement);
                nameElement.SetAttribute(GlobalVariables.ProjectWise, GlobalVariables.FalseOrd);
                XmlElement valueElement = ordFile.CreateElement(GlobalVariables.Value);
                valueElement.InnerText = UstnWorksetStandardsNoPwValue;
                setting.AppendChild(valueElement);
                XmlElement lockElement = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnWorksetStandardsNoPwLock)
                {
                    lockElement.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    lockElement.InnerText = GlobalVariables.FalseOrd;
                }
                setting.AppendChild(lockElement);
                rootElement.AppendChild(setting);
            }
            //USTN_WORKSETSLIST
            if (!string.IsNullOrEmpty(UstnWorksetsListValue))
            {
                // This setting has no ProjectWise attribute, because the worksets list has a
                // single form. The remaining settings, apart from the user configuration, are
                // single-form as well.
                XmlNode setting = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement nameElement = ordFile.CreateElement(GlobalVariables.Name);
                nameElement.InnerText = GlobalVariables.UstnWorksetsList;
                setting.AppendChild(nameElement);
                XmlElement valueElement = ordFile.CreateElement(GlobalVariables.Value);
                valueElement.InnerText = UstnWorksetsListValue;
                setting.AppendChild(valueElement);
                XmlElement lockElement = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnWorksetsListLock)
                {
                    lockElement.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    lockElement.InnerText = GlobalVariables.FalseOrd;
                }
                setting.AppendChild(lockElement);
                rootElement.AppendChild(setting);
            }
            //USTN_WORKSETDGNs
            if (!string.IsNullOrEmpty(UstnWorksetDgnsValue))
            {
                // The DGN-related workset settings below use the same name, value and lock layout
                // as the workspace settings, with no Pw/NoPw split.
                XmlNode setting = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement nameElement = ordFile.CreateElement(GlobalVariables.Name);
                nameElement.InnerText = GlobalVariables.UstnWorksetDgns;
                setting.AppendChild(nameElement);
                XmlElement valueElement = ordFile.CreateElement(GlobalVariables.Value);
                valueElement.InnerText = UstnWorksetDgnsValue;
                setting.AppendChild(valueElement);
                XmlElement lockElement = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnWorksetDgnsLock)
                {
                    lockElement.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    lockElement.InnerText = GlobalVariables.FalseOrd;
                }
                setting.AppendChild(lockElement);
                rootElement.AppendChild(setting);
            }
            //USTN_WORKSETOUT
            if (!string.IsNullOrEmpty(UstnWorksetOutValue))
            {
                XmlNode setting = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement nameElement = ordFile.CreateElement(GlobalVariables.Name);
                nameElement.InnerText = GlobalVariables.UstnWorksetOut;
                setting.AppendChild(nameElement);
                XmlElement valueElement = ordFile.CreateElement(GlobalVariables.Value);
                valueElement.InnerText = UstnWorksetOutValue;
                setting.AppendChild(valueElement);
                XmlElement lockElement = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnWorksetOutLock)
                {
                    lockElement.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    lockElement.InnerText = GlobalVariables.FalseOrd;
                }
                setting.AppendChild(lockElement);
                rootElement.AppendChild(setting);
            }
            //USTN_WORKSETSDGNWSROOT
            if (!string.IsNullOrEmpty(UstnWorksetsDgnWsRootValue))
            {
                XmlNode setting = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement nameElement = ordFile.CreateElement(GlobalVariables.Name);
                // The name constant here is UstnWorksetsDgnsWsRoot, while the property is
                // UstnWorksetsDgnWsRootValue. The reader's case uses the same constant, so the two
                // still match.
                nameElement.InnerText = GlobalVariables.UstnWorksetsDgnsWsRoot;
                setting.AppendChild(nameElement);
                XmlElement valueElement = ordFile.CreateElement(GlobalVariables.Value);
                valueElement.InnerText = UstnWorksetsDgnWsRootValue;
                setting.AppendChild(valueElement);
                XmlElement lockElement = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnWorksetsDgnWsRootLock)
                {
                    lockElement.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    lockElement.InnerText = GlobalVariables.FalseOrd;
                }
                setting.AppendChild(lockElement);
                rootElement.AppendChild(setting);
            }
            //USTN_WORKSETSDGNWS
            if (!string.IsNullOrEmpty(UstnWorksetDgnWsValue))
            {
                XmlNode setting = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement nameElement = ordFile.CreateElement(GlobalVariables.Name);
                // The name constant UstnWorksetsDgnWs pairs with the property
                // UstnWorksetDgnWsValue. The reader matches on this same constant.
                nameElement.InnerText = GlobalVariables.UstnWorksetsDgnWs;
                setting.AppendChild(nameElement);
                XmlElement valueElement = ordFile.CreateElement(GlobalVariables.Value);
                valueElement.InnerText = UstnWorksetDgnWsValue;
                setting.AppendChild(valueElement);
                XmlElement lockElement = ordFile.CreateElement(GlobalVariables.Islocked);
                if (UstnWorksetDgnWsLock)
                {
                    lockElement.InnerText = GlobalVariables.TrueOrd;
                }
                else
                {
                    lockElement.InnerText = GlobalVariables.FalseOrd;
                }
                setting.AppendChild(lockElement);
                rootElement.AppendChild(setting);
            }
            // The user configuration has no Islocked element, and the reader does not look for
            // one.
            if (!string.IsNullOrEmpty(UstnUserConfigurationValue))
            {
                XmlNode setting = ordFile.CreateElement(GlobalVariables.Setting);
                XmlElement nameElement = ordFile.CreateElement(GlobalVariables.Name);
                nameElement.InnerText = GlobalVariables.UstnUserConfiguration;
                setting.AppendChild(nameElement);
                XmlElement valueElement = ordFile.CreateElement(GlobalVariables.Value);
                valueElement.InnerText = UstnUserConfigurationValue;
                setting.AppendChild(valueElement);
                rootElement.AppendChild(setting);
            }
            // Additional content and the configuration file location are stored as their own
            // elements, not as settings, so the switch in ReadOrdComposerFile never sees them.
            if (!string.IsNullOrEmpty(AdditionalContent))
            {
                // AdditionalContent is stored whole as one text value inside a single Value child,
                // with no parsing or splitting.
                XmlNode additionalSettings = ordFile.CreateElement(GlobalVariables.AdditionalSettings);
                XmlElement additionalValues = ordFile.CreateElement(GlobalVariables.Value);
                additionalValues.InnerText = AdditionalContent;
                additionalSettings.AppendChild(additionalValues);
                rootElement.AppendChild(additionalSettings);
            }
            if (!string.IsNullOrEmpty(ProjectWiseCfgLocation))
            {
                // The full path is stored as it is. Splitting it into folder and file name happens
                // only in ProcessBentleyCeInstructions.
                XmlNode projectWiseCfgLoc = ordFile.CreateElement(GlobalVariables.PwCfgLoc);
                XmlElement projectWiseValues = ordFile.CreateElement(GlobalVariables.Value);
                projectWiseValues.InnerText = ProjectWiseCfgLocation;
                projectWiseCfgLoc.AppendChild(projectWiseValues);
                rootElement.AppendChild(projectWiseCfgLoc);
            }
            // Encryption is applied to the in-memory document before the one final save. The file
            // is written only once after the empty root, so the saved result is always the
            // encrypted form.
            XmlEncryption encryption = new XmlEncryption(ordFile);
            encryption.Encrypt();
            // Save writes to the same path that held the interim empty-root file and replaces it.
            ordFile.Save(_ordFile);
        }

        #endregion

        #region BentleyCeInstructionsOtherMethods

        /// <summary>
        /// Sets each application flag from its root attribute. A missing attribute gives an empty
        /// string from GetAttribute, which counts as false.
        /// </summary>
        void SetDgnAppSettings(XmlElement rootXNode)
        {
            // MICROSTATION
            if (rootXNode.GetAttribute(GlobalVariables.Microstation) == GlobalVariables.TrueOrd)
            {
                // The comparison is case-sensitive string equality. Text that differs from TrueOrd
                // only in letter case therefore reads as false.
                Microstation = true;
            }
            else
            {
                Microstation = false;
            }
            //OPENBRIDGEMODELER
            if (rootXNode.GetAttribute(GlobalVariables.OpenBridgeModeler) == GlobalVariables.TrueOrd)
            {
                OpenBridgeModeler = true;
            }
            else
            {
                OpenBridgeModeler = false;
            }
            //OPENBUILDINGS
            if (rootXNode.GetAttribute(GlobalVariables.OpenBuildings) == GlobalVariables.TrueOrd)
            {
                OpenBuildings = true;
            }
            else
            {
                OpenBuildings = false;
            }
            //OPENPLANTMODELER
            if (rootXNode.GetAttribute(GlobalVariables.OpenPlantModeler) == GlobalVariables.TrueOrd)
            {
                OpenPlantModeler = true;
            }
            else
            {
                OpenPlantModeler = false;
            }
            //OPENPLANTPID
            if (rootXNode.GetAttribute(GlobalVariables.OpenPlantPID) == GlobalVariables.TrueOrd)
            {
                OpenPlantPID = true;
            }
            else
            {
                OpenPlantPID = false;
            }
            //OPENRAIL
            if (rootXNode.GetAttribute(GlobalVariables.OpenRail) == GlobalVariables.TrueOrd)
            {
                OpenRail = true;
            }
            else
            {
                OpenRail = false;
            }
            //OPENROADS
            if (rootXNode.GetAttribute(GlobalVariables.OpenRoads) == GlobalVariables.TrueOrd)
            {
                OpenRoads = true;
            }
            else
            {
                OpenRoads = false;
            }
            //OPENSITE
            if (rootXNode.GetAttribute(GlobalVariables.OpenSite) == GlobalVariables.TrueOrd)
            {
                OpenSite = true;

            }
            else
            {
                OpenSite = false;
            }
        }

        void UnsetApp(string product)
        {
            AppUnsetter unsetter = new AppUnsetter(product);

            var (message, unset) = unsetter.UnsetApp();

            if (!unset)
            {
                SolutionTools.Log(message);
            }
        }

        #endregion

        #region BentleyCeInstructionsReadingData

        /// <summary>
        /// Loads the instruction file from the constructor path and decrypts it in memory.
        /// Decryption must happen before any node lookup. The file on disk is not changed.
        /// </summary>
        public void ReadOrdComposerFile()
        {
            // load XML
            string setting;

            // Each read uses a new XmlDocument, so nothing from an earlier read's document carries
            // over. Only the properties keep values from before.
            XmlDocument doc = new XmlDocument();
            // Load throws when the file is missing or is not well-formed XML. The method then
            // stops before any property has been changed.
            doc.Load(_ordFile);
            XmlEncryption encryption = new XmlEncryption(doc);
            encryption.Decrypt();
            XmlNode rootElement = doc.SelectSingleNode(GlobalVariables.InstructionsRootName);
            //GET CE ROOT INFO
            XmlElement rootXNode = doc.DocumentElement;
            // The instruction name is read back with the prefix that
            // CreateEncryptedOrdComposerFile may have added. Writing the file again does not
            // double the prefix, because of the StartsWith check.
            HarmonyInstructionName = rootXNode.GetAttribute(GlobalVariables.ConfigurationName);
            // SetDgnAppSettings overwrites all eight flags. Unlike settings that are missing from
            // the file, application flags set by the caller before this read are always replaced.
            SetDgnAppSettings(rootXNode);
            // Settings are matched on the text of their Name child. Names not listed in the switch
            // are ignored. If a name occurs more than once, the last one in the document wins.
            foreach (XmlNode settingNode in doc.GetElementsByTagName(GlobalVariables.Setting))
            {
                // GetElementsByTagName finds Setting elements at any depth, in document order.
                // Every Setting must have a Name child: without one, the indexer gives null,
                // reading InnerText throws, and the read stops with the earlier settings already
                // applied.
                setting = settingNode[GlobalVariables.Name].InnerText;
                switch (setting)
                {
                    case GlobalVariables.UstnConfiguration:
                        // The Value and Islocked children are read with no null check. The create
                        // method writes both for this setting, so files it produced read cleanly.
                        UstnConfigurationValue = settingNode[GlobalVariables.Value].InnerText;
                        // Any Islocked text other than TrueOrd, including an empty one, reads as
                        // unlocked.
                        if (settingNode[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                        {
                            UstnConfigurationLock = true;
                        }
                        else
                        {
                            UstnConfigurationLock = false;
                        }
                        break;
                    case GlobalVariables.UstnOrganization:
                        UstnOrganizationValue = settingNode[GlobalVariables.Value].InnerText;
                        if (settingNode[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                        {
                            UstnOrganizationLock = true;
                        }
                        else
                        {
                            UstnOrganizationLock = false;
                        }
                        break;
                    case GlobalVariables.CivilOrganizationRoot:
                        CivilOrganizationRootValue = settingNode[GlobalVariables.Value].InnerText;
                        if (settingNode[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                        {
                            CivilOrganizationRootLock = true;
                        }
                        else
                        {
                            CivilOrganizationRootLock = false;
                        }
                        break;
                    case GlobalVariables.UstnWorkspacesRoot:
                        UstnWorkspacesRootValue = settingNode[GlobalVariables.Value].InnerText;
                        if (settingNode[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                        {
                            UstnWorkspacesRootLock = true;
                        }
                        else
                        {
                            UstnWorkspacesRootLock = false;
                        }
                        break;
                    case GlobalVariables.UstnWorkspaceName:
                        UstnWorkspaceNameValue = settingNode[GlobalVariables.Value].InnerText;
                        if (settingNode[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                        {
                            UstnWorkspaceNameLock = true;
                        }
                        else
                        {
                            UstnWorkspaceNameLock = false;
                        }
                        break;
                    case GlobalVariables.UstnWorkspaceRoot:
                        UstnWorkspaceRootValue = settingNode[GlobalVariables.Value].InnerText;
                        if (settingNode[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                        {
                            UstnWorkspaceRootLock = true;
                        }
                        else
                        {
                            UstnWorkspaceRootLock = false;
                        }
                        break;
                    case GlobalVariables.UstnWorkspaceStandards:
                        UstnWorkspaceStandardsValue = settingNode[GlobalVariables.Value].InnerText;
                        if (settingNode[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                        {
                            UstnWorkspaceStandardsLock = true;
                        }
                        else
                        {
                            UstnWorkspaceStandardsLock = false;
                        }
                        break;
                    case GlobalVariables.UstnWorkspacesList:
                        UstnWorkspacesListValue = settingNode[GlobalVariables.Value].InnerText;
                        if (settingNode[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                        {
                            UstnWorkspacesListLock = true;
                        }
                        else
                        {
                            UstnWorkspacesListLock = false;
                        }
                        break;
                    // A workset root with no ProjectWise attribute is treated as the Pw form. Only an
                    // explicit FalseOrd sends the value to the NoPw properties.
                    case GlobalVariables.UstnWorksetsRoot:
                        // The Name element is fetched again as an XmlElement, because HasAttribute
                        // and GetAttribute are members of XmlElement.
                        XmlElement worksetsRootKey = settingNode[GlobalVariables.Name];
                        string worksetsRootForm = string.Empty;
                        if (worksetsRootKey != null && worksetsRootKey.HasAttribute(GlobalVariables.ProjectWise))
                        {
                            worksetsRootForm = worksetsRootKey.GetAttribute(GlobalVariables.ProjectWise);
                        }
                        else
                        {
                            worksetsRootForm = GlobalVariables.TrueOrd;
                        }
                        // An attribute holding any text other than FalseOrd, such as an empty
                        // string, also counts as the Pw form.
                        if (worksetsRootForm == GlobalVariables.FalseOrd)
                        {
                            // Each half of a pair sets its own lock, so after a read the Pw and
                            // NoPw locks can differ.
                            UstnWorksetsRootNoPwValue = settingNode[GlobalVariables.Value].InnerText;
                            if (settingNode[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                            {
                                UstnWorksetsRootNoPwLock = true;
                            }
                            else
                            {
                                UstnWorksetsRootNoPwLock = false;
                            }
                            // This break leaves the switch for this node only; the loop goes on
                            // with the next setting.
                            break;
                        }
                        // Reached when the attribute is TrueOrd, when it is absent, and when it
                        // holds any other text.
                        UstnWorksetsRootPwValue = settingNode[GlobalVariables.Value].InnerText;
                        if (settingNode[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                        {
                            UstnWorksetsRootPwLock = true;
                        }
                        else
                        {
                            UstnWorksetsRootPwLock = false;
                        }
                        break;
                    // Same Pw/NoPw split as the workset root: a missing attribute means Pw.
                    case GlobalVariables.UstnWorksetName:
                        XmlElement worksetNameKey = settingNode[GlobalVariables.Name];
                        string worksetNameForm = string.Empty;
                        if (worksetNameKey != null && worksetNameKey.HasAttribute(GlobalVariables.ProjectWise))
                        {
                            worksetNameForm = worksetNameKey.GetAttribute(GlobalVariables.ProjectWise);
                        }
                        else
                        {
                            worksetNameForm = GlobalVariables.TrueOrd;
                        }
                        if (worksetNameForm == GlobalVariables.FalseOrd)
                        {
                            // Example: a workset name written with both halves set appears twice
                            // in the loop. The FalseOrd entry fills the NoPw properties and the
                            // TrueOrd entry fills the Pw ones, whichever comes first in the file.
                            UstnWorksetNameNoPwValue = settingNode[GlobalVariables.Value].InnerText;
                            if (settingNode[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                            {
                                UstnWorksetNameNoPwLock = true;
                            }
                            else
                            {
                                UstnWorksetNameNoPwLock = false;
                            }
                            break;
                        }
                        UstnWorksetNamePwValue = settingNode[GlobalVariables.Value].InnerText;
                        if (settingNode[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                        {
                            UstnWorksetNamePwLock = true;
                        }
                        else
                        {
                            UstnWorksetNamePwLock = false;
                        }
                        break;
                    // Same Pw/NoPw split for the original workset root, which is written twice
                    // under one name.
                    case GlobalVariables.UstnWorksetRootOrig:
                        // Split the same way as the other pairs. A missing attribute sends the
                        // value to UstnWorksetRootValue.
                        XmlElement worksetRootKey = settingNode[GlobalVariables.Name];
                        string worksetRootForm = string.Empty;
                        if (worksetRootKey != null && worksetRootKey.HasAttribute(GlobalVariables.ProjectWise))
                        {
                            worksetRootForm = worksetRootKey.GetAttribute(GlobalVariables.ProjectWise);
                        }
                        else
                        {
                            worksetRootForm = GlobalVariables.TrueOrd;
                        }
                        if (worksetRootForm == GlobalVariables.FalseOrd)
                        {
                            UstnWorksetRootNoPwValue = settingNode[GlobalVariables.Value].InnerText;
                            if (settingNode[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                            {
                                UstnWorksetRootNoPwLock = true;
                            }
                            else
                            {
                                UstnWorksetRootNoPwLock = false;
                            }
                            break;
                        }
                        // UstnWorksetRootValue has no Pw suffix, but it is the Pw half of this
                        // pair.
                        UstnWorksetRootValue = settingNode[GlobalVariables.Value].InnerText;
                        if (settingNode[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                        {
                            UstnWorksetRootLock = true;
                        }
                        else
                        {
                            UstnWorksetRootLock = false;
                        }
                        break;
                    // Same Pw/NoPw split for workset standards.
                    case GlobalVariables.UstnWorksetsStandards:
                        XmlElement worksetStandardsKey = settingNode[GlobalVariables.Name];
                        string worksetStandardsForm = string.Empty;
                        if (worksetStandardsKey != null && worksetStandardsKey.HasAttribute(GlobalVariables.ProjectWise))
                        {
                            worksetStandardsForm = worksetStandardsKey.GetAttribute(GlobalVariables.ProjectWise);
                        }
                        else
                        {
                            worksetStandardsForm = GlobalVariables.TrueOrd;
                        }
                        if (worksetStandardsForm == GlobalVariables.FalseOrd)
                        {
                            UstnWorksetStandardsNoPwValue = settingNode[GlobalVariables.Value].InnerText;
                            if (settingNode[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                            {
                                UstnWorksetStandardsNoPwLock = true;
                            }
                            else
                            {
                                UstnWorksetStandardsNoPwLock = false;
                            }
                            break;
                        }
                        // The Pw half lands in UstnWorksetStandardsValue, which also has no Pw
                        // suffix.
                        UstnWorksetStandardsValue = settingNode[GlobalVariables.Value].InnerText;
                        if (settingNode[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                        {
                            UstnWorksetStandardsLock = true;
                        }
                        else
                        {
                            UstnWorksetStandardsLock = false;
                        }
                        break;
                    case GlobalVariables.UstnWorksetsList:
                        // From here on the settings are single-form. Any ProjectWise attribute on
                        // their name element is ignored.
                        UstnWorksetsListValue = settingNode[GlobalVariables.Value].InnerText;
                        if (settingNode[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                        {
                            UstnWorksetsListLock = true;
                        }
                        else
                        {
                            UstnWorksetsListLock = false;
                        }
                        break;
                    case GlobalVariables.UstnWorksetDgns:
                        UstnWorksetDgnsValue = settingNode[GlobalVariables.Value].InnerText;
                        if (settingNode[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                        {
                            UstnWorksetDgnsLock = true;
                        }
                        else
                        {
                            UstnWorksetDgnsLock = false;
                        }
                        break;
                    case GlobalVariables.UstnWorksetOut:
                        UstnWorksetOutValue = settingNode[GlobalVariables.Value].InnerText;
                        if (settingNode[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                        {
                            UstnWorksetOutLock = true;
                        }
                        else
                        {
                            UstnWorksetOutLock = false;
                        }
                        break;
                    case GlobalVariables.UstnWorksetsDgnsWsRoot:
                        UstnWorksetsDgnWsRootValue = settingNode[GlobalVariables.Value].InnerText;
                        if (settingNode[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                        {
                            UstnWorksetsDgnWsRootLock = true;
                        }
                        else
                        {
                            UstnWorksetsDgnWsRootLock = false;
                        }
                        break;
                    case GlobalVariables.UstnWorksetsDgnWs:
                        UstnWorksetDgnWsValue = settingNode[GlobalVariables.Value].InnerText;
                        if (settingNode[GlobalVariables.Islocked].InnerText == GlobalVariables.TrueOrd)
                        {
                            UstnWorksetDgnWsLock = true;
                        }
                        else
                        {
                            UstnWorksetDgnWsLock = false;
                        }
                        break;
                    case GlobalVariables.UstnUserConfiguration:
                        UstnUserConfigurationValue = settingNode[GlobalVariables.Value].InnerText;
                        break;
                    // Unknown names fall through to this case and are skipped, so a file written
                    // with extra settings still reads. Those extra settings are not kept, so the
                    // next create leaves them out of the file.
                    default:
                        break;
                }
            }
            // Only the last additional-settings element is kept if several are present.
            foreach (XmlNode additionalSettings in doc.GetElementsByTagName(GlobalVariables.AdditionalSettings))
            {
                // An AdditionalSettings element without a Value child makes this line throw. When
                // the file has no such element, AdditionalContent keeps its earlier value.
                AdditionalContent = additionalSettings[GlobalVariables.Value].InnerText;
            }
            // Only the last location element is kept if several are present. When the file has
            // none, ProjectWiseCfgLocation keeps its earlier value.
            foreach (XmlNode projectWiseCfgLoc in doc.GetElementsByTagName(GlobalVariables.PwCfgLoc))
            {
                // When the file holds a location, it replaces any location the caller set before
                // the read.
                ProjectWiseCfgLocation = projectWiseCfgLoc[GlobalVariables.Value].InnerText;
            }
        }

        #endregion

        #region BentleyCeInstructionsCreateAndWriteMethods

        /// <summary>
        /// Copies every value read from the instruction file into one application's desktop
        /// configuration object.
        /// </summary>
        void GetConfigFileSettings(BentleyCeDesktopCfgFile desktopCfg)
        {
            try
            {
                // HarmonyStandardId is not stored in the instruction file; it comes only from the
                // caller. It is copied only when it is non-empty, so otherwise the object keeps
                // its own value. Any exception from this copy is discarded.
                if (!string.IsNullOrEmpty(HarmonyStandardId))
                {
                    desktopCfg.HarmonyStandardId = HarmonyStandardId;
                }
            }
            catch { }
            // All remaining assignments copy unconditionally, so null or empty values overwrite
            // whatever the object held. Only HarmonyStandardId is guarded.
            desktopCfg.HarmonyInstructionName = HarmonyInstructionName;
            desktopCfg.UstnConfigurationValue = UstnConfigurationValue;
            desktopCfg.UstnConfigurationLock = UstnConfigurationLock;
            desktopCfg.UstnOrganizationValue = UstnOrganizationValue;
            desktopCfg.UstnOrganizationLock = UstnOrganizationLock;
            desktopCfg.CivilOrganizationRootValue = CivilOrganizationRootValue;
            desktopCfg.CivilOrganizationRootLock = CivilOrganizationRootLock;
            desktopCfg.UstnWorkspacesRootValue = UstnWorkspacesRootValue;
            desktopCfg.UstnWorkspacesRootLock = UstnWorkspacesRootLock;
            desktopCfg.UstnWorkspaceNameValue = UstnWorkspaceNameValue;
            desktopCfg.UstnWorkspaceNameLock = UstnWorkspaceNameLock;
            desktopCfg.UstnWorkspaceRootValue = UstnWorkspaceRootValue;
            desktopCfg.UstnWorkspaceRootLock = UstnWorkspaceRootLock;
            desktopCfg.UstnWorkspaceStandardsValue = UstnWorkspaceStandardsValue;
            desktopCfg.UstnWorkspaceStandardsLock = UstnWorkspaceStandardsLock;
            desktopCfg.UstnWorkspacesListValue = UstnWorkspacesListValue;
            desktopCfg.UstnWorkspacesListLock = UstnWorkspacesListLock;
            desktopCfg.UstnUserConfigurationValue = UstnUserConfigurationValue;
            desktopCfg.UstnWorksetsRootPwValue = UstnWorksetsRootPwValue;
            desktopCfg.UstnWorksetsRootPwLock = UstnWorksetsRootPwLock;
            // Both halves of each Pw/NoPw pair are passed on whatever ProjectWiseStatus holds.
            // This method makes no choice between them.
            desktopCfg.UstnWorksetsRootNoPwValue = UstnWorksetsRootNoPwValue;
            // The NoPw override is also never read from the file; only the caller supplies it.
            desktopCfg.UstnWorksetsRootNoPwValueOverride = UstnWorksetsRootNoPwValueOverride;
            desktopCfg.UstnWorksetsRootNoPwLock = UstnWorksetsRootNoPwLock;
            desktopCfg.UstnWorksetNamePwValue = UstnWorksetNamePwValue;
            desktopCfg.UstnWorksetNamePwLock = UstnWorksetNamePwLock;
            desktopCfg.UstnWorksetNameNoPwValue = UstnWorksetNameNoPwValue;
            desktopCfg.UstnWorksetNameNoPwLock = UstnWorksetNameNoPwLock;
            desktopCfg.UstnWorksetRootValue = UstnWorksetRootValue;
            desktopCfg.UstnWorksetRootLock = UstnWorksetRootLock;
            desktopCfg.UstnWorksetRootNoPwValue = UstnWorksetRootNoPwValue;
            desktopCfg.UstnWorksetRootNoPwLock = UstnWorksetRootNoPwLock;
            desktopCfg.UstnWorksetStandardsValue = UstnWorksetStandardsValue;
            desktopCfg.UstnWorksetStandardsLock = UstnWorksetStandardsLock;
            desktopCfg.UstnWorksetStandardsNoPwValue = UstnWorksetStandardsNoPwValue;
            desktopCfg.UstnWorksetStandardsNoPwLock = UstnWorksetStandardsNoPwLock;
            desktopCfg.UstnWorksetsListValue = UstnWorksetsListValue;
            desktopCfg.UstnWorksetsListLock = UstnWorksetsListLock;
            desktopCfg.UstnWorksetDgnsValue = UstnWorksetDgnsValue;
            desktopCfg.UstnWorksetDgnsLock = UstnWorksetDgnsLock;
            desktopCfg.UstnWorksetOutValue = UstnWorksetOutValue;
            desktopCfg.UstnWorksetOutLock = UstnWorksetOutLock;
            desktopCfg.UstnWorksetsDgnWsRootValue = UstnWorksetsDgnWsRootValue;
            desktopCfg.UstnWorksetsDgnWsRootLock = UstnWorksetsDgnWsRootLock;
            desktopCfg.UstnWorksetDgnWsValue = UstnWorksetDgnWsValue;
            desktopCfg.UstnWorksetDgnWsLock = UstnWorksetDgnWsLock;
            // ProjectWiseCfgLocation is not copied to the desktop object. Only the shared path
            // uses it, through ConfigFileLocation and ConfigFileName.
            desktopCfg.AdditionalContent = AdditionalContent;
        }

        /// <summary>
        /// Fills the shared configuration object. It copies the same values as
        /// GetConfigFileSettings except HarmonyStandardId, the NoPw override and the NoPw original
        /// workset root.
        /// </summary>
        void GetPwConfigFileSettings(BentleyCePwCfgFile pwCfg)
        {
            // These copies are also unconditional, so null values overwrite the object's own.
            // HarmonyStandardId is not passed, so the shared object keeps its own value for it.
            pwCfg.HarmonyInstructionName = HarmonyInstructionName;
            pwCfg.UstnConfigurationValue = UstnConfigurationValue;
            pwCfg.UstnConfigurationLock = UstnConfigurationLock;
            pwCfg.UstnOrganizationValue = UstnOrganizationValue;
            pwCfg.UstnOrganizationLock = UstnOrganizationLock;
            pwCfg.CivilOrganizationRootValue = CivilOrganizationRootValue;
            pwCfg.CivilOrganizationRootLock = CivilOrganizationRootLock;
            pwCfg.UstnWorkspacesRootValue = UstnWorkspacesRootValue;
            pwCfg.UstnWorkspacesRootLock = UstnWorkspacesRootLock;
            pwCfg.UstnWorkspaceNameValue = UstnWorkspaceNameValue;
            pwCfg.UstnWorkspaceNameLock = UstnWorkspaceNameLock;
            pwCfg.UstnWorkspaceRootValue = UstnWorkspaceRootValue;
            pwCfg.UstnWorkspaceRootLock = UstnWorkspaceRootLock;
            pwCfg.UstnWorkspaceStandardsValue = UstnWorkspaceStandardsValue;
            pwCfg.UstnWorkspaceStandardsLock = UstnWorkspaceStandardsLock;
            pwCfg.UstnWorkspacesListValue = UstnWorkspacesListValue;
            pwCfg.UstnWorkspacesListLock = UstnWorkspacesListLock;
            pwCfg.UstnUserConfigurationValue = UstnUserConfigurationValue;
            pwCfg.UstnWorksetsRootPwValue = UstnWorksetsRootPwValue;
            pwCfg.UstnWorksetsRootPwLock = UstnWorksetsRootPwLock;
            pwCfg.UstnWorksetsRootNoPwValue = UstnWorksetsRootNoPwValue;
            pwCfg.UstnWorksetsRootNoPwLock = UstnWorksetsRootNoPwLock;
            pwCfg.UstnWorksetNamePwValue = UstnWorksetNamePwValue;
            pwCfg.UstnWorksetNamePwLock = UstnWorksetNamePwLock;
            pwCfg.UstnWorksetNameNoPwValue = UstnWorksetNameNoPwValue;
            pwCfg.UstnWorksetNameNoPwLock = UstnWorksetNameNoPwLock;
            pwCfg.UstnWorksetRootValue = UstnWorksetRootValue;
            pwCfg.UstnWorksetRootLock = UstnWorksetRootLock;
            pwCfg.UstnWorksetStandardsValue = UstnWorksetStandardsValue;
            pwCfg.UstnWorksetStandardsLock = UstnWorksetStandardsLock;
            pwCfg.UstnWorksetStandardsNoPwValue = UstnWorksetStandardsNoPwValue;
            pwCfg.UstnWorksetStandardsNoPwLock = UstnWorksetStandardsNoPwLock;
            pwCfg.UstnWorksetsListValue = UstnWorksetsListValue;
            pwCfg.UstnWorksetsListLock = UstnWorksetsListLock;
            pwCfg.UstnWorksetDgnsValue = UstnWorksetDgnsValue;
            pwCfg.UstnWorksetDgnsLock = UstnWorksetDgnsLock;
            pwCfg.UstnWorksetOutValue = UstnWorksetOutValue;
            pwCfg.UstnWorksetOutLock = UstnWorksetOutLock;
            pwCfg.UstnWorksetsDgnWsRootValue = UstnWorksetsDgnWsRootValue;
            pwCfg.UstnWorksetsDgnWsRootLock = UstnWorksetsDgnWsRootLock;
            pwCfg.UstnWorksetDgnWsValue = UstnWorksetDgnWsValue;
            pwCfg.UstnWorksetDgnWsLock = UstnWorksetDgnWsLock;
            pwCfg.AdditionalContent = AdditionalContent;
        }

        /// <summary>
        /// Reads the instruction file first, so the application flags and setting values always
        /// come from the file and replace anything set on the properties before. ProjectWiseStatus
        /// is not read from the file and must be set by the caller.
        /// </summary>
        public void ProcessBentleyCeInstructions()
        {
            // Any exception from the read, such as a missing file or a malformed setting, stops
            // the whole method before any configuration file is written.
            ReadOrdComposerFile();
            // The default value false selects the desktop path when the caller never sets
            // ProjectWiseStatus. The file cannot change this choice.
            if (ProjectWiseStatus == false)
            {
                // Applications are handled one after another in this fixed order. A selected
                // application that is not installed does not stop the ones after it, but an
                // exception from any write ends the rest.
                if (Microstation == true)
                {

                    // Each selected application gets its own configuration object. Its local
                    // desktop file and network file are written only if the object reports the
                    // application installed. A selected but uninstalled application is skipped
                    // without notice.
                    BentleyCeDesktopCfgFile desktopCfg = new BentleyCeDesktopCfgFile(GlobalVariables.bentleyMicrostationCe);
                    // Settings are copied only after the installed check, so nothing is filled in
                    // for an application that will not be written.
                    if (desktopCfg.AppInstalled == true)
                    {
                        // The object holds the values just read from the instruction file before
                        // either write call runs.
                        GetConfigFileSettings(desktopCfg);
                        // The local desktop file is written first, then the network file, in the
                        // same order for every application.
                        desktopCfg.WriteToBentleyOrdCeLocalDesktopConfigFile();
                        desktopCfg.CreateHarmonyNetworkOrdConfigFile();
                    }
                }
                if (OpenBridgeModeler == true)
                {
                    BentleyCeDesktopCfgFile desktopCfg = new BentleyCeDesktopCfgFile(GlobalVariables.bentleyOpenBridgeModelerCe);
                    if (desktopCfg.AppInstalled == true)
                    {
                        GetConfigFileSettings(desktopCfg);
                        desktopCfg.WriteToBentleyOrdCeLocalDesktopConfigFile();
                        desktopCfg.CreateHarmonyNetworkOrdConfigFile();
                    }
                }
                if (OpenBuildings == true)
                {
                    BentleyCeDesktopCfgFile desktopCfg = new BentleyCeDesktopCfgFile(GlobalVariables.bentleyOpenBuildingsCe);
                    if (desktopCfg.AppInstalled == true)
                    {
                        GetConfigFileSettings(desktopCfg);
                        desktopCfg.WriteToBentleyOrdCeLocalDesktopConfigFile();
                        desktopCfg.CreateHarmonyNetworkOrdConfigFile();
                    }
                }
                if (OpenPlantModeler == true)
                {
                    BentleyCeDesktopCfgFile desktopCfg = new BentleyCeDesktopCfgFile(GlobalVariables.bentleyOpenPlantModelerCe);
                    if (desktopCfg.AppInstalled == true)
                    {
                        GetConfigFileSettings(desktopCfg);
                        desktopCfg.WriteToBentleyOrdCeLocalDesktopConfigFile();
                        desktopCfg.CreateHarmonyNetworkOrdConfigFile();
                    }
                }
                if (OpenPlantPID == true)
                {
                    BentleyCeDesktopCfgFile desktopCfg = new BentleyCeDesktopCfgFile(GlobalVariables.bentleyOpenPlantPIDCe);
                    if (desktopCfg.AppInstalled == true)
                    {
                        GetConfigFileSettings(desktopCfg);
                        desktopCfg.WriteToBentleyOrdCeLocalDesktopConfigFile();
                        desktopCfg.CreateHarmonyNetworkOrdConfigFile();
                    }
                }
                if (OpenRail == true)
                {
                    BentleyCeDesktopCfgFile desktopCfg = new BentleyCeDesktopCfgFile(GlobalVariables.bentleyOpenRailCe);
                    if (desktopCfg.AppInstalled == true)
                    {
                        GetConfigFileSettings(desktopCfg);
                        desktopCfg.WriteToBentleyOrdCeLocalDesktopConfigFile();
                        desktopCfg.CreateHarmonyNetworkOrdConfigFile();
                    }
                }
                if (OpenRoads == true)
                {

                    // The OpenRoads flag maps to the bentleyOrdCe constant, not to a constant
                    // named after the flag.
                    BentleyCeDesktopCfgFile desktopCfg = new BentleyCeDesktopCfgFile(GlobalVariables.bentleyOrdCe);
                    if (desktopCfg.AppInstalled == true)
                    {
                        GetConfigFileSettings(desktopCfg);
                        desktopCfg.WriteToBentleyOrdCeLocalDesktopConfigFile();
                        desktopCfg.CreateHarmonyNetworkOrdConfigFile();
                    }
                }
                if (OpenSite == true)
                {
                    BentleyCeDesktopCfgFile desktopCfg = new BentleyCeDesktopCfgFile(GlobalVariables.bentleyOpenSiteCe);
                    if (desktopCfg.AppInstalled == true)
                    {
                        GetConfigFileSettings(desktopCfg);
                        desktopCfg.WriteToBentleyOrdCeLocalDesktopConfigFile();
                        desktopCfg.CreateHarmonyNetworkOrdConfigFile();
                    }
                }
            }
            else
            {
                // In document-management mode one shared configuration file is written for all
                // applications, whether or not they are installed locally.
                BentleyCePwCfgFile pwCfg = new BentleyCePwCfgFile();
                // The stored location is split into folder and file name. For example,
                // "C:\cfg\site.cfg" gives the location "C:\cfg" and the name "site.cfg".
                pwCfg.ConfigFileLocation = Path.GetDirectoryName(ProjectWiseCfgLocation);
                // Splitting on backslash keeps the last segment: for "C:\cfg\site.cfg" the pieces
                // are "C:", "cfg" and "site.cfg", and Last returns "site.cfg". A path with no
                // backslash comes back whole. A null location makes Split throw, so the file or
                // the caller must supply one before this branch.
                pwCfg.ConfigFileName = ProjectWiseCfgLocation.Split('\\').Last();
                // The settings are copied after the path is set. Neither step reads what the other
                // writes.
                GetPwConfigFileSettings(pwCfg);
                // Flags on the shared configuration are only ever set to true here, never cleared.
                // A newly built object therefore ends up with exactly the selected applications.
                if (Microstation == true)
                {
                    pwCfg.Microstation = true;
                }
                if (OpenBridgeModeler == true)
                {
                    pwCfg.OpenBridgeModeler = true;
                }
                if (OpenBuildings == true)
                {
                    pwCfg.OpenBuildings = true;
                }
                if (OpenPlantModeler == true)
                {
                    pwCfg.OpenPlantModeler = true;
                }
                if (OpenPlantPID == true)
                {
                    pwCfg.OpenPlantPID = true;
                }
                if (OpenRail == true)
                {
                    pwCfg.OpenRail = true;
                }
                if (OpenRoads == true)
                {
                    pwCfg.OpenRoads = true;
                }
                if (OpenSite == true)
                {
                    pwCfg.OpenSite = true;
                }
                // The single write comes after the location, the settings and all the flags are on
                // the object.
                pwCfg.CreateBentleyOrdCeLocalPwConfigFile();
            }
        }

        #endregion



    }
}
