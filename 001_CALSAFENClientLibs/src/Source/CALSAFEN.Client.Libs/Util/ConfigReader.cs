using System.Windows;
using System.Configuration;

namespace CALSAFEN.Client.Libs.Util
{
    /// <summary>
    /// App.config를 읽어오는 클라사
    /// </summary>
    public class ConfigReader
    {
        private static AppSettingsReader _reader = new AppSettingsReader();

        /// <summary>
        /// 웹소켓 주소
        /// </summary>
        public static string WEB_SOCKET_URL
        {
            get
            {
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
    }
}
