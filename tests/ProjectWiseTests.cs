using System;
using System.IO;
using System.Linq;
using Harmony.Common;
using Harmony.ProjectWise.Retrieve;
using Xunit;

namespace Harmony.Tests
{
    public class ProjectWiseExportTests
    {
        // A datasource "Design" with the user "cad:s3cret" and the project Standards\Civil of three
        // documents; a staging folder holding a stale file and a stale sub-folder.
        static string MakeDatasource(TempFolder temp)
        {
            string root = temp.Sub("datasources");
            string datasource = Directory.CreateDirectory(Path.Combine(root, "Design")).FullName;
            File.WriteAllLines(Path.Combine(datasource, "users.txt"), new[] { "viewer:other", "cad:s3cret" });
            string project = Directory.CreateDirectory(Path.Combine(datasource, "Standards", "Civil")).FullName;
            foreach (string name in new[] { "seed.dgn", "civil.cfg", "styles.xml" })
            {
                File.WriteAllText(Path.Combine(project, name), "content of " + name);
            }
            Environment.SetEnvironmentVariable(PWWrapper.DatasourcesVariable, root);

            string staging = temp.Sub("staging");
            File.WriteAllText(Path.Combine(staging, "removed.dgn"), "gone from the project");
            Directory.CreateDirectory(Path.Combine(staging, "old"));
            return staging;
        }

        // The calls DiskTools.ProcessProjectWiseResource makes for a standard's source.
        static PWResourceExporter Export(string standardSource, string staging, string user, string password)
        {
            GlobalVariables.pwSessionUserName = user;
            GlobalVariables.pwSessionPassword = password;
            try
            {
                var pwResourceExporter = new PWResourceExporter();
                pwResourceExporter.DatasourceName = standardSource.Split('\\').First();
                pwResourceExporter.ExportLocation = staging;
                pwResourceExporter.ResourceToExport = standardSource.Substring(standardSource.IndexOf('\\') + 1);
                pwResourceExporter.ExportPWResource();
                return pwResourceExporter;
            }
            finally
            {
                GlobalVariables.pwSessionUserName = null;
                GlobalVariables.pwSessionPassword = null;
                Environment.SetEnvironmentVariable(PWWrapper.DatasourcesVariable, null);
            }
        }

        [Fact]
        public void ExportMirrorsTheProjectIntoStaging()
        {
            using (var temp = new TempFolder())
            {
                string staging = MakeDatasource(temp);
                var exporter = Export(@"Design\Standards\Civil", staging, "cad", "s3cret");

                Assert.True(exporter.Status);
                Assert.True(exporter.FilesDeleted);
                Assert.Empty(Directory.GetDirectories(staging));
                Assert.Equal(new[] { "civil.cfg", "seed.dgn", "styles.xml" },
                    Directory.GetFiles(staging).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
                Assert.Equal("content of seed.dgn", File.ReadAllText(Path.Combine(staging, "seed.dgn")));
            }
        }

        [Fact]
        public void WrongPasswordFailsAndLeavesStagingAlone()
        {
            using (var temp = new TempFolder())
            {
                string staging = MakeDatasource(temp);
                var exporter = Export(@"Design\Standards\Civil", staging, "cad", "wrong");

                Assert.False(exporter.Status);
                Assert.False(exporter.FilesDeleted);
                Assert.Equal(new[] { "removed.dgn" }, Directory.GetFiles(staging).Select(Path.GetFileName));
                Assert.Single(Directory.GetDirectories(staging));
                Assert.Contains("aaApi_LoginDlg", File.ReadAllText(GlobalVariables.harmonyLogFile));
            }
        }

        [Fact]
        public void DocumentThatCannotBeFetchedFailsTheExport()
        {
            using (var temp = new TempFolder())
            {
                string staging = MakeDatasource(temp);
                // seed.dgn is held open, unshared, while the export runs.
                using (File.Open(Path.Combine(temp.Path, "datasources", "Design", "Standards", "Civil", "seed.dgn"), FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    Assert.False(Export(@"Design\Standards\Civil", staging, "cad", "s3cret").Status);
                }
            }
        }

        [Fact]
        public void MissingProjectFailsAndLeavesStagingAlone()
        {
            using (var temp = new TempFolder())
            {
                string staging = MakeDatasource(temp);
                var exporter = Export(@"Design\Standards\Roads", staging, "cad", "s3cret");

                Assert.False(exporter.Status);
                Assert.Equal(new[] { "removed.dgn" }, Directory.GetFiles(staging).Select(Path.GetFileName));
                Assert.Single(Directory.GetDirectories(staging));
            }
        }
    }
}
