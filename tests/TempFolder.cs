using System;
using System.IO;
using Harmony.Common;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Harmony.Tests
{
    /// <summary>
    /// A temporary folder for one test, with GlobalVariables' path fields pointed into it.
    /// </summary>
    public sealed class TempFolder : IDisposable
    {
        public string Path { get; }

        public TempFolder()
        {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "harmony-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
            string root = Path + "/";
            GlobalVariables.localHarmonyAppRoot = root;
            GlobalVariables.localHarmonyUserDataRoot = root + "user/";
            GlobalVariables.harmonyLogFile = root + "com.log";
            GlobalVariables.organizationFile = root + "Organization/code.cfg";
            GlobalVariables.masterStandardsCatalogue = root + "Standards_Catalogue.xml";
            GlobalVariables.localStandardsCatalogue = root + "Local_Standards_Catalogue.xml";
            GlobalVariables.playlistOutputPath = root + "user/Batch_Runs/";
            GlobalVariables.playlistOutput = GlobalVariables.playlistOutputPath + "_instructions.xml";
            GlobalVariables.playlistPauseOutput = GlobalVariables.playlistOutputPath + "Resume_Playlist/_instructions.xml";
            GlobalVariables.localAppInstructionsPath = root + "user/Program_Instructions/";
            GlobalVariables.harmonyNetworkFilePath = root + "Saved_Files/";
            GlobalVariables.harmonyNetworkFile = GlobalVariables.harmonyNetworkFilePath + "Harmony_Network.cfg";
            GlobalVariables.bentleyV8iHarmonyNetworkLocation = root + "Configuration_Setup/Saved_Files/";
            GlobalVariables.bentleyMicrostationCeConfigLocation = root + "Bentley/Microstation CEConfig File Location.cfg";
            GlobalVariables.localStagingPath = root + "Script_Staging/";
            GlobalVariables.localComparePath = root + "Org_Projects/";
        }

        public string Sub(string name)
        {
            string sub = System.IO.Path.Combine(Path, name);
            Directory.CreateDirectory(sub);
            return sub;
        }

        public void Dispose()
        {
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }
}
