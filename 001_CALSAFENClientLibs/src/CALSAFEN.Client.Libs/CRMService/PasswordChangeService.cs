/*
 * Sends the current and the new password in one CHG_PASSWD request and reports the server's
 * Response through ChangeCompleted.
 */
using System;

namespace CALSAFEN.Client.Libs.CRMService
{
    public class PasswordChangeService : BaseService
    {
        public EventHandler<Response> ChangeCompleted;

        public void Change(string oldPassword, string newPassword)
        {
            PassChangeRequest request = new PassChangeRequest();
            request.CMD = "CHG_PASSWD";
            // Neither value is checked here, so empty or identical passwords are sent as given.
            request.PASS = oldPassword;
            request.NEWPASS = newPassword;

            // Subscribers learn success or failure only from the fields of that Response; this
            // method reports nothing itself.
            Action<string> action = (jsonData) =>
            {
                Response response = DeSerializeObject<Response>(jsonData);

                if (ChangeCompleted != null)
                {
                    ChangeCompleted(this, response);
                }
            };
            
            SendMessage(request, action);
        }

        class PassChangeRequest : BaseRequest
        {
            public string PASS { get; set; }         // 기존 암호
            public string NEWPASS { get; set; }         // 변경 암호
        }

    }
}
