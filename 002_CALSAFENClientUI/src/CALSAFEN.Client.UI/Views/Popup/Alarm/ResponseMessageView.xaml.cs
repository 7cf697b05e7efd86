/*
 * Displays a call notice in the alarm popup, taking the caller name, company, formatted number,
 * call time and call duration from one call log entry. Any popup button closes the hosting
 * AlarmMessagepopupView with a true dialog result and the button's name as ReturnValue.
 */
using System;
using System.ComponentModel;
using System.Windows;

using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.UI.Common;
using CALSAFEN.Client.Libs.Util;

namespace CALSAFEN.Client.UI.Views.Popup.Alarm
{
    /// <summary>
    /// ResponseMessageView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ResponseMessageView : UC.PopupControlBase
    {
        #region Fields (UI)

        #endregion

        #region Fields (Non-UI)
        private CallLog _call = null;
        #endregion

        #region Constructors
        public ResponseMessageView(CallLog _call)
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
            txtBlkCdate.Text = _call.CDATE.ToString("yyyy-MM-dd tt hh:mm");
            // A null, empty or whitespace-only name shows the shared "contact does not exist" text
            // instead.
            txtName.Text = String.IsNullOrWhiteSpace(_call.NAME) ? MessageConstant.Instance.CONTACT_NOT_EXIST : _call.NAME;
            txtCompany.Text = _call.COMPANY_ID;
            txtPhone.Text = CommonLibs.GetPhoneFormatted(_call.PEER_ID);

            // DURATION is read as seconds, and TimeSpan's default format turns 125 into 00:02:05,
            // or 90000 into 1.01:00:00 once a full day is exceeded.
            TimeSpan duration_time = TimeSpan.FromSeconds(_call.DURATION);
            txtContent.Text = duration_time.ToString();
        }

        private void PageBinding()
        {
            _popupVM.PopupButtonClick += new PropertyChangedEventHandler(OnButtonClick);
        }

        private void OnButtonClick(object s, PropertyChangedEventArgs e)
        {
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
