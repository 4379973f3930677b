namespace Harmony.Common
{
    /// <summary>
    /// Named strings that the composer page reads. A value that must equal one written or compared
    /// elsewhere is taken from the same place as there.
    /// </summary>
    public static class Resources
    {
        // The marker FileDialogHelper.PickFilePath returns for a cancelled pick.
        public static string cStringInstAbsent => CallerValidator.cs(607444072);
        // Platform values of instruction files: AcadComposerFile's and BentleyCeInstructions'.
        public static string cStringCadSoftware => "Design Web";
        public static string cStringDesignSoftware => GlobalVariables.Windows64;
        public static string cStringCe => GlobalVariables.PlatformId;
        public static string cStringOrdInstMarkup => GlobalVariables.SelectInstructionsBentleyOrd;
        // Product names and units as the composer writes them.
        public static string cStringAcadFullProductName => CallerValidator.cs(607450136);
        public static string cStringC3dFullProductName => CallerValidator.cs(607450122);
        public static string cString11_imperial => CallerValidator.cs(607440790);
        public static string cStringCatalogFile => ".htm";
        public static string cStringCatalogAccessDbFile => ".sqlite";
        public static string cStringBackslash => @"\";
        public static string cmErrorUnRecognizedPlatformType => "The instruction file names no platform this program recognises.";
        public static string cmErrorLoadRestSettings => "Error loading the instruction file: ";
        public static string cmErrorCellEditingModification => "Error saving the edited standard: ";
        public static string cmErrorStandardsSelectedApplyButton => "Error applying the selected standard: ";
        public static string licensedError => "needs a Commercial subscription.";
    }
}
