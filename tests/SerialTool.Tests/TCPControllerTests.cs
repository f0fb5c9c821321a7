/*
 * Checks TCPController end to end. The controller dials out to a listener the test owns and sends
 * its heartbeat text. It then runs each JSON command it receives and answers with a Response
 * object. Messages in both directions end with the "&^!" terminator. writeserial writes p1 to the
 * virtual serial port, while an unknown f is answered with failure. Two commands arriving in one
 * write are both run and answered in order, and the socket must have KeepAlive set.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MIMETIA.SerialTool.Tests
{
    public class TCPControllerTests
    {
        /// <summary>
        /// Reads one byte at a time until the text ends with the terminator, turning each byte into
        /// one char. Replies are therefore read as single-byte text.
        /// </summary>
        private static string Receive(NetworkStream stream)
        {
            var message = new StringBuilder();
            while (!message.ToString().EndsWith("&^!"))
                message.Append((char)stream.ReadByte());
            // Drops the three terminator characters.
            return message.ToString(0, message.Length - 3);
        }

        private static void Send(NetworkStream stream, string command)
        {
            // Appends the terminator and sends the command as UTF-8.
            byte[] data = Encoding.UTF8.GetBytes(command + "&^!");
            stream.Write(data, 0, data.Length);
        }

        [Fact]
        public void HeartbeatArrivesAndEachCommandIsRunAndAnswered()
        {
            using (var device = new VirtualPort())
            {
                var server = new TcpListener(IPAddress.Loopback, 0);
                server.Start();
                // The controller is given the listener's host and port, the heartbeat text, the
                // serial port path and a baud rate of 9600.
                var controller = new TCPController("127.0.0.1", ((IPEndPoint)server.LocalEndpoint).Port, "heartbeat", device.Path, 9600);
                controller.Start();
                try
                {
                    // The controller is the client, so the test accepts its connection.
                    using (var connection = server.AcceptTcpClient())
                    {
                        var stream = connection.GetStream();
                        // A 10-second read timeout makes a missing reply fail the test instead of
                        // hanging it.
                        stream.ReadTimeout = 10000;
                        Assert.Equal("heartbeat", Receive(stream));
                        // Reads the controller's private Client field to reach its socket and
                        // check the KeepAlive option.
                        var socket = ((TcpClient)typeof(TCPController).GetField("Client", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(controller)).Client;
                        Assert.NotEqual(0, (int)socket.GetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive));

                        Send(stream, "{\"f\":\"writeserial\",\"p1\":\"open door\"}");
                        var reply = JObject.Parse(Receive(stream));
                        // Exactly the nine bytes of "open door" must reach the device.
                        Assert.Equal("open door", Encoding.UTF8.GetString(device.Read(9)));
                        Assert.True((bool)reply["result"]["successful"]);
                        Assert.Equal("Write serial successful open door", (string)reply["result"]["message"]);

                        Send(stream, "{\"f\":\"reboot\"}");
                        reply = JObject.Parse(Receive(stream));
                        Assert.False((bool)reply["result"]["successful"]);
                        Assert.Equal("Invalid f reboot", (string)reply["result"]["message"]);

                        // Two requests in one read are both answered.
                        Send(stream, "{\"f\":\"writeserial\",\"p1\":\"a\"}&^!{\"f\":\"writeserial\",\"p1\":\"b\"}");
                        Assert.Equal("Write serial successful a", (string)JObject.Parse(Receive(stream))["result"]["message"]);
                        Assert.Equal("Write serial successful b", (string)JObject.Parse(Receive(stream))["result"]["message"]);
                        // Both payloads must have been written, in order.
                        Assert.Equal("ab", Encoding.UTF8.GetString(device.Read(2)));
                    }
                }
                finally
                {
                    // Both sides are stopped even when an assertion fails.
                    controller.Stop();
                    server.Stop();
                }
            }
        }
    }
}
