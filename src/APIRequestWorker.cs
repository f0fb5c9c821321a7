/*
 * Serves HTTP requests that ask for text to be written to a serial port, and answers each one with
 * a JSON result. ProceedRequest reads the action and payload from the query string and passes the
 * payload to WriteSP. WriteSP opens the port on demand through OpenControllerSerial and then
 * writes to it. The opened port is kept in SP and reused by later requests until CloseSerial
 * closes it. After each request the summary text is raised through OnRequestFinish, and then the
 * JSON is returned.
 */
using Newtonsoft.Json;
using System;
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using MIMETIA.SerialTool.Models;

namespace MIMETIA.SerialTool
{
    public class APIRequestWorker
    {
        /// <summary>
        /// Raised once per handled request, with a status line that ends in the request's path and
        /// query.
        /// </summary>
        public event RequestFinish OnRequestFinish;

        public delegate void RequestFinish(object sender, string e);

        private string Port;
        private int Rate;

        private readonly object SerialLock = new object();
        private SerialPort sp;
        public SerialPort SP
        {
            get
            {
                return sp;
            }
            set
            {
                sp = value;
            }
        }

        public APIRequestWorker()
        {

        }
        /// <summary>
        /// Stores the port name and baud rate that OpenControllerSerial uses later when it creates
        /// the port; nothing is opened here.
        /// </summary>
        public APIRequestWorker(string port,int rate)
        {
            Port = port;
            Rate = rate;
        }

        public void CloseSerial()
        {
            if (SP != null && SP.IsOpen)
            {
                SP.Close();
            }
        }

        /// <summary>
        /// A new port with 8 data bits, no parity and one stop bit is created only when none exists
        /// or the current one is closed; an already open port counts as success. On failure the
        /// exception is logged and its message is returned, and Successful is not set here.
        /// </summary>
        public Result OpenControllerSerial()
        {
            Result result = new Result();
            if (SP == null || !SP.IsOpen)
            {
                try
                {
                    SP = new SerialPort(Port, Rate, Parity.None, 8, StopBits.One);
                    SP.WriteTimeout = 1000;
                    SP.Open();
                    result.Successful = true;
                }
                catch (Exception ex)
                {
                    CommonHelper.WriteErrorLog(ex);
                    result.Message = ex.Message;
                }
            }
            else
                result.Successful = true;
            return result;
        }

        private Result WriteSP(string msg)
        {
            Result result;
            // Concurrent requests open the port once: the second waits and finds it open.
            lock (SerialLock)
                result = OpenControllerSerial();
            if (!result.Successful)
                return result;
            try
            {
                SP.Write(msg);
                result.Successful = true;
            }
            catch (Exception ex)
            {
                CommonHelper.WriteErrorLog(ex);
                result.Message = ex.Message;
            }
            return result;
        }

        public string ProceedRequest(HttpListenerRequest request)
        {
            string act = request.QueryString["f"];
            string Message = "";

            //返回给浏览器的数据
            JResult jr = new JResult();

            // With no f parameter, jr is returned without a message, and only the event text
            // reports the invalid path.
            if (string.IsNullOrEmpty(act))
            {
                Message = "无效请求: " + request.Url.PathAndQuery;
            }

            else
            {
                // The action name is matched without regard to case, so f=WriteSerial also works;
                // p1 is sent exactly as received.
                switch (act.ToLower())
                {
                    case "writeserial":
                        string msg = request.QueryString["p1"];
                        if (msg == null)
                        {
                            Message = "Invalid p1 ";
                            break;
                        }
                        var result = WriteSP(msg);
                        if (result.Successful)
                        {
                            Message = "Write serial successful " + msg;                            
                            jr.successful = true;
                        }
                        else
                        {
                            Message = "Write serial faild " + result.Message;
                        }
                        break;

                    default:
                        Message = "Invalid f " + act;
                        break;
                }
                // The JSON carries the bare message, while the event text gets the path and query
                // appended, e.g. "Invalid f foo : /?f=foo".
                jr.message = Message;
                Message = Message + " : " + request.Url.PathAndQuery;
            }

            if (OnRequestFinish != null)
                OnRequestFinish(this, Message);

            return JsonConvert.SerializeObject(jr, Newtonsoft.Json.Formatting.Indented);
        }

    }
}
