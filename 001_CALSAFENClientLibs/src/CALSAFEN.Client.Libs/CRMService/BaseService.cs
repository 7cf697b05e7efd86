/*
 * Base for the CRM service classes, which build a request derived from BaseRequest and send it
 * with SendMessage together with a callback. The callback turns the reply JSON into a typed
 * response with DeSerializeObject.
 */
using System;
using CALSAFEN.Client.Libs.Helper.CRMServer;
using CALSAFEN.Client.Libs.Util;
namespace CALSAFEN.Client.Libs.CRMService
{
    public class BaseService
    {
        protected string MakeRequestID()
        {
            return RequestIDGenerator.Get();
        }

        protected string SerializeObject(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        protected T DeSerializeObject<T>(string jsonData)
        {
            return JsonConvert.DeSerializeObject<T>(jsonData);
        }

        /// <summary>
        /// Every service passes its request to the same WebSocketClient.Instance, together with the
        /// callback that receives the reply text.
        /// </summary>
        protected void SendMessage<T>(T request, Action<string> eventAction) where T : BaseRequest
        {
            WebSocketClient.Instance.Request(request, eventAction);
        }
    }
}
