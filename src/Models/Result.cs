/*
 * Carries an operation's success flag and the message explaining its outcome.
 */
namespace MIMETIA.SerialTool.Models
{
    public class Result
    {
        public bool Successful { get; set; }

        public string Message { get; set; }
    }
}
