using System;
using System.Linq;
using Harmony.Common;
using Harmony.Desktop;
using Xunit;

namespace Harmony.Tests
{
    /// <summary>
    /// The list and the refresh behind the playlist and cloud library pages (ResourceLoader) and
    /// their ProjectWise add (ResourceValidator), through the methods that name no WPF type.
    /// </summary>
    public class PlaylistPagesTests
    {
        private static ResourceItem Installed(string org, string id, string title, string version)
        {
            return new ResourceItem
            {
                OrganizationId = org,
                OrganizationName = org + " name",
                StandardId = id,
                StandardTitle = title,
                StandardDisplayTitle = title,
                StandardVersion = version,
                StandardStatus = "published",
                StandardInfrastructure = "Standards Source Directory",
                StandardSource = @"\\server\" + title,
                StandardTarget = @"C:\Standards"
            };
        }

        [Fact]
        public void RetrieveReturnsTheStandardsXmlToolsRecorded()
        {
            using (new TempFolder())
            {
                XmlTools.AddResourceToLocalXmlList(Installed("ORG1", "7", "Roads", "1"));
                XmlTools.AddResourceToLocalXmlList(Installed("ORG1", "8", "Bridges", "1"));
                XmlTools.AddResourceToLocalXmlList(Installed("ORG1", "7", "Roads", "2"));

                var listed = new ResourceLoader().Retrieve();

                Assert.Equal(new[] { "Bridges", "Roads" }, listed.Select(s => s.StandardTitle));
                ResourceItem roads = listed[1];
                Assert.Equal("2", roads.StandardVersion);
                Assert.Equal("ORG1 name", roads.OrganizationName);
                Assert.Equal(@"\\server\Roads", roads.StandardSource);
                Assert.EndsWith("Roads", roads.TargetLocation);
            }
        }

        [Fact]
        public void RefreshRewritesRowsFromTheCloudAndKeepsTheSignedInOrganisation()
        {
            string data = "{\"Organizations\":[{\"OrganizationId\":\"ORG2\",\"OrganizationName\":\"Other\"," +
                "\"Standards\":[{\"StandardId\":\"7\",\"StandardTitle\":\"Roads\",\"StandardDisplayTitle\":\"Roads v2\"," +
                "\"StandardVersion\":\"2\",\"StandardStatus\":\"published\",\"StandardSource\":\"\\\\\\\\server\\\\Roads\"," +
                "\"StandardTarget\":\"C:\\\\Standards\",\"StandardInfrastructure\":\"Standards Source Directory\"}]}]}";
            using (TempFolder folder = new TempFolder())
            using (new CloudApiStandIn(folder, data))
            {
                XmlTools.AddResourceToLocalXmlList(Installed("ORG2", "7", "Roads", "1"));
                XmlTools.AddResourceToLocalXmlList(Installed("ORG2", "9", "Gone", "1"));
                new CloudOrganizationItem { OrganizationCode = "ORG1", OrganizationName = "Mine", SubscriptionType = "Trial", Trial = true }
                    .SetGlobalVariables();
                DateTime expiry = new DateTime(2001, 1, 1);
                GlobalVariables.expirationDate = expiry;

                Assert.Equal(1, new ResourceLoader().RetrieveSharedDataToArray());

                var listed = new ResourceLoader().Retrieve();
                Assert.Equal(new[] { "1", "2" }, listed.Select(s => s.StandardVersion));
                Assert.Equal("Roads v2", listed[1].StandardDisplayTitle);
                Assert.Equal("Other", listed[1].OrganizationName);
                // Another organisation's answer leaves no trace in the signed-in one's licence values.
                Assert.Equal(new object[] { "ORG1", "Mine", "Trial", true, expiry },
                    new object[] { GlobalVariables.organizationCode, GlobalVariables.organizationName,
                        GlobalVariables.subscriptionType, GlobalVariables.trialMode, GlobalVariables.expirationDate });
            }
        }

        [Fact]
        public void OnlyAPickedProjectWiseProjectIsAdded()
        {
            using (new TempFolder())
            {
                ResourceValidator network = new ResourceValidator("Standards Source Directory");
                network.PopulateFromProjectWise();
                Assert.False(network.Succeeded());
                Assert.Equal("Only a ProjectWise project can be added here.", network.ErrorMessage());

                // The stand-in's dialogs answer cancelled, as a user closing them does.
                ResourceValidator projectWise = new ResourceValidator(StandardInfrastructure.PROJECTWISE);
                projectWise.IntializeResourceArray();
                Assert.False(projectWise.ShowUI());
                Assert.Equal("No ProjectWise project was picked.", projectWise.GetErrorMessage());

                Assert.Empty(new ResourceLoader().Retrieve());
            }
        }
    }
}
