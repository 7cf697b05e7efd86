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
            Assert.True(service.ModifyConfig(settings));

            var read = service.GetSetting();
            Assert.Equal((int)EnumVars.PANEL_TYPE.MEMO, read.HOME_MENU);
            Assert.True(read.SHOW_MSG);
            Assert.Equal("01099998888", read.TRANS_PHONE);
            Assert.Equal("EN", service.GetSettingLanguage());

            settings.LANG_SETTING = "KO";
            service.ModifyConfig(settings);
        }

        [Fact]
        public void ContactIsAddedFoundChangedAndRemovedWithItsGroup()
        {
            var groups = new ContactGroupService();
            var group = new ContactGroup() { GUBUN = 3, GROUP_NAME = TestData.Unique("group") };
            Assert.True(groups.CheckUniqueGroupName(group));
            groups.RegistGroup(group);
            Assert.False(groups.CheckUniqueGroupName(group));
            group = groups.GetGroupList().Single(x => x.GROUP_NAME == group.GROUP_NAME);

            var service = new ContactService();
            var name = TestData.Unique("kim");
            var phone = TestData.UniquePhone();
            var contact = TestData.NewContact(name, phone);
            contact.GROUP_ID = group._ID;
            contact._ID = service.Regist(contact);
            Assert.True(contact._ID > 0);

            var found = service.GetContactList(10, 1, group._ID, 0, EnumVars.CONTACT_TYPE.PRIVATE).Single();
            Assert.Equal(name, found.FULL_NAME);
            Assert.Equal(group.GROUP_NAME, found.GROUP_NAME);
            Assert.Equal(phone, found.PhoneList.Single().PHONENUM);
            Assert.Equal(name, service.GetContactListByName(3, name, false).Single().Name);
            Assert.Equal(1, service.GetContactCount(0, 0, EnumVars.CONTACT_TYPE.PRIVATE, searchText: phone));

            found.COMPANY = "CALSAFEN";
            found.PhoneList.Add(new ContactPhoneNum() { PHONENUM = TestData.UniquePhone() + "9", REL_ID = 2 });
            service.ModifyContact(found);
            var changed = service.GetContact(contact._ID);
            Assert.Equal("CALSAFEN", changed.COMPANY);
            Assert.Equal(2, changed.PhoneList.Count);

            service.RemoveContact(contact._ID);
            Assert.Empty(service.GetContactList(10, 1, group._ID, 0, EnumVars.CONTACT_TYPE.PRIVATE));
            groups.RemoveGroup(group._ID);
            Assert.DoesNotContain(groups.GetGroupList(), x => x._ID == group._ID);
        }

        [Fact]
        public void CallLogIsWrittenListedSearchedAndDeleted()
        {
            var service = new CallLogService();
            var phone = TestData.UniquePhone();
            var now = DateTime.Now;
            service.RegistCallLog(new CallLog() { PEER_ID = phone, CALL_TYPE = 1, CALL_DIR = 2, CALL_STATUS = 2, START_DATE = now, END_DATE = now, CDATE = now });
            service.RegistCallLog(new CallLog() { PEER_ID = phone, CALL_TYPE = 1, CALL_DIR = 1, CALL_STATUS = 1, DURATION = 30, START_DATE = now, END_DATE = now.AddSeconds(30), CDATE = now.AddSeconds(1) });

            var all = service.GetCallLogList(10, 1, phone, 1, 0);
            Assert.Equal(new[] { 1, 3 }, all.Select(x => x.GUBUN));
            Assert.Equal(2, service.GetCallLogCount(phone, 1, 0));
            var missed = service.GetCallLogList(10, 1, phone, 1, 3).Single();
            Assert.Equal("", missed.SMS_MSG);
            Assert.Empty(service.GetCallLogList(10, 1, phone, 2, 0));

            Assert.True(service.RemoveCallLogs(all));
            Assert.Equal(0, service.GetCallLogCount(phone, 1, 0));
        }

        [Fact]
        public void SmsConversationIsListedInTimeOrder()
        {
            var service = new CallLogService();
            var phone = TestData.UniquePhone();
            var now = DateTime.Now;
            service.RegistCallLog(new CallLog() { PEER_ID = phone, CALL_TYPE = 2, CALL_DIR = 2, SMS_MSG = "it's me", CDATE = now.AddMinutes(-1) });
            service.RegistCallLog(new CallLog() { PEER_ID = phone, CALL_TYPE = 2, CALL_DIR = 1, SMS_MSG = "hello", CDATE = now.AddMinutes(-2) });
            service.RegistCallLog(new CallLog() { PEER_ID = phone, CALL_TYPE = 1, CALL_DIR = 1, CDATE = now });

            var conversation = service.GetSMSMsgLogList(phone, EnumVars.SMS_GUBUN.ALL);
            Assert.Equal(new[] { "hello", "it's me" }, conversation.Select(x => x.SMS_MSG));
            Assert.Equal(new[] { 4, 5 }, conversation.Select(x => x.GUBUN));
            Assert.Equal("it's me", service.GetSMSMsgLogList(phone, EnumVars.SMS_GUBUN.RECEIVE).Single().SMS_MSG);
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
            Assert.True(service.RegistMemo(new Memo() { CALLER = phone, CONTACT_ID = contactID, NAME = name, BODY = "say \"hi\"", CDATE = DateTime.Now }));

            var memo = service.GetMemoList(10, 1, name).Single();
            Assert.Equal("say \"hi\"", memo.BODY);
            Assert.Equal(name, memo.NAME);
            Assert.True(memo.FAVORITE);
            Assert.Equal(1, service.GetMemoCount(phone));

            Assert.True(service.RemoveMemo(memo.ID));
            Assert.Equal(0, service.GetMemoCount(phone));
        }

        [Fact]
        public void ReservationIsFoundByTheSchedulerInItsMinuteOnly()
        {
            var service = new ReservationService();
            var phone = TestData.UniquePhone();
            var due = DateTime.Now.AddDays(3);
            var reservation = new Reservation() { TYPE = (int)EnumVars.CALL_TYPE.SMS, RESERV_DAY = due.Date, RESERV_TIME = due, RESERV_TXT = "meeting", CDATE = DateTime.Now };
            Assert.True(service.SaveReservation(reservation, new List<ReservationItem>() { new ReservationItem() { PEER_ID = phone } }));

            var item = service.GetReservationListForScheduler(EnumVars.CALL_TYPE.SMS, due).Single(x => x.PEER_ID == phone);
            Assert.Equal("meeting", item.RESERV_TXT);
            Assert.DoesNotContain(service.GetReservationListForScheduler(EnumVars.CALL_TYPE.SMS, due.AddMinutes(1)), x => x.PEER_ID == phone);
            Assert.DoesNotContain(service.GetReservationListForScheduler(EnumVars.CALL_TYPE.Call, due), x => x.PEER_ID == phone);

            Assert.True(service.RemoveList(new List<ReservationItem>() { item }));
            Assert.DoesNotContain(service.GetReservationListForScheduler(EnumVars.CALL_TYPE.SMS, due), x => x.PEER_ID == phone);
        }

        [Fact]
        public void EmoticonHistoryIsInsertedCountedAndListedNewestFirst()
        {
            var service = new EmoticonService();
            var type = (int)EnumVars.EMOTICON_TYPE.USER_DEFINED;
            var before = service.GetEmoticonHistoryListTotalCount(type);
            service.InsertEmoticonHistory(new EMOTICON_HISTORY() { EMOTICON = "(^_^)", TYPE = type });
            service.InsertEmoticonHistory(new EMOTICON_HISTORY() { EMOTICON = "('o')", TYPE = type });

            Assert.Equal(before + 2, service.GetEmoticonHistoryListTotalCount(type));
            var newest = service.GetEmoticonHistoryList(0, 2, type, EnumVars.ORDERBY_TYPE.DESC);
            Assert.Equal(new[] { "('o')", "(^_^)" }, newest.Select(x => x.EMOTICON));

            newest[0].EMOTICON = "(T_T)";
            service.UpdateEmoticonHistory(newest[0]);
            Assert.Equal("(T_T)", service.GetEmoticonHistoryList(0, 1, type, EnumVars.ORDERBY_TYPE.DESC).Single().EMOTICON);
        }

        [Fact]
        public void EventLogKeepsAWeek()
        {
            var service = new EventLogService();
            var name = TestData.Unique("event");
            Assert.True(service.Insert(new EventLog(name, "it's old")));
            TestData.Scalar(string.Format("UPDATE TB_EVENTLOG SET CDATE = datetime('now', '-8 day') WHERE NAME = '{0}'", name));
            Assert.True(service.Insert(new EventLog(name, "new")));

            Assert.True(service.Clear());
            Assert.Equal(1, TestData.Scalar(string.Format("SELECT COUNT(1) FROM TB_EVENTLOG WHERE NAME = '{0}'", name)));
        }
    }
}
