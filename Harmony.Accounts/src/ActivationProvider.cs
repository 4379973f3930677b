// Stand-in for the licence server's activation, which gives this installation its licence key.
// No licence server can be had here, so there is no activation and the key is always "INVALID":
// no setting, file, date or start makes it anything else, and what it guards (the cloud library's
// Update) does not run.

/// <summary>
/// The licence key of this installation, or "INVALID" when it has none.
/// </summary>
public static class ActivationProvider
{
    public static string GetLicenseKey()
    {
        return "INVALID";
    }
}
