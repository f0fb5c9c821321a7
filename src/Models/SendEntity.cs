/*
 * One received reading with its arrival time, plus the upload status and message that Uploader
 * fills in.
 */
using System;

namespace MIMETIA.SerialTool.Models
{
    public class SendEntity
    {
        public string ReceiveData { get; set; }

        public DateTime ReceiveTime { get; set; }

        /// <summary>
        /// "Successful" or "Failed"
        /// </summary>
        public string UploadStatus { get; set; }

        public string UploadMessage { get; set; }
    }
}
