using System.Threading.Tasks;
using Accounts;
using Harmony.Common;

namespace App.Admin
{
	/// <summary>
	/// The administrator check AdminPanel runs before a standard is created: the user named must be
	/// the administrator signed in on the page (LoginWindow), and the directory must still know
	/// them. With nobody signed in it refuses.
	/// </summary>
	public sealed class AdminCheck
	{
		private string userName;

		public void SetUserName(string value)
		{
			userName = value;
		}

		public async Task<bool> IsAdminAsync()
		{
			if (!GlobalVariables.isAdmin || string.IsNullOrEmpty(userName) || userName != GlobalVariables.adminUserName)
			{
				return false;
			}
			AccountLookup lookup = new AccountLookup();
			lookup.SetUserName(userName);
			return await lookup.UserExistsAsync();
		}
	}
}
