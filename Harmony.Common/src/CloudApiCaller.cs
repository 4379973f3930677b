using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

namespace Harmony.Common
{
    /// <summary>
    /// Client of the cloud API at GlobalVariables.baseUrl: the organisation's standards, trial
    /// registration and usage metrics. Every request names the organisation, the standard and the
    /// caller in its query and carries LambdaEncryptionHelper.Encrypt(organisation, UTC now) in its
    /// Authorization header. A refused or failed request sets ResultOk false and StatusMessage and
    /// does not throw.
    /// </summary>
    public class CloudApiCaller
    {
        /// <summary>
        /// The answer to a standards request: the organisation's state and its standards.
        /// </summary>
        private class OrganizationAnswer
        {
            public string OrganizationId { get; set; }
            public string OrganizationName { get; set; }
            public string SubscriptionType { get; set; }
            public string ExpirationDate { get; set; }
            public bool Trial { get; set; }
            public List<CloudStandardItem> Standards { get; set; }
        }

        private readonly string _organizationId;
        private readonly JavaScriptSerializer _json = new JavaScriptSerializer();

        /// <summary>
        /// Works for the organisation in GlobalVariables.organizationCode.
        /// </summary>
        public CloudApiCaller() : this(GlobalVariables.organizationCode, string.Empty)
        {

        }

        public CloudApiCaller(string organizationId, string standardId)
        {
            _organizationId = organizationId ?? string.Empty;
            StandardId = standardId;
        }

        #region Properties
        public string StandardId { get; set; }
        public string Caller { get; set; }
        public string TrialName { get; set; }
        public string TrialEmail { get; set; }
        public string TrialPhone { get; set; }
        public bool ResultOk { get; private set; }
        public string StatusMessage { get; private set; }
        #endregion

        /// <summary>
        /// Returns the organisation's standards, only the one with StandardId when that is set, and
        /// sets the organisation's name, subscription, expiration date and trial mode in
        /// GlobalVariables. Gives an empty list when the request fails.
        /// </summary>
        public List<CloudStandardItem> Get()
        {
            OrganizationAnswer answer = Send<OrganizationAnswer>("GET", "standards", null);
            if (!ResultOk)
            {
                return new List<CloudStandardItem>();
            }

            GlobalVariables.organizationName = answer.OrganizationName;
            GlobalVariables.subscriptionType = answer.SubscriptionType;
            GlobalVariables.expirationDate = DateTime.Parse(answer.ExpirationDate, CultureInfo.InvariantCulture);
            GlobalVariables.trialMode = answer.Trial;
            return answer.Standards ?? new List<CloudStandardItem>();
        }

        /// <summary>
        /// Stores the standard; one without an id gets a new one. Returns the stored standard, or an
        /// empty item (no StandardId) when the request fails.
        /// </summary>
        public CloudStandardItem Post(CloudStandardItem item)
        {
            CloudStandardItem stored = Send<CloudStandardItem>("POST", "standards", item);
            return ResultOk ? stored : new CloudStandardItem();
        }

        /// <summary>
        /// Deletes the standard with StandardId.
        /// </summary>
        public bool Delete()
        {
            Send<Dictionary<string, object>>("DELETE", "standards", null);
            return ResultOk;
        }

        /// <summary>
        /// Registers a trial organisation from TrialName, TrialEmail and TrialPhone; on success its
        /// new code is put in GlobalVariables.organizationCode.
        /// </summary>
        public bool CreateTrialOrganization()
        {
            Dictionary<string, string> trial = new Dictionary<string, string>
            {
                { "OrganizationName", TrialName },
                { "Email", TrialEmail },
                { "Phone", TrialPhone }
            };
            OrganizationAnswer created = Send<OrganizationAnswer>("POST", "organizations", trial);
            if (ResultOk)
            {
                GlobalVariables.organizationCode = created.OrganizationId;
            }
            return ResultOk;
        }

        /// <summary>
        /// Records one use of the standard by the caller.
        /// </summary>
        public void PostMetrics()
        {
            Send<Dictionary<string, object>>("POST", "metrics", new Dictionary<string, string>());
        }

        private T Send<T>(string method, string resource, object body)
        {
            ResultOk = false;
            string url = GlobalVariables.baseUrl.TrimEnd('/') + "/" + resource
                + "?organizationId=" + Uri.EscapeDataString(_organizationId)
                + "&standardId=" + Uri.EscapeDataString(StandardId ?? string.Empty)
                + "&caller=" + Uri.EscapeDataString(Caller ?? string.Empty);
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = method;
                request.Headers[HttpRequestHeader.Authorization] = LambdaEncryptionHelper.Encrypt(_organizationId, DateTime.UtcNow);
                if (body != null)
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(_json.Serialize(body));
                    request.ContentType = "application/json";
                    using (Stream stream = request.GetRequestStream())
                    {
                        stream.Write(bytes, 0, bytes.Length);
                    }
                }

                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    T answer = _json.Deserialize<T>(reader.ReadToEnd());
                    StatusMessage = response.StatusDescription;
                    ResultOk = true;
                    return answer;
                }
            }
            catch (WebException ex)
            {
                HttpWebResponse response = ex.Response as HttpWebResponse;
                if (response != null && response.StatusCode == HttpStatusCode.Forbidden)
                {
                    // The service does not know the organisation.
                    StatusMessage = CallerValidator.cs(607445044);
                }
                else if (response != null)
                {
                    using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    {
                        StatusMessage = reader.ReadToEnd();
                    }
                }
                else
                {
                    StatusMessage = ex.Message;
                }
                SolutionTools.Log("CloudApiCaller: " + method + " " + resource + ": " + StatusMessage);
                return default(T);
            }
        }
    }
}
