/*
 * Hamburger menu item that only passes the main menu view model to its base.
 */
using Accounts;

namespace App.Admin
{
    public sealed class ContextualDialog : HamburgerMenuItem
    {
        public ContextualDialog(MainMenuViewModel mainViewModel)
        : base(mainViewModel)
        {
        }
    }
}
