using System;

namespace Harmony.DesignApps
{
    /// <summary>
    /// Undoes what applying a Bentley CE instruction file did for one product: a managed desktop
    /// configuration file is replaced by its original again and the appended include block is
    /// taken out.
    /// </summary>
    public class AppUnsetter
    {
        private readonly string _product;

        public AppUnsetter(string product)
        {
            _product = product;
        }

        /// <summary>
        /// Returns whether the product was unset, with a message saying why not.
        /// </summary>
        public (string message, bool unset) UnsetApp()
        {
            try
            {
                var cfg = new BentleyCeDesktopCfgFile(_product);
                if (!cfg.AppInstalled)
                {
                    return (_product + " is not installed.", false);
                }
                cfg.RestoreOriginalConfigFile();
                cfg.RemoveHarmonyIncludeBlock();
                return (_product + " unset.", true);
            }
            catch (Exception ex)
            {
                return (ex.Message, false);
            }
        }
    }
}
