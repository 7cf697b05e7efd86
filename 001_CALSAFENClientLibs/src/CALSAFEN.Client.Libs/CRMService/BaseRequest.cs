namespace CALSAFEN.Client.Libs.CRMService
{
    /// <summary>
    /// Base for every message passed to SendMessage; CMD names the server command to run.
    /// </summary>
    public class BaseRequest
    {
        /// <summary>
        /// Request command
        /// </summary>
        public string CMD { get; set; }

        /// <summary>
        /// request id
        /// </summary>
        public string REQ_ID { get; set; }
    }
}
