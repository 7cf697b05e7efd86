/*
 * Groups the enumerations the client library uses for popups, calls and phone states, login steps,
 * paging, sorting, contacts, memos and server settings, nested in one class and referenced as
 * EnumVars.NAME. Many rely on default numbering, which starts at 0 and adds 1 per member. Others
 * set explicit values, leave gaps or declare aliases that share a value with another name. Any
 * stored or sent number depends on member order, so inserting a member in the middle shifts every
 * later value.
 */
namespace CALSAFEN.Client.Libs.Common
{
    public class EnumVars
    {
        public enum ALARMPOPUP_TYPE
        {
            INVITE_RECEIVE,
            RECEIVE_SMS,
            BOOKING_PHONE,
            BOOKING_SMS,
            PHONE_LOG,
            SMS_LOG,
            OUT,
            BLACKLIST,
            INVITATION_RESPONSE,
            ALARM,
            CALL
        }

        /// <summary>
        /// WAV is 1 and OGG is set to 3, so 2 has no name here.
        /// </summary>
        public enum AUDIO_FORMAT
        {
            AU,
            WAV,
            OGG = 3
        }

        public enum AUDIO_TYPE
        {
            Q1,
            Q2,
            Q3,
            Q4,
            Q5
        }

        /// <summary>
        /// Numbering starts at 1, with DID = 1 and DOD = 2, so default(CALL_DIAL), which is 0,
        /// matches no member.
        /// </summary>
        public enum CALL_DIAL
        {
            DID = 1,
            DOD
        }

        public enum CALL_DIR
        {
            Out_Going = 1,
            In_Comming = 2
        }

        /// <summary>
        /// IDLE is declared last but is 0, so it is the default value of a new CALL_STATUS field.
        /// </summary>
        public enum CALL_STATUS
        {
            Answered = 1,
            Unanswered = 2,
            IDLE = 0
        }

        /// <summary>
        /// CALL is an alias of Call with value 1; both names parse to the same value, and ToString
        /// on 1 may return either name.
        /// </summary>
        public enum CALL_TYPE
        {
            Call = 1,
            SMS = 2,
            CALL = Call
        }

        public enum CFA_MODE
        {
            CFA_DISABLE,
            CFA_ALWAYS,
            CFA_BUSY,
            CFA_NOANSWER
        }

        /// <summary>
        /// CNANCE = 1 and REMOVE = 2; 0 is unnamed.
        /// </summary>
        public enum CONFIRM_TYPE
        {
            CNANCE = 1,
            REMOVE
        }

        /// <summary>
        /// CREDENTIAL_INVALID is 0, so an unset result reads as an invalid credential rather than
        /// OK, which is 1.
        /// </summary>
        public enum CONTACT_SYNC_RESULT
        {
            CREDENTIAL_INVALID,                 // credential invalid
            OK,                                 // ok
            INNER_EXCEPTION,                    // 클라이언트 내부 exception 
            SERVER_NO_RESPONSE,                 // 구글 서버에서 진행중 계속 응답이 없음.
            NO_DATA,                            // 연락처가 0 건인 경우
            SERVER_INNER_EXCEPTION              // 서버 내부 exception
        }

        public enum CONTACT_TYPE
        {
            ALL,        // 전체
            COMPANY,    // 회사
            PUBLIC,     // 전체공유
            PRIVATE,    // 개인
        }


        public enum CONTENTPOPUP_TYPE
        {
            MEMO,
            BOOKING_PHONE,
            BOOKING_SMS,
            EMOTICON,
            SHORTNUM,
            CONTACT
        }

        /// <summary>
        /// Values run JOIN = 0, DETACH = 1, CRM_STATUS_CIC = 2, Free = 3.
        /// </summary>
        public enum CRM_STATUS
        {
            JOIN = 0,
            DETACH,
            CRM_STATUS_CIC,
            Free
        }

        /// <summary>
        /// Runs from READ = 1 to SEARCH = 6; VIEW is an alias of READ, so a comparison with VIEW
        /// also matches READ.
        /// </summary>
        public enum DATA_MODE
        {
            READ = 1,
            REGIST,
            MODIFY,
            REMOVE,
            EMPTY,
            SEARCH,
            VIEW = READ
        }

        public enum DND_MODE
        {
            OFF,   // 사용하지 않음
            ON     // 사용
        }

        public enum EMOTICON_TYPE
        {
            HISTORY,
            USER_DEFINED
        }
        
        public enum HEADSET
        {
            SPEAKER,    //스피커 사운드 ON
            HEADSET,    //헤드셋 사운드 ON
            HANDSET     //핸드셋 사운드 ON
        }

        public enum HoldType
        {
            N,  //Not Hold
            T,  //Temporary hold, remote party puts you on hold
            R,  //Hold requested, remote party requests Hold.
            L   //Local Hold.
        }

        /// <summary>
        /// KO = 1 and EN = 2; 0 has no name, so an unset LANGUAGE_TYPE matches neither.
        /// </summary>
        public enum LANGUAGE_TYPE
        { 
            KO = 1,
            EN
        }

        public enum LOGIN_PHASE
        {
            INIT,
            QUERYALIVE,
            REGISTER,
            SERVER,
            COMPLETE,
            NONE,
            MUC_GET_PHONENO
        }

        /// <summary>
        /// READY is 0 and SHUTDOWN is 11; INIT sits at 6 after FORCE_LOGOUT, so numeric comparisons
        /// follow declaration order, not the names.
        /// </summary>
        public enum LOGIN_STEP
        {
            READY,
            LOGGING,
            MUC,
            LOGGING_OUT,
            CLOSING,
            FORCE_LOGOUT,
            INIT,
            CRM,
            ONLINE,
            LOGOUT,
            RELOGIN,
            SHUTDOWN
        }

        /// <summary>
        /// Only 0 and 2 are named; 1 has no member.
        /// </summary>
        public enum LOG_STATUS
        {
            Disable = 0,
            Enable = 2
        }

        public enum MEMOPOPUP_TYPE
        {
            SEAERCH,
            NO_SEARCH,
            MODIFY,
            EMPTY
        }

        public enum MEMO_GUBUN
        {
            ALL,
            PRIVATE,
            PUBLIC
        }

        public enum MENU_TYPE
        {
            TOP = 0,
            RIGHT,
            BOTTOM,
            LEFT,
            MINE, // 프로그램 좌측 메뉴 타입 미니 모드 일 경우
            TASKBAR
        }

        public enum MESSAGEPOPUP_TYPE
        {
            CONFIRM,
            RECORD,
            MESSAGE,
            ALERT
        }

        /// <summary>
        /// Backed by uint instead of int, with fixed values 0 to 3.
        /// </summary>
        public enum Map_Type : uint
        {
            MAPVK_VK_TO_VSC = 0x00,
            MAPVK_VSC_TO_VK = 0x01,
            MAPVK_VK_TO_CHAR = 0x02,
            MAPVK_VSC_TO_VK_EX = 0x03,
        }

        public enum ORDERBY_TYPE
        {
            ASC,
            DESC
        }

        /// <summary>
        /// Runs from First = 1 to Last = 4; 0 is not a command.
        /// </summary>
        public enum PAGING_CMD
        {
            First = 1,
            Previous,
            Next,
            Last
        }

        public enum PANEL_TYPE
        {
            PHONE = 0,
            SMS,
            CONTACT,
            MEMO,
            NOTICE,
            MINIMUN,
            CONFIG
        }

        public enum PARAM_TYPE
        {
            ALL = 0,
            NAME,
            PHONE,
            PRIVATE,
            PUBLIC,
            NONE,
            CALLINVITE_RECEIVE,
            PICK_UP
        }

        /// <summary>
        /// ALL = 0, SEND = 1, RECEIVE = 2, OUT = 3.
        /// </summary>
        public enum PHONE_GUBUN
        {
            ALL = 0, // 전체
            SEND,   // 발신
            RECEIVE, // 수신
            OUT// 부재
        }

        public enum PHONE_STATUS
        {
            Not,
            Idel,
            Dialing,
            Invite,
            Talk,
            Hold,
            Mute,
            Unmute,
            Disconnect
        }

        public enum PLAY_CMD
        {
            START = 0,
            STOP,
            PAUSE,
            RESUME
        }

        public enum RECORD_STATE
        {
            NONE = 0,
            PROCEED,
            PAUSE,
            MAX
        }

        public enum REG_STATUS_TYPE
        {
            REG_STATUS_SUCCESS = 1,
            REG_STATUS_FAIL = 2
        }

        /// <summary>
        /// Explicit values 1 to 11. Phone_REL_TYPE reuses 1 to 7 and Website_REL_TYPE 8 to 11, so
        /// an int cast between a subset and REL_TYPE keeps the same name; Phone_REL_TYPE.MOBILE is
        /// 4, like REL_TYPE.MOBILE.
        /// </summary>
        public enum REL_TYPE
        {
            HOME = 1,
            WORK = 2,
            OTHER = 3,
            MOBILE = 4,
            MAIN = 5,
            HOME_FAX = 6,
            WORK_FAX = 7,
            PROFILE = 8,
            BLOG = 9,
            HOME_PAGE = 10,
            WORK_SITE = 11
        }

        /// <summary>
        /// SUCCESS = 0 and FAIL = 1 come before OK = 2 and CANCEL = 3, so the default value is
        /// SUCCESS.
        /// </summary>
        public enum Result_Condition
        {
            SUCCESS = 0,
            FAIL = 1,
            OK = 2,
            CANCEL = 3
        }

        /// <summary>
        /// Values run from PHONE = 0 to CONTACT_ALL = 11, with RESERVATION = 9 and NAME = 10;
        /// Contact is an alias of CONTACT, which is 3.
        /// </summary>
        public enum SEARCH_TYPE
        {
            PHONE = 0,          // 전화 기본.
            PHONE_RESERV,     // 전화 예약.
            FAVORTE,          // 즐겨찾기.
            CONTACT,        // 연락처.
            SMS,             // sms 기본.
            SMS_RESERV,     // sms 예약.
            NOTICE,         // 공지사항.
            BOARD,         // 게시판
            MEMO,            // 메모.     
            RESERVATION, // 예약
            NAME,
            CONTACT_ALL,
            Contact = CONTACT
        }

        /// <summary>
        /// SERVER_NONE is 0 and SERVER_TYPE_END is 12, the number of members declared before it.
        /// </summary>
        public enum SERVER_TYPE
        {
            SERVER_NONE,
            SERVER_SKBB_SSW,
            SERVER_SKBB_IPC,
            SERVER_KT_CALLBOX,
            SERVER_KT_CENTRIX,
            SERVER_SKT,
            SERVER_LG_DACOM_DCS,
            SERVER_LG_DACOM_SSW,
            SERVER_CJ_SSW,
            SERVER_TYPE_DEFAULT,
            SERVER_SDS,
            SERVER_KCT,
            SERVER_TYPE_END
        }

        /// <summary>
        /// PROVIDER_TYPE_END is 7, equal to the count of members before it, PROVIDER_NONE included.
        /// </summary>
        public enum SERVICE_PROVIDER_TYPE
        {
            PROVIDER_NONE,
            PROVIDER_SKBB,
            PROVIDER_KT,
            PROVIDER_SKT,
            PROVIDER_LG_DACOM,
            PROVIDER_CJ,
            PROVIDER_MOIMSTONE,
            PROVIDER_TYPE_END
        }

        /// <summary>
        /// SEND and RECEIVE are 4 and 5, not 1 and 2 as in PHONE_GUBUN, so casting PHONE_GUBUN.SEND
        /// (1) to SMS_GUBUN yields an unnamed value rather than SEND.
        /// </summary>
        public enum SMS_GUBUN
        {
            ALL = 0,
            SEND = 4,
            RECEIVE = 5
        }

        public enum SMS_SENDING_STATUS
        {
            READY,
            SENDING,
            LOCK,
            WAITING
        }

        public enum TIMEGAP_TYPE
        {
            SECOND = 0,
            MINUTE,
            HOUR,
            DAY
        }
        
        public enum USER_EMOTICON_INPUT_MODE
        {
            BLANK,
            ADD,
            WRITE,
            READ
        }

        /// <summary>
        /// NORMAL is an alias of FULL (0), and the other members count up from there to ICONMODE =
        /// 9.
        /// </summary>
        public enum WINDOW_SIZE_MODE
        {
            FULL = 0,
            HIDE,
            SIDE_TOP,
            SIDE_BOTTOM,
            SIDE_LEFT,
            SIDE_RIGHT,
            MINI,
            NONE,
            SIDE_WIDE,
            ICONMODE,
            NORMAL = FULL
        }
    

        /// <summary>
        /// Each member is defined by casting the REL_TYPE member of the same name, so the numbers
        /// follow REL_TYPE if it is renumbered.
        /// </summary>
        public enum Phone_REL_TYPE
        {
            HOME = (int)REL_TYPE.HOME,
            WORK = (int)REL_TYPE.WORK,
            OTHER = (int)REL_TYPE.OTHER,
            MOBILE = (int)REL_TYPE.MOBILE,
            MAIN = (int)REL_TYPE.MAIN,
            HOME_FAX = (int)REL_TYPE.HOME_FAX,
            WORK_FAX = (int)REL_TYPE.WORK_FAX
        }

        public enum Website_REL_TYPE
        {
            PROFILE = (int)REL_TYPE.PROFILE,
            BLOG = (int)REL_TYPE.BLOG,
            HOME_PAGE = (int)REL_TYPE.HOME_PAGE,
            WORK_SITE = (int)REL_TYPE.WORK_SITE
        }

        /// <summary>
        /// WAV takes its value from AUDIO_FORMAT.WAV, which is 1.
        /// </summary>
        public enum RECORD_AUDIO_FORMAT
        {
            WAV = (int)AUDIO_FORMAT.WAV
        }

        /// <summary>
        /// The single member has the default value 0.
        /// </summary>
        public enum RECORD_MIX_TYPE
        {
            HANDSET_MIX
        }
    }
}
