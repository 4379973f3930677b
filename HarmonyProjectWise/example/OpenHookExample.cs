// Example of ProjectWise Explorer's part: it creates the COM hook and calls AutomatePlaylist with
// a user and password, which starts PlaylistAutomation.exe beside HarmonyProjectWise.dll.
//     mono OpenHookExample.exe USER PASSWORD
using System;
using HarmonyProjectWise;

internal static class OpenHookExample
{
    private static void Main(string[] args)
    {
        IOpenHook hook = new OpenHook();
        hook.AutomatePlaylist(args.Length > 0 ? args[0] : string.Empty, args.Length > 1 ? args[1] : string.Empty);
        Console.WriteLine("AutomatePlaylist returned.");
    }
}
