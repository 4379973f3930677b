/*
 * Mirrors one folder of a Cloud Storage bucket into a local staging directory. The constructor
 * does all the work: it parses the source, creates the staging directory and lists the folder's
 * direct objects. It downloads each file that is missing locally or differs in size, and records
 * every remote file name. CleanupStaging, called afterwards, deletes local files that are not in
 * that recorded set. DownloadStatusOK starts true and any caught error sets it false.
 */
using Google.Cloud.Storage.V1;
using Harmony.Common;
using System;
using System.Collections.Generic;
using System.IO;

namespace Harmony.Desktop
{
    public class GcpRetrieve
    {
        private string _gcpBucketName;
        private string _gcpSubDirectoryPath;
        private string _localStagingDirectory;
        private bool _downloadStatusOK = false;
        private string _directoryStructureDelimiter = "/";
        private bool _filesDeleted = false;

        public GcpRetrieve(string sourceLocation, string stagingLocation)
        {
            DownloadStatusOK = true;

            // The source must contain a backslash. Text before the first one is the bucket and the
            // rest is the object prefix, so bucket\standards gives bucket "bucket" and prefix
            // "standards/". Without a backslash, the index below throws.
            string[] bucketAndPath = sourceLocation.Split(new[] { @"\" }, count: 2, StringSplitOptions.None);

            _gcpBucketName = bucketAndPath[0];

            // The trailing slash makes the listing match only objects inside the folder, not names
            // that merely start with the same text.
            if (bucketAndPath[1].EndsWith(_directoryStructureDelimiter))
            {
                _gcpSubDirectoryPath = bucketAndPath[1];
            }
            else
            {
                _gcpSubDirectoryPath = bucketAndPath[1] + _directoryStructureDelimiter;
            }

            _localStagingDirectory = stagingLocation;
            Directory.CreateDirectory(_localStagingDirectory);

            LoadBucketObjects();
        }

        public bool DownloadStatusOK
        {
            get { return _downloadStatusOK; }
            set { _downloadStatusOK = value; }
        }

        /// <summary>
        /// Case-insensitive set of remote paths below the first path segment, using backslashes,
        /// which is the same form CleanupStaging builds from local paths.
        /// </summary>
        private readonly HashSet<string> _remoteFileNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public HashSet<string> RemoteFileNames
        {
            get { return _remoteFileNames; }
        }

        public bool FilesDeleted
        {
            get { return _filesDeleted; }
            set { _filesDeleted = value; }
        }

        private void LoadBucketObjects()
        {
            try
            {
                using StorageClient storageClient = CreateStorageClient();
                // The delimiter limits the listing to objects directly under the prefix; deeper
                // objects are not returned.
                ListObjectsOptions listOptions = new ListObjectsOptions() { Delimiter = _directoryStructureDelimiter };

                foreach (var gcpFile in storageClient.ListObjects(_gcpBucketName, _gcpSubDirectoryPath, listOptions))
                {
                    // Drops everything up to the first slash. With prefix standards/, object
                    // standards/a.dgn gives a.dgn, and the folder object standards/ gives an empty
                    // name that every check below skips. A name with no slash throws and ends the
                    // whole listing through the catch.
                    string gcpFileName = gcpFile.Name.Split(new[] { '/' }, 2)[1];
                    string localFilePath = _localStagingDirectory + @"\" + gcpFileName;

                    // Names whose full path resolves outside the staging directory, such as
                    // ..\x.dll, are logged and skipped, so they are neither recorded nor
                    // downloaded.
                    if (!string.IsNullOrEmpty(gcpFileName) && !IsWithinStagingDirectory(localFilePath))
                    {
                        SolutionTools.Log("Skipping object outside of staging directory : " + gcpFile.Name);
                        continue;
                    }

                    if (!string.IsNullOrEmpty(gcpFileName) && Path.HasExtension(gcpFileName))
                    {
                        string normalizedRemoteFileName = gcpFileName.Replace('/', '\\');
                        RemoteFileNames.Add(normalizedRemoteFileName);
                    }

                    // Only the length is compared, so a remote change that keeps the same size is
                    // not downloaded again.
                    if (!string.IsNullOrEmpty(gcpFileName) && Path.HasExtension(localFilePath))
                    {
                        bool localDownloadNeeded = false;
                        if (File.Exists(localFilePath))
                        {
                            FileInfo localInfo = new FileInfo(localFilePath);
                            if ((long)gcpFile.Size.Value != localInfo.Length)
                            {
                                localDownloadNeeded = true;
                            }
                        }
                        else
                        {
                            localDownloadNeeded = true;
                        }

                        if (localDownloadNeeded)
                        {
                            DownloadFile(storageClient, localFilePath, gcpFile.Name);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SolutionTools.Log("Error : " + ex.Message);
                DownloadStatusOK = false;
            }
        }

        /// <summary>
        /// An unauthenticated client; STORAGE_EMULATOR_HOST, when set, points it at an emulator.
        /// </summary>
        private static StorageClient CreateStorageClient()
        {
            return new StorageClientBuilder
            {
                UnauthenticatedAccess = true,
                EmulatorDetection = Google.Api.Gax.EmulatorDetection.EmulatorOrProduction
            }.Build();
        }

        private void DownloadFile(StorageClient storageClient, string saveToPath, string gcpKey)
        {
            try
            {
                using (FileStream fileStream = File.Create(saveToPath))
                {
                    storageClient.DownloadObject(_gcpBucketName, gcpKey, fileStream);
                }
            }
            catch (Exception ex)
            {
                SolutionTools.Log("Error : " + ex.Message);
                DownloadStatusOK = false;
            }
        }

        /// <summary>
        /// Builds the relative path with Uri. Given relativeTo C:\stage and path C:\stage\sub\a
        /// b.dgn, MakeRelativeUri gives sub/a%20b.dgn, which is unescaped and turned into sub\a
        /// b.dgn.
        /// </summary>
        private string GetRelativePath(string relativeTo, string path)
        {
            var uri = new Uri(AppendDirectorySeparatorChar(relativeTo));
            return Uri.UnescapeDataString(uri.MakeRelativeUri(new Uri(path)).ToString()).Replace('/', '\\');
        }

        /// <summary>
        /// GetFullPath collapses .. segments before the prefix test. The trailing separator keeps
        /// C:\stage2 from counting as inside C:\stage, and any path error counts as outside.
        /// </summary>
        private bool IsWithinStagingDirectory(string path)
        {
            try
            {
                string root = AppendDirectorySeparatorChar(Path.GetFullPath(_localStagingDirectory));
                return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private string AppendDirectorySeparatorChar(string path)
        {
            if (!path.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                return path + Path.DirectorySeparatorChar;
            }

            return path;
        }

        /// <summary>
        /// Every file anywhere under staging is checked against the set. Local files without an
        /// extension are never recorded by the listing, so they are always deleted. A failed delete
        /// is logged and the loop continues; only an error while enumerating the directory sets
        /// DownloadStatusOK false.
        /// </summary>
        public void CleanupStaging()
        {
            try
            {
                string[] localFileCollection = Directory.GetFiles(_localStagingDirectory, "*", SearchOption.AllDirectories);
                foreach (var localFile in localFileCollection)
                {
                    var normalizedLocalFileName = GetRelativePath(_localStagingDirectory, localFile);
                    normalizedLocalFileName = normalizedLocalFileName.Replace('/', '\\');

                    if (!RemoteFileNames.Contains(normalizedLocalFileName))
                    {
                        try
                        {
                            File.Delete(localFile);
                            FilesDeleted = true;
                        }
                        catch(Exception ex)
                        {
                            SolutionTools.Log(string.Format("Delete [{0}] attempt failed with : {1}", localFile, ex));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SolutionTools.Log(string.Format("Error encountered in CleanupStaging : {0}", ex));
                DownloadStatusOK = false;
            }
        }
    }
}
