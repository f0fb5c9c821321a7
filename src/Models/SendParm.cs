namespace MIMETIA.SerialTool.Models
{
    /// <summary>
    /// A command from the TCP command server: {"f":"writeserial","p1":"TEXT"}
    /// </summary>
    public class SendParm
    {
        public string f { get; set; }

        public string p1 { get; set; }
    }
}
