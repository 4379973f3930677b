/*
 * Writes and undoes a marker-tagged Bentley configuration file at a network path taken from
 * GlobalVariables. Creating backs up any file there that lacks the marker line, then overwrites
 * the path with the marker, a blank line and AdditionalContent. Restoring deletes the file only
 * when it carries the marker, then moves the backup back. Both sides rely on
 * DoesHarmonyConfigFileExist, which recognises the file by the text _HARMONY_IDENTIFIER in any
 * line.
 */
using System;
using System.IO;
using Harmony.Common;

namespace Harmony.DesignApps
{
    public class BentleySsDesktopCfgFile : BentleyCfgFile
    {
        private string _harmonyIdentifierName = "_HARMONY_IDENTIFIER";
        private string _harmonyIdentifierValue = "HMM";

        /// <summary>
        /// The path is computed once here, so setting ConfigFileLocation or ConfigFileName
        /// afterwards does not change which file is written or restored.
        /// </summary>
        public BentleySsDesktopCfgFile()
        {
            ConfigFileLocation = GlobalVariables.bentleyV8iHarmonyNetworkLocation;
            ConfigFileName = GlobalVariables.bentleyV8iHarmonyNetworkFilename;

            _bentleyCfgFile = Path.Combine(ConfigFileLocation, ConfigFileName);
        }

        public BentleySsDesktopCfgFile(string additionalContent) : this()
        {
            AdditionalContent = additionalContent;
        }

        /// <summary>
        /// Overwrites the file; an error is logged, not thrown. A user's own file is first
        /// kept as the backup that RestoreOriginalConfigFile puts back. A null AdditionalContent
        /// writes an empty line.
        /// </summary>
        public void CreateBentleySsLocalDesktopConfigFile()
        {
            try
            {
                Directory.CreateDirectory(ConfigFileLocation);
                // A file already carrying the marker comes from an earlier run and is not backed
                // up again. The first backup of the user's file is therefore the one that gets
                // restored.
                if (!DoesHarmonyConfigFileExist())
                {
                    RenameExistingBentleyConfigFile();
                }

                using (var bentleyCfgFile = File.CreateText(_bentleyCfgFile))
                {
                    // The identifier line is what DoesHarmonyConfigFileExist recognises.
                    bentleyCfgFile.WriteLine(_harmonyIdentifierName + "=" + _harmonyIdentifierValue);
                    bentleyCfgFile.WriteLine(string.Empty);
                    bentleyCfgFile.WriteLine(AdditionalContent);
                }
            }
            catch (Exception ex)
            {
                SolutionTools.Log("CreateBentleySsLocalDesktopConfigFile " + ex.Message);
            }
        }

        /// <summary>
        /// Does nothing unless the marker is present, so a user's own file is never deleted.
        /// Deleting first frees the path for the move. Exceptions are not caught here.
        /// </summary>
        public void RestoreOriginalConfigFile()
        {
            if (DoesHarmonyConfigFileExist())
            {
                DeleteHarmonyConfigFile();
                MoveOriginalConfigFileIfExists();
            }
        }

        private bool DoesHarmonyConfigFileExist()
        {
            var harmonyCfgFileExists = false;
            if (File.Exists(_bentleyCfgFile))
            {
                using (var reader = new StreamReader(_bentleyCfgFile))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        // This is a substring test, so the marker name anywhere in a line counts,
                        // even inside a comment.
                        if (line.Contains(_harmonyIdentifierName))
                        {
                            harmonyCfgFileExists = true;
                            break;
                        }

                    }
                }
            }

            return harmonyCfgFileExists;
        }

        private void DeleteHarmonyConfigFile()
        {
            if (File.Exists(_bentleyCfgFile))
            {
                File.Delete(_bentleyCfgFile);
            }
        }

        private void RenameExistingBentleyConfigFile()
        {
            if (File.Exists(_bentleyCfgFile))
            {
                var oldPath = _bentleyCfgFile + ".dgnlib_customization_harmony";
                if (File.Exists(oldPath))
                {
                    // A time-based suffix keeps an existing backup from being overwritten.
                    // Restoring looks only for the unsuffixed name.
                    oldPath = oldPath + SolutionTools.GetTimeBasedId();
                }

                File.Move(_bentleyCfgFile, oldPath);
            }
        }

        private void MoveOriginalConfigFileIfExists()
        {
            // With no backup (no user file was there to keep) there is nothing to move back.
            if (!File.Exists(_bentleyCfgFile) && File.Exists(_bentleyCfgFile + ".dgnlib_customization_harmony"))
            {
                File.Move(_bentleyCfgFile + ".dgnlib_customization_harmony", _bentleyCfgFile);
            }
        }
    }
}
