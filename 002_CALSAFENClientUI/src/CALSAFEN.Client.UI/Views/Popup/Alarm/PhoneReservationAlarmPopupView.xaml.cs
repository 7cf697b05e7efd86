/*
 * Shows a due phone reservation in the alarm popup and lets the user edit its memo. The
 * constructor fills the fields from the reservation item, then subscribes to the popup's button
 * event. It looks up the contact's company through ContactService only when a contact id is set.
 * Pressing "Update" saves the trimmed memo before the hosting window closes, and every button
 * reports its name through ReturnValue.
 */
using System.ComponentModel;
using System.Windows;

using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Service;
using CALSAFEN.Client.Libs.Util;
using CALSAFEN.Client.UI.Common;


namespace CALSAFEN.Client.UI.Views.Popup.Alarm
{
    using Contact = CALSAFEN.Client.Libs.Models.Contact;
    /// <summary>
    /// PhoneReservationAlarmPopupView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PhoneReservationAlarmPopupView : UC.PopupControlBase
    {
        #region Fields (UI)

        #endregion

        #region Fields (Non-UI)
        private ReservationItem _item = null;

        private ContactService _contactservice = new ContactService();
        /// <summary>
        /// Starts as an empty Contact, so the field is not null even when no lookup happens.
        /// </summary>
        private Contact _contact = new Contact();

        #endregion

        #region Constructors
        public PhoneReservationAlarmPopupView(ReservationItem _item)
        {
            InitializeComponent();
            this._item = _item;

            this.PageInit();
            this.PageBinding();
        }
        #endregion

        #region Event Handlers
        private void PageInit()
        {
            txtBlkName.Text = _item.NAME;
            // A contact id of 0 means there is no linked contact, so no lookup is made and the
            // company stays blank.
            if (_item.CONTACT_ID == 0)
            {
                txtBlkCompany.Text = "";
            }
            else
            {
                _contact = _contactservice.GetContact(_item.CONTACT_ID);
                txtBlkCompany.Text = _contact.COMPANY;
            }
            txtBlkPhone.Text = CommonLibs.GetPhoneFormatted(_item.PEER_ID);
            // Shows the moment the alarm is displayed, not a time stored on the reservation.
            txtBlkCdate.Text = System.DateTime.Now.ToString("yyyy-MM-dd tt hh:mm");

            txtContent.Text = _item.RESERV_TXT;
        }

        private void PageBinding()
        {
            _popupVM.PopupButtonClick += new PropertyChangedEventHandler(this.OnButtonClick);
        }

        private void OnButtonClick(object s, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Update"))
            {
                // Trim removes surrounding whitespace, so a memo made only of spaces is saved as
                // an empty string.
                Variables.ReservationService.SaveMemo(_item.RESERV_ID, txtContent.Text.Trim());
            }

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
