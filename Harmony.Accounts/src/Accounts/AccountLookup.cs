using System;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml;
using Amazon;
using Amazon.CognitoIdentityProvider;
using Amazon.Extensions.CognitoAuthentication;
using Amazon.Runtime;
using Harmony.Common;

namespace Accounts
{
    /// <summary>
    /// Looks a user name up in the directory LoginWindow signs in to (the same user pool, from the
    /// same embedded settings). LoginWindow opens the registration only for a user the directory
    /// knows.
    /// </summary>
    public sealed class AccountLookup
    {
        private string userName;

        public void SetUserName(string value)
        {
            userName = value;
        }

        /// <summary>
        /// True when the directory has the user. Every failure is logged and reported as false.
        /// </summary>
        public async Task<bool> UserExistsAsync()
        {
            try
            {
                AmazonCognitoIdentityProviderClient provider = new AmazonCognitoIdentityProviderClient(new AnonymousAWSCredentials(), RegionEndpoint.USEast2);
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.Load(Assembly.GetExecutingAssembly().GetManifestResourceStream(StringTable.cs(607452510)));
                XmlElement documentElement = xmlDocument.DocumentElement;
                CognitoUserPool userPool = new CognitoUserPool(documentElement[StringTable.cs(607452533)].InnerText, documentElement[StringTable.cs(607452514)].InnerText, provider);
                return await userPool.FindByIdAsync(userName) != null;
            }
            catch (Exception ex)
            {
                SolutionTools.Log("AccountLookup.UserExistsAsync(): " + ex.Message);
                return false;
            }
        }
    }
}
