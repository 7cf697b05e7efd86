/*
 * Holds each UI text in Korean and English in Texts and picks one by LanguageIndex. Get looks up
 * the key's pair and indexes it with LanguageIndex. The shared Instance exposes properties that
 * each call Get with their own name. LanguageIndex is static and read on every access, so changing
 * it affects later reads only, and nothing tells earlier readers to read again. A key that is not
 * in Texts throws KeyNotFoundException. An index other than 0 or 1 throws
 * IndexOutOfRangeException.
 */
using System.Collections.Generic;

namespace CALSAFEN.Client.UI.Common
{
    /// <summary>
    /// 화면 문구 (한국어, 영어). GlobalResourceUtil 이 고른 언어로 돌려준다.
    /// </summary>
    public class MessageConstant
    {
        /// <summary>
        /// 내려받은 회사 로고 파일
        /// </summary>
        public static readonly string LOGO_IMAGENAME = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "logo.png");

        /// <summary>
        /// 키별 문구: [0] 한국어, [1] 영어
        /// </summary>
        public static readonly Dictionary<string, string[]> Texts = new Dictionary<string, string[]>
        {
            { "APP_DUPLICATION_ERR", new[] { "프로그램이 이미 실행 중입니다.", "The program is already running." } },
            { "BOARD", new[] { "게시판", "Board" } },
            { "BOARD_CONFIRM_COMMENT_REMOVE", new[] { "댓글을 삭제하시겠습니까?", "Delete this comment?" } },
            { "BOARD_CONFIRM_EXIT_PAGE", new[] { "작성 중인 내용이 사라집니다. 나가시겠습니까?", "Your text will be lost. Leave this page?" } },
            { "BOARD_CONFIRM_REMOVE", new[] { "게시글을 삭제하시겠습니까?", "Delete this post?" } },
            { "BOARD_VALID_BODY", new[] { "내용을 입력하세요.", "Enter the text." } },
            { "BOARD_VALID_COMMENT", new[] { "댓글을 입력하세요.", "Enter a comment." } },
            { "BOARD_VALID_TITLE", new[] { "제목을 입력하세요.", "Enter a title." } },
            { "BOOKING_WRONG_DATE", new[] { "예약 시간이 지났습니다. 시간을 확인하세요.", "That time has passed. Check the reservation time." } },
            { "BOOKING_WRONG_PHONE", new[] { "전화번호를 확인하세요.", "Check the phone number." } },
            { "BOOKING_WRONG_PHONE_TITLE", new[] { "예약", "Reservation" } },
            { "BUTTON_ADD", new[] { "추가", "Add" } },
            { "BUTTON_RESERVATION", new[] { "예약", "Reservation" } },
            { "COMMON_AM", new[] { "오전", "AM" } },
            { "COMMON_PM", new[] { "오후", "PM" } },
            { "COMMON_SEARCH", new[] { "검색", "Search" } },
            { "CONFIG_FAIL_PHONE_PASS", new[] { "전화기 비밀번호 변경에 실패했습니다.", "The phone password could not be changed." } },
            { "CONFIG_FAIL_SERVER_PASS", new[] { "서버 비밀번호 변경에 실패했습니다.", "The server password could not be changed." } },
            { "CONFIG_GOOGLE_AUTH_FAIL", new[] { "구글 인증에 실패했습니다.", "Google sign-in failed." } },
            { "CONFIG_GOOGLE_AUTH_OK", new[] { "구글 인증이 완료되었습니다.", "Signed in to Google." } },
            { "CONFIG_GOOGLE_SYNC_FAIL", new[] { "구글 동기화에 실패했습니다. ({0})", "Google sync failed. ({0})" } },
            { "CONFIG_GOOGLE_SYNC_OK", new[] { "구글 동기화가 완료되었습니다.", "Google sync is complete." } },
            { "CONFIG_IMPORT_CLOSE", new[] { "파일이 열려 있습니다. 파일을 닫고 다시 시도하세요.", "The file is open. Close it and try again." } },
            { "CONFIG_IMPORT_FAIL", new[] { "주소록 불러오기에 실패했습니다. ({0})", "The contacts could not be imported. ({0})" } },
            { "CONFIG_IMPORT_OK", new[] { "주소록을 불러왔습니다.", "The contacts were imported." } },
            { "CONFIG_NOT_EXISTS_PROGRAM", new[] { "업데이트 프로그램이 없습니다.", "The update program was not found." } },
            { "CONFIG_NO_APPLY", new[] { "변경한 설정이 저장되지 않았습니다. 이동하시겠습니까?", "The settings were not saved. Leave anyway?" } },
            { "CONFIG_POPUP_TITLE", new[] { "환경설정", "Settings" } },
            { "CONFIG_SAVE_FAIL", new[] { "설정 저장에 실패했습니다.", "The settings could not be saved." } },
            { "CONFIG_SAVE_OK", new[] { "설정이 저장되었습니다.", "The settings were saved." } },
            { "CONFIG_SAVE_OK2", new[] { "일부 설정은 다시 로그인하면 적용됩니다.", "Some settings apply at the next login." } },
            { "CONFIG_SAVE_OK_LANG", new[] { "언어 설정은 다시 로그인하면 적용됩니다.", "The language applies at the next login." } },
            { "CONFIG_SAVE_OK_PASSWD", new[] { "비밀번호가 변경되었습니다.", "The password was changed." } },
            { "CONFIG_SUCCESS_SERVER_PASS", new[] { "비밀번호가 변경되었습니다. 다시 로그인합니다.", "The password was changed. Logging in again." } },
            { "CONFIG_TAB1_LANG_ENG", new[] { "영어", "English" } },
            { "CONFIG_TAB1_LANG_KOR", new[] { "한국어", "Korean" } },
            { "CONFIG_TAB6_INIT_CONFIRM", new[] { "구글 연동 정보를 초기화하시겠습니까?", "Clear the Google account link?" } },
            { "CONFIG_UPGRADE_REQUIRE", new[] { "새 버전({0})이 있습니다. 업데이트하시겠습니까?", "A new version ({0}) is available. Update now?" } },
            { "CONFIG_UPGRATE_LATEST", new[] { "최신 버전입니다.", "You have the latest version." } },
            { "CONFIG_VALID_ALERT_PHONE", new[] { "알림 전화번호를 확인하세요.", "Check the alert phone number." } },
            { "CONFIG_VALID_GOOGLE_INVALID", new[] { "구글 인증이 만료되었습니다. 다시 인증하세요.", "The Google sign-in has expired. Sign in again." } },
            { "CONFIG_VALID_IMPORT_FORMAT", new[] { "파일 형식이 올바르지 않습니다.", "The file format is not valid." } },
            { "CONFIG_VALID_PASS", new[] { "현재 비밀번호를 입력하세요.", "Enter the current password." } },
            { "CONFIG_VALID_PASS_CONFIRM", new[] { "새 비밀번호 확인을 입력하세요.", "Confirm the new password." } },
            { "CONFIG_VALID_PASS_LEN", new[] { "비밀번호는 4자리 이상이어야 합니다.", "The password needs at least 4 characters." } },
            { "CONFIG_VALID_PASS_MATCH", new[] { "새 비밀번호가 현재 비밀번호와 같습니다.", "The new password is the same as the current one." } },
            { "CONFIG_VALID_PASS_NEW", new[] { "새 비밀번호를 입력하세요.", "Enter the new password." } },
            { "CONFIG_VALID_PASS_NOMATCH", new[] { "현재 비밀번호가 맞지 않습니다.", "The current password is wrong." } },
            { "CONFIG_VALID_RECORD_PATH", new[] { "녹음 저장 경로를 확인하세요.", "Check the recording folder." } },
            { "CONFIG_VALID_REQ_ALERT_PHONE", new[] { "알림 전화번호를 입력하세요.", "Enter the alert phone number." } },
            { "CONFIG_VALID_REQ_TRANS_PHONE", new[] { "착신 전화번호를 입력하세요.", "Enter the forwarding number." } },
            { "CONFIG_VALID_SAME_ALERT_PHONE", new[] { "내 전화번호는 알림 번호로 쓸 수 없습니다.", "Your own number cannot be the alert number." } },
            { "CONFIG_VALID_SEEDNUM", new[] { "인증번호를 입력하세요.", "Enter the verification number." } },
            { "CONFIG_VALID_SEEDNUM_ERROR", new[] { "인증번호가 맞지 않습니다.", "The verification number is wrong." } },
            { "CONFIG_VALID_TRANS_PHONE", new[] { "착신 전화번호를 확인하세요.", "Check the forwarding number." } },
            { "CONTACT_ALLPY", new[] { "적용", "Apply" } },
            { "CONTACT_GROUP_NO_SELECT", new[] { "그룹을 선택하세요.", "Select a group." } },
            { "CONTACT_NAME", new[] { "이름", "Name" } },
            { "CONTACT_NOT_EXIST", new[] { "미등록", "Unregistered" } },
            { "CONTACT_NO_SELECT", new[] { "연락처를 선택하세요.", "Select a contact." } },
            { "CONTACT_SAVE_FAIL", new[] { "연락처 저장에 실패했습니다. ({0})", "The contact could not be saved. ({0})" } },
            { "CONTACT_TITLE", new[] { "연락처", "Contacts" } },
            { "CONTACT_TYPE_ALL", new[] { "전체", "All" } },
            { "CONTACT_TYPE_COMPANY", new[] { "회사", "Company" } },
            { "CONTACT_TYPE_PRIVATE", new[] { "개인", "Private" } },
            { "CONTACT_TYPE_PUBLIC", new[] { "공유", "Shared" } },
            { "CONTACT_VALID_ADDRESS_REL", new[] { "주소 구분을 선택하세요.", "Select the address type." } },
            { "CONTACT_VALID_DUPULICATE_GROUP", new[] { "'{0}' 그룹이 이미 있습니다.", "The group '{0}' already exists." } },
            { "CONTACT_VALID_EMAIL", new[] { "이메일 형식이 올바르지 않습니다.", "The e-mail address is not valid." } },
            { "CONTACT_VALID_EMAIL_REL", new[] { "이메일 구분을 선택하세요.", "Select the e-mail type." } },
            { "CONTACT_VALID_GROUPNAME", new[] { "그룹 이름을 입력하세요.", "Enter a group name." } },
            { "CONTACT_VALID_PHONE", new[] { "전화번호 형식이 올바르지 않습니다.", "The phone number is not valid." } },
            { "CONTACT_VALID_PHONE_NOTEXISTS", new[] { "전화번호를 하나 이상 입력하세요.", "Enter at least one phone number." } },
            { "CONTACT_VALID_PHONE_REL", new[] { "전화번호 구분을 선택하세요.", "Select the phone type." } },
            { "CONTACT_VALID_REQUIRED", new[] { "항목은 꼭 입력하세요.", "is required." } },
            { "CONTACT_VALID_WEBSITE_REL", new[] { "홈페이지 구분을 선택하세요.", "Select the website type." } },
            { "LMS_RECEIVER_OVER", new[] { "LMS 받는 사람이 너무 많습니다.", "Too many LMS recipients." } },
            { "LOGIN_FAIL_IS_LOGGING", new[] { "로그인 중입니다.", "Logging in." } },
            { "LOGIN_FAIL_IS_LOGINNING", new[] { "잠시 후 다시 시도하세요.", "Try again in a moment." } },
            { "LOGIN_FAIL_MSG", new[] { "로그인에 실패했습니다.", "Login failed." } },
            { "LOGIN_FAIL_NOSERVICE", new[] { "서비스에 가입되지 않은 번호이거나 비밀번호가 맞지 않습니다.", "The number has no service or the password is wrong." } },
            { "LOGIN_FAIL_PARAM_MAC", new[] { "등록되지 않은 PC입니다.", "This PC is not registered." } },
            { "LOGIN_FAIL_PHASE_INIT", new[] { "전화기 초기화에 실패했습니다.", "The phone could not be initialized." } },
            { "LOGIN_FAIL_PHASE_QUERYALIVE", new[] { "전화기와 연결할 수 없습니다.", "The phone does not answer." } },
            { "LOGIN_FAIL_PHASE_SERVER1", new[] { "CRM 서버에 연결할 수 없습니다.", "The CRM server cannot be reached." } },
            { "LOGIN_FAIL_PHASE_SERVER2", new[] { "네트워크 상태를 확인하세요.", "Check the network." } },
            { "LOGIN_FAIL_PHASE_SERVER3", new[] { "문제가 계속되면 관리자에게 문의하세요.", "If it goes on, call your administrator." } },
            { "LOGIN_FAIL_TIMEOUT", new[] { "응답 시간이 초과되었습니다.", "The request timed out." } },
            { "LOGIN_FAIL_TITLE", new[] { "로그인", "Login" } },
            { "LOGIN_GET_MAC_ADDR_FAIL", new[] { "PC 정보를 읽지 못했습니다.", "The PC information could not be read." } },
            { "LOGIN_NO_COMPANY", new[] { "회사를 선택하세요.", "Select a company." } },
            { "LOGIN_NO_PHONE", new[] { "전화번호를 입력하세요.", "Enter the phone number." } },
            { "LOGIN_PHONENO_FAIL", new[] { "전화번호를 읽지 못했습니다.", "The phone number could not be read." } },
            { "LOGIN_POPUP_INFO_2", new[] { "관리자에게 문의하세요.", "Call your administrator." } },
            { "LOGIN_POPUP_INFO_9", new[] { "전화기 연결을 확인하세요.", "Check the phone connection." } },
            { "LOGIN_PROVIDER_ERROR", new[] { "지원하지 않는 통신사입니다.", "This carrier is not supported." } },
            { "LOGIN_SELECT", new[] { "선택", "Select" } },
            { "LOGIN_SERVER_ERROR", new[] { "지원하지 않는 교환기입니다.", "This exchange is not supported." } },
            { "LOGIN_SET_CRM_STATUS_FAIL", new[] { "CRM 연동 설정에 실패했습니다.", "The CRM link could not be set." } },
            { "LOGIN_SUCCESS_MSG", new[] { "로그인되었습니다.", "Logged in." } },
            { "LOGIN_SUCCESS_TITLE", new[] { "로그인", "Login" } },
            { "LOGIN_TRY_CRM", new[] { "CRM 서버에 로그인 중입니다...", "Logging in to the CRM server..." } },
            { "LOGIN_TRY_MUC", new[] { "전화기에 연결 중입니다...", "Connecting to the phone..." } },
            { "LOGOUT_CONFIRM", new[] { "로그아웃하시겠습니까?", "Log out?" } },
            { "MEMO_NO_CONTENT", new[] { "메모 내용을 입력하세요.", "Enter the memo." } },
            { "MEMO_NO_PHONE_NO", new[] { "전화번호를 입력하세요.", "Enter the phone number." } },
            { "MEMO_NO_POPUP_TITLE", new[] { "메모", "Memo" } },
            { "MUC_SEND_TIMEOUT_ERROR", new[] { "메시지 전송 응답이 없습니다.", "The message was not confirmed." } },
            { "MUC_SYS_BOOT", new[] { "전화기가 시작되었습니다. 다시 로그인하세요.", "The phone has started. Log in again." } },
            { "MUC_SYS_REBOOT", new[] { "전화기가 다시 시작되었습니다. 다시 로그인하세요.", "The phone has restarted. Log in again." } },
            { "MUC_TIMEOUT_ERROR", new[] { "전화기", "Phone" } },
            { "NOTICE", new[] { "공지사항", "Notices" } },
            { "NOTICE_SEARCH", new[] { "제목, 내용 검색", "Search title or text" } },
            { "POPUP_ALARM_HEAD_MISSED", new[] { "부재중 전화가 있습니다.", "You missed a call." } },
            { "POPUP_ALARM_LENGTH_LIMIT", new[] { "80바이트가 넘으면 LMS로 보냅니다.", "Over 80 bytes is sent as LMS." } },
            { "POPUP_ALARM_LOGOUT", new[] { "다른 곳에서 같은 번호로 로그인하여 종료합니다.", "The same number logged in elsewhere. Closing." } },
            { "POPUP_ALARM_MSG_DISCONNECT", new[] { "통화가 종료되었습니다.", "The call has ended." } },
            { "POPUP_ALARM_RESERVATION_CONTENT", new[] { "예약 내용", "Reservation text" } },
            { "POPUP_ALARM_RESERVATION_PHONE_HELP", new[] { "예약한 시간에 전화 알림을 띄웁니다.", "A call reminder opens at the reserved time." } },
            { "POPUP_ALARM_RESERVATION_SMS_HELP", new[] { "예약한 시간에 문자를 보냅니다.", "The message is sent at the reserved time." } },
            { "POPUP_ALARM_SERVER_CLOSED", new[] { "CRM 서버와 연결이 끊겨 종료합니다.", "The CRM server closed the connection. Closing." } },
            { "POPUP_ALARM_TITLE", new[] { "알림", "Notice" } },
            { "POPUP_ALARM_TITLE_BOOKING_PHONE", new[] { "전화 예약", "Call reservation" } },
            { "POPUP_ALARM_TITLE_BOOKING_SMS", new[] { "문자 예약", "SMS reservation" } },
            { "POPUP_ALARM_TITLE_MISSED", new[] { "부재중 전화", "Missed call" } },
            { "POPUP_ALARM_TITLE_RESPONSE_MSG", new[] { "받은 문자", "Received message" } },
            { "POPUP_CONFIRM_CANCEL", new[] { "입력을 취소하시겠습니까?", "Cancel the input?" } },
            { "POPUP_CONFIRM_CLOSE", new[] { "프로그램을 종료하시겠습니까?", "Close the program?" } },
            { "POPUP_CONFIRM_DELETE", new[] { "선택한 항목을 삭제하시겠습니까?", "Delete the selected items?" } },
            { "POPUP_CONFIRM_DELETE_TITLE", new[] { "삭제", "Delete" } },
            { "POPUP_SELECT_NOITEM_BODY", new[] { "선택한 항목이 없습니다.", "Nothing is selected." } },
            { "POPUP_SELECT_NOITEM_TITLE", new[] { "알림", "Notice" } },
            { "POPUP_TITLE_ADD_CONTACT", new[] { "연락처 추가", "Add contact" } },
            { "POPUP_TITLE_BOARD_MODIFY", new[] { "글 수정", "Edit post" } },
            { "POPUP_TITLE_BOARD_NEW", new[] { "글쓰기", "New post" } },
            { "POPUP_TITLE_BOOKING_PHONE", new[] { "전화 예약", "Call reservation" } },
            { "POPUP_TITLE_BOOKING_SMS", new[] { "문자 예약", "SMS reservation" } },
            { "POPUP_TITLE_EMOTICON", new[] { "이모티콘", "Emoticons" } },
            { "POPUP_TITLE_INVITERECEIVE_PRIVATE", new[] { "전화 수신", "Incoming call" } },
            { "POPUP_TITLE_INVITERECEIVE_PUBLIC", new[] { "당겨 받기", "Call pickup" } },
            { "POPUP_TITLE_MEMO", new[] { "메모", "Memo" } },
            { "POPUP_TITLE_PHONE_LOG_OUT", new[] { "부재중 전화", "Missed call" } },
            { "POPUP_TITLE_PHONE_LOG_RECEIVE", new[] { "받은 전화", "Received call" } },
            { "POPUP_TITLE_PHONE_LOG_SEND", new[] { "건 전화", "Dialed call" } },
            { "POPUP_TITLE_SHORTNUM", new[] { "단축번호", "Speed dial" } },
            { "POPUP_TITLE_SMS_LOG_RECEIVE", new[] { "받은 문자", "Received message" } },
            { "POPUP_TITLE_SMS_LOG_SEND", new[] { "보낸 문자", "Sent message" } },
            { "SMS_NO_CONTENT", new[] { "보낼 내용을 입력하세요.", "Enter the message." } },
            { "SMS_RECEIVER_OVER", new[] { "받는 사람이 너무 많습니다.", "Too many recipients." } },
            { "Select", new[] { "선택", "Select" } },
        };

        /// <summary>
        /// The instance holds no state of its own. It exists so that its properties can read the
        /// static Texts through an object.
        /// </summary>
        private static readonly MessageConstant _instance = new MessageConstant();

        /// <summary>
        /// Always returns the same object that _instance created when the class was initialized.
        /// </summary>
        public static MessageConstant Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// 0 한국어, 1 영어
        /// </summary>
        public static int LanguageIndex { get; set; }

        /// <summary>
        /// For example, with LanguageIndex 1, Get("BOARD") returns Texts["BOARD"][1], which is
        /// "Board". With LanguageIndex 0, the same call returns the Korean text at [0].
        /// </summary>
        public static string Get(string key)
        {
            return Texts[key][LanguageIndex];
        }

        /// <summary>
        /// These properties pass their own name to Get as the key. Renaming a property therefore
        /// needs the same rename in Texts, or the read throws. A new text needs a Texts entry
        /// holding two strings, Korean first, plus a property in the same style. An entry with
        /// fewer than two strings throws in English mode.
        /// </summary>
        public string APP_DUPLICATION_ERR { get { return Get("APP_DUPLICATION_ERR"); } }
        public string BOARD { get { return Get("BOARD"); } }
        public string BOARD_CONFIRM_COMMENT_REMOVE { get { return Get("BOARD_CONFIRM_COMMENT_REMOVE"); } }
        public string BOARD_CONFIRM_EXIT_PAGE { get { return Get("BOARD_CONFIRM_EXIT_PAGE"); } }
        public string BOARD_CONFIRM_REMOVE { get { return Get("BOARD_CONFIRM_REMOVE"); } }
        public string BOARD_VALID_BODY { get { return Get("BOARD_VALID_BODY"); } }
        public string BOARD_VALID_COMMENT { get { return Get("BOARD_VALID_COMMENT"); } }
        public string BOARD_VALID_TITLE { get { return Get("BOARD_VALID_TITLE"); } }
        public string BOOKING_WRONG_DATE { get { return Get("BOOKING_WRONG_DATE"); } }
        public string BOOKING_WRONG_PHONE { get { return Get("BOOKING_WRONG_PHONE"); } }
        /// <summary>
        /// Has the same two texts as BUTTON_RESERVATION, but the keys are separate, so editing one
        /// leaves the other unchanged.
        /// </summary>
        public string BOOKING_WRONG_PHONE_TITLE { get { return Get("BOOKING_WRONG_PHONE_TITLE"); } }
        public string BUTTON_ADD { get { return Get("BUTTON_ADD"); } }
        public string BUTTON_RESERVATION { get { return Get("BUTTON_RESERVATION"); } }
        /// <summary>
        /// The AM and PM words come only from Texts. No date or time formatting happens in this
        /// class.
        /// </summary>
        public string COMMON_AM { get { return Get("COMMON_AM"); } }
        public string COMMON_PM { get { return Get("COMMON_PM"); } }
        public string COMMON_SEARCH { get { return Get("COMMON_SEARCH"); } }
        public string CONFIG_FAIL_PHONE_PASS { get { return Get("CONFIG_FAIL_PHONE_PASS"); } }
        public string CONFIG_FAIL_SERVER_PASS { get { return Get("CONFIG_FAIL_SERVER_PASS"); } }
        public string CONFIG_GOOGLE_AUTH_FAIL { get { return Get("CONFIG_GOOGLE_AUTH_FAIL"); } }
        public string CONFIG_GOOGLE_AUTH_OK { get { return Get("CONFIG_GOOGLE_AUTH_OK"); } }
        /// <summary>
        /// The text holds a {0} slot. A caller fills it with string.Format before showing the text,
        /// or the braces are shown as they are.
        /// </summary>
        public string CONFIG_GOOGLE_SYNC_FAIL { get { return Get("CONFIG_GOOGLE_SYNC_FAIL"); } }
        public string CONFIG_GOOGLE_SYNC_OK { get { return Get("CONFIG_GOOGLE_SYNC_OK"); } }
        public string CONFIG_IMPORT_CLOSE { get { return Get("CONFIG_IMPORT_CLOSE"); } }
        /// <summary>
        /// The text holds a {0} slot, to be filled with string.Format like CONFIG_GOOGLE_SYNC_FAIL.
        /// </summary>
        public string CONFIG_IMPORT_FAIL { get { return Get("CONFIG_IMPORT_FAIL"); } }
        public string CONFIG_IMPORT_OK { get { return Get("CONFIG_IMPORT_OK"); } }
        public string CONFIG_NOT_EXISTS_PROGRAM { get { return Get("CONFIG_NOT_EXISTS_PROGRAM"); } }
        public string CONFIG_NO_APPLY { get { return Get("CONFIG_NO_APPLY"); } }
        public string CONFIG_POPUP_TITLE { get { return Get("CONFIG_POPUP_TITLE"); } }
        public string CONFIG_SAVE_FAIL { get { return Get("CONFIG_SAVE_FAIL"); } }
        public string CONFIG_SAVE_OK { get { return Get("CONFIG_SAVE_OK"); } }
        public string CONFIG_SAVE_OK2 { get { return Get("CONFIG_SAVE_OK2"); } }
        public string CONFIG_SAVE_OK_LANG { get { return Get("CONFIG_SAVE_OK_LANG"); } }
        public string CONFIG_SAVE_OK_PASSWD { get { return Get("CONFIG_SAVE_OK_PASSWD"); } }
        /// <summary>
        /// The text only announces that the user is logged in again. No login happens in this
        /// class.
        /// </summary>
        public string CONFIG_SUCCESS_SERVER_PASS { get { return Get("CONFIG_SUCCESS_SERVER_PASS"); } }
        /// <summary>
        /// The language names follow LanguageIndex too, so in English mode this reads "English" and
        /// the Korean option reads "Korean".
        /// </summary>
        public string CONFIG_TAB1_LANG_ENG { get { return Get("CONFIG_TAB1_LANG_ENG"); } }
        public string CONFIG_TAB1_LANG_KOR { get { return Get("CONFIG_TAB1_LANG_KOR"); } }
        public string CONFIG_TAB6_INIT_CONFIRM { get { return Get("CONFIG_TAB6_INIT_CONFIRM"); } }
        /// <summary>
        /// The {0} slot takes the new version text, for example the VERSION value from a
        /// VersionResponse, through string.Format.
        /// </summary>
        public string CONFIG_UPGRADE_REQUIRE { get { return Get("CONFIG_UPGRADE_REQUIRE"); } }
        /// <summary>
        /// The key spelling must match the Texts entry exactly, because Get looks it up as written.
        /// </summary>
        public string CONFIG_UPGRATE_LATEST { get { return Get("CONFIG_UPGRATE_LATEST"); } }
        public string CONFIG_VALID_ALERT_PHONE { get { return Get("CONFIG_VALID_ALERT_PHONE"); } }
        public string CONFIG_VALID_GOOGLE_INVALID { get { return Get("CONFIG_VALID_GOOGLE_INVALID"); } }
        public string CONFIG_VALID_IMPORT_FORMAT { get { return Get("CONFIG_VALID_IMPORT_FORMAT"); } }
        public string CONFIG_VALID_PASS { get { return Get("CONFIG_VALID_PASS"); } }
        public string CONFIG_VALID_PASS_CONFIRM { get { return Get("CONFIG_VALID_PASS_CONFIRM"); } }
        /// <summary>
        /// The four-character figure lives only in this text. Changing it here changes no length
        /// check.
        /// </summary>
        public string CONFIG_VALID_PASS_LEN { get { return Get("CONFIG_VALID_PASS_LEN"); } }
        public string CONFIG_VALID_PASS_MATCH { get { return Get("CONFIG_VALID_PASS_MATCH"); } }
        public string CONFIG_VALID_PASS_NEW { get { return Get("CONFIG_VALID_PASS_NEW"); } }
        public string CONFIG_VALID_PASS_NOMATCH { get { return Get("CONFIG_VALID_PASS_NOMATCH"); } }
        public string CONFIG_VALID_RECORD_PATH { get { return Get("CONFIG_VALID_RECORD_PATH"); } }
        public string CONFIG_VALID_REQ_ALERT_PHONE { get { return Get("CONFIG_VALID_REQ_ALERT_PHONE"); } }
        public string CONFIG_VALID_REQ_TRANS_PHONE { get { return Get("CONFIG_VALID_REQ_TRANS_PHONE"); } }
        public string CONFIG_VALID_SAME_ALERT_PHONE { get { return Get("CONFIG_VALID_SAME_ALERT_PHONE"); } }
        public string CONFIG_VALID_SEEDNUM { get { return Get("CONFIG_VALID_SEEDNUM"); } }
        public string CONFIG_VALID_SEEDNUM_ERROR { get { return Get("CONFIG_VALID_SEEDNUM_ERROR"); } }
        public string CONFIG_VALID_TRANS_PHONE { get { return Get("CONFIG_VALID_TRANS_PHONE"); } }
        public string CONTACT_ALLPY { get { return Get("CONTACT_ALLPY"); } }
        public string CONTACT_GROUP_NO_SELECT { get { return Get("CONTACT_GROUP_NO_SELECT"); } }
        public string CONTACT_NAME { get { return Get("CONTACT_NAME"); } }
        public string CONTACT_NOT_EXIST { get { return Get("CONTACT_NOT_EXIST"); } }
        public string CONTACT_NO_SELECT { get { return Get("CONTACT_NO_SELECT"); } }
        /// <summary>
        /// The {0} slot is filled through string.Format before the text is shown.
        /// </summary>
        public string CONTACT_SAVE_FAIL { get { return Get("CONTACT_SAVE_FAIL"); } }
        public string CONTACT_TITLE { get { return Get("CONTACT_TITLE"); } }
        public string CONTACT_TYPE_ALL { get { return Get("CONTACT_TYPE_ALL"); } }
        public string CONTACT_TYPE_COMPANY { get { return Get("CONTACT_TYPE_COMPANY"); } }
        public string CONTACT_TYPE_PRIVATE { get { return Get("CONTACT_TYPE_PRIVATE"); } }
        public string CONTACT_TYPE_PUBLIC { get { return Get("CONTACT_TYPE_PUBLIC"); } }
        public string CONTACT_VALID_ADDRESS_REL { get { return Get("CONTACT_VALID_ADDRESS_REL"); } }
        /// <summary>
        /// The {0} slot sits inside quotes in both languages, so a caller passes the group name
        /// alone, without quotes of its own.
        /// </summary>
        public string CONTACT_VALID_DUPULICATE_GROUP { get { return Get("CONTACT_VALID_DUPULICATE_GROUP"); } }
        public string CONTACT_VALID_EMAIL { get { return Get("CONTACT_VALID_EMAIL"); } }
        public string CONTACT_VALID_EMAIL_REL { get { return Get("CONTACT_VALID_EMAIL_REL"); } }
        public string CONTACT_VALID_GROUPNAME { get { return Get("CONTACT_VALID_GROUPNAME"); } }
        public string CONTACT_VALID_PHONE { get { return Get("CONTACT_VALID_PHONE"); } }
        public string CONTACT_VALID_PHONE_NOTEXISTS { get { return Get("CONTACT_VALID_PHONE_NOTEXISTS"); } }
        public string CONTACT_VALID_PHONE_REL { get { return Get("CONTACT_VALID_PHONE_REL"); } }
        /// <summary>
        /// In both languages this text is a trailing fragment, so it reads correctly only when it
        /// follows a field name.
        /// </summary>
        public string CONTACT_VALID_REQUIRED { get { return Get("CONTACT_VALID_REQUIRED"); } }
        public string CONTACT_VALID_WEBSITE_REL { get { return Get("CONTACT_VALID_WEBSITE_REL"); } }
        public string LMS_RECEIVER_OVER { get { return Get("LMS_RECEIVER_OVER"); } }
        public string LOGIN_FAIL_IS_LOGGING { get { return Get("LOGIN_FAIL_IS_LOGGING"); } }
        public string LOGIN_FAIL_IS_LOGINNING { get { return Get("LOGIN_FAIL_IS_LOGINNING"); } }
        public string LOGIN_FAIL_MSG { get { return Get("LOGIN_FAIL_MSG"); } }
        public string LOGIN_FAIL_NOSERVICE { get { return Get("LOGIN_FAIL_NOSERVICE"); } }
        public string LOGIN_FAIL_PARAM_MAC { get { return Get("LOGIN_FAIL_PARAM_MAC"); } }
        public string LOGIN_FAIL_PHASE_INIT { get { return Get("LOGIN_FAIL_PHASE_INIT"); } }
        public string LOGIN_FAIL_PHASE_QUERYALIVE { get { return Get("LOGIN_FAIL_PHASE_QUERYALIVE"); } }
        /// <summary>
        /// The three SERVER texts are separate sentences, each read by its own key. Nothing here
        /// joins them together.
        /// </summary>
        public string LOGIN_FAIL_PHASE_SERVER1 { get { return Get("LOGIN_FAIL_PHASE_SERVER1"); } }
        public string LOGIN_FAIL_PHASE_SERVER2 { get { return Get("LOGIN_FAIL_PHASE_SERVER2"); } }
        public string LOGIN_FAIL_PHASE_SERVER3 { get { return Get("LOGIN_FAIL_PHASE_SERVER3"); } }
        public string LOGIN_FAIL_TIMEOUT { get { return Get("LOGIN_FAIL_TIMEOUT"); } }
        /// <summary>
        /// Has the same texts as LOGIN_SUCCESS_TITLE, but the keys are separate entries.
        /// </summary>
        public string LOGIN_FAIL_TITLE { get { return Get("LOGIN_FAIL_TITLE"); } }
        public string LOGIN_GET_MAC_ADDR_FAIL { get { return Get("LOGIN_GET_MAC_ADDR_FAIL"); } }
        public string LOGIN_NO_COMPANY { get { return Get("LOGIN_NO_COMPANY"); } }
        /// <summary>
        /// Has the same texts as MEMO_NO_PHONE_NO, and each key can be edited on its own.
        /// </summary>
        public string LOGIN_NO_PHONE { get { return Get("LOGIN_NO_PHONE"); } }
        public string LOGIN_PHONENO_FAIL { get { return Get("LOGIN_PHONENO_FAIL"); } }
        public string LOGIN_POPUP_INFO_2 { get { return Get("LOGIN_POPUP_INFO_2"); } }
        public string LOGIN_POPUP_INFO_9 { get { return Get("LOGIN_POPUP_INFO_9"); } }
        public string LOGIN_PROVIDER_ERROR { get { return Get("LOGIN_PROVIDER_ERROR"); } }
        /// <summary>
        /// Has the same texts as the "Select" key, which has no property here and can be read only
        /// through Get("Select").
        /// </summary>
        public string LOGIN_SELECT { get { return Get("LOGIN_SELECT"); } }
        public string LOGIN_SERVER_ERROR { get { return Get("LOGIN_SERVER_ERROR"); } }
        public string LOGIN_SET_CRM_STATUS_FAIL { get { return Get("LOGIN_SET_CRM_STATUS_FAIL"); } }
        public string LOGIN_SUCCESS_MSG { get { return Get("LOGIN_SUCCESS_MSG"); } }
        public string LOGIN_SUCCESS_TITLE { get { return Get("LOGIN_SUCCESS_TITLE"); } }
        public string LOGIN_TRY_CRM { get { return Get("LOGIN_TRY_CRM"); } }
        public string LOGIN_TRY_MUC { get { return Get("LOGIN_TRY_MUC"); } }
        public string LOGOUT_CONFIRM { get { return Get("LOGOUT_CONFIRM"); } }
        public string MEMO_NO_CONTENT { get { return Get("MEMO_NO_CONTENT"); } }
        public string MEMO_NO_PHONE_NO { get { return Get("MEMO_NO_PHONE_NO"); } }
        /// <summary>
        /// Has the same texts as POPUP_TITLE_MEMO, kept under a separate key.
        /// </summary>
        public string MEMO_NO_POPUP_TITLE { get { return Get("MEMO_NO_POPUP_TITLE"); } }
        public string MUC_SEND_TIMEOUT_ERROR { get { return Get("MUC_SEND_TIMEOUT_ERROR"); } }
        public string MUC_SYS_BOOT { get { return Get("MUC_SYS_BOOT"); } }
        public string MUC_SYS_REBOOT { get { return Get("MUC_SYS_REBOOT"); } }
        public string MUC_TIMEOUT_ERROR { get { return Get("MUC_TIMEOUT_ERROR"); } }
        public string NOTICE { get { return Get("NOTICE"); } }
        public string NOTICE_SEARCH { get { return Get("NOTICE_SEARCH"); } }
        public string POPUP_ALARM_HEAD_MISSED { get { return Get("POPUP_ALARM_HEAD_MISSED"); } }
        /// <summary>
        /// The 80-byte figure lives only in this text. Changing it here changes no message length
        /// limit.
        /// </summary>
        public string POPUP_ALARM_LENGTH_LIMIT { get { return Get("POPUP_ALARM_LENGTH_LIMIT"); } }
        public string POPUP_ALARM_LOGOUT { get { return Get("POPUP_ALARM_LOGOUT"); } }
        public string POPUP_ALARM_MSG_DISCONNECT { get { return Get("POPUP_ALARM_MSG_DISCONNECT"); } }
        public string POPUP_ALARM_RESERVATION_CONTENT { get { return Get("POPUP_ALARM_RESERVATION_CONTENT"); } }
        public string POPUP_ALARM_RESERVATION_PHONE_HELP { get { return Get("POPUP_ALARM_RESERVATION_PHONE_HELP"); } }
        public string POPUP_ALARM_RESERVATION_SMS_HELP { get { return Get("POPUP_ALARM_RESERVATION_SMS_HELP"); } }
        public string POPUP_ALARM_SERVER_CLOSED { get { return Get("POPUP_ALARM_SERVER_CLOSED"); } }
        /// <summary>
        /// Has the same texts as POPUP_SELECT_NOITEM_TITLE, kept under a separate key.
        /// </summary>
        public string POPUP_ALARM_TITLE { get { return Get("POPUP_ALARM_TITLE"); } }
        /// <summary>
        /// This and the next property have the same texts as POPUP_TITLE_BOOKING_PHONE and
        /// POPUP_TITLE_BOOKING_SMS, kept under separate keys.
        /// </summary>
        public string POPUP_ALARM_TITLE_BOOKING_PHONE { get { return Get("POPUP_ALARM_TITLE_BOOKING_PHONE"); } }
        public string POPUP_ALARM_TITLE_BOOKING_SMS { get { return Get("POPUP_ALARM_TITLE_BOOKING_SMS"); } }
        /// <summary>
        /// Has the same texts as POPUP_TITLE_PHONE_LOG_OUT, and editing one does not change the
        /// other.
        /// </summary>
        public string POPUP_ALARM_TITLE_MISSED { get { return Get("POPUP_ALARM_TITLE_MISSED"); } }
        /// <summary>
        /// Has the same texts as POPUP_TITLE_SMS_LOG_RECEIVE, kept under a separate key.
        /// </summary>
        public string POPUP_ALARM_TITLE_RESPONSE_MSG { get { return Get("POPUP_ALARM_TITLE_RESPONSE_MSG"); } }
        public string POPUP_CONFIRM_CANCEL { get { return Get("POPUP_CONFIRM_CANCEL"); } }
        public string POPUP_CONFIRM_CLOSE { get { return Get("POPUP_CONFIRM_CLOSE"); } }
        public string POPUP_CONFIRM_DELETE { get { return Get("POPUP_CONFIRM_DELETE"); } }
        public string POPUP_CONFIRM_DELETE_TITLE { get { return Get("POPUP_CONFIRM_DELETE_TITLE"); } }
        public string POPUP_SELECT_NOITEM_BODY { get { return Get("POPUP_SELECT_NOITEM_BODY"); } }
        public string POPUP_SELECT_NOITEM_TITLE { get { return Get("POPUP_SELECT_NOITEM_TITLE"); } }
        public string POPUP_TITLE_ADD_CONTACT { get { return Get("POPUP_TITLE_ADD_CONTACT"); } }
        public string POPUP_TITLE_BOARD_MODIFY { get { return Get("POPUP_TITLE_BOARD_MODIFY"); } }
        public string POPUP_TITLE_BOARD_NEW { get { return Get("POPUP_TITLE_BOARD_NEW"); } }
        public string POPUP_TITLE_BOOKING_PHONE { get { return Get("POPUP_TITLE_BOOKING_PHONE"); } }
        public string POPUP_TITLE_BOOKING_SMS { get { return Get("POPUP_TITLE_BOOKING_SMS"); } }
        public string POPUP_TITLE_EMOTICON { get { return Get("POPUP_TITLE_EMOTICON"); } }
        public string POPUP_TITLE_INVITERECEIVE_PRIVATE { get { return Get("POPUP_TITLE_INVITERECEIVE_PRIVATE"); } }
        public string POPUP_TITLE_INVITERECEIVE_PUBLIC { get { return Get("POPUP_TITLE_INVITERECEIVE_PUBLIC"); } }
        public string POPUP_TITLE_MEMO { get { return Get("POPUP_TITLE_MEMO"); } }
        public string POPUP_TITLE_PHONE_LOG_OUT { get { return Get("POPUP_TITLE_PHONE_LOG_OUT"); } }
        public string POPUP_TITLE_PHONE_LOG_RECEIVE { get { return Get("POPUP_TITLE_PHONE_LOG_RECEIVE"); } }
        public string POPUP_TITLE_PHONE_LOG_SEND { get { return Get("POPUP_TITLE_PHONE_LOG_SEND"); } }
        public string POPUP_TITLE_SHORTNUM { get { return Get("POPUP_TITLE_SHORTNUM"); } }
        public string POPUP_TITLE_SMS_LOG_RECEIVE { get { return Get("POPUP_TITLE_SMS_LOG_RECEIVE"); } }
        public string POPUP_TITLE_SMS_LOG_SEND { get { return Get("POPUP_TITLE_SMS_LOG_SEND"); } }
        public string SMS_NO_CONTENT { get { return Get("SMS_NO_CONTENT"); } }
        /// <summary>
        /// The last property. The "Select" entry in Texts has no property of its own after this
        /// one.
        /// </summary>
        public string SMS_RECEIVER_OVER { get { return Get("SMS_RECEIVER_OVER"); } }
    }
}
