/*
 * Shows an alarm popup window whose title, icon and hosted content control are chosen from the
 * alarm type passed to the constructor. The constructor stores its arguments, then PageInit builds
 * the content and PageBinding wires the close button. For the call-log based types, PageInit first
 * runs CheckPrevAlarmPopup, which walks every open application window and asks each other
 * AlarmMessagepopupView to AutoClose, so an older popup for the same PEER_ID is closed before the
 * new one appears. The item argument is cast to CallLog or to ReservationItem depending on the
 * type, so the caller must pass the matching kind.
 */
using CALSAFEN.Client.Libs.Common;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.UI.Common;
using CALSAFEN.Client.UI.UC;
using CALSAFEN.Client.Libs.Util;
using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace CALSAFEN.Client.UI.Views.Popup.Alarm
{
    /// <summary>
    /// Interaction logic for AlarmMessagepopupView.xaml
    /// </summary>
    public partial class AlarmMessagepopupView : WindowBase
    {
        // Return Value
        string _returnValue;

        /// <summary>
        /// Selects which branch of PageInit runs; it is also handed to other popups in AutoClose,
        /// which does not read it.
        /// </summary>
        EnumVars.ALARMPOPUP_TYPE _alarmPopupType;

        /// <summary>
        /// Read only by the two invite branches, where it picks the private or public title and is
        /// passed on to InviteReceiveView.
        /// </summary>
        EnumVars.PARAM_TYPE _paramType;

        /// <summary>
        /// Holds a CallLog for every type except BOOKING_PHONE and BOOKING_SMS, which pass a
        /// ReservationItem; other popups read it through AutoClose to compare PEER_ID.
        /// </summary>
        object _objItem;

        #region Constructor

        /// <summary>
        /// The fields must be assigned before PageInit, because PageInit and CheckPrevAlarmPopup
        /// read them.
        /// </summary>
        public AlarmMessagepopupView(EnumVars.ALARMPOPUP_TYPE _alarmPopupType, object _objItem, EnumVars.PARAM_TYPE _paramType = EnumVars.PARAM_TYPE.NONE)
        {
            InitializeComponent();

            this._alarmPopupType = _alarmPopupType;
            this._objItem = _objItem;
            this._paramType = _paramType;

            // Page Initialize
            this.PageInit();

            // Page Data Binding
            this.PageBinding();
        }

        // Page 초기화 Method
        void PageInit()
        {
            // These defaults remain when no branch matches, for example PHONE_LOG with GUBUN 4,
            // which leaves an empty title and null content.
            string title = string.Empty;
            string imagePath = string.Empty;
            PopupControlBase temp = null;

            try
            {
                if (this._alarmPopupType == EnumVars.ALARMPOPUP_TYPE.OUT) // 부재중
                {
                    // Runs before the new content is built, so the older popup for the same peer
                    // is already closing when this one is filled.
                    CheckPrevAlarmPopup();
                    title = MessageConstant.Instance.POPUP_ALARM_TITLE_MISSED;
                    imagePath = "\\Images\\ico5.png";
                    temp = new MissedCallView((CallLog)this._objItem);
                }
                else if (this._alarmPopupType == EnumVars.ALARMPOPUP_TYPE.PHONE_LOG) // 전화 로그
                {
                    CheckPrevAlarmPopup();
                    CallLog log = (CallLog)this._objItem;

                    // Only GUBUN 1, 2 and 3 are handled here; any other value leaves the title,
                    // icon path and content empty.
                    switch (log.GUBUN)
                    {
                        case 1: // 발신
                            title = MessageConstant.Instance.POPUP_TITLE_PHONE_LOG_SEND;
                            imagePath = "\\Images\\ico4.png";
                            temp = new ResponseMessageView(log);
                            break;

                        case 2: // 수신
                            title = MessageConstant.Instance.POPUP_TITLE_PHONE_LOG_RECEIVE;
                            imagePath = "\\Images\\ico8.png";
                            temp = new ResponseMessageView(log);
                            break;

                        case 3:  // 통화 종료
                            title = MessageConstant.Instance.POPUP_TITLE_PHONE_LOG_OUT;
                            imagePath = "\\Images\\ico5.png";
                            // Only the call-ended case uses DisconnectView; send and receive both
                            // use ResponseMessageView and differ in title and icon alone.
                            temp = new DisconnectView(log);
                            break;
                    }
                }
                else if (this._alarmPopupType == EnumVars.ALARMPOPUP_TYPE.SMS_LOG) // SMS 로그
                {
                    CheckPrevAlarmPopup();
                    CallLog log = (CallLog)this._objItem;

                    // Both SMS cases build the same SMSReceiveAlarmPopupView and differ only in
                    // title and icon; GUBUN values other than 4 and 5 leave everything empty.
                    switch (log.GUBUN)
                    {
                        case 4: // SMS 발신
                            title = MessageConstant.Instance.POPUP_TITLE_SMS_LOG_SEND;
                            imagePath = "\\Images\\ico3.png";
                            temp = new SMSReceiveAlarmPopupView(log);
                            break;

                        case 5:// SMS 수신
                            title = MessageConstant.Instance.POPUP_TITLE_SMS_LOG_RECEIVE;
                            imagePath = "\\Images\\ico7.png";
                            temp = new SMSReceiveAlarmPopupView(log);
                            break;
                    }
                }
                else if (this._alarmPopupType == EnumVars.ALARMPOPUP_TYPE.INVITE_RECEIVE) // 초대
                {
                    CheckPrevAlarmPopup();

                    // Any other parameter type leaves the title empty, but the content below is
                    // still built.
                    if (EnumVars.PARAM_TYPE.CALLINVITE_RECEIVE == this._paramType)
                    {
                        title = MessageConstant.Instance.POPUP_TITLE_INVITERECEIVE_PRIVATE;
                    }
                    else if (EnumVars.PARAM_TYPE.PICK_UP == this._paramType)
                    {
                        title = MessageConstant.Instance.POPUP_TITLE_INVITERECEIVE_PUBLIC;
                    }

                    imagePath = "\\Images\\ico8.png";
                    // The two invite branches differ only in the last argument to
                    // InviteReceiveView, which is 0 here and 1 for INVITATION_RESPONSE.
                    temp = new InviteReceiveView((CallLog)this._objItem, this._paramType, 0);
                }
                else if (this._alarmPopupType == EnumVars.ALARMPOPUP_TYPE.INVITATION_RESPONSE)
                {
                    CheckPrevAlarmPopup();

                    if (EnumVars.PARAM_TYPE.CALLINVITE_RECEIVE == this._paramType)
                    {
                        title = MessageConstant.Instance.POPUP_TITLE_INVITERECEIVE_PRIVATE;
                    }
                    else if (EnumVars.PARAM_TYPE.PICK_UP == this._paramType)
                    {
                        title = MessageConstant.Instance.POPUP_TITLE_INVITERECEIVE_PUBLIC;
                    }

                    imagePath = "\\Images\\ico8.png";
                    temp = new InviteReceiveView((CallLog)this._objItem, this._paramType, 1);
                }
                else if (this._alarmPopupType == EnumVars.ALARMPOPUP_TYPE.RECEIVE_SMS) // 응답메시지 팝업
                {
                    CheckPrevAlarmPopup();
                    title = MessageConstant.Instance.POPUP_ALARM_TITLE_RESPONSE_MSG;
                    imagePath = "\\Images\\ico7.png";
                    temp = new SMSReceiveAlarmPopupView((CallLog)this._objItem);
                }
                else if (this._alarmPopupType == EnumVars.ALARMPOPUP_TYPE.BOOKING_PHONE) // 예약 전화 알람
                {
                    // The booking branches skip CheckPrevAlarmPopup, so a booking alarm never
                    // closes other popups; it can still be closed by a later call popup for the
                    // same peer, as described at AutoClose.
                    title = MessageConstant.Instance.POPUP_ALARM_TITLE_BOOKING_PHONE;
                    imagePath = "\\Images\\ico10.png";
                    temp = new PhoneReservationAlarmPopupView((ReservationItem)this._objItem);
                }
                else if (this._alarmPopupType == EnumVars.ALARMPOPUP_TYPE.BOOKING_SMS)     // 예약 SMS 알람
                {
                    title = MessageConstant.Instance.POPUP_ALARM_TITLE_BOOKING_SMS;
                    imagePath = "\\Images\\ico10.png";
                    temp = new SMSReservationAlarmPopupView((ReservationItem)this._objItem);
                }

                // The title, icon and content are applied once, after the branch has filled them
                // in.
                this.txtBlkTitle.Text = title;
                this.imgIcon.Source = new BitmapImage(new Uri(imagePath, UriKind.Relative));
                ui_cclContents.Content = temp;
            }
            catch (Exception ee)
            {
                // The error is logged and rethrown, so the constructor fails and the caller never
                // receives a half-built window.
                Logger.WriteErrorLog(this.GetType(), ee.Message, ee);
                throw ee;
            }
        }

        // Page Binding Method
        void PageBinding()
        {
            this.btn_Close.Click += OnWindowCloseButtonClick; //Poup Close Method
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// A null backing value is replaced by an empty string on first read, so callers never get
        /// null.
        /// </summary>
        public string ReturnValue
        {
            get
            {
                if (this._returnValue == null)
                {
                    this._returnValue = string.Empty;
                }
                return this._returnValue;
            }
            set { this._returnValue = value; }
        }
        #endregion

        void CheckPrevAlarmPopup()
        {
            // The cast limits this method to the CallLog-based types, which are the only branches
            // that call it.
            CallLog tempItem = (CallLog)this._objItem;

            foreach (System.Windows.Window tempWindow in System.Windows.Application.Current.Windows)
            {
                // A failure in one window is swallowed so the remaining windows are still checked.
                // For example, a booking popup whose item is a ReservationItem throws on the
                // CallLog cast in AutoClose.
                try
                {
                    // An exact type comparison is used, so only popups of exactly this class take
                    // part.
                    if (tempWindow.GetType() == typeof(AlarmMessagepopupView))
                    {
                        // Skipping the current instance keeps the new popup from closing itself.
                        if (tempWindow != this)
                        {
                            ((AlarmMessagepopupView)((Object)tempWindow)).AutoClose(tempItem, this._alarmPopupType);
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Closes through the same handler as the close button when the peers match. A new popup
        /// for peer A closes an older popup for A and leaves a popup for B open.
        /// </summary>
        public void AutoClose(CallLog _targetCall, EnumVars.ALARMPOPUP_TYPE _targetType)
        {
            CallLog myCall = (CallLog)this._objItem;

            if (_targetCall.PEER_ID == myCall.PEER_ID)
            {
                OnWindowCloseButtonClick(this, null);
            }
            
        }
    }
}
