/*
 * Runs PlaylistAutomation.exe, from the folder holding this assembly, for a COM client that
 * supplies ProjectWise credentials. The call stores the credentials in GlobalVariables, passes
 * them to the hidden child process as environment variables named by GlobalVariables, and blocks
 * until the child exits. Any exception is logged instead of reaching the caller.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Diagnostics;
using Harmony.Common;

namespace HarmonyProjectWise
{
    /// <summary>
    /// A dual interface lets COM clients call through either IDispatch or the vtable.
    /// </summary>
    [Guid("8FF3124B-4B32-4CE2-AC1C-BE0BF5713FA3"), ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IOpenHook
    {
        void AutomatePlaylist([MarshalAs(UnmanagedType.LPWStr)] string userName,  [MarshalAs(UnmanagedType.LPWStr)] string password);
    }

    /// <summary>
    /// With ClassInterfaceType.None, COM sees only IOpenHook, and clients create the class by this
    /// ProgId.
    /// </summary>
    [Guid("13C463EF-2D2D-4C4A-8564-68E4786E72DF"), ComVisible(true), ProgId("HarmonyProjectWise.OpenHook"), ClassInterface(ClassInterfaceType.None)]
    public class OpenHook : IOpenHook
    {
        /// <summary>
        /// COM needs a public parameterless constructor to create the class.
        /// </summary>
        public OpenHook()
        {
        }


        public void AutomatePlaylist([MarshalAs(UnmanagedType.LPWStr)] string userName, [MarshalAs(UnmanagedType.LPWStr)] string password)
        {
            try
            {
                // The credentials are kept here and handed to the automation process through its
                // environment, where it puts them back into GlobalVariables.
                GlobalVariables.pwSessionUserName = userName;
                GlobalVariables.pwSessionPassword = password;
                // Launch the playlist automation
                string path = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "PlaylistAutomation.exe");
                // UseShellExecute must be false for the EnvironmentVariables set below to reach
                // the child.
                ProcessStartInfo startInfo = new ProcessStartInfo
                {
                    FileName = path,
                    WorkingDirectory = Path.GetDirectoryName(path),
                    UseShellExecute = false,
                    CreateNoWindow = true
                };
                startInfo.EnvironmentVariables[GlobalVariables.pwSessionUserNameVariable] = userName;
                startInfo.EnvironmentVariables[GlobalVariables.pwSessionPasswordVariable] = password;
                using (Process process = new Process
                {
                    StartInfo = startInfo
                })
                {
                    process.Start();
                    // The COM caller waits here until the automation finishes.
                    process.WaitForExit();
                }
            }
            catch (Exception e)
            {
                SolutionTools.Log("Hookup Errors: " + e.Message);
            }
        }
    }
}
