/*
 * Shapes of CRM server replies, used as targets for JSON deserialization. Response holds the
 * result code SVC_RT and the message SVC_MSG, and Response<T> adds the DATAS payload. Each named
 * subclass sets T for one request, so a caller passes a single type to the deserializer. List
 * replies wrap their items in PagedList along with page numbers. ContactResponse is the exception:
 * it carries TOTAL_PAGE beside a plain list.
 */
using CALSAFEN.Client.Libs.Models;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CALSAFEN.Client.Libs.CRMService
{
    /// <summary>
    /// CRM 서버 응답 (SVC_RT "0000" 정상, "9999" 서버 오류)
    /// </summary>
    public class Response
    {
        public string SVC_RT { get; set; }
        public string SVC_MSG { get; set; }
    }

    public class Response<T> : Response
    {
        /// <summary>
        /// A reply without a DATAS field leaves this at the type's default, which is null for every
        /// payload type used here.
        /// </summary>
        public T DATAS { get; set; }
    }

    /// <summary>
    /// 페이지 목록 응답 데이터
    /// </summary>
    public class PagedList<T>
    {
        public int CUR_PAGE { get; set; }
        public int TOTAL_PAGE { get; set; }
        public T LIST { get; set; }
    }

    public class LoginData
    {
        public string COID { get; set; }
        public long USER_ID { get; set; }
        public string NAME { get; set; }
        public string LOGO_URL { get; set; }
    }

    public class LoginResponse : Response<LoginData>
    {
        /// <summary>
        /// JsonIgnore keeps this out of both reading and writing JSON. It stays false until code
        /// sets it after deserialization.
        /// </summary>
        [JsonIgnore]
        public bool RETRY_LOGIN { get; set; }
    }

    public class CompanyResponse : Response<ObservableCollection<Company>> { }

    public class NoticeListResponse : Response<PagedList<ObservableCollection<Notice>>> { }

    public class NoticeBodyResponse : Response<Notice> { }

    public class BoardListResponse : Response<PagedList<ObservableCollection<Board>>> { }

    public class BoardBodyResponse : Response<Board> { }

    public class ContactResponse : Response<List<PublicContact>>
    {
        public int TOTAL_PAGE { get; set; }
    }

    public class ContactGroupResponse : Response<List<ContactGroup>> { }

    public class GetMemoListResponse : Response<PagedList<List<Memo>>> { }

    public class MemoGetResponse : Response<List<Memo>> { }

    /// <summary>
    /// ReceiverService uses this one type for both the group user list and the receiver list.
    /// </summary>
    public class GetUserResponse : Response<ObservableCollection<Receiver>> { }

    public class VersionData
    {
        public string URL { get; set; }
        public string VERSION { get; set; }
    }

    public class VersionResponse : Response<VersionData> { }
}
