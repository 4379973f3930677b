using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Harmony.Tests
{
    /// <summary>
    /// Starts a server program on a free 127.0.0.1 port (written where {0} stands in its
    /// arguments), waits until it accepts connections, and stops it again.
    /// </summary>
    public sealed class LocalServer : IDisposable
    {
        private readonly Process _process;

        public int Port { get; }
        public string Url => "http://127.0.0.1:" + Port;

        public LocalServer(string program, string arguments)
        {
            Port = FreePort();
            _process = Process.Start(new ProcessStartInfo(program, string.Format(arguments, Port))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            _process.OutputDataReceived += (s, e) => { };
            _process.ErrorDataReceived += (s, e) => { };
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
            for (DateTime end = DateTime.Now.AddSeconds(60); !_process.HasExited && DateTime.Now < end; Thread.Sleep(200))
            {
                try
                {
                    using (new TcpClient("127.0.0.1", Port)) return;
                }
                catch (SocketException) { }
            }
            Dispose();
            throw new InvalidOperationException(program + " did not start listening on port " + Port);
        }

        public static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>The folder of the repository, where stubs/ is.</summary>
        public static string RepositoryRoot()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs")))
            {
                dir = Path.GetDirectoryName(dir.TrimEnd('/', '\\'));
            }
            return dir;
        }

        public void Dispose()
        {
            if (!_process.HasExited)
            {
                _process.Kill();
                _process.WaitForExit();
            }
            _process.Dispose();
        }
    }
}
