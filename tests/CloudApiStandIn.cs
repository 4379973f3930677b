using System;
using System.IO;
using Harmony.Common;

namespace Harmony.Tests
{
    /// <summary>
    /// Starts stubs/cloud-api on a free port over a data file in the test's folder, points
    /// GlobalVariables.baseUrl at it, and stops it again.
    /// </summary>
    public sealed class CloudApiStandIn : IDisposable
    {
        private readonly LocalServer _server;
        private readonly string _savedBaseUrl = GlobalVariables.baseUrl;

        public string DataFile { get; }

        public CloudApiStandIn(TempFolder folder, string data)
        {
            DataFile = Path.Combine(folder.Path, "cloud-api.json");
            File.WriteAllText(DataFile, data);

            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cloud-api.exe");
            bool onMono = Type.GetType("Mono.Runtime") != null;
            string args = "{0} \"" + DataFile + "\"";
            _server = new LocalServer(onMono ? "mono" : exe, onMono ? "\"" + exe + "\" " + args : args);
            GlobalVariables.baseUrl = _server.Url + "/api";
        }

        public void Dispose()
        {
            GlobalVariables.baseUrl = _savedBaseUrl;
            _server.Dispose();
        }
    }
}
