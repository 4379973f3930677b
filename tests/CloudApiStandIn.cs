using System;
using System.IO;
using System.Threading;
using CloudApiStandIn;
using Harmony.Common;

namespace Harmony.Tests
{
    /// <summary>
    /// Hosts stubs/cloud-api in this process on a free port over a data file in the test's folder,
    /// points GlobalVariables.baseUrl at it, and stops it again.
    /// </summary>
    public sealed class CloudApiStandIn : IDisposable
    {
        private readonly Thread _serving;
        private readonly string _savedBaseUrl = GlobalVariables.baseUrl;

        public string DataFile { get; }
        public CloudApiServer Server { get; }

        public CloudApiStandIn(TempFolder folder, string data)
        {
            DataFile = Path.Combine(folder.Path, "cloud-api.json");
            File.WriteAllText(DataFile, data);

            int port = LocalServer.FreePort();
            Server = new CloudApiServer(port, DataFile);
            _serving = new Thread(Server.Serve) { IsBackground = true };
            _serving.Start();
            GlobalVariables.baseUrl = "http://127.0.0.1:" + port + "/api";
        }

        public void Dispose()
        {
            GlobalVariables.baseUrl = _savedBaseUrl;
            Server.Dispose();
            _serving.Join();
        }
    }
}
