/*
 * Drives the left pane of the SMS screen, sharing the SMSViewModel that the parent assigns as
 * DataContext; the parent calls PageInit and then PageBinding only after setting DataContext,
 * because both go through that cast. Recipients come in from the auto-search box or by dragging
 * contacts or groups onto the list. Changes to the active recipient list redraw the display name
 * and message log.
 */
using System;
using System.Windows.Controls;
using CALSAFEN.Client.UI.Common;
using CALSAFEN.Client.UI.UC;
using CALSAFEN.Client.UI.ViewModels;
using CALSAFEN.Client.UI.ViewModels.SMS;

namespace CALSAFEN.Client.UI.Views.SMS
{
    public partial class SMSLeftView : UserControlBase
    {
        public SMSLeftView()
        {
            InitializeComponent();
        }

        // NOTE: 이 페이지에 대한 초기 Display
        public void PageInit()
        {
            txtContent.Text = string.Empty;
            txtFrom.Text = Variables.Owner.PHONE;
            ((AutoSearchViewModel)SearchSMSTarget.DataContext).SearchContent = MessageConstant.Instance.BUTTON_ADD;


        }
        // NOTE: 바인딩 정의
        //데이터 바인딩 (부모페이지 바인딩 override)
        public void PageBinding()
        {
            // The SMSViewModel getter casts DataContext, so it must already hold an SMSViewModel
            // here, or this subscription throws.
            SMSViewModel.SetFocusButtonClick += OnSetFocus;

            SMSViewModel.ScreenActiveSMSListChanged += OnScreenActiveSMSListChanged;

            ((AutoSearchViewModel)SearchSMSTarget.DataContext).SearchEvent += OnSearchSMSTarget;
        }

        // NOTE: 화면의 ViewModel 객체
        public SMSViewModel SMSViewModel
        {
            get { return (SMSViewModel)DataContext; }
        }

        private void OnSetFocus(object sender, string e)
        {
            ((AutoSearchViewModel)SearchSMSTarget.DataContext).ClearText();
            SearchSMSTarget.SetFocus();
        }

        private void OnSearchSMSTarget(object sender, Libs.Models.SearchItem item)
        {
            // Uses the matched phone number when the search item has one; otherwise it uses the
            // raw typed text, such as a number that matched no contact.
            var AddValue = string.IsNullOrWhiteSpace(item.PhoneNumber) ? item.InputText : item.PhoneNumber;

            // The command decides whether the value may be added; a rejected value is dropped, and
            // the box is emptied either way.
            if (SMSViewModel.ScreenActiveSMSAddCommand.CanExecute(AddValue))
            {
                SMSViewModel.ScreenActiveSMSAddCommand.Execute(AddValue);
            }

            ((AutoSearchViewModel)SearchSMSTarget.DataContext).EmptyText();
        }

        private void OnScreenActiveSMSListChanged(object s, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // A conversation is shown only when exactly one recipient is active; zero or
                // several recipients clear the name and the log.
                if (SMSViewModel.ScreenActiveSMSList.Count != 1)
                {
                    SMSViewModel.DisplayName = string.Empty;
                    lstBoxContent.ItemsSource = new System.Collections.Generic.List<Libs.Models.CallLog>();
                }
                else
                {
                    var name = SMSViewModel.ScreenActiveSMSList[0].NAME;
                    // Defaults to the formatted peer id. The contact name replaces it unless the
                    // name is blank or equals the not-exist placeholder.
                    string displayname = Libs.Util.CommonLibs.GetPhoneFormatted(SMSViewModel.ScreenActiveSMSList[0].PEER_ID);
                    //display name

                    if (!string.IsNullOrWhiteSpace(name) && !name.Equals(MessageConstant.Instance.CONTACT_NOT_EXIST))
                    {
                        displayname = SMSViewModel.ScreenActiveSMSList[0].NAME;
                    }
                    SMSViewModel.DisplayName = displayname;

                    //display log
                    lstBoxContent.ItemsSource = Variables.CallLogService.GetSMSMsgLogList(SMSViewModel.ScreenActiveSMSList[0].PEER_ID, Libs.Common.EnumVars.SMS_GUBUN.ALL);
                    // The list ends up with its last entry selected and scrolled into view, so the
                    // bottom of the log is visible.
                    lstBoxContent.SelectedIndex = 0;
                    if (lstBoxContent.Items.Count > 0)
                    {
                        lstBoxContent.SelectedIndex = lstBoxContent.Items.Count - 1;
                        lstBoxContent.ScrollIntoView(lstBoxContent.SelectedItem);
                    }
                }

                // Keeps the last entry of the active recipient list selected.
                if (lstBoxSMSActiveSMSList.Items.Count > 0)
                {
                    lstBoxSMSActiveSMSList.SelectedIndex = lstBoxSMSActiveSMSList.Items.Count - 1;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so a failed refresh leaves the previous display
                // in place.
                Libs.Util.Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
            }
        }

        /// <summary>
        /// Drag format keys; they must match the keys used by whatever starts the drag.
        /// </summary>
        private string CONTACT_DRAG_DATA = "CONTACT";
        private string GROUP_DRAG_DATA = "GROUP";
        private void ListBox_Drop(object sender, System.Windows.DragEventArgs e)
        {
            // Contact 
            if (e.Data.GetDataPresent(CONTACT_DRAG_DATA))
            {
                var items = e.Data.GetData(CONTACT_DRAG_DATA) as System.Collections.Generic.List<Libs.Models.Contact>;
                if (items == null)
                {
                    return;
                }

                foreach (var item in items)
                {
                    // Contacts with no selected phone are skipped; each other contact triggers one
                    // quick-SMS call with its number.
                    if (item.SelectPhone == null) continue;
                    Variables.MainWindow.OnQuickSMS(this, new System.ComponentModel.PropertyChangedEventArgs(item.SelectPhone.PHONENUM));
                }
            }
            // Group 
            if (e.Data.GetDataPresent(GROUP_DRAG_DATA))
            {
                var item = e.Data.GetData(GROUP_DRAG_DATA) as Libs.Models.ContactGroup;
                Variables.MainWindow.OnDragDropSMSbyGroup(item._ID);
            }
        }

        private void ListBox_DragEnter(object sender, System.Windows.DragEventArgs e)
        {
            // Refuses the drop when neither format is present or when the drag came from this same
            // element.
            if ((!e.Data.GetDataPresent(CONTACT_DRAG_DATA) && !e.Data.GetDataPresent(GROUP_DRAG_DATA)) || sender == e.Source)
            {
                e.Effects = System.Windows.DragDropEffects.None;
            }
        }
    }
}
