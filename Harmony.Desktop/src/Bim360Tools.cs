using System;
using System.Linq;

namespace Harmony.Desktop
{
    public static class Bim360Tools
    {
        /// <summary>Returns 1. the mapped local directory for "Autodesk BIM 360" from the registry 2. C:\Users\USER_NAME\ACCDocs if Autodesk BIM 360 has never been installed on the machine 3. String.Empty </summary>
        public static string GetBim360WorkspaceLocation()
        {
            var targetLocation = String.Empty;

            try
            {
                string nameSpaceKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Desktop\NameSpace";
                using var hive = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.CurrentUser, Microsoft.Win32.RegistryView.Registry64);
                using var key = hive.OpenSubKey(nameSpaceKey);

                if (key != null)
                {
                    // When the "Skip" value is missing or is not a multi-string, skippers is null
                    // and the foreach throws. The catch below logs that and the folder fallback is
                    // used instead.
                    var skippers = key.GetValue("Skip") as string[];
                    {
                        //{3da3a4ce-0a3b-11dc-9fb2-000c29e5f06d}
                        foreach (var skipper in skippers)
                        {
                            if (skipper.ToUpper().Contains("3da3a4ce".ToUpper()))
                            {
                                // Reminder: the keys are static and do not update. The entry is
                                // the workspace folder's name under the user's profile.
                                targetLocation = System.Environment.ExpandEnvironmentVariables(@"%USERPROFILE%\" + skipper);
                                break; // look no further
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Harmony.Common.SolutionTools.Log("BIM 360 search through registry run into and error" + ex.Message);
            }
            // The result is an empty string when neither the registry nor either folder under the
            // profile gives a location.
            if (string.IsNullOrWhiteSpace(targetLocation))
            {
                //if registry search fails default to the GUID value of the ACCDocs
                string defaultPath = System.Environment.ExpandEnvironmentVariables(@"%USERPROFILE%\{3da3a4ce-0a3b-11dc-9fb2-000c29e5f06d}");

                if (System.IO.Directory.Exists(defaultPath))
                {
                    targetLocation = defaultPath;
                }
                else
                {
                    string accdocsPath = System.Environment.ExpandEnvironmentVariables(@"%USERPROFILE%\ACCDocs");
                    if (System.IO.Directory.Exists(accdocsPath))
                    {
                        targetLocation = accdocsPath;
                    }
                }
            }
            return targetLocation;
        }
    }
}
