/*
 * Uploads a batch of call log entries with the SET_CALL_HISTORY command and reports the server's
 * generic Response through RegistCompleted.
 */
using CALSAFEN.Client.Libs.Models;
using System;
using System.Collections.Generic;

namespace CALSAFEN.Client.Libs.CRMService
{
    public class CallLogRegService : BaseService
    {
        public EventHandler<Response> RegistCompleted;

        public void Regist(List<CallLog> callLogList)
        {
            CallLogRegistRequest request = new CallLogRegistRequest();

            request.CMD = "SET_CALL_HISTORY";
            // COUNT is taken from the list at call time, so a null list throws here before
            // anything is sent, and an empty list sends COUNT 0.
            request.COUNT = callLogList.Count;
            request.HIST_LIST = callLogList;

            Action<string> action = (json) => 
            {
                Response response = DeSerializeObject<Response>(json);
                if (RegistCompleted != null)
                {
                    RegistCompleted(this, response);
                }
            };

            SendMessage(request, action);
        }

        class CallLogRegistRequest : BaseRequest
        {
            public int COUNT { get; set; }
            public List<CallLog> HIST_LIST { get; set; }
        }
    }
}
