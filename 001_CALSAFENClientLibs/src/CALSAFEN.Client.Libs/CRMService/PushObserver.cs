/*
 * Passes server messages that answer no request on to UI listeners. WebSocketClient hands the raw
 * JSON to Dispatch on the shared Instance. Dispatch reads the CMD field and raises PushReceived
 * for "PICKUP" or LogOutPushReceived for "LOGOUT". A LOGOUT push also sets IsByCompulsionLogOut,
 * and from then on ConnectionClosed stays silent, so a forced logout is not reported a second time
 * as a lost server. Parse errors and handler errors are logged and swallowed.
 */
using CALSAFEN.Client.Libs.Util;
using Newtonsoft.Json.Linq;
using System;

namespace CALSAFEN.Client.Libs.CRMService
{
    /// <summary>
    /// 당겨받기 푸시 (CMD "PICKUP")
    /// </summary>
    public class PushParameter : EventArgs
    {
        public string SENDER { get; set; }
        public string PHONENUM { get; set; }

        public override string ToString()
        {
            return string.Format("SENDER={0}, PHONENUM={1}", SENDER, PHONENUM);
        }
    }

    /// <summary>
    /// 강제 로그아웃 푸시 (CMD "LOGOUT", 다른 곳에서 같은 사용자가 로그인)
    /// </summary>
    public class LogOutPushParameter : EventArgs
    {
        public string SVC_MSG { get; set; }
    }

    /// <summary>
    /// 요청하지 않은 서버 메시지(푸시)와 서버 연결 종료를 전달한다.
    /// </summary>
    public class PushObserver
    {
        /// <summary>
        /// Lazy creates the single instance on the first Instance read, and its default mode runs
        /// the factory only once even when threads race.
        /// </summary>
        private static Lazy<PushObserver> _lazyInstance = new Lazy<PushObserver>(() => new PushObserver());

        public EventHandler<PushParameter> PushReceived;

        public EventHandler<LogOutPushParameter> LogOutPushReceived;

        public EventHandler CRMServerConnectionClosed;

        /// <summary>
        /// Only Dispatch sets this, and this class never sets it back to false. Once it is true,
        /// every later ConnectionClosed call returns without raising anything.
        /// </summary>
        public bool IsByCompulsionLogOut { get; set; }

        public static PushObserver Instance
        {
            get { return _lazyInstance.Value; }
        }

        public void Dispatch(string json)
        {
            try
            {
                JObject push = JObject.Parse(json);
                // A reply with no CMD field casts to a null string, which falls to the default
                // branch and is only logged.
                switch ((string)push["CMD"])
                {
                    case "PICKUP":
                        // ToObject fills SENDER and PHONENUM from fields of the same name.
                        // Handlers run on whichever thread called Dispatch.
                        PushReceived?.Invoke(this, push.ToObject<PushParameter>());
                        break;
                    case "LOGOUT":
                        // The flag is set before handlers run, so a socket close that a handler
                        // triggers is already seen as a forced logout.
                        IsByCompulsionLogOut = true;
                        LogOutPushReceived?.Invoke(this, push.ToObject<LogOutPushParameter>());
                        break;
                    default:
                        Logger.WriteDebugLog(GetType(), "unhandled push : " + json);
                        break;
                }
            }
            catch (Exception e)
            {
                // This catch also takes exceptions thrown by the event handlers, and logs them
                // with the JSON that caused them.
                Logger.WriteErrorLog(GetType(), json, e);
            }
        }

        public void ConnectionClosed()
        {
            if (IsByCompulsionLogOut) return;
            CRMServerConnectionClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
