using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Harmony.Common;

namespace Harmony.Tests
{
    /// <summary>
    /// Starts stubs/cloud-api on a free port over a data file in the test's folder, points
    /// GlobalVariables.baseUrl at it, and stops it again.
    /// </summary>
    public sealed class CloudApiStandIn : IDisposable
    {
        private readonly Process _server;
        private readonly string _savedBaseUrl = GlobalVariables.baseUrl;

        public string DataFile { get; }

        public CloudApiStandIn(TempFolder folder, string data)
        {
            DataFile = Path.Combine(folder.Path, "cloud-api.json");
            File.WriteAllText(DataFile, data);

            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cloud-api.exe");
            bool onMono = Type.GetType("Mono.Runtime") != null;
            string args = port + " \"" + DataFile + "\"";
            _server = Process.Start(new ProcessStartInfo(onMono ? "mono" : exe, onMono ? "\"" + exe + "\" " + args : args)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            });
            // The server writes its first line once it listens.
            if (_server.StandardOutput.ReadLine() == null)
            {
                throw new InvalidOperationException("stubs/cloud-api did not start: " + exe);
            }
            GlobalVariables.baseUrl = "http://127.0.0.1:" + port + "/api";
        }

        public void Dispose()
        {
            GlobalVariables.baseUrl = _savedBaseUrl;
            _server.Kill();
            _server.WaitForExit();
            _server.Dispose();
        }
    }
}
