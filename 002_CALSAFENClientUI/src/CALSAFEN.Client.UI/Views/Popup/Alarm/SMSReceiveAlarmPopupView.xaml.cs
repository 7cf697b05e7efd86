/*
 * Shows a received SMS in the alarm popup with the sender's details and the message body. It
 * creates its own AlarmPopupViewModel, makes it the DataContext and listens to that model's button
 * event rather than _popupVM. A button press closes the hosting window with a true dialog result
 * and the button's name as ReturnValue.
 */
using System.ComponentModel;
using System.Windows;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.UI.Common;
using CALSAFEN.Client.UI.ViewModels.Popup.Alarm;
using CALSAFEN.Client.Libs.Util;


namespace CALSAFEN.Client.UI.Views.Popup.Alarm
{
    /// <summary>
    /// SMSReceiveAlarmPopupView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SMSReceiveAlarmPopupView : UC.PopupControlBase
    {
        #region Fields (UI)

        #endregion

        #region Fields (Non-UI)
        private CallLog _call = null;
        protected AlarmPopupViewModel _alarmPopupViewModel;
        #endregion

        #region Constructors
        public SMSReceiveAlarmPopupView(CallLog _call)
        {
            InitializeComponent();
            this._call = _call;

            // PageInit must run first because it creates the view model that PageBinding
            // subscribes to; in the other order the subscription would throw
            // NullReferenceException.
            this.PageInit();
            this.PageBinding();
        }
        #endregion

        #region Event Handlers
        private void PageInit()
        {
            _alarmPopupViewModel = new AlarmPopupViewModel();
            DataContext = _alarmPopupViewModel;

            txtBlkName.Text = string.IsNullOrWhiteSpace(_call.NAME) ? MessageConstant.Instance.CONTACT_NOT_EXIST : _call.NAME;
            txtBlkCompany.Text = _call.COMPANY_ID;
            txtBlkPhone.Text = CommonLibs.GetPhoneFormatted(_call.PEER_ID);
            txtBlkCdate.Text = _call.CDATE.ToString("yyyy-MM-dd tt hh:mm");
            txtContent.Text = _call.SMS_MSG;
        }

        private void PageBinding()
        {
            _alarmPopupViewModel.PopupButtonClick += new PropertyChangedEventHandler(this.OnButtonClick);
        }

        private void OnButtonClick(object s, PropertyChangedEventArgs e)
        {
            // Window.GetWindow returns the window that contains the parent element, and the cast
            // fails if that window is not an AlarmMessagepopupView.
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
