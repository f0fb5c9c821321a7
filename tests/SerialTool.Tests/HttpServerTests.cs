/*
 * Runs HttpServer with an APIRequestWorker writing to a virtual serial port. The test sends f and
 * p1 as query parameters. writeserial must write p1 to the port and answer success, while a
 * missing p1 and an unknown f get their messages. The worker reports every request, and stopping
 * the server closes its port.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using MIMETIA.SerialTool.Models;
using Newtonsoft.Json;
using Xunit;

namespace MIMETIA.SerialTool.Tests
{
    public class HttpServerTests
    {
        [Fact]
        public void WriteserialWritesToThePortAndBadRequestsGetTheirMessages()
        {
            using (var device = new VirtualPort())
            {
                // Binding to port 0 and stopping at once yields a free loopback port for the
                // server to take.
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
                var worker = new APIRequestWorker(device.Path, 9600);
                var reports = new List<string>();
                // OnRequestFinish fires for failed requests too, so all three requests are
                // expected here.
                worker.OnRequestFinish += (sender, message) => reports.Add(message);
                var server = new HttpServer(port) { Worker = worker };
                Assert.True(server.Start().Successful);
                var web = new WebClient { Encoding = Encoding.UTF8 };
                string url = "http://127.0.0.1:" + port + "/?f=";
                try
                {
                    var answer = JsonConvert.DeserializeObject<JResult>(web.DownloadString(url + "writeserial&p1=hello"));
                    // Reading the five bytes proves they reached the device before the answer is
                    // checked.
                    Assert.Equal("hello", Encoding.UTF8.GetString(device.Read(5)));
                    Assert.True(answer.successful);
                    Assert.Equal("Write serial successful hello", answer.message);

                    answer = JsonConvert.DeserializeObject<JResult>(web.DownloadString(url + "writeserial"));
                    Assert.False(answer.successful);
                    // A missing p1 is reported with an empty value after "Invalid p1 ", which
                    // leaves the trailing space.
                    Assert.Equal("Invalid p1 ", answer.message);
                    Assert.Equal("Invalid f reboot", JsonConvert.DeserializeObject<JResult>(web.DownloadString(url + "reboot")).message);
                    Assert.Equal(3, reports.Count);
                }
                finally
                {
                    server.Stop();
                }
                // Stopping the server must also close the worker's serial port.
                Assert.False(worker.SP.IsOpen);
            }
        }
    }
}
