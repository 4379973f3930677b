using System;
using System.Collections.Generic;
using System.IO;
using Harmony.Common;
using Microsoft.Win32;

namespace Harmony.DesignApps
{
    /// <summary>
    /// Applies a downloaded instruction file to this workstation. An AutoCAD or Civil 3D file
    /// becomes the named profile of the installed AutoCAD release in the user's registry, made
    /// current, with a desktop shortcut that starts it; an SS file becomes the V8i network
    /// configuration file.
    /// </summary>
    public class DesignAppComposer
    {
        /// <summary>
        /// Values kept in the profile key so that AutodeskProfileUnsetter can undo what applying
        /// did: the profile that was current before, and the shortcut put on the desktop.
        /// </summary>
        internal const string PreviousProfileValue = "HarmonyPreviousProfile";
        internal const string ShortcutValue = "HarmonyShortcut";

        private readonly string _instructionFile;

        /// <summary>
        /// Neither kind of file applies differently inside ProjectWise, so workingInProjectWise is
        /// not kept.
        /// </summary>
        public DesignAppComposer(string instructionFile, bool workingInProjectWise)
        {
            _instructionFile = instructionFile;
        }

        /// <summary>
        /// The HKCU path of the Profiles key of the AutoCAD release with this version (such as
        /// "25.0"), under the product its CurVer value names; null when it is not installed.
        /// </summary>
        internal static string ProfilesKeyPath(string version)
        {
            string releasePath = @"Software\Autodesk\AutoCAD\R" + version;
            using (RegistryKey release = Registry.CurrentUser.OpenSubKey(releasePath))
            {
                string product = release?.GetValue("CurVer") as string;
                return String.IsNullOrEmpty(product) ? null : releasePath + @"\" + product + @"\Profiles";
            }
        }

        /// <summary>
        /// Writes the instruction's settings into the General key of its profile and makes the
        /// profile current. A release that is not installed is logged and skipped.
        /// </summary>
        public void ProcessAutodeskConfigurations()
        {
            AcadComposerFile acad = new AcadComposerFile(_instructionFile);
            acad.ReadAcadComposerFile();
            string profilesPath = ProfilesKeyPath(acad.AcadProductVersion);
            if (profilesPath == null || String.IsNullOrEmpty(acad.AcadProfileName))
            {
                SolutionTools.Log("AutoCAD R" + acad.AcadProductVersion + " is not installed; profile " + acad.AcadProfileName + " not applied.");
                return;
            }
            using (RegistryKey profiles = Registry.CurrentUser.CreateSubKey(profilesPath))
            using (RegistryKey profile = profiles.CreateSubKey(acad.AcadProfileName))
            using (RegistryKey general = profile.CreateSubKey("General"))
            {
                // Recorded once, so applying again keeps the profile that was current before.
                if (profile.GetValue(PreviousProfileValue) == null)
                {
                    profile.SetValue(PreviousProfileValue, profiles.GetValue(String.Empty, String.Empty));
                }
                var settings = new Dictionary<string, string>
                {
                    { "ACAD", Appended(general, "ACAD", acad.AcadSupportPathValue, acad.AcadSupportPathAppend) },
                    { "ToolPalettePath", Appended(general, "ToolPalettePath", acad.AcadToolPalettesPathValue, acad.AcadToolPalettesPathAppend) },
                    { "TRUSTEDPATHS", acad.AcadTrustedPathValue },
                    { "MenuFile", acad.AcadMainCui },
                    { "EnterpriseMenuFile", acad.AcadEnterpriseCui },
                    { "PlotSpoolerDir", acad.AcadPlotSpoolerPathValue },
                    { "PrinterConfigDir", acad.AcadPrinterConfigurationValue },
                    { "PrinterDescDir", acad.AcadPrinterDescriptionValue },
                    { "PrinterStyleSheetDir", acad.AcadPlotStyleLocationValue },
                    { "TemplatePath", acad.AcadTemplatesLocationValue },
                    { "SheetSetTemplatePath", acad.AcadSheetSetTemplatesLocationValue },
                    { "QnewTemplate", acad.AcadQnewTemplateValue },
                    { "SheetTemplate", acad.AcadSheetTemplateValue },
                    { "LogFilePath", acad.AcadLogFileLocationValue },
                    { "TempDirectory", acad.AcadTempFileLocationValue },
                    { "XrefTempPath", acad.AcadTempXrefFileLocationValue },
                    { "SAVEFILEPATH", acad.AcadAutoSaveLocationValue },
                    { "C3dPressureNetworkCatalogDbFile", acad.C3dPressureNetworkCatalogDbFile },
                    { "C3dPipeNetworkPipeCatalog", acad.C3dPipeNetworkPipeCatalog },
                    { "C3dPipeNetworkStructureCatalog", acad.C3dPipeNetworkStructureCatalog },
                    { "C3dPipeNetworkSharedContentPath", acad.C3dPipeNetworkSharedContentPath },
                };
                foreach (KeyValuePair<string, string> setting in settings)
                {
                    if (!String.IsNullOrEmpty(setting.Value))
                    {
                        general.SetValue(setting.Key, setting.Value);
                    }
                }
                profiles.SetValue(String.Empty, acad.AcadProfileName);
                PlaceShortcut(profile, acad.AcadProductVersion);
            }
        }

        /// <summary>
        /// Writes an SS instruction's include and additional content into the V8i network
        /// configuration file.
        /// </summary>
        public void ProcessBentleyOrdSs()
        {
            BentleySsInstructions ss = new BentleySsInstructions(_instructionFile);
            ss.ReadSsComposerFile();
            string include = String.IsNullOrEmpty(ss.IncludeValue) ? String.Empty : "%include " + ss.IncludeValue + Environment.NewLine;
            new BentleySsDesktopCfgFile(include + ss.AdditionalContent).CreateBentleySsLocalDesktopConfigFile();
        }

        /// <summary>
        /// An appended path list goes after the paths the profile already holds, once.
        /// </summary>
        private static string Appended(RegistryKey general, string name, string value, bool append)
        {
            string current = general.GetValue(name) as string;
            if (append && !String.IsNullOrEmpty(current) && !String.IsNullOrEmpty(value))
            {
                return current.Contains(value) ? current : current + ";" + value;
            }
            return value;
        }

        /// <summary>
        /// Puts the shortcut that starts AutoCAD in the profile on the desktop. The shortcut comes
        /// from the S3 provider; when it is unavailable that is logged and the profile stays
        /// applied.
        /// </summary>
        private static void PlaceShortcut(RegistryKey profile, string version)
        {
            try
            {
                string shortcut = AutodeskShortcutProviderFactory.Create().GetShortcut("Profile", version);
                string desktopCopy = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), Path.GetFileName(shortcut));
                File.Copy(shortcut, desktopCopy, true);
                profile.SetValue(ShortcutValue, desktopCopy);
            }
            catch (Exception ex)
            {
                SolutionTools.Log("The AutoCAD profile shortcut is not available: " + ex.Message);
            }
        }
    }
}
