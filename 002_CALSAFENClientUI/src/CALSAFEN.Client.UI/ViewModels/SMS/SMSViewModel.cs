/*
 * Holds the SMS screen's draft (recipients and text) and turns a send into one queued CallLog per
 * recipient in Variables.SMSTargetList, sending the head of that queue at once only when
 * Variables.SMSSendingStatus is READY. Every way of adding recipients (the add command, groups,
 * AllClearList) goes through ScreenActiveSMSAdd, which normalises numbers and skips duplicates.
 * ScreenActiveSMSListChanged is raised by hand after each change so the view can redraw the
 * recipients. The history and reservation lists are the base class's HistoryList and
 * ReservationList under SMS names.
 */
using CALSAFEN.Client.Libs.Common;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Service;
using CALSAFEN.Client.UI.Command;
using CALSAFEN.Client.UI.Common;
using CALSAFEN.Client.UI.UC;
using CALSAFEN.Client.UI.ViewModels.Contact;
using CALSAFEN.Client.UI.ViewModels.Menu;
using CALSAFEN.Client.UI.Views.Popup.Content;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace CALSAFEN.Client.UI.ViewModels.SMS
{
    /// <summary>
    /// 문자 화면: 받는 사람, 보낼 내용, 보내기(대기열), 보낸/받은 문자 기록과 문자 예약
    /// </summary>
    public class SMSViewModel : HistoryViewModelBase
    {
        private string _displayName;
        private string _message = string.Empty;

        /// <summary>
        /// Not tied to the collection's own change events: code that changes ScreenActiveSMSList
        /// must call OnScreenActiveSMSListChanged itself, as every method here does.
        /// </summary>
        public event PropertyChangedEventHandler ScreenActiveSMSListChanged;
        /// <summary>
        /// Raised with an empty string when a send has no recipients and after NewSMSCmd clears the
        /// draft.
        /// </summary>
        public event EventHandler<string> SetFocusButtonClick;
        public event RoutedEventHandler SendSMSCheckedItemsButtonClick;

        public SMSViewModel(HeaderMenuViewModel headerVM) : base(headerVM, EnumVars.CALL_TYPE.SMS, EnumVars.SEARCH_TYPE.SMS, EnumVars.SEARCH_TYPE.SMS_RESERV)
        {
            ScreenActiveSMSList = new ObservableCollection<CallLog>();
        }

        #region Properties

        /// <summary>
        /// 받는 사람
        /// </summary>
        public ObservableCollection<CallLog> ScreenActiveSMSList { get; private set; }

        /// <summary>
        /// 받는 사람이 한 명일 때의 이름(없으면 번호)
        /// </summary>
        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; OnPropertyChanged("DisplayName"); }
        }

        /// <summary>
        /// 보낼 내용
        /// </summary>
        public string Message
        {
            get { return _message; }
            // A null becomes an empty string, so SendCmd's blank check and EmoticonCmd's "Message
            // += emoticon" never meet null.
            set { _message = value ?? string.Empty; OnPropertyChanged("Message"); }
        }

        public ObservableCollection<CallLog> SMSList { get { return HistoryList; } }

        public ObservableCollection<ReservationItem> SMSReservationList { get { return ReservationList; } }

        #endregion

        #region Commands

        /// <summary>
        /// 받는 사람 추가: 번호(string) 또는 ContactArgument
        /// </summary>
        public ICommand ScreenActiveSMSAddCommand { get { return new RelayCommand(ScreenActiveSMSAddCmd); } }
        /// <summary>
        /// The parameter must be a CallLog; any other type makes the cast throw, and a CallLog not
        /// in the list leaves it unchanged.
        /// </summary>
        public ICommand ScreenActiveSMSRemoveCommand { get { return new RelayCommand(p => { ScreenActiveSMSList.Remove((CallLog)p); OnScreenActiveSMSListChanged(this, new PropertyChangedEventArgs("ScreenActiveSMSList")); }); } }
        public ICommand SendCommand { get { return new RelayCommand(SendCmd); } }
        public ICommand NewSMSCommand { get { return new RelayCommand(NewSMSCmd); } }
        public ICommand BookingCommand { get { return new RelayCommand(BookingCmd); } }
        public ICommand EmoticonCommand { get { return new RelayCommand(EmoticonCmd); } }
        public ICommand SendSMSCheckedItemsCommand { get { return new RelayCommand(p => SendSMSCheckedItemsButtonClick?.Invoke(this, new RoutedEventArgs())); } }

        private void ScreenActiveSMSAddCmd(object parameter)
        {
            var argument = parameter as ContactArgument;
            // Any parameter that is neither a ContactArgument nor a string gives null here, which
            // ScreenActiveSMSAdd drops as blank.
            var phone = argument != null ? argument.PhoneNumber : parameter as string;
            ScreenActiveSMSAdd(new List<string>() { phone });
        }

        /// <summary>
        /// 받는 사람마다 보낼 문자를 대기열(Variables.SMSTargetList)에 넣고, 전화기가 쉬고 있으면 첫 문자를 바로 보낸다.
        /// 나머지는 예약 작업(ReservationJob)이 하나씩 보낸다.
        /// </summary>
        private void SendCmd(object parameter)
        {
            if (string.IsNullOrWhiteSpace(Message))
            {
                DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.SMS_NO_CONTENT, MessageConstant.Instance.POPUP_ALARM_TITLE);
                return;
            }
            // With text but no recipients, no message box is shown; the focus event is raised
            // instead.
            if (ScreenActiveSMSList.Count == 0)
            {
                SetFocusButtonClick?.Invoke(this, string.Empty);
                return;
            }

            // All queued entries share the same text and take the owner's phone as CALLEE; for
            // example, three recipients add three CallLogs.
            foreach (var target in ScreenActiveSMSList)
            {
                Variables.SMSTargetList.Add(new CallLog() { SMS_MSG = Message, PEER_ID = target.PEER_ID, CALLEE = Variables.Owner.PHONE });
            }

            // When the status is not READY, all new entries just wait in the queue. First() takes
            // the head of the whole queue, so entries queued earlier are sent before these.
            if (Variables.SMSSendingStatus == EnumVars.SMS_SENDING_STATUS.READY)
            {
                var first = Variables.SMSTargetList.First();
                Variables.SMSTargetList.Remove(first);
                MUC.Cmd_message_send(first.SMS_MSG, first.PEER_ID, first.CALLEE);
            }

            // Only the text is cleared; the recipients stay for the next message.
            Message = string.Empty;
            OnScreenActiveSMSListChanged(this, new PropertyChangedEventArgs("ScreenActiveSMSList"));
            TryPageChange(1);
        }

        private void NewSMSCmd(object parameter)
        {
            ScreenActiveSMSList.Clear();
            Message = string.Empty;
            OnScreenActiveSMSListChanged(this, new PropertyChangedEventArgs("ScreenActiveSMSList"));
            SetFocusButtonClick?.Invoke(this, string.Empty);
        }

        /// <summary>
        /// 받는 사람과 내용으로 문자 예약 창을 연다.
        /// </summary>
        private void BookingCmd(object parameter)
        {
            var popup = new ContentMessagepopupView(EnumVars.CONTENTPOPUP_TYPE.BOOKING_SMS, ScreenActiveSMSList.ToList(), Message);
            popup.ShowDialog();
            // The match is case-insensitive. Only then are the draft and the recipients cleared;
            // any other return value keeps them.
            if (popup.ReturnValue.Equals("ok", StringComparison.OrdinalIgnoreCase))
            {
                NewSMSCmd(null);
            }
        }

        /// <summary>
        /// 이모티콘 창에서 고른 이모티콘을 내용에 붙인다.
        /// </summary>
        private void EmoticonCmd(object parameter)
        {
            // The callback appends each chosen emoticon through the Message setter, which raises
            // the change.
            new ContentMessagepopupView(EnumVars.CONTENTPOPUP_TYPE.EMOTICON, (string emoticon) => Message += emoticon).ShowDialog();
        }

        #endregion

        #region Recipients

        /// <summary>
        /// 번호들을 받는 사람에 더한다 (이미 있는 번호는 빼고).
        /// </summary>
        public void ScreenActiveSMSAdd(List<string> phoneList)
        {
            if (phoneList == null) return;
            // Blank entries are dropped, then dashes are removed and spaces trimmed, so
            // "010-1234-5678 " becomes "01012345678" before the duplicate check.
            foreach (var phone in phoneList.Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x.Replace("-", "").Trim()))
            {
                // Each target is added before the next number is checked, so repeats inside the
                // same phoneList are skipped too, not only numbers already listed.
                if (ScreenActiveSMSList.Any(x => x.PEER_ID == phone)) continue;
                var target = new CallLog() { PEER_ID = phone };
                GetContactInfo(target);
                ScreenActiveSMSList.Add(target);
            }
            // Raised once per call, even when nothing was added.
            OnScreenActiveSMSListChanged(this, new PropertyChangedEventArgs("ScreenActiveSMSList"));
        }

        /// <summary>
        /// 그룹의 연락처마다 대표 번호를 받는 사람에 더한다.
        /// </summary>
        public void ScreenActiveSMSAddByGroup(long groupId)
        {
            var contacts = Variables.ContactService.GetContactList(int.MaxValue, 1, groupId, 0, EnumVars.CONTACT_TYPE.ALL);
            // Contacts with no SelectPhone are left out; the remaining numbers still pass through
            // ScreenActiveSMSAdd's normalising and duplicate checks.
            ScreenActiveSMSAdd(contacts.Where(x => x.SelectPhone != null).Select(x => x.SelectPhone.PHONENUM).ToList());
        }

        public void ScreenActiveSMSAddByGroupList(IEnumerable<long> groupIds)
        {
            // Each group raises its own change event; a number shared by several groups is added
            // only once.
            foreach (var groupId in groupIds)
            {
                ScreenActiveSMSAddByGroup(groupId);
            }
        }

        /// <summary>
        /// 받는 사람을 이 번호 하나로 바꾼다.
        /// </summary>
        public void AllClearList(string peerId)
        {
            // A blank peerId leaves the recipient list empty.
            ScreenActiveSMSList.Clear();
            ScreenActiveSMSAdd(new List<string>() { peerId });
        }

        public void OnScreenActiveSMSListChanged(object sender, PropertyChangedEventArgs e)
        {
            ScreenActiveSMSListChanged?.Invoke(sender, e);
        }

        #endregion

        #region History and reservations

        public void OnRefreshView()
        {
            // Refreshes the contact details of the current recipients, then goes back to the first
            // history page.
            foreach (var target in ScreenActiveSMSList) GetContactInfo(target);
            OnScreenActiveSMSListChanged(this, new PropertyChangedEventArgs("ScreenActiveSMSList"));
            TryPageChange(1);
        }

        #endregion
    }
}
