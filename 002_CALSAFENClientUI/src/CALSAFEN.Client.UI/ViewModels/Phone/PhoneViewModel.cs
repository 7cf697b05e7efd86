/*
 * Drives the phone screen: up to LINE_COUNT lines live in ScreenActivePhoneList, where a line with
 * SESSION_ID below zero is a number still being typed and any other line is a live session.
 * Commands pass straight to MUC, and the phone's replies come back through the public line, hold
 * and record-timer methods, which update the lines, the selection and the flags. IsCalling, IsMute
 * and IsCfa are computed from the list and from shared Variables, so RefreshStatus must be called
 * to re-raise them. History and reservations come from the base class with the CALL type.
 */
using CALSAFEN.Client.Libs.Common;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Service;
using CALSAFEN.Client.UI.Command;
using CALSAFEN.Client.UI.Common;
using CALSAFEN.Client.UI.UC;
using CALSAFEN.Client.UI.ViewModels.Contact;
using CALSAFEN.Client.UI.ViewModels.Menu;
using CALSAFEN.Client.UI.Views.Popup.Message;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace CALSAFEN.Client.UI.ViewModels.Phone
{
    /// <summary>
    /// 전화 화면: 회선(통화 중인 전화), 다이얼 패드, 통화 제어(MUC), 통화 기록과 전화 예약
    /// </summary>
    public class PhoneViewModel : HistoryViewModelBase
    {
        /// <summary>
        /// 전화기의 회선 수
        /// </summary>
        private const int LINE_COUNT = 2;

        /// <summary>
        /// A DispatcherTimer raises Tick on the UI thread, so RecordTime changes happen there. Each
        /// tick adds the one-second Interval, so 90 ticks show 00:01:30.
        /// </summary>
        private readonly DispatcherTimer _recordTimer = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(1) };

        private object _panelRightView;
        private CallLog _selectedCall;
        private bool _isRecordChecked;
        private bool _isHoldChecked;
        private TimeSpan _recordTime;

        public event PropertyChangedEventHandler KeyButtonClick;

        public PhoneViewModel(HeaderMenuViewModel headerVM) : base(headerVM, EnumVars.CALL_TYPE.CALL, EnumVars.SEARCH_TYPE.PHONE, EnumVars.SEARCH_TYPE.RESERVATION)
        {
            ScreenActivePhoneList = new ObservableCollection<CallLog>();
            HoldType = EnumVars.HoldType.N;
            // Counts up from the current value; OnStartTick resets it to zero first.
            _recordTimer.Tick += (s, e) => RecordTime = _recordTime.Add(_recordTimer.Interval);
        }

        #region Properties

        public object PanelRightView
        {
            get { return _panelRightView; }
            set { _panelRightView = value; OnPropertyChanged("PanelRightView"); }
        }

        /// <summary>
        /// 회선 목록. SESSION_ID 가 -1 인 항목은 번호를 입력 중인 회선이다.
        /// </summary>
        public ObservableCollection<CallLog> ScreenActivePhoneList { get; private set; }

        public CallLog SelectedCall
        {
            get { return _selectedCall; }
            set { _selectedCall = value; OnPropertyChanged("SelectedCall"); }
        }

        /// <summary>
        /// 보류하지 않은 회선이 통화 중이다. 보류 중에는 빈 회선에 번호를 입력해 건다(돌려주기, 3자 통화).
        /// </summary>
        public bool IsCalling
        {
            // With one line held and the other only typed, this is false, which leaves the pad
            // free to enter a transfer or conference number.
            get { return ScreenActivePhoneList.Any(x => x.SESSION_ID > -1 && !x.IsHeld); }
        }

        public bool IsMute
        {
            get { return Variables.IsMute; }
        }

        public bool IsCfa
        {
            get { return Variables.CfaMode != EnumVars.CFA_MODE.CFA_DISABLE; }
        }

        public bool IsRecordChecked
        {
            get { return _isRecordChecked; }
            set { _isRecordChecked = value; OnPropertyChanged("IsRecordChecked"); }
        }

        public bool IsHoldChecked
        {
            get { return _isHoldChecked; }
            set { _isHoldChecked = value; OnPropertyChanged("IsHoldChecked"); }
        }

        public EnumVars.HoldType HoldType { get; set; }

        /// <summary>
        /// 녹음 시간
        /// </summary>
        public TimeSpan RecordTime
        {
            get { return _recordTime; }
            set { _recordTime = value; OnPropertyChanged("RecordTime"); }
        }

        /// <summary>
        /// These aliases raise no change notifications of their own.
        /// </summary>
        public int PhoneGubun { get { return Gubun; } }

        public ObservableCollection<CallLog> PhoneList { get { return HistoryList; } }

        public ObservableCollection<ReservationItem> PhoneReservationList { get { return ReservationList; } }

        #endregion

        #region Commands

        /// <summary>
        /// The pressed key's text travels in PropertyName.
        /// </summary>
        public ICommand KeyCommand { get { return new RelayCommand(p => KeyButtonClick?.Invoke(this, new PropertyChangedEventArgs((string)p))); } }
        public ICommand DialCommand { get { return new RelayCommand(DialCmd); } }
        public ICommand RedialCommand { get { return new RelayCommand(p => MUC.Cmd_Redial(Variables.HeadSetStatus)); } }
        public ICommand ReceiveCommand { get { return new RelayCommand(p => MUC.Cmd_Receive(Variables.HeadSetStatus)); } }
        public ICommand DisconnectCommand { get { return new RelayCommand(DisconnectCmd); } }
        public ICommand HoldCommand { get { return new RelayCommand(p => MUC.Cmd_Hold()); } }
        public ICommand MuteCommand { get { return new RelayCommand(p => MUC.Cmd_Mute()); } }
        public ICommand TransferCommand { get { return new RelayCommand(p => MUC.Cmd_transfer()); } }
        public ICommand BlindTransferCommand { get { return new RelayCommand(BlindTransferCmd); } }
        public ICommand ConferenceCommand { get { return new RelayCommand(p => MUC.Cmd_conference()); } }
        public ICommand RecordCommand { get { return new RelayCommand(RecordCmd); } }
        public ICommand CfaCommand { get { return new RelayCommand(CfaCmd); } }
        /// <summary>
        /// A parameter that is not a CallLog keeps the current selection.
        /// </summary>
        public ICommand SelectCallCommand { get { return new RelayCommand(p => SelectedCall = p as CallLog ?? SelectedCall); } }

        /// <summary>
        /// 입력 중인 회선의 번호로 건다. 번호가 없으면 마지막 번호로 다시 건다. 빈 회선이 없으면 걸지 않는다.
        /// </summary>
        private void DialCmd(object parameter)
        {
            // This may add an empty line to the list, and that line stays even when the redial
            // path below is taken. With two live sessions it returns null and nothing is dialled.
            var call = GetAvailableScreenActivePhoneItem();
            if (call == null) return;
            var argument = parameter as ContactArgument;
            if (argument != null && !string.IsNullOrWhiteSpace(argument.PhoneNumber))
            {
                // A passed number replaces any typed one, with dashes removed.
                call.PEER_ID = argument.PhoneNumber.Replace("-", "");
            }

            // With no number, the phone redials and the selection is left unchanged.
            if (string.IsNullOrWhiteSpace(call.PEER_ID))
            {
                MUC.Cmd_Redial(Variables.HeadSetStatus);
                return;
            }
            // The typed line becomes the selection before the dial is sent.
            SelectedCall = call;
            MUC.Cmd_Dial(call.PEER_ID, Variables.HeadSetStatus);
        }

        private void DisconnectCmd(object parameter)
        {
            // With no live session, only the typed lines are cleared locally and MUC is not
            // called. Otherwise the list is not changed here.
            if (!ScreenActivePhoneList.Any(x => x.SESSION_ID > -1))
            {
                RemoveDisconnectedScreenActivePhoneItem();
                RefreshStatus();
                return;
            }
            MUC.Cmd_Disconnect();
        }

        /// <summary>
        /// 입력 중인 번호(없으면 파라미터의 번호)로 바로 돌려준다.
        /// </summary>
        private void BlindTransferCmd(object parameter)
        {
            // A typed number takes priority over the parameter.
            var typed = ScreenActivePhoneList.FirstOrDefault(x => x.SESSION_ID < 0 && !string.IsNullOrWhiteSpace(x.PEER_ID));
            var number = typed != null ? typed.PEER_ID : parameter as string;
            if (!string.IsNullOrWhiteSpace(number))
            {
                MUC.Cmd_Blind(number.Replace("-", ""));
            }
        }

        /// <summary>
        /// 녹음 창에서 고른 동작(START, PAUSE, RESUME, STOP)을 전화기에 보낸다.
        /// </summary>
        private void RecordCmd(object parameter)
        {
            var popup = new MessagepopupView(EnumVars.MESSAGEPOPUP_TYPE.RECORD);
            // Cancelling the popup does nothing.
            if (popup.ShowDialog() != true) return;

            EnumVars.PLAY_CMD command;
            // ReturnValue is parsed by name into PLAY_CMD; text that does not parse stops here.
            if (!Enum.TryParse(popup.ReturnValue, out command)) return;

            var state = (EnumVars.RECORD_STATE)MUC.Cmd_Get_Record_State();
            // START is sent only while nothing is recording, and PAUSE, RESUME or STOP only while
            // something is, so PAUSE with state NONE is ignored.
            if (command == EnumVars.PLAY_CMD.START && state != EnumVars.RECORD_STATE.NONE) return;
            if (command != EnumVars.PLAY_CMD.START && state == EnumVars.RECORD_STATE.NONE) return;

            // Only START names a file; every other command sends an empty path.
            string file = string.Empty;
            if (command == EnumVars.PLAY_CMD.START)
            {
                // The folder is the owner's RECORD_PATH, or the global recording path when that is
                // blank, and CreateDirectory makes it if missing. The file is named as a
                // yyyyMMddHHmmss timestamp, an underscore and the selected PEER_ID plus ".wav",
                // and ends in "_.wav" when nothing is selected.
                var call = GetSelectedCall(-1);
                var folder = string.IsNullOrWhiteSpace(Variables.Owner.RECORD_PATH) ? GlobalResourceVars.RecordingPath : Variables.Owner.RECORD_PATH;
                Directory.CreateDirectory(folder);
                file = Path.Combine(folder, string.Format("{0:yyyyMMddHHmmss}_{1}.wav", DateTime.Now, call == null ? string.Empty : call.PEER_ID));
            }
            // Stays true for PAUSE and RESUME and is cleared only by STOP. int.Parse throws if a
            // port resource is not a number.
            IsRecordChecked = command != EnumVars.PLAY_CMD.STOP;
            MUC.Cmd_Record((int)command, file, port: int.Parse(Properties.Resources.RecordingPort), port_range: int.Parse(Properties.Resources.RecordingPortRange));
        }

        /// <summary>
        /// 착신 전환 켜기/끄기 (착신 번호는 환경설정의 TRANS_PHONE)
        /// </summary>
        private void CfaCmd(object parameter)
        {
            // Toggles on the current CfaMode; IsCfa is raised again only by RefreshStatus.
            if (IsCfa)
                MUC.Cmd_cfa(EnumVars.CFA_MODE.CFA_DISABLE);
            else
                MUC.Cmd_cfa(EnumVars.CFA_MODE.CFA_ALWAYS, Variables.Owner.TRANS_PHONE, Variables.CfaDelaySecond);
        }

        #endregion

        #region Lines

        /// <summary>
        /// 번호를 입력할 회선: 입력 중인 회선, 없으면 빈 회선을 새로 연다. 모든 회선이 통화 중이면 null.
        /// </summary>
        public CallLog GetAvailableScreenActivePhoneItem()
        {
            // The typed line is reused first, so this method never opens a second one. One live
            // call and no typed line adds a new line; two live calls give null.
            var call = ScreenActivePhoneList.FirstOrDefault(x => x.SESSION_ID < 0);
            if (call == null && ScreenActivePhoneList.Count < LINE_COUNT)
            {
                call = new CallLog() { PEER_ID = string.Empty, NAME = string.Empty };
                ScreenActivePhoneList.Add(call);
            }
            return call;
        }

        /// <param name="sessionId">-1 이면 선택된 회선</param>
        public CallLog GetSelectedCall(int sessionId)
        {
            // A negative id returns the selection, which may be null.
            if (sessionId < 0) return SelectedCall;
            return ScreenActivePhoneList.FirstOrDefault(x => x.SESSION_ID == sessionId);
        }

        public void SetSelectionCall(int sessionId)
        {
            var call = GetSelectedCall(sessionId);
            // An unknown session leaves the selection as it is.
            if (call != null) SelectedCall = call;
        }

        /// <summary>
        /// 통화 중이 아닌 회선(입력 중인 번호)을 지운다.
        /// </summary>
        public void RemoveDisconnectedScreenActivePhoneItem()
        {
            // ToList takes a snapshot, because removing items while enumerating the live
            // collection would throw InvalidOperationException.
            foreach (var call in ScreenActivePhoneList.Where(x => x.SESSION_ID < 0).ToList())
            {
                ScreenActivePhoneList.Remove(call);
            }
        }

        public void RemoveCall(int sessionId)
        {
            var call = ScreenActivePhoneList.FirstOrDefault(x => x.SESSION_ID == sessionId);
            if (call == null) return;
            ScreenActivePhoneList.Remove(call);
            // A removed selection moves to the first remaining line, or to null when the list is
            // empty.
            if (SelectedCall == call) SelectedCall = ScreenActivePhoneList.FirstOrDefault();
        }

        public CallLog GetContactInfoByShortNum(int shortNum)
        {
            return Variables.ContactService.GetContactInfoByFavorite(shortNum);
        }

        public void RefreshStatus()
        {
            // Moves the selection off a line that has been removed.
            if (SelectedCall != null && !ScreenActivePhoneList.Contains(SelectedCall))
                SelectedCall = ScreenActivePhoneList.FirstOrDefault();
            OnPropertyChanged("IsCalling");
            OnPropertyChanged("IsMute");
            OnPropertyChanged("IsCfa");
            // Raised even though the instance is unchanged, so bindings read the lines again.
            OnPropertyChanged("ScreenActivePhoneList");
        }

        public void SetHoldStatus(int sessionId, EnumVars.HoldType holdType)
        {
            // The session's line is selected first; any holdType other than N marks it held.
            SetSelectionCall(sessionId);
            var call = GetSelectedCall(sessionId);
            if (call != null) call.IsHeld = holdType != EnumVars.HoldType.N;
            HoldType = holdType;
            IsHoldChecked = holdType != EnumVars.HoldType.N;
        }

        /// <summary>
        /// 보류 요청의 응답: 보류와 해제가 번갈아 간다.
        /// </summary>
        public void SetInviteHold()
        {
            // Turning on only flips the check. Turning off also resets HoldType and releases the
            // selected line.
            IsHoldChecked = !IsHoldChecked;
            if (IsHoldChecked) return;
            HoldType = EnumVars.HoldType.N;
            if (SelectedCall != null) SelectedCall.IsHeld = false;
        }

        #endregion

        #region Record timer

        public void OnStartTick()
        {
            // Start resets the count, while OnPauseTick stops it without resetting, so
            // OnContinueTick carries on from the paused time.
            RecordTime = TimeSpan.Zero;
            _recordTimer.Start();
        }

        public void OnStopTick()
        {
            _recordTimer.Stop();
            // Stopping also clears the record check.
            IsRecordChecked = false;
        }

        public void OnPauseTick()
        {
            _recordTimer.Stop();
        }

        public void OnContinueTick()
        {
            _recordTimer.Start();
        }

        #endregion

        #region Call history and reservations

        /// <summary>
        /// 연락처가 바뀐 뒤 다시 읽는다.
        /// </summary>
        public void OnRefreshView()
        {
            RefreshStatus();
            // Reloads page 1 of whichever tab is active, with the current KeyWord.
            TryPageChange(1);
        }

        #endregion
    }
}
