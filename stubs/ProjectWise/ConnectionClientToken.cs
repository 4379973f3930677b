// Stand-in for the CONNECTION Client sign-in token of the ProjectWise client. Nobody is signed in
// here, so asking for a token fails as the sign-in service does then.

public static class ConnectionClientToken
{
    public static string GetLoginToken(string datasourceName)
    {
        throw new System.InvalidOperationException("Not signed in to CONNECTION Client: no login token for " + datasourceName + ".");
    }
}
