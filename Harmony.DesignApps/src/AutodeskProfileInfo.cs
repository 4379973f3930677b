namespace Harmony.DesignApps
{
    /// <summary>
    /// Describes one AutoCAD profile an instruction file applies; the unsetter uses all three.
    /// </summary>
    public class AutodeskProfileInfo
    {
        #region Getters and Setters

        public string ProfileName { get; set; }

        public string Product { get; set; }

        public string Version { get; set; }

        #endregion
    }
}
