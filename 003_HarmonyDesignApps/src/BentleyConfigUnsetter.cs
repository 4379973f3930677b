namespace Harmony.DesignApps
{
    public class BentleyConfigUnsetter
    {
        #region Public Functions


        /// <summary>
        /// Does nothing when the product is not installed. Otherwise it asks the desktop file
        /// object to check the named managed configuration file.
        /// </summary>
        public static void UnsetBentleyConfig(BentleyConfigInfo bentleyConfigInfo)
        {
            var bentleyConfigFile = new BentleyCeDesktopCfgFile(bentleyConfigInfo.Product);
            if(bentleyConfigFile.AppInstalled)
                bentleyConfigFile.CheckNameOfHarmonyManagedConfigFile(bentleyConfigInfo.ConfigurationName);
        }

        #endregion
    }
}
