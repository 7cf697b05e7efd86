/*
 * Tests the services over the client's local database, with no server: settings, contacts and
 * groups, favorites and blacklist, short numbers, call and SMS logs, memos, reservations, emoticon
 * history and the event log. Each test writes rows under TestData's unique names and numbers and
 * reads them back through the same service's list, count and search methods. That keeps Single and
 * exact counts valid despite rows left by other tests. Where the app builds a record in steps, as
 * with a call's log entry, the test repeats those steps in the same order. TestData.Scalar runs
 * raw SQL to age or count rows that no service method reaches.
 */
using CALSAFEN.Client.Libs.Common;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Service;
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace CALSAFEN.Client.Libs.Tests
{
    public class DatabaseTests
    {
        [Fact]
        public void SettingsAreSavedAndReadBack()
        {
            var service = TestData.EnsureSettings();
            var settings = service.GetSetting();
            settings.HOME_MENU = (int)EnumVars.PANEL_TYPE.MEMO;
            settings.SHOW_MSG = true;
            settings.TRANS_PHONE = "01099998888";
            settings.LANG_SETTING = "EN";
            // ModifyConfig answers true when the settings are saved.
            Assert.True(service.ModifyConfig(settings));

            var read = service.GetSetting();
            Assert.Equal((int)EnumVars.PANEL_TYPE.MEMO, read.HOME_MENU);
            Assert.True(read.SHOW_MSG);
            Assert.Equal("01099998888", read.TRANS_PHONE);
            // The language is read back through GetSettingLanguage rather than from the settings
            // object.
            Assert.Equal("EN", service.GetSettingLanguage());

            settings.LANG_SETTING = "KO";
            // Leaves the shared settings with the language KO for tests that run afterwards.
            service.ModifyConfig(settings);
        }

        [Fact]
        public void ContactIsAddedFoundChangedAndRemovedWithItsGroup()
        {
            var groups = new ContactGroupService();
            // GUBUN 3 is what puts a group in GetPrivateGroupList, as the next test relies on.
            var group = new ContactGroup() { GUBUN = 3, GROUP_NAME = TestData.Unique("group") };
            // The name counts as unique only until the group is registered.
            Assert.True(groups.CheckUniqueGroupName(group));
            groups.RegistGroup(group);
            Assert.False(groups.CheckUniqueGroupName(group));
            // The group is read back by its unique name to get the _ID the database gave it.
            group = groups.GetGroupList().Single(x => x.GROUP_NAME == group.GROUP_NAME);

            var service = new ContactService();
            var name = TestData.Unique("kim");
            // Keeps the unique number's digits after the first three and puts 070 in front of
            // them.
            var phone = "070" + TestData.UniquePhone().Substring(3);
            var contact = TestData.NewContact(name, phone);
            contact.GROUP_ID = group._ID;
            Assert.True(contact.IsValid(null));
            // A phone holding letters makes the contact invalid.
            Assert.False(TestData.NewContact(name, "010-12ab").IsValid(null));
            contact._ID = service.Regist(contact);
            Assert.True(contact._ID > 0);

            var found = service.GetContactList(10, 1, group._ID, 0, EnumVars.CONTACT_TYPE.PRIVATE).Single();
            Assert.Equal(name, found.FULL_NAME);
            Assert.Equal(group.GROUP_NAME, found.GROUP_NAME);
            Assert.Equal(phone, found.PhoneList.Single().PHONENUM);
            // Name search returns the contact as a one-item list with a Name field.
            Assert.Equal(name, service.GetContactListByName(3, name, false).Single().Name);
            // Searching by phone counts the contact once.
            Assert.Equal(1, service.GetContactCount(0, 0, EnumVars.CONTACT_TYPE.PRIVATE, searchText: phone));

            // The apostrophe in the company has to survive the save and read.
            found.COMPANY = "CAL'SAFEN";
            found.PhoneList.Add(new ContactPhoneNum() { PHONENUM = TestData.UniquePhone() + "9", REL_ID = 2 });
            service.ModifyContact(found);
            // Saved twice: the count of 2 afterwards shows the second save did not add the new
            // phone again.
            service.ModifyContact(found);
            var changed = service.GetContact(contact._ID);
            Assert.Equal("CAL'SAFEN", changed.COMPANY);
            Assert.Equal(2, changed.PhoneList.Count);

            // a contact without a phone is still found by its name
            var phoneless = TestData.NewContact(TestData.Unique("nophone"));
            phoneless._ID = service.Regist(phoneless);
            // A contact with no phone is still found by a NAME lookup, which gives its ID.
            Assert.Equal(phoneless._ID, service.GetContactInfo(phoneless.FULL_NAME, EnumVars.PARAM_TYPE.NAME).Single().CONTACT_ID);

            service.RemoveContact(contact._ID);
            // Removing the contact empties its group's list before the group itself is removed.
            Assert.Empty(service.GetContactList(10, 1, group._ID, 0, EnumVars.CONTACT_TYPE.PRIVATE));
            groups.RemoveGroup(group._ID);
            Assert.DoesNotContain(groups.GetGroupList(), x => x._ID == group._ID);
        }

        [Fact]
        public void FavoritesBlackListAndRenamedGroupAreListed()
        {
            var groups = new ContactGroupService();
            var group = new ContactGroup() { GUBUN = 3, GROUP_NAME = TestData.Unique("team") };
            groups.RegistGroup(group);
            group = groups.GetPrivateGroupList().Single(x => x.GROUP_NAME == group.GROUP_NAME);
            group.GROUP_NAME = TestData.Unique("renamed");
            groups.ModifyGroup(group);
            // ModifyGroup renames the group under the same _ID.
            Assert.Equal(group.GROUP_NAME, groups.GetGroupList().Single(x => x._ID == group._ID).GROUP_NAME);

            // Google sync renames and adds groups; a name with an apostrophe stays as it is when saved again
            var synced = TestData.Unique("it's");
            var added = new List<ContactGroup>() { new ContactGroup() { GUBUN = 3, GROUP_NAME = TestData.Unique("o'") } };
            var addedName = added[0].GROUP_NAME;
            var renamed = groups.GetGroupList().Single(x => x._ID == group._ID);
            renamed.GROUP_NAME = synced;
            // Saved twice under an apostrophe name; the stored name matches exactly after both
            // saves.
            groups.ModifyGroupSync(renamed);
            groups.ModifyGroupSync(renamed);
            // Adds the listed groups that do not exist yet.
            groups.RegistGroupsWithNotExists(added);
            Assert.Equal(synced, groups.GetGroupList().Single(x => x._ID == group._ID).GROUP_NAME);
            // The caller's list keeps the name as given, apostrophe included, and exactly one
            // group has it in the database.
            Assert.Equal(addedName, added[0].GROUP_NAME);
            Assert.Single(groups.GetGroupList(), x => x.GROUP_NAME == addedName);

            var service = new ContactService();
            var phone = TestData.UniquePhone();
            var contact = TestData.NewContact(TestData.Unique("jung"), phone);
            contact._ID = service.Regist(contact);
            // AddGroup puts the contact in the group, and the ALL list for that group holds just
            // this contact.
            service.AddGroup(contact._ID, group._ID);
            Assert.Equal(contact._ID, service.GetContactList(10, 1, group._ID, 0, EnumVars.CONTACT_TYPE.ALL).Single()._ID);
            // Searching by the number from its sixth character on still finds the contact.
            Assert.Equal(contact.FULL_NAME, service.GetContactListByName(0, phone.Substring(5), false).Single().Name);

            // SetFavorite makes the contact appear in the favorites list and in a favorites-only
            // name search.
            service.SetFavorite(contact._ID, true);
            Assert.Contains(service.GetContactList(100, 1, 0, 0, EnumVars.CONTACT_TYPE.ALL, true), x => x._ID == contact._ID);
            Assert.Equal(contact.FULL_NAME, service.GetContactListByName(3, contact.FULL_NAME, true).Single().Name);

            contact.SPAM = true;
            contact.FAVORITE = true;
            // ModifyContactHeader writes the SPAM and FAVORITE flags, so the contact then shows in
            // the blacklist.
            service.ModifyContactHeader(contact);
            Assert.Contains(service.GetContactList(100, 1, 0, 0, EnumVars.CONTACT_TYPE.ALL, isBlackList: true), x => x._ID == contact._ID);
            Assert.True(service.GetContactListByName(3, contact.FULL_NAME, false).Single().SPAM);
            // The blacklist count within the group is 1.
            Assert.Equal(1, service.GetContactCount(group._ID, 0, EnumVars.CONTACT_TYPE.ALL, isBlackList: true));
        }

        [Fact]
        public void ShortNumberIsAssignedListedAndResolved()
        {
            var service = new ContactService();
            var phone = TestData.UniquePhone();
            var contact = TestData.NewContact(TestData.Unique("speed"), phone);
            // Short number 42 is set on the contact's only phone.
            contact.PhoneList[0].SHORTNUM = 42;
            contact._ID = service.Regist(contact);

            // GetShortNumberList gives a slot for each number; 42 is selected with this phone and
            // 43 is not.
            var listed = service.GetShortNumberList().Single(x => x.ShortNumber == 42);
            Assert.True(listed.IsSelected);
            Assert.Equal(phone, listed.PhoneNumber);
            Assert.False(service.GetShortNumberList().Single(x => x.ShortNumber == 43).IsSelected);

            // GetContactInfoByFavorite turns short number 42 into the phone and name, and gives
            // null for the unused 43.
            var resolved = service.GetContactInfoByFavorite(42);
            Assert.Equal(phone, resolved.PEER_ID);
            Assert.Equal(contact.FULL_NAME, resolved.NAME);
            Assert.Null(service.GetContactInfoByFavorite(43));
        }

        [Fact]
        public void CallLogIsWrittenAsACallGoesListedSearchedAndDeleted()
        {
            var service = new CallLogService();
            var phone = TestData.UniquePhone();
            var now = DateTime.Now;

            // MainWindow.OnNotifyDialing, then OnNotifyTalk and OnNotifyDisconnect
            var call = new CallLog() { CALL_DIAL = 2, CALL_DIR = 1, CALL_STATUS = 2, CALL_TYPE = 1, CDATE = now, START_DATE = now, PEER_ID = phone, SESSION_ID = 0, COMPANY_ID = "1001", CALLEE = "07012345678" };
            // GUBUN is derived by MAKE_GUBUN from the other fields, so it is set again each time
            // CALL_STATUS changes.
            call.GUBUN = call.MAKE_GUBUN;
            Assert.True(service.RegistCallLog(call));
            // The call connects: its status becomes 1, then it ends with an end time and a
            // 42-second duration.
            call.CALL_STATUS = 1;
            call.GUBUN = call.MAKE_GUBUN;
            service.UpdateCallLog(call);
            call.END_DATE = now.AddSeconds(42);
            call.DURATION = 42;
            service.UpdateCallLog(call);

            // a missed call from the same number
            var missed = new CallLog() { CALL_DIAL = 2, CALL_DIR = 2, CALL_STATUS = 2, CALL_TYPE = 1, CDATE = now.AddSeconds(1), START_DATE = now, END_DATE = now, PEER_ID = phone };
            // CALL_DIR 2 marks an incoming call, and CALL_STATUS 2 leaves it missed.
            service.RegistCallLog(missed);

            // Searching by the number minus its first three characters matches both logs.
            var search = phone.Substring(3);
            Assert.Equal(2, service.GetCallLogCount(search, 1, 0));
            // SEND gives only the outgoing call, with the status and duration from the later
            // updates.
            var outgoing = service.GetCallLogList(10, 1, search, 1, (int)EnumVars.PHONE_GUBUN.SEND).Single();
            Assert.Equal(42, outgoing.DURATION);
            Assert.Equal(1, outgoing.CALL_STATUS);
            // OUT gives the missed call, which is stored with GUBUN 3.
            Assert.Equal(3, service.GetCallLogList(10, 1, search, 1, (int)EnumVars.PHONE_GUBUN.OUT).Single().GUBUN);
            Assert.Empty(service.GetCallLogList(10, 1, search, 1, (int)EnumVars.PHONE_GUBUN.RECEIVE));
            // No SMS rows exist for this number yet.
            Assert.Empty(service.GetCallLogList(10, 1, search, (int)EnumVars.CALL_TYPE.SMS, 0));

            // Removing every listed call log answers true and brings the count to 0.
            Assert.True(service.RemoveCallLogs(service.GetCallLogList(10, 1, search, 1, 0)));
            Assert.Equal(0, service.GetCallLogCount(search, 1, 0));
        }

        [Fact]
        public void SentAndReceivedSmsAreListedAndFormOneConversation()
        {
            var service = new CallLogService();
            var phone = TestData.UniquePhone();
            var now = DateTime.Now;

            // MUC.Cmd_message_send writes a sent SMS, MainWindow a received one
            var sent = new CallLog() { CALL_DIAL = 2, CALL_DIR = 1, CALL_STATUS = (int)EnumVars.CALL_STATUS.IDLE, CALL_TYPE = 2, CDATE = now.AddMinutes(-2), START_DATE = now, END_DATE = now, SMS_MSG = "hello", PEER_ID = phone };
            // Sent and received messages both take their GUBUN from MAKE_GUBUN.
            sent.GUBUN = sent.MAKE_GUBUN;
            service.RegistCallLog(sent);
            var received = new CallLog() { CALL_DIAL = 2, CALL_DIR = 2, CALL_STATUS = 1, CALL_TYPE = 2, CDATE = now.AddMinutes(-1), START_DATE = now, END_DATE = now, SMS_MSG = "it's me", PEER_ID = phone };
            received.GUBUN = received.MAKE_GUBUN;
            service.RegistCallLog(received);
            // A plain call row for the same number stays out of the SMS count.
            service.RegistCallLog(new CallLog() { PEER_ID = phone, CALL_TYPE = 1, CALL_DIR = 1, CDATE = now });

            Assert.Equal(2, service.GetCallLogCount(phone, (int)EnumVars.CALL_TYPE.SMS, 0));
            Assert.Equal("it's me", service.GetCallLogList(10, 1, phone, (int)EnumVars.CALL_TYPE.SMS, (int)EnumVars.SMS_GUBUN.RECEIVE).Single().SMS_MSG);

            var conversation = service.GetSMSMsgLogList(phone, EnumVars.SMS_GUBUN.ALL);
            // The conversation is ordered by CDATE, oldest first: the sent message two minutes
            // back, then the received one.
            Assert.Equal(new[] { "hello", "it's me" }, conversation.Select(x => x.SMS_MSG));
            // MAKE_GUBUN gives 4 for the sent SMS and 5 for the received one.
            Assert.Equal(new[] { 4, 5 }, conversation.Select(x => x.GUBUN));
        }

        [Fact]
        public void MemoIsSavedListedFoundByContactNameAndRemoved()
        {
            var name = TestData.Unique("lee");
            var phone = TestData.UniquePhone();
            var contact = TestData.NewContact(name, phone);
            contact.FAVORITE = true;
            var contactID = new ContactService().Regist(contact);

            var service = new MemoService();
            // The body holds double quotes, which must come back as written.
            Assert.True(service.RegistMemo(new Memo() { CALLER = phone, CONTACT_ID = contactID, NAME = name, BODY = "say \"hi\"", CDATE = DateTime.Now }));

            var memo = service.GetMemoList(10, 1, name).Single();
            Assert.Equal("say \"hi\"", memo.BODY);
            Assert.Equal(name, memo.NAME);
            // FAVORITE on the memo reflects the linked contact's favorite flag.
            Assert.True(memo.FAVORITE);
            Assert.Equal(1, service.GetMemoCount(phone));

            // MemoViewModel's tabs: IS_OPEN 0 private, 1 public; search by number
            var privateCount = service.GetGubunCount((int)EnumVars.MEMO_GUBUN.PRIVATE - 1);
            // The new memo, with IS_OPEN left unset, is in the private list and in neither public
            // list, with or without its name as search text.
            Assert.Contains(service.GetGubunMemoList(100, 1, "", (int)EnumVars.MEMO_GUBUN.PRIVATE - 1), x => x.ID == memo.ID);
            Assert.DoesNotContain(service.GetGubunMemoList(100, 1, "", (int)EnumVars.MEMO_GUBUN.PUBLIC - 1), x => x.ID == memo.ID);
            Assert.DoesNotContain(service.GetGubunMemoList(100, 1, name, (int)EnumVars.MEMO_GUBUN.PUBLIC - 1), x => x.ID == memo.ID);
            // A search by phone with -1 as the kind counts the memo once.
            Assert.Equal(1, service.GetSearchCount(phone, -1));
            Assert.Equal(memo.ID, service.GetSearchMemoList(10, 1, phone, (int)EnumVars.MEMO_GUBUN.PRIVATE - 1).Single().ID);
            // A memo never sent to the server has public ID 0.
            Assert.Equal(0, service.GetPublicID(memo.ID));

            Assert.True(service.RemoveMemo(memo.ID));
            // Removal lowers the private count by one and leaves none for the phone.
            Assert.Equal(privateCount - 1, service.GetGubunCount((int)EnumVars.MEMO_GUBUN.PRIVATE - 1));
            Assert.Equal(0, service.GetMemoCount(phone));
        }

        [Fact]
        public void ReservationsAreFoundByTheSchedulerInTheirMinuteAndListedByKind()
        {
            var service = new ReservationService();
            var phone = TestData.UniquePhone();
            // A second number that shares every digit of the first after its three-character
            // prefix.
            var other = "011" + phone.Substring(3);
            var due = DateTime.Now.AddDays(3);

            // BookingPopupView saves TYPE = (int)CALL_TYPE of the popup: MANUAL_SEND_CALL or MANUAL_SEND_SMS
            foreach (var type in new[] { EnumVars.CALL_TYPE.Call, EnumVars.CALL_TYPE.SMS })
            {
                // RESERV_DAY keeps only the date, while RESERV_TIME keeps the full time.
                var reservation = new Reservation() { TYPE = (int)type, RESERV_DAY = due.Date, RESERV_TIME = due, RESERV_TXT = type == EnumVars.CALL_TYPE.SMS ? "send it" : "call back", CDATE = DateTime.Now };
                // Each reservation is saved with two items, one per number, making two
                // reservations that share the same due time.
                Assert.True(service.SaveReservation(reservation, new List<ReservationItem>() { new ReservationItem() { PEER_ID = phone }, new ReservationItem() { PEER_ID = other } }));
            }

            // ReservationJob asks for CALL (alarm) and SMS (sent) reservations due now
            var call = service.GetReservationListForScheduler(EnumVars.CALL_TYPE.CALL, due).Single(x => x.PEER_ID == phone);
            Assert.Equal("call back", call.RESERV_TXT);
            Assert.Equal("send it", service.GetReservationListForScheduler(EnumVars.CALL_TYPE.SMS, due).Single(x => x.PEER_ID == phone).RESERV_TXT);
            // A minute later the call reservation is no longer returned, so the scheduler matches
            // the due minute only.
            Assert.DoesNotContain(service.GetReservationListForScheduler(EnumVars.CALL_TYPE.CALL, due.AddMinutes(1)), x => x.PEER_ID == phone);

            // the Phone view's reservation tab
            Assert.Equal(1, service.GetReservationItemListCount(phone, EnumVars.CALL_TYPE.CALL));
            // The listed item points back to the same reservation the scheduler returned.
            var listed = service.GetReservationItemList(10, 1, phone, EnumVars.CALL_TYPE.CALL).Single();
            Assert.Equal(call.RESERV_ID, listed.RESERV_ID);

            // Removing this phone's item leaves the other number's item of the same reservation
            // and this phone's SMS item.
            Assert.True(service.RemoveList(new List<ReservationItem>() { listed }));
            Assert.Equal(0, service.GetReservationItemListCount(phone, EnumVars.CALL_TYPE.CALL));
            Assert.Equal(call.RESERV_ID, service.GetReservationItemList(10, 1, other, EnumVars.CALL_TYPE.CALL).Single().RESERV_ID);
            Assert.Equal(1, service.GetReservationItemListCount(phone, EnumVars.CALL_TYPE.SMS));
        }

        [Fact]
        public void EmoticonHistoryIsInsertedCountedAndListedNewestFirst()
        {
            var service = new EmoticonService();
            var type = (int)EnumVars.EMOTICON_TYPE.USER_DEFINED;
            // Counted first, since earlier runs or tests may have left history rows of this type.
            var before = service.GetEmoticonHistoryListTotalCount(type);
            service.InsertEmoticonHistory(new EMOTICON_HISTORY() { EMOTICON = "(^_^)", TYPE = type });
            service.InsertEmoticonHistory(new EMOTICON_HISTORY() { EMOTICON = "('o')", TYPE = type });

            Assert.Equal(before + 2, service.GetEmoticonHistoryListTotalCount(type));
            // The two newest rows come back in DESC order, the last inserted first.
            var newest = service.GetEmoticonHistoryList(0, 2, type, EnumVars.ORDERBY_TYPE.DESC);
            Assert.Equal(new[] { "('o')", "(^_^)" }, newest.Select(x => x.EMOTICON));

            newest[0].EMOTICON = "(T_T)";
            service.UpdateEmoticonHistory(newest[0]);
            // UpdateEmoticonHistory changes the row in place, so it is still the newest.
            Assert.Equal("(T_T)", service.GetEmoticonHistoryList(0, 1, type, EnumVars.ORDERBY_TYPE.DESC).Single().EMOTICON);
        }

        [Fact]
        public void EventLogKeepsAWeek()
        {
            var service = new EventLogService();
            var name = TestData.Unique("event");
            // The apostrophe in the text must not stop the insert.
            Assert.True(service.Insert(new EventLog(name, "it's old")));
            // Pushes the first row's CDATE back eight days, past the week that Clear keeps.
            TestData.Scalar(string.Format("UPDATE TB_EVENTLOG SET CDATE = datetime('now', '-8 day') WHERE NAME = '{0}'", name));
            Assert.True(service.Insert(new EventLog(name, "new")));

            Assert.True(service.Clear());
            // Only the new row is left, so Clear removed the eight-day-old one.
            Assert.Equal(1, TestData.Scalar(string.Format("SELECT COUNT(1) FROM TB_EVENTLOG WHERE NAME = '{0}'", name)));
        }
    }
}
