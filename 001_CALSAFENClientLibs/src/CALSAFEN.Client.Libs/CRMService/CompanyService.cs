/*
 * Opens the shared WebSocket connection only long enough to fetch company information. Request
 * subscribes OnOpened and connects, and OnOpened sends COMPANYINFO once the socket is open. The
 * reply callback closes the connection before raising RequestCompleted. A failed connect is logged
 * and reported as a CompanyResponse with SVC_RT "-1".
 */
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Util;
using System;
using CALSAFEN.Client.Libs.Helper.CRMServer;

namespace CALSAFEN.Client.Libs.CRMService
{
    public class CompanyService : BaseService
    {
        public EventHandler<CompanyResponse> RequestCompleted;

        public void Request()
        {
            // The handler is attached before Connect so it is already in place when the open event
            // fires.
            WebSocketClient.Instance.Opened += OnOpened;
            try
            {
                WebSocketClient.Instance.Connect();
            }
            catch (Exception ex)
            {
                WebSocketClient.Instance.Opened -= OnOpened;
                Logger.WriteErrorLog(GetType(), ex.Message, ex);
                if (RequestCompleted != null) RequestCompleted(this, new CompanyResponse { SVC_RT = "-1", SVC_MSG = "CAN NOT CONNECTED SERVER" });
            }
        }

        private void OnOpened(object sender, EventArgs e)
        {
            // Detached first so this one-shot handler does not run again on a later open.
            WebSocketClient.Instance.Opened -= OnOpened;

            BaseRequest request = new BaseRequest() { CMD = "COMPANYINFO" };

            Action<string> action = (json) =>
            {
                CompanyResponse response = DeSerializeObject<CompanyResponse>(json);
                WebSocketClient.Instance.Close();
                if (RequestCompleted != null)
                {
                    RequestCompleted(this, response);
                }
            };

            SendMessage(request, action);
        }

    }
}
