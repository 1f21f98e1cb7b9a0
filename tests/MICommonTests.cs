using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace solnora
{
    public class MICommonTests
    {
        static MICommonTests()
        {
            Environment.SetEnvironmentVariable("SOLNORA_SERVER", "http://127.0.0.1:9517");
            new Thread(() => ViolationService.Main(new[] { "http://127.0.0.1:9517/" })) { IsBackground = true }.Start();
            while (true)
            {
                try
                {
                    // Polling the port every 50 ms until it accepts a connection keeps the tests
                    // from racing the service thread's startup.
                    new TcpClient("127.0.0.1", 9517).Dispose();
                    return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(50);
                }
            }
        }

        [Fact]
        public void OpensTheAddressInTheBrowser()
        {
            string log = Path.GetTempFileName();
            Environment.SetEnvironmentVariable("BROWSER_LOG", log);
            IMICommon common = new MICommon();
            Assert.Equal(1, common.openBrowser("1001", Path.Combine(AppContext.BaseDirectory, "../../../../stubs/browser")));
            // GetTempFileName leaves the file empty, so any length shows a write. After 10 seconds
            // SpinUntil just returns false, and the next assert then fails on the content.
            SpinWait.SpinUntil(() => new FileInfo(log).Length > 0, 10000);
            Assert.Equal("http://127.0.0.1/violations/1001\n", File.ReadAllText(log));
        }

        [Theory]
        [InlineData("1002", -2)]
        [InlineData("1003", -3)]
        [InlineData("1004", -3)]
        [InlineData("9999", -3)]
        public void ReturnsTheServiceCodeOrMinus3(string workNumber, int code)
        {
            Assert.Equal(code, new MICommon().openBrowser(workNumber));
        }
    }
}
