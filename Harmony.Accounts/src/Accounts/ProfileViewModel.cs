/*
 * A menu entry that adds nothing to HamburgerMenuItem and only forwards the main menu view model.
 */
namespace Accounts
{
    public sealed class ProfileViewModel : App.Admin.HamburgerMenuItem
    {
        public ProfileViewModel(MainMenuViewModel mainViewModel) : base(mainViewModel)
        {
        }
    }
}
