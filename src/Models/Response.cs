namespace MIMETIA.SerialTool.Models
{
    /// <summary>
    /// The reply TCPController sends back for each command.
    /// </summary>
    public class Response
    {
        public string type { get; set; }

        public JResult result { get; set; }

        public Response(string type, JResult result)
        {
            this.type = type;
            this.result = result;
        }
    }
}
