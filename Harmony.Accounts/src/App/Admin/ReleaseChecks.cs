namespace App.Admin
{
	/// <summary>
	/// The checks AdminPanel makes before it releases a standard.
	/// </summary>
	public static class ReleaseChecks
	{
		/// <summary>
		/// A standard is found when a row is selected and it is stored (it has an id).
		/// </summary>
		public static bool IsStored(StandardInfoModel item)
		{
			return item != null && !string.IsNullOrEmpty(item.StandardId);
		}

		/// <summary>
		/// True when the local master catalogue holds the standard with the same version number,
		/// so there is no new version to release.
		/// </summary>
		public static bool IsVersionUnchanged(StandardInfoModel item)
		{
			foreach (StandardInfoModel stored in new CatalogueSynchroniser().Resources())
			{
				if (stored.StandardId == item.StandardId)
				{
					return stored.StandardVersion == item.StandardVersion;
				}
			}
			return false;
		}
	}
}
