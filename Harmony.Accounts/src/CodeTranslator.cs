/*
 * Maps one of five fixed input names to a paired output value. Any other input, including null,
 * returns an empty string.
 */
using System.Windows;

public static class CodeTranslator
{
    public static string TranslateCode(string resName)
    {
        string result = string.Empty;

        // The checks use ordinal, case-sensitive string equality and run in order; the first match
        // wins.
        if (resName == CallerValidator.cs(607434184))
        {
            result = CallerValidator.cs(607434123);
        }
        else if (resName == CallerValidator.cs(607434236))
        {
            result = CallerValidator.cs(607434175);
        }
        else if (resName == CallerValidator.cs(607434220))
        {
            result = CallerValidator.cs(607434159);
        }
        else if (resName == CallerValidator.cs(607434140))
        {
            result = CallerValidator.cs(607434335);
        }
        else if (resName == CallerValidator.cs(607434130))
        {
            result = CallerValidator.cs(607434325);
        }

        return result;
    }
}
