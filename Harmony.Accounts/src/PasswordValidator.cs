using System.Text.RegularExpressions;

/// <summary>
/// The password rules PasswordDialog shows as hints: at least 8 characters, one lowercase letter,
/// one uppercase letter, one number and one special character, with the dialog's own patterns.
/// </summary>
public static class PasswordValidator
{
    public static bool IsValid(string password)
    {
        return Regex.IsMatch(password, "^.{8,}$")
            && Regex.IsMatch(password, "(?=.*[a-z])")
            && Regex.IsMatch(password, "(?=.*[A-Z])")
            && Regex.IsMatch(password, "(?=.*[0-9])")
            && Regex.IsMatch(password, "(?=.*[ !\"#$%&'()*+,-./:;<=>?@[\\]^_`_{|}~])");
    }
}
