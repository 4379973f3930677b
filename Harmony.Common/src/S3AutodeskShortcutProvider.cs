/*
 * Resolves an Autodesk application name and version to a local .lnk path, downloading the shortcut
 * from S3 on first use and reusing the local copy afterwards. GetShortcut maps the pair to a file
 * name, checks the local cache folder and calls DownloadFromS3 only when the file is missing. The
 * cache is keyed on file existence alone, so a cached shortcut is never refreshed from S3. An
 * unknown application throws before any download starts.
 */
using System;
using System.IO;
using Amazon.S3;
using Amazon.S3.Model;

namespace Harmony.Common
{
    /// <summary>
    /// Provides Autodesk shortcut resolution by retrieving application shortcuts from an S3 bucket
    /// and caching them in the local AppData folder.
    /// </summary>
    public class S3AutodeskShortcutProvider : IAutodeskShortcutProvider
    {
        private readonly IAmazonS3 _s3Client;
        private readonly string _bucketName;
        private readonly string _basePath;

        /// <summary>
        /// Creates a new instance of the <see cref="S3AutodeskShortcutProvider"/> class.
        /// </summary>
        /// <param name="s3">The AWS S3 client interface.</param>
        /// <param name="bucketName">The name of the S3 bucket containing Autodesk shortcut files.</param>
        /// <param name="basePath">The folder path (prefix) within the bucket where shortcuts are stored, e.g. "Shortcuts/".</param>
        public S3AutodeskShortcutProvider(IAmazonS3 s3, string bucketName, string basePath = "autodesk-shortcuts")
        {
            _s3Client = s3;
            _bucketName = bucketName;
            _basePath = basePath;
        }

        /// <summary>
        /// Gets the local shortcut file path for the specified Autodesk application.
        /// If the shortcut does not exist locally, it will be downloaded from S3 and cached.
        /// </summary>
        /// <param name="application">The Autodesk application name (e.g. "ArchitectureLT", "PlantLT").</param>
        /// <param name="version">The Autodesk application version (e.g. "2022" or "2026").</param>
        /// <returns>The full local file path to the cached shortcut (.lnk) file.</returns>
        public string GetShortcut(string application, string version)
        {
            // Local folder: %LOCALAPPDATA%\AutodeskEmployeeProfiles\Shortcuts
            var localFolder = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "AutodeskEmployeeProfiles",
                "Shortcuts");

            // CreateDirectory does nothing when the folder already exists. It runs before the
            // application name is checked, so the folder is created even for an unsupported name.
            Directory.CreateDirectory(localFolder);

            var fileName = GetShortcutFileName(application, version);
            var localPath = Path.Combine(localFolder, fileName);

            // The version is part of the file name, so each version is cached separately; any
            // existing file at the path counts as cached, whatever it holds.
            if (!File.Exists(localPath))
            {
                DownloadFromS3(fileName, localPath);
            }

            return localPath;
        }

        /// <summary>
        /// Downloads a shortcut file from S3 and writes it to the specified local path.
        /// </summary>
        /// <param name="fileName">The shortcut file name to retrieve from S3.</param>
        /// <param name="localPath">The full local path where the file should be saved.</param>
        private void DownloadFromS3(string fileName, string localPath)
        {
            // With the default prefix, ("PlantLT", "2022") gives the key
            // "autodesk-shortcuts/AutoCAD Plant 3D 2022 (German & English).lnk", the same name the
            // file is cached under locally.
            var key = _basePath + "/" + fileName;

            var request = new GetObjectRequest
            {
                BucketName = _bucketName,
                Key = key
            };

            try
            {
                using (var response = _s3Client.GetObject(request))
                using (var stream = response.ResponseStream)
                using (var fs = File.Create(localPath))
                {
                    stream.CopyTo(fs);
                }
            }
            catch
            {
                // A partial file would pass for the cached shortcut on every later call.
                File.Delete(localPath);
                // This is reached after the using blocks have closed the file, so the delete above
                // can succeed. If the failure came before File.Create, File.Delete on an absent
                // path does not throw, and the original exception is rethrown either way.
                throw;
            }
        }

        /// <summary>
        /// Returns the shortcut file name associated with a given Autodesk application and version.
        /// </summary>
        /// <param name="application">The Autodesk application name.</param>
        /// <param name="version">The Autodesk version number.</param>
        /// <returns>The file name of the corresponding shortcut (.lnk).</returns>
        /// <exception cref="NotSupportedException">Thrown if the application name is not recognized.</exception>
        private string GetShortcutFileName(string application, string version)
        {
            // The match is exact and case-sensitive, so "plantlt" or a name with a trailing space
            // falls to the default and throws NotSupportedException.
            switch (application)
            {
                case "ArchitectureLT":
                    return "Architecture " + version + " (German & English).lnk";

                case "AutomationLT":
                    return "AutoCAD LT " + version + " (German & English).lnk";

                case "Civil3D":
                    return "AutoCAD Civil 3D " + version + " (German & English).lnk";

                case "PlantLT":
                    return "AutoCAD Plant 3D " + version + " (German & English).lnk";

                case "ProjectEnvironmentManager":
                    return "Autodesk Construction Cloud Bridge " + version + " (German & English).lnk";

                // Unlike the other cases, this name has no language suffix and ends in " -
                // Harmony.lnk".
                case "Profile":
                    return "AutoCAD " + version + " - Harmony.lnk";

                default:
                    throw new NotSupportedException("Unsupported Autodesk application: " + application);
            }
        }
    }
}
