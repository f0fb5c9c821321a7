/*
 * Static helpers for appending to a log file, formatting bytes as hex, computing an 8-bit checksum
 * and reading big-endian integers from byte arrays.
 */
using System;
using System.IO;
using System.Text;

namespace MIMETIA.SerialTool
{
    public class CommonHelper
    {
        /// <summary>
        /// Appends to log.txt in the current working directory and adds a tab and the local time by
        /// default; any error while writing is silently dropped.
        /// </summary>
        public static void WriteLog(string message, bool writeTime = true)
        {
            string path = Path.Combine(Environment.CurrentDirectory, "log.txt");
            if(writeTime)
                message += "\t" +DateTime.Now.ToString();
            try
            {
                File.AppendAllText(path, message + "\r\n");
            }
            catch
            {

            }
        }


        public static string bytesToHexStr(byte[] bytes)
        {
            string returnStr = "";
            if (bytes != null)
            {
                for (int i = 0; i < bytes.Length; i++)
                {
                    // Hex digits come out lowercase with no padding, so {0x0A, 0xFF} gives "0xa
                    // 0xff " including the trailing space.
                    returnStr += "0x" + Convert.ToString(bytes[i], 16) + " ";
                }
            }
            return returnStr;
        }


        /// <summary>
        /// Bitwise CRC that starts from 0 and applies no final XOR. Each byte is XORed in, then its
        /// bits are shifted out least significant first, and the value is XORed with 0x8C whenever
        /// the dropped bit was 1. An empty buffer returns 0.
        /// </summary>
        public static byte CRC8(byte[] buffer)
        {
            byte crc = 0;
            for (int byCount = 0; byCount < buffer.Length; byCount++)
            {
                crc = (byte)(crc ^ buffer[byCount]);
                for (int i = 0; i < 8; i++)
                {

                    if ((crc & 0x01) == 0x01)
                    {
                        crc = (byte)(crc >> 1);
                        crc = (byte)(crc ^ 0x8c);
                    }
                    else
                    {
                        crc = (byte)(crc >> 1);
                    }
                }

            }
            return crc;
        }

        public static void WriteErrorLog(Exception ex)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(string.Format("Error occured on {0}-------------------------------------------", DateTime.Now));
            sb.AppendLine(string.Format("Message:{0}", ex.Message));
            if (ex.InnerException != null)
            {
                sb.AppendLine(string.Format("Inner exception message:{0}", ex.InnerException.Message));
            }
            sb.AppendLine(string.Format("StackTrace:{0}", ex.StackTrace));
            WriteLog(sb.ToString(), false);

        }

        public static short bytesToShort(byte[] bytes, int start)
        {
            // Big-endian: {0x01, 0x02} gives 258, and in the default unchecked context {0xFF,
            // 0xFF} wraps to -1.
            return (short)(bytes[start] * 256 + bytes[start + 1]);
        }

        public static int bytesToInt(byte[] bytes, int start)
        {
            // Also big-endian; in an unchecked context a leading byte of 0x80 or more gives a
            // negative result.
            return bytes[start] * 256 * 256 * 256 + bytes[start + 1] * 256 * 256 + bytes[start + 2] * 256 + bytes[start + 3];
        }



    }
}
