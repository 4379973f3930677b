using System;
using System.IO;
using System.Xml;
using Harmony.Common;
using Xunit;

namespace Harmony.Tests
{
    public class PlaylistAutomationTests
    {
        // A network-folder standard and a ProjectWise standard of one organisation, both served by
        // the cloud API stand-in.
        static string CloudData(TempFolder temp)
        {
            string standards =
                "{\"OrganizationId\":\"ORG1\",\"StandardId\":\"NET1\",\"StandardTitle\":\"Roads\",\"StandardDisplayTitle\":\"Roads\"," +
                "\"StandardStatus\":\"Published\",\"StandardInfrastructure\":\"Standards Source Directory\",\"StandardApplication\":\"Civil 3d 2025\"," +
                "\"StandardSource\":" + Json(Path.Combine(temp.Path, "share")) + ",\"StandardTarget\":" + Json(temp.Sub("target")) + "}," +
                "{\"OrganizationId\":\"ORG1\",\"StandardId\":\"PW1\",\"StandardTitle\":\"Civil\",\"StandardDisplayTitle\":\"Civil\"," +
                "\"StandardStatus\":\"Published\",\"StandardInfrastructure\":" + Json(StringTable.Get(607445407)) + ",\"StandardApplication\":\"Microstation\"," +
                "\"StandardSource\":\"Design\\\\Standards\\\\Civil\",\"StandardTarget\":" + Json(temp.Sub("target")) + "}";
            return "{\"Organizations\":[{\"OrganizationId\":\"ORG1\",\"OrganizationName\":\"Acme\",\"Standards\":[" + standards + "]}]}";
        }

        static string Json(string text) => "\"" + text.Replace("\\", "\\\\") + "\"";

        // The sources, and the playlist of the standards in the form the program writes it (a null
        // id gives a Standard element without StandardId).
        static void MakeSourcesAndPlaylist(TempFolder temp, params string[] ids)
        {
            string share = Directory.CreateDirectory(Path.Combine(temp.Path, "share", "Roads")).FullName;
            File.WriteAllText(Path.Combine(share, "roads.dwt"), "template");
            File.WriteAllText(Path.Combine(share, "roads.ctb"), "plot styles");

            string datasources = temp.Sub("datasources");
            string project = Directory.CreateDirectory(Path.Combine(datasources, "Design", "Standards", "Civil")).FullName;
            File.WriteAllText(Path.Combine(datasources, "Design", "users.txt"), "cad:s3cret");
            File.WriteAllText(Path.Combine(project, "seed.dgn"), "seed");
            File.WriteAllText(Path.Combine(project, "civil.cfg"), "cfg");
            Environment.SetEnvironmentVariable(PWWrapper.DatasourcesVariable, datasources);

            GlobalVariables.localStagingPath = temp.Sub("staging") + "/";
            GlobalVariables.localComparePath = temp.Sub("compare") + "/";
            SolutionTools.CreatePlaylistPath();
            XmlDocument playlist = new XmlDocument();
            XmlElement root = playlist.CreateElement(CallerValidator.cs(607446737));
            playlist.AppendChild(root);
            foreach (string id in ids)
            {
                XmlElement row = playlist.CreateElement(CallerValidator.cs(607446721));
                if (id != null)
                {
                    row.AppendChild(playlist.CreateElement(CallerValidator.cs(607446685))).InnerText = id;
                }
                row.AppendChild(playlist.CreateElement(CallerValidator.cs(607446768))).InnerText = "ORG1";
                root.AppendChild(row);
            }
            new XmlEncryption(playlist, CallerValidator.cs(607446768)).Encrypt();
            playlist.Save(GlobalVariables.playlistOutput);
        }

        static int RunWithHandedOnCredentials()
        {
            Environment.SetEnvironmentVariable(GlobalVariables.pwSessionUserNameVariable, "cad");
            Environment.SetEnvironmentVariable(GlobalVariables.pwSessionPasswordVariable, "s3cret");
            try
            {
                return PlaylistAutomation.Program.Main();
            }
            finally
            {
                Environment.SetEnvironmentVariable(GlobalVariables.pwSessionUserNameVariable, null);
                Environment.SetEnvironmentVariable(GlobalVariables.pwSessionPasswordVariable, null);
                Environment.SetEnvironmentVariable(PWWrapper.DatasourcesVariable, null);
            }
        }

        [Fact]
        public void BringsBothStandardsInAndWritesTheApplications()
        {
            AssertBothStandardsBroughtIn("NET1", "PW1");
        }

        [Fact]
        public void AStandardWithoutItsIdLeavesTheOthersToRun()
        {
            AssertBothStandardsBroughtIn(null, "NET1", "PW1");
        }

        static void AssertBothStandardsBroughtIn(params string[] ids)
        {
            using (TempFolder temp = new TempFolder())
            using (CloudApiStandIn server = new CloudApiStandIn(temp, CloudData(temp)))
            {
                server.Server.SetSubscription("ORG1", "Public Domain", new DateTime(2099, 1, 31));
                MakeSourcesAndPlaylist(temp, ids);

                Assert.Equal(0, RunWithHandedOnCredentials());

                string target = Path.Combine(temp.Path, "target");
                Assert.True(File.Exists(Path.Combine(target, "Roads", "roads.dwt")));
                Assert.True(File.Exists(Path.Combine(target, "Civil", "seed.dgn")));
                string apps = File.ReadAllText(Path.Combine(temp.Path, "GeneratedApps.txt"));
                Assert.Contains("Civil 3d 2025", apps);
                Assert.Contains("Microstation", apps);
            }
        }

        [Fact]
        public void UnpaidOrganisationStopsAtTheLicenceCheck()
        {
            using (TempFolder temp = new TempFolder())
            using (new CloudApiStandIn(temp, CloudData(temp)))
            {
                MakeSourcesAndPlaylist(temp, "NET1", "PW1");

                Assert.Equal(1, RunWithHandedOnCredentials());

                Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(temp.Path, "target")));
                Assert.False(File.Exists(Path.Combine(temp.Path, "GeneratedApps.txt")));
                Assert.Contains("unauthorized subscription type", File.ReadAllText(GlobalVariables.harmonyLogFile));
            }
        }
    }
}
