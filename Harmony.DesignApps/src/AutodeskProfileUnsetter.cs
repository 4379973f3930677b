using System;
using System.IO;
using Microsoft.Win32;

namespace Harmony.DesignApps
{
    public class AutodeskProfileUnsetter
    {
        #region Public Functions

        /// <summary>
        /// Undoes what DesignAppComposer.ProcessAutodeskConfigurations did for the profile: the
        /// profile that was current before is made current again, the desktop shortcut is deleted
        /// and the profile is removed. Does nothing when the release or the profile is absent.
        /// </summary>
        public static void UnsetAutodeskProfile(AutodeskProfileInfo autodeskProfileInfo)
        {
            string profilesPath = DesignAppComposer.ProfilesKeyPath(autodeskProfileInfo.Version);
            if (profilesPath == null || String.IsNullOrEmpty(autodeskProfileInfo.ProfileName))
            {
                return;
            }
            using (RegistryKey profiles = Registry.CurrentUser.OpenSubKey(profilesPath, true))
            {
                string previous, shortcut;
                using (RegistryKey profile = profiles?.OpenSubKey(autodeskProfileInfo.ProfileName))
                {
                    if (profile == null)
                    {
                        return;
                    }
                    previous = profile.GetValue(DesignAppComposer.PreviousProfileValue) as string;
                    shortcut = profile.GetValue(DesignAppComposer.ShortcutValue) as string;
                }
                if (autodeskProfileInfo.ProfileName.Equals(profiles.GetValue(String.Empty)))
                {
                    if (String.IsNullOrEmpty(previous))
                    {
                        profiles.DeleteValue(String.Empty, false);
                    }
                    else
                    {
                        profiles.SetValue(String.Empty, previous);
                    }
                }
                if (shortcut != null)
                {
                    File.Delete(shortcut);
                }
                profiles.DeleteSubKeyTree(autodeskProfileInfo.ProfileName);
            }
        }

        #endregion
    }
}
