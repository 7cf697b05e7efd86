/*
 * Pulls shared contacts and contact groups from the server. Request sends GET_CONTACTS with a date
 * string and paging values, while RequestGroup sends GET_GROUPS with a date only. The replies
 * arrive as ContactResponse and ContactGroupResponse on ResponseReceived and
 * GroupResponseReceived.
 */
using System;

namespace CALSAFEN.Client.Libs.CRMService
{
    public class PublicContactService : BaseService
    {
        public EventHandler<ContactResponse> ResponseReceived;
        public EventHandler<ContactGroupResponse> GroupResponseReceived;
        
        /// <summary>
        /// date is a string placed as is in DATE; no parsing or format check happens here.
        /// </summary>
        public void Request(string date, int pageSize, int page)
        {
            ContactRequest request = new ContactRequest()
            {
                CMD = "GET_CONTACTS",
                DATE = date,
                PAGE_SIZE = pageSize,
                PAGE = page,
            };
            
            Action<string> action = (json) => 
            {
                ContactResponse response = DeSerializeObject<ContactResponse>(json);
                if (ResponseReceived != null)
                {
                    ResponseReceived(this, response);
                }
            };
            
            SendMessage(request, action);
        }

        /// <summary>
        /// Groups are fetched in a single request with no paging, unlike the contact list.
        /// </summary>
        public void RequestGroup(string date)
        {
            ContactGroupRequest request = new ContactGroupRequest()
            {
                CMD = "GET_GROUPS",
                DATE = date
            };
            
            Action<string> action = (json) => 
            {
                ContactGroupResponse response = DeSerializeObject<ContactGroupResponse>(json);
                if (GroupResponseReceived != null)
                {
                    GroupResponseReceived(this, response);
                }
            };

            SendMessage(request, action);
        }
        
        class ContactRequest : BaseRequest
        {
            public string DATE { get; set; }
            public int PAGE_SIZE { get; set; }
            public int PAGE { get; set; }
        }

        class ContactGroupRequest : BaseRequest
        {
            public string DATE { get; set; }
        }
    }
}
