internal interface IRefreshable
{
	/// <summary>
	/// Takes no arguments and returns nothing, so callers get no result.
	/// </summary>
	void Refresh();
}
