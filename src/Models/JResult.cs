namespace MIMETIA.SerialTool.Models
{
    /// <summary>
    /// The JSON the platform answers and the HTTP API returns.
    /// </summary>
    public class JResult
    {
        public bool successful { get; set; }

        public string message { get; set; }
    }
}
