// Stand-in for the AWSSDK.CognitoIdentityProvider members the program calls: the user pool client,
// its GetUser call, the challenge names and the model types. It is a sign-in stand-in, not the
// directory service: it holds one user pool (PoolId, ClientId) whose users are read from the text
// file named by the environment variable HARMONY_COGNITO_USERS, which a run or a test writes. It
// holds no built-in user and refuses any user, password, pool, client, session or token it does
// not know.
//
// The users file has one user a line, fields separated by tabs: the user name, the password,
// "true" when the user must choose a new password at the next sign-in (else "false"), then any
// number of attributes as name=value.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Amazon.CognitoIdentityProvider.Model;
using Amazon.Extensions.CognitoAuthentication;
using Amazon.Runtime;

namespace Amazon.CognitoIdentityProvider
{
    public sealed class ChallengeNameType
    {
        public static readonly ChallengeNameType NEW_PASSWORD_REQUIRED = new ChallengeNameType("NEW_PASSWORD_REQUIRED");

        public string Value { get; }

        private ChallengeNameType(string value)
        {
            Value = value;
        }

        public override string ToString() => Value;
    }

    public class AmazonCognitoIdentityProviderClient
    {
        /// <summary>The ids of the one user pool and app client the stand-in serves.</summary>
        public const string PoolId = "us-east-2_HarmonyStandIn";
        public const string ClientId = "harmony-stand-in-client";

        public const string UsersFileVariable = "HARMONY_COGNITO_USERS";

        // Open new-password sessions and issued access tokens, each mapped to its user name.
        private static readonly Dictionary<string, string> sessions = new Dictionary<string, string>();
        private static readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
        private static readonly object gate = new object();

        public AmazonCognitoIdentityProviderClient(AWSCredentials credentials, RegionEndpoint region)
        {
        }

        public GetUserResponse GetUser(GetUserRequest request)
        {
            lock (gate)
            {
                string name;
                if (request.AccessToken == null || !tokens.TryGetValue(request.AccessToken, out name))
                {
                    throw new AmazonServiceException("NotAuthorizedException: Invalid Access Token");
                }
                string[] fields = Find(ReadUsers(), name);
                return new GetUserResponse
                {
                    Username = name,
                    UserAttributes = fields.Skip(3).Select(f => f.Split(new[] { '=' }, 2)).Select(p => new AttributeType { Name = p[0], Value = p.Length > 1 ? p[1] : string.Empty }).ToList()
                };
            }
        }

        internal bool HasUser(string poolId, string clientId, string userName)
        {
            lock (gate)
            {
                CheckPool(poolId, clientId);
                return Find(ReadUsers(), userName) != null;
            }
        }

        internal AuthFlowResponse SignIn(string poolId, string clientId, string userName, string password)
        {
            lock (gate)
            {
                CheckPool(poolId, clientId);
                string[] fields = Find(ReadUsers(), userName);
                if (fields == null || fields.Length < 3 || string.IsNullOrEmpty(password) || fields[1] != password)
                {
                    throw new AmazonServiceException("NotAuthorizedException: Incorrect username or password.");
                }
                if (fields[2] == "true")
                {
                    string session = Guid.NewGuid().ToString("N");
                    sessions[session] = fields[0];
                    return new AuthFlowResponse { SessionID = session, ChallengeName = ChallengeNameType.NEW_PASSWORD_REQUIRED };
                }
                return Issue(fields[0]);
            }
        }

        internal AuthFlowResponse SetNewPassword(string clientId, string session, string newPassword)
        {
            lock (gate)
            {
                CheckPool(PoolId, clientId);
                string name;
                if (session == null || !sessions.TryGetValue(session, out name))
                {
                    throw new AmazonServiceException("NotAuthorizedException: Invalid session for the user.");
                }
                if (string.IsNullOrEmpty(newPassword))
                {
                    throw new AmazonServiceException("InvalidPasswordException: Password does not conform to policy.");
                }
                sessions.Remove(session);
                List<string[]> users = ReadUsers();
                string[] fields = Find(users, name);
                fields[1] = newPassword;
                fields[2] = "false";
                File.WriteAllLines(UsersFile(), users.Select(u => string.Join("\t", u)));
                return Issue(name);
            }
        }

        private static AuthFlowResponse Issue(string name)
        {
            string token = Guid.NewGuid().ToString("N");
            tokens[token] = name;
            return new AuthFlowResponse { AuthenticationResult = new AuthenticationResultType { AccessToken = token } };
        }

        private static void CheckPool(string poolId, string clientId)
        {
            if (poolId != PoolId || clientId != ClientId)
            {
                throw new AmazonServiceException("ResourceNotFoundException: User pool or client does not exist.");
            }
        }

        private static string UsersFile()
        {
            string path = Environment.GetEnvironmentVariable(UsersFileVariable);
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                throw new AmazonServiceException("The directory cannot be reached: no users file in " + UsersFileVariable + ".");
            }
            return path;
        }

        private static List<string[]> ReadUsers()
        {
            return File.ReadAllLines(UsersFile()).Where(l => l.Length != 0).Select(l => l.Split('\t')).ToList();
        }

        private static string[] Find(List<string[]> users, string name)
        {
            return users.FirstOrDefault(u => u[0] == name);
        }
    }
}

namespace Amazon.CognitoIdentityProvider.Model
{
    public class AttributeType
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public class AuthenticationResultType
    {
        public string AccessToken { get; set; }
    }

    public class GetUserRequest
    {
        public string AccessToken { get; set; }
    }

    public class GetUserResponse
    {
        public string Username { get; set; }
        public List<AttributeType> UserAttributes { get; set; }
    }
}
