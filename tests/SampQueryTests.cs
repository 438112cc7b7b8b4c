/*
 * Tests SampQuery against a local Python server that answers the info query, and against a socket
 * that never answers, to check the receive timeout.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using launcher_template.MVVM.Model;
using Xunit;

namespace launcher.Tests
{
    public class SampQueryTests
    {
        /// <summary>
        /// Runs before any test here, so GetEncoding(1251) in GetServerInfo finds the code page.
        /// </summary>
        static SampQueryTests()
        {
            // .NET Framework has the Cyrillic code page built in; .NET has it from this provider.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        [Fact]
        public void ReadsHostnameAndPlayersFromTheServer()
        {
            using (Process server = Process.Start(new ProcessStartInfo("python3")
            {
                ArgumentList = { AppContext.BaseDirectory + "samp_server.py", "--port", "0", "--hostname", "Тестовый сервер", "--players", "37" },
                RedirectStandardOutput = true
            }))
            {
                try
                {
                    // Port 0 lets the script pick a free port; its first output line carries that
                    // port as the second space-separated word.
                    ushort port = ushort.Parse(server.StandardOutput.ReadLine().Split(' ')[1]);

                    SampServerInfo info = new SampQuery("127.0.0.1", port).GetServerInfo();

                    Assert.Equal("Тестовый сервер", info.HostName);
                    Assert.Equal(37, info.Players);
                }
                finally
                {
                    // Killed in finally so the server process does not outlive a failed assertion.
                    server.Kill();
                }
            }
        }

        [Fact]
        public void ThrowsWithinItsBoundWhenNoAnswerComes()
        {
            // Holds a port that takes the query and never answers.
            using (UdpClient silent = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                ushort port = (ushort)((IPEndPoint)silent.Client.LocalEndPoint).Port;
                Task query = Task.Run(() => new SampQuery("127.0.0.1", port).GetServerInfo());

                // GetServerInfo gives up after its 3000 ms receive timeout, and Wait rethrows that
                // as an AggregateException well inside 10 seconds; a hang would make Wait return
                // false and this assertion fail.
                AggregateException error = Assert.Throws<AggregateException>(() => query.Wait(TimeSpan.FromSeconds(10)));
                Assert.IsType<SocketException>(error.InnerException);
            }
        }
    }
}
