/*
 * Checks CustomBus.GetData against a virtual device. Reply builds each 19-byte answer from the
 * request it got. The test covers a closed port, a good value, a mismatched address and a bad
 * checksum.
 */
using System.Text;
using Xunit;

namespace MIMETIA.SerialTool.Tests
{
    public class CustomBusTests
    {
        /// <summary>The bus controller's 19-byte reply: value text at 8-13, checksum at 16-17.</summary>
        public static byte[] Reply(byte[] request, string value)
        {
            var reply = new byte[19];
            // Bytes 2, 4, 5 and 7 of the request are echoed back, so the bus can match its reply
            // to the host and detector it asked for.
            new byte[] { 7, 0x30, request[2], 0x52, request[4], request[5], 0x30, request[7] }.CopyTo(reply, 0);
            // The value is right-aligned in six characters and followed by "00", filling bytes 8
            // to 15.
            Encoding.ASCII.GetBytes(value.PadLeft(6) + "00").CopyTo(reply, 8);
            // CustomBus's own GetHighLow(reply, 16) supplies the two checksum bytes, so a good
            // reply passes its own check.
            new CustomBus().GetHighLow(reply, 16).CopyTo(reply, 16);
            reply[18] = 8;
            return reply;
        }

        [Fact]
        public void GetDataReadsTheValueAndReportsEachBadReply()
        {
            using (var device = new VirtualPort())
            {
                var bus = new CustomBus();
                Assert.Equal("串口没有被打开", bus.GetData(1, 0).Message);
                Assert.True(bus.Open(device.Path, 9600));
                // Request byte 7 selects the case. '0' gets "12.50". '1' gets a reply echoing host
                // byte '9', so the addresses mismatch. '2' gets a checksum raised by one.
                device.Serve(request =>
                {
                    if (request[7] == '1')
                        request[2] = (byte)'9';
                    var reply = Reply(request, request[7] == '0' ? "12.50" : "3");
                    if (request[7] == '2')
                        reply[17]++;
                    return reply;
                });

                var result = bus.GetData(1, 0);
                Assert.True(result.Successful);
                // The padded " 12.50" must come back without its leading space.
                Assert.Equal("12.50", result.Data);
                Assert.Equal("主机低位或探头低位不匹配", bus.GetData(1, 1).Message);
                Assert.StartsWith("校验位错误", bus.GetData(1, 2).Message);
                bus.Close();
            }
        }
    }
}
