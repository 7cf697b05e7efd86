using System.Windows;
using System.Configuration;

namespace CALSAFEN.Client.Libs.Util
{
    /// <summary>
    /// App.config를 읽어오는 클라사
    /// </summary>
    public class ConfigReader
    {
        /// <summary>
        /// A single shared reader serves every property. Each get reads the current appSettings
        /// value, and a missing key throws InvalidOperationException.
        /// </summary>
        private static AppSettingsReader _reader = new AppSettingsReader();

        /// <summary>
        /// 웹소켓 주소
        /// </summary>
        public static string WEB_SOCKET_URL
        {
            get
            {
                // Because ToString is called on the result, an absent WS_URL key fails here with
                // the reader's exception rather than returning null.
                return _reader.GetValue("WS_URL", typeof(string)).ToString();
            }
        }

        /// <summary>
        /// 구글 클라이언트 아이디
        /// </summary>
        public static string GOOGLE_CLIENT_ID
        {
            get
            {
                return _reader.GetValue("GOOGLE_CLIENT_ID", typeof(string)).ToString();
            }
        }

        /// <summary>
        /// 구글 클라이언트 시크릿 키
        /// </summary>
        public static string GOOGLE_CLIENT_SECRET
        {
            get
            {
                return _reader.GetValue("GOOGLE_CLIENT_SECRET", typeof(string)).ToString();
            }
        }

        /// <summary>
        /// 로그 저장경로
        /// </summary>
        public static string LOG_PATH
        {
            get
            {
                return _reader.GetValue("LOG_PATH", typeof(string)).ToString();
            }
        }

        /// <summary>
        /// 로컬 로그인(아이디 0: 인증 없이 메인 화면) 허용
        /// </summary>
        public static bool LOCAL_LOGIN
        {
            get
            {
                // bool.Parse accepts only "true" or "false" in any case, with surrounding spaces
                // allowed. Any other value, including an empty one, throws FormatException on
                // every read.
                return bool.Parse(_reader.GetValue("LOCAL_LOGIN", typeof(string)).ToString());
            }
        }

        /// <summary>
        /// 테스트 로그인(아이디 1: 단말 등록 없이 CRM 로그인)의 전화번호. 비어 있으면 쓰지 않는다
        /// </summary>
        public static string TEST_PHONE
        {
            get
            {
                return _reader.GetValue("TEST_PHONE", typeof(string)).ToString();
            }
        }

        /// <summary>
        /// 테스트 로그인의 MAC 주소
        /// </summary>
        public static string TEST_MAC
        {
            get
            {
                return _reader.GetValue("TEST_MAC", typeof(string)).ToString();
            }
        }
    }
}
