/*
 * Fetches notice lists and single notice bodies from the server. GetNoticeList sends GET_NOTICE
 * with a search key and paging values, and GetNotice sends GET_NOTICE_BODY with a key and an id.
 * Each reply is deserialized into its own response type and handed to ListRequestCompleted or
 * RequestBodyCompleted.
 */
using System;

namespace CALSAFEN.Client.Libs.CRMService
{
    public class NoticeService : BaseService
    {
        public EventHandler<NoticeListResponse> ListRequestCompleted;
        public EventHandler<NoticeBodyResponse> RequestBodyCompleted;

        public void GetNoticeList(string key, int pageSize, int page)
        {
            MakeRequestID();

            ListDataRequest request = new ListDataRequest()
            {
                CMD = "GET_NOTICE",
                KEY = key,
                PAGE_SIZE = pageSize,
                PAGE = page
            };

            // The response is built before the null check, so a reply is parsed even when nobody
            // listens.
            Action<string> action = (json) => 
            {
                NoticeListResponse response = DeSerializeObject<NoticeListResponse>(json);
                if (ListRequestCompleted != null)
                {
                    ListRequestCompleted(this, response);
                }
            };

            SendMessage(request, action);
        }

        public void GetNotice(string key, long id)
        {
            BodyDataRequest request = new BodyDataRequest()
            {
                CMD = "GET_NOTICE_BODY",
                KEY = key,
                ID = id
            };

            Action<string> action = (json) =>
            {
                NoticeBodyResponse response = DeSerializeObject<NoticeBodyResponse>(json);
                if (RequestBodyCompleted != null)
                {
                    RequestBodyCompleted(this, response);
                }
            };

            SendMessage(request, action);
        }

        /// <summary>
        /// These nested types have the same shape as the private ones in BoardService but are
        /// separate classes, so changing one does not change the other.
        /// </summary>
        class ListDataRequest : BaseRequest
        {
            public string KEY { get; set; }
            public int PAGE_SIZE { get; set; }
            public int PAGE { get; set; }
        }

        class BodyDataRequest : BaseRequest
        {
            public string KEY { get; set; }
            public long ID { get; set; }
        }
    }
}
