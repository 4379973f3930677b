// Stand-in for the Amazon.Extensions.CognitoAuthentication members the program calls: the user
// pool, the user with its SRP sign-in and new-password reply, and their request and response
// types. The work is done by the stand-in client (CognitoIdentityProvider.cs), which checks the
// users file; no secure remote password exchange takes place here.
using System.Threading.Tasks;
using Amazon.CognitoIdentityProvider;
using Amazon.CognitoIdentityProvider.Model;

namespace Amazon.Extensions.CognitoAuthentication
{
    public class CognitoUserPool
    {
        internal string PoolID { get; }
        internal string ClientID { get; }
        internal AmazonCognitoIdentityProviderClient Provider { get; }

        public CognitoUserPool(string poolID, string clientID, AmazonCognitoIdentityProviderClient provider)
        {
            PoolID = poolID;
            ClientID = clientID;
            Provider = provider;
        }

        /// <summary>The pool's user of that name, or null when the pool has none.</summary>
        public Task<CognitoUser> FindByIdAsync(string userID)
        {
            return Task.Run(() => Provider.HasUser(PoolID, ClientID, userID) ? new CognitoUser(userID, ClientID, this, Provider) : null);
        }
    }

    public class CognitoUser
    {
        private readonly string userID;
        private readonly string clientID;
        private readonly CognitoUserPool pool;
        private readonly AmazonCognitoIdentityProviderClient provider;

        public CognitoUser(string userID, string clientID, CognitoUserPool pool, AmazonCognitoIdentityProviderClient provider)
        {
            this.userID = userID;
            this.clientID = clientID;
            this.pool = pool;
            this.provider = provider;
        }

        public Task<AuthFlowResponse> StartWithSrpAuthAsync(InitiateSrpAuthRequest request)
        {
            return Task.Run(() => provider.SignIn(pool.PoolID, clientID, userID, request.Password));
        }

        public Task<AuthFlowResponse> RespondToNewPasswordRequiredAsync(RespondToNewPasswordRequiredRequest request)
        {
            return Task.Run(() => provider.SetNewPassword(clientID, request.SessionID, request.NewPassword));
        }
    }

    public class AuthFlowResponse
    {
        public string SessionID { get; set; }
        public ChallengeNameType ChallengeName { get; set; }
        public AuthenticationResultType AuthenticationResult { get; set; }
    }

    public class InitiateSrpAuthRequest
    {
        public string Password { get; set; }
    }

    public class RespondToNewPasswordRequiredRequest
    {
        public string SessionID { get; set; }
        public string NewPassword { get; set; }
    }
}
