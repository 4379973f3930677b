/*
 * Holds one standard's metadata and turns it into four folders: a source, a local staging copy, a
 * compare folder built from staging, and the target. InitializeLocations must run after the
 * properties are set and before any other method, because the location fields stay null until
 * then. StagingResourceIsCurrent checks source against staging. CreateTempLocation rebuilds or
 * updates compare from staging, and LocalResourceIsCurrent then checks compare against the target.
 * All file work is done synchronously on the calling thread.
 */
using Harmony.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Harmony.Desktop
{
    public class ResourceItem
    {
        string _sourceLocation;
        string _stagingLocation;
        string _targetLocation;
        string _compareLocation;

        string _organizationId;
        string _organizationName;
        string _standardId;
        string _standardTitle;
        string _standardDisplayTitle;
        string _standardVersion;
        string _standardStatus;
        string _standardInfrastructure;
        string _standardVendor;
        string _standardApplication;
        string _standardSource;
        string _standardTarget;
        string _standardDescription;
        bool _workingInProjectWise;

        public ResourceItem()
        {
            WorkingInProjectWise = false;
        }

        #region "Public Get Set Properties"

        public string OrganizationId
        {
            get { return _organizationId; }
            set { _organizationId = value; }
        }

        public string OrganizationName
        {
            get { return _organizationName; }
            set { _organizationName = value; }
        }

        public string StandardId
        {
            get { return _standardId; }
            set { _standardId = value; }
        }

        public string StandardTitle
        {
            get { return _standardTitle; }
            set { _standardTitle = value; }
        }

        public string StandardDisplayTitle
        {
            get { return _standardDisplayTitle; }
            set { _standardDisplayTitle = value; }
        }

        public string StandardVersion
        {
            get { return _standardVersion; }
            set { _standardVersion = value; }
        }

        public string StandardStatus
        {
            get { return _standardStatus; }
            set { _standardStatus = value; }
        }

        public string StandardInfrastructure
        {
            get { return _standardInfrastructure; }
            set { _standardInfrastructure = value; }
        }

        public string StandardVendor
        {
            get { return _standardVendor; }
            set { _standardVendor = value; }
        }

        public string StandardApplication
        {
            get { return _standardApplication; }
            set { _standardApplication = value; }
        }

        public string StandardSource
        {
            get { return _standardSource; }
            set { _standardSource = value; }
        }

        public string StandardTarget
        {
            get { return _standardTarget; }
            set { _standardTarget = value; }
        }

        public string StandardDescription
        {
            get { return _standardDescription; }
            set { _standardDescription = value; }
        }

        public bool WorkingInProjectWise
        {
            get { return _workingInProjectWise; }
            set { _workingInProjectWise = value; }
        }

        /// <summary>
        /// The four location properties have no setter; InitializeLocations is the only place that
        /// assigns them.
        /// </summary>
        public string SourceLocation
        {
            get { return _sourceLocation; }
        }

        public string StagingLocation
        {
            get { return _stagingLocation; }
        }

        public string TargetLocation
        {
            get { return _targetLocation; }
        }

        public string CompareLocation
        {
            get { return _compareLocation; }
        }

        #endregion

        /// <summary>
        /// StandardSource, StandardTitle and StandardTarget must be non-null, since Split,
        /// Path.Combine and ExpandEnvironmentVariables throw on null. The title test is an ordinal,
        /// case-sensitive match against the text after the last backslash.
        /// </summary>
        public void InitializeLocations()
        {
            // When files are being copied from a network share, the title can already be included in the source.
            if (StandardTitle != StandardSource.Split(Convert.ToChar(@"\")).Last())
            {
                // For source "\\srv\std" and title "Roads" this gives "\\srv\std\Roads". For
                // source "\\srv\std\Roads" the last segment equals the title, so the source is
                // kept as it is.
                _sourceLocation = Path.Combine(StandardSource, StandardTitle);
            }
            else
            {
                _sourceLocation = StandardSource;
            }

            // Expansion runs after the title is appended, so "%ROOT%\std" resolves, and any %NAME%
            // inside the title is expanded as well.
            _sourceLocation = Environment.ExpandEnvironmentVariables(_sourceLocation);

            // Staging, target and compare folders are each named by StandardTitle under their own
            // root, so titles must be unique among standards.
            _stagingLocation = Path.Combine(GlobalVariables.localStagingPath, StandardTitle);

            // Only the target root is expanded before combining; the staging and compare roots
            // come from globals and are used as they are.
            string expandedTarget = Environment.ExpandEnvironmentVariables(StandardTarget);
            _targetLocation = Path.Combine(expandedTarget, StandardTitle);

            _compareLocation = Path.Combine(GlobalVariables.localComparePath, StandardTitle);
        }

        #region "Forced Overwrite Functions"

        /// <summary>
        /// Zip files are extracted into the destination folder instead of being copied.
        /// ExtractToDirectory throws if an entry already exists there, so callers first clear the
        /// destination.
        /// </summary>
        private static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);

            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + sourceDirName);
            }

            // Subfolders are listed before the destination is created, so a destination nested
            // inside the source is not copied into itself.
            DirectoryInfo[] dirs = dir.GetDirectories();
            Directory.CreateDirectory(destDirName);

            foreach (FileInfo file in dir.GetFiles())
            {
                // The extension match is case-sensitive, so a ".ZIP" file is copied as a file
                // rather than extracted.
                if (file.Extension == ".zip") // The staging area is unzipping files when there are subdirectories.
                {
                    // Entries land directly in destDirName, not in a folder named after the
                    // archive, so they merge with the plain files copied beside them.
                    ZipFile.ExtractToDirectory(file.FullName, destDirName);
                }
                else
                {
                    string tempPath = Path.Combine(destDirName, file.Name);
                    // Overwrite is on, so a same-named file already in the destination is
                    // replaced.
                    file.CopyTo(tempPath, true);
                }
            }

            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    // Only folders are filtered by the hidden attribute; hidden files inside
                    // copied folders are still copied.
                    if ((subdir.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden)  // don't copy hidden folders
                    {
                        string tempPath = Path.Combine(destDirName, subdir.Name);
                        DirectoryCopy(subdir.FullName, tempPath, copySubDirs);
                    }
                }
            }
        }

        /// <summary>
        /// This copies over the existing compare folder without extracting zips, for refreshes
        /// where only non-zip files changed. A subfolder that compare lacks yet is created.
        /// </summary>
        private static void CompareCopy(string sourceContentLocation, string destDirName, bool copySubDirs)
        {
            DirectoryInfo dir = new DirectoryInfo(sourceContentLocation);

            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + sourceContentLocation);
            }

            DirectoryInfo[] dirs = dir.GetDirectories();
            Directory.CreateDirectory(destDirName);

            // Nothing is deleted here, so files removed from staging and previously extracted zip
            // contents both remain in compare.
            foreach (FileInfo file in dir.GetFiles())
            {
                if (file.Extension != ".zip")
                {
                    string tempPath = Path.Combine(destDirName, file.Name);
                    file.CopyTo(tempPath, true);
                }
            }

            if (copySubDirs)
            {
                // Unlike DirectoryCopy, hidden subfolders are not skipped here.
                foreach (DirectoryInfo subdir in dirs)
                {
                    string tempPath = Path.Combine(destDirName, subdir.Name);
                    CompareCopy(subdir.FullName, tempPath, copySubDirs);

                }
            }
        }

        #endregion

        /// <summary>
        /// SequenceEqual compares in enumeration order, so the same files listed in a different
        /// order count as different. The reversed second call is redundant, because SequenceEqual
        /// already fails on differing counts.
        /// </summary>
        private bool DirectoryCompare(string contentLocation, string compareLocation)
        {
            var contentDir = new DirectoryInfo(contentLocation);
            var compareDir = new DirectoryInfo(compareLocation);

            // Both sides are listed recursively. A missing folder makes GetFiles throw, and this
            // method does not catch it.
            var contentFiles = contentDir.GetFiles("*.*", SearchOption.AllDirectories);
            var compareFiles = compareDir.GetFiles("*.*", SearchOption.AllDirectories);
            var fileCompare = new FileCompare();
            var filesEqual1 = contentFiles.SequenceEqual(compareFiles, fileCompare);
            var filesEqual2 = compareFiles.SequenceEqual(contentFiles, fileCompare);
            if (filesEqual1 & filesEqual2)
                return true;
            else
                return false;
        }

        public bool StagingResourceIsCurrent()
        {
            // The result is false unless the comparison runs and matches, so a missing staging
            // folder or a Desktop standard both read as out of date.
            bool sourceIsCurrent = false;

            if (!Directory.Exists(_stagingLocation))
            {
                return false;
            }

            // Desktop standards are never reported as current, so they are always treated as
            // needing a refresh.
            if (StandardInfrastructure != "Desktop")
            {
                // Exceptions from a missing or unreachable source propagate to the caller.
                sourceIsCurrent = DirectoryCompare(_sourceLocation, _stagingLocation);
            }

            return sourceIsCurrent;
        }

        /// <summary>
        /// Returns false only when a copy step throws; true means compare was rebuilt, updated, or
        /// left alone.
        /// </summary>
        public bool CreateTempLocation(bool zipsNeedRefreshed, bool otherFilesNeedRefreshed)
        {
            DirectoryInfo dirInfo = new DirectoryInfo(_compareLocation);

            // A full rebuild happens when the compare folder is missing, empty, or zips changed.
            // It builds a sibling "temp" folder and swaps it in, so a failed copy leaves the old
            // compare folder in place.
            if (!dirInfo.Exists || (SolutionTools.IsDirectoryEmpty(dirInfo)) || (zipsNeedRefreshed))
            {
                try
                {
                    // For compare "C:\cmp\Roads" the temp folder is "C:\cmp\Roadstemp". A leftover
                    // from an earlier run is removed first so zip extraction starts from an empty
                    // folder.
                    string tempLocation = _compareLocation + "temp";
                    if (Directory.Exists(tempLocation))
                    {
                        Directory.Delete(tempLocation, true);
                    }

                    DirectoryCopy(StagingLocation, tempLocation, true);

                    // The old compare folder has to go before the move, because Directory.Move
                    // fails when the destination already exists.
                    if (dirInfo.Exists)
                    {
                        Directory.Delete(_compareLocation, true);
                    }
                    Directory.Move(tempLocation, _compareLocation);
                    Directory.CreateDirectory(_compareLocation);
                    return true;
                }
                catch (Exception ex)
                {
                    SolutionTools.Log("Copy to Compare Location failed : " + ex.Message);
                    return false;
                }
            }
            else
            {
                try
                {
                    // When neither zips nor other files need refreshing and compare already has
                    // content, nothing is copied and the method still reports success.
                    if (otherFilesNeedRefreshed)
                    {
                        CompareCopy(StagingLocation, CompareLocation, true);
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    SolutionTools.Log("Copy to Compare Location failed : " + ex.Message);
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// This checks the target against the compare folder, not against staging, because compare
        /// holds the extracted zip contents.
        /// </summary>
        public bool LocalResourceIsCurrent()
        {
            // A missing target reports not current, so the caller installs it in full.
            if (!Directory.Exists(_targetLocation))
            {
                return false;
            }
            else
            {
                return DirectoryCompare(_compareLocation, _targetLocation);
            }
        }

        public bool IsStandardValid()
        {
            bool isValid;
            // Whitespace-only values pass this check. StandardTitle and StandardId are not
            // checked, even though InitializeLocations builds paths from the title.
            if (string.IsNullOrEmpty(StandardSource) || string.IsNullOrEmpty(StandardDisplayTitle) || string.IsNullOrEmpty(StandardTarget) || string.IsNullOrEmpty(StandardInfrastructure) || string.IsNullOrEmpty(StandardStatus))
            {
                isValid = false;
            }
            else
            {
                isValid = true;
            }

            return isValid;
        }
    }
}
