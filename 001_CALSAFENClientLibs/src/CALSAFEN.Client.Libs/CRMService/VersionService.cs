/*
 * Sends CMD "GET_VERSION" and raises RequestCompleted with the deserialized VersionResponse, whose
 * DATAS holds URL and VERSION. Nothing is returned directly.
 */
using System;

namespace CALSAFEN.Client.Libs.CRMService
{
    public class VersionService : BaseService
    {
        public EventHandler<VersionResponse> RequestCompleted;

        public void Request()
        {
            BaseRequest request = new BaseRequest() { CMD = "GET_VERSION" };

            Action<string> action = (json) =>
            {
                VersionResponse response = DeSerializeObject<VersionResponse>(json);
                if (RequestCompleted != null)
                {
                    RequestCompleted(this, response);
                }
            };

            SendMessage(request, action);
        }
    }
}
