/*
 * Holds the settings for one database connection as plain strings, with no validation, parsing or
 * defaults. Every field starts null, and each accessor only stores or returns its value. Numbers
 * such as timeouts and packet size, and on/off settings such as integrated security or encryption,
 * are kept as text, so this class never converts them. The password and remarks are reached
 * through Get and Set methods instead of properties.
 */
namespace Accounts
{
    internal class ConnectionProfile
    {
        private string serverNameValue;

        /// <summary>
        /// Kept behind GetPassword and SetPassword rather than a property, so it does not appear
        /// among the public properties that data binding or property reflection would see.
        /// </summary>
        private string passwordValue;

        private string databaseNameValue;

        private string userIdValue;

        private string providerNameValue;

        /// <summary>
        /// Timeout values are text, and nothing here checks that they hold a number, so an empty or
        /// non-numeric string is stored exactly as given.
        /// </summary>
        private string connectionTimeoutValue;

        private string commandTimeoutValue;

        private string applicationNameValue;

        private string workstationIdValue;

        /// <summary>
        /// Flag settings are strings too, so this class does not fix which spellings of true and
        /// false are accepted.
        /// </summary>
        private string integratedSecurityValue;

        private string encryptConnectionValue;

        private string trustServerCertificateValue;

        private string multipleActiveResultSetsValue;

        private string readOnlyIntentValue;

        private string failoverPartnerValue;

        private string attachDbFilenameValue;

        private string packetSizeValue;

        private string localCachePathValue;

        private string backupPathValue;

        private string remarksValue;

        /// <summary>
        /// Leaves every field null, so a caller must set each value it needs.
        /// </summary>
        public ConnectionProfile()
        {
        }

        public string ServerName
        {
            get { return serverNameValue; }
            set { serverNameValue = value; }
        }

        public string GetPassword()
        {
            return passwordValue;
        }

        public void SetPassword(string value)
        {
            passwordValue = value;
        }

        public string DatabaseName
        {
            get { return databaseNameValue; }
            set { databaseNameValue = value; }
        }

        public string UserId
        {
            get { return userIdValue; }
            set { userIdValue = value; }
        }

        public string ProviderName
        {
            get { return providerNameValue; }
            set { providerNameValue = value; }
        }

        /// <summary>
        /// Setting any of these properties replaces the stored string outright, and assigning null
        /// clears it.
        /// </summary>
        public string ConnectionTimeout
        {
            get { return connectionTimeoutValue; }
            set { connectionTimeoutValue = value; }
        }

        public string CommandTimeout
        {
            get { return commandTimeoutValue; }
            set { commandTimeoutValue = value; }
        }

        public string ApplicationName
        {
            get { return applicationNameValue; }
            set { applicationNameValue = value; }
        }

        public string WorkstationId
        {
            get { return workstationIdValue; }
            set { workstationIdValue = value; }
        }

        public string IntegratedSecurity
        {
            get { return integratedSecurityValue; }
            set { integratedSecurityValue = value; }
        }

        public string EncryptConnection
        {
            get { return encryptConnectionValue; }
            set { encryptConnectionValue = value; }
        }

        public string TrustServerCertificate
        {
            get { return trustServerCertificateValue; }
            set { trustServerCertificateValue = value; }
        }

        public string MultipleActiveResultSets
        {
            get { return multipleActiveResultSetsValue; }
            set { multipleActiveResultSetsValue = value; }
        }

        public string ReadOnlyIntent
        {
            get { return readOnlyIntentValue; }
            set { readOnlyIntentValue = value; }
        }

        public string FailoverPartner
        {
            get { return failoverPartnerValue; }
            set { failoverPartnerValue = value; }
        }

        public string AttachDbFilename
        {
            get { return attachDbFilenameValue; }
            set { attachDbFilenameValue = value; }
        }

        public string PacketSize
        {
            get { return packetSizeValue; }
            set { packetSizeValue = value; }
        }

        public string LocalCachePath
        {
            get { return localCachePathValue; }
            set { localCachePathValue = value; }
        }

        public string BackupPath
        {
            get { return backupPathValue; }
            set { backupPathValue = value; }
        }

        /// <summary>
        /// Remarks, like the password, use a method pair, so they also stay out of the public
        /// property set.
        /// </summary>
        public string GetRemarks()
        {
            return remarksValue;
        }

        public void SetRemarks(string value)
        {
            remarksValue = value;
        }
    }
}
