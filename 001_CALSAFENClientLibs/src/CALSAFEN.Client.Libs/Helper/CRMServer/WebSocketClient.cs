/*
 * Keeps one WebSocket connection to the CRM server for the whole process and matches replies to
 * requests. Request stamps a REQ_ID, stores the callback under it in _callbacks, and sends the
 * JSON. Receive takes the callback back out by the reply's REQ_ID and sends messages that have no
 * waiting callback to PushObserver.Dispatch. Connect replaces the socket and attaches handlers
 * that ignore any socket that is no longer current. When a socket closes, _opened and _closing
 * decide whether to raise ServerNotStarted, call ConnectionClosed, or stay silent.
 */
using CALSAFEN.Client.Libs.CRMService;
using CALSAFEN.Client.Libs.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Threading;
using WebSocketSharp;
using Logger = CALSAFEN.Client.Libs.Util.Logger;

namespace CALSAFEN.Client.Libs.Helper.CRMServer
{
    /// <summary>
    /// CRM 서버 웹소켓 클라이언트 (App.config WS_URL).
    /// 응답은 REQ_ID 로 요청의 콜백에 전달하고, 요청하지 않은 메시지는 PushObserver 로 넘긴다.
    /// </summary>
    public class WebSocketClient
    {
        private static Lazy<WebSocketClient> _lazyInstance = new Lazy<WebSocketClient>(() => new WebSocketClient());

        /// <summary>
        /// Entries leave when their reply arrives, or all together when the current socket closes.
        /// A request whose reply never comes keeps its entry until then.
        /// </summary>
        private readonly ConcurrentDictionary<string, Action<string>> _callbacks = new ConcurrentDictionary<string, Action<string>>();

        /// <summary>
        /// Makes Connect's socket swap and flag reset one step, as seen from OnClose's read of the
        /// same fields.
        /// </summary>
        private readonly object _lock = new object();

        private WebSocket _socket;

        private bool _opened;

        /// <summary>
        /// Set by Close before the socket shuts, so the OnClose that follows knows the close was
        /// asked for.
        /// </summary>
        private bool _closing;

        public event EventHandler Opened;

        public event EventHandler RaiseException;

        public event EventHandler ServerNotStarted;

        public static WebSocketClient Instance
        {
            get { return _lazyInstance.Value; }
        }

        public WebSocketState Status
        {
            get
            {
                var socket = _socket;
                return socket == null ? WebSocketState.Closed : socket.ReadyState;
            }
        }

        public void Connect()
        {
            WebSocket socket;
            lock (_lock)
            {
                // A live socket that is not closing is reused and Opened is raised at once, so
                // callers get Opened whether or not a new connection is made.
                if (Status == WebSocketState.Open && !_closing)
                {
                    Opened?.Invoke(this, EventArgs.Empty);
                    return;
                }
                socket = new WebSocket(ConfigReader.WEB_SOCKET_URL);
                _socket = socket;
                _opened = false;
                _closing = false;
            }

            socket.OnOpen += (s, e) =>
            {
                _opened = true;
                Opened?.Invoke(this, EventArgs.Empty);
            };
            socket.OnMessage += (s, e) =>
            {
                if (socket == _socket) Receive(e.Data);
            };
            socket.OnError += (s, e) =>
            {
                Logger.WriteErrorLog(GetType(), e.Message, e.Exception);
                // Errors before the open are only logged. If the socket then closes, OnClose
                // reports ServerNotStarted instead.
                if (_opened && socket == _socket) RaiseException?.Invoke(this, EventArgs.Empty);
            };
            socket.OnClose += (s, e) =>
            {
                bool opened, closing;
                lock (_lock)
                {
                    // with the socket check: a Connect under way swaps the socket and resets the flags together,
                    // and the new socket's requests are waiting only after the swap
                    if (socket != _socket) return;
                    opened = _opened;
                    closing = _closing;
                    // Every waiting callback is dropped, so those requests never get an answer,
                    // not even from a later socket.
                    _callbacks.Clear();
                }
                // For example, if the server refuses the connection, OnOpen never ran and _opened
                // is false, so ServerNotStarted fires. If the socket opened and then dropped,
                // ConnectionClosed is called. After Close, nothing is raised.
                if (!opened)
                    ServerNotStarted?.Invoke(this, EventArgs.Empty);
                else if (!closing)
                    PushObserver.Instance.ConnectionClosed();
            };
            // All handlers are attached before this call, so an open or a failure during the
            // connect is not missed.
            socket.Connect();
        }

        public void Close()
        {
            var socket = _socket;
            if (socket == null) return;
            // The flag is set before CloseAsync, so OnClose already sees it as true.
            _closing = true;
            socket.CloseAsync();
        }

        public void Request<T>(T request, Action<string> callback) where T : BaseRequest
        {
            if (string.IsNullOrEmpty(request.REQ_ID))
                request.REQ_ID = RequestIDGenerator.Get();

            var json = JsonConvert.SerializeObject(request);
            var socket = _socket;
            // When the socket is not open, the request is only logged. Its callback is never
            // stored, so it never runs.
            if (socket == null || socket.ReadyState != WebSocketState.Open)
            {
                Logger.WriteErrorLog(GetType(), "CRM server socket not opened : " + json);
                return;
            }
            // The callback is stored before Send, so even a very fast reply finds it. A REQ_ID
            // that is reused overwrites the earlier callback.
            _callbacks[request.REQ_ID] = callback;
            socket.Send(json);
        }

        private void Receive(string json)
        {
            Action<string> callback = null;
            try
            {
                var reqID = (string)JObject.Parse(json)["REQ_ID"];
                // A reply with no REQ_ID, or with an id that is no longer waiting, leaves callback
                // null and is handled as a push.
                if (reqID != null) _callbacks.TryRemove(reqID, out callback);
            }
            catch (Exception e)
            {
                Logger.WriteErrorLog(GetType(), json, e);
                // JSON that cannot be parsed is logged and dropped. It is not passed to
                // PushObserver either.
                return;
            }

            if (callback == null)
            {
                PushObserver.Instance.Dispatch(json);
                return;
            }

            try
            {
                // Exceptions from the callback are caught and logged, so they do not escape the
                // socket's message handler.
                callback(json);
            }
            catch (Exception e)
            {
                Logger.WriteErrorLog(GetType(), json, e);
            }
        }
    }
}
