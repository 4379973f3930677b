using System;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Xml;

namespace Harmony.Common
{
    /// <summary>
    /// Results of SynchFolders. Several can be set at once.
    /// </summary>
    [Flags]
    public enum SyncResults
    {
        NoChanges = 0,
        NewFilesWereCopied = 1,
        FilesWereDeleted = 2
    }

    /// <summary>
    /// Helpers shared by every part of the tool: the log, the organisation-code store, the local
    /// catalogues and folder work.
    /// </summary>
    public static class SolutionTools
    {
        private static readonly object logLock = new object();

        /// <summary>
        /// Appends a time-stamped line to GlobalVariables.harmonyLogFile. Logging never throws.
        /// </summary>
        public static void Log(string message)
        {
            try
            {
                lock (logLock)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(GlobalVariables.harmonyLogFile));
                    File.AppendAllText(GlobalVariables.harmonyLogFile,
                        DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + " " + message + Environment.NewLine);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// An id made from the current time, used to name backup copies uniquely.
        /// </summary>
        public static string GetTimeBasedId()
        {
            return DateTime.Now.ToString("yyyyMMddHHmmssfff");
        }

        /// <summary>
        /// Returns the stored organisation code, or an empty string when none is stored.
        /// </summary>
        public static string GetOrganizationCode()
        {
            if (!File.Exists(GlobalVariables.organizationFile))
            {
                return String.Empty;
            }
            return File.ReadAllText(GlobalVariables.organizationFile).Trim();
        }

        public static void SetOrganizationCode(string code)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(GlobalVariables.organizationFile));
            File.WriteAllText(GlobalVariables.organizationFile, code ?? String.Empty);
        }

        public static void DeleteOrganizationCode()
        {
            if (File.Exists(GlobalVariables.organizationFile))
            {
                File.Delete(GlobalVariables.organizationFile);
            }
        }

        /// <summary>
        /// An organisation code is a non-empty run of letters and digits.
        /// </summary>
        public static bool ValidateOrganizationCode(string code)
        {
            return !String.IsNullOrWhiteSpace(code) && code.All(Char.IsLetterOrDigit);
        }

        /// <summary>
        /// Creates the encrypted local catalogue of installed standards, with its root
        /// StandardsCatalogue and the catalogue version, if it does not exist yet.
        /// </summary>
        public static void CreateLocalStandardsCatalogue()
        {
            if (File.Exists(GlobalVariables.localStandardsCatalogue))
            {
                return;
            }
            XmlDocument xmlDoc = new XmlDocument();
            XmlElement root = xmlDoc.CreateElement("StandardsCatalogue");
            root.SetAttribute("version", GlobalVariables.localStandardsCatalogueVersion);
            xmlDoc.AppendChild(root);
            new XmlEncryption(xmlDoc).Encrypt();
            Directory.CreateDirectory(Path.GetDirectoryName(GlobalVariables.localStandardsCatalogue));
            xmlDoc.Save(GlobalVariables.localStandardsCatalogue);
        }

        /// <summary>
        /// Creates the encrypted master catalogue of the organisation's standards, with the root
        /// that CatalogueSynchroniser writes rows under, if it does not exist yet.
        /// </summary>
        public static void CreateLocalMasterStandardsCatalogue()
        {
            if (File.Exists(GlobalVariables.masterStandardsCatalogue))
            {
                return;
            }
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.AppendChild(xmlDoc.CreateElement(CallerValidator.cs(607446737)));
            new XmlEncryption(xmlDoc).Encrypt();
            Directory.CreateDirectory(Path.GetDirectoryName(GlobalVariables.masterStandardsCatalogue));
            xmlDoc.Save(GlobalVariables.masterStandardsCatalogue);
        }

        /// <summary>
        /// True when the local catalogue exists and was written for the current catalogue version.
        /// </summary>
        public static bool LocalStandardsCatalogueIsCompatible()
        {
            if (!File.Exists(GlobalVariables.localStandardsCatalogue))
            {
                return false;
            }
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(GlobalVariables.localStandardsCatalogue);
                new XmlEncryption(xmlDoc).Decrypt();
                return xmlDoc.DocumentElement?.GetAttribute("version") == GlobalVariables.localStandardsCatalogueVersion;
            }
            catch (Exception ex)
            {
                Log("Local standards catalogue unreadable: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Replaces the target folder with a copy of the source folder. The old target is kept
        /// aside until the copy has succeeded, and put back if it fails.
        /// </summary>
        public static bool SafeReplaceDirectory(string target, string source, out string error)
        {
            error = String.Empty;
            string trimmedTarget = target.TrimEnd('\\', '/');
            string backup = trimmedTarget + "_" + GetTimeBasedId();
            try
            {
                if (Directory.Exists(trimmedTarget))
                {
                    Directory.Move(trimmedTarget, backup);
                }
                CopyDirectory(source, trimmedTarget);
                if (Directory.Exists(backup))
                {
                    Directory.Delete(backup, true);
                }
                return true;
            }
            catch (Exception ex)
            {
                error = ex.Message;
                Log("Error replacing " + target + ": " + ex.Message);
                try
                {
                    if (Directory.Exists(trimmedTarget))
                    {
                        Directory.Delete(trimmedTarget, true);
                    }
                    if (Directory.Exists(backup))
                    {
                        Directory.Move(backup, trimmedTarget);
                    }
                }
                catch (Exception restoreEx)
                {
                    Log("Error restoring " + target + ": " + restoreEx.Message);
                }
                return false;
            }
        }

        private static void CopyDirectory(string source, string target)
        {
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source))
            {
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
            }
            foreach (string dir in Directory.GetDirectories(source))
            {
                CopyDirectory(dir, Path.Combine(target, Path.GetFileName(dir)));
            }
        }

        public static bool IsDirectoryEmpty(DirectoryInfo directory)
        {
            return !directory.EnumerateFileSystemInfos().Any();
        }

        /// <summary>
        /// Makes the target folder a mirror of the source folder: new and changed files are
        /// copied, files that the source no longer holds are deleted.
        /// </summary>
        public static SyncResults SynchFolders(string source, string target)
        {
            SyncResults results = SyncResults.NoChanges;
            Directory.CreateDirectory(target);

            foreach (string sourceFile in Directory.GetFiles(source))
            {
                string targetFile = Path.Combine(target, Path.GetFileName(sourceFile));
                FileInfo sourceInfo = new FileInfo(sourceFile);
                FileInfo targetInfo = new FileInfo(targetFile);
                if (!targetInfo.Exists || targetInfo.Length != sourceInfo.Length
                    || Math.Abs((targetInfo.LastWriteTimeUtc - sourceInfo.LastWriteTimeUtc).TotalSeconds) > 1)
                {
                    File.Copy(sourceFile, targetFile, true);
                    File.SetLastWriteTimeUtc(targetFile, sourceInfo.LastWriteTimeUtc);
                    results |= SyncResults.NewFilesWereCopied;
                }
            }
            foreach (string targetFile in Directory.GetFiles(target))
            {
                if (!File.Exists(Path.Combine(source, Path.GetFileName(targetFile))))
                {
                    File.Delete(targetFile);
                    results |= SyncResults.FilesWereDeleted;
                }
            }

            foreach (string sourceDir in Directory.GetDirectories(source))
            {
                results |= SynchFolders(sourceDir, Path.Combine(target, Path.GetFileName(sourceDir)));
            }
            foreach (string targetDir in Directory.GetDirectories(target))
            {
                if (!Directory.Exists(Path.Combine(source, Path.GetFileName(targetDir))))
                {
                    Directory.Delete(targetDir, true);
                    results |= SyncResults.FilesWereDeleted;
                }
            }
            return results;
        }

        public static string EnsurePathEndsWithBackSlash(string path)
        {
            if (String.IsNullOrEmpty(path) || path.EndsWith(@"\"))
            {
                return path;
            }
            return path + @"\";
        }

        public static bool IsValidEmail(string email)
        {
            if (String.IsNullOrWhiteSpace(email))
            {
                return false;
            }
            try
            {
                return new MailAddress(email).Address == email.Trim();
            }
            catch (FormatException)
            {
                return false;
            }
        }

        /// <summary>
        /// Creates the folders that the playlist and the pause playlist are written to.
        /// </summary>
        public static void CreatePlaylistPath()
        {
            Directory.CreateDirectory(GlobalVariables.playlistOutputPath);
            Directory.CreateDirectory(Path.GetDirectoryName(GlobalVariables.playlistPauseOutput));
        }

        /// <summary>
        /// True when the folder holds at least one report application file (*.apc).
        /// </summary>
        public static bool ContainsApc(string folder)
        {
            return Directory.Exists(folder) && Directory.GetFiles(folder, "*.apc").Length > 0;
        }
    }
}
