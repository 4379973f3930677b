// Stand-in for the program's hidden-string accessors (CallerValidator.cs, StringTable, StringLookup,
// StringCache, StringResources). The real ones hide the program's own text; this one decodes
// nothing and holds no text: each id gives the token "S" and the id's digits ("S_" and the digits
// for a negative id), the same token everywhere, so a value written under an id is read back
// under it.

internal static class HiddenStringToken
{
    internal static string For(int id)
    {
        return id < 0 ? "S_" + (-(long)id).ToString() : "S" + id.ToString();
    }
}

public static class CallerValidator
{
    public static string cs(int id) => HiddenStringToken.For(id);
}

public static class StringTable
{
    public static string Get(int id) => HiddenStringToken.For(id);
    public static string cs(int id) => HiddenStringToken.For(id);
}

public static class StringLookup
{
    public static string Get(int id) => HiddenStringToken.For(id);
    public static string bw(int id) => HiddenStringToken.For(id);
}

public static class StringCache
{
    public static string ap(int id) => HiddenStringToken.For(id);
}

public static class StringResources
{
    public static string GetString(int id) => HiddenStringToken.For(id);
}
