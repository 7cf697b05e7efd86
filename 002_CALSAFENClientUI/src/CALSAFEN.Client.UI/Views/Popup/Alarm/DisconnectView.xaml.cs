/*
 * Shows a call log entry in an alarm popup, filling its call time, name (or a fallback text when
 * the name is blank), company, formatted phone and a fixed disconnect message. A popup button
 * press closes the hosting alarm window, passing the button's PropertyName back as ReturnValue
 * with DialogResult true.
 */
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Util;
using CALSAFEN.Client.UI.Common;
using CALSAFEN.Client.UI.UC;
using CALSAFEN.Client.UI.ViewModels.Popup;
using System.ComponentModel;
using System.Windows;

namespace CALSAFEN.Client.UI.Views.Popup.Alarm
{
    /// <summary>
    /// DisconnectView.xaml 에 대한 상호 작용 논리
    /// </summary>
    public partial class DisconnectView : PopupControlBase
    {
        private CallLog _call = null;        

        public DisconnectView(CallLog _call)
        {
            InitializeComponent();

            this._call = _call;

            // PageInit reads _call, so the field must be set first, and InitializeComponent must
            // run before it so the named text controls exist.
            PageInit();

            PageBinding();
        }

        private void PageInit()
        {
            // The hour uses a 12-hour clock after the AM/PM designator, so 14:05 shows as 02:05.
            this.txtBlkCallTime.Text = _call.CDATE.ToString("yyyy-MM-dd tt hh:mm");
            this.txtName.Text = string.IsNullOrWhiteSpace(_call.NAME) ? MessageConstant.Instance.CONTACT_NOT_EXIST : _call.NAME;
            this.txtCompany.Text = _call.COMPANY_ID;
            this.txtPhone.Text = CommonLibs.GetPhoneFormatted(_call.PEER_ID);
            this.txtMsg.Text = MessageConstant.Instance.POPUP_ALARM_MSG_DISCONNECT;
        }

        private void PageBinding()
        {
            _popupVM.PopupButtonClick += OnButtonClick;
        }

        private void OnButtonClick(object s, PropertyChangedEventArgs e)
        {
            // Result
            AlarmMessagepopupView parentWin = (AlarmMessagepopupView)Window.GetWindow(this.Parent);
            parentWin.ReturnValue = e.PropertyName;
            parentWin.DialogResult = true;
            parentWin.Close();
        }
    }
}
