/*
 * Checks AFEntity.GetEntity's frame parsing. The test builds one well-formed frame from address
 * 0x0102, then breaks a single part at a time: start byte, checksum, address, function code and
 * data length. Each broken frame must be rejected with its own message.
 */
using System.Collections.Generic;
using System.Linq;
using MIMETIA.SerialTool.Models;
using Xunit;

namespace MIMETIA.SerialTool.Tests
{
    public class AFEntityTests
    {
        /// <summary>
        /// A frame from address 0x0102: 0x02, the escaped body, 0x00, checksum, 0x03. The data
        /// bytes are 1, 2, 3 ... 32 after the function code, so 02, 03 and 1B are all escaped.
        /// </summary>
        private static byte[] Frame(byte function = 0xa2, int dataLength = 32, int checksumDelta = 0)
        {
            // Address bytes 01 02 come first. The data bytes are then the numbers from 1 up to
            // dataLength.
            var body = new List<byte> { 0x01, 0x02, 0x00, 0x21, function };
            body.AddRange(Enumerable.Range(1, dataLength).Select(i => (byte)i));
            var escaped = new List<byte>();
            foreach (byte b in body)
                escaped.AddRange(b == 0x02 ? new byte[] { 0x1B, 0xE7 } : b == 0x03 ? new byte[] { 0x1B, 0xE8 } : b == 0x1B ? new byte[] { 0x1B, 0x00 } : new[] { b });
            var frame = new List<byte> { 0x02 };
            frame.AddRange(escaped);
            frame.Add(0x00);
            // The checksum is the low byte of the sum of the escaped body bytes. checksumDelta 1
            // makes it off by one.
            frame.Add((byte)(escaped.Sum(b => b) + checksumDelta));
            frame.Add(0x03);
            return frame.ToArray();
        }

        [Fact]
        public void ValidFrameGivesItsFieldsInConstructorOrder()
        {
            var result = AFEntity.GetEntity(Frame(), 0x0102);
            Assert.True(result.Successful, result.Message);
            // The data bytes are read as two single bytes, then eleven big-endian 16-bit values,
            // one 32-bit value and two more 16-bit values. For example, 772 is 0x0304 and
            // 421141276 is 0x191A1B1C. The escaped 03 and 1B therefore come back unescaped.
            Assert.Equal("1,2,772,1286,1800,2314,2828,3342,3856,4370,4884,5398,5912,421141276,7454,7968", result.Data.ToString());
        }

        [Fact]
        public void EachBadFrameGetsItsMessage()
        {
            var badStart = Frame();
            badStart[0] = 0x01;
            Assert.Equal("invalid start or end byte", AFEntity.GetEntity(badStart, 0x0102).Message);
            Assert.Equal("invalid check bit", AFEntity.GetEntity(Frame(checksumDelta: 1), 0x0102).Message);
            Assert.Equal("invalid address", AFEntity.GetEntity(Frame(), 0x0103).Message);
            Assert.Equal("not a2 data", AFEntity.GetEntity(Frame(function: 0xa1), 0x0102).Message);
            // With 20 data bytes the frame is too short. The test checks only that it fails with
            // some message.
            var tooShort = AFEntity.GetEntity(Frame(dataLength: 20), 0x0102);
            Assert.False(tooShort.Successful);
            Assert.NotEmpty(tooShort.Message);
        }
    }
}
