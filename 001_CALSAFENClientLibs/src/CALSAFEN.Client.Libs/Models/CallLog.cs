/*
 * One call or SMS record used both as a WPF binding item and as a Newtonsoft.Json payload.
 * Properties marked JsonIgnore stay local, and the dates go out as the formatted START_DT and
 * END_DT strings instead of START_DATE and END_DATE. Only PEER_ID and NAME raise change
 * notifications, so bound views refresh on those alone.
 */
using Newtonsoft.Json;
using System;

namespace CALSAFEN.Client.Libs.Models
{
    /// <summary>
    /// 통화/SMS 로그 (TB_CALLOG 한 행, 서버 SET_CALL_HISTORY 의 HIST_LIST 항목)
    /// </summary>
    public class CallLog : BaseModel
    {
        private string _peerID;
        private string _name;

        public long _ID { get; set; }
        [JsonIgnore]
        public int ROW_NUM { get; set; }
        public string PEER_ID
        {
            get { return _peerID; }
            set { _peerID = value; OnPropertyChanged("PEER_ID"); }
        }
        public string NAME
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("NAME"); }
        }
        public long CONTACT_ID { get; set; }
        [JsonIgnore]
        public int FLAG { get; set; }
        [JsonIgnore]
        public int SHORNUM { get; set; }
        [JsonIgnore]
        public bool FAVORITE { get; set; }

        /// <summary>
        /// 1 발신, 2 수신, 3 부재, 4 SMS 발신, 5 SMS 수신
        /// </summary>
        public int GUBUN { get; set; }

        /// <summary>
        /// CALL_TYPE, CALL_DIR, CALL_STATUS 로 계산한 GUBUN
        /// </summary>
        [JsonIgnore]
        public int MAKE_GUBUN
        {
            // CALL_TYPE 2 gives 4 or 5 by CALL_DIR; otherwise CALL_DIR 1 gives 1, and any other
            // direction gives 2 when CALL_STATUS is 1, else 3, e.g. type 1, direction 2, status 0
            // yields 3.
            get
            {
                if (CALL_TYPE == 2)
                    return CALL_DIR == 1 ? 4 : 5;
                if (CALL_DIR == 1)
                    return 1;
                return CALL_STATUS == 1 ? 2 : 3;
            }
        }

        public int CALL_TYPE { get; set; }
        public int CALL_DIAL { get; set; }
        public int CALL_DIR { get; set; }
        public int CALL_STATUS { get; set; }
        public int DURATION { get; set; }
        public string SMS_MSG { get; set; } = string.Empty;
        public DateTime CDATE { get; set; }
        [JsonIgnore]
        public DateTime START_DATE { get; set; }
        [JsonIgnore]
        public DateTime END_DATE { get; set; }
        /// <summary>
        /// Getter-only, so deserialization cannot set these; START_DATE and END_DATE keep their
        /// default values on a record read back from JSON.
        /// </summary>
        public string START_DT { get { return START_DATE.ToString("yyyy-MM-dd HH:mm:ss"); } }
        public string END_DT { get { return END_DATE.ToString("yyyy-MM-dd HH:mm:ss"); } }
        public bool SAVED { get; set; }
        public string CALLEE { get; set; }
        public string COMPANY_ID { get; set; }
        [JsonIgnore]
        public int SESSION_ID { get; set; } = -1;
        [JsonIgnore]
        public bool IsExisted { get; set; }
        [JsonIgnore]
        public string ShortNumFromUser { get; set; }
        [JsonIgnore]
        public bool IsSelected { get; set; }
        /// <summary>
        /// 보류 중인 회선 (보류 알림이 온 뒤, 보류가 풀리거나 다시 통화하기 전까지)
        /// </summary>
        [JsonIgnore]
        public bool IsHeld { get; set; }
    }
}
