/*
 * Backs the right-hand panel shared by the call and message screens, holding one page of call logs
 * and one page of reservations. The SearchType chosen by the tab decides which list TryPageChange
 * fills and which service it queries. Commands only raise events; the view handles them and calls
 * back into TryPageChange, TryDeleteItem or TryDeleteReservationItem, and each delete reloads the
 * page afterwards. The total count leaves through PageChangeCompleted as text in PropertyName, so
 * the listener must parse it to build its paging.
 */
using CALSAFEN.Client.Libs.Common;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Service;
using CALSAFEN.Client.UI.Command;
using CALSAFEN.Client.UI.Common;
using CALSAFEN.Client.UI.ViewModels.Contact;
using CALSAFEN.Client.UI.ViewModels.Menu;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace CALSAFEN.Client.UI.ViewModels
{
    /// <summary>
    /// 전화와 문자 화면의 오른쪽: 기록(CallLogService)과 예약(ReservationService)의 목록, 검색, 삭제, 바로가기 버튼
    /// </summary>
    public class HistoryViewModelBase : ViewModelBase
    {
        private readonly CallLogService _callLogService = new CallLogService();
        private readonly ReservationService _reservationService = new ReservationService();
        /// <summary>
        /// Filters both services: it goes to reservations as the enum and to call logs as its int
        /// value.
        /// </summary>
        private readonly EnumVars.CALL_TYPE _callType;
        private readonly EnumVars.SEARCH_TYPE _historySearchType;
        private readonly EnumVars.SEARCH_TYPE _reservationSearchType;
        private int _gubun;
        private bool _isAllChecked;
        private ObservableCollection<CallLog> _historyList = new ObservableCollection<CallLog>();
        private ObservableCollection<ReservationItem> _reservationList = new ObservableCollection<ReservationItem>();

        public event RoutedEventHandler GubunButtonClick;
        public event RoutedEventHandler SearchTypeButtonClick;
        public event RoutedEventHandler DeleteCheckedItemsButtonClick;
        public event EventHandler<ReservationItem> ShowReservationPopupButtonClick;
        public event PropertyChangedEventHandler PageChangeCompleted;
        public event PropertyChangedEventHandler QuickDialButtonClick;
        public event PropertyChangedEventHandler QuickSMSButtonClick;
        public event PropertyChangedEventHandler QuickMemoButtonClick;
        public event EventHandler<ContactArgument> QuickContactButtonClick;

        /// <param name="callType">기록의 CALL_TYPE 이자 예약의 TYPE</param>
        /// <param name="historySearchType">기록을 보는 SearchType</param>
        /// <param name="reservationSearchType">예약을 보는 SearchType</param>
        public HistoryViewModelBase(HeaderMenuViewModel headerVM, EnumVars.CALL_TYPE callType, EnumVars.SEARCH_TYPE historySearchType, EnumVars.SEARCH_TYPE reservationSearchType)
        {
            // The lambda captures this instance, so the header keeps this view model alive for as
            // long as the handler stays attached.
            headerVM.RightVisibilityChanged += (s, e) => OnPropertyChanged("PanelRightVisibility");
            _callType = callType;
            _reservationSearchType = reservationSearchType;
            // Starts on the history tab, so SearchTypeIndex reads 0 until a tab is set.
            SearchType = _historySearchType = historySearchType;
        }

        public Visibility PanelRightVisibility
        {
            get { return Variables.PanelRightVisibility; }
        }

        public ContactViewModel ContactVM { get; set; }

        public EnumVars.SEARCH_TYPE SearchType { get; set; }

        /// <summary>
        /// 기록(0)/예약(1) 탭: 고른 탭이 SearchType 이 되어, 페이징과 삭제가 보이는 목록에 간다.
        /// </summary>
        public int SearchTypeIndex
        {
            // Any SearchType other than the reservation one reads as the history tab.
            get { return SearchType == _reservationSearchType ? 1 : 0; }
            set
            {
                // Any value other than 1 selects history. KeyWord is cleared so the new tab starts
                // unfiltered, and the event is raised last so handlers already see the new
                // SearchType.
                SearchType = value == 1 ? _reservationSearchType : _historySearchType;
                KeyWord = string.Empty;
                SearchTypeButtonClick?.Invoke(this, new RoutedEventArgs());
            }
        }

        /// <summary>
        /// Plain property with no change notification; both the count query and the list query read
        /// it.
        /// </summary>
        public string KeyWord { get; set; }

        /// <summary>
        /// 기록 구분 (CallLog.GUBUN, 0 전체)
        /// </summary>
        public int Gubun
        {
            get { return _gubun; }
            set { _gubun = value; OnPropertyChanged("Gubun"); }
        }

        public ObservableCollection<CallLog> HistoryList
        {
            get { return _historyList; }
            set { _historyList = value; OnPropertyChanged("HistoryList"); }
        }

        public ObservableCollection<ReservationItem> ReservationList
        {
            get { return _reservationList; }
            set { _reservationList = value; OnPropertyChanged("ReservationList"); }
        }

        public bool IsAllChecked
        {
            get { return _isAllChecked; }
            set
            {
                _isAllChecked = value;
                // Both lists are updated whichever tab is showing.
                foreach (var item in HistoryList) item.IsSelected = value;
                foreach (var item in ReservationList) item.IsSelected = value;
                // The collections are rebuilt as copies of the same items so that HistoryList and
                // ReservationList raise change notifications and bound lists read every item's
                // check state again.
                HistoryList = new ObservableCollection<CallLog>(HistoryList);
                ReservationList = new ObservableCollection<ReservationItem>(ReservationList);
                OnPropertyChanged("IsAllChecked");
            }
        }

        /// <summary>
        /// Convert.ToInt32 accepts a string parameter from XAML, so "2" gives Gubun 2. Gubun is set
        /// before the event, so handlers see the new filter. Each getter returns a new
        /// RelayCommand.
        /// </summary>
        public ICommand GubunCommand { get { return new RelayCommand(p => { Gubun = Convert.ToInt32(p); GubunButtonClick?.Invoke(this, new RoutedEventArgs()); }); } }
        public ICommand DeleteCheckedItemsCommand { get { return new RelayCommand(p => DeleteCheckedItemsButtonClick?.Invoke(this, new RoutedEventArgs())); } }
        public ICommand ShowReservationPopupCommand { get { return new RelayCommand(p => ShowReservationPopupButtonClick?.Invoke(this, (ReservationItem)p)); } }
        /// <summary>
        /// The string parameter, a phone number, travels in PropertyName.
        /// </summary>
        public ICommand QuickDialCommand { get { return new RelayCommand(p => QuickDialButtonClick?.Invoke(this, new PropertyChangedEventArgs((string)p))); } }
        public ICommand QuickSMSCommand { get { return new RelayCommand(p => QuickSMSButtonClick?.Invoke(this, new PropertyChangedEventArgs((string)p))); } }
        public ICommand QuickMemoCommand { get { return new RelayCommand(p => QuickMemoButtonClick?.Invoke(this, new PropertyChangedEventArgs((string)p))); } }
        /// <summary>
        /// The parameter must be a CallLog; its PEER_ID and CONTACT_ID become the argument.
        /// </summary>
        public ICommand QuickContactCommand { get { return new RelayCommand(p => QuickContactButtonClick?.Invoke(this, new ContactArgument() { PhoneNumber = ((CallLog)p).PEER_ID, ContactID = ((CallLog)p).CONTACT_ID })); } }

        /// <summary>
        /// 기록 또는 예약의 한 페이지를 읽고, 전체 건수를 PageChangeCompleted 로 알린다.
        /// </summary>
        public void TryPageChange(int page)
        {
            int count;
            // Pages below 1 are clamped to 1, with no upper limit, so the caller must keep page
            // within the count it was last sent.
            if (page < 1) page = 1;
            if (SearchType == _reservationSearchType)
            {
                // The count uses the same KeyWord and type as the list, so it is the total of
                // matches, not the size of one page.
                count = _reservationService.GetReservationItemListCount(KeyWord, _callType);
                ReservationList = new ObservableCollection<ReservationItem>(_reservationService.GetReservationItemList(Variables.PageSize, page, KeyWord, _callType));
            }
            else
            {
                // Only call logs are filtered by Gubun.
                count = _callLogService.GetCallLogCount(KeyWord, (int)_callType, Gubun);
                HistoryList = new ObservableCollection<CallLog>(_callLogService.GetCallLogList(Variables.PageSize, page, KeyWord, (int)_callType, Gubun));
            }
            // A total of 37, for example, is sent as PropertyName "37".
            PageChangeCompleted?.Invoke(this, new PropertyChangedEventArgs(count.ToString()));
        }

        /// <summary>
        /// 번호로 연락처를 찾아 이름과 연락처 정보를 채운다. 없으면 미등록.
        /// </summary>
        public void GetContactInfo(CallLog call)
        {
            // A blank PEER_ID skips the lookup. Dashes are stripped first, so "02-123-4567" is
            // searched as "0212345678", and only the first match is used.
            var info = string.IsNullOrWhiteSpace(call.PEER_ID) ? null :
                Variables.ContactService.GetContactInfo(call.PEER_ID.Replace("-", ""), EnumVars.PARAM_TYPE.PHONE).FirstOrDefault();
            call.IsExisted = info != null;
            call.NAME = info != null ? info.NAME : MessageConstant.Instance.CONTACT_NOT_EXIST;
            // When no contact matches, the IDs become -1 and SHORNUM becomes 0.
            call.CONTACT_ID = info != null ? info.CONTACT_ID : -1;
            call.FLAG = info != null ? info.FLAG : -1;
            call.FAVORITE = info != null && info.FAVORITE;
            call.SHORNUM = info != null ? info.SHORNUM : 0;
        }

        public void TryDeleteItem(List<CallLog> items, int page)
        {
            _callLogService.RemoveCallLogs(items);
            // Reloads the page the caller was on, with the same KeyWord and filters.
            TryPageChange(page);
        }

        public void TryDeleteReservationItem(List<ReservationItem> items, int page)
        {
            _reservationService.RemoveList(items);
            TryPageChange(page);
        }
    }
}
