using log4net;
using System;
using System.IO;
using System.Linq;

namespace CALSAFEN.Client.Libs.Util
{
    /// <summary>
    /// 로그출력 클래스
    /// </summary>
    public class Logger
    {
        /// <summary>
        /// 로거 인스턴스를 반환한다.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private static ILog GetLogger(Type type)
        {
            return LogManager.GetLogger(type);
        }

        /// <summary>
        /// 에러 로그를 출력한다.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="message"></param>
        /// <param name="ex"></param>
        public static void WriteErrorLog(Type type, string message, Exception ex)
        {
            GetLogger(type).Error(message, ex);
        }

        /// <summary>
        /// 에러 메시지를 출력한다.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="message"></param>
        public static void WriteErrorLog(Type type, string message)
        {
            GetLogger(type).Error(message);
        }

        /// <summary>
        /// 로그 메시지를 출력한다.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="message"></param>
        public static void WriteDebugLog(Type type, string message)
        {
            GetLogger(type).Debug(message);
        }

        /// <summary>
        /// 정보로그 메시지를 출력한다.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="message"></param>
        public static void WriteInfoLog(Type type, string message)
        {
            GetLogger(type).Info(message);
        }

        /// <summary>
        /// 7일지난 로그파일을 삭제한다.
        /// </summary>
        public static void RemoveLogAfter7Days()
        {
            string logPath = ConfigReader.LOG_PATH;

            if (Directory.Exists(logPath) == false)
            {
                return;
            }

            DirectoryInfo logDir;
            try
            {
                logDir = new DirectoryInfo(logPath);

                Func<string, bool> checkDateFunc = (s) =>
				{
					bool retVal = false;

					if(s.Length > 11)
					{
						s = s.Replace("Client.log.", "");
						DateTime val;
						if (DateTime.TryParse(s, out val))
						{
							retVal = (DateTime.Now - val).TotalDays > 7;
						}
					}
					return retVal;
				};

				foreach (FileInfo log in logDir.GetFiles("Client.log.*").Where(x => checkDateFunc(x.Name)))
                {
                    log.Delete();
                }
            }
            catch
            { }

        }
    }
}
