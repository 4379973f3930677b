namespace Harmony.Common
{
    /// <summary>
    /// Source of the desktop shortcut that starts an Autodesk application of a given version.
    /// </summary>
    public interface IAutodeskShortcutProvider
    {
        string GetShortcut(string application, string version);
    }
}
