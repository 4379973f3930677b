using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Harmony.Common;
using Harmony.Desktop;
using Xunit;

namespace Harmony.Tests
{
    /// <summary>
    /// The catalogue and playlist jobs of the WPF program, through CatalogueSynchroniser and
    /// AppBootstrap against stubs/cloud-api. The methods reached here name no WPF type.
    /// </summary>
    public class WpfProgramTests
    {
        private static readonly string published = CallerValidator.cs(607445351);

        private static string Organisation(params string[] standards)
        {
            return "{\"Organizations\":[{\"OrganizationId\":\"ORG1\",\"OrganizationName\":\"Acme Roads\"," +
                "\"Standards\":[" + string.Join(",", standards) + "]}]}";
        }

        private static string Standard(string id, string title, string status)
        {
            return "{\"OrganizationId\":\"ORG1\",\"StandardId\":\"" + id + "\",\"StandardTitle\":\"" + title +
                "\",\"StandardDisplayTitle\":\"" + title + "\",\"StandardStatus\":\"" + status +
                "\",\"StandardSource\":\"\\\\\\\\server\\\\" + title + "\",\"StandardTarget\":\"C:\\\\Standards\"," +
                "\"StandardInfrastructure\":\"Network\",\"StandardVersion\":\"1\"}";
        }

        private static StandardInfoModel NewStandard(string title)
        {
            return new StandardInfoModel
            {
                StandardTitle = title,
                StandardDisplayTitle = title,
                StandardSource = @"\\server\" + title,
                StandardTarget = @"C:\Standards",
                StandardInfrastructure = "Network",
                StandardStatus = published,
                StandardVersion = "1"
            };
        }

        [Fact]
        public void RefreshFromCloudWritesTheCatalogueThatBothReadsReturn()
        {
            using (TempFolder folder = new TempFolder())
            using (new CloudApiStandIn(folder, Organisation(Standard("7", "Roads", published), Standard("8", "Draft", "draft"))))
            {
                GlobalVariables.organizationCode = "ORG1";
                CatalogueSynchroniser catalogue = new CatalogueSynchroniser();
                catalogue.RefreshFromCloud();

                Assert.Equal(new[] { "7", "8" }, catalogue.Resources().Select(s => s.StandardId));
                Assert.Equal("ORG1", catalogue.Resources()[0].OrganizationId);
                ResourceItem roads = Assert.Single(catalogue.LoadLocalStandards());
                Assert.Equal("Roads", roads.StandardTitle);
                Assert.DoesNotContain("Roads", File.ReadAllText(GlobalVariables.masterStandardsCatalogue));
            }
        }

        [Fact]
        public void APublishedStandardIsStoredInTheCloudAndTheCatalogueAndRemoveDeletesIt()
        {
            using (TempFolder folder = new TempFolder())
            using (new CloudApiStandIn(folder, Organisation(Standard("7", "Roads", published))))
            {
                GlobalVariables.organizationCode = "ORG1";
                CatalogueSynchroniser catalogue = new CatalogueSynchroniser();
                catalogue.RefreshFromCloud();

                StandardInfoModel bridges = NewStandard("Bridges");
                catalogue.SaveStandard(bridges);
                Assert.True(catalogue.GetSyncSucceeded());
                catalogue.SaveStandard(NewStandard("Tunnels"));

                // Every row is still read after the publishes, and the cloud has them too.
                Assert.Equal(new[] { "Roads", "Bridges", "Tunnels" }, catalogue.LoadLocalStandards().Select(s => s.StandardTitle));
                StandardInfoModel stored = catalogue.Resources().Single(s => s.StandardTitle == "Bridges");
                Assert.Equal("ORG1", stored.OrganizationId);
                Assert.Contains(new CloudApiCaller().Get(), s => s.StandardId == stored.StandardId);

                catalogue.Remove(stored);
                Assert.Equal(new[] { "Roads", "Tunnels" }, catalogue.Resources().Select(s => s.StandardTitle));
                Assert.DoesNotContain(new CloudApiCaller().Get(), s => s.StandardId == stored.StandardId);
            }
        }

        [Fact]
        public void AnIncompleteStandardIsNotPublished()
        {
            using (TempFolder folder = new TempFolder())
            using (new CloudApiStandIn(folder, Organisation()))
            {
                GlobalVariables.organizationCode = "ORG1";
                CatalogueSynchroniser catalogue = new CatalogueSynchroniser();
                catalogue.RefreshFromCloud();
                StandardInfoModel incomplete = NewStandard("Bridges");
                incomplete.StandardTarget = "";

                catalogue.SaveStandard(incomplete);

                Assert.False(catalogue.GetSyncSucceeded());
                Assert.Empty(new CloudApiCaller().Get());
                Assert.Empty(catalogue.Resources());
            }
        }

        [Fact]
        public void RegisterTrialCreatesAnOrganisationOnTheStandIn()
        {
            using (TempFolder folder = new TempFolder())
            using (CloudApiStandIn server = new CloudApiStandIn(folder, "{}"))
            {
                GlobalVariables.organizationCode = string.Empty;

                Assert.True(new CatalogueSynchroniser().RegisterTrial("Trial Org", "a@b.example", "555"));

                Assert.False(string.IsNullOrEmpty(GlobalVariables.organizationCode));
                Assert.Contains("Trial Org", File.ReadAllText(server.DataFile));
            }
        }

        [Fact]
        public void ThePlaylistAndThePausePlaylistAreWritten()
        {
            using (new TempFolder())
            {
                GlobalVariables.organizationCode = "ORG1";
                AppBootstrap.WritePlaylist(new List<StandardInfoModel> { NewStandard("Roads"), NewStandard("Bridges") });
                AppBootstrap.WritePlaylistPause();

                XmlDocument playlist = new XmlDocument();
                playlist.Load(GlobalVariables.playlistOutput);
                XmlNodeList rows = playlist.GetElementsByTagName(CallerValidator.cs(607446721));
                Assert.Equal(2, rows.Count);
                Assert.Equal("Bridges", rows[1][CallerValidator.cs(607446710)].InnerText);
                Assert.NotEqual("ORG1", rows[0][CallerValidator.cs(607446768)].InnerText);
                new XmlEncryption(playlist).Decrypt();
                Assert.Equal("ORG1", rows[0][CallerValidator.cs(607446768)].InnerText);

                XmlDocument pause = new XmlDocument();
                pause.Load(GlobalVariables.playlistPauseOutput);
                Assert.Equal(CallerValidator.cs(607444557), pause.DocumentElement.InnerText);
            }
        }
    }
}
