using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Harmony.Common;
using Harmony.DesignApps;
using Microsoft.Win32;
using Xunit;

namespace Harmony.Tests
{
    public class InstructionFileTests
    {
        /// <summary>Gives every settable string its own value and the bools a mix of both.</summary>
        internal static void Fill(object target, params string[] except)
        {
            foreach (var p in target.GetType().GetProperties().Where(p => p.CanWrite && !except.Contains(p.Name)))
            {
                if (p.PropertyType == typeof(string)) p.SetValue(target, p.Name + " value");
                if (p.PropertyType == typeof(bool)) p.SetValue(target, p.Name.Length % 2 == 0);
            }
        }

        internal static void AssertSameFields(object expected, object actual)
        {
            foreach (var p in expected.GetType().GetProperties())
                Assert.Equal((p.Name, p.GetValue(expected)), (p.Name, p.GetValue(actual)));
        }

        private static XmlElement DecryptedRoot(string file)
        {
            var doc = new XmlDocument();
            doc.Load(file);
            new XmlEncryption(doc).Decrypt();
            return doc.DocumentElement;
        }

        [Fact]
        public void AutocadFileReadsBackUnderTheNamesTheReadersUse()
        {
            using (var temp = new TempFolder())
            {
                string file = Path.Combine(temp.Path, "AcadInstructions-25.0-Std.xml");
                var written = new AcadComposerFile(file);
                Fill(written, "Platform", "AcadFile", "UnitOfMeasure", "C3dPressureNetworkCatalogDbFile", "C3dPipeNetworkPipeCatalog", "C3dPipeNetworkStructureCatalog", "C3dPipeNetworkSharedContentPath");
                written.CreateEncryptedAcadInstructionsFile();
                var read = new AcadComposerFile(file);
                read.ReadAcadComposerFile();
                AssertSameFields(written, read);

                XmlElement root = DecryptedRoot(file);
                Assert.Equal(written.Platform, root.GetAttribute("platformSpecifier"));
                Assert.Equal(written.AcadProductName, root.GetAttribute("product"));
                Assert.Equal(written.AcadProfileName, root.GetAttribute("name"));
                Assert.Equal(written.AcadProductVersion, root.GetAttribute("AcadProductVersion"));
            }
        }

        [Fact]
        public void Civil3dFileKeepsItsUnitAndEveryCatalog()
        {
            using (var temp = new TempFolder())
            {
                string file = Path.Combine(temp.Path, "AcadInstructions-25.0-Civil.xml");
                var written = new AcadComposerFile(file);
                Fill(written, "Platform", "AcadFile");
                written.AcadProductName = "AutoCAD";
                written.AcadProductVersion = "25.0";
                written.UnitOfMeasure = "Imperial";
                written.CreateEncryptedAcadInstructionsFile();
                var read = new AcadComposerFile(file);
                read.ReadAcadComposerFile();
                AssertSameFields(written, read);
            }
        }

        [Fact]
        public void CeFileReadsBackWithThePrefixedInstructionName()
        {
            using (var temp = new TempFolder())
            {
                string file = Path.Combine(temp.Path, "OrdInstructions-Ce.xml");
                var written = new BentleyCeInstructions(file);
                Fill(written, "Platform", "OrdFile", "ProductName", "HarmonyStandardId", "UstnWorksetsRootNoPwValueOverride", "ProjectWiseStatus");
                written.CreateEncryptedOrdComposerFile();
                var read = new BentleyCeInstructions(file);
                read.ReadOrdComposerFile();
                written.HarmonyInstructionName = GlobalVariables.SelectInstructionsBentleyOrd + written.HarmonyInstructionName;
                AssertSameFields(written, read);
                Assert.Equal(GlobalVariables.PlatformId, DecryptedRoot(file).GetAttribute("mstncompprodname"));
            }
        }

        [Fact]
        public void SsFileReadsBackFieldForField()
        {
            using (var temp = new TempFolder())
            {
                string file = Path.Combine(temp.Path, "OrdInstructions-Ss.xml");
                var written = new BentleySsInstructions(file);
                Fill(written, "Platform");
                written.CreateEncryptedSsComposerFile();
                var read = new BentleySsInstructions(file);
                read.ReadSsComposerFile();
                written.HarmonyInstructionName = GlobalVariables.SelectInstructionsBentleyOrd + written.HarmonyInstructionName;
                AssertSameFields(written, read);
            }
        }
    }

    public class ApplyInstructionTests
    {
        [Fact]
        public void CeFileAppendsItsIncludeOnceAndTheUnsetterTakesItOut()
        {
            using (var temp = new TempFolder())
            {
                // The location file names the product folder; its configuration sits below it.
                string product = temp.Sub("MicroStation");
                string cfgFolder = temp.Sub("MicroStation/%_USTN_WORKSETROOT%/~Configuration");
                string cfg = Path.Combine(cfgFolder, GlobalVariables.ceConfigFileName);
                File.WriteAllText(cfg, "_USTN_CONFIGURATION = C:/Config/\n");
                Directory.CreateDirectory(Path.GetDirectoryName(GlobalVariables.bentleyMicrostationCeConfigLocation));
                File.WriteAllText(GlobalVariables.bentleyMicrostationCeConfigLocation, GlobalVariables.bentleyMicrostationCeConfigLocationLookupKey + "=" + product + "\n");

                string file = Path.Combine(temp.Path, "OrdInstructions-Std.xml");
                var ce = new BentleyCeInstructions(file) { HarmonyInstructionName = "Std", Microstation = true, UstnConfigurationValue = "C:/Config/" };
                ce.CreateEncryptedOrdComposerFile();
                new BentleyCeInstructions(file).ProcessBentleyCeInstructions();
                new BentleyCeInstructions(file).ProcessBentleyCeInstructions();

                string applied = File.ReadAllText(cfg);
                Assert.Equal(1, applied.Split(new[] { GlobalVariables.harmonyNetworkFile }, StringSplitOptions.None).Length - 1);
                Assert.Contains("CONFIGURATION : C:/Config/", File.ReadAllText(GlobalVariables.harmonyNetworkFile));

                // A CE file names no product, as XmlTools reads it; its instruction name is the configuration name.
                BentleyConfigUnsetter.UnsetBentleyConfig(new BentleyConfigInfo { Product = "", ConfigurationName = GlobalVariables.SelectInstructionsBentleyOrd + "Std" });
                Assert.Equal("_USTN_CONFIGURATION = C:/Config/\n", File.ReadAllText(cfg));
            }
        }

        [Fact]
        public void SsFileKeepsTheUsersFileAndRestoresIt()
        {
            using (var temp = new TempFolder())
            {
                Directory.CreateDirectory(GlobalVariables.bentleyV8iHarmonyNetworkLocation);
                string network = Path.Combine(GlobalVariables.bentleyV8iHarmonyNetworkLocation, GlobalVariables.bentleyV8iHarmonyNetworkFilename);
                File.WriteAllText(network, "user content\n");
                string file = Path.Combine(temp.Path, "OpenSite-Designer-cfg.xml");
                new BentleySsInstructions(file) { HarmonyInstructionName = "Ss", ProductName = "OpenRail Designer", IncludeValue = "C:/std.cfg", AdditionalContent = "MS_X = 1" }.CreateEncryptedSsComposerFile();

                new DesignAppComposer(file, false).ProcessBentleyOrdSs();
                new DesignAppComposer(file, false).ProcessBentleyOrdSs();
                string applied = File.ReadAllText(network);
                Assert.Contains("%include C:/std.cfg", applied);
                Assert.Contains("MS_X = 1", applied);

                new BentleySsDesktopCfgFile().RestoreOriginalConfigFile();
                Assert.Equal("user content\n", File.ReadAllText(network));
            }
        }

        [Fact]
        public void SsFileWithNoUsersFileIsRemovedOnRestore()
        {
            using (var temp = new TempFolder())
            {
                string network = Path.Combine(GlobalVariables.bentleyV8iHarmonyNetworkLocation, GlobalVariables.bentleyV8iHarmonyNetworkFilename);
                new BentleySsDesktopCfgFile("MS_X = 1").CreateBentleySsLocalDesktopConfigFile();
                Assert.True(File.Exists(network));

                new BentleySsDesktopCfgFile().RestoreOriginalConfigFile();
                Assert.False(File.Exists(network));
            }
        }

        private const string Release = @"Software\Autodesk\AutoCAD\R99.0";

        private static string Snapshot(RegistryKey key)
        {
            var text = new StringBuilder(key.Name + "\n");
            foreach (string name in key.GetValueNames().OrderBy(n => n)) text.Append(name + "=" + key.GetValue(name) + "\n");
            foreach (string sub in key.GetSubKeyNames().OrderBy(n => n))
                using (RegistryKey child = key.OpenSubKey(sub)) text.Append(Snapshot(child));
            return text.ToString();
        }

        [Fact]
        public void AutocadFileAppliedThenUnsetLeavesTheRegistryAsItWas()
        {
            try
            {
                using (RegistryKey release = Registry.CurrentUser.CreateSubKey(Release))
                using (RegistryKey profiles = release.CreateSubKey(@"ACAD-9999:409\Profiles"))
                using (RegistryKey general = profiles.CreateSubKey(@"<<Unnamed Profile>>\General"))
                {
                    release.SetValue("CurVer", "ACAD-9999:409");
                    profiles.SetValue("", "<<Unnamed Profile>>");
                    general.SetValue("ACAD", "C:/Support");
                }
                string before;
                using (RegistryKey release = Registry.CurrentUser.OpenSubKey(Release)) before = Snapshot(release);

                using (var temp = new TempFolder())
                {
                    string file = Path.Combine(temp.Path, "Autodesk Std.xml");
                    new AcadComposerFile(file) { AcadProfileName = "Std", AcadProductName = "AutoCAD", AcadProductVersion = "99.0", AcadSupportPathValue = "C:/Std", AcadSupportPathAppend = true }.CreateEncryptedAcadInstructionsFile();
                    new DesignAppComposer(file, false).ProcessAutodeskConfigurations();
                    new DesignAppComposer(file, false).ProcessAutodeskConfigurations();
                }
                using (RegistryKey profiles = Registry.CurrentUser.OpenSubKey(Release + @"\ACAD-9999:409\Profiles"))
                {
                    Assert.Equal("Std", profiles.GetValue(""));
                    Assert.Equal("C:/Std", profiles.OpenSubKey(@"Std\General").GetValue("ACAD"));
                }

                AutodeskProfileUnsetter.UnsetAutodeskProfile(new AutodeskProfileInfo { ProfileName = "Std", Product = "AutoCAD", Version = "99.0" });
                using (RegistryKey release = Registry.CurrentUser.OpenSubKey(Release)) Assert.Equal(before, Snapshot(release));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(Release, false);
            }
        }
    }
}
