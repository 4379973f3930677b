/*
 * Brings a locally staged copy of one standard up to date from its configured source and records
 * the outcome. A caller constructs StandardProcessor with a ResourceItem, calls
 * CheckAndSetStandard, then reads Message and Success; LogStandardProcessing separately posts
 * metrics. The check picks a branch by the item's infrastructure: network and BIM 360 folders are
 * synchronised into staging, ProjectWise is handed to DiskTools, and GCP, Azure and AWS download
 * into staging through their retrieve classes. The folder and cloud branches snapshot staging
 * first, decide whether staging or its application-data files changed, rebuild the temp location,
 * refresh the local runtime unless it is current, and run the design-app handlers over the staged
 * files. Status, result and a timestamp are written to the registry under a key built from the
 * standard id.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;
using Harmony.Common;
using Harmony.DesignApps;
using Microsoft.Win32;

namespace Harmony.Desktop
{
    /// <summary>
    /// Holds one standard and exposes the outcome of the last check through Message and Success;
    /// apart from those, the only state carried between calls is the last DiskTools result.
    /// </summary>
    public class StandardProcessor
    {
        #region Fields
        private ResourceItem standard;
        /// <summary>
        /// Last tuple returned by DiskTools. It is copied into Message and Success right after each
        /// call, and it keeps its old value on paths that never call DiskTools, such as when the
        /// local runtime is already current.
        /// </summary>
        private (string msg, bool success) result;
        private string message;
        private bool success;
        /// <summary>
        /// Created once per processor and used for every status, result and timestamp write under
        /// the standard's key.
        /// </summary>
        private RegistryHandler registry;
        #endregion
        #region Constructor
        /// <summary>
        /// Nothing is validated here. A null item makes CheckAndSetStandard throw when it builds
        /// the registry path, which happens before its try block, while LogStandardProcessing
        /// swallows the same error.
        /// </summary>
        public StandardProcessor(ResourceItem standard)
        {
            Standard = standard;
            registry = new RegistryHandler();
        }
        #endregion
        #region Properties
        /// <summary>
        /// Message and Success are assigned by CheckAndSetStandard; if the infrastructure matches
        /// no branch, neither is assigned and both keep their earlier values.
        /// </summary>
        public string Message { get => message; set => message = value; }
        public bool Success { get => success; set => success = value; }
        public ResourceItem Standard { get => standard; set => standard = value; }
        #endregion
        #region Methods

        /// <summary>
        /// Posts metrics for the organization and standard pair. Every exception, including one
        /// thrown while building the caller, is swallowed, so reporting never interrupts the
        /// caller.
        /// </summary>
        public void LogStandardProcessing()
        {
            try
            {
                new CloudApiCaller(Standard.OrganizationId, Standard.StandardId).PostMetrics();
            }
            catch
            {

            }
        }
        /// <summary>
        /// Blocks the calling thread until the async check finishes. Exceptions raised inside the
        /// check's try block are turned into a failed result there, so callers learn the outcome
        /// from Message and Success.
        /// </summary>
        public void CheckAndSetStandard()
        {
            CheckAndSetStandardSelector().GetAwaiter().GetResult();
        }
        /// <summary>
        /// The only await is the Azure retriever's factory; the other branches run synchronously
        /// inside this task.
        /// </summary>
        private async Task CheckAndSetStandardSelector()
        {
            // Built outside the try block, so a failure here is neither written to the registry
            // nor caught, and it reaches the caller.
            string regpath = XmlPath.ROOT + Standard.StandardId;
            try
            {
                // STARTED is written first. Every handled outcome below overwrites it with a
                // succeeded or failed status, but an infrastructure value that matches no branch
                // leaves it at STARTED.
                registry.Write(regpath, RegMsg.STATUS, RegMsg.STARTED, RegistryValueKind.String);

                // Both flags start false and are raised only by evidence of change: staging
                // missing, new files copied, files deleted by cleanup, or a listing that differs
                // from the snapshot. Their final values are what CreateTempLocation receives.
                bool isNewStaging = false;
                bool isNewApplicationData = false;

                // Network and BIM 360 both resolve to a local folder path, so they share the
                // folder-sync path.
                if (Standard.StandardInfrastructure == StandardInfrastructure.NETWORK || Standard.StandardInfrastructure == StandardInfrastructure.BIM360CLOUD)
                {
                    string source = string.Empty;
                    // A source beginning with the BIM 360 marker has that marker replaced by the
                    // local workspace folder before environment variables are expanded; any other
                    // source is only expanded.
                    if (Standard.SourceLocation.StartsWith(StandardInfrastructure.BIM360CLOUD))
                        source = Environment.ExpandEnvironmentVariables(Standard.SourceLocation.Replace(StandardInfrastructure.BIM360CLOUD, Bim360Tools.GetBim360WorkspaceLocation()));
                    else
                        source = Environment.ExpandEnvironmentVariables(Standard.SourceLocation);

                    // The check stops here, before staging is snapshotted or synchronised, so
                    // staging keeps its current content when the source folder cannot be found.
                    if (!Directory.Exists(source))
                    {
                        registry.Write(regpath, RegMsg.STATUS, RegMsg.LAST_CHECK_FAILED, RegistryValueKind.String);
                        registry.Write(regpath, RegMsg.RESULT, RegMsg.FAILURE, RegistryValueKind.String);
                        registry.WriteLocalTimeStamp(regpath, RegMsg.TIMESTAMP, DateTime.Now);
                        Message = MessageStrings.NETWORK_SOURCE_UNAVAILABLE;
                        Success = false;
                        return;
                    }

                    // Snapshot of staging taken before the sync. Both listings stay null when
                    // staging does not exist; they never reach SequenceEqual in that case, because
                    // both flags are then already true and the comparison below is skipped.
                    IEnumerable<FileInfo> stagingFiles = null;
                    IEnumerable<FileInfo> applicationDataFiles = null;

                    DirectoryInfo stagingLocation = new DirectoryInfo(Standard.StagingLocation);
                    if (stagingLocation.Exists)
                    {
                        // Both listings recurse into all subfolders of staging.
                        stagingFiles = stagingLocation.GetFiles(FileMask.ALL_FILES, SearchOption.AllDirectories);
                        applicationDataFiles = stagingLocation.GetFiles(FileMask.APPLICATION_DATA, SearchOption.AllDirectories);
                    }
                    else
                    {
                        isNewStaging = true;
                        isNewApplicationData = true;
                    }

                    // SynchFolders returns flags; masking with NewFilesWereCopied tests just that
                    // bit, so a result that also carries other flags still counts as new files.
                    if (((SolutionTools.SynchFolders(source, Standard.StagingLocation)) & SyncResults.NewFilesWereCopied) == SyncResults.NewFilesWereCopied)
                    {
                        isNewStaging = true;
                        isNewApplicationData = true;
                    }

                    // Reached only when staging existed before the sync and no new files were
                    // copied, so the snapshot lists are non-null here. The after-sync listing is
                    // compared with the snapshot to catch changes the copy flag does not report,
                    // such as removed files.
                    if (!isNewStaging && !isNewApplicationData)
                    {
                        DirectoryInfo stagingInfo = new DirectoryInfo(Standard.StagingLocation);
                        IEnumerable<FileInfo> stagingCompareList = stagingInfo.GetFiles(FileMask.ALL_FILES, SearchOption.AllDirectories);
                        FileCompare myFileCompare = new FileCompare();

                        // SequenceEqual walks both listings in order using FileCompare, so they
                        // must have the same count and match pair by pair; a difference at any
                        // position counts as a change.
                        if (stagingFiles.SequenceEqual(stagingCompareList, myFileCompare))
                        {
                            isNewStaging = false;
                            isNewApplicationData = false;
                        }
                        else
                        {
                            // Example: a snapshot of 10 files, 3 of them application data, against
                            // a new listing of 9 files with the same 3 gives isNewStaging true and
                            // isNewApplicationData false.
                            IEnumerable<FileInfo> applicationDataCompareList = stagingInfo.GetFiles(FileMask.APPLICATION_DATA, SearchOption.AllDirectories);
                            FileCompare fileCompareAppData = new FileCompare();

                            // The full listings differ, but the application-data subset matches.
                            // Nothing new was copied, so the sync deleted files that are not
                            // application data; staging changed and the compare folder is rebuilt.
                            if (applicationDataFiles.SequenceEqual(applicationDataCompareList, fileCompareAppData))
                            {
                                isNewStaging = true;
                                isNewApplicationData = false;
                            }
                            else
                            {
                                isNewStaging = true;
                                isNewApplicationData = true;
                            }
                        }
                    }

                    // Called with the final flags, after staging has been refreshed and before the
                    // currency check.
                    Standard.CreateTempLocation(isNewStaging, isNewApplicationData);

                    // When the local runtime is current, DiskTools is not called and the success
                    // message is built from the display title; otherwise DiskTools processes the
                    // resource and supplies both message and result, and only a failure is logged.
                    if (Standard.LocalResourceIsCurrent())
                    {
                        Message = string.Concat(MessageStrings.LOCAL_RUNTIME_OF, Standard.StandardDisplayTitle, MessageStrings.IS_CURRENT);
                        Success = true;
                    }
                    else
                    {
                        result = DiskTools.ProcessNetworkResource(Standard);
                        Message = result.msg;
                        Success = result.success;
                        if (!Success)
                        {
                            SolutionTools.Log(string.Concat("StandardProcessor: ", Message));
                        }
                    }

                    // Runs whether or not the runtime step succeeded. It throws when staging is
                    // missing; the catch below then records a failure and replaces the message set
                    // above.
                    ProcessDesignAppFiles();
                    if (Success)
                    {
                        registry.Write(regpath, RegMsg.STATUS, RegMsg.LAST_CHECK_SUCCEEDED, RegistryValueKind.String);
                        registry.Write(regpath, RegMsg.RESULT, RegMsg.SUCCESS, RegistryValueKind.String);
                        registry.WriteLocalTimeStamp(regpath, RegMsg.TIMESTAMP, DateTime.Now);
                    }
                    else
                    {
                        registry.Write(regpath, RegMsg.STATUS, RegMsg.LAST_CHECK_FAILED, RegistryValueKind.String);
                        registry.Write(regpath, RegMsg.RESULT, RegMsg.FAILURE, RegistryValueKind.String);
                        registry.WriteLocalTimeStamp(regpath, RegMsg.TIMESTAMP, DateTime.Now);
                    }
                }
                else if (Standard.StandardInfrastructure == StandardInfrastructure.PROJECTWISE)
                {
                    // ProjectWise skips the staging snapshot, comparison and temp-location steps
                    // entirely.
                    result = DiskTools.ProcessProjectWiseResource(Standard);
                    // Design-app files are processed before Message and Success are copied from
                    // the result, so an exception here leaves the catch's message in place and the
                    // DiskTools result is never reported.
                    ProcessDesignAppFiles();
                    Message = result.msg;
                    Success = result.success;
                    if (Success)
                    {
                        registry.Write(regpath, RegMsg.STATUS, RegMsg.LAST_CHECK_SUCCEEDED, RegistryValueKind.String);
                        registry.Write(regpath, RegMsg.RESULT, RegMsg.SUCCESS, RegistryValueKind.String);
                        registry.WriteLocalTimeStamp(regpath, RegMsg.TIMESTAMP, DateTime.Now);
                    }
                    else
                    {
                        registry.Write(regpath, RegMsg.STATUS, RegMsg.LAST_CHECK_FAILED, RegistryValueKind.String);
                        registry.Write(regpath, RegMsg.RESULT, RegMsg.FAILURE, RegistryValueKind.String);
                        registry.WriteLocalTimeStamp(regpath, RegMsg.TIMESTAMP, DateTime.Now);
                    }
                }
                else if (Standard.StandardInfrastructure == StandardInfrastructure.GCP)
                {
                    // Same snapshot as in the folder branch, taken before the retriever is created
                    // so it reflects staging as it was before this download.
                    IEnumerable<FileInfo> stagingFiles = null;
                    IEnumerable<FileInfo> applicationDataFiles = null;

                    DirectoryInfo stagingLocation = new DirectoryInfo(Standard.StagingLocation);
                    if (stagingLocation.Exists)
                    {
                        stagingFiles = stagingLocation.GetFiles(FileMask.ALL_FILES, SearchOption.AllDirectories);
                        applicationDataFiles = stagingLocation.GetFiles(FileMask.APPLICATION_DATA, SearchOption.AllDirectories);
                    }
                    else
                    {
                        isNewStaging = true;
                        isNewApplicationData = true;
                    }

                    // The cloud branches follow the same order: take the snapshot, check the
                    // download, clean up staging, confirm staging exists, reject an empty staging
                    // folder, then compare.
                    GcpRetrieve gcpRetrieve = new GcpRetrieve(Standard.StandardSource, Standard.StagingLocation);

                    // The retriever's status is read right after construction; a failed download
                    // ends the check before cleanup and before any staging comparison.
                    if (!gcpRetrieve.DownloadStatusOK)
                    {
                        registry.Write(regpath, RegMsg.STATUS, RegMsg.LAST_CHECK_FAILED, RegistryValueKind.String);
                        registry.Write(regpath, RegMsg.RESULT, RegMsg.FAILURE, RegistryValueKind.String);
                        registry.WriteLocalTimeStamp(regpath, RegMsg.TIMESTAMP, DateTime.Now);
                        Message = MessageStrings.CLOUD_RESOURCE_DOWNLOAD_FAILED;
                        Success = false;
                        return;
                    }

                    // Any file removed by cleanup marks both staging and application data as new,
                    // which skips the listing comparison below.
                    gcpRetrieve.CleanupStaging();
                    if (gcpRetrieve.FilesDeleted)
                    {
                        isNewStaging = true;
                        isNewApplicationData = true;
                    }

                    // Checked after cleanup; a missing staging folder is reported with the
                    // blank-download message rather than the download-failed one.
                    if (!Directory.Exists(Standard.StagingLocation))
                    {
                        registry.Write(regpath, RegMsg.STATUS, RegMsg.LAST_CHECK_FAILED, RegistryValueKind.String);
                        registry.Write(regpath, RegMsg.RESULT, RegMsg.FAILURE, RegistryValueKind.String);
                        registry.WriteLocalTimeStamp(regpath, RegMsg.TIMESTAMP, DateTime.Now);
                        Message = MessageStrings.CLOUD_DOWNLOAD_BLANK;
                        Success = false;
                        return;
                    }

                    var folderList = Directory.GetDirectories(Standard.StagingLocation);
                    var fileList = Directory.GetFiles(Standard.StagingLocation);

                    // Only the top level is inspected, so a staging folder that holds nothing but
                    // an empty subfolder passes this test.
                    if ((folderList.Length == 0) && (fileList.Length == 0))
                    {
                        registry.Write(regpath, RegMsg.STATUS, RegMsg.LAST_CHECK_FAILED, RegistryValueKind.String);
                        registry.Write(regpath, RegMsg.RESULT, RegMsg.FAILURE, RegistryValueKind.String);
                        registry.WriteLocalTimeStamp(regpath, RegMsg.TIMESTAMP, DateTime.Now);
                        Message = MessageStrings.CLOUD_DOWNLOAD_BLANK;
                        Success = false;
                        return;
                    }
                    if (!isNewStaging && !isNewApplicationData)
                    {
                        DirectoryInfo stagingInfo = new DirectoryInfo(Standard.StagingLocation);
                        IEnumerable<FileInfo> stagingCompareList = stagingInfo.GetFiles(FileMask.ALL_FILES, SearchOption.AllDirectories);
                        FileCompare myFileCompare = new FileCompare();

                        if (stagingFiles.SequenceEqual(stagingCompareList, myFileCompare))
                        {
                            isNewStaging = false;
                            isNewApplicationData = false;
                        }
                        else
                        {
                            IEnumerable<FileInfo> applicationDataCompareList = stagingInfo.GetFiles(FileMask.APPLICATION_DATA, SearchOption.AllDirectories);
                            FileCompare fileCompareAppData = new FileCompare();

                            // For a matching application-data subset this branch sets the flags
                            // the other way round from the folder branch: a snapshot of 10 files,
                            // 3 of them application data, against a new listing of 9 with the same
                            // 3 leaves isNewStaging false and sets isNewApplicationData true.
                            if (applicationDataFiles.SequenceEqual(applicationDataCompareList, fileCompareAppData))
                            {
                                isNewStaging = false;
                                isNewApplicationData = true;
                            }
                            else
                            {
                                isNewStaging = true;
                                isNewApplicationData = true;
                            }
                        }
                    }

                    // From here on, the runtime, design-app and registry steps are the same as in
                    // the folder branch.
                    Standard.CreateTempLocation(isNewStaging, isNewApplicationData);

                    if (Standard.LocalResourceIsCurrent())
                    {
                        Message = string.Concat(MessageStrings.LOCAL_RUNTIME_OF, Standard.StandardDisplayTitle, MessageStrings.IS_CURRENT);
                        Success = true;
                    }
                    else
                    {
                        result = DiskTools.ProcessNetworkResource(Standard);
                        Message = result.msg;
                        Success = result.success;
                        if (!Success)
                        {
                            SolutionTools.Log(string.Concat("StandardProcessor: ", Message));
                        }
                    }
                    ProcessDesignAppFiles();

                    if (Success)
                    {
                        registry.Write(regpath, RegMsg.STATUS, RegMsg.LAST_CHECK_SUCCEEDED, RegistryValueKind.String);
                        registry.Write(regpath, RegMsg.RESULT, RegMsg.SUCCESS, RegistryValueKind.String);
                        registry.WriteLocalTimeStamp(regpath, RegMsg.TIMESTAMP, DateTime.Now);
                    }
                    else
                    {
                        registry.Write(regpath, RegMsg.STATUS, RegMsg.LAST_CHECK_FAILED, RegistryValueKind.String);
                        registry.Write(regpath, RegMsg.RESULT, RegMsg.FAILURE, RegistryValueKind.String);
                        registry.WriteLocalTimeStamp(regpath, RegMsg.TIMESTAMP, DateTime.Now);

                    }
                }
                else if (Standard.StandardInfrastructure == StandardInfrastructure.AZURE)
                {
                    IEnumerable<FileInfo> stagingFiles = null;
                    IEnumerable<FileInfo> applicationDataFiles = null;

                    DirectoryInfo stagingLocation = new DirectoryInfo(Standard.StagingLocation);
                    if (stagingLocation.Exists)
                    {
                        stagingFiles = stagingLocation.GetFiles(FileMask.ALL_FILES, SearchOption.AllDirectories);
                        applicationDataFiles = stagingLocation.GetFiles(FileMask.APPLICATION_DATA, SearchOption.AllDirectories);
                    }
                    else
                    {
                        isNewStaging = true;
                        isNewApplicationData = true;
                    }
                    // The Azure retriever is built through an async factory and awaited here,
                    // which is why the whole check is async; the GCP and AWS retrievers are built
                    // with plain constructors.
                    AzureRetrieve azureRetrieve = await AzureRetrieve.CreateAsync(Standard.StandardSource, Standard.StagingLocation);

                    if (!azureRetrieve.DownloadStatusOK)
                    {
                        registry.Write(regpath, RegMsg.STATUS, RegMsg.LAST_CHECK_FAILED, RegistryValueKind.String);
                        registry.Write(regpath, RegMsg.RESULT, RegMsg.FAILURE, RegistryValueKind.String);
                        registry.WriteLocalTimeStamp(regpath, RegMsg.TIMESTAMP, DateTime.Now);
                        Message = MessageStrings.CLOUD_RESOURCE_DOWNLOAD_FAILED;
                        Success = false;
                        return;
                    }

                    azureRetrieve.CleanupStaging();
                    if (azureRetrieve.FilesDeleted)
                    {
                        isNewStaging = true;
                        isNewApplicationData = true;
                    }

                    if (!Directory.Exists(Standard.StagingLocation))
                    {
                        registry.Write(regpath, RegMsg.STATUS, RegMsg.LAST_CHECK_FAILED, RegistryValueKind.String);
                        registry.Write(regpath, RegMsg.RESULT, RegMsg.FAILURE, RegistryValueKind.String);
                        registry.WriteLocalTimeStamp(regpath, RegMsg.TIMESTAMP, DateTime.Now);
                        // Azure reports both a missing and an empty staging folder with its own
                        // download-failed message, where GCP and AWS use blank-download messages.
                        Message = MessageStrings.AZURE_DOWNLOAD_FAILED;
                        Success = false;
                        return;
                    }

                    var folderList = Directory.GetDirectories(Standard.StagingLocation);
                    var fileList = Directory.GetFiles(Standard.StagingLocation);

                    if ((folderList.Length == 0) && (fileList.Length == 0))
                    {
                        registry.Write(regpath, RegMsg.STATUS, RegMsg.LAST_CHECK_FAILED, RegistryValueKind.String);
                        registry.Write(regpath, RegMsg.RESULT, RegMsg.FAILURE, RegistryValueKind.String);
                        registry.WriteLocalTimeStamp(regpath, RegMsg.TIMESTAMP, DateTime.Now);
                        Message = MessageStrings.AZURE_DOWNLOAD_FAILED;
                        Success = false;
                        return;
                    }
                    if (!isNewStaging && !isNewApplicationData)
                    {
                        DirectoryInfo stagingInfo = new DirectoryInfo(Standard.StagingLocation);
                        IEnumerable<FileInfo> stagingCompareList = stagingInfo.GetFiles(FileMask.ALL_FILES, SearchOption.AllDirectories);
                        FileCompare myFileCompare = new FileCompare();

                        if (stagingFiles.SequenceEqual(stagingCompareList, myFileCompare))
                        {
                            isNewStaging = false;
                            isNewApplicationData = false;
                        }
                        else
                        {
                            IEnumerable<FileInfo> applicationDataCompareList = stagingInfo.GetFiles(FileMask.APPLICATION_DATA, SearchOption.AllDirectories);
                            FileCompare fileCompareAppData = new FileCompare();

                            // A matching application-data subset sets the same flags as in the GCP
                            // branch.
                            if (applicationDataFiles.SequenceEqual(applicationDataCompareList, fileCompareAppData))
                            {
                                isNewStaging = false;
                                isNewApplicationData = true;
                            }
                            else
                            {
                                isNewStaging = true;
                                isNewApplicationData = true;
                            }
                        }
                    }

                    Standard.CreateTempLocation(isNewStaging, isNewApplicationData);

                    if (Standard.LocalResourceIsCurrent())
                    {
                        Message = string.Concat(MessageStrings.LOCAL_RUNTIME_OF, Standard.StandardDisplayTitle, MessageStrings.IS_CURRENT);
                        Success = true;
                    }
                    else
                    {
                        result = DiskTools.ProcessNetworkResource(Standard);
                        Message = result.msg;
                        Success = result.success;
                        if (!Success)
                        {
                            SolutionTools.Log(string.Concat("StandardProcessor: ", Message));
                        }
                    }
                    ProcessDesignAppFiles();
                    if (Success)
                    {
                        registry.Write(regpath, RegMsg.STATUS, RegMsg.LAST_CHECK_SUCCEEDED, RegistryValueKind.String);
                        registry.Write(regpath, RegMsg.RESULT, RegMsg.SUCCESS, RegistryValueKind.String);
                        registry.WriteLocalTimeStamp(regpath, RegMsg.TIMESTAMP, DateTime.Now);
                    }
                    else
                    {
                        registry.Write(regpath, RegMsg.STATUS, RegMsg.LAST_CHECK_FAILED, RegistryValueKind.String);
                        registry.Write(regpath, RegMsg.RESULT, RegMsg.FAILURE, RegistryValueKind.String);
                        registry.WriteLocalTimeStamp(regpath, RegMsg.TIMESTAMP, DateTime.Now);

                    }
                }


                else if (Standard.StandardInfrastructure == StandardInfrastructure.AWS)
                {
                    IEnumerable<FileInfo> stagingFiles = null;
                    IEnumerable<FileInfo> applicationDataFiles = null;
                    DirectoryInfo stagingLocation = new DirectoryInfo(Standard.StagingLocation);
                    if (stagingLocation.Exists)
                    {
                        stagingFiles = stagingLocation.GetFiles(FileMask.ALL_FILES, SearchOption.AllDirectories);
                        applicationDataFiles = stagingLocation.GetFiles(FileMask.APPLICATION_DATA, SearchOption.AllDirectories);
                    }
                    else
                    {
                        isNewStaging = true;
                        isNewApplicationData = true;
                    }

                    // Follows the GCP sequence with the AWS retriever; a missing or empty staging
                    // folder is reported with the Amazon blank-download message.
                    AwsRetrieve awsRetrieve = new AwsRetrieve(Standard.StandardSource, Standard.StagingLocation);

                    if (!awsRetrieve.DownloadStatusOK)
                    {
                        registry.Write(regpath, RegMsg.STATUS, RegMsg.LAST_CHECK_FAILED, RegistryValueKind.String);
                        registry.Write(regpath, RegMsg.RESULT, RegMsg.FAILURE, RegistryValueKind.String);
                        registry.WriteLocalTimeStamp(regpath, RegMsg.TIMESTAMP, DateTime.Now);
                        Message = MessageStrings.CLOUD_RESOURCE_DOWNLOAD_FAILED;
                        Success = false;
                        return;
                    }

                    awsRetrieve.CleanupStaging();
                    if (awsRetrieve.FilesDeleted)
                    {
                        isNewStaging = true;
                        isNewApplicationData = true;
                    }

                    if (!Directory.Exists(Standard.StagingLocation))
                    {
                        registry.Write(regpath, RegMsg.STATUS, RegMsg.LAST_CHECK_FAILED, RegistryValueKind.String);
                        registry.Write(regpath, RegMsg.RESULT, RegMsg.FAILURE, RegistryValueKind.String);
                        registry.WriteLocalTimeStamp(regpath, RegMsg.TIMESTAMP, DateTime.Now);
                        Message = MessageStrings.AMAZON_DOWNLOAD_BLANK;
                        Success = false;
                        return;
                    }

                    var folderList = Directory.GetDirectories(Standard.StagingLocation);
                    var fileList = Directory.GetFiles(Standard.StagingLocation);

                    if ((folderList.Length == 0) && (fileList.Length == 0))
                    {
                        registry.Write(regpath, RegMsg.STATUS, RegMsg.LAST_CHECK_FAILED, RegistryValueKind.String);
                        registry.Write(regpath, RegMsg.RESULT, RegMsg.FAILURE, RegistryValueKind.String);
                        registry.WriteLocalTimeStamp(regpath, RegMsg.TIMESTAMP, DateTime.Now);
                        Message = MessageStrings.AMAZON_DOWNLOAD_BLANK;
                        Success = false;
                        return;
                    }

                    if (!isNewStaging && !isNewApplicationData)
                    {
                        DirectoryInfo stagingInfo = new DirectoryInfo(Standard.StagingLocation);
                        IEnumerable<FileInfo> stagingCompareList = stagingInfo.GetFiles(FileMask.ALL_FILES, SearchOption.AllDirectories);
                        FileCompare myFileCompare = new FileCompare();

                        if (stagingFiles.SequenceEqual(stagingCompareList, myFileCompare))
                        {
                            isNewStaging = false;
                            isNewApplicationData = false;
                        }
                        else
                        {
                            IEnumerable<FileInfo> applicationDataCompareList = stagingInfo.GetFiles(FileMask.APPLICATION_DATA, SearchOption.AllDirectories);
                            FileCompare fileCompareAppData = new FileCompare();

                            if (applicationDataFiles.SequenceEqual(applicationDataCompareList, fileCompareAppData))
                            {
                                isNewStaging = false;
                                isNewApplicationData = true;
                            }
                            else
                            {
                                isNewStaging = true;
                                isNewApplicationData = true;
                            }
                        }
                    }

                    Standard.CreateTempLocation(isNewStaging, isNewApplicationData);
                    if (Standard.LocalResourceIsCurrent())
                    {
                        Message = string.Concat(MessageStrings.LOCAL_RUNTIME_OF, Standard.StandardDisplayTitle, MessageStrings.IS_CURRENT);
                        Success = true;
                    }
                    else
                    {
                        result = DiskTools.ProcessNetworkResource(Standard);
                        Message = result.msg;
                        Success = result.success;
                        if (!Success)
                        {
                            SolutionTools.Log(string.Concat("StandardProcessor: ", Message));
                        }
                    }

                    ProcessDesignAppFiles();
                    if (Success)
                    {
                        registry.Write(regpath, RegMsg.STATUS, RegMsg.LAST_CHECK_SUCCEEDED, RegistryValueKind.String);
                        registry.Write(regpath, RegMsg.RESULT, RegMsg.SUCCESS, RegistryValueKind.String);
                        registry.WriteLocalTimeStamp(regpath, RegMsg.TIMESTAMP, DateTime.Now);
                    }
                    else
                    {
                        registry.Write(regpath, RegMsg.STATUS, RegMsg.LAST_CHECK_FAILED, RegistryValueKind.String);
                        registry.Write(regpath, RegMsg.RESULT, RegMsg.FAILURE, RegistryValueKind.String);
                        registry.WriteLocalTimeStamp(regpath, RegMsg.TIMESTAMP, DateTime.Now);

                    }
                }

                // Reached after any branch completes normally, and also when the infrastructure
                // matches none of them, in which case the registry status stays STARTED.
                return;
            }

            catch (Exception ex)
            {
                // Any exception in the try block, including the missing-staging exception from
                // ProcessDesignAppFiles and any error from a retriever, is recorded as a failed
                // check. The full exception is logged, but Message receives only its message text.
                registry.Write(regpath, RegMsg.STATUS, RegMsg.LAST_CHECK_FAILED, RegistryValueKind.String);
                registry.Write(regpath, RegMsg.RESULT, RegMsg.FAILURE, RegistryValueKind.String);
                registry.WriteLocalTimeStamp(regpath, RegMsg.TIMESTAMP, DateTime.Now);
                SolutionTools.Log(string.Concat(UserMessageFrags.APP_ERR, ex));
                Message = ex.Message;
                Success = false;
                return;
            }
        }
        /// <summary>
        /// Applies design-app configuration for each file directly inside staging; subfolders are
        /// not searched because GetFiles is called without a search option. A missing staging
        /// folder is logged and thrown rather than skipped, so the caller records a failed check.
        /// </summary>
        private void ProcessDesignAppFiles()
        {
            DirectoryInfo stagingLocation = new DirectoryInfo(Standard.StagingLocation);
            if (!stagingLocation.Exists)
            {
                SolutionTools.Log(MessageStrings.STAGING_FOLDER_MISSING);
                throw new DirectoryNotFoundException(MessageStrings.STAGING_FOLDER_MISSING);
            }
            foreach (var f in stagingLocation.GetFiles())
            {
                // The three tests are separate ifs, so a file whose name contains more than one
                // marker goes to each matching handler, in this order. String.Contains compares
                // ordinally and is case-sensitive.
                if (f.Name.Contains(DesignApps.AUTODESK))
                {
                    var mgr = new DesignAppComposer(f.FullName, Standard.WorkingInProjectWise);
                    mgr.ProcessAutodeskConfigurations();
                }

                if (f.Name.Contains(DesignApps.BENTLEY_CE))
                {
                    var mgr = new BentleyCeInstructions(f.FullName);
                    // Setting the standard id may fail; any exception from the setter is swallowed
                    // and the remaining settings are still applied.
                    try
                    {
                        mgr.HarmonyStandardId = Standard.StandardId;
                    }
                    catch
                    {

                    }
                    mgr.ProjectWiseStatus = Standard.WorkingInProjectWise;
                    // The worksets root override applies only outside ProjectWise. A null or empty
                    // override from XmlTools leaves the handler's own value, and a non-empty one
                    // gets a trailing backslash before it is assigned.
                    if (!Standard.WorkingInProjectWise)
                    {
                        string newRoot = XmlTools.GetBentleyWorksetsRootOverride(Standard.StandardId);
                        if (!string.IsNullOrEmpty(newRoot))
                        {
                            mgr.UstnWorksetsRootNoPwValueOverride = SolutionTools.EnsurePathEndsWithBackSlash(newRoot);
                        }
                    }
                    mgr.ProcessBentleyCeInstructions();
                }
                // Uses the same composer class as the Autodesk case but a different processing
                // call.
                if (f.Name.Contains(DesignApps.BENTLEY_ORD_SS))
                {
                    var mgr = new DesignAppComposer(f.FullName, Standard.WorkingInProjectWise);
                    mgr.ProcessBentleyOrdSs();
                }
            }

            return;
        }

        #endregion
    }
}
