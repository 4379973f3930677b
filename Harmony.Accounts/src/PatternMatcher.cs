/*
 * Tests that a whole string is one or more letters a to z in either case; a regex timeout returns
 * false rather than throwing.
 */
using System;
using System.Text.RegularExpressions;

public static class PatternMatcher
{
    public static bool IsMatch(string input)
    {
        try
        {
            return Regex.IsMatch(input, @"^[a-zA-Z]+$", RegexOptions.IgnoreCase, TimeSpan.FromSeconds(250));
        }
        catch (RegexMatchTimeoutException)
        {
            return false;
        }
    }
}
