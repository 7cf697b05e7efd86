/*
 * Returns a local timestamp, down to ten-thousandths of a second, followed by a process-wide
 * counter that is increased atomically.
 */
using System;
using System.Threading;

namespace CALSAFEN.Client.Libs.Util
{
    /// <summary>
    /// 요청 ID 발급기
    /// </summary>
    public class RequestIDGenerator
    {
        private static long _sequence;

        public static string Get()
        {
            return DateTime.Now.ToString("yyyyMMddHHmmssffff") + Interlocked.Increment(ref _sequence);
        }
    }
}
