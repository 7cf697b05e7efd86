/*
 * Asks the CRM server for the company's user list and the receiver list, and saves the receivers
 * of one user. Each method builds a request tagged with a CMD and hands it to
 * BaseService.SendMessage along with a callback. The callback deserializes the reply JSON and
 * raises the matching event. The methods return nothing, so results reach callers only through the
 * three events.
 */
using CALSAFEN.Client.Libs.Models;
using System;
using System.Collections.Generic;

namespace CALSAFEN.Client.Libs.CRMService
{
    /// <summary>
    /// 회사 사용자 목록과 수신자(착신 대상) 목록
    /// </summary>
    public class ReceiverService : BaseService
    {
        public EventHandler<GetUserResponse> GroupRequestCompleted;
        /// <summary>
        /// Uses the same GetUserResponse type as GroupRequestCompleted, so a handler can tell the
        /// two results apart only by which event it is attached to.
        /// </summary>
        public EventHandler<GetUserResponse> GetReceiverListCompleted;
        public EventHandler<Response> RegistCompleted;

        public void GetGroupUserList()
        {
            BaseRequest request = new BaseRequest() { CMD = "GET_GROUP_USERS" };

            // Runs later, with the reply JSON that SendMessage passes back. If no handler is
            // attached, the parsed response is simply dropped.
            Action<string> action = (json) =>
            {
                GetUserResponse response = DeSerializeObject<GetUserResponse>(json);
                if (GroupRequestCompleted != null)
                {
                    GroupRequestCompleted(this, response);
                }
            };

            SendMessage(request, action);
        }

        public void GetReceiverList()
        {
            BaseRequest request = new BaseRequest() { CMD = "GET_RECEIVERS" };

            Action<string> action = (json) =>
            {
                GetUserResponse response = DeSerializeObject<GetUserResponse>(json);
                if (GetReceiverListCompleted != null)
                {
                    GetReceiverListCompleted(this, response);
                }
            };

            SendMessage(request, action);
        }

        /// <summary>
        /// The receivers list goes out as given, with no check here for null or duplicates.
        /// RegistCompleted gets only the SVC_RT and SVC_MSG result, with no data.
        /// </summary>
        public void RegistReceivers(long userID, List<Receiver> receivers)
        {
            RegistRequest request = new RegistRequest()
            {
                CMD = "SET_RECEIVERS",
                USER_ID = userID,
                RECEIVERS = receivers
            };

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

        /// <summary>
        /// Private request shape that adds USER_ID and RECEIVERS, the fields SET_RECEIVERS carries,
        /// on top of BaseRequest.
        /// </summary>
        class RegistRequest : BaseRequest
        {
            public long USER_ID { get; set; }
            public List<Receiver> RECEIVERS { get; set; }
        }
    }
}
