using Harmony.Common;
using Harmony.ProjectWise.Retrieve;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace Harmony.Desktop
{
    public class DiskTools
    {
        public DiskTools()
        {

        }

        /// <summary>
        /// Deletes the target, staging and compare folders in that order. The first failure is
        /// logged and stops the rest, so later folders can be left on disk.
        /// </summary>
        public static void RemoveLocalResource(ResourceItem resource)
        {
            try
            {
                if (System.IO.Directory.Exists(resource.TargetLocation))
                {
                    System.IO.Directory.Delete(resource.TargetLocation, true);

                }
                if (System.IO.Directory.Exists(resource.StagingLocation))
                {
                    System.IO.Directory.Delete(resource.StagingLocation, true);
                }
                if (System.IO.Directory.Exists(resource.CompareLocation))
                {
                    System.IO.Directory.Delete(resource.CompareLocation, true);
                }
            }
            catch (Exception ex)
            {
                Harmony.Common.SolutionTools.Log($"RemoveLocalResource threw an exception {ex.Message}");
            }
        }
        /// <summary>
        /// Copies files without checking overwriteFiles; CopyTo is always called with overwrite
        /// true, and the flag is only passed on to the recursion.
        /// </summary>
        private static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs, bool overwriteFiles)
        {
            // Expand environment variables in the destination path
            destDirName = Environment.ExpandEnvironmentVariables(destDirName);

            // Get the source directory info
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException($"Source directory not found: {sourceDirName}");
            }

            // Prepare all source files and subdirectories
            DirectoryInfo[] dirs = dir.GetDirectories();

            // Ensure the destination directory exists
            if (!new DirectoryInfo(destDirName).Exists)
            {
                try
                {
                    Directory.CreateDirectory(destDirName);
                }
                catch
                {
                    Harmony.Common.SolutionTools.Log($"Could not access or create destination directory: {destDirName}");
                    throw new DirectoryNotFoundException($"Could not access or create destination directory: {destDirName}");
                }
            }

            // Copy all files to the destination directory (overwrite if needed)
            foreach (FileInfo file in dir.GetFiles())
            {
                string tempPath = Path.Combine(destDirName, file.Name);
                file.CopyTo(tempPath, true);
            }
            // If copying subdirectories, recursively copy them
            if (copySubDirs)
            {
                foreach (DirectoryInfo subDir in dirs)
                {
                    string tempSubDirPath = Path.Combine(destDirName, subDir.Name);
                    DirectoryCopy(subDir.FullName, tempSubDirPath, copySubDirs, overwriteFiles);
                }
            }
        }
        /// <summary>
        /// Swaps the compare folder into the target folder. targetDirectory is built but not
        /// used.
        /// </summary>
        public static (string message, bool status) ProcessNetworkResource(ResourceItem resource)
        {
            try
            {
                var targetDirectory = new System.IO.DirectoryInfo(resource.TargetLocation);

                // Safely swap backup
                if (!Harmony.Common.SolutionTools.SafeReplaceDirectory(resource.TargetLocation, resource.CompareLocation, out string err))
                {
                    return (message: "Access to target folder is denied. It might be opened in an Explorer window from earlier. Please close it.", status: false);
                }

                return (message: "The local copy of " + resource.StandardTitle + " is now up to date.", status: true);
            }
            catch (Exception ex)
            {
                return (message: ex.Message, status: false);
            }
        }
        /// <summary>
        /// Exports the ProjectWise resource into staging and compares the staging file lists from
        /// before and after the export. The result picks whether CreateTempLocation clears staging,
        /// compare, both or neither before the target folder is swapped.
        /// </summary>
        public static (string message, bool status) ProcessProjectWiseResource(ResourceItem resource)
        {
            bool deleteStaging = false;
            bool deleteCompare = false;

            try
            {
                var stagingDirectory = new System.IO.DirectoryInfo(resource.StagingLocation);
                // Null here means the staging folder did not exist before the export. Setting both
                // delete flags below makes sure the later comparisons never use these null arrays.
                var stagingFiles = stagingDirectory.Exists ? stagingDirectory.GetFiles("*.*", System.IO.SearchOption.AllDirectories) : null;
                var stagingPwfFolderFiles = stagingDirectory.Exists ? stagingDirectory.GetFiles("*.pwf", System.IO.SearchOption.AllDirectories) : null;
                if (stagingFiles == null)
                {
                    //means directory doesn't exist (because it never did)
                    deleteStaging = deleteCompare = true;
                }

                var pwResourceExporter = new PWResourceExporter();
                // StandardSource is "datasource\path": the part before the first backslash is the
                // datasource and the rest is the resource. With no backslash, IndexOf gives -1 and
                // the whole string becomes the resource.
                pwResourceExporter.DatasourceName = resource.StandardSource.Split('\\').First();

                pwResourceExporter.ExportLocation = resource.StagingLocation;

                pwResourceExporter.ResourceToExport = resource.StandardSource.Substring(resource.StandardSource.IndexOf('\\') + 1);
                pwResourceExporter.ExportPWResource();


                if (!pwResourceExporter.Status)
                {
                    return (message: "DesignSolutions is either not totally loaded yet or some files in the PW folder have not been checked in by the owner.", status: false);
                }

                if (pwResourceExporter.FilesDeleted)
                {
                    deleteStaging = deleteCompare = true;
                }
                if (deleteCompare == false && deleteStaging == false)
                {
                    var updatedStagingDirectory = new System.IO.DirectoryInfo(resource.StagingLocation);
                    var updatedStagingFiles = updatedStagingDirectory.GetFiles("*.*", System.IO.SearchOption.AllDirectories);

                    FileCompare fileCompare = new FileCompare();
                    // Compares file by file in enumeration order with FileCompare, so the same
                    // files listed in a different order count as a change.
                    if (stagingFiles.SequenceEqual(updatedStagingFiles, fileCompare))
                    {
                        deleteStaging = false;
                        deleteCompare = false;
                    }
                    else
                    {
                        var stagingFileCount = stagingFiles.Count();
                        var updatedStagingFileCount = updatedStagingFiles.Count();
                        // Fewer files after the export means some were removed on the server, so
                        // staging is rebuilt.
                        if (updatedStagingFileCount < stagingFileCount)
                        {
                            deleteStaging = true;
                        }
                        else
                        {
                            var updatedStagingPwfFolderFiles = updatedStagingDirectory.GetFiles("*.pwf", System.IO.SearchOption.AllDirectories);
                            FileCompare pwfFileCompare = new FileCompare();
                            var updatedStagingPwfFolderFileCount = updatedStagingPwfFolderFiles.Count();
                            var stagingPwfFolderFileCount = stagingPwfFolderFiles.Count();
                            if (updatedStagingPwfFolderFileCount != stagingPwfFolderFileCount)
                            {
                                deleteStaging = true;
                            }
                            else if (stagingPwfFolderFiles.SequenceEqual(updatedStagingPwfFolderFiles, pwfFileCompare))
                            {
                                // Some of what is on the server is actually on the local drive
                                // Reason: Those pwf folder files are on BIM 360/ACC/PW local drives and always update
                                // from what is on the server. It is not reasonable to assume the local hard drive has just
                                // the pwf files updated and not more.
                                deleteStaging = false;
                                // Only the .pwf files match while other files changed, so the
                                // compare folder is rebuilt and staging is kept.
                                deleteCompare = true;
                            }
                            else
                            {
                                deleteStaging = true;
                                deleteCompare = true;
                            }
                        }
                    }
                }

                resource.CreateTempLocation(deleteStaging, deleteCompare);

                // When the local copy is current the swap is skipped and the function returns
                // success.
                if (resource.LocalResourceIsCurrent())
                {
                    return (message: "No changes to " + resource.StandardDisplayTitle + " and files were also removed from designated staging folder.", status: true);
                }
                else
                {
                    System.IO.DirectoryInfo targetDirectory = new System.IO.DirectoryInfo(resource.TargetLocation); // has files - should be last saved

                    // Safely swap backup
                    if (!Harmony.Common.SolutionTools.SafeReplaceDirectory(resource.TargetLocation, resource.CompareLocation, out string err))
                    {
                        return (message: "Access to target folder is denied. It might be opened in an Explorer window from earlier. Please close it.", status: false);
                    }
                }
                return (message: "The local copy of " + resource.StandardTitle + " is now up to date.", status: true);

            }
            catch (Exception ex)
            {
                return (message: ex.Message, status: false);
            }
        }
        /// <summary>The os-based directory XML file exists in each application resource file in ProjectWise</summary>
        public static void ProcessDesignAppConfigurations(ResourceItem resource, bool workingInProjectWise)
        {
            System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo(resource.CompareLocation); // has files - should be last saved

            if (!dirInfo.Exists)
            {
                throw new DirectoryNotFoundException("Sorry for about but someone made a mistake. 'DesignAppComposer' received an invalid source directory. Please notify cad.support@standards.example.");
            }

            // Get the files in the source directory and copy to the destination directory
            foreach (FileInfo file in dirInfo.GetFiles())
            {
                // A file name holding more than one of the three patterns goes through each
                // matching branch. If an earlier branch deleted the file, the later branch finds
                // no staged copy and deletes the target copy again.
                if (file.Name.Contains("Autodesk "))
                {
                    var stagedFile = System.IO.Path.Combine(resource.StagingLocation, file.Name); // full path
                    if (System.IO.File.Exists(stagedFile) == false)
                    {
                        // this is necessary because the renamed xml file causes the local harmony copy to not delete from the local hard drive
                        // nothing bad can actually happen but it will sit there forever as "still out of date" each time a user starts HarmonyCAD
                        var destination = System.IO.Path.Combine(resource.TargetLocation, file.Name); // full path
                        if (System.IO.File.Exists(destination))
                        {
                            System.IO.File.Delete(destination);
                        }
                        file.Delete();
                    }
                    else
                    {
                        Harmony.DesignApps.DesignAppComposer mgr = new Harmony.DesignApps.DesignAppComposer(stagedFile, workingInProjectWise);
                        mgr.ProcessAutodeskConfigurations();
                    }
                }

                if (file.Name.Contains("OpenRoads"))
                {
                    var stagedFile = System.IO.Path.Combine(resource.StagingLocation, file.Name); // full path
                    if (System.IO.File.Exists(stagedFile) == false)
                    {
                        // this is necessary because the renamed xml file causes the local harmony copy to not delete from the local hard drive
                        // nothing bad can actually happen but it will sit there forever as "still out of date" each time a user starts HarmonyCAD
                        var destination = System.IO.Path.Combine(resource.TargetLocation, file.Name); // full path
                        if (System.IO.File.Exists(destination))
                        {
                            System.IO.File.Delete(destination);
                        }
                        file.Delete();
                    }
                    else
                    {
                        Harmony.DesignApps.BentleyCeInstructions mgr = new Harmony.DesignApps.BentleyCeInstructions(stagedFile)
                        {
                            ProjectWiseStatus = workingInProjectWise
                        };
                        mgr.ProcessBentleyCeInstructions();
                    }
                }
                if (file.Name.Contains("OpenSite-Designer-cfg"))
                {
                    var stagedFile = System.IO.Path.Combine(resource.StagingLocation, file.Name); // full path
                    if (System.IO.File.Exists(stagedFile) == false)
                    {
                        // this is necessary because the renamed xml file causes the local harmony copy to not delete from the local hard drive
                        // nothing bad can actually happen but it will sit there forever as "still out of date" each time a user starts HarmonyCAD
                        var destination = System.IO.Path.Combine(resource.TargetLocation, file.Name); // full path
                        if (System.IO.File.Exists(destination))
                        {
                            System.IO.File.Delete(destination);
                        }
                        file.Delete();
                    }
                    else
                    {
                        Harmony.DesignApps.DesignAppComposer mgr = new Harmony.DesignApps.DesignAppComposer(stagedFile, workingInProjectWise);
                        mgr.ProcessBentleyOrdSs();
                    }
                }
            }
        }
        /// <summary>
        /// Returns an empty list when the folder is missing. Only top-level files are read, not
        /// subfolders.
        /// </summary>
        public static List<Harmony.DesignApps.AutodeskProfileInfo> GetAutodeskProfileInfos(string stagingLocation)
        {
            List<Harmony.DesignApps.AutodeskProfileInfo> apiList = new List<Harmony.DesignApps.AutodeskProfileInfo> { };

            var sourcedirectory = new System.IO.DirectoryInfo(stagingLocation);
            if (!sourcedirectory.Exists)
            {
                return apiList;
            }

            // Get the files in the source directory and copy to the destination directory
            foreach (var file in sourcedirectory.GetFiles())
            {
                if (file.Name.Contains("Autodesk "))
                {
                    apiList.Add(XmlTools.GetAutodeskProfileInfo(file.FullName));
                }
            }
            return apiList;
        }
        /// <summary>
        /// Matches the same OpenRoads and OpenSite-Designer-cfg name patterns as
        /// ProcessDesignAppConfigurations, and again reads only top-level files.
        /// </summary>
        public static List<Harmony.DesignApps.BentleyConfigInfo> GetBentleyConfigInfos(string stagingLocation)
        {
            List<Harmony.DesignApps.BentleyConfigInfo> configInfos = new List<Harmony.DesignApps.BentleyConfigInfo> { };

            var sourcedirectory = new System.IO.DirectoryInfo(stagingLocation);
            if (!sourcedirectory.Exists)
            {
                return configInfos;
            }

            // Get the files in the source directory and copy to the destination directory
            foreach (var file in sourcedirectory.GetFiles())
            {
                if (file.Name.Contains("OpenRoads") || file.Name.Contains("OpenSite-Designer-cfg"))
                {
                    configInfos.Add(XmlTools.GetBentleyConfigInfo(file.FullName));
                }
            }
            return configInfos;
        }
    }
}
