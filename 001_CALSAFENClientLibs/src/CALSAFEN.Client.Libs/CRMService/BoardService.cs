/*
 * Sends board commands to the CRM server and reports each reply through a matching public handler
 * field. Each public method fills one of the nested request types with a fixed CMD string and its
 * arguments, then hands it to SendMessage with a callback. That callback deserializes the reply
 * JSON into the response type for that command and raises the handler with this service as sender.
 * Results come only through these callbacks, so a caller assigns the handler before calling the
 * method.
 */
using CALSAFEN.Client.Libs.Models;
using System;

namespace CALSAFEN.Client.Libs.CRMService
{
    public class BoardService : BaseService
    {
        /// <summary>
        /// Handlers are public delegate fields, not events, so assigning with = replaces any
        /// earlier subscriber instead of adding to it.
        /// </summary>
        public EventHandler<BoardListResponse> ListCompleted;
        public EventHandler<BoardBodyResponse> BodyCompleted;

        public EventHandler<Response> RegistCompleted;
        public EventHandler<Response> RemoveCompleted;

        public EventHandler<Response> CommentRegistCompleted;
        public EventHandler<Response> CommentRemoveCompleted;


        /// <summary>
        /// key and the page values are copied as is into KEY, PAGE_SIZE and PAGE; no range check is
        /// made here, so a page of 0 or a negative size reaches the server unchanged.
        /// </summary>
        public void GetList(string key, int pageSize, int page)
        {
            ListDataRequest request = new ListDataRequest()
            {
                CMD = "GET_BBS",
                KEY = key,
                PAGE_SIZE = pageSize,
                PAGE = page
            };

            // Deserialization happens only when a listener is set, so with ListCompleted null the
            // reply text is neither parsed nor reported.
            Action<string> action = (json) =>
            {
                if (ListCompleted != null)
                {
                    ListCompleted(this, DeSerializeObject<BoardListResponse>(json));
                }
            };

            SendMessage(request, action);
        }

        public void GetBody(string key, long boardID)
        {
            BodyDataRequest request = new BodyDataRequest()
            {
                CMD = "GET_BBS_BODY",
                KEY = key,
                ID = boardID
            };

            Action<string> action = (json) =>
            {
                if (BodyCompleted != null)
                {
                    BodyCompleted(this, DeSerializeObject<BoardBodyResponse>(json));
                }
            };

            SendMessage(request, action);
        }

        /// <summary>
        /// The whole Board object goes into the BBS field of SET_BBS, and the reply carries only
        /// the generic Response.
        /// </summary>
        public void Regist(Board board)
        {
            BodyRegistDataRequest request = new BodyRegistDataRequest()
            {
                CMD = "SET_BBS",
                BBS = board
            };

            Action<string> action = (json) =>
            {
                if (RegistCompleted != null)
                {
                    RegistCompleted(this, DeSerializeObject<Response>(json));
                }
            };

            SendMessage(request, action);
        }

        /// <summary>
        /// Removal is by id alone, without the key that GetBody sends.
        /// </summary>
        public void Remove(long boardID)
        {
            BoardRemoveDataRequest request = new BoardRemoveDataRequest()
            {
                CMD = "REM_BBS",
                ID = boardID
            };

            Action<string> action = (json) =>
            {
                if (RemoveCompleted != null)
                {
                    RemoveCompleted(this, DeSerializeObject<Response>(json));
                }
            };

            SendMessage(request, action);
        }

        /// <summary>
        /// Comment commands mirror the board ones: SET_CMT carries the full BoardComment and
        /// REM_CMT only its id.
        /// </summary>
        public void CommentRegist(BoardComment comment)
        {
            CommentRegistDataRequest request = new CommentRegistDataRequest()
            {
                CMD = "SET_CMT",
                COMMENT = comment
            };

            Action<string> action = (json) =>
            {
                if (CommentRegistCompleted != null)
                {
                    CommentRegistCompleted(this, DeSerializeObject<Response>(json));
                }
            };

            SendMessage(request, action);
        }

        public void CommentRemove(long commentID)
        {
            CommentRemoveDataRequest request = new CommentRemoveDataRequest()
            {
                CMD = "REM_CMT",
                ID = commentID
            };

            Action<string> action = (json) =>
            {
                if (CommentRemoveCompleted != null)
                {
                    CommentRemoveCompleted(this, DeSerializeObject<Response>(json));
                }
            };

            SendMessage(request, action);
        }


        /// <summary>
        /// These nested request types are private to this class; each adds only the fields its
        /// command needs to the CMD and REQ_ID inherited from BaseRequest.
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

        class BodyRegistDataRequest : BaseRequest
        {
            public Board BBS { get; set; }
        }

        class BoardRemoveDataRequest : BaseRequest
        {
            public long ID { get; set; }
        }

        class CommentRegistDataRequest : BaseRequest
        {
            public BoardComment COMMENT { get; set; }
        }

        class CommentRemoveDataRequest : BaseRequest
        {
            public long ID { get; set; }
        }
    }
}
