/*
 * Posts one received reading to the platform and records how that went on the reading itself.
 * Upload sends the JSON body {autoNo, data} asynchronously with a userkey header. Its completion,
 * or an exception thrown while starting the post, goes to Finish. Finish reads the JResult answer
 * and turns any error into a Failed status. A first failure triggers one more Upload; after the
 * last attempt the entity is added to the shared List, which ErrorList filters, and
 * OnDataListChanged is raised.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using MIMETIA.SerialTool.Models;
using MIMETIA.SerialTool.Properties;

namespace MIMETIA.SerialTool.BL
{
    public class Uploader
    {
        public delegate void DataListChange(object sender, EventArgs e);

        public event DataListChange OnDataListChanged;

        public List<SendEntity> List { get; set; } = new List<SendEntity>();

        /// <summary>
        /// Builds a new list on each read, holding only entities whose status is exactly "Failed".
        /// </summary>
        public List<SendEntity> ErrorList => this.List.FindAll(o => o.UploadStatus == "Failed");

        /// <summary>
        /// Posts the entity to Settings.Default.APIUrl + gatewayNo off the UI thread. A failed
        /// upload is tried once more, counted by errCount; the entity then goes into List (ErrorList
        /// gives its failed entities) and OnDataListChanged is raised.
        /// </summary>
        public void Upload(SendEntity entity, string userKey, string gatewayNo, string autoNo, int errCount)
        {
            WebClient wc = new WebClient();
            wc.Encoding = Encoding.UTF8;
            // The header is added as one "name:value" string, giving a header named userkey.
            wc.Headers.Add("userkey:" + userKey);
            wc.UploadStringCompleted += delegate (object sender, UploadStringCompletedEventArgs e)
            {
                // e.Result throws when the upload failed, so it is read only when Error is null.
                this.Finish(entity, userKey, gatewayNo, autoNo, errCount, e.Error, e.Error == null ? e.Result : null);
            };
            string postdata = JsonConvert.SerializeObject(new { autoNo = autoNo, data = entity.ReceiveData });
            try
            {
                wc.UploadStringAsync(new Uri(Settings.Default.APIUrl + gatewayNo), postdata);
            }
            catch (Exception ex)
            {
                // An exception thrown while starting the post, such as a malformed URI built from
                // the URL and gateway number, takes the same path as a failed completion.
                this.Finish(entity, userKey, gatewayNo, autoNo, errCount, ex, null);
            }
        }

        private void Finish(SendEntity entity, string userKey, string gatewayNo, string autoNo, int errCount, Exception error, string answer)
        {
            try
            {
                if (error == null)
                {
                    var resp = JsonConvert.DeserializeObject<JResult>(answer);
                    entity.UploadStatus = resp.successful ? "Successful" : "Failed";
                    entity.UploadMessage = resp.message;
                }
            }
            catch (Exception ex)
            {
                // A parse failure lands here. So does an answer of JSON null, which leaves resp
                // null and throws on resp.successful. Both end up as a Failed entity.
                error = ex;
            }
            if (error != null)
            {
                CommonHelper.WriteErrorLog(error);
                entity.UploadStatus = "Failed";
                entity.UploadMessage = error.Message;
            }

            // errCount starts at 0, so a failure posts once more with 1. A second failure stops
            // there, which means each entity is posted at most twice.
            if (entity.UploadStatus == "Failed" && errCount < 1)
            {
                this.Upload(entity, userKey, gatewayNo, autoNo, errCount + 1);
                return;
            }
            // The entity is added only once its final attempt has finished. A retry returns above
            // and never reaches this line.
            this.List.Add(entity);
            if (OnDataListChanged != null)
                OnDataListChanged(this, EventArgs.Empty);
        }
    }
}
