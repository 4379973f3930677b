using System;
using System.Linq;
using System.Data.SqlClient;
using Harmony.Utilities;

/*********************************************************************************************
 Class name :   PWSession.cs
 
 Description:   Session class to manage ProjectWise datasources

 Functions :    Constructors and Dispose

                Dispose - Dispose the session
 *********************************************************************************************/
namespace TALRORIX.ProjectWise.Retrieve
{
    /// <summary>
    /// Login happens in the constructor, so an instance that was built has either logged in or, in
    /// the clear-text case with the wrong number of parts, left LoggedInOK false.
    /// </summary>
    public sealed class PWSession : IDisposable
    {
        #region "Fields"

        string m_DatasourceName;
        bool m_IsLoggedInOK;
        string m_User;
        bool m_IsAdmin;

        #endregion

        #region "Properties"

        public string Datasource
        {
            get { return m_DatasourceName; }
            set { m_DatasourceName = value; }
        }

        public bool LoggedInOK
        {
            get { return m_IsLoggedInOK; }
            set { m_IsLoggedInOK = value; }
        }

        public string User
        {
            get { return m_User; }
            set { m_User = value; }
        }

        public bool IsAdmin
        {
            get { return m_IsAdmin; }
            set { m_IsAdmin = value; }
        }
        #endregion

        #region "Constructors"

        /// <summary>
        /// Throws on an empty datasource or a failed login. LoggedInOK is only true once a login
        /// has succeeded.
        /// </summary>
        public PWSession(string sDatasourceName, string sUserName, string sPassword, bool bLoginAsAdmin)
        {
            // The datasource name is checked before any API call, so nothing is initialized when
            // it is missing.
            if (String.IsNullOrEmpty(sDatasourceName))
            {
                LoggedInOK = false;
                throw new Exception("No datasource name passed in ProjectWise.");
            }

            if (bLoginAsAdmin)
            {
                if (!LoginCoreAdmin(sDatasourceName, sUserName, sPassword))
                {
                    LoggedInOK = false;
                    // The last API error id is read right after the failed call, before anything
                    // else can overwrite it.
                    throw new Exception(string.Format("Login failed for Datasource : {0} with UserName: {1} (aaApi_GetLastErrorId:{2})", sDatasourceName, sUserName, PWWrapper.aaApi_GetLastErrorId()));
                }
                Datasource = sDatasourceName;
                User = sUserName;
                LoggedInOK = true;
            }
            else
            {
                if (!LoginCore(sDatasourceName, sUserName, sPassword))
                {
                    LoggedInOK = false;
                    throw new Exception(string.Format("Login failed for Datasource : {0} with UserName: {1} (aaApi_GetLastErrorId:{2})", sDatasourceName, sUserName, PWWrapper.aaApi_GetLastErrorId()));
                }
                Datasource = sDatasourceName;
                User = sUserName;
                LoggedInOK = true;
            }
            // IsAdmin reflects what the API reports after login, not the bLoginAsAdmin flag, so an
            // admin login can still give false.
            IsAdmin = PWWrapper.aaApi_HasAdminSetup();
        }

        /// <summary>
        /// Same as the first constructor with bLoginAsAdmin false.
        /// </summary>
        public PWSession(string sDatasourceName, string sUserName, string sPassword)
        {
            if (String.IsNullOrEmpty(sDatasourceName))
            {
                LoggedInOK = false;
                throw new Exception("No datasource name passed in ProjectWise.");
            }
            
            if (!LoginCore(sDatasourceName, sUserName, sPassword))
            {
                LoggedInOK = false;
                throw new Exception(string.Format("Login failed for Datasource : {0} with UserName: {1} (aaApi_GetLastErrorId:{2})", sDatasourceName, sUserName, PWWrapper.aaApi_GetLastErrorId()));
            }

            Datasource = sDatasourceName;
            User = sUserName;
            LoggedInOK = true;

            IsAdmin = PWWrapper.aaApi_HasAdminSetup();
        }

        /// <summary>
        /// Constructor to create a session using the default ProjectWise user
        /// </summary>
        /// <param name="sDatasourceName"></param>
        public PWSession(string sDatasourceName)
        {
            if (String.IsNullOrEmpty(sDatasourceName))
            {
                LoggedInOK = false;
                throw new Exception("No datasource name passed in ProjectWise.");
            }

            // Empty name and password make the API use its default user. User is left unset here.
            if (!LoginCore(sDatasourceName, string.Empty, string.Empty))
            {
                LoggedInOK = false;
                throw new Exception(string.Format("Login failed for Datasource : {0} with username:{1} (aaApi_GetLastErrorId:{2})", sDatasourceName, "ProjectWise Default User", PWWrapper.aaApi_GetLastErrorId()));
            }

            Datasource = sDatasourceName;
            LoggedInOK = true;

            IsAdmin = PWWrapper.aaApi_HasAdminSetup();
        }

        /// <summary>
        /// Username and password may be encoded or hard coded if called from a user process that does not have a GUI.
        /// User.Encode can be used to create the encoded username and password.
        /// </summary>
        /// <param name="sDatasourceName"></param>
        /// <param name="sPossiblyEncodedTokenWithOrWithoutPrefix"></param>
        /// <param name="bDoAdminLogin">True if admin login required.</param>
        public PWSession(string sDatasourceName, string sPossiblyEncodedTokenWithOrWithoutPrefix, bool bDoAdminLogin)
        {
            //Check arguments
            if (String.IsNullOrEmpty(sPossiblyEncodedTokenWithOrWithoutPrefix))
            {
                LoggedInOK = false;
                throw new Exception("No token or credentials passed in ProjectWise session class.");
            }


            if (String.IsNullOrEmpty(sDatasourceName))
            {
                LoggedInOK = false;
                throw new Exception("No datasource name passed in ProjectWise.");
            }

            // Decode to the plain text token to see if it is a legitimate base 64 token
            string sToken = BPSUtilities.DecodeAndValidateToken(sPossiblyEncodedTokenWithOrWithoutPrefix);
            // Empty means the argument did not decode to a valid token, so it is treated as clear
            // text instead.
            if (string.IsNullOrEmpty(sToken)) //This means it was clear text token (it was not any valid B64 string)
            {
                //Now see if it looks like clear login text (example: username|password)
                if (sPossiblyEncodedTokenWithOrWithoutPrefix.Contains("|"))
                {
                    // Empty pieces are dropped, so "user||pass" still gives two parts, while a
                    // leading or trailing bar leaves only one.
                    string[] aCreds = sPossiblyEncodedTokenWithOrWithoutPrefix.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    // Any count other than two falls through with no login and no exception:
                    // LoggedInOK stays false, and IsAdmin is still read below.
                    if (aCreds.Length == 2)
                    {
                        if (bDoAdminLogin)
                        {
                            // The token constructor logs in directly rather than through
                            // LoginCoreAdmin, so no initialize call happens on this path either.
                            if(!PWWrapper.aaApi_AdminLogin(PWWrapper.DataSourceType.Unknown, sDatasourceName, aCreds[0], aCreds[1]))
                            {
                                LoggedInOK = false;
                                throw new Exception(string.Format("Login failed for Datasource : {0} with username:{1} (aaApi_GetLastErrorId:{2})", sDatasourceName, "Token User", PWWrapper.aaApi_GetLastErrorId()));
                            }
                        }
                        else
                        {
                            // Unlike LoginCore, this path does not call aaApi_Initialize first and
                            // passes true as the last argument.
                            if(!PWWrapper.aaApi_Login(PWWrapper.DataSourceType.Unknown, sDatasourceName, aCreds[0], aCreds[1],string.Empty,true))
                            {
                                LoggedInOK = false;
                                throw new Exception(string.Format("Login failed for Datasource : {0} with username:{1} (aaApi_GetLastErrorId:{2})", sDatasourceName, "Token User", PWWrapper.aaApi_GetLastErrorId()));
                            }

                        }
                        // User is never set by this constructor, so it stays null after a token or
                        // clear-text login.
                        Datasource = sDatasourceName;
                        LoggedInOK = true;
                    }
                }
                else
                {
                    LoggedInOK = false;
                    throw new Exception(string.Format("Unknown token or credentials passed."));
                }
            }
            else //We have a decoded security token
            {
                // The decoded token is used for the login, not the raw argument, and the admin
                // flag is passed straight through.
                if(!PWWrapper.aaApi_LoginWithSecurityToken(sDatasourceName, sToken, bDoAdminLogin, null, null))
                {
                    LoggedInOK = false;
                    throw new Exception(string.Format("Login failed for Datasource : {0} with username:{1} (aaApi_GetLastErrorId:{2})", sDatasourceName, "Token User", PWWrapper.aaApi_GetLastErrorId()));
                }
                Datasource = sDatasourceName;
                LoggedInOK = true;
            }
            
            // This runs on every path that did not throw, including the clear-text case that
            // skipped the login.
            IsAdmin = PWWrapper.aaApi_HasAdminSetup();
        }

        /// <summary>
        /// Use the settings in the current config file to log in the user.
        /// </summary>
        public PWSession()
        {
            // Values come from the config file. A missing datasource setting fails below, before
            // any decryption.
            string sDatasourceName = BPSUtilities.GetSetting("PwDataSource");
            string sUserName = BPSUtilities.GetSetting("PwUser");
            string sPassword;
            string sPasswordEncrypted = BPSUtilities.GetSetting("PwPassword");
            // An admin login can still be asked for with an empty user name when no password is
            // stored.
            bool bLoginAsAdmin = BPSUtilities.GetBooleanSetting("PwAdmin");

            if (String.IsNullOrEmpty(sDatasourceName))
            {
                LoggedInOK = false;
                throw new Exception("No datasource name passed in ProjectWise.");
            }

            //assume empty password in .config (this is for ProjectWise logins by default)
            sPassword = string.Empty;

            //If we have a password (meaning a user login)
            if (!String.IsNullOrEmpty(sPasswordEncrypted)) //then we have a password
            {
                // Any decryption failure is replaced by one generic message, and the original
                // exception is not kept.
                try
                {
                    // The datasource name and user name take part in decryption, so changing
                    // either in the config makes the stored password undecryptable.
                    sPassword = CryptoProvider.GetDecryptedPassword(sDatasourceName, sUserName, sPasswordEncrypted);
                }
                catch (Exception)
                {
                    //We can not decrypt the password. It is probably because the datasource name or username has been changed and password is not the same anymore.
                    throw new Exception("Unable to decrypt password for the user specified in the configuration file!");
                }
            }
            else
            {
                // With no stored password, the configured user name is dropped too, so the login
                // goes out with an empty name and password, as for the default user.
                sUserName = string.Empty;
            }

            //LOG THE USER IN!
            if (bLoginAsAdmin)
            {
                if (!LoginCoreAdmin(sDatasourceName, sUserName, sPassword))
                {
                    LoggedInOK = false;
                    throw new Exception(string.Format("Login failed for Datasource : {0} with UserName: {1} (aaApi_GetLastErrorId:{2})", sDatasourceName, sUserName, PWWrapper.aaApi_GetLastErrorId()));
                }
                Datasource = sDatasourceName;
                User = sUserName;
                LoggedInOK = true;
            }
            else
            {
                if (!LoginCore(sDatasourceName, sUserName, sPassword))
                {
                    LoggedInOK = false;
                    throw new Exception(string.Format("Login failed for Datasource : {0} with UserName: {1} (aaApi_GetLastErrorId:{2})", sDatasourceName, sUserName, PWWrapper.aaApi_GetLastErrorId()));
                }
                Datasource = sDatasourceName;
                User = sUserName;
                LoggedInOK = true;
            }
            IsAdmin = PWWrapper.aaApi_HasAdminSetup();
        }

        #endregion

        #region "Internal Methods"
        //Private ProjectWise Login 
        private bool LoginCore(string sDatasourceName, string sUserName, string sPassword)
        {
            // The initialize call is repeated before every login, and its result is not checked.
            PWWrapper.aaApi_Initialize(512);
            return (PWWrapper.aaApi_Login(PWWrapper.DataSourceType.Unknown, sDatasourceName, sUserName, sPassword, string.Empty, false));
      }

        //Private Admin ProjectWise Login 
        private bool LoginCoreAdmin(string sDatasourceName, string sUserName, string sPassword)
        {
            PWWrapper.aaApi_Initialize(512);
            // Admin logins go through aaApi_AdminLogin and take no extra options, unlike
            // aaApi_Login.
            return (PWWrapper.aaApi_AdminLogin(PWWrapper.DataSourceType.Unknown, sDatasourceName, sUserName, sPassword));
        }
        #endregion 

        #region "IDisposable Methods"
        public void Dispose()
        {
            // Only a session that logged in logs out, and only from its own datasource.
            if (LoggedInOK)
            {
                PWWrapper.aaApi_Logout(Datasource);
            }

            //Force dispose of any LRO objects
            System.GC.Collect();
        }
        #endregion
    }
}
