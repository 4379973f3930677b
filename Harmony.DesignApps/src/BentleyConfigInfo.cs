/*
 * Data holder for a platform, product, version and configuration name; BentleyConfigUnsetter reads
 * Product and ConfigurationName.
 */
namespace Harmony.DesignApps
{
    public class BentleyConfigInfo
    {
        #region Getters and Setters

        public string Platform { get; set; }

        public string Product { get; set; }

        public string Version { get; set; }

        public string ConfigurationName { get; set; }


        #endregion
    }
}
