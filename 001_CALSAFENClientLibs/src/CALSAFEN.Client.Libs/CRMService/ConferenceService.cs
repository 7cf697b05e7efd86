/*
 * Asks the server to start a conference with the given receivers through the CALL_CONFERNCE
 * command, and passes the generic Response to RequestCompleted.
 */
using System;
using System.Collections.Generic;

namespace CALSAFEN.Client.Libs.CRMService
{
    public class ConferenceService : BaseService
    {
        public EventHandler<Response> RequestCompleted;

        public void Request(List<string> receiverList)
        {
            ConferenceRequest request = new ConferenceRequest()
            {
                CMD = "CALL_CONFERNCE",
                RECEIVERS = receiverList,
            };

            // The reply is deserialized even when no handler is set; in that case it is then
            // discarded.
            Action<string> action = (json) =>
            {
                Response response = DeSerializeObject<Response>(json);
                if (RequestCompleted != null)
                {
                    RequestCompleted(this, response);
                }
            };

            SendMessage(request, action);
        }

        /// <summary>
        /// Unlike the other nested request types, this one is public.
        /// </summary>
        public class ConferenceRequest : BaseRequest
        {
            public List<string> RECEIVERS { get; set; }
        }
    }
}
