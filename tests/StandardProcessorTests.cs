using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Xml;
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Models;
using Harmony.Common;
using Harmony.DesignApps;
using Harmony.Desktop;
using Microsoft.Win32;
using Xunit;

namespace Harmony.Tests
{
    public class StandardProcessorTests
    {
        static readonly string[] Staged = { "civil.cfg", "fonts.zip", "seed.dgn" };
        static readonly string[] Installed = { "civil.cfg", "fonts/civil.rsc", "seed.dgn" };

        /// <summary>Writes a standard's files: two plain ones and a zip of the fonts.</summary>
        static string WriteStandard(string folder)
        {
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "civil.cfg"), "MS_DEF = civil");
            File.WriteAllText(Path.Combine(folder, "seed.dgn"), "seed drawing");
            using (var zip = ZipFile.Open(Path.Combine(folder, "fonts.zip"), ZipArchiveMode.Create))
            using (var entry = new StreamWriter(zip.CreateEntry("fonts/civil.rsc").Open()))
            {
                entry.Write("font resource");
            }
            return folder;
        }

        /// <summary>A standard "Civil" built from its fields, as PlaylistPanel and ResourceList build one.</summary>
        static ResourceItem Standard(TempFolder temp, string infrastructure, string source)
        {
            var item = new ResourceItem
            {
                OrganizationId = "org-1",
                StandardId = Guid.NewGuid().ToString("N"),
                StandardTitle = "Civil",
                StandardDisplayTitle = "Civil Standard",
                StandardVersion = "1",
                StandardInfrastructure = infrastructure,
                StandardSource = source,
                StandardTarget = temp.Sub("Workspace")
            };
            item.InitializeLocations();
            return item;
        }

        static StandardProcessor Run(ResourceItem item)
        {
            var processor = new StandardProcessor(item);
            processor.CheckAndSetStandard();
            return processor;
        }

        static string[] Listing(string folder)
        {
            return Directory.GetFiles(folder, "*", SearchOption.AllDirectories)
                .Select(f => f.Substring(folder.Length + 1))
                .OrderBy(f => f, StringComparer.Ordinal).ToArray();
        }

        /// <summary>The standard's registry values, read and then removed.</summary>
        static (object status, object result, object timestamp) TakeRegistry(ResourceItem item)
        {
            string path = GlobalVariables.baseKey + XmlPath.ROOT + item.StandardId;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(path))
            {
                var values = (key.GetValue(GlobalVariables.STATUS), key.GetValue(GlobalVariables.OUTCOME), key.GetValue(GlobalVariables.TIME_PROCESSED));
                Registry.CurrentUser.DeleteSubKeyTree(path, false);
                return values;
            }
        }

        /// <summary>
        /// Runs the standard twice: the first run lands it in staging, compare and target and
        /// records success; the second finds it current and says so.
        /// </summary>
        static void AssertInstalledThenCurrent(ResourceItem item, string current)
        {
            var first = Run(item);
            Assert.True(first.Success, first.Message);
            Assert.Equal(Staged, Listing(item.StagingLocation));
            Assert.Equal(Installed, Listing(item.CompareLocation));
            Assert.Equal(Installed, Listing(item.TargetLocation));
            Assert.Equal("seed drawing", File.ReadAllText(Path.Combine(item.TargetLocation, "seed.dgn")));
            var registry = TakeRegistry(item);
            Assert.Equal(GlobalVariables.COMPLETE, registry.status);
            Assert.Equal(GlobalVariables.SUCCESS, registry.result);
            DateTime.ParseExact((string)registry.timestamp, "MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);

            var second = Run(item);
            Assert.True(second.Success, second.Message);
            Assert.Equal(current, second.Message);
            Assert.Equal(Installed, Listing(item.TargetLocation));
            Assert.Equal(GlobalVariables.SUCCESS, TakeRegistry(item).result);
        }

        static string IsCurrent(ResourceItem item)
        {
            return MessageStrings.LOCAL_RUNTIME_OF + item.StandardDisplayTitle + MessageStrings.IS_CURRENT;
        }

        [Fact]
        public void NetworkFolderStandardIsInstalledThenCurrent()
        {
            using (var temp = new TempFolder())
            {
                WriteStandard(Path.Combine(temp.Path, "share", "Civil"));
                var item = Standard(temp, StandardInfrastructure.NETWORK, Path.Combine(temp.Path, "share"));
                AssertInstalledThenCurrent(item, IsCurrent(item));
            }
        }

        [Fact]
        public void FileRemovedFromTheNetworkFolderIsRemovedFromTheTarget()
        {
            using (var temp = new TempFolder())
            {
                string share = WriteStandard(Path.Combine(temp.Path, "share", "Civil"));
                var item = Standard(temp, StandardInfrastructure.NETWORK, Path.Combine(temp.Path, "share"));
                Assert.True(Run(item).Success);
                File.Delete(Path.Combine(share, "seed.dgn"));

                var run = Run(item);
                Assert.True(run.Success, run.Message);
                Assert.Equal(new[] { "civil.cfg", "fonts/civil.rsc" }, Listing(item.TargetLocation));
            }
        }

        /// <summary>
        /// The BIM 360 entry of the registry's desktop namespace names the workspace folder under
        /// the user's profile, where the standard's source is.
        /// </summary>
        [Fact]
        public void Bim360StandardIsInstalledFromTheWorkspaceTheRegistryNames()
        {
            const string workspace = "{3da3a4ce-0a3b-11dc-9fb2-000c29e5f06d}";
            const string nameSpace = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Desktop\NameSpace";
            using (var temp = new TempFolder())
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(nameSpace))
            {
                key.SetValue("Skip", new[] { workspace }, RegistryValueKind.MultiString);
                Environment.SetEnvironmentVariable("USERPROFILE", temp.Path);
                try
                {
                    WriteStandard(Path.Combine(temp.Path, workspace, "Hub", "Civil"));
                    var item = Standard(temp, StandardInfrastructure.BIM360CLOUD, StandardInfrastructure.BIM360CLOUD + @"\Hub");
                    AssertInstalledThenCurrent(item, IsCurrent(item));
                }
                finally
                {
                    Environment.SetEnvironmentVariable("USERPROFILE", null);
                    Registry.CurrentUser.DeleteSubKeyTree(nameSpace, false);
                }
            }
        }

        [Fact]
        public void FailedRefreshOfTheCompareFolderIsReported()
        {
            using (var temp = new TempFolder())
            {
                var item = Standard(temp, StandardInfrastructure.NETWORK, Path.Combine(temp.Path, "share"));
                WriteStandard(item.StagingLocation);
                Directory.CreateDirectory(Path.Combine(item.StagingLocation, "cells"));
                File.WriteAllText(Path.Combine(item.StagingLocation, "cells", "road.cel"), "cell");
                Directory.CreateDirectory(item.CompareLocation);
                File.WriteAllText(Path.Combine(item.CompareLocation, "cells"), "a file where staging has a folder");
                Assert.False(item.CreateTempLocation(false, true));
            }
        }

        [Fact]
        public void MissingNetworkFolderFailsAndTheRegistrySaysSo()
        {
            using (var temp = new TempFolder())
            {
                var item = Standard(temp, StandardInfrastructure.NETWORK, Path.Combine(temp.Path, "no-share"));
                var run = Run(item);
                Assert.False(run.Success);
                Assert.Equal(MessageStrings.NETWORK_SOURCE_UNAVAILABLE, run.Message);
                var registry = TakeRegistry(item);
                Assert.Equal(GlobalVariables.COMPLETE, registry.status);
                Assert.Equal(GlobalVariables.FAIL, registry.result);
                Assert.False(Directory.Exists(item.StagingLocation));
            }
        }

        /// <summary>Starts moto_server with the public bucket the anonymous client needs and points the S3 client at it.</summary>
        static LocalServer StartS3(WebClient web)
        {
            var s3 = new LocalServer("moto_server", "-H 127.0.0.1 -p {0}");
            web.Headers["x-amz-acl"] = "public-read";
            web.UploadData(s3.Url + "/harmony-standards", "PUT", new byte[0]);
            Environment.SetEnvironmentVariable("AWS_ENDPOINT_URL_S3", s3.Url);
            return s3;
        }

        /// <summary>Puts a public object under the standard's prefix Standards/Civil/.</summary>
        static void PutS3(WebClient web, LocalServer s3, string name, byte[] content)
        {
            web.Headers["x-amz-acl"] = "public-read";
            web.UploadData(s3.Url + "/harmony-standards/Standards/Civil/" + name, "PUT", content);
        }

        /// <summary>Puts the standard's files and returns the standard "Civil" over them.</summary>
        static ResourceItem PutS3Standard(TempFolder temp, WebClient web, LocalServer s3)
        {
            string source = WriteStandard(temp.Sub("upload"));
            foreach (string name in Staged)
            {
                PutS3(web, s3, name, File.ReadAllBytes(Path.Combine(source, name)));
            }
            return Standard(temp, StandardInfrastructure.AWS, S3Source);
        }

        const string S3Source = @"us-east-1\harmony-standards\Standards\Civil";

        [Fact]
        public void S3StandardIsInstalledThenCurrent()
        {
            using (var temp = new TempFolder())
            using (var web = new WebClient())
            using (var s3 = StartS3(web))
            {
                var item = PutS3Standard(temp, web, s3);
                AssertInstalledThenCurrent(item, IsCurrent(item));
            }
            Environment.SetEnvironmentVariable("AWS_ENDPOINT_URL_S3", null);
        }

        /// <summary>A listing page holds at most a thousand keys; the standard has one more.</summary>
        [Fact]
        public void S3StandardOfMoreThanAThousandFilesIsInstalledWhole()
        {
            using (var temp = new TempFolder())
            using (var web = new WebClient())
            using (var s3 = StartS3(web))
            {
                for (int i = 0; i <= 1000; i++)
                {
                    PutS3(web, s3, "cell" + i.ToString("D4") + ".cel", new byte[] { 1 });
                }
                var item = Standard(temp, StandardInfrastructure.AWS, S3Source);
                var run = Run(item);
                Assert.True(run.Success, run.Message);
                Assert.Equal(1001, Directory.GetFiles(item.TargetLocation).Length);
            }
            Environment.SetEnvironmentVariable("AWS_ENDPOINT_URL_S3", null);
        }

        [Fact]
        public void S3FileAddedInANewSubfolderReachesTheTarget()
        {
            using (var temp = new TempFolder())
            using (var web = new WebClient())
            using (var s3 = StartS3(web))
            {
                var item = PutS3Standard(temp, web, s3);
                Assert.True(Run(item).Success);
                PutS3(web, s3, "cells/road.cel", new byte[] { 1 });

                var run = Run(item);
                Assert.True(run.Success, run.Message);
                Assert.True(File.Exists(Path.Combine(item.TargetLocation, "cells", "road.cel")));
            }
            Environment.SetEnvironmentVariable("AWS_ENDPOINT_URL_S3", null);
        }

        [Fact]
        public void AzureBlobStandardIsInstalledThenCurrent()
        {
            using (var temp = new TempFolder())
            using (var azurite = new LocalServer("azurite-blob", "--blobHost 127.0.0.1 --blobPort {0} --inMemoryPersistence --skipApiVersionCheck"))
            {
                // The storage emulator's published development account.
                string account = azurite.Url + "/devstoreaccount1";
                var container = new BlobContainerClient("DefaultEndpointsProtocol=http;AccountName=devstoreaccount1;" +
                    "AccountKey=Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==;BlobEndpoint=" + account + ";", "standards");
                container.Create(PublicAccessType.BlobContainer);
                string source = WriteStandard(temp.Sub("upload"));
                foreach (string name in Staged)
                {
                    container.GetBlobClient("Standards/Civil/" + name).Upload(Path.Combine(source, name));
                }
                var item = Standard(temp, StandardInfrastructure.AZURE, account + @"\standards\Standards\Civil");
                AssertInstalledThenCurrent(item, IsCurrent(item));
            }
        }

        /// <summary>Starts stubs/gcs over a folder of buckets and points the storage client at it.</summary>
        static LocalServer StartGcs(string buckets)
        {
            var gcs = new LocalServer("python3", "\"" + Path.Combine(LocalServer.RepositoryRoot(), "stubs", "gcs", "gcs_server.py") + "\" {0} \"" + buckets + "\"");
            Environment.SetEnvironmentVariable("STORAGE_EMULATOR_HOST", "127.0.0.1:" + gcs.Port);
            return gcs;
        }

        [Fact]
        public void GcsStandardIsInstalledThenCurrent()
        {
            using (var temp = new TempFolder())
            using (StartGcs(temp.Sub("buckets")))
            {
                WriteStandard(Path.Combine(temp.Path, "buckets", "harmony-standards", "Civil"));
                var item = Standard(temp, StandardInfrastructure.GCP, @"harmony-standards\Civil");
                AssertInstalledThenCurrent(item, IsCurrent(item));
            }
            Environment.SetEnvironmentVariable("STORAGE_EMULATOR_HOST", null);
        }

        [Fact]
        public void FailedCloudListingKeepsStagingAndRecordsFailure()
        {
            using (var temp = new TempFolder())
            using (StartGcs(temp.Sub("buckets")))
            {
                var item = Standard(temp, StandardInfrastructure.GCP, @"no-such-bucket\Civil");
                WriteStandard(item.StagingLocation);
                var run = Run(item);
                Assert.False(run.Success);
                Assert.Equal(MessageStrings.CLOUD_RESOURCE_DOWNLOAD_FAILED, run.Message);
                Assert.Equal(Staged, Listing(item.StagingLocation));
                var registry = TakeRegistry(item);
                Assert.Equal(GlobalVariables.COMPLETE, registry.status);
                Assert.Equal(GlobalVariables.FAIL, registry.result);
            }
            Environment.SetEnvironmentVariable("STORAGE_EMULATOR_HOST", null);
        }

        /// <summary>The datasource "Design" of stubs/ProjectWise, with the standard under Standards\Civil, and a session user.</summary>
        sealed class ProjectWiseDatasource : IDisposable
        {
            public ProjectWiseDatasource(TempFolder temp)
            {
                string datasource = temp.Sub("datasources/Design");
                File.WriteAllLines(Path.Combine(datasource, "users.txt"), new[] { "cad:s3cret" });
                WriteStandard(Path.Combine(datasource, "Standards", "Civil"));
                Environment.SetEnvironmentVariable(PWWrapper.DatasourcesVariable, Path.GetDirectoryName(datasource));
                GlobalVariables.pwSessionUserName = "cad";
                GlobalVariables.pwSessionPassword = "s3cret";
            }

            public void Dispose()
            {
                GlobalVariables.pwSessionUserName = null;
                GlobalVariables.pwSessionPassword = null;
                Environment.SetEnvironmentVariable(PWWrapper.DatasourcesVariable, null);
            }
        }

        [Fact]
        public void ProjectWiseStandardIsInstalledThenCurrent()
        {
            using (var temp = new TempFolder())
            using (new ProjectWiseDatasource(temp))
            {
                var item = Standard(temp, StandardInfrastructure.PROJECTWISE, @"Design\Standards\Civil");
                AssertInstalledThenCurrent(item, "No changes to " + item.StandardDisplayTitle + " and files were also removed from designated staging folder.");
            }
        }

        [Fact]
        public void ProjectWiseStandardWhoseTargetCannotBeReplacedFails()
        {
            using (var temp = new TempFolder())
            using (new ProjectWiseDatasource(temp))
            {
                var item = Standard(temp, StandardInfrastructure.PROJECTWISE, @"Design\Standards\Civil");
                File.WriteAllText(item.TargetLocation, "a file where the target folder belongs");
                var run = Run(item);
                Assert.False(run.Success);
                Assert.StartsWith("Access to target folder is denied.", run.Message);
                Assert.Equal(GlobalVariables.FAIL, TakeRegistry(item).result);
            }
        }

        [Fact]
        public void InstalledStandardIsRecordedInTheCatalogueAndRemoved()
        {
            using (var temp = new TempFolder())
            {
                WriteStandard(Path.Combine(temp.Path, "share", "Civil"));
                var item = Standard(temp, StandardInfrastructure.NETWORK, Path.Combine(temp.Path, "share"));
                var other = Standard(temp, StandardInfrastructure.NETWORK, Path.Combine(temp.Path, "share"));
                Assert.True(Run(item).Success);
                TakeRegistry(item);
                XmlTools.AddResourceToLocalXmlList(item);
                XmlTools.AddResourceToLocalXmlList(other);
                Assert.True(XmlTools.SetBentleyWorksetsRootOverride(item.StandardId, "D:/Worksets/"));
                item.StandardVersion = "2";
                XmlTools.AddResourceToLocalXmlList(item);

                Assert.DoesNotContain(item.StandardId, File.ReadAllText(GlobalVariables.localStandardsCatalogue));
                Assert.Equal(new[] { other.StandardId + "/1", item.StandardId + "/2" }, Catalogue());
                Assert.Equal("D:/Worksets/", XmlTools.GetBentleyWorksetsRootOverride(item.StandardId));

                DiskTools.RemoveLocalResource(item);
                XmlTools.RemoveResourceFromLocalXmlList(item);
                Assert.False(Directory.Exists(item.TargetLocation));
                Assert.False(Directory.Exists(item.StagingLocation));
                Assert.False(Directory.Exists(item.CompareLocation));
                Assert.Equal(new[] { other.StandardId + "/1" }, Catalogue());
            }
        }

        /// <summary>The local catalogue's standards as "id/version", in file order.</summary>
        static string[] Catalogue()
        {
            var doc = new XmlDocument();
            doc.Load(GlobalVariables.localStandardsCatalogue);
            new XmlEncryption(doc).Decrypt();
            return doc.SelectNodes("/StandardsCatalogue/Standard").Cast<XmlNode>()
                .Select(s => s["StandardId"].InnerText + "/" + s["StandardVersion"].InnerText).ToArray();
        }

        [Fact]
        public void ComposedInstructionFilesAreRecognisedByTheReaders()
        {
            using (var temp = new TempFolder())
            {
                string acad = Path.Combine(temp.Path, "Autodesk Civil 3D-Std.xml");
                new AcadComposerFile(acad) { Platform = "Autodesk", AcadProfileName = "Harmony", AcadProductName = "Civil 3D", AcadProductVersion = "25.0" }
                    .CreateEncryptedAcadInstructionsFile();
                Assert.Equal("Autodesk", XmlTools.GetDesignAppPlatform(acad));
                Assert.Equal("Civil 3D", XmlTools.GetAutodeskProductType(acad));
                var profile = XmlTools.GetAutodeskProfileInfo(acad);
                Assert.Equal(("Harmony", "Civil 3D", "25.0"), (profile.ProfileName, profile.Product, profile.Version));

                string ce = Path.Combine(temp.Path, "OpenRoads-Std.xml");
                new BentleyCeInstructions(ce) { Platform = "Bentley", HarmonyInstructionName = "Std" }.CreateEncryptedOrdComposerFile();
                Assert.Equal("Bentley", XmlTools.GetDesignAppPlatform(ce));
                Assert.Equal(GlobalVariables.PlatformId, XmlTools.GetBentleyProductType(ce));
                var config = XmlTools.GetBentleyConfigInfo(ce);
                Assert.Equal(("Bentley", GlobalVariables.PlatformId, GlobalVariables.SelectInstructionsBentleyOrd + "Std"),
                    (config.Platform, config.Version, config.ConfigurationName));
                Assert.Equal("Harmony", DiskTools.GetAutodeskProfileInfos(temp.Path).Single().ProfileName);
                Assert.Equal(config.ConfigurationName, DiskTools.GetBentleyConfigInfos(temp.Path).Single().ConfigurationName);
            }
        }
    }
}
