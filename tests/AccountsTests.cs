using System;
using System.IO;
using System.Threading.Tasks;
using Accounts;
using Xunit;

namespace Harmony.Tests
{
    /// <summary>
    /// The parts of the directory sign-in that name no WPF type: the new-password rules
    /// PasswordDialog applies and the directory lookup behind LoginWindow's Register link.
    /// </summary>
    public class AccountsTests
    {
        [Fact]
        public void PasswordValidatorAcceptsOnlyAPasswordThatMeetsEveryRule()
        {
            Assert.True(PasswordValidator.IsValid("Roads#2024"));
            Assert.False(PasswordValidator.IsValid("Road#24"));     // 7 characters
            Assert.False(PasswordValidator.IsValid("ROADS#2024"));  // no lowercase letter
            Assert.False(PasswordValidator.IsValid("roads#2024"));  // no uppercase letter
            Assert.False(PasswordValidator.IsValid("Roads#road"));  // no number
            Assert.False(PasswordValidator.IsValid("Roads02024"));  // no special character
        }

        [Fact]
        public async Task AccountLookupFindsOnlyAUserOfTheDirectory()
        {
            using (TempFolder folder = new TempFolder())
            using (new DirectoryUsers(folder, "alice\tRoads#2024\tfalse\tcustom:OrganizationId=ORG1"))
            {
                AccountLookup lookup = new AccountLookup();
                lookup.SetUserName("alice");
                Assert.True(await lookup.UserExistsAsync());
                lookup.SetUserName("bob");
                Assert.False(await lookup.UserExistsAsync());
            }
        }
    }

    /// <summary>
    /// The users file of the directory stand-in (stubs/Cognito), written in the test's folder for
    /// the test's span.
    /// </summary>
    public sealed class DirectoryUsers : IDisposable
    {
        public DirectoryUsers(TempFolder folder, string users)
        {
            string file = Path.Combine(folder.Path, "users.txt");
            File.WriteAllText(file, users + "\n");
            Environment.SetEnvironmentVariable("HARMONY_COGNITO_USERS", file);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("HARMONY_COGNITO_USERS", null);
        }
    }
}
