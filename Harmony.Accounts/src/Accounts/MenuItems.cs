namespace Accounts
{
    /// <summary>
    /// The About entry of the main menu; the main window shows AboutWindow for it.
    /// </summary>
    public sealed class AboutMenuItem : App.Admin.HamburgerMenuItem
    {
        public AboutMenuItem(MainMenuViewModel mainViewModel) : base(mainViewModel)
        {
        }
    }

    /// <summary>
    /// Adds nothing to the base class; it only passes the main menu view model through to it.
    /// </summary>
    public sealed class CompactItemDetailsDialog : App.Admin.HamburgerMenuItem
    {
        public CompactItemDetailsDialog(MainMenuViewModel mainViewModel) : base(mainViewModel)
        {
        }
    }

    /// <summary>
    /// The entry of the menu's options list; adds nothing to the base class.
    /// </summary>
    public sealed class HelpMenuItem : App.Admin.HamburgerMenuItem
    {
        public HelpMenuItem(MainMenuViewModel mainViewModel) : base(mainViewModel)
        {
        }
    }
}
