// Stand-in for the CALSAFEN CRM server. Keeps its data in memory, seeded from a JSON file, and does the work of every
// command the client sends; pushes a forced logout (LOGOUT) and call pickups (PICKUP) to the connected clients.
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace CrmServer
{
    public class CrmServer
    {
        private readonly object _lock = new object();
        private readonly WebSocketServer _server;
        private readonly JObject _data;
        private readonly Dictionary<string, JObject> _logins = new Dictionary<string, JObject>();
        private readonly List<Tuple<string, JObject, bool>> _pushes = new List<Tuple<string, JObject, bool>>();
        private long _sequence = 1000;

        public CrmServer(int port, string seedJson)
        {
            _data = JObject.Parse(seedJson);
            _data["CALL_HISTORY"] = new JArray();
            _server = new WebSocketServer(System.Net.IPAddress.Loopback, port, false);
            _server.AddWebSocketService<Session>("/crm", session => session.Server = this);
            Url = string.Format("ws://127.0.0.1:{0}/crm", port);
        }

        public string Url { get; private set; }

        public void Start() { _server.Start(); }

        public void Stop() { _server.Stop(); }

        /// <summary>
        /// A stored list of the seed data (USERS, NOTICES, BOARDS, GROUPS, CONTACTS, MEMOS, CALL_HISTORY).
        /// </summary>
        public JArray List(string name)
        {
            return (JArray)_data[name];
        }

        class Session : WebSocketBehavior
        {
            public CrmServer Server;

            protected override void OnMessage(MessageEventArgs e)
            {
                List<Tuple<string, JObject, bool>> pushes;
                var response = Server.Handle(this, JObject.Parse(e.Data), out pushes);
                Send(response.ToString(Newtonsoft.Json.Formatting.None));
                foreach (var push in pushes)
                {
                    Sessions.SendTo(push.Item2.ToString(Newtonsoft.Json.Formatting.None), push.Item1);
                    // closed a moment later: a websocket-sharp client drops a message still queued when its socket closes
                    var id = push.Item1;
                    if (push.Item3) System.Threading.Tasks.Task.Delay(500).ContinueWith(t => Sessions.CloseSession(id));
                }
            }

            protected override void OnClose(CloseEventArgs e)
            {
                lock (Server._lock) Server._logins.Remove(ID);
            }
        }

        /// <summary>
        /// The answer to a request, and the messages to push to other sessions (closing them after, if true).
        /// </summary>
        JObject Handle(Session session, JObject request, out List<Tuple<string, JObject, bool>> pushes)
        {
            var response = new JObject { ["CMD"] = request["CMD"], ["REQ_ID"] = request["REQ_ID"], ["SVC_RT"] = "0000", ["SVC_MSG"] = "" };
            lock (_lock)
            {
                JObject user;
                _logins.TryGetValue(session.ID, out user);
                var cmd = (string)request["CMD"];
                try
                {
                    if (user == null && cmd != "REGISTER" && cmd != "COMPANYINFO")
                        Fail(response, "9999", "NOT REGISTERED");
                    else
                        Execute(session, cmd, request, response, user);
                }
                catch (Exception e)
                {
                    Fail(response, "9999", e.Message);
                }
                pushes = _pushes.ToList();
                _pushes.Clear();
            }
            return response;
        }

        void Execute(Session session, string cmd, JObject request, JObject response, JObject user)
        {
            switch (cmd)
            {
                case "REGISTER":
                    var login = List("USERS").OfType<JObject>().FirstOrDefault(x => (string)x["PHONE"] == (string)request["ID"]);
                    if (login == null) { Fail(response, "1101", "NO SERVICE"); return; }
                    if ((string)login["PASS"] != (string)request["PASS"]) { Fail(response, "1102", "INVALID PASSWORD"); return; }
                    foreach (var other in _logins.Where(x => x.Value == login && x.Key != session.ID).Select(x => x.Key).ToList())
                    {
                        _logins.Remove(other);
                        _pushes.Add(Tuple.Create(other, new JObject { ["CMD"] = "LOGOUT", ["SVC_MSG"] = "LOGGED IN ELSEWHERE" }, true));
                    }
                    _logins[session.ID] = login;
                    response["DATAS"] = new JObject { ["COID"] = _data["COMPANY"]["COID"], ["USER_ID"] = login["ID"], ["NAME"] = login["NAME"], ["LOGO_URL"] = "" };
                    break;
                case "COMPANYINFO":
                    response["DATAS"] = new JArray(_data["COMPANY"]);
                    break;
                case "CHG_PASSWD":
                    if ((string)user["PASS"] != (string)request["PASS"]) { Fail(response, "9999", "INVALID PASSWORD"); return; }
                    user["PASS"] = request["NEWPASS"];
                    break;
                case "GET_NOTICE":
                case "GET_BBS":
                    response["DATAS"] = Page(Search(cmd == "GET_NOTICE" ? "NOTICES" : "BOARDS", (string)request["KEY"]), (int)request["PAGE_SIZE"], (int)request["PAGE"]);
                    break;
                case "GET_NOTICE_BODY":
                case "GET_BBS_BODY":
                    response["DATAS"] = Body(cmd == "GET_NOTICE_BODY" ? "NOTICES" : "BOARDS", (string)request["KEY"], (long)request["ID"]);
                    break;
                case "SET_BBS":
                    Save("BOARDS", (JObject)request["BBS"], user, x => { x["CMT_LIST"] = new JArray(); x["READ_CNT"] = 0; }, "TITLE", "BODY");
                    break;
                case "REM_BBS":
                    Remove(List("BOARDS"), (long)request["ID"], user);
                    break;
                case "SET_CMT":
                    var comment = (JObject)request["COMMENT"];
                    var board = Find(List("BOARDS"), (long)comment["BBS_ID"]);
                    Save(board, "CMT_LIST", comment, user, x => { }, "BODY");
                    break;
                case "REM_CMT":
                    var owner = List("BOARDS").OfType<JObject>().First(b => Find((JArray)b["CMT_LIST"], (long)request["ID"]) != null);
                    Remove((JArray)owner["CMT_LIST"], (long)request["ID"], user);
                    break;
                case "GET_GROUPS":
                    response["DATAS"] = new JArray(Since(List("GROUPS"), (string)request["DATE"]));
                    break;
                case "GET_CONTACTS":
                    var contacts = new JArray(Since(List("CONTACTS"), (string)request["DATE"]));
                    var paged = Page(contacts, (int)request["PAGE_SIZE"], (int)request["PAGE"]);
                    response["TOTAL_PAGE"] = (contacts.Count + (int)request["PAGE_SIZE"] - 1) / (int)request["PAGE_SIZE"];
                    response["DATAS"] = paged["LIST"];
                    break;
                case "GET_MEMO_FULL":
                    response["DATAS"] = new JObject { ["LIST"] = new JArray(Memos().Where(x => string.IsNullOrEmpty((string)request["KEY"]) || Date(x["MDATE"]) >= Date(request["KEY"]))) };
                    break;
                case "GET_MEMO":
                    response["DATAS"] = new JArray(Memos().Where(x => (int)x["IS_DELETED"] == 0 && (string)x["CALLER"] == (string)request["CALLER"]));
                    break;
                case "GET_MEMO_LIST":
                    var key = (string)request["KEY"] ?? "";
                    var memos = Memos().Where(x => (int)x["IS_DELETED"] == 0 && ((string)x["CALLER"] + x["BODY"] + x["NAME"]).Contains(key));
                    response["DATAS"] = Page(new JArray(memos), (int)request["PAGE_SIZE"], (int)request["PAGE"]);
                    break;
                case "SET_MEMO":
                    Save("MEMOS", (JObject)request["MEMO"], user, x => { x["IS_DELETED"] = 0; x["IS_MODIFY"] = 0; x["IS_OPEN"] = 1; }, "BODY", "CALLER");
                    break;
                case "REM_MEMO":
                    foreach (long id in request["LIST"].Values<long>())
                    {
                        var memo = Find(List("MEMOS"), id);
                        memo["IS_DELETED"] = 1;
                        memo["MDATE"] = Now();
                    }
                    break;
                case "SET_CALL_HISTORY":
                    foreach (var row in request["HIST_LIST"]) List("CALL_HISTORY").Add(row);
                    response["SVC_MSG"] = request["HIST_LIST"].Count() + " SAVED";
                    break;
                case "CALL_CONFERNCE":
                    var receivers = request["RECEIVERS"].Values<string>().ToList();
                    foreach (var target in _logins.Where(x => receivers.Contains((string)x.Value["PHONE"])).ToList())
                        _pushes.Add(Tuple.Create(target.Key, new JObject { ["CMD"] = "PICKUP", ["SENDER"] = user["PHONE"], ["PHONENUM"] = target.Value["PHONE"] }, false));
                    break;
                case "GET_VERSION":
                    response["DATAS"] = _data["VERSION"];
                    break;
                case "GET_GROUP_USERS":
                    response["DATAS"] = new JArray(List("USERS").Where(x => x != user).Select(Receiver));
                    break;
                case "GET_RECEIVERS":
                    response["DATAS"] = new JArray(user["RECEIVERS"].Select(id => Receiver(Find(List("USERS"), (long)id))));
                    break;
                case "SET_RECEIVERS":
                    var saved = Find(List("USERS"), (long)request["USER_ID"]);
                    saved["RECEIVERS"] = new JArray(request["RECEIVERS"].Select(x => (long)x["ID"]));
                    break;
                default:
                    Fail(response, "9999", "UNKNOWN CMD " + cmd);
                    break;
            }
        }

        static JObject Fail(JObject response, string code, string message)
        {
            response["SVC_RT"] = code;
            response["SVC_MSG"] = message;
            return response;
        }

        static string Now()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        static DateTime Date(JToken value)
        {
            return value.Type == JTokenType.Date ? (DateTime)value : DateTime.Parse((string)value);
        }

        static JObject Find(JArray list, long id)
        {
            return list.OfType<JObject>().FirstOrDefault(x => (long)x["ID"] == id);
        }

        static JObject Receiver(JToken user)
        {
            return new JObject { ["ID"] = user["ID"], ["PHONE"] = user["PHONE"], ["NAME"] = user["NAME"] };
        }

        IEnumerable<JObject> Memos()
        {
            return List("MEMOS").OfType<JObject>().OrderByDescending(x => Date(x["CDATE"]));
        }

        static IEnumerable<JToken> Since(JArray list, string date)
        {
            return list.Where(x => string.IsNullOrEmpty(date) || Date(x["MDATE"]) >= DateTime.Parse(date));
        }

        /// <summary>
        /// Newest first, numbered from the oldest, filtered by the search text in the title or body.
        /// </summary>
        JArray Search(string name, string key)
        {
            var list = List(name).OfType<JObject>().OrderByDescending(x => (long)x["ID"]).ToList();
            for (int i = 0; i < list.Count; i++) list[i]["NUM"] = list.Count - i;
            key = key ?? "";
            return new JArray(list.Where(x => ((string)x["TITLE"] + x["BODY"]).Contains(key)));
        }

        static JObject Page(JArray list, int pageSize, int page)
        {
            return new JObject
            {
                ["CUR_PAGE"] = page,
                ["TOTAL_PAGE"] = list.Count, // a row count: the notice, board and memo lists put it in the pager's TotalRowCnt
                ["LIST"] = new JArray(list.Skip((page - 1) * pageSize).Take(pageSize))
            };
        }

        /// <summary>
        /// The item with its neighbours in the searched list (PRE is the newer one), counted as read.
        /// </summary>
        JObject Body(string name, string key, long id)
        {
            var items = Search(name, key).OfType<JObject>().ToList();
            int index = items.FindIndex(x => (long)x["ID"] == id);
            var item = Find(List(name), id);
            item["READ_CNT"] = (int)item["READ_CNT"] + 1;
            var body = (JObject)item.DeepClone();
            body["PRE_ID"] = index > 0 ? items[index - 1]["ID"] : 0;
            body["PRE_TITLE"] = index > 0 ? items[index - 1]["TITLE"] : "";
            body["NEXT_ID"] = index < items.Count - 1 ? items[index + 1]["ID"] : 0;
            body["NEXT_TITLE"] = index < items.Count - 1 ? items[index + 1]["TITLE"] : "";
            return body;
        }

        void Save(string name, JObject item, JObject user, Action<JObject> initialize, params string[] fields)
        {
            Save(_data, name, item, user, initialize, fields);
        }

        /// <summary>
        /// A new item (ID 0) is added as the user's; an existing one gets the given fields.
        /// </summary>
        void Save(JObject parent, string name, JObject item, JObject user, Action<JObject> initialize, params string[] fields)
        {
            var list = (JArray)parent[name];
            var stored = (long?)item["ID"] > 0 ? Find(list, (long)item["ID"]) : null;
            if (stored == null)
            {
                stored = new JObject { ["ID"] = ++_sequence, ["WRITER"] = user["ID"], ["NAME"] = user["NAME"], ["CDATE"] = Now() };
                initialize(stored);
                list.Add(stored);
            }
            else
            {
                stored["IS_MODIFY"] = 1;
            }
            foreach (var field in fields) stored[field] = item[field];
            stored["MDATE"] = Now();
        }

        static void Remove(JArray list, long id, JObject user)
        {
            var item = Find(list, id);
            if ((long)item["WRITER"] != (long)user["ID"]) throw new InvalidOperationException("NOT THE WRITER");
            item.Remove();
        }
    }
}
