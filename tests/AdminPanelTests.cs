using System;
using System.IO;
using System.Threading.Tasks;
using App.Admin;
using Harmony.Common;
using Harmony.Desktop;
using Xunit;

namespace Harmony.Tests
{
    /// <summary>
    /// The rules of AdminPanel's standard jobs that name no WPF type: the administrator check
    /// before a standard is created (AdminCheck), the release checks (ReleaseChecks) and the standard
    /// editor's model (StandardEditorModel).
    /// </summary>
    public class AdminPanelTests
    {
        [Fact]
        public async Task OnlyTheSignedInAdministratorKnownToTheDirectoryMayCreateStandards()
        {
            using (TempFolder folder = new TempFolder())
            using (new DirectoryUsers(folder, "alice\tRoads#2024\tfalse\tcustom:OrganizationId=ORG1"))
            {
                try
                {
                    AdminCheck check = new AdminCheck();
                    check.SetUserName("alice");
                    // Nobody signed in on the page.
                    GlobalVariables.isAdmin = false;
                    GlobalVariables.adminUserName = "alice";
                    Assert.False(await check.IsAdminAsync());

                    GlobalVariables.isAdmin = true;
                    Assert.True(await check.IsAdminAsync());

                    // Another name than the one signed in.
                    check.SetUserName("bob");
                    Assert.False(await check.IsAdminAsync());
                }
                finally
                {
                    GlobalVariables.isAdmin = false;
                    GlobalVariables.adminUserName = string.Empty;
                }
            }
        }

        [Fact]
        public void AStandardIsReleasedOnlyWhenStoredAndItsVersionNumberChanged()
        {
            using (TempFolder folder = new TempFolder())
            using (new CloudApiStandIn(folder, "{\"Organizations\":[{\"OrganizationId\":\"ORG1\",\"OrganizationName\":\"Acme Roads\"," +
                "\"Standards\":[" +
                "{\"OrganizationId\":\"ORG1\",\"StandardId\":\"7\",\"StandardTitle\":\"Roads\",\"StandardDisplayTitle\":\"Roads\"," +
                "\"StandardStatus\":\"draft\",\"StandardVersion\":\"1\"}]}]}"))
            {
                GlobalVariables.organizationCode = "ORG1";
                new CatalogueSynchroniser().RefreshFromCloud();

                Assert.False(ReleaseChecks.IsStored(null));
                Assert.False(ReleaseChecks.IsStored(new StandardInfoModel()));
                StandardInfoModel roads = new StandardInfoModel { StandardId = "7", StandardVersion = "1" };
                Assert.True(ReleaseChecks.IsStored(roads));
                Assert.True(ReleaseChecks.IsVersionUnchanged(roads));
                roads.StandardVersion = "2";
                Assert.False(ReleaseChecks.IsVersionUnchanged(roads));
            }
        }

        [Fact]
        public void TheEditorListsTheCurrentVersionsFilesAndItsInstructionFiles()
        {
            using (TempFolder folder = new TempFolder())
            {
                ResourceItem resource = new ResourceItem { StandardTitle = "Roads", StandardSource = @"\\server\Roads", StandardTarget = folder.Path };
                resource.InitializeLocations();
                Directory.CreateDirectory(Path.Combine(resource.StagingLocation, "Blocks"));
                File.WriteAllText(Path.Combine(resource.StagingLocation, "Autodesk Civil.xml"), "x");
                File.WriteAllText(Path.Combine(resource.StagingLocation, "Blocks", "Autodesk Sign.dwg"), "x");

                StandardEditorModel editor = new StandardEditorModel(resource);
                editor.ListFiles();
                editor.ListInstructionFiles();

                Assert.Equal(2, editor.Files.Count);
                Assert.Contains(Path.Combine("Blocks", "Autodesk Sign.dwg"), editor.Files);
                // Only top-level files are applied, so only they count as instruction files.
                Assert.Equal(new[] { "Autodesk Civil.xml" }, editor.InstructionFiles);
            }
        }
    }
}
