using Harmony.Common;

namespace Harmony.Desktop
{
    /// <summary>
    /// Registry value names and values that record a standard's last check, under
    /// XmlPath.ROOT + its id: the persisted names and values GlobalVariables holds. A check that
    /// ended is complete; its outcome says whether it succeeded.
    /// </summary>
    public static class RegMsg
    {
        public const string STATUS = GlobalVariables.STATUS;
        public const string STARTED = GlobalVariables.PROCESSING;
        public const string LAST_CHECK_FAILED = GlobalVariables.COMPLETE;
        public const string LAST_CHECK_SUCCEEDED = GlobalVariables.COMPLETE;
        public const string RESULT = GlobalVariables.OUTCOME;
        public const string FAILURE = GlobalVariables.FAIL;
        public const string SUCCESS = GlobalVariables.SUCCESS;
        public const string TIMESTAMP = GlobalVariables.TIME_PROCESSED;
    }

    /// <summary>
    /// The registry key under which each standard's values are kept: the key that
    /// RegistryHandler.ClearStandardsSubKeys clears.
    /// </summary>
    public static class XmlPath
    {
        public static readonly string ROOT = GlobalVariables.standardsSubKeyPath;
    }

    /// <summary>
    /// Messages shown to the user for the outcome of a check.
    /// </summary>
    public static class MessageStrings
    {
        public const string NETWORK_SOURCE_UNAVAILABLE = "The source folder of this standard is not available.";
        public const string LOCAL_RUNTIME_OF = "The local copy of ";
        public const string IS_CURRENT = " is current.";
        public const string CLOUD_RESOURCE_DOWNLOAD_FAILED = "The standard could not be downloaded from its cloud source.";
        public const string CLOUD_DOWNLOAD_BLANK = "The cloud source of this standard holds no files.";
        public const string AZURE_DOWNLOAD_FAILED = "The standard could not be staged from its cloud source.";
        public const string AMAZON_DOWNLOAD_BLANK = "The Amazon S3 source of this standard holds no files.";
        public const string STAGING_FOLDER_MISSING = "The staging folder of this standard does not exist.";
    }

    public static class UserMessageFrags
    {
        public const string APP_ERR = "Application error: ";
    }

    /// <summary>
    /// Search patterns for staged files: all files, and the packed application data (zips) whose
    /// change forces the compare folder to be rebuilt.
    /// </summary>
    public static class FileMask
    {
        public const string ALL_FILES = "*.*";
        public const string APPLICATION_DATA = "*.zip";
    }

    /// <summary>
    /// The infrastructure names that the composer pages store for a standard's source.
    /// </summary>
    public static class StandardInfrastructure
    {
        public const string NETWORK = "Standards Source Directory";
        public static readonly string BIM360CLOUD = StringTable.Get(607444592);
        public static readonly string PROJECTWISE = StringTable.Get(607445407);
        public static readonly string AZURE = StringTable.Get(607443319);
        public static readonly string AWS = StringTable.Get(607443111);
        public static readonly string GCP = StringTable.Get(607443277);
    }

    /// <summary>
    /// The name fragments that mark a staged instruction file for each kind of design
    /// application: the same fragments DiskTools looks for when it removes a standard.
    /// </summary>
    public static class DesignApps
    {
        public const string AUTODESK = "Autodesk ";
        public const string BENTLEY_CE = "OpenRoads";
        public const string BENTLEY_ORD_SS = "OpenSite-Designer-cfg";
    }
}
