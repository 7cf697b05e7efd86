using System;

namespace CALSAFEN.Client.Libs.Util
{
    /// <summary>
    /// 요청 ID 발급기
    /// </summary>
    public class RequestIDGenerator
    {
        public static string Get()
        {
            return DateTime.Now.ToString("HHmmssffff");
        }
    }
}
