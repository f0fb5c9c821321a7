/*
 * Bridges a TCP connection to a local serial port. It connects out to a server, sends a fixed
 * heartbeat text on a timer, and treats incoming text as JSON commands whose results it sends
 * back. Every message in either direction ends with the terminator "&^!", and the read callback
 * buffers text until a terminator arrives. Start connects, opens the serial port and starts the
 * timer, and Stop undoes these. A send that finds the link down or failing calls StartTCP, which
 * reconnects and restarts the read loop.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Timers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO.Ports;
using MIMETIA.SerialTool.Models;

namespace MIMETIA.SerialTool
{
    public class TCPController
    {
        /// <summary>
        /// Raised synchronously inside ResolveMessage after each command, so handlers run on the
        /// read callback's thread and delay the next read.
        /// </summary>
        public delegate void RequestFinish(object sender, string e);
        public event RequestFinish OnRequestFinish;

        public string IP { get; set; }
        public int Port { get; set; }
        public int SendTimerInterval { get; set; }
        public string SendContent { get; set; }
        TcpClient Client;
        Timer SendTimer;

        /// <summary>
        /// Receive buffer shared by every BeginRead; only one read is outstanding at a time, so its
        /// bytes stay stable while a callback decodes them.
        /// </summary>
        byte[] data = new byte[40960];
        /// <summary>
        /// Appended to every sent message and searched for in received text, so it must never
        /// appear inside a message body or that body would be split.
        /// </summary>
        string EndString = "&^!";
        readonly object SendLock = new object();


        private string SPort;
        private int Rate;
        public TCPController(string ip, int port, string sendContent, string sport, int rate, int sendInterval = 60000)
        {
            IP = ip;
            Port = port;
            SendTimerInterval = sendInterval;
            SendContent = sendContent;
            //执行命令的串口
            SPort = sport;
            Rate = rate;
        }


        public void Start()
        {
            StartTCP();
            //开启执行命令的串口
            OpenControllerSerial();

            SendTimer = new Timer(SendTimerInterval);
            SendTimer.Elapsed += SendTimer_Elapsed;
            SendTimer.Start();
            // Sends the first heartbeat at once instead of after a full interval; the handler
            // ignores its null arguments.
            SendTimer_Elapsed(null, null);

        }

        public void SetTcpKeepAlive(Socket socket, uint keepaliveTime, uint keepaliveInterval)
        {
            /* the native structure
            struct tcp_keepalive {
            ULONG onoff;
            ULONG keepalivetime;
            ULONG keepaliveinterval;
            };
            */

            // marshal the equivalent of the native structure into a byte array
            uint dummy = 0;
            // Builds a 12-byte buffer of three uint-sized slots, since Marshal.SizeOf of a uint is
            // 4, written at offsets 0, 4 and 8 in the machine's byte order.
            byte[] inOptionValues = new byte[System.Runtime.InteropServices.Marshal.SizeOf(dummy) * 3];
            BitConverter.GetBytes(keepaliveTime).CopyTo(inOptionValues, 0);
            BitConverter.GetBytes(keepaliveTime).CopyTo(inOptionValues, System.Runtime.InteropServices.Marshal.SizeOf(dummy));
            BitConverter.GetBytes(keepaliveInterval).CopyTo(inOptionValues, System.Runtime.InteropServices.Marshal.SizeOf(dummy) * 2);

            // write SIO_VALS to Socket IOControl
            socket.IOControl(IOControlCode.KeepAliveValues, inOptionValues, null);
        }

        public void StartTCP()
        {
            try
            {
                if (Client != null)
                    Client.Close();
                Client = new TcpClient(IP, Port);
                // Raw keep-alive option bytes in the same three-slot layout that SetTcpKeepAlive
                // builds.
                byte[] inValue = new byte[] { 1, 0, 0, 0, 0x20, 0x4e, 0, 0, 0xd0, 0x07, 0, 0 };
                Client.Client.IOControl(IOControlCode.KeepAliveValues, inValue, null);
                NetworkStream stream = Client.GetStream();
                stream.BeginRead(data, 0, data.Length, new AsyncCallback(ReadAllMessage), stream);
            }
            catch (Exception ex)
            {
                // Errors are only logged, not rethrown, so a failed connect is retried the next
                // time Send runs.
                CommonHelper.WriteErrorLog(ex);
            }

        }


        /// <summary>
        /// 停止
        /// </summary>
        public void Stop()
        {
            try
            {
                CloseSerial();
                Client.Close();
                Client = null;

            }
            catch { }
            // Runs even when closing the port or socket threw, because the empty catch above
            // swallows those errors.
            SendTimer.Stop();

        }


        private void SendTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Send(SendContent);
        }

        private void ReadAllMessage(IAsyncResult result)
        {
            try
            {
                if (result.IsCompleted)
                {
                    var stream = result.AsyncState as NetworkStream;
                    if (stream != null)
                    {
                        // EndRead returns the byte count. At 0 the peer has closed the connection,
                        // no new read is issued, and receiving stops until StartTCP reconnects.
                        int count = stream.EndRead(result);
                        if (count > 0)
                        {
                            string msg = Encoding.UTF8.GetString(data, 0, count);
                            receivedString += msg;
                            int index;
                            // Each whole request read so far is answered; a partial one waits for the rest.
                            while ((index = receivedString.IndexOf(EndString)) > -1)
                            {
                                // Example: with receivedString "A&^!B", index is 1, the frame "A"
                                // is handled and "B" is kept for the next read.
                                string recvMSg = receivedString.Substring(0, index);
                                receivedString = receivedString.Substring(index + EndString.Length,
                                    receivedString.Length - index - EndString.Length);
                                try
                                {
                                    Send(ResolveMessage(recvMSg));
                                }
                                catch (Exception ex)
                                {
                                    // An error in one frame, such as text that is not JSON, gets
                                    // an error reply and does not stop the remaining frames or the
                                    // read loop.
                                    CommonHelper.WriteErrorLog(ex);
                                    Send(JsonConvert.SerializeObject(new Response("response", new JResult { message = ex.Message })));
                                }
                            }
                            // The next read starts once this one's data is handled, so it never overwrites it.
                            stream.BeginRead(data, 0, data.Length, new AsyncCallback(ReadAllMessage), stream);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                CommonHelper.WriteErrorLog(ex);
            }
        }

        /// <summary>
        /// Holds text not yet ended by a terminator; only the read callback touches it, and those
        /// callbacks never overlap.
        /// </summary>
        private string receivedString = "";
        private string ResolveMessage(string msg)
        {
            // Throws on text that is not JSON, and a JSON null makes the member access below
            // throw. Either way the caller turns the exception into an error reply.
            var sndparm = JsonConvert.DeserializeObject<SendParm>(msg);

            JResult ret = new JResult();
            switch (sndparm.f.ToLower())
            {
                case "writeserial":
                    if (string.IsNullOrEmpty(sndparm.p1))
                    {
                        ret.message = "Invalid p1 ";
                    }
                    else
                    {
                        //执行协议里面的命令
                        var result = WriteSP(sndparm.p1);
                        if (result.Successful)
                        {
                            ret.message = "Write serial successful " + sndparm.p1;
                            ret.successful = true;
                        }
                        else
                            ret.message = "Write serial faild " + result.Message;
                    }
                    break;
                default:
                    ret.message = "Invalid f " + sndparm.f;
                    break;
            }

            Response rep = new Response("response", ret);
            string json = JsonConvert.SerializeObject(rep);
            if (OnRequestFinish != null)
                OnRequestFinish(this, "message:" + msg + "\r\n result:" + ret.message);
            return json;

        }

        public void Send(string msg)
        {
            if (Client != null && Client.Connected)
            {
                try
                {
                    NetworkStream stream = Client.GetStream();

                    // This local array hides the receive buffer field, so sending never overwrites
                    // bytes still being read.
                    byte[] data = Encoding.UTF8.GetBytes(msg + EndString);
                    // The timer's heartbeat and a reply may be sent at once: one frame at a time.
                    lock (SendLock)
                        stream.Write(data, 0, data.Length);
                }
                catch
                {
                    // A failed write reconnects instead of throwing; this message is not sent
                    // again.
                    StartTCP();
                }
            }
            else
                StartTCP();
        }

        #region 其他串口
        /// <summary>
        /// 串口的对象
        /// </summary>
        public SerialPort SP { get; set; }

        public void CloseSerial()
        {
            if (SP != null && SP.IsOpen)
            {
                SP.Close();
            }
        }

        /// <summary>
        /// Opens the port only when it is missing or closed, with 8 data bits, no parity and one
        /// stop bit. An already open port counts as success, so WriteSP can call this before every
        /// write.
        /// </summary>
        public Models.Result OpenControllerSerial()
        {
            Models.Result ret = new Models.Result();
            if (SP == null || !SP.IsOpen)
            {
                try
                {
                    SP = new SerialPort(SPort, Rate, Parity.None, 8, StopBits.One);
                    // A write that cannot finish within 1000 ms throws, and WriteSP reports it as
                    // a failure instead of blocking the read callback.
                    SP.WriteTimeout = 1000;
                    SP.Open();
                    ret.Successful = true;
                }
                catch (Exception ex)
                {
                    CommonHelper.WriteErrorLog(ex);
                    ret.Message = ex.Message;
                }
            }
            else
                ret.Successful = true;
            return ret;
        }

        /// <summary>
        /// 串口执行
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        private Models.Result WriteSP(string msg)
        {
            // Reopens the port if it was closed, for example after Stop, and passes an open
            // failure back unchanged.
            Models.Result ret = OpenControllerSerial();
            if (!ret.Successful)
                return ret;
            try
            {
                SP.Write(msg);
                ret.Successful = true;
            }
            catch (Exception ex)
            {
                CommonHelper.WriteErrorLog(ex);
                ret.Message = ex.Message;
            }
            return ret;
        }

        #endregion
    }
}
