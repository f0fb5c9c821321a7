/*
 * Serves HTTP on a given port and passes each request to the APIRequestWorker, writing back the
 * string it returns as a UTF-8 JSON response. Start begins an asynchronous accept. Each completed
 * accept runs ProcessHttpClient, which queues the next accept before it handles its own request.
 * Stop closes the listener and the worker's serial link.
 */
using System;
using System.Net;
using System.Text;
using MIMETIA.SerialTool.Models;
namespace MIMETIA.SerialTool
{
    public class HttpServer
    {
        private HttpListener listener = new HttpListener();

        public int Port { get; set; }
        /// <summary>
        /// Must be set before Start, because every accepted request and Stop call into it.
        /// </summary>
        public APIRequestWorker Worker { get; set; }

        public HttpServer(int port)
        {
            this.Port = port;
        }

        public Result Start()
        {
            var result = new Result();

            try
            {
                // The * prefix accepts requests for any host name on Port.
                this.listener.Prefixes.Add(string.Format("http://*:{0}/", Port));
                this.listener.Start();
                this.listener.BeginGetContext(new AsyncCallback(ProcessHttpClient), listener);

                result.Successful = true;
            }
            catch (Exception ex)
            {
                result.Message = ex.Message;

                CommonHelper.WriteErrorLog(ex);
            }

            return result;
        }

        public void Stop()
        {
            this.listener.Stop();
            this.Worker.CloseSerial();
        }

        private void ProcessHttpClient(IAsyncResult ar)
        {
            try
            {
                var _listener = ar.AsyncState as HttpListener;
                var context = _listener.EndGetContext(ar);
                // Re-arming the accept first lets the next request be taken while this one is
                // still being handled.
                _listener.BeginGetContext(new AsyncCallback(ProcessHttpClient), _listener);

                var request = context.Request;
                var response = context.Response;


                var str = Worker.ProceedRequest(request);
                byte[] data = Encoding.UTF8.GetBytes(str);

                response.ContentEncoding = Encoding.UTF8;
                response.AppendHeader("contentType", "utf-8");
                response.ContentType = "text/json";

                // This is the UTF-8 byte count, not the character count, so "é" gives 2.
                response.ContentLength64 = data.Length;

                var output = response.OutputStream;
                output.Write(data, 0, data.Length);
                output.Close();
            }
            catch
            {
                // After Stop, the pending accept completes and EndGetContext throws, which ends
                // here quietly.
                return;
            }
        }
    }
}
