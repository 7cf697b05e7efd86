/*
 * Drives the read-only notice screen, which toggles between a paged list and a single notice.
 * Requests go through one NoticeService, whose completion events feed two callbacks that apply the
 * results on the UI dispatcher. Selecting an item or running GoBodyCommand with an ID loads that
 * notice and switches to the content panel at once. Paging through PagingVM reloads the list with
 * the stored search text. PagingVM must be assigned before a list reply arrives.
 */
using CALSAFEN.Client.Libs.CRMService;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.UI.Command;
using CALSAFEN.Client.UI.Common;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using CALSAFEN.Client.Libs.Util;

namespace CALSAFEN.Client.UI.ViewModels.Notice
{
    public class NoticeViewModel:BaseModel
    {
        private PagingViewModel _pagingVM;
        private NoticeService _service;

        private Visibility _listVisibility;
        private Visibility _contentVisibility;
        private Visibility _previewVisibility;
        private Visibility _nextVisibility;

        private ICommand _goListCommand;
        private ICommand _goBodyCommand;
        private Libs.Models.Notice _selectedItem;
        private Libs.Models.Notice _noticeItem;
        private ObservableCollection<Libs.Models.Notice> _noticeList;
        /// <summary>
        /// Starts at page 1 with no search text, so a list request works even before SetInit runs.
        /// </summary>
        private int _page = 1;
        private string _searchText="";
        
        public NoticeViewModel()
        {
          _service = new NoticeService();
            _service.ListRequestCompleted += OnListResponsed;
            _service.RequestBodyCompleted += OnBodyResponsed;
        }

        #region command

        /// <summary>
        /// Only switches back to the list panel. Unlike the board view it does not request the list
        /// again, so the page loaded earlier stays.
        /// </summary>
        public ICommand GoListCommand
        {
            get { return _goListCommand ?? new RelayCommand(p => SetVisibility(true)); }
        }

        public ICommand GoBodyCommand
        {
             get { return _goBodyCommand ?? new RelayCommand(GoBodyAction); }
        }
        /// <summary>
        /// The parameter must convert to a string that parses as an int notice ID. A null parameter
        /// is ignored.
        /// </summary>
        private void GoBodyAction(object param)
        {
            if (param != null)
            {
                var id = int.Parse(param.ToString());
                BodyBinding(id);
            }
        }

        #endregion

        #region get/set

        /// <summary>
        /// Subscribes to the paging model on every assignment, so the value must be non-null.
        /// </summary>
        public PagingViewModel PagingVM
        {
            get { return _pagingVM; }
            set
            {
                _pagingVM = value;
                _pagingVM.PropertyChanged += OnPagingEvent;
            }
        }

        public Visibility ListVisibility
        {
            get { return _listVisibility; }
            set
            {
                _listVisibility = value;
                OnPropertyChanged("ListVisibility");
            }
        }

        public Visibility ContentVisiblity
        {
            get { return _contentVisibility; }
            set
            {
                _contentVisibility = value;
                OnPropertyChanged("ContentVisiblity");
            }
        }
        public Visibility PreVisibility
        {
            get { return _previewVisibility; }
            set
            {
                _previewVisibility = value;
                OnPropertyChanged("PreVisibility");
            }
        }

        public Visibility NextVisibility
        {
            get { return _nextVisibility; }
            set
            {
                _nextVisibility = value;
                OnPropertyChanged("NextVisibility");
            }
        }

        public ObservableCollection<Libs.Models.Notice> ItemSource
        {
            get { return _noticeList; }
            set
            {
                _noticeList = value;
                OnPropertyChanged("ItemSource");
            }
        }

        /// <summary>
        /// A non-null item starts loading its notice and shows the content panel. Null, as set by
        /// SetVisibility(true), only clears the selection.
        /// </summary>
        public Libs.Models.Notice SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;

                if (_selectedItem != null)
                {
                    BodyBinding(_selectedItem.ID);
                }

                OnPropertyChanged("SelectedItem");
            }
        }

        /// <summary>
        /// The value must be non-null because its PRE_ID and NEXT_ID are read: 0 hides the matching
        /// link and any other value shows it. The NoticeItem change is raised before the link
        /// visibilities are updated.
        /// </summary>
        public Libs.Models.Notice NoticeItem
        {
            get { return _noticeItem; }
            set
            {
                _noticeItem = value;
                OnPropertyChanged("NoticeItem");
                PreVisibility = _noticeItem.PRE_ID.Equals(0) ? Visibility.Collapsed : Visibility.Visible;
                NextVisibility = _noticeItem.NEXT_ID.Equals(0) ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        #endregion

        #region method
        public void SetInit(string text = "")
        {
            _page = 1;
            _searchText = text;
            SetVisibility(true);
            ItemSourceBinding();
        }

        /// <summary>
        /// Trims the text, then resets to page 1 with it.
        /// </summary>
        public void Search(string searchText)
        {
            var txt = searchText.Trim();
            SetInit(txt);
        }

        /// <summary>
        /// The list and content panels always take opposite states. Entering list mode also clears
        /// the selection.
        /// </summary>
        private void SetVisibility(bool isList)
        {
            if (isList) SelectedItem = null;
            ListVisibility = isList ? Visibility.Visible : Visibility.Collapsed;
            ContentVisiblity = isList ? Visibility.Collapsed : Visibility.Visible;
        }

        private void ItemSourceBinding()
        {
            _service.GetNoticeList( _searchText, GlobalResourceVars.PageSize, _page);
        }

        /// <summary>
        /// Requests the notice with the current search text, then shows the content panel before
        /// the reply arrives.
        /// </summary>
        private void BodyBinding(int id)
        {
            _service.GetNotice(_searchText, id);

            SetVisibility(false);
        }

        #endregion

        #region  callback

        /// <summary>
        /// An SVC_RT of "0000" means success, and the page count and list replace the current ones.
        /// Unlike the board list, an empty page does not step back. Other codes show "code:message"
        /// in an alert titled for notices.
        /// </summary>
        private void ListBindCallback(NoticeListResponse response)
        {
            Action act;
            if (response.SVC_RT == "0000")
            {
                act = delegate
                {
                    PagingVM.TotalRowCnt = response.DATAS.TOTAL_PAGE;
                    ItemSource = response.DATAS.LIST;
                };
            }
            else
            {
                act = delegate
                {
                    DialogUtil.AlertMessageBoxShow(String.Format("{0}:{1}", response.SVC_RT, response.SVC_MSG), MessageConstant.Instance.NOTICE);
                };
            }
            // Queued on the UI dispatcher because the service event may come from another thread.
            Application.Current.Dispatcher.BeginInvoke(act);
        }

        /// <summary>
        /// On success the notice replaces NoticeItem, which updates its links. Its body, neighbour
        /// IDs and read count are then written to the debug log.
        /// </summary>
        private void BodyBindCallback(NoticeBodyResponse response)
        {
            Action act;
            if (response.SVC_RT == "0000")
            {
                act = delegate
                {
                    NoticeItem = response.DATAS;
                    var log = string.Format("{0} p:{1} n:{2} r:{3}",
                           NoticeItem.BODY, NoticeItem.PRE_ID, NoticeItem.NEXT_ID, NoticeItem.READ_CNT);
                    Logger.WriteDebugLog(this.GetType(), log);
                };
            }
            else
            {
                act = delegate
                {
                    DialogUtil.AlertMessageBoxShow(String.Format("{0}:{1}", response.SVC_RT, response.SVC_MSG), MessageConstant.Instance.NOTICE);
                };
            }
            Application.Current.Dispatcher.BeginInvoke(act);
        }
        #endregion

        /// <summary>
        /// Acts only on CurrentPage changes: it stores the new page and requests it with the
        /// current search text.
        /// </summary>
        private void OnPagingEvent(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("CurrentPage"))
            {
                _page = PagingVM.CurrentPage;
                ItemSourceBinding();
            }
        }

        private void OnListResponsed(object sender, NoticeListResponse response)
        {
            ListBindCallback(response);
        }

        private void OnBodyResponsed(object sender, NoticeBodyResponse response)
        {
            BodyBindCallback(response);
        }
    }
}
