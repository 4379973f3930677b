/*
 * Mirrors one folder of a publicly readable S3 bucket into a local staging folder and later
 * removes local files that the bucket no longer holds. The constructor parses a
 * backslash-separated location "region\bucket\prefix" and builds an unsigned client. It lists
 * every key under the prefix and downloads each file that is missing locally or differs in size.
 * It then disposes the client. Failures are logged and recorded in DownloadStatusOK rather than
 * thrown. CleanupStaging relies on the RemoteFileNames set filled during construction, so it must
 * be called after the constructor and only does local file work.
 */
namespace Harmony.Desktop
{
    using Amazon;
    using Amazon.Runtime;
    using Amazon.S3;
    using Amazon.S3.Model;
    using Harmony.Common;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Threading.Tasks;

    public class AwsRetrieve
    {
        private RegionEndpoint bucketRegion;
        private string bucketName;
        private string bucketPrefix;
        private string localStagingRoot;
        private IAmazonS3 s3Client;
        private bool downloadStatusOK;
        /// <summary>
        /// Holds each remote file's path relative to the prefix, with backslashes. Matching ignores
        /// case, so a local "X.DWG" matches a remote "x.dwg" during cleanup.
        /// </summary>
        private readonly HashSet<string> remoteFileSet = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private bool bFilesDeleted = false;

        public AwsRetrieve(string sourceLocation, string stagingLocation)
        {
            DownloadStatusOK = true;
            // The count of 3 keeps the prefix whole: "us-east-1\bucket\a\b" gives "us-east-1",
            // "bucket" and "a\b".
            var pathParts = sourceLocation.Split(new[] { '\\' }, 3);
            switch (pathParts[0])
            {
                case "af-south-1":
                    bucketRegion = RegionEndpoint.AFSouth1;
                    break;
                case "cn-north-1":
                    bucketRegion = RegionEndpoint.CNNorth1;
                    break;
                case "cn-northwest-1":
                    bucketRegion = RegionEndpoint.CNNorthWest1;
                    break;
                case "eu-central-1":
                    bucketRegion = RegionEndpoint.EUCentral1;
                    break;
                case "eu-south-1":
                    bucketRegion = RegionEndpoint.EUSouth1;
                    break;
                case "eu-west-1":
                    bucketRegion = RegionEndpoint.EUWest1;
                    break;
                case "eu-west-2":
                    bucketRegion = RegionEndpoint.EUWest2;
                    break;
                case "eu-west-3":
                    bucketRegion = RegionEndpoint.EUWest3;
                    break;
                case "us-east-1":
                    bucketRegion = RegionEndpoint.USEast1;
                    break;
                case "us-east-2":
                    bucketRegion = RegionEndpoint.USEast2;
                    break;
                case "us-west-1":
                    bucketRegion = RegionEndpoint.USWest1;
                    break;
                case "us-west-2":
                    bucketRegion = RegionEndpoint.USWest2;
                    break;
                // An unrecognised or mistyped region falls back to us-west-2 without any message,
                // and every request then goes to that region.
                default:
                    bucketRegion = RegionEndpoint.USWest2;
                    break;
            }

            // Requests are unsigned, so listing and reading only succeed on a bucket that allows
            // public access.
            AnonymousAWSCredentials awsCredentials = new AnonymousAWSCredentials();
            s3Client = new AmazonS3Client(awsCredentials, bucketRegion);

            bucketName = pathParts[1];
            // Keys are matched against this prefix in S3's own form, with forward slashes and a
            // trailing slash, so "a\b" and "a\b\" both become "a/b/"; a third path segment is
            // required, otherwise pathParts[2] throws.
            bucketPrefix = pathParts[2].Replace('\\', '/').TrimEnd('/') + "/";
            localStagingRoot = stagingLocation;
            Directory.CreateDirectory(localStagingRoot); // Ensure local path exists

            // Get the list of objects in the bucket
            LoadBucketObjects();
            // Only the listing and the downloads above use the client.
            s3Client.Dispose();
        }

        /// <summary>
        /// True means no problem has been seen; every failure path sets it to false and nothing
        /// sets it back.
        /// </summary>
        public bool DownloadStatusOK
        {
            get { return downloadStatusOK; }
            set { downloadStatusOK = value; }
        }

        public HashSet<string> RemoteFileNames
        {
            get { return remoteFileSet; }
        }

        public bool FilesDeleted
        {
            get { return bFilesDeleted; }
            set { bFilesDeleted = value; }
        }

        /// <summary>
        /// Fetches the full listing and then walks it one key at a time, fetching metadata and
        /// downloading where needed. Each key with an extension is recorded in RemoteFileNames
        /// before any download is attempted.
        /// </summary>
        private void LoadBucketObjects()
        {
            var request = new ListObjectsV2Request
            {
                BucketName = bucketName,
                Prefix = bucketPrefix
            };

            var response = GetBucketObjectsList(request);
            // When the listing fails, the response is empty or incomplete, so the walk is skipped
            // and RemoteFileNames stays empty.
            if (!DownloadStatusOK)
            {
                return;
            }
            try
            {
                foreach (S3Object s3Object in response.S3Objects)
                {
                    string keyName = s3Object.Key;
                    if (!string.IsNullOrEmpty(bucketPrefix) && keyName.StartsWith(bucketPrefix, StringComparison.OrdinalIgnoreCase))
                    {
                        keyName = keyName.Substring(bucketPrefix.Length);
                    }
                    keyName = keyName.Replace('/', '\\');

                    // The staging root is the standard's own folder, so the key lands there
                    // without the prefix, e.g. root "C:\stage", prefix "a/", key "a/x.dwg" gives
                    // "C:\stage\x.dwg".
                    var localFilePath = Path.Combine(localStagingRoot, keyName);

                    // A key whose ".." segments would resolve outside the staging root is skipped.
                    // It is also left out of RemoteFileNames.
                    if (!IsWithinStaging(localFilePath))
                    {
                        SolutionTools.Log("Skipping S3 object outside the local staging folder: " + s3Object.Key);
                        continue;
                    }

                    // Keys without an extension are neither downloaded nor recorded. This covers
                    // folder markers such as "a/b/", and the prefix itself, which reduces to an
                    // empty name. Local files without an extension are therefore removed by
                    // CleanupStaging.
                    if (Path.HasExtension(keyName))
                    {
                        if (Path.HasExtension(keyName))
                        {
                            RemoteFileNames.Add(keyName);
                        }
                        // Check if the file needs to be updated.
                        bool needsDownload = false;
                        var metadataRequest = new GetObjectMetadataRequest
                        {
                            BucketName = bucketName,
                            Key = s3Object.Key
                        };

                        // This call has no error handling of its own. If it fails, the outer catch
                        // ends the loop, and the remaining keys are neither recorded nor
                        // downloaded.
                        var metadataResponse = GetBucketObjectMetadata(metadataRequest);
                        var storageDate = metadataResponse.LastModified;

                        // Only the byte length is compared, so a remote change that keeps the same
                        // size is not downloaded again.
                        if (File.Exists(localFilePath))
                        {
                            FileInfo localInfo = new FileInfo(localFilePath);
                            if (s3Object.Size != localInfo.Length)
                            {
                                needsDownload = true;
                            }
                        }
                        else
                        {
                            needsDownload = true;
                        }
                        if (needsDownload)
                        {
                            // The stale copy is removed because DownloadObject writes in append
                            // mode; a file left in place would get the new bytes added to its end.
                            if (File.Exists(localFilePath))
                            {
                                File.Delete(localFilePath);
                            }
                            var objectRequest = new GetObjectRequest
                            {
                                BucketName = bucketName,
                                Key = s3Object.Key
                            };

                            // Downloads run one at a time, and this call blocks until each
                            // finishes. DownloadObject catches its own exceptions, so a failed
                            // download lowers DownloadStatusOK without stopping the loop.
                            DownloadObject(objectRequest, keyName).Wait();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception inside the walk ends it, for example a metadata failure or a
                // locked local file. Keys after that point are neither downloaded nor recorded.
                SolutionTools.Log("Problem Loading S3 Contents " + ex.Message);
                DownloadStatusOK = false;
            }
        }

        /// <summary>
        /// Returns a fresh empty response if the first request fails. If a later page fails, it
        /// returns the pages gathered so far. Either way DownloadStatusOK becomes false.
        /// </summary>
        private ListObjectsV2Response GetBucketObjectsList(ListObjectsV2Request request)
        {
            var response = new ListObjectsV2Response();
            try
            {
                response = s3Client.ListObjectsV2(request);
                // A listing comes in pages of at most a thousand keys; later pages are added to
                // the first, so every key under the prefix is recorded.
                var page = response;
                while (page.IsTruncated)
                {
                    // The same request object is reused with each page's token, so it is left
                    // holding the last token.
                    request.ContinuationToken = page.NextContinuationToken;
                    page = s3Client.ListObjectsV2(request);
                    response.S3Objects.AddRange(page.S3Objects);
                }
            }
            catch (AmazonS3Exception ex)
            {
                SolutionTools.Log("Problem Loading S3 Contents Amazon.S3Exception " + ex.Message);
                DownloadStatusOK = false;
            }
            catch (Exception ex)
            {
                SolutionTools.Log("Problem Loading S3 Contents Exception:" + ex.Message);
                DownloadStatusOK = false;
            }
            return response;
        }
        private GetObjectMetadataResponse GetBucketObjectMetadata(GetObjectMetadataRequest request)
        {
            return s3Client.GetObjectMetadata(request);
        }

        private async Task DownloadObject(GetObjectRequest request, string destinationFile)
        {
            try
            {
                using (var response = await s3Client.GetObjectAsync(request))
                {
                    // The containment check is repeated here because this method builds the local
                    // path again from its own argument.
                    var localFull = Path.Combine(localStagingRoot, destinationFile);
                    if (!IsWithinStaging(localFull))
                    {
                        SolutionTools.Log("Problem Downloading S3 Object: path outside the local staging folder " + request.Key);
                        DownloadStatusOK = false;
                        return;
                    }
                    // Creates the subfolders of nested keys, e.g. "sub\x.dwg" needs
                    // "C:\stage\sub".
                    Directory.CreateDirectory(Path.GetDirectoryName(localFull));
                    await response.WriteResponseStreamToFileAsync(localFull, true, System.Threading.CancellationToken.None);

                    // The status is checked only after the body has been written, so a file can
                    // exist while the flag is false.
                    if (response.HttpStatusCode != HttpStatusCode.OK)
                    {
                        DownloadStatusOK = false;
                    }
                }
            }
            catch (AmazonS3Exception ex)
            {
                SolutionTools.Log("Problem Downloading S3 Object Amazon.S3Exception " + ex.Message);
                DownloadStatusOK = false;
            }
            catch (Exception ex)
            {
                SolutionTools.Log("Problem Downloading S3 Object Exception:" + ex.Message);
                DownloadStatusOK = false;
            }
        }

        /// <summary>
        /// Builds a path relative to a folder by way of file URIs, e.g. "C:\stage" and
        /// "C:\stage\sub\x.dwg" give "sub\x.dwg". The unescape step turns "%20" back into spaces.
        /// Both paths must be absolute for Uri to accept them.
        /// </summary>
        private string GetRelativePath(string fromPathName, string toPathName)
        {
            Uri fromUri = new Uri(EndWithSeparator(fromPathName));
            Uri toUri = new Uri(toPathName);
            return Uri.UnescapeDataString(fromUri.MakeRelativeUri(toUri).ToString()).Replace('/', '\\');
        }

        private bool IsWithinStaging(string candidatePath)
        {
            try
            {
                // The trailing separator stops "C:\stage2\x" from counting as inside "C:\stage".
                // An empty root is taken as the current directory.
                string root = EndWithSeparator(Path.GetFullPath(string.IsNullOrEmpty(localStagingRoot) ? "." : localStagingRoot));
                string full = Path.GetFullPath(candidatePath);
                return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                // A path that cannot be resolved is treated as outside the staging folder.
                return false;
            }
        }

        private string EndWithSeparator(string pathName)
        {
            if (!pathName.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                return pathName + Path.DirectorySeparatorChar;
            }
            return pathName;
        }

        /// <summary>
        /// Deletes every file under the staging root whose relative path is not in RemoteFileNames.
        /// If the listing failed or stopped early, that set is empty or partial, and the local
        /// files it lacks are deleted as well.
        /// </summary>
        public void CleanupStaging()
        {
            try
            {
                foreach (var localFile in Directory.GetFiles(localStagingRoot, "*", SearchOption.AllDirectories))
                {
                    // Get the corresponding S3 key  
                    var relativePath = GetRelativePath(localStagingRoot, localFile);

                    relativePath = relativePath.Replace('/', '\\');
                    if (!RemoteFileNames.Contains(relativePath))
                    {
                        try
                        {
                            File.Delete(localFile);
                            // This is set once any deletion succeeds, and nothing here sets it
                            // back to false.
                            FilesDeleted = true;
                        }
                        catch (Exception ex)
                        {
                            SolutionTools.Log($"Failed to delete file {localFile} : {ex}");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Log any exceptions (e.g., unauthorized operations, file access issues)
                SolutionTools.Log($"Failed to cleanup local staging locations for S3 (last recorded error was {ex}).The local staging locations will have old retrieval artifacts - which hopefully wont hurt.");
                // A failure while enumerating files stops the whole scan, so later files are kept.
                DownloadStatusOK = false;
            }
        }
    }
}
