/*
 * Logs a user in to the server over the shared WebSocketClient and reports the outcome through
 * events. Connect stores the credentials and opens the socket, and the socket's Opened event then
 * calls Login, which sends a REGISTER request with a reply callback. While the reply is awaited, a
 * background watcher raises ServerTimeOut if about five seconds pass. Socket exceptions and a
 * server that has not started go through Fail, which raises CRMServerLoginFailed. LoginReTry
 * reopens the socket with the stored credentials and marks the next response as a retry.
 */
using System;
using System.Threading.Tasks;

using CALSAFEN.Client.Libs.Helper.CRMServer;
using CALSAFEN.Client.Libs.Util;

using WebSocketSharp;

namespace CALSAFEN.Client.Libs.CRMService
{
    public class LoginService : BaseService
    {
        /// <summary>
        /// Internal Class for Request
        /// </summary>
        private class LoginRequest : BaseRequest
        {
            public string ID { get; set; }

            public string MAC { get; set; }

            public string PASS { get; set; }

            public string COID { get; set; }
            public string CONAME { get; set; }

            public string NST { get; set; }
        }

        private string _requestID;       

        private string _userID;

        private string _password;

        private string _mac;

        private string _companyID;

        private string _companyName;

        private string _NST;

        private bool _isRetryLogin;

        /// <summary>
        /// Created on first read of Instance, so the constructor, and its event subscriptions, run
        /// once per process.
        /// </summary>
        private static Lazy<LoginService> _lazyInstance = new Lazy<LoginService>(() => { return new LoginService(); });

        public EventHandler<LoginResponse> CRMServerLoginCompleted;

        public EventHandler<LoginResponse> CRMServerLoginFailed;

        public EventHandler CRMServerClosed;

        public EventHandler ServerTimeOut;

        /// <summary>
        /// Non-null only while a login reply is awaited; the reply callback and the timeout watcher
        /// each clear it, and the watcher stops once it sees null.
        /// </summary>
        private DateTime? _requestTime = null;

        public string Password
        {
            get { return _password; }
            // Stores the value after Util.SHA1Encryptor.Encrypt, the same form Connect stores, so
            // Login sends it in one form whichever path set it.
            set { _password = Util.SHA1Encryptor.Encrypt(value); }
        }

        public bool IsRetryLogin
        {
            get { return _isRetryLogin; }
            set { _isRetryLogin = value; }
        }

        private LoginService()
        {
            // Every time the socket opens, Login runs, so reconnecting on its own also sends a new
            // login request.
            WebSocketClient.Instance.Opened += new EventHandler(Instance_Opened);
            WebSocketClient.Instance.RaiseException +=new EventHandler(Instance_Failed);
            WebSocketClient.Instance.ServerNotStarted += new EventHandler(Instance_Failed);
        }

        public static LoginService Instance
        {
            get { return _lazyInstance.Value; }
        }

        public void Connect(string userID = "", string  password = "", string mac = "", string companyID = "", string companyName = "", string NST = "")
        {
            // Empty userID, password, mac or NST keep the earlier values, so a call with no
            // arguments reuses them; companyID and companyName are always overwritten, even with
            // "".
            if (!string.IsNullOrEmpty(userID)) _userID = userID;
            if (!string.IsNullOrEmpty(password)) _password = Util.SHA1Encryptor.Encrypt(password);
            if (!string.IsNullOrEmpty(mac)) _mac = Util.SHA1Encryptor.Encrypt(mac);
            _companyID = companyID;
            _companyName = companyName;
            if (!string.IsNullOrEmpty(NST))
            {
                _NST = NST;
            }
            try
            {
                WebSocketClient.Instance.Connect();
            }
            catch(Exception e)
            {
                Util.Logger.WriteErrorLog(this.GetType(), e.Message, e);
                // A connect error is reported as a failed login with SVC_RT "-1" instead of being
                // thrown to the caller.
                if (CRMServerLoginFailed != null) CRMServerLoginFailed(this, new LoginResponse { SVC_RT = "-1", SVC_MSG = "CAN NOT CONNECTED SERVER" });
            }
        }

        private void CheckServerResponse()
        {
            // Polls every 500 ms; a request sent at 0 s is seen as timed out on the first check at
            // or past 5 s. If ServerTimeOut has no handler, the loop keeps polling until the reply
            // clears _requestTime.
            Task.Factory.StartNew(() =>
            {
                while(true)
                {
                    System.Threading.Thread.Sleep(500);
                    // Reads the shared field once, so a clear by the reply callback between the
                    // null check and the subtraction cannot break it.
                    DateTime? requestTime = _requestTime;
                    if (requestTime == null) break;
                    TimeSpan diff = DateTime.Now - requestTime.Value;
                    if (diff.TotalSeconds >= 5 && ServerTimeOut != null)
                    {
                        _requestTime = null;
                        ServerTimeOut(this, null);
                        break;
                    }
                }

                Util.Logger.WriteDebugLog(this.GetType(), "Thread completed");
            });
        }

        public void LoginReTry()
        {
            // Closes any socket that is not already Closed so that Connect opens a fresh one whose
            // Opened event triggers Login.
            if (WebSocketClient.Instance.Status != WebSocketState.Closed)
            {
                WebSocketClient.Instance.Close();
            }
            // Set before Connect so the response to this retry carries RETRY_LOGIN true; the reply
            // callback resets it afterwards.
            _isRetryLogin = true;
            Connect(companyID: _companyID, companyName: _companyName);
        }

        public void LogOut()
        {
            if (WebSocketClient.Instance.Status == WebSocketState.Open)
            {
                WebSocketClient.Instance.Close();
            }
        }

        public void Login()
        {
            // Without a user ID nothing is sent and no event is raised.
            if (string.IsNullOrEmpty(_userID)) return;
            _requestID = Util.RequestIDGenerator.Get();

            var request = new LoginRequest();
            request.CMD = "REGISTER";
            request.REQ_ID = _requestID;
            request.ID = _userID;
            request.MAC = _mac;
            request.PASS = _password;
            request.COID = _companyID;
            request.CONAME = _companyName;
            request.NST = _NST;

            var requestJson = "";
            Action<string> callback;

            try
            {
                callback = (responseJson) =>
                {
                    LoginResponse response = this.DeSerializeObject<LoginResponse>(responseJson);
                    // The retry flag is copied into the response and then cleared at the end, so
                    // only the first reply after LoginReTry is marked.
                    response.RETRY_LOGIN = _isRetryLogin;
                    _requestTime = null;
                    // "0000" is the only code treated as success; any other value goes to
                    // CRMServerLoginFailed.
                    if (response.SVC_RT == "0000")
                    {
                        if (CRMServerLoginCompleted != null) CRMServerLoginCompleted(this, response);
                    }
                    else
                    {
                        if (CRMServerLoginFailed != null) CRMServerLoginFailed(this, response);
                    }
                    _isRetryLogin = false;
                };

                // Set before sending so the watcher started below already sees a pending request.
                _requestTime = DateTime.Now;

                WebSocketClient.Instance.Request<LoginRequest>(request, callback);
                CheckServerResponse();
            }
            catch (Exception e)
            {
                this.Fail();
                Util.Logger.WriteErrorLog(this.GetType(), requestJson, e);
            }
        }

        public void Fail(LoginResponse result = null)
        {
            // With no result given, handlers receive a default response with SVC_RT "-1".
            var responseData = result == null ? new LoginResponse { SVC_RT = "-1", SVC_MSG = "Server socket not opened", DATAS = null } : result;
            var responseJson = "";

            try
            {
                if (CRMServerLoginFailed != null)
                    CRMServerLoginFailed(this, responseData);
            }
            catch (Exception e)
            {
                Util.Logger.WriteErrorLog(this.GetType(), responseJson, e);
            }
        }



        private void Instance_Opened(object sender, EventArgs e)
        {
            this.Login();
        }
        
        private void Instance_Failed(object sender, EventArgs e)
        {
            // login failed
            this.Fail();
        }

        private void Instance_Closed(object sender, EventArgs e)
        {
            // login failed
            this.Fail();
        }

    }
}
