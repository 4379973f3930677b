/// <summary>
/// An object that reloads its data when asked.
/// </summary>
internal interface IRefreshable
{
    void Refresh();
}
