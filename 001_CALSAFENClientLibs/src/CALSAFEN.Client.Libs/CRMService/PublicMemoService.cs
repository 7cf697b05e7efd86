/*
 * Lists, reads, saves and deletes memos through the server. Each public method builds a request
 * with its own CMD and sends it through SendMessage, and the callbacks deserialize the reply and
 * raise one of four handler fields. GetMemoList and Get_Memo_FULL both report on
 * RequestListCompleted with a GetMemoListResponse, so a listener receives both kinds of list
 * through the same handler.
 */
using CALSAFEN.Client.Libs.Models;
using System;
using System.Collections.Generic;

namespace CALSAFEN.Client.Libs.CRMService
{
    public class PublicMemoService : BaseService
    {
        public EventHandler<GetMemoListResponse> RequestListCompleted;

        public EventHandler<Response> RegistCompleted;

        public EventHandler<MemoGetResponse> RequestCompleted;

        public EventHandler<Response> RemoveCompleted;

        /// <summary>
        /// gubun goes into GUBUN as a plain int with no range check.
        /// </summary>
        public void GetMemoList(int gubun, string key, int pageSize, int page)
        {
            ListRequest request = new ListRequest()
            {
                CMD = "GET_MEMO_LIST",
                GUBUN = gubun,
                KEY = key,
                PAGE_SIZE = pageSize,
                PAGE = page
            };

            Action<string> action = (json) =>
            {
                // After deserializing, the page argument captured by this lambda overwrites
                // DATAS.CUR_PAGE, so a call with page 3 always hands listeners CUR_PAGE 3; a reply
                // without DATAS would make that assignment throw inside the callback.
                GetMemoListResponse response = DeSerializeObject<GetMemoListResponse>(json);

                // 현재 페이지 세팅
                response.DATAS.CUR_PAGE = page;


                if (RequestListCompleted != null)
                {
                    RequestListCompleted(this, response);
                }
            };

            SendMessage(request, action);
        }
        /// <summary>
        /// Reuses ListRequest with only CMD and KEY set, so GUBUN, PAGE_SIZE and PAGE go out as 0,
        /// and CUR_PAGE is left as the reply gives it.
        /// </summary>
        public void Get_Memo_FULL(string key)
        {
            ListRequest request = new ListRequest()
            {
                CMD = "GET_MEMO_FULL",
                KEY = key,
            };

            Action<string> action = (json) =>
            {
                GetMemoListResponse response = DeSerializeObject<GetMemoListResponse>(json);

                if (RequestListCompleted != null)
                {
                    RequestListCompleted(this, response);
                }
            };

            SendMessage(request, action);
        }

        public void Regist(Memo memo)
        {
            PublicMemoSetRequest request = new PublicMemoSetRequest()
            {
                CMD = "SET_MEMO",
                MEMO = memo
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
        /// GET_MEMO looks a memo up by the caller string, and the reply is typed as MemoGetResponse
        /// rather than the list type.
        /// </summary>
        public void GetMemo(string caller)
        {
            PublicMemoGetRequest request = new PublicMemoGetRequest()
            {
                CMD = "GET_MEMO",
                CALLER = caller
            };

            Action<string> action = (json) =>
            {
                MemoGetResponse response = DeSerializeObject<MemoGetResponse>(json);

                if (RequestCompleted != null)
                {
                    RequestCompleted(this, response);
                }
            };

            SendMessage(request, action);
        }

        /// <summary>
        /// Several memos are removed in one REM_MEMO request that carries all ids in LIST; one
        /// Response covers the whole list.
        /// </summary>
        public void Remove(List<long> memoIDList)
        {
            MemoRemoveRequest request = new MemoRemoveRequest()
            {
                CMD = "REM_MEMO",
                LIST = memoIDList
            };

            Action<string> action = (json) =>
            {
                Response response = DeSerializeObject<Response>(json);
                if (RemoveCompleted != null)
                {
                    RemoveCompleted(this, response);
                }
            };

            SendMessage(request, action);
        }

        class ListRequest : BaseRequest
        {
            public int GUBUN { get; set; }
            public string KEY { get; set; }
            public int PAGE_SIZE { get; set; }
            public int PAGE { get; set; }
        }

        class PublicMemoSetRequest : BaseRequest
        {
            public Memo MEMO { get; set; }
        }

        class PublicMemoGetRequest : BaseRequest
        { 
            public string CALLER { get; set; }
        }

        class MemoRemoveRequest : BaseRequest
        {
            public List<long> LIST { get; set; }
        }
    }
}
