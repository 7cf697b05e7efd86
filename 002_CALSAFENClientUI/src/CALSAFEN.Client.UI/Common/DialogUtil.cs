/*
 * Opens the application's popup windows and hands back what the user chose. Message, confirm,
 * contact-add, reservation and alarm popups are shown with ShowDialog, so each call blocks until
 * its window closes; the memo popup alone uses Show and reports through its callback. Reservation
 * and alarm popups return the window's ReturnValue string, and every alarm goes through ShowAlarm.
 */
using CALSAFEN.Client.Libs.Common;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.UI.Views.Popup.Alarm;
using CALSAFEN.Client.UI.Views.Popup.Content;
using CALSAFEN.Client.UI.Views.Popup.Message;
using System;

namespace CALSAFEN.Client.UI.Common
{
    /// <summary>
    /// 팝업 창을 띄우고, 누른 버튼의 단어를 돌려준다.
    /// </summary>
    public static class DialogUtil
    {
        public static void AlertMessageBoxShow(string message, string title = "")
        {
            new MessagepopupView(EnumVars.MESSAGEPOPUP_TYPE.ALERT, message, title).ShowDialog();
        }

        public static void MessageBoxShow(string message, string title)
        {
            new MessagepopupView(EnumVars.MESSAGEPOPUP_TYPE.MESSAGE, message, title).ShowDialog();
        }

        public static bool Confirm(string message, string title = "")
        {
            // ShowDialog returns a nullable bool; comparing with true turns both false and null, a
            // window closed without a result, into false.
            return new MessagepopupView(EnumVars.MESSAGEPOPUP_TYPE.CONFIRM, message, title).ShowDialog() == true;
        }

        public static bool Confirm(EnumVars.CONFIRM_TYPE type)
        {
            // REMOVE asks the delete question; every other CONFIRM_TYPE gets the cancel question.
            return Confirm(type == EnumVars.CONFIRM_TYPE.REMOVE ? MessageConstant.Instance.POPUP_CONFIRM_DELETE : MessageConstant.Instance.POPUP_CONFIRM_CANCEL,
                MessageConstant.Instance.POPUP_ALARM_TITLE);
        }

        public static void ContactAddPopUpShow(string phone, Action<bool> callback)
        {
            new ContentMessagepopupView(EnumVars.CONTENTPOPUP_TYPE.CONTACT, phone, callback).ShowDialog();
        }

        /// <summary>
        /// 메모 창은 모달이 아니다. 창이 닫히면 callback 이 불린다.
        /// </summary>
        public static void ContentMemoPopupShow(string phone, EnumVars.MEMOPOPUP_TYPE type, Action<bool> callback)
        {
            // Returns at once, so the memo is not yet saved when this method returns.
            new ContentMessagepopupView(EnumVars.CONTENTPOPUP_TYPE.MEMO, phone, type, callback).Show();
        }

        /// <summary>
        /// 전화(BOOKING_PHONE) 또는 문자(BOOKING_SMS) 예약 창. 저장하면 "ok" 를 돌려준다.
        /// </summary>
        public static string ContentReservationPopupShow(EnumVars.CONTENTPOPUP_TYPE type, long reservId, string phone = null, SearchItem item = null, EnumVars.MEMOPOPUP_TYPE memoType = EnumVars.MEMOPOPUP_TYPE.MODIFY)
        {
            var popup = new ContentMessagepopupView(type, reservId, phone, item, memoType);
            popup.ShowDialog();
            // ReturnValue is read only after the modal window has closed, so it holds the window's
            // final value.
            return popup.ReturnValue;
        }

        public static string InviteReceiveAlarmPopupShow(CallLog call, EnumVars.PARAM_TYPE type)
        {
            return ShowAlarm(EnumVars.ALARMPOPUP_TYPE.INVITE_RECEIVE, call, type);
        }

        public static string MissedAlarmPopupShow(CallLog call)
        {
            return ShowAlarm(EnumVars.ALARMPOPUP_TYPE.OUT, call);
        }

        public static string ReceiveSMSAlarmPopupShow(CallLog call)
        {
            return ShowAlarm(EnumVars.ALARMPOPUP_TYPE.RECEIVE_SMS, call);
        }

        /// <summary>
        /// 예약 알림: 예약의 종류(전화/문자)에 맞는 알림 창
        /// </summary>
        public static string ReservationAlarmPopupShow(EnumVars.ALARMPOPUP_TYPE type, ReservationItem item)
        {
            // The kind comes from item.TYPE alone: a reservation whose TYPE equals
            // EnumVars.CALL_TYPE.SMS gets BOOKING_SMS, any other gets BOOKING_PHONE.
            return ShowAlarm(item.TYPE == (int)EnumVars.CALL_TYPE.SMS ? EnumVars.ALARMPOPUP_TYPE.BOOKING_SMS : EnumVars.ALARMPOPUP_TYPE.BOOKING_PHONE, item);
        }

        private static string ShowAlarm(EnumVars.ALARMPOPUP_TYPE type, object item, EnumVars.PARAM_TYPE paramType = EnumVars.PARAM_TYPE.NONE)
        {
            // The item is passed as object, a CallLog or a ReservationItem depending on the
            // caller; paramType stays NONE except for the invite alarm.
            var popup = new AlarmMessagepopupView(type, item, paramType);
            popup.ShowDialog();
            return popup.ReturnValue;
        }
    }
}
