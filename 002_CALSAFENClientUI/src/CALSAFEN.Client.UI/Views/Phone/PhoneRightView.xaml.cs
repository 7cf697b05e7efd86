/*
 * Code-behind for the right-hand panel of the phone screen: it connects the PhoneViewModel's
 * button and paging events to handlers and reloads phone or reservation lists through two separate
 * paging views. Handlers never load data directly; they set CurrentPage on the paging view model
 * of the active SearchType, and OnPropertyChanged turns that change into
 * PhoneViewModel.TryPageChange. When a page finishes loading, PageChangeCompleted brings back the
 * total row count, which updates the pager and pulls CurrentPage back inside the new page range.
 * PageBinding also builds one ContactViewModel and one PagingViewModel shared by the favorites and
 * contact tabs. PageBinding has to run before the Loaded handler, which reads the ContactVM it
 * assigns.
 */
using CALSAFEN.Client.Libs.Common;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Util;
using CALSAFEN.Client.UI.Common;
using CALSAFEN.Client.UI.UC;
using CALSAFEN.Client.UI.ViewModels;
using CALSAFEN.Client.UI.ViewModels.Contact;
using CALSAFEN.Client.UI.ViewModels.Phone;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace CALSAFEN.Client.UI.Views.Phone
{
    /// <summary>
    /// PhoneRightView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PhoneRightView : UserControlBase
    {
        #region Constructor
        public PhoneRightView()
        {
            this.InitializeComponent();
        }
        #endregion

        #region CustomEvent

        #endregion

        #region Events

        #endregion

        #region Interface
        /// <summary>
        /// Puts the reservation button label into the booking popup's search control as its search
        /// content.
        /// </summary>
        public void PageInit()
        {
            ((AutoSearchViewModel)BookingPopupSearchControl.DataContext).SearchContent = MessageConstant.Instance.BUTTON_RESERVATION;
        }

        /// <summary>
        /// Attaches every handler with +=, so each call adds another subscription of each handler.
        /// </summary>
        public void PageBinding()
        {
            try
            {
                // Both pagers report to one handler, which picks the pager by the current
                // SearchType rather than by sender.
                phonePagingView.pagingVM.PropertyChanged += this.OnPropertyChanged;
                phoneReservationPagingView.pagingVM.PropertyChanged += this.OnPropertyChanged;

                // 전역 이벤트 핸들러
                PhoneViewModel.GubunButtonClick += this.OnSearchGubun;
                PhoneViewModel.SearchTypeButtonClick += this.OnSearchType;
                PhoneViewModel.ShowReservationPopupButtonClick += this.OnShowReservationPopup;
                PhoneViewModel.PageChangeCompleted += this.OnPageChangeCompleted;
                PhoneViewModel.DeleteCheckedItemsButtonClick += this.OnDeleteCheckedItem;
                // 퀵버튼 실행
                PhoneViewModel.QuickDialButtonClick += Variables.MainWindow.OnQuickDial;
                PhoneViewModel.QuickSMSButtonClick += Variables.MainWindow.OnQuickSMS;
                PhoneViewModel.QuickMemoButtonClick += Variables.MainWindow.OnQuickMemo;
                PhoneViewModel.QuickContactButtonClick += Variables.MainWindow.OnQuickContact;

                ((AutoSearchViewModel)BookingPopupSearchControl.DataContext).SearchEvent += this.OnBookingPopupSearchEvent;

                // A single PagingViewModel serves both the favorites and contact pagers, so the
                // two tabs share page state.
                var pagingVM = new PagingViewModel();
                FavoriteView.contactPagingView.SetDataContext(pagingVM);
                ContactView.contactPagingView.SetDataContext(pagingVM);

                // 검색용 ViewModel
                var searchVM = (AutoSearchViewModel)SearchControl.DataContext;
                searchVM.SearchType = EnumVars.SEARCH_TYPE.PHONE;

                // One ContactViewModel backs the favorites view, the contact view and contactTab,
                // and is stored on PhoneViewModel.ContactVM for phoneRightView_Loaded to use.
                var contactVM = new ContactViewModel(isOtherMenuAddin: true);
                FavoriteView.DataContext = contactVM;
                ContactView.DataContext = contactVM;

                contactVM.SearchVM = searchVM;
                contactVM.PagingVM = pagingVM;


                PhoneViewModel.ContactVM = contactVM;
                contactTab.DataContext = contactVM;

                // Subscribed last, after contactVM already holds searchVM.
                searchVM.SearchEvent += this.OnSearchEvent;
            }
            catch (Exception ex)
            {
                // The error is only logged; any subscriptions made before the failure remain
                // attached.
                Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
            }
        }

        #endregion

        #region Properties
        public PhoneViewModel PhoneViewModel
        {
            // The view's DataContext cast to PhoneViewModel; null when DataContext is null, and an
            // InvalidCastException for any other type.
            get { return (PhoneViewModel)this.DataContext; }
        }
        #endregion

        #region ControlEvents

        /// <summary>
        /// PropertyChanged 이벤트 핸들러
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        private void OnPropertyChanged(object s, PropertyChangedEventArgs e)
        {
            try
            {
                // Only CurrentPage changes trigger a load; the name is compared ignoring case.
                if (!e.PropertyName.Equals("CurrentPage", StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }

                // Reads the page from the pager of the active type, whatever pager raised the
                // event; for example, while SearchType is PHONE, phone page N is requested via
                // phonePagingView. Other types load nothing.
                switch (PhoneViewModel.SearchType)
                {
                    case EnumVars.SEARCH_TYPE.PHONE:
                        PhoneViewModel.TryPageChange(phonePagingView.pagingVM.CurrentPage);
                        break;
                    case EnumVars.SEARCH_TYPE.RESERVATION:
                        PhoneViewModel.TryPageChange(phoneReservationPagingView.pagingVM.CurrentPage);
                        break;
                    default:
                        break;
                }

            }
            catch (Exception ex)
            {
                // Errors are logged with the full exception text and then thrown again to the
                // caller.
                Logger.WriteErrorLog(this.GetType(), ex.ToString(), ex);
                throw ex;
            }
        }

        /// <summary>
        /// Requests a page only by setting CurrentPage on the active pager; the actual load happens
        /// in OnPropertyChanged.
        /// </summary>
        public void OnSearch(int _page)
        {
            switch (PhoneViewModel.SearchType)
            {
                case EnumVars.SEARCH_TYPE.PHONE:
                    phonePagingView.pagingVM.CurrentPage = _page;
                    break;
                case EnumVars.SEARCH_TYPE.RESERVATION:
                    phoneReservationPagingView.pagingVM.CurrentPage = _page;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Clears the popup's search text first, then opens the booking popup keyed by ExtraKey01.
        /// </summary>
        private void OnBookingPopupSearchEvent(object sender, SearchItem item)
        {
            ((AutoSearchViewModel)BookingPopupSearchControl.DataContext).ClearText();

            // When PhoneNumber is blank, the typed InputText is used as the number and wrapped in
            // a new SearchItem with PhoneNumber set to it.
            var result = DialogUtil.ContentReservationPopupShow(EnumVars.CONTENTPOPUP_TYPE.BOOKING_PHONE,
                                                       item.ExtraKey01,
                                                       string.IsNullOrWhiteSpace(item.PhoneNumber) ? item.InputText : item.PhoneNumber,
                                                       string.IsNullOrWhiteSpace(item.PhoneNumber) ? new SearchItem { PhoneNumber = item.InputText } : item);

            // Only an "ok" result reloads, starting again at page 1; any other result leaves the
            // list as it is.
            if (result.Equals("ok", StringComparison.OrdinalIgnoreCase))
            {
                this.OnSearch(1);
            }

            // Focus returns to the reservation log grid whatever the popup returned.
            dgReservationLog.Focus();
        }

        /// <summary>
        /// 회신번호, Gubun or Keyword 변경시 다시 검색
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="item"></param>
        private void OnSearchEvent(object sender, SearchItem item)
        {
            // Stays -1 for a search type that is neither PHONE nor RESERVATION; OnSearch then
            // ignores it.
            int _page = -1;
            // A chosen phone number takes precedence over the typed text.
            var keyword = string.IsNullOrWhiteSpace(item.PhoneNumber) ? item.InputText : item.PhoneNumber;

            switch (PhoneViewModel.SearchType)
            {
                case EnumVars.SEARCH_TYPE.PHONE:
                    _page = phonePagingView.pagingVM.CurrentPage;
                    break;
                case EnumVars.SEARCH_TYPE.RESERVATION:
                    _page = phoneReservationPagingView.pagingVM.CurrentPage;
                    break;
                default:
                    break;
            }

            // A new keyword restarts at page 1; the same keyword keeps the current page, so
            // searching "010" again while on page 3 refreshes page 3.
            if (PhoneViewModel.KeyWord != keyword)
            {
                PhoneViewModel.KeyWord = keyword;
                _page = 1;
            }

            this.OnSearch(_page);
        }

        // 전화번호 Gubun 변경
        private void OnSearchGubun(object s, RoutedEventArgs e)
        {
            // A change of the number category always restarts at page 1.
            this.OnSearch(1);
        }

        /// <summary>
        /// 조회, 예약 전환
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        private void OnSearchType(object s, RoutedEventArgs e)
        {
            // Switching between lookup and reservation clears the shared search text, then loads
            // page 1 of the newly active list.
            var searchVM = (AutoSearchViewModel)SearchControl.DataContext;
            searchVM.ClearText();
            this.OnSearch(1);
        }

        // 예약정보 Popup Show
        private void OnShowReservationPopup(object s, ReservationItem e)
        {
            // Opens the booking popup for an existing reservation by passing its RESERV_ID as
            // ExtraKey01; PhoneNumber and InputText are left unset.
            this.OnBookingPopupSearchEvent(this, new SearchItem { ExtraKey01 = e.RESERV_ID });
        }

        /// <summary>
        /// 페이지 변경 완료
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        private void OnPageChangeCompleted(object s, PropertyChangedEventArgs e)
        {
            // Runs the pager update synchronously on the UI thread through the Dispatcher.
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
            {
                PagingView pagingView = null;

                // Chooses the pager whose list just finished loading, using the current
                // SearchType.
                if (PhoneViewModel.SearchType == EnumVars.SEARCH_TYPE.PHONE)
                {
                    pagingView = phonePagingView;
                }
                else if (PhoneViewModel.SearchType == EnumVars.SEARCH_TYPE.RESERVATION)
                {
                    pagingView = phoneReservationPagingView;
                }

                // 데이터가 수정되어 갯수가 변경되었으면...
                // 부모 컨트롤의 속성을 바인딩해서 쓰고, 자동update하기때문에 물어보기전에 자동으로 사라져버림..
                if (pagingView.pagingVM.TotalRowCnt != int.Parse(e.PropertyName))
                {
                    // e.PropertyName carries the new total row count as text, so it is parsed to
                    // an int; a non-numeric value throws FormatException.
                    pagingView.pagingVM.TotalRowCnt = int.Parse(e.PropertyName);

                    // Keeps the current page in range after rows shrink, e.g. deleting the last
                    // rows while on page 5 when only 4 pages remain sets CurrentPage to 4, which
                    // in turn reloads page 4 through OnPropertyChanged.
                    if (pagingView.pagingVM.CurrentPage > pagingView.pagingVM.TotalPageNum)
                    {
                        pagingView.pagingVM.CurrentPage = pagingView.pagingVM.TotalPageNum;
                    }
                }
            }));
        }

        private void OnDeleteCheckedItem(object s, RoutedEventArgs e)
        {
            if (PhoneViewModel.SearchType == EnumVars.SEARCH_TYPE.PHONE)
            {
                // Only checked rows are collected; deletion asks for confirmation and passes the
                // current page so the view model can reload it afterwards.
                var items = PhoneViewModel.PhoneList.Where(x => x.IsSelected).ToList();
                
                if (items.Count > 0)
                {
                    if (!DialogUtil.Confirm(MessageConstant.Instance.POPUP_CONFIRM_DELETE,
                    MessageConstant.Instance.POPUP_CONFIRM_DELETE_TITLE))
                    {
                        return;
                    }

                    PhoneViewModel.TryDeleteItem(items, phonePagingView.pagingVM.CurrentPage);
                }
                else
                {
                    // With nothing checked, only a notice is shown and nothing is deleted.
                    DialogUtil.MessageBoxShow(MessageConstant.Instance.POPUP_SELECT_NOITEM_BODY,
                    MessageConstant.Instance.POPUP_SELECT_NOITEM_TITLE);
                }
            }
            else if (PhoneViewModel.SearchType == EnumVars.SEARCH_TYPE.RESERVATION)
            {
                // Same flow for reservations, using the reservation list and its own pager's page.
                var items = PhoneViewModel.PhoneReservationList.Where(x => x.IsSelected).ToList(); 

                if (items.Count > 0)
                {
                    if (!DialogUtil.Confirm(MessageConstant.Instance.POPUP_CONFIRM_DELETE,
                    MessageConstant.Instance.POPUP_CONFIRM_DELETE_TITLE))
                    {
                        return;
                    }

                    PhoneViewModel.TryDeleteReservationItem(items, phoneReservationPagingView.pagingVM.CurrentPage);
                }
                else
                {
                    DialogUtil.MessageBoxShow(MessageConstant.Instance.POPUP_SELECT_NOITEM_BODY,
                    MessageConstant.Instance.POPUP_SELECT_NOITEM_TITLE);
                }
            }
        }
        #endregion

        /// <summary>
        /// Raises a PhoneGubun change so the contact tabs initialise, then binds the tab at the
        /// saved index; needs ContactVM from PageBinding.
        /// </summary>
        private void phoneRightView_Loaded(object sender, RoutedEventArgs e)
        {
            // 상단 연락처탭(즐겨찾기,주소록) 초기화 이벤트 발행
            PhoneViewModel.OnPropertyChanged(nameof(PhoneViewModel.PhoneGubun));
            PhoneViewModel.ContactVM.TabBind(PhoneViewModel.ContactVM.TabSelectedIndex);
        }
    }
}
