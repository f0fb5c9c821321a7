/*
 * Polls a serial device with 17-byte request frames and reads 19-byte replies. Open configures and
 * opens one shared SerialPort that GetData then uses, Close releases it, and modbusStatus holds
 * the text of the latest outcome. The int overload of GetData turns numbers into ASCII digit bytes
 * and retries one failed read. The byte overload builds the frame, writes it, reads the reply and
 * validates it before it extracts a six-character value.
 */
using System;
using System.IO.Ports;
using System.Text;
using MIMETIA.SerialTool.Models;
using MIMETIA.SerialTool.Properties;

namespace MIMETIA.SerialTool
{
    public class CustomBus
    {
        private SerialPort sp = new SerialPort();

        /// <summary>
        /// Holds the last status or error text set by Open, Close and GetData.
        /// </summary>
        public string modbusStatus;
        public bool Running { get { return running; } set { running = value; } }
        private bool running;

        /// <summary>
        /// Settings are applied only while the port is closed; if the port is already open, the
        /// method returns false and changes nothing. Both timeouts come from the same setting,
        /// which is given in seconds.
        /// </summary>
        public bool Open(string portName, int baudRate, int databits = 8, Parity parity = Parity.None, StopBits stopBits = StopBits.One)
        {
            if (!sp.IsOpen)
            {
                sp.PortName = portName;
                sp.BaudRate = baudRate;
                sp.DataBits = databits;
                sp.Parity = parity;
                sp.StopBits = stopBits;
                sp.ReadTimeout = Settings.Default.SPReadTimeOut * 1000;
                sp.WriteTimeout = Settings.Default.SPReadTimeOut * 1000;
                try
                {
                    //打开串口
                    sp.Open();
                    Running = true;
                }
                catch (Exception ex)
                {
                    modbusStatus = "打开端口错误 " + portName + ": " + ex.Message;
                    return false;
                }
                modbusStatus = portName + " 成功打开";
                return true;

            }
            else
            {
                modbusStatus = portName + "已经被占用";
                return false;
            }

        }

        public bool Close()
        {
            if (sp.IsOpen)
            {
                try
                {
                    sp.Close();
                }
                catch (Exception ex)
                {
                    modbusStatus = "关闭端口出错 " + sp.PortName + ": " + ex.Message;
                    return false;
                }
                modbusStatus = sp.PortName + " 成功关闭";
                Running = false;
                return true;
            }
            else
            {
                modbusStatus = sp.PortName + " 没有打开";
                return false;
            }
        }

        /// <summary>
        /// The two bytes before the final byte must equal GetHighLow over everything ahead of them;
        /// for a 19-byte reply, bytes 0–15 are summed and compared with bytes 16 and 17. A wrong
        /// length fails before any sum is taken.
        /// </summary>
        public bool ValidateMessage(byte[] message, int length = 17)
        {
            if (message.Length != length)
                return false;

            byte[] highLowVal =  GetHighLow(message, length - 3);

            byte high = highLowVal[0];
            byte low = highLowVal[1];

            var originHigh = message[length - 3];
            var orginLow = message[length - 2];

            return originHigh.Equals(high) && orginLow.Equals(low);

        }

        public byte[] GetHighLow(byte[] message, int length = 14)
        {
            ushort iSum = 0;
            int i = 0;
            while (i < length)
            {
                var temp = message[i];
                iSum = (ushort)(iSum + temp);
                i += 1;
            }

            // Only the low byte of the sum is kept, so ushort wraparound cannot change it, and
            // each nibble is offset by 0x30. For example, a sum of 0x1A5 gives 0xA5, so high is
            // 0x3A and low is 0x35.
            byte bcc = (byte)(iSum % 256);

            byte bccLow = (byte)(bcc % 16 + 0x30);
            byte bccHigh = (byte)(bcc / 16 + 0x30);

            return new byte[] { bccHigh, bccLow };

        }

        public Result<string> GetData(int hostLow, int detectorLow, int errCount = 0)
        {
            // Each number becomes the first byte of its decimal text, so 3 is sent as 0x33 and 12
            // only as 0x31.
            var result = GetData(Encoding.Default.GetBytes(hostLow.ToString())[0],
                   Encoding.Default.GetBytes(detectorLow.ToString())[0], 0x33, 0x30);

            modbusStatus = result.Message;
            // errCount starts at 0 by default, so a failed read is retried once, and the second
            // result is returned whatever it is.
            if (!result.Successful && errCount < 1)
            {
                errCount += 1;
                return GetData(hostLow, detectorLow, errCount);
            }
            else
            {
                return result;
            }
        }

        public Result<string> GetDataTest(int hostLow, int detectorLow)
        {
            var result = new Result<string>
            {
                Successful = true,
                Data = "123",
                Message = "test",
            };
            return result;
        }

        /// <summary>
        /// baisi data
        /// </summary>
        public Result<string> GetData(byte hostLow, byte detectorLow, byte commandHigh = 0x33, byte commandLow = 0x30)
        {
           
            byte[] receiveData = new byte[19];
            byte[] sendData = new byte[17];
            Result<string> result = new Result<string>();

            if (sp.IsOpen)
            {
                //丢弃来自串口驱动程序的输出缓冲区的数据。
                sp.DiscardOutBuffer();
                //丢弃接收缓冲区的数据
                sp.DiscardInBuffer();

                // The buffers are cleared just before this, so leftover bytes from an earlier
                // exchange cannot be read as part of this reply.
                BuildMessage(hostLow, detectorLow, commandHigh, commandLow, ref sendData);

                try
                {
                    //向串口写数据
                    sp.Write(sendData, 0, sendData.Length);

                    //读取串口发送的数据 长度为19
                    for (int i = 0; i < receiveData.Length; i++)
                    {
                        // ReadByte blocks for each of the 19 bytes; a missing byte raises a
                        // timeout after ReadTimeout, which the catch below handles.
                        receiveData[i] = (byte)sp.ReadByte();
                    }
                }
                catch (Exception ex)
                {
                    CommonHelper.WriteErrorLog(ex);
                    CommonHelper.WriteLog(string.Format("{0},{1},{2},{3}",hostLow,detectorLow,commandHigh,commandLow), true);
                    return result.Return("读取错误: " + ex.Message);
                }

                if (ValidateMessage(receiveData, 19))
                {
                    string val = Encoding.Default.GetString(receiveData, 8, 6);

                    // The reply must echo the request's host byte at offset 2 and its detector
                    // byte at offset 7, so a reply from another unit is rejected.
                    if (sendData[2] == receiveData[2] && sendData[7] == receiveData[7])
                    {
                        try
                        {
                            // Parsing as a decimal normalises the text, for example "000123"
                            // becomes "123"; text that does not parse is kept as it is.
                            result.Data = decimal.Parse(val).ToString();
                        }catch
                        {
                            result.Data = val;
                        }
                        result.Message = "读取成功";
                        result.Successful = true;
    
                        return result;
                    }
                    else
                    {
                        return result.Return("主机低位或探头低位不匹配");
                    }
                }
                else
                {
                    return result.Return("校验位错误:" + System.Text.Encoding.Default.GetString(receiveData));
                }

            }
            else
            {
                return result.Return("串口没有被打开");
            }



        }


        private void BuildMessage(byte hostLow, byte detectorLow, byte commandHigh, byte commandLow, ref byte[] message)
        {
            // Frame layout: fixed bytes at 0, 1, 3, 6 and 8, host at 2, command at 4–5, detector
            // at 7, 0x30 fill at 9–13, checksum at 14–15 and a fixed last byte at 16.
            message[0] = 5;

            message[1] = 0x30;
            message[2] = hostLow;

            message[3] = 0x52;
            message[4] = commandHigh;
            message[5] = commandLow;

            message[6] = 0x30;
            message[7] = detectorLow;


            message[8] = 0x20;

            message[9] = 0x30;
            message[10] = 0x30;
            message[11] = 0x30;
            message[12] = 0x30;
            message[13] = 0x30;


            // The default length of 14 sums bytes 0–13, so the checksum covers everything written
            // before it.
            byte[] highLowVal = GetHighLow(message);
            message[14] = highLowVal[0];
            message[15] = highLowVal[1];

            message[16] = 6;

        }


    }

}
