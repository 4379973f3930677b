using System.IO;
using System.Xml;
using Harmony.Common;
using Microsoft.Win32;
using Xunit;

namespace Harmony.Tests
{
    public class XmlEncryptionTests
    {
        [Fact]
        public void ValuesAreUnreadableOnDiskAndComeBack()
        {
            using (var temp = new TempFolder())
            {
                string file = Path.Combine(temp.Path, "secret.xml");
                var doc = new XmlDocument();
                doc.LoadXml("<root kind=\"plain-attribute\"><AWS_ACCESS_KEY>plain-key</AWS_ACCESS_KEY></root>");
                var secure = new XmlEncryption(doc);
                Assert.False(secure.IsEncrypted());
                secure.Encrypt();
                secure.Encrypt();
                doc.Save(file);

                string onDisk = File.ReadAllText(file);
                Assert.DoesNotContain("plain-key", onDisk);
                Assert.DoesNotContain("plain-attribute", onDisk);
                Assert.Contains("<AWS_ACCESS_KEY>", onDisk);
                Assert.Contains("kind=", onDisk);

                var back = new XmlDocument();
                back.Load(file);
                Assert.True(new XmlEncryption(back).IsEncrypted());
                new XmlEncryption(back).Decrypt();
                Assert.Equal("plain-key", back.SelectSingleNode("/root/AWS_ACCESS_KEY").InnerText);
                Assert.Equal("plain-attribute", back.DocumentElement.GetAttribute("kind"));
            }
        }

        [Fact]
        public void ElementNameFormTouchesOnlyItsElements()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<list><item><org>code-1</org><title>visible</title></item></list>");
            new XmlEncryption(doc, "org").Encrypt();
            Assert.NotEqual("code-1", doc.SelectSingleNode("//org").InnerText);
            Assert.Equal("visible", doc.SelectSingleNode("//title").InnerText);
            new XmlEncryption(doc).Decrypt();
            Assert.Equal("code-1", doc.SelectSingleNode("//org").InnerText);
        }
    }

    public class FolderToolsTests
    {
        [Fact]
        public void SynchFoldersMirrorsTheSourceAndReportsCopies()
        {
            using (var temp = new TempFolder())
            {
                string source = temp.Sub("source");
                string target = temp.Sub("target");
                Directory.CreateDirectory(Path.Combine(source, "sub"));
                File.WriteAllText(Path.Combine(source, "a.cfg"), "a");
                File.WriteAllText(Path.Combine(source, "sub", "b.dgn"), "b");
                File.WriteAllText(Path.Combine(target, "stale.txt"), "old");

                SyncResults first = SolutionTools.SynchFolders(source, target);
                Assert.True(first.HasFlag(SyncResults.NewFilesWereCopied));
                Assert.True(first.HasFlag(SyncResults.FilesWereDeleted));
                Assert.True(File.Exists(Path.Combine(target, "sub", "b.dgn")));
                Assert.False(File.Exists(Path.Combine(target, "stale.txt")));

                Assert.Equal(SyncResults.NoChanges, SolutionTools.SynchFolders(source, target));
            }
        }

        [Fact]
        public void SafeReplaceDirectoryReplacesTargetAndKeepsItOnFailure()
        {
            using (var temp = new TempFolder())
            {
                string compare = temp.Sub("compare");
                string target = temp.Sub("target");
                File.WriteAllText(Path.Combine(compare, "new.cfg"), "new");
                File.WriteAllText(Path.Combine(target, "old.cfg"), "old");

                Assert.True(SolutionTools.SafeReplaceDirectory(target, compare, out string error));
                Assert.True(File.Exists(Path.Combine(target, "new.cfg")));
                Assert.False(File.Exists(Path.Combine(target, "old.cfg")));

                Assert.False(SolutionTools.SafeReplaceDirectory(target, Path.Combine(temp.Path, "missing"), out error));
                Assert.NotEmpty(error);
                Assert.True(File.Exists(Path.Combine(target, "new.cfg")));
            }
        }
    }

    public class OrganizationCodeTests
    {
        [Fact]
        public void CodeIsStoredReadBackAndDeleted()
        {
            using (new TempFolder())
            {
                Assert.Equal("", SolutionTools.GetOrganizationCode());
                SolutionTools.SetOrganizationCode("ORG42");
                Assert.Equal("ORG42", SolutionTools.GetOrganizationCode());
                SolutionTools.DeleteOrganizationCode();
                Assert.Equal("", SolutionTools.GetOrganizationCode());

                Assert.True(SolutionTools.ValidateOrganizationCode("000L"));
                Assert.False(SolutionTools.ValidateOrganizationCode(" "));
                Assert.False(SolutionTools.ValidateOrganizationCode("../x"));
            }
        }
    }

    public class RegistryHandlerTests
    {
        [Fact]
        public void StandardKeysAreWrittenReadAndCleared()
        {
            var registry = new RegistryHandler();
            string key = GlobalVariables.standardsSubKeyPath + "test-standard";
            registry.Write(key, "RESULT", "done", RegistryValueKind.String);
            Assert.Equal("done", registry.Read(key, "RESULT", "").ToString());

            registry.ClearStandardsSubKeys();
            Assert.Equal("missing", registry.Read(key, "RESULT", "missing").ToString());
        }
    }
}
