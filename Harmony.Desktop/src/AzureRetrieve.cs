using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
namespace Harmony.Desktop
{
    /// <summary>
    /// Mirrors one container prefix into a local staging folder: lists the blobs, downloads those
    /// whose size differs from the local copy, and records their relative paths so CleanupStaging
    /// can delete local files that no longer exist remotely.
    /// </summary>
    public class AzureRetrieve
    {
        readonly string serviceUrl;      // https://<account>.blob.core.windows.net
        readonly string containerName;   // container
        readonly string blobPrefix;      // prefix inside the container 
        readonly string stageRoot;       // local staging folder (no trailing slash needed)
        bool downloadStatusOK = false;
        /// <summary>
        /// Holds relative paths with backslashes, compared without regard to case, because
        /// CleanupStaging matches them against Windows paths under stageRoot.
        /// </summary>
        readonly HashSet<string> remoteFileNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        bool filesDeleted = false;
        #region Constructor

        /// <summary>
        /// sourceLocation is split on its first backslash into service URL and container, then on
        /// the next backslash into container and prefix. A value with no backslash leaves parts
        /// with one element, so parts[1] throws IndexOutOfRangeException.
        /// </summary>
        AzureRetrieve(string sourceLocation, string stagingLocation)
        {
            // Starts as true; any listing, download or cleanup failure sets it to false and
            // nothing sets it back.
            SetDownloadStatusOK(true);
            FilesDeleted = false;
            var parts = sourceLocation.Split(new[] { '\\' }, 2);
            serviceUrl = parts[0];

            var containerAndBlobPattern = parts[1].Split(new[] { '\\' }, 2);
            containerName = containerAndBlobPattern[0];
            if (containerAndBlobPattern.Length > 1)
            {
                // normalize pattern to use forward-slashes for prefix semantics and ensure trailing slash
                blobPrefix = containerAndBlobPattern[1].Replace('\\', '/') + "/";
            }
            else
            {
                // An empty prefix lists the whole container and turns off prefix stripping in
                // ListBlobAsync.
                blobPrefix = string.Empty;
            }
            stageRoot = stagingLocation;

            Directory.CreateDirectory(stageRoot); // ensure the root staging folder exists
        }

        #endregion
        #region Properties

        public bool DownloadStatusOK { get { return downloadStatusOK; } }
        private void SetDownloadStatusOK(bool value) { downloadStatusOK = value; }
        public HashSet<string> RemoteFileNames
        {
            get
            {
                return remoteFileNames;
            }
        }
        public bool FilesDeleted
        {
            get { return filesDeleted; }
            set { filesDeleted = value; }
        }
        #endregion

        /// <summary>
        /// The constructor is private, so this is the only way in, and it always lists and
        /// downloads before returning. Failures are not thrown; callers must check
        /// DownloadStatusOK.
        /// </summary>
        public static async Task<AzureRetrieve> CreateAsync(string sourceLocation, string stagingLocation)
        {
            var azureRetrieve = new AzureRetrieve(sourceLocation, stagingLocation);
            await azureRetrieve.ListBlobs();
            return azureRetrieve;
        }
        private async Task ListBlobs()
        {
            try
            {
                var serviceClient = new BlobServiceClient(new Uri(serviceUrl));
                var containerClient = serviceClient.GetBlobContainerClient(containerName);

                await ListBlobAsync(containerClient);
            }
            catch (Exception ex)
            {
                Harmony.Common.SolutionTools.Log($"ListBlobs threw exception: {ex}");
                SetDownloadStatusOK(false);
            }
        }
        private async Task ListBlobAsync(BlobContainerClient containerClient)
        {
            try
            {
                string sStagedFile = string.Empty;
                // The listing is flat, so every blob name is a full path and "folders" only exist
                // as the '/' segments inside names.
                await foreach (var blobItem in containerClient.GetBlobsAsync(BlobTraits.None, BlobStates.None, blobPrefix, CancellationToken.None))
                {
                    //ensure the prefix isn't accidentally included in local path
                    string relative = blobItem.Name;
                    // Strips the prefix so that local paths and RemoteFileNames are relative to
                    // stageRoot rather than to the container.
                    if (!string.IsNullOrEmpty(blobPrefix) && relative.StartsWith(blobPrefix, StringComparison.OrdinalIgnoreCase))
                    {
                        relative = relative.Substring(blobPrefix.Length);
                    }

                    // Maintain a list of blob file names for comparison to locally staged copies.
                    // This is necessary since files can be stored in a nested directory structure
                    // that mimics how they are stored here in the Stagage CompareStaging folder.
                    // If a file was recently moved in the directory structure here (perhaps renamed),
                    // its older copy won't match anything on the DesignSolutions dropEndswithList
                    // because the old file has not actually been deleted until a file comparison/deletion occurs.
                    string file;
                    // Names without an extension are treated as folder markers and left out of the
                    // deletion list, so a real file without an extension is never downloaded and
                    // gets deleted by CleanupStaging.
                    if (Path.HasExtension(relative))
                    {
                        // Normalize to backslashes and add to HashSet for file deletion comparison
                        file = relative.Replace('/', '\\');
                        RemoteFileNames.Add(file);
                    }

                    sStagedFile = Path.Combine(stageRoot, relative); // full local path

                    // Only here because Path.Combine keeps the relative path, so the extension
                    // test gives the same result as the one above.
                    if (!Path.HasExtension(sStagedFile))
                        continue;  // blob is not a file

                    // Blob names holding ".." or a rooted path could resolve outside stageRoot;
                    // such blobs are skipped. They are still in RemoteFileNames but match no local
                    // file there.
                    if (!IsUnderStageRoot(sStagedFile))
                    {
                        Harmony.Common.SolutionTools.Log($"ListBlobAsync skipped blob.name = {blobItem.Name}, its local path is outside the staging folder");
                        continue;
                    }

                    // See if local file exists and times match.
                    bool needsDownload = false;
                    // Only the byte length is compared, so a remote edit that keeps the size
                    // exactly the same is not downloaded.
                    if (File.Exists(sStagedFile))
                    {
                        var localInfo = new FileInfo(sStagedFile);
                        if (blobItem.Properties.ContentLength != localInfo.Length)
                            needsDownload = true;
                    }
                    else
                    {
                        needsDownload = true;
                    }

                    // A failed download is logged and the loop goes on, so one bad blob does not
                    // stop the others. The old local copy stays in place.
                    if (needsDownload)
                    {
                        try
                        {
                            // instead of using BlobItem directly, make a child BlobClient
                            var blobClient = containerClient.GetBlobClient(blobItem.Name);
                            await DownloadBlobAsync(blobClient, sStagedFile);
                        }
                        catch (Exception ex)
                        {
                            Harmony.Common.SolutionTools.Log($"ListBlobAsync threw exception on blob.name = {blobItem.Name}, it was excaped and set to true: {ex}");
                            SetDownloadStatusOK(false);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Harmony.Common.SolutionTools.Log($"ListBlobAsync threw exception: {ex}");
                SetDownloadStatusOK(false);
            }
        }

        // Download a single blob to a file path (async, streaming)
        async Task DownloadBlobAsync(BlobClient blobClient, string destinationPath)
        {
            try
            {
                // Make sure destination folder exists
                string directory = Path.GetDirectoryName(destinationPath);
                if (!string.IsNullOrEmpty(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                // Writing to a side file keeps the existing copy intact until the whole blob is
                // received; the using block has to close the stream before the move can replace
                // the target.
                string tempPath = destinationPath + ".downloading";
                {
                    using (var fileStream = new FileStream(tempPath, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        await blobClient.DownloadToAsync(fileStream);
                    }

                    // If the move runs out of retries it throws, and the catch below only logs
                    // that and clears DownloadStatusOK.
                    SafeFileMove(tempPath, destinationPath);
                }
            }
            catch (System.IO.DirectoryNotFoundException ex)
            {
                Harmony.Common.SolutionTools.Log($"DownloadBlobAsync threw System.IO.DirectoryNotFoundException on path = {destinationPath}: {ex}");
                SetDownloadStatusOK(false);
            }
            catch (Exception ex)
            {
                Harmony.Common.SolutionTools.Log($"DownloadBlobAsync threw exception on blobclient.name = {blobClient.Name} and path = {destinationPath} : {ex}");
                SetDownloadStatusOK(false);
            }
        }

        /// <summary>
        /// Moves sourcePath onto destinationPath, retrying when a file is locked. The waits grow by
        /// 200 ms per attempt, 200+400+600+800+1000 = 3000 ms at most over five tries, then the
        /// temp file is deleted and IOException is thrown.
        /// </summary>
        void SafeFileMove(string sourcePath, string destinationPath)
        {
            const int maxTries = 5;

            for (int i = 0; i < maxTries; i++)
            {
                try
                {
                    if (File.Exists(destinationPath))
                    {
                        // Atomic-ish replace
                        File.Replace(sourcePath, destinationPath, null);
                    }
                    else
                    {
                        File.Move(sourcePath, destinationPath);
                    }

                    return; // success
                }
                catch (IOException)
                {
                    // File locked → small backoff, then retry
                    Thread.Sleep(200 * (i + 1));
                }
            }

            // If we got here, we failed — clean up temp file if it still exists
            if (File.Exists(sourcePath))
            {
                try { File.Delete(sourcePath); } catch { }
            }

            throw new IOException($"Failed to safely replace file after {maxTries} attempts: {destinationPath}");
        }

        // Return path relative to base (both local or blob path normalized)
        string GetRelativePath(string basePath, string targetPath)
        {
            // Without the trailing separator, MakeRelativeUri treats the last folder of basePath
            // as a file name and the result would still contain that folder name.
            Uri baseUri = new Uri(EnsureTrailingSlash(basePath));
            Uri targetUri = new Uri(targetPath);
            // MakeRelativeUri escapes characters such as spaces as %20; unescaping them gives the
            // plain names stored in RemoteFileNames.
            string relative = System.Uri.UnescapeDataString(baseUri.MakeRelativeUri(targetUri).ToString());
            return relative.Replace('/', '\\'); // Linux to Windows normalization
        }

        string EnsureTrailingSlash(string path)
        {
            return path.EndsWith(Path.DirectorySeparatorChar.ToString()) ? path : path + Path.DirectorySeparatorChar;
        }

        bool IsUnderStageRoot(string path)
        {
            // The trailing separator stops a sibling folder such as "stage2" from passing as being
            // inside "stage".
            string root = EnsureTrailingSlash(Path.GetFullPath(stageRoot));
            string full = Path.GetFullPath(path);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Deletes every local file under stageRoot whose relative path was not listed remotely. It
        /// should only run after a listing with DownloadStatusOK still true: if the listing failed,
        /// RemoteFileNames is empty or partial and every staged file is removed.
        /// </summary>
        public void CleanupStaging()
        {
            try
            {
                // Leftover ".downloading" files are never in the remote list, so they are deleted
                // here too. Empty folders are kept.
                var localFiles = Directory.GetFiles(stageRoot, @"*.*", SearchOption.AllDirectories);
                foreach (var file in localFiles)
                {
                    // Get the relative path for each local file
                    string relativePath = GetRelativePath(stageRoot, file);
                    // Ensure backslashes for comparison with list
                    relativePath = relativePath.Replace('/', '\\');
                    // Check if the relative path exists in the HashSet
                    if (!RemoteFileNames.Contains(relativePath))
                    {
                        try
                        {
                            // Delete the local file not present in Azure Blob Storage
                            File.Delete(file);
                            FilesDeleted = true;
                        }
                        catch (Exception ex)
                        {
                            Harmony.Common.SolutionTools.Log($"Error deleting {file}: {ex}");
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Harmony.Common.SolutionTools.Log($"CleanupStaging failed: {ex}");
                SetDownloadStatusOK(false);
            }

        }


    }
}
