/*
 * Code-behind for the SMS screen's right pane, which wires the SMS view model, two paging
 * controls, the search boxes and the contact tab together. PageBinding subscribes every handler
 * and builds one contact view model and one paging model shared by the favorites and address-book
 * views. Searches, type switches and deletes end by setting CurrentPage on the paging model of the
 * active list. OnPropertyChanged turns that change into a TryPageChange request, and
 * OnPageChangeCompleted writes the returned row count back and clamps the page.
 */
using CALSAFEN.Client.Libs.Common;
using static CALSAFEN.Client.Libs.Common.EnumVars;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Util;
using CALSAFEN.Client.UI.Common;
using CALSAFEN.Client.UI.UC;
using CALSAFEN.Client.UI.ViewModels;
using CALSAFEN.Client.UI.ViewModels.Contact;
using CALSAFEN.Client.UI.ViewModels.SMS;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Threading;

namespace CALSAFEN.Client.UI.Views.SMS
{
    /// <summary>
    /// SMSRightView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SMSRightView : UserControlBase
    {
        public SMSRightView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the label text of the booking popup search box; it casts that control's
        /// DataContext, so it needs an AutoSearchViewModel there.
        /// </summary>
        public void PageInit()
        {
            ((AutoSearchViewModel)BookingPopupSearchControl.DataContext).SearchContent = MessageConstant.Instance.BUTTON_RESERVATION;
        }

        // View 단에서 Binding을 수행
        public void PageBinding()
        {
            try
            {
                // Both paging models report to the same handler, which uses
                // SMSViewModel.SearchType to decide which page number to request.
                this.smsPagingView.pagingVM.PropertyChanged += OnPropertyChanged;
                this.smsReservationPagingView.pagingVM.PropertyChanged += OnPropertyChanged;

                SMSViewModel.GubunButtonClick += OnSearchGubun;
                SMSViewModel.SearchTypeButtonClick += OnSearchType;
                SMSViewModel.ShowReservationPopupButtonClick += OnShowReservationPopup;
                SMSViewModel.PageChangeCompleted += OnPageChangeCompleted;
                SMSViewModel.DeleteCheckedItemsButtonClick += OnDeleteCheckedItem;
                SMSViewModel.SendSMSCheckedItemsButtonClick += OnSendSMSCheckedItem;
                
                // Quick-action buttons go straight to main-window handlers, so
                // Variables.MainWindow must already be set when this runs.
                SMSViewModel.QuickSMSButtonClick += Variables.MainWindow.OnQuickSMS;
                SMSViewModel.QuickMemoButtonClick += Variables.MainWindow.OnQuickMemo;
                SMSViewModel.QuickDialButtonClick += Variables.MainWindow.OnQuickDial;
                SMSViewModel.QuickContactButtonClick += Variables.MainWindow.OnQuickContact;

                // 팝업 예약 
                ((AutoSearchViewModel)this.BookingPopupSearchControl.DataContext).SearchEvent += OnBookingPopupSearchEvent;

                // One paging model is shared by the favorites and contact views, so paging in
                // either tab moves the same page state.
                var pagingVM = new PagingViewModel();
                ((CALSAFEN.Client.UI.Views.Common.FavoriteCommonView)this.FavoriteView).contactPagingView.SetDataContext(pagingVM);
                ((CALSAFEN.Client.UI.Views.Common.ContactCommonView)this.ContactView).contactPagingView.SetDataContext(pagingVM);

                var searchVM = (AutoSearchViewModel)this.SearchControl.DataContext;
                searchVM.SearchType = SEARCH_TYPE.SMS;
                searchVM.SearchEvent += OnSearchEvent;

                // One contact view model is shared by both contact views, the contact tab and
                // SMSViewModel, and it is given the shared search and paging models.
                var contactVM = new ContactViewModel(true);
                ((CALSAFEN.Client.UI.Views.Common.FavoriteCommonView)this.FavoriteView).DataContext = contactVM;
                ((CALSAFEN.Client.UI.Views.Common.ContactCommonView)this.ContactView).DataContext = contactVM;
                contactVM.SearchVM = searchVM;
                contactVM.PagingVM = pagingVM;

                SMSViewModel.ContactVM = contactVM;
                contactTab.DataContext = contactVM;
            }
            catch (Exception ex)
            {
                // Errors are only logged, so a failure partway leaves the handlers before it
                // subscribed and the ones after it not.
                Logger.WriteErrorLog(GetType(), ex.Message, ex);
            }
        }

        #region Property
        public SMSViewModel SMSViewModel
        {
            // Every handler reads the view model through this cast, which throws if DataContext
            // holds another type.
            get { return (SMSViewModel)this.DataContext; }
        }
        #endregion

        #region Event
        private void OnPropertyChanged(object s, PropertyChangedEventArgs e)
        {
            try
            {
                // Only page-number changes matter here; other paging properties such as the row
                // count are ignored.
                if (!e.PropertyName.Equals("CurrentPage", StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }

                switch (SMSViewModel.SearchType)
                {
                    case SEARCH_TYPE.SMS:
                        SMSViewModel.TryPageChange(smsPagingView.pagingVM.CurrentPage);
                        break;
                    case SEARCH_TYPE.SMS_RESERV:
                        SMSViewModel.TryPageChange(smsReservationPagingView.pagingVM.CurrentPage);
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(GetType(), ex.ToString(), ex);
                // The exception is logged and rethrown, so it still reaches whoever set
                // CurrentPage.
                throw ex;
            }
        }
        #endregion

        #region Method
        /// <summary>
        /// Triggers a query indirectly: setting CurrentPage on the active paging model leads to
        /// OnPropertyChanged, which calls TryPageChange; for any other search type nothing happens.
        /// </summary>
        public void OnSearch(int _page)
        {
            switch (SMSViewModel.SearchType)
            {
                case SEARCH_TYPE.SMS:
                    this.smsPagingView.pagingVM.CurrentPage = _page;
                    break;
                case SEARCH_TYPE.SMS_RESERV:
                    this.smsReservationPagingView.pagingVM.CurrentPage = _page;
                    break;
                default:
                    break;
            }
        }

        private void OnBookingPopupSearchEvent(object sender, SearchItem item)
        {
            ((AutoSearchViewModel)this.BookingPopupSearchControl.DataContext).ClearText();

            // If the search item has no phone number, the typed text is used both as the number
            // and inside a new SearchItem. Only an "ok" result from the reservation popup reloads
            // page 1.
            string resultDialog = DialogUtil.ContentReservationPopupShow(CONTENTPOPUP_TYPE.BOOKING_SMS, item.ExtraKey01, string.IsNullOrWhiteSpace(item.PhoneNumber) ?item.InputText : item.PhoneNumber, string.IsNullOrWhiteSpace(item.PhoneNumber) ? new SearchItem() { PhoneNumber = item.InputText } : item, MEMOPOPUP_TYPE.EMPTY);
            if (resultDialog.Equals("ok", StringComparison.OrdinalIgnoreCase))
            {
                OnSearch(1);
            }

            // Focus goes back to the reservation grid whether the popup was confirmed or not.
            this.dgReservationLog.Focus();
        }

        //골라서 찾기 이벤트
        private void OnSearchEvent(object sender, SearchItem item)
        {
            // Stays -1 only for a search type with no paging model, and OnSearch ignores that
            // type.
            int targetPage = -1;
            // A chosen phone number takes priority over the raw typed text.
            string inputText = string.IsNullOrWhiteSpace(item.PhoneNumber) ? item.InputText : item.PhoneNumber;

            switch (SMSViewModel.SearchType)
            {
                case SEARCH_TYPE.SMS:
                    targetPage = smsPagingView.pagingVM.CurrentPage;
                    break;
                case SEARCH_TYPE.SMS_RESERV:
                    targetPage = smsReservationPagingView.pagingVM.CurrentPage;
                    break;
                default:
                    break;
            }
            //현재 입력된 키워드와 새로 들어온 문자열이 다른지 체크
            if (SMSViewModel.KeyWord != inputText)
            {
                SMSViewModel.KeyWord = inputText;
                targetPage = 1;
            }

            OnSearch(targetPage);
        }

        private void OnSearchGubun(object s, RoutedEventArgs e)
        {
            OnSearch(1);
        }

        private void OnSearchType(object s, RoutedEventArgs e)
        {
            ((AutoSearchViewModel)this.SearchControl.DataContext).ClearText();
            // The old search text is cleared before page 1 of the newly chosen list type is
            // loaded.
            OnSearch(1);
        }

        private void OnShowReservationPopup(object s, ReservationItem e)
        {
            // Reopens the booking popup for an existing reservation by passing only its RESERV_ID
            // as ExtraKey01; the item has no phone number, so the InputText branch is taken.
            OnBookingPopupSearchEvent(this, new SearchItem
            {
                ExtraKey01 = e.RESERV_ID
            });
        }

        private void OnPageChangeCompleted(object s, PropertyChangedEventArgs e)
        {
            // Runs on the UI thread through the Dispatcher because the paging models are bound to
            // controls.
            this.Dispatcher.Invoke(DispatcherPriority.Normal,
                new Action(
                    () =>
                    {
                        PagingView view = null;

                        if (SMSViewModel.SearchType == SEARCH_TYPE.SMS)
                        {
                            view = smsPagingView;
                        }
                        else if (SMSViewModel.SearchType == SEARCH_TYPE.SMS_RESERV)
                        {
                            view = smsReservationPagingView;
                        }

                        // PropertyName carries the total row count as a decimal string; the count
                        // is written only when it changed.
                        if (view.pagingVM.TotalRowCnt != int.Parse(e.PropertyName))
                        {
                            view.pagingVM.TotalRowCnt = int.Parse(e.PropertyName);

                            // If the new total leaves fewer pages, for example page 5 of what is
                            // now 3 pages, the page is moved to the last one, and that CurrentPage
                            // change goes through OnPropertyChanged again.
                            if (view.pagingVM.CurrentPage > view.pagingVM.TotalPageNum)
                            {
                                view.pagingVM.CurrentPage = view.pagingVM.TotalPageNum;
                            }
                        }
                    }
                    )
            );
        }

        private void OnDeleteCheckedItem(object s, RoutedEventArgs e)
        {
            if (SMSViewModel.SearchType == SEARCH_TYPE.SMS)
            {
                // Only checked rows are deleted, and the current page number is passed on with
                // them.
                var deleteLst = SMSViewModel.SMSList.Where(x => x.IsSelected).ToList();
                // With nothing checked, a notice is shown instead of a confirmation.
                if (deleteLst.Count > 0)
                {
                    if (DialogUtil.Confirm(MessageConstant.Instance.POPUP_CONFIRM_DELETE, MessageConstant.Instance.POPUP_CONFIRM_DELETE_TITLE))
                    {
                        SMSViewModel.TryDeleteItem(deleteLst, smsPagingView.pagingVM.CurrentPage);
                    }
                }
                else
                {
                    DialogUtil.MessageBoxShow(MessageConstant.Instance.POPUP_SELECT_NOITEM_BODY, MessageConstant.Instance.POPUP_SELECT_NOITEM_TITLE);
                }
            }
            else if (SMSViewModel.SearchType == SEARCH_TYPE.SMS_RESERV)
            {
                var deleteLst = SMSViewModel.SMSReservationList.Where(x => x.IsSelected).ToList();
                if (deleteLst.Count > 0)
                {
                    if (DialogUtil.Confirm(MessageConstant.Instance.POPUP_CONFIRM_DELETE, MessageConstant.Instance.POPUP_CONFIRM_DELETE_TITLE))
                    {
                        SMSViewModel.TryDeleteReservationItem(deleteLst, smsReservationPagingView.pagingVM.CurrentPage);
                    }
                }
                else
                {
                    DialogUtil.MessageBoxShow(MessageConstant.Instance.POPUP_SELECT_NOITEM_BODY, MessageConstant.Instance.POPUP_SELECT_NOITEM_TITLE);
                }
            }
        }

        private void OnSendSMSCheckedItem(object s, RoutedEventArgs e)
        {
            // The list stays null when the search type is neither SMS nor SMS_RESERV, and that
            // null is passed on.
            List<string> SMSPhoneLst = null;

            if (SMSViewModel.SearchType == SEARCH_TYPE.SMS)
            {
                // Recipients are the PEER_ID values of the checked rows, in list order.
                SMSPhoneLst = SMSViewModel.SMSList.Where(x => x.IsSelected).Select(x => x.PEER_ID).ToList();
            }
            else if (SMSViewModel.SearchType == SEARCH_TYPE.SMS_RESERV)
            {
                SMSPhoneLst = SMSViewModel.SMSReservationList.Where(x => x.IsSelected).Select(x => x.PEER_ID).ToList();
            }

            // Clears the select-all flag before the numbers are handed to the SMS compose screen.
            SMSViewModel.IsAllChecked = false;
            SMSViewModel.ScreenActiveSMSAdd(SMSPhoneLst);
        }

        // 상단 연락처탭(즐겨찾기,주소록)을 화면이 열릴 때 읽는다
        private void smsRightView_Loaded(object sender, RoutedEventArgs e)
        {
            // Loads whichever contact tab is currently selected, using the contact view model that
            // PageBinding placed on SMSViewModel.
            SMSViewModel.ContactVM.TabBind(SMSViewModel.ContactVM.TabSelectedIndex);
        }
        #endregion
    }
}
