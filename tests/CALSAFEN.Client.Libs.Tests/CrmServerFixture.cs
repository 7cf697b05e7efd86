using CALSAFEN.Client.Libs.CRMService;
using CALSAFEN.Client.Libs.Util;
using System;
using System.Threading.Tasks;
using Xunit;

namespace CALSAFEN.Client.Libs.Tests
{
    /// <summary>
    /// The CRM server stand-in, listening where WS_URL points.
    /// </summary>
    public class CrmServerFixture : IDisposable
    {
        public const string PASSWORD = "1234";

        public readonly CrmServer.CrmServer Server;

        public CrmServerFixture()
        {
            // websocket-sharp dispatches on the thread pool, where closing sockets and LoginService's response watch
            // block threads; Mono's pool grows slowly from one thread a core, adds none while the CPU is busy, and a starved
            // pool stalls every socket until a close times out (5 s), outlasting Wait.
            System.Threading.ThreadPool.SetMinThreads(64, 64);
            // The test's App.config points WS_URL at a loopback port; App.config is read once per process.
            var url = new Uri(ConfigReader.WEB_SOCKET_URL);
            Server = new CrmServer.CrmServer(url.Port, System.IO.File.ReadAllText("seed.json"));
            Server.Start();
        }

        /// <summary>
        /// Logs in again through LoginService, as the login window does, and gives the answer.
        /// </summary>
        public LoginResponse Login(string phone, string password = PASSWORD)
        {
            // Logs out first, so every call makes a fresh login on the shared LoginService.
            LoginService.Instance.LogOut();
            var done = new TaskCompletionSource<LoginResponse>();
            // Success and failure settle the same task, so a refused login returns its SVC_RT
            // instead of timing out.
            LoginService.Instance.CRMServerLoginCompleted = (s, e) => done.TrySetResult(e);
            LoginService.Instance.CRMServerLoginFailed = (s, e) => done.TrySetResult(e);
            LoginService.Instance.Connect(phone, password, "00-11-22-33-44-55", "1001", "칼세이펜", "0");
            return Wait(done);
        }

        /// <summary>
        /// Sets the service's completion handler, makes the request and gives the answer.
        /// </summary>
        public static T Call<T>(Action<EventHandler<T>> setHandler, Action request)
        {
            var done = new TaskCompletionSource<T>();
            // The handler is set before the request, so a quick answer is not lost; TrySetResult
            // lets a second event pass without throwing.
            setHandler((s, e) => done.TrySetResult(e));
            request();
            return Wait(done);
        }

        public static T Wait<T>(TaskCompletionSource<T> done)
        {
            // Five seconds at most; a timeout fails the test with this message rather than
            // hanging.
            Assert.True(done.Task.Wait(5000), "no answer from the CRM server");
            return done.Task.Result;
        }

        public void Dispose()
        {
            LoginService.Instance.LogOut();
            Server.Stop();
        }
    }
}
