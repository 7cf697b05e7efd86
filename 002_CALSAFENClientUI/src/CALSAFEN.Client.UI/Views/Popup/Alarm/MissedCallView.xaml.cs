/*
 * Shows a missed-call alarm inside the alarm popup window. The constructor stores the call log
 * entry, fills the text blocks from it, then subscribes to the popup's button event. Any button
 * press closes the hosting window with a true dialog result and the pressed button's name as
 * ReturnValue.
 */
using System.ComponentModel;
using System.Windows;

using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.UI.Common;
using CALSAFEN.Client.Libs.Util;
using System.Windows.Controls;

namespace CALSAFEN.Client.UI.Views.Popup.Alarm
{
    /// <summary>
    /// MissedCallView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MissedCallView : UC.PopupControlBase
    {
        #region Fields (UI)

        #endregion

        #region Fields (Non-UI)
        private CallLog _call = null;
        #endregion

        #region Constructors
        public MissedCallView(CallLog _call)
        {
            InitializeComponent();
            this._call = _call;

            this.PageInit();
            this.PageBinding();
        }
        #endregion

        #region Event Handlers
        private void PageInit()
        {
            // A null, empty or whitespace-only name falls back to the shared "contact does not
            // exist" message.
            txtBlkName.Text = string.IsNullOrWhiteSpace(_call.NAME) ? MessageConstant.Instance.CONTACT_NOT_EXIST : _call.NAME;
            txtBlkCompany.Text = _call.COMPANY_ID;
            txtBlkPhone.Text = CommonLibs.GetPhoneFormatted(_call.PEER_ID);
            txtBlkMsg.Text = MessageConstant.Instance.POPUP_ALARM_HEAD_MISSED;
            // tt is the AM/PM designator and hh is a 12-hour clock, so 14:05 renders as the
            // designator followed by 02:05.
            txtBlkCdate.Text = _call.CDATE.ToString("yyyy-MM-dd tt hh:mm");
        }

        private void PageBinding()
        {
            _popupVM.PopupButtonClick += new PropertyChangedEventHandler(this.OnButtonClick);
        }

        private void OnButtonClick(object s, PropertyChangedEventArgs e)
        {
            // The cast requires this control to sit inside an AlarmMessagepopupView; any other
            // host window throws InvalidCastException.
            AlarmMessagepopupView wnd = (AlarmMessagepopupView)Window.GetWindow(this.Parent);
            wnd.ReturnValue = e.PropertyName;
            wnd.DialogResult = true;
            wnd.Close();
        }
        #endregion

        #region Business logics
        #endregion
    }
}
