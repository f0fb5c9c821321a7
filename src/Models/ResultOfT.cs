namespace MIMETIA.SerialTool.Models
{
    public class Result<T> : Result
    {
        public T Data { get; set; }

        /// <summary>
        /// Sets Message and returns this result, still a failure.
        /// </summary>
        public Result<T> Return(string message)
        {
            this.Message = message;
            return this;
        }
    }
}
