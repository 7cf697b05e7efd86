/*
 * Tests the client's CRM services against the CRM server that CrmServerFixture starts once and
 * shares across this class. Each test logs in through the fixture. CrmServerFixture.Call then
 * hooks the service's completion event to a TaskCompletionSource, sends the request and waits up
 * to five seconds for the answer. Handlers are assigned with =, so each call sets its own handler
 * before requesting, and the answer's SVC_RT is checked, "0000" for an accepted request. Some
 * tests also check what a manager wrote to the local database. Others speak to the server over a
 * second raw WebSocket to trigger pushes to the logged-in client.
 */
using CALSAFEN.Client.Libs.Common;
using CALSAFEN.Client.Libs.CRMService;
using CALSAFEN.Client.Libs.Manager;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Service;
using CALSAFEN.Client.Libs.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace CALSAFEN.Client.Libs.Tests
{
    /// <summary>
    /// The fixture is shared, so server state such as posts, memos, receivers and passwords carries
    /// from test to test. Unique titles and numbers from TestData keep the tests apart.
    /// </summary>
    public class CrmServiceTests : IClassFixture<CrmServerFixture>
    {
        /// <summary>
        /// LoginIsAcceptedAndAWrongPasswordRefused shows this login gets USER_ID 1 and COID 1001.
        /// </summary>
        const string USER = "07012345678";
        readonly CrmServerFixture _crm;

        public CrmServiceTests(CrmServerFixture crm)
        {
            _crm = crm;
        }

        [Fact]
        public void LoginIsAcceptedAndAWrongPasswordRefused()
        {
            // Login logs out first, so each call is a fresh attempt. The wrong password gets 1102
            // and the other number gets 1101.
            var refused = _crm.Login(USER, "4321");
            Assert.Equal("1102", refused.SVC_RT);
            Assert.Equal("1101", _crm.Login("01000000000").SVC_RT);

            var accepted = _crm.Login(USER);
            Assert.Equal("0000", accepted.SVC_RT);
            Assert.Equal(1, accepted.DATAS.USER_ID);
            Assert.Equal("1001", accepted.DATAS.COID);
            // One hundred successive RequestIDGenerator values are all distinct.
            Assert.Equal(100, Enumerable.Range(0, 100).Select(x => RequestIDGenerator.Get()).Distinct().Count());
        }

        [Fact]
        public void CompanyInfoIsGivenBeforeLogin()
        {
            // Logged out on purpose: the company info must come back without a session.
            LoginService.Instance.LogOut();
            var service = new CompanyService();
            var response = CrmServerFixture.Call<CompanyResponse>(h => service.RequestCompleted = h, service.Request);
            Assert.Equal("칼세이펜", response.DATAS.Single().NAME);
        }

        [Fact]
        public void NoticesAreSearchedPagedAndReadWithTheirNeighbours()
        {
            _crm.Login(USER);
            var service = new NoticeService();
            // Going by the answer, this is page 1 at two to a page with no search text: three
            // pages in all, and the page holds IDs 3 and 2, highest first.
            var list = CrmServerFixture.Call<NoticeListResponse>(h => service.ListRequestCompleted = h, () => service.GetNoticeList("", 2, 1));
            Assert.Equal(3, list.DATAS.TOTAL_PAGE);
            Assert.Equal(new[] { 3, 2 }, list.DATAS.LIST.Select(x => x.ID));

            // The search text matches three notices; the next search matches one, whose title's
            // second word is that text.
            var found = CrmServerFixture.Call<NoticeListResponse>(h => service.ListRequestCompleted = h, () => service.GetNoticeList("안내", 10, 1));
            Assert.Equal(3, found.DATAS.LIST.Count);
            Assert.Equal("휴무", CrmServerFixture.Call<NoticeListResponse>(h => service.ListRequestCompleted = h, () => service.GetNoticeList("휴무", 10, 1)).DATAS.LIST.Single().TITLE.Split(' ')[1]);

            // The body answer also names its neighbours: for ID 2, PRE_ID is 3 and NEXT_ID is 1.
            var body = CrmServerFixture.Call<NoticeBodyResponse>(h => service.RequestBodyCompleted = h, () => service.GetNotice("", 2));
            Assert.Equal("12월 31일은 휴무입니다.", body.DATAS.BODY);
            Assert.Equal(3, body.DATAS.PRE_ID);
            Assert.Equal(1, body.DATAS.NEXT_ID);
            // The server counts reads, so READ_CNT is above zero once the body has been read.
            Assert.True(body.DATAS.READ_CNT > 0);
        }

        [Fact]
        public void BoardPostIsWrittenCommentedChangedAndRemoved()
        {
            _crm.Login(USER);
            var service = new BoardService();
            var title = TestData.Unique("post");
            var post = new Board() { TITLE = title, BODY = "first" };
            // A post with no ID is added.
            Assert.Equal("0000", CrmServerFixture.Call<Response>(h => service.RegistCompleted = h, () => service.Regist(post)).SVC_RT);

            // The new post's ID is found by searching for its unique title.
            var id = CrmServerFixture.Call<BoardListResponse>(h => service.ListCompleted = h, () => service.GetList(title, 10, 1)).DATAS.LIST.Single().ID;
            var comment = new BoardComment() { BBS_ID = id, BODY = "nice" };
            Assert.Equal("0000", CrmServerFixture.Call<Response>(h => service.CommentRegistCompleted = h, () => service.CommentRegist(comment)).SVC_RT);

            // The body comes with its comment list; WRITER 1 is the logged-in user's ID.
            var body = CrmServerFixture.Call<BoardBodyResponse>(h => service.BodyCompleted = h, () => service.GetBody(title, id)).DATAS;
            Assert.Equal(1, body.WRITER);
            Assert.Equal("nice", body.CMT_LIST.Single().BODY);

            body.BODY = "changed";
            // Regist with a post that has an ID changes that post; reading the same ID back shows
            // the new body.
            CrmServerFixture.Call<Response>(h => service.RegistCompleted = h, () => service.Regist(body));
            Assert.Equal("changed", CrmServerFixture.Call<BoardBodyResponse>(h => service.BodyCompleted = h, () => service.GetBody("", id)).DATAS.BODY);

            Assert.Equal("0000", CrmServerFixture.Call<Response>(h => service.CommentRemoveCompleted = h, () => service.CommentRemove(body.CMT_LIST.Single().ID)).SVC_RT);
            Assert.Equal("0000", CrmServerFixture.Call<Response>(h => service.RemoveCompleted = h, () => service.Remove(id)).SVC_RT);
            // After the comment and post are removed, the title search comes back empty.
            Assert.Empty(CrmServerFixture.Call<BoardListResponse>(h => service.ListCompleted = h, () => service.GetList(title, 10, 1)).DATAS.LIST);

            var others = CrmServerFixture.Call<Response>(h => service.RemoveCompleted = h, () => service.Remove(1));
            // Removing post 1 answers 9999, not 0000.
            Assert.Equal("9999", others.SVC_RT);
        }

        [Fact]
        public void PublicContactSyncFillsTheLocalDatabase()
        {
            _crm.Login(USER);
            var done = new TaskCompletionSource<ContactSyncResponse>();
            PublicContactManager.Instance.SyncCompleted = (s, e) => done.TrySetResult(e);
            // SyncCompleted is set before ContactSync, so the answer cannot arrive before anyone
            // is listening.
            PublicContactManager.Instance.ContactSync(null);
            Assert.Equal(EnumVars.CONTACT_SYNC_RESULT.OK, CrmServerFixture.Wait(done).Result);

            // The synced contact is found by name among PUBLIC contacts, with the group and the
            // REL_ID 4 phone the server sent.
            var contact = new ContactService().GetContactList(10, 1, 0, 0, EnumVars.CONTACT_TYPE.PUBLIC, searchText: "박거래").Single();
            Assert.Equal("영업", contact.GROUP_NAME);
            Assert.Contains(contact.PhoneList, x => x.PHONENUM == "01011112222" && x.REL_ID == 4);

            // a later sync merges the server's copy into it; what only this client keeps stays
            TestData.Scalar("UPDATE TB_CONTACTS SET NICK_NAME = 'pk' WHERE _ID = " + contact._ID);
            // The old source has already completed. The handler captured the variable done, so
            // after this assignment it completes the new source.
            done = new TaskCompletionSource<ContactSyncResponse>();
            PublicContactManager.Instance.ContactSync(new DateTime(2026, 11, 1));
            Assert.Equal(EnumVars.CONTACT_SYNC_RESULT.OK, CrmServerFixture.Wait(done).Result);
            var merged = new ContactService().GetContact(contact._ID);
            Assert.Equal("pk", merged.NICK_NAME);
            // The memo changed on the server arrives, while the nickname written straight into the
            // table survives the merge.
            Assert.Equal("annulled order", merged.MEMO);
        }

        /// <summary>
        /// What MemoViewModel.RequestPublicListCompleted does with a GET_MEMO_FULL answer.
        /// </summary>
        static void StorePublicMemos(MemoService memos, GetMemoListResponse download)
        {
            // Each downloaded memo takes the first branch that fits. GetMemoPublicID below 1 means
            // no local copy is held. A live memo with no copy is registered, a deleted one with a
            // copy is removed, and a modified one is updated.
            foreach (var x in download.DATAS.LIST)
            {
                if (x.IS_DELETED == 0 && x.IS_MODIFY == 0 && memos.GetMemoPublicID(x) < 1) memos.PublicRegistMemo(x);
                else if (x.IS_DELETED == 1 && memos.GetMemoPublicID(x) > 0) memos.RemovePublicMemo(x.ID);
                else if (memos.GetMemoPublicID(x) < 1 && x.IS_DELETED == 0) memos.PublicRegistMemo(x);
                else if (x.IS_MODIFY == 1) memos.PublicUpdateMemo(x);
            }
        }

        [Fact]
        public void PublicMemoIsSavedDownloadedChangedAndRemovedLocally()
        {
            _crm.Login(USER);
            var crmMemos = new PublicMemoService();
            var memos = new MemoService();
            var caller = TestData.UniquePhone();
            var memo = new Memo() { CALLER = caller, BODY = "call back", WRITER = 1, CDATE = DateTime.Now, IS_OPEN = 1 };
            // IS_OPEN 1 makes the memo public; Regist with no ID adds it on the server.
            Assert.Equal("0000", CrmServerFixture.Call<Response>(h => crmMemos.RegistCompleted = h, () => crmMemos.Regist(memo)).SVC_RT);
            var stored = CrmServerFixture.Call<MemoGetResponse>(h => crmMemos.RequestCompleted = h, () => crmMemos.GetMemo(caller)).DATAS.Single();
            Assert.Equal("call back", stored.BODY);

            // since is the newest local memo date before the download, and each later download
            // reuses it.
            var since = memos.GetMemoDate();
            StorePublicMemos(memos, CrmServerFixture.Call<GetMemoListResponse>(h => crmMemos.RequestListCompleted = h, () => crmMemos.Get_Memo_FULL(since)));
            var local = memos.GetMemoList(10, 1, caller).Single();
            Assert.Equal("call back", local.BODY);
            Assert.Equal(1, local.IS_OPEN);
            // the next download asks from the newest local date, in whole seconds: a memo of that second still comes
            Assert.Contains(CrmServerFixture.Call<GetMemoListResponse>(h => crmMemos.RequestListCompleted = h, () => crmMemos.Get_Memo_FULL(memos.GetMemoDate())).DATAS.LIST, x => x.ID == stored.ID);

            stored.BODY = "called";
            // The stored memo has its server ID, so Regist changes it there; the next download
            // brings the change into the local copy.
            CrmServerFixture.Call<Response>(h => crmMemos.RegistCompleted = h, () => crmMemos.Regist(stored));
            StorePublicMemos(memos, CrmServerFixture.Call<GetMemoListResponse>(h => crmMemos.RequestListCompleted = h, () => crmMemos.Get_Memo_FULL(since)));
            Assert.Equal("called", memos.GetMemoList(10, 1, caller).Single().BODY);

            // The removal reaches the local store through the same download path, leaving nothing
            // for the caller.
            CrmServerFixture.Call<Response>(h => crmMemos.RemoveCompleted = h, () => crmMemos.Remove(new List<long>() { stored.ID }));
            StorePublicMemos(memos, CrmServerFixture.Call<GetMemoListResponse>(h => crmMemos.RequestListCompleted = h, () => crmMemos.Get_Memo_FULL(since)));
            Assert.Empty(memos.GetMemoList(10, 1, caller));
        }

        [Fact]
        public void CallHistoryIsUploadedThenMarkedSaved()
        {
            _crm.Login(USER);
            var logs = new CallLogService();
            var now = DateTime.Now;
            logs.RegistCallLog(new CallLog() { PEER_ID = TestData.UniquePhone(), CALL_TYPE = 1, CALL_DIR = 1, CALL_STATUS = 1, START_DATE = now, END_DATE = now, CDATE = now });
            // The new log shows up among the logs still to upload for this user and company.
            var unsaved = logs.GetCallLogForUploadToServer(USER, "1001");
            Assert.NotEmpty(unsaved);

            var service = new CallLogRegService();
            var response = CrmServerFixture.Call<Response>(h => service.RegistCompleted = h, () => service.Regist(unsaved));
            Assert.Equal("0000", response.SVC_RT);
            // The server's CALL_HISTORY list ends with the upload, whose CALLEE is the logged-in
            // user.
            Assert.Equal(USER, (string)_crm.Server.List("CALL_HISTORY").Last()["CALLEE"]);

            // Marking the logs saved is a separate step after the answer; once it is done they are
            // no longer listed for upload.
            logs.UpdateSavedForUploadedLog();
            Assert.Empty(logs.GetCallLogForUploadToServer(USER, "1001"));
        }

        [Fact]
        public void ChangedPasswordIsTheOneTheNextLoginChecks()
        {
            // A user of its own, so the new password leaves USER's logins in the other tests
            // alone.
            const string user = "07033333333";
            _crm.Login(user);
            var service = new PasswordChangeService();
            // Both the old and new passwords are sent as SHA1Encryptor hashes.
            var changed = CrmServerFixture.Call<Response>(h => service.ChangeCompleted = h, () => service.Change(SHA1Encryptor.Encrypt("1234"), SHA1Encryptor.Encrypt("5678")));
            Assert.Equal("0000", changed.SVC_RT);

            // The old password is now refused with 1102 and the new one accepted.
            Assert.Equal("1102", _crm.Login(user).SVC_RT);
            Assert.Equal("0000", _crm.Login(user, "5678").SVC_RT);
            var settings = TestData.EnsureSettings();
            // The new password goes into both the settings and LoginService.Password before
            // Connect() is called without arguments, which is then accepted.
            settings.ModifyPassword("5678");
            Assert.Equal("5678", settings.GetSetting().USER_PW);
            LoginService.Instance.Password = "5678";
            LoginService.Instance.LogOut();
            var again = new TaskCompletionSource<LoginResponse>();
            LoginService.Instance.CRMServerLoginCompleted = (s, e) => again.TrySetResult(e);
            LoginService.Instance.CRMServerLoginFailed = (s, e) => again.TrySetResult(e);
            LoginService.Instance.Connect();
            Assert.Equal("0000", CrmServerFixture.Wait(again).SVC_RT);
        }

        [Fact]
        public void ReceiversAreSavedAndReadBack()
        {
            _crm.Login(USER);
            var service = new ReceiverService();
            // The group's other users are IDs 2 and 3.
            var users = CrmServerFixture.Call<GetUserResponse>(h => service.GroupRequestCompleted = h, service.GetGroupUserList).DATAS;
            Assert.Equal(new long[] { 2, 3 }, users.Select(x => x.ID));

            // User 3 is saved as the receiver for 1, and reading the receivers back gives only
            // that user's phone.
            var saved = CrmServerFixture.Call<Response>(h => service.RegistCompleted = h, () => service.RegistReceivers(1, users.Where(x => x.ID == 3).ToList()));
            Assert.Equal("0000", saved.SVC_RT);
            var receivers = CrmServerFixture.Call<GetUserResponse>(h => service.GetReceiverListCompleted = h, service.GetReceiverList).DATAS;
            Assert.Equal("07033333333", receivers.Single().PHONE);
        }

        [Fact]
        public void VersionIsGiven()
        {
            _crm.Login(USER);
            var service = new VersionService();
            var version = CrmServerFixture.Call<VersionResponse>(h => service.RequestCompleted = h, service.Request);
            Assert.Equal("1.0.0.0", version.DATAS.VERSION);
        }

        [Fact]
        public void SecondLoginOfTheSameUserForcesTheFirstOut()
        {
            _crm.Login(USER);
            var loggedOut = new TaskCompletionSource<LogOutPushParameter>();
            // Cleared first, so a true afterwards can only come from this push.
            PushObserver.Instance.IsByCompulsionLogOut = false;
            PushObserver.Instance.LogOutPushReceived = (s, e) => loggedOut.TrySetResult(e);

            using (var second = new WebSocketSharp.WebSocket(_crm.Server.Url))
            {
                second.Connect();
                // A second socket registers as USER with the hashed default password, and the
                // server pushes a log-out to the first session.
                second.Send(new JObject { ["CMD"] = "REGISTER", ["REQ_ID"] = "1", ["ID"] = USER, ["PASS"] = SHA1Encryptor.Encrypt("1234") }.ToString());
                Assert.NotNull(CrmServerFixture.Wait(loggedOut));
            }
            Assert.True(PushObserver.Instance.IsByCompulsionLogOut);
            // Reset so later tests do not start with a forced log-out recorded.
            PushObserver.Instance.IsByCompulsionLogOut = false;
        }

        [Fact]
        public void ConferenceRequestOfAnotherUserReachesPushObserverAsAPickup()
        {
            _crm.Login(USER);
            var pickup = new TaskCompletionSource<PushParameter>();
            PushObserver.Instance.PushReceived = (s, e) => pickup.TrySetResult(e);

            using (var other = new WebSocketSharp.WebSocket(_crm.Server.Url))
            {
                var answered = new TaskCompletionSource<string>();
                other.OnMessage += (s, e) => answered.TrySetResult(e.Data);
                other.Connect();
                other.Send(new JObject { ["CMD"] = "REGISTER", ["REQ_ID"] = "1", ["ID"] = "07022222222", ["PASS"] = SHA1Encryptor.Encrypt("1234") }.ToString());
                // The REGISTER answer is awaited so the other user is registered before it asks
                // for the conference.
                CrmServerFixture.Wait(answered);
                other.Send(new JObject { ["CMD"] = "CALL_CONFERNCE", ["REQ_ID"] = "2", ["RECEIVERS"] = new JArray(USER) }.ToString());

                // The conference request reaches PushObserver as a push with the other user as
                // SENDER and USER as PHONENUM.
                var push = CrmServerFixture.Wait(pickup);
                Assert.Equal("07022222222", push.SENDER);
                Assert.Equal(USER, push.PHONENUM);
            }
        }
    }
}
