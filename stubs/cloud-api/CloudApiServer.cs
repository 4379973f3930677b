// Stand-in for the program's cloud API (the service at GlobalVariables.baseUrl that CloudApiCaller
// calls). It binds to 127.0.0.1 on the port it is given and keeps organisations, their standards
// and metrics in the JSON data file it is given:
//     mono cloud-api.exe PORT DATAFILE
// It checks each request's token (LambdaEncryptionHelper's AES with GlobalVariables.lambdaAuthKey as
// it is when the server starts) and serves CloudApiCaller's requests: GET, POST and DELETE
// standards, POST organizations (a trial) and POST metrics. It answers every organisation unpaid,
// a trial whose expiration date has passed; only a test hosting it in its own process can make it
// answer one as paid (SetSubscription).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;
using Harmony.Common;

namespace CloudApiStandIn
{
    public class Metric
    {
        public string StandardId { get; set; }
        public string Caller { get; set; }
        public string Time { get; set; }
    }

    public class Organization
    {
        public string OrganizationId { get; set; }
        public string OrganizationName { get; set; }
        public string Email { get; set; }
        public string Phone { get; set; }
        public List<CloudStandardItem> Standards { get; set; } = new List<CloudStandardItem>();
        public List<Metric> Metrics { get; set; } = new List<Metric>();
    }

    public class DataFile
    {
        public List<Organization> Organizations { get; set; } = new List<Organization>();
    }

    public sealed class CloudApiServer : IDisposable
    {
        private static readonly TimeSpan allowedClockSkew = TimeSpan.FromMinutes(5);
        private static readonly JavaScriptSerializer json = new JavaScriptSerializer();
        private readonly string dataFile;
        private readonly string authKey = GlobalVariables.lambdaAuthKey;
        private readonly HttpListener listener = new HttpListener();
        private readonly ConcurrentDictionary<string, Tuple<string, DateTime>> paid = new ConcurrentDictionary<string, Tuple<string, DateTime>>();

        public CloudApiServer(int port, string dataFile)
        {
            this.dataFile = dataFile;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
        }

        public static void Main(string[] args)
        {
            int port = int.Parse(args[0], CultureInfo.InvariantCulture);
            using (CloudApiServer server = new CloudApiServer(port, args[1]))
            {
                Console.WriteLine("cloud-api listening on http://127.0.0.1:" + port + "/");
                server.Serve();
            }
        }

        /// <summary>
        /// Makes the server answer the organisation with this subscription and expiration date
        /// instead of as an expired trial, for as long as this process runs.
        /// </summary>
        public void SetSubscription(string organizationId, string subscriptionType, DateTime expirationDate)
        {
            paid[organizationId] = Tuple.Create(subscriptionType, expirationDate);
        }

        /// <summary>Answers requests until the server is disposed.</summary>
        public void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }
                int status;
                string answer;
                try
                {
                    status = Handle(context.Request, out answer);
                }
                catch (Exception ex)
                {
                    status = 400;
                    answer = ex.Message;
                }
                byte[] bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.StatusCode = status;
                context.Response.ContentType = status == 200 ? "application/json" : "text/plain";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        private int Handle(HttpListenerRequest request, out string answer)
        {
            string orgId = request.QueryString["organizationId"] ?? string.Empty;
            string standardId = request.QueryString["standardId"] ?? string.Empty;
            if (!TokenIsValid(request.Headers["Authorization"], orgId))
            {
                answer = "invalid token";
                return 401;
            }

            string resource = request.Url.AbsolutePath.TrimEnd('/').Split('/').Last();
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            DataFile data = Load();

            if (resource == "organizations" && request.HttpMethod == "POST")
            {
                Dictionary<string, string> trial = json.Deserialize<Dictionary<string, string>>(body);
                Organization created = new Organization
                {
                    OrganizationId = Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant(),
                    OrganizationName = trial["OrganizationName"],
                    Email = trial["Email"],
                    Phone = trial["Phone"]
                };
                data.Organizations.Add(created);
                Save(data);
                answer = json.Serialize(new { created.OrganizationId });
                return 200;
            }

            Organization org = data.Organizations.FirstOrDefault(o => o.OrganizationId == orgId);
            if (org == null)
            {
                answer = "organization unknown";
                return 403;
            }

            if (resource == "standards" && request.HttpMethod == "GET")
            {
                List<CloudStandardItem> standards = org.Standards
                    .Where(s => standardId == string.Empty || s.StandardId == standardId).ToList();
                foreach (CloudStandardItem s in standards)
                {
                    s.OrganizationId = org.OrganizationId;
                    s.OrganizationName = org.OrganizationName;
                }
                Tuple<string, DateTime> subscription;
                bool isPaid = paid.TryGetValue(org.OrganizationId, out subscription);
                answer = json.Serialize(new
                {
                    org.OrganizationId,
                    org.OrganizationName,
                    SubscriptionType = isPaid ? subscription.Item1 : "Trial",
                    ExpirationDate = (isPaid ? subscription.Item2 : DateTime.Now.AddDays(-1)).ToString("s", CultureInfo.InvariantCulture),
                    Trial = !isPaid,
                    Standards = standards
                });
                return 200;
            }
            if (resource == "standards" && request.HttpMethod == "POST")
            {
                CloudStandardItem item = json.Deserialize<CloudStandardItem>(body);
                if (string.IsNullOrEmpty(item.StandardId))
                {
                    item.StandardId = Guid.NewGuid().ToString("N");
                }
                item.OrganizationId = org.OrganizationId;
                org.Standards.RemoveAll(s => s.StandardId == item.StandardId);
                org.Standards.Add(item);
                Save(data);
                answer = json.Serialize(item);
                return 200;
            }
            if (resource == "standards" && request.HttpMethod == "DELETE")
            {
                if (org.Standards.RemoveAll(s => s.StandardId == standardId) == 0)
                {
                    answer = "standard unknown";
                    return 404;
                }
                Save(data);
                answer = "{}";
                return 200;
            }
            if (resource == "metrics" && request.HttpMethod == "POST")
            {
                org.Metrics.Add(new Metric { StandardId = standardId, Caller = request.QueryString["caller"], Time = DateTime.Now.ToString("s", CultureInfo.InvariantCulture) });
                Save(data);
                answer = "{}";
                return 200;
            }
            answer = "no such request";
            return 404;
        }

        /// <summary>
        /// The token is "organisation|yyyyMMddHHmmss" (UTC) encrypted with the shared key; it must
        /// name the organisation of the request and a time within a few minutes of now.
        /// </summary>
        private bool TokenIsValid(string token, string orgId)
        {
            try
            {
                string[] parts = LambdaEncryptionHelper.Decrypt(token, authKey).Split('|');
                DateTime sent = DateTime.ParseExact(parts[1], "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                return parts[0] == orgId && (DateTime.UtcNow - sent).Duration() <= allowedClockSkew;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private DataFile Load()
        {
            return File.Exists(dataFile) ? json.Deserialize<DataFile>(File.ReadAllText(dataFile)) : new DataFile();
        }

        private void Save(DataFile data)
        {
            File.WriteAllText(dataFile, json.Serialize(data));
        }
    }
}
