using System;
using Harmony.Common;

namespace Harmony.DesignApps
{
    public class BentleyConfigUnsetter
    {
        #region Public Functions


        /// <summary>
        /// Does nothing for a product that is not installed. Otherwise it restores the named
        /// managed configuration file and takes out the include block that applying appended. A
        /// CE instruction file selects its products by flags and names none, so then every CE
        /// product is undone.
        /// </summary>
        public static void UnsetBentleyConfig(BentleyConfigInfo bentleyConfigInfo)
        {
            string[] products = String.IsNullOrEmpty(bentleyConfigInfo.Product) ? CeProducts : new[] { bentleyConfigInfo.Product };
            foreach (string product in products)
            {
                var bentleyConfigFile = new BentleyCeDesktopCfgFile(product);
                if (bentleyConfigFile.AppInstalled)
                {
                    bentleyConfigFile.CheckNameOfHarmonyManagedConfigFile(bentleyConfigInfo.ConfigurationName);
                    bentleyConfigFile.RemoveHarmonyIncludeBlock();
                }
            }
        }

        private static readonly string[] CeProducts =
        {
            GlobalVariables.microstationCivilCeApplicationName, GlobalVariables.openBridgeCeApplicationName,
            GlobalVariables.openBuildingsCeApplicationName, GlobalVariables.openPlantCeApplicationName,
            GlobalVariables.openSiteCeApplicationName, GlobalVariables.openPowerCeApplicationName,
            GlobalVariables.openRailCeApplicationName, GlobalVariables.bentleyCivilCeApplicationName
        };

        #endregion
    }
}
