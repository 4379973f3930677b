using System.IO;
using Harmony.Common;
using Harmony.DesignApps;
using Harmony.Desktop;
using Xunit;

namespace Harmony.Tests
{
    /// <summary>
    /// The rules under ApplicationPanel's jobs that name no WPF type: which branch a composed
    /// instruction file takes when it is loaded again, and the source a BIM 360 folder is stored as.
    /// </summary>
    public class ApplicationPanelTests
    {
        /// <summary>
        /// Each file is written with the product CreateInstructions gives it; ReadInstalledAppSettings
        /// branches on the platform and product it declares, compared with Common.Resources.
        /// </summary>
        [Fact]
        public void EachComposedInstructionFileTakesItsOwnBranchWhenLoaded()
        {
            using (var temp = new TempFolder())
            {
                string acad = Path.Combine(temp.Path, "acad.xml");
                new AcadComposerFile(acad) { AcadProfileName = "Std", AcadProductName = CallerValidator.cs(607450136), AcadProductVersion = "25.0" }.CreateEncryptedAcadInstructionsFile();
                Assert.Equal(Resources.cStringCadSoftware, XmlTools.GetDesignAppPlatform(acad));
                Assert.Contains(Resources.cStringAcadFullProductName, XmlTools.GetAutodeskProductType(acad));

                string civil = Path.Combine(temp.Path, "civil.xml");
                new AcadComposerFile(civil) { AcadProfileName = "Std", AcadProductName = CallerValidator.cs(607450122), AcadProductVersion = "25.0", UnitOfMeasure = CallerValidator.cs(607440790) }.CreateEncryptedAcadInstructionsFile();
                Assert.Equal(Resources.cStringCadSoftware, XmlTools.GetDesignAppPlatform(civil));
                Assert.Equal(Resources.cStringC3dFullProductName, XmlTools.GetAutodeskProductType(civil));
                var civilRead = new AcadComposerFile(civil);
                civilRead.ReadAcadComposerFile();
                Assert.Equal(Resources.cString11_imperial, civilRead.UnitOfMeasure);

                string ce = Path.Combine(temp.Path, "ce.xml");
                new BentleyCeInstructions(ce) { HarmonyInstructionName = "Roads", Microstation = true, UstnConfigurationValue = @"C:\Config\", UstnWorkspaceNameValue = "Roads" }.CreateEncryptedOrdComposerFile();
                Assert.Equal(Resources.cStringDesignSoftware, XmlTools.GetDesignAppPlatform(ce));
                Assert.Equal(Resources.cStringCe, XmlTools.GetBentleyProductType(ce));

                string ss = Path.Combine(temp.Path, "ss.xml");
                new BentleySsInstructions(ss) { HarmonyInstructionName = "Roads", ProductName = CallerValidator.cs(607440424) }.CreateEncryptedSsComposerFile();
                Assert.Equal(Resources.cStringDesignSoftware, XmlTools.GetDesignAppPlatform(ss));
                Assert.NotEqual(Resources.cStringCe, XmlTools.GetBentleyProductType(ss));
            }
        }

        /// <summary>
        /// OnBrowseSourceClick and OnCellEditEnding store a BIM 360 folder through
        /// AppBootstrap.ExtractSegment: what follows the workspace folder, whatever its case, under
        /// the BIM 360 type, without the user's own part of the path.
        /// </summary>
        [Fact]
        public void ABim360FolderIsStoredFromItsWorkspaceOnUnderTheBim360Type()
        {
            string workspace = CallerValidator.cs(607444545).ToLowerInvariant();

            string source = AppBootstrap.ExtractSegment(@"C:\Users\me\" + workspace + @"\Hub\Project\Standards");

            Assert.StartsWith(CallerValidator.cs(607444592), source);
            Assert.EndsWith(@"\Hub\Project\Standards", source);
            Assert.DoesNotContain(@"\me\", source);
        }
    }
}
