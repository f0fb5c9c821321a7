/*
 * Reports a gateway's API address and external IP to a remote web API, then returns the API's
 * success flag and message.
 */
using System;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using MIMETIA.SerialTool.Models;

namespace MIMETIA.SerialTool
{
    public class WebAPIHelper
    {
        private static string APIAddress = "https://www.zalnelor50.example/api/v1";
        /// <summary>
        /// 网关升级
        /// </summary>
        /// <param name="no">物理网关</param>
        /// <param name="sapi">API服务器地址，:端口</param>
        /// <param name="iip">外网IP可为空</param>
        /// <returns></returns>
        public static Models.Result GatewayUpdate(string no, string sapi, string iip = "")
        {
            Models.Result ret = new Models.Result();

            string url = APIAddress + "/gateway/update/" + no;
            WebClient wc = new WebClient();
            // The userkey header comes from the saved settings and is sent only when a key is
            // stored.
            string userkeyhead = "userkey:" + Properties.Settings.Default.UserKey;
            if (!string.IsNullOrEmpty(Properties.Settings.Default.UserKey))
                wc.Headers.Add(userkeyhead);

            // Builds the JSON body by hand: sapi and iip go in as string values, and both flags
            // are always true.
            string postdata = "{" + string.Format(@"
                ""isControlled"":true,
                ""internetAvailable"":true,
                ""apiAddress"":""{0}"",
                ""internetIPAddress"":""{1}""
             ", sapi, iip) + "}";
            byte[] data = Encoding.UTF8.GetBytes(postdata);
            try
            {
                // UploadData sends a POST. Any network error, HTTP error status or parse failure
                // lands in the catch, which sets only Message.
                byte[] res = wc.UploadData(url, data);
                string result = Encoding.UTF8.GetString(res);
                var resp = JsonConvert.DeserializeObject<JResult>(result);
                ret.Successful = resp.successful;
                ret.Message = resp.message;
            }
            catch (Exception ex)
            {
                ret.Message = ex.Message;
            }
            return ret;
        }
    }
}
