using System;
using System.Configuration;
using Harmony.Common;
using Harmony.Desktop;

namespace PlaylistAutomation
{
    /// <summary>
    /// Started by HarmonyProjectWise.OpenHook: brings every standard of the playlist onto this
    /// workstation, with the ProjectWise session credentials that OpenHook hands on through the
    /// environment. Exits with 1 when the run reports failure.
    /// </summary>
    public static class Program
    {
        public static int Main()
        {
            string baseUrl = ConfigurationManager.AppSettings["baseUrl"];
            if (!string.IsNullOrEmpty(baseUrl))
            {
                GlobalVariables.baseUrl = baseUrl;
            }
            GlobalVariables.pwSessionUserName = Environment.GetEnvironmentVariable(GlobalVariables.pwSessionUserNameVariable);
            GlobalVariables.pwSessionPassword = Environment.GetEnvironmentVariable(GlobalVariables.pwSessionPasswordVariable);

            ResourceList resourceList = new ResourceList(GlobalVariables.playlistOutput)
            {
                CalledFromProjectWise = true
            };
            resourceList.ProcessResourceList();
            return resourceList.StatusOK ? 0 : 1;
        }
    }
}
