/*
 * Holds the settings shared by the Bentley configuration writers: where the file goes, which
 * products are selected, and, for each configuration variable, a string value paired with a bool
 * lock flag. It has no behaviour of its own. BentleyCePwCfgFile and BentleySsDesktopCfgFile set
 * and read these properties and the protected _bentleyCfgFile path when writing. Every property
 * starts as null or false.
 */
using Harmony.Common;

namespace Harmony.DesignApps
{
    public class BentleyCfgFile
    {
        #region Protected Variables

        /// <summary>
        /// Full path of the file being written or restored. BentleySsDesktopCfgFile sets it in its
        /// constructor; BentleyCePwCfgFile sets it at the start of each write.
        /// </summary>
        protected string _bentleyCfgFile;

        protected readonly string _productIdentifierName = "_USTN_ORG";
        protected readonly string _productIdentifierValue = "HMM";

        #endregion

        #region Getters and Setters

        public string HarmonyStandardId { get; set; }

        public string ConfigFileLocation { get; set; }

        public string ConfigFileName { get; set; }

        public string HarmonyInstructionName { get; set; }

        /// <summary>
        /// Product selection flags. BentleyCePwCfgFile writes one copy of the settings for each
        /// flag that is true.
        /// </summary>
        public bool Microstation { get; set; }

        public bool OpenBridgeModeler { get; set; }

        public bool OpenBuildings { get; set; }

        public bool OpenPlantModeler { get; set; }

        public bool OpenPlantPID { get; set; }

        public bool OpenRail { get; set; }

        public bool OpenRoads { get; set; }

        public bool OpenSite { get; set; }

        /// <summary>
        /// Each Value/Lock pair describes one variable. BentleyCePwCfgFile leaves out any variable
        /// whose value is null or empty, and its lock then has no effect.
        /// </summary>
        public string UstnConfigurationValue { get; set; }

        public bool UstnConfigurationLock { get; set; }

        public string UstnOrganizationValue { get; set; }

        public bool UstnOrganizationLock { get; set; }

        public string CivilOrganizationRootValue { get; set; }

        public bool CivilOrganizationRootLock { get; set; }

        public string UstnWorkspacesRootValue { get; set; }

        public bool UstnWorkspacesRootLock { get; set; }

        public string UstnWorkspaceNameValue { get; set; }

        public bool UstnWorkspaceNameLock { get; set; }

        public string UstnWorkspaceRootValue { get; set; }

        public bool UstnWorkspaceRootLock { get; set; }

        public string UstnWorkspaceStandardsValue { get; set; }

        public bool UstnWorkspaceStandardsLock { get; set; }

        public string UstnWorkspacesListValue { get; set; }

        public bool UstnWorkspacesListLock { get; set; }

        public string UstnUserConfigurationValue { get; set; }

        public string UstnWorksetsRootPwValue { get; set; }

        public bool UstnWorksetsRootPwLock { get; set; }

        /// <summary>
        /// Pw and NoPw pairs are kept apart; BentleyCePwCfgFile reads only the Pw ones.
        /// </summary>
        public string UstnWorksetsRootNoPwValue { get; set; }

        public string UstnWorksetsRootNoPwValueOverride { get; set; }

        public bool UstnWorksetsRootNoPwLock { get; set; }

        public string UstnWorksetNamePwValue { get; set; }

        public bool UstnWorksetNamePwLock { get; set; }

        public string UstnWorksetNameNoPwValue { get; set; }

        public bool UstnWorksetNameNoPwLock { get; set; }

        public string UstnWorksetRootValue { get; set; }

        public bool UstnWorksetRootLock { get; set; }

        public string UstnWorksetRootNoPwValue { get; set; }

        public bool UstnWorksetRootNoPwLock { get; set; }

        public string UstnWorksetStandardsValue { get; set; }

        public bool UstnWorksetStandardsLock { get; set; }

        public string UstnWorksetStandardsNoPwValue { get; set; }

        public bool UstnWorksetStandardsNoPwLock { get; set; }

        public string UstnWorksetsListValue { get; set; }

        public bool UstnWorksetsListLock { get; set; }

        public string UstnWorksetDgnsValue { get; set; }

        public bool UstnWorksetDgnsLock { get; set; }

        public string UstnWorksetOutValue { get; set; }

        public bool UstnWorksetOutLock { get; set; }

        public string UstnWorksetsDgnWsRootValue { get; set; }

        public bool UstnWorksetsDgnWsRootLock { get; set; }

        public string UstnWorksetDgnWsValue { get; set; }

        public bool UstnWorksetDgnWsLock { get; set; }

        /// <summary>
        /// Free text appended as is. BentleySsDesktopCfgFile writes it even when null;
        /// BentleyCePwCfgFile writes it only when non-empty.
        /// </summary>
        public string AdditionalContent { get; set; }

        #endregion
    }
}
