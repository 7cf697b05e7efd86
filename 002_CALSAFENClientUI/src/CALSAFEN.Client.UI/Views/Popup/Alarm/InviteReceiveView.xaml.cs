/*
 * Shows an incoming-invite or pick-up popup for a call log entry, choosing which of two grid pairs
 * to show from the parameter type and a numeric flag. It then fills in the name, company,
 * formatted phone and the current time. A popup button press closes the hosting alarm window,
 * passing the button's PropertyName back as ReturnValue with DialogResult true.
 */
using static CALSAFEN.Client.Libs.Common.EnumVars;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Util;
using CALSAFEN.Client.UI.Common;
using CALSAFEN.Client.UI.UC;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace CALSAFEN.Client.UI.Views.Popup.Alarm
{
    /// <summary>
    /// InviteReceiveView.xaml 에 대한 상호 작용 논리
    /// </summary>
    public partial class InviteReceiveView : PopupControlBase
    {
        private CallLog _call = null;
        // Param Type
        private PARAM_TYPE _paramType;
        /// <summary>
        /// Only compared with 1: the value 1 selects the blacklist grid of each pair, and any other
        /// value selects the normal grid.
        /// </summary>
        private int _btype;

        public InviteReceiveView(CallLog _call, PARAM_TYPE _paramType, int _type)
        {
            InitializeComponent();

            this._call = _call;

            this._paramType = _paramType;

            _btype = _type;

            PageInit();

            PageBinding();
        }

        private void PageInit()
        {
            // For any other parameter type, neither pair's visibility is changed, so those grids
            // keep their XAML settings.
            if(_paramType == PARAM_TYPE.CALLINVITE_RECEIVE)
            {
                if(_btype != 1)
                {
                    this.grd_PhoneBlackList.Visibility = Visibility.Collapsed;
                    this.grd_Phone.Visibility = Visibility.Visible;
                }
                else
                {
                    this.grd_Phone.Visibility = Visibility.Collapsed;
                    this.grd_PhoneBlackList.Visibility = Visibility.Visible;
                }
               
            }else if(_paramType == PARAM_TYPE.PICK_UP)
            {
                if(_btype != 1)
                {
                    this.grd_BlackList.Visibility = Visibility.Collapsed;
                    this.grd_Mainphone.Visibility = Visibility.Visible;
                }
                else
                {
                    this.grd_Mainphone.Visibility= Visibility.Collapsed;
                    this.grd_BlackList.Visibility = Visibility.Visible;
                }
               
            }
            this.txtName.Text = string.IsNullOrWhiteSpace(_call.NAME) ? MessageConstant.Instance.CONTACT_NOT_EXIST : _call.NAME;
            this.txtCompany.Text = _call.COMPANY_ID;
            this.txtPhone.Text = CommonLibs.GetPhoneFormatted(_call.PEER_ID);
            // Uses the time the popup is built, not the call's CDATE, in a 12-hour format with the
            // AM/PM designator.
            this.txtBlkCdate.Text = DateTime.Now.ToString("yyyy-MM-dd tt hh:mm");
        }

        private void PageBinding()
        {
            _popupVM.PopupButtonClick += OnButtonClick;                        
        }

        private void OnButtonClick(object s, PropertyChangedEventArgs e)
        {                   
            // Result
            AlarmMessagepopupView parentWin = (AlarmMessagepopupView)Window.GetWindow(this.Parent);
            // Every button press closes the dialog, and the caller learns which button was pressed
            // only from e.PropertyName.
            parentWin.ReturnValue = e.PropertyName;
            parentWin.DialogResult = true;
            parentWin.Close();
        }
    }
}
