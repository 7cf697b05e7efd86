/*
 * Coordinates the notice and board tabs behind one search box, where the selected tab index
 * decides which child view model receives searches and is reset on a tab change. The placeholder
 * text shown in the box counts as an empty search. Both child view models must be assigned before
 * a tab is selected or a search runs.
 */
using System;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.UI.Command;
using CALSAFEN.Client.UI.Common;
using System.Windows.Input;
using CALSAFEN.Client.Libs.Util;

namespace CALSAFEN.Client.UI.ViewModels.Notice
{
    public class NoticeMainViewModel:BaseModel
    {
        private int _tabIndex;
        private NoticeViewModel _noticeVM;
        private BoardViewModel _boardVM;

        #region command
        private ICommand _searchCommand;
        /// <summary>
        /// Starts as the placeholder string, which SearchAction maps back to an empty search.
        /// </summary>
        private string _searchText= MessageConstant.Instance.NOTICE_SEARCH;
        
        #endregion

        #region get/set

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                _searchText = value;
                OnPropertyChanged("SearchText");
            }
        }

        public ICommand SearchCommand
        {
            get { return _searchCommand ?? new RelayCommand(SearchAction); }
        }
    
        #endregion

        /// <summary>
        /// Trims the box text, then sends it to the notices on tab 0 and to the board on any other
        /// index. For example, searching with the untouched placeholder sends an empty string.
        /// </summary>
        private void SearchAction(object param)
        {
            var text = param.ToString().Trim();
            if (text == MessageConstant.Instance.NOTICE_SEARCH)
            {
                text = String.Empty;
            }
            if (_tabIndex == 0)
            {
                NoticeViewModel.Search(text);
            }
            else
            {
                BoardViewModel.Search(text);
            }
        }

        public NoticeViewModel NoticeViewModel
        {
            get { return _noticeVM;}
            set { _noticeVM = value; }
        }

        public BoardViewModel BoardViewModel
        {
            get { return _boardVM; }
            set { _boardVM = value; }
        }

        /// <summary>
        /// Each change resets the box to the placeholder and reloads the newly selected tab from
        /// page 1 with no search text.
        /// </summary>
        public int TabSelectedIndex
        {
            get { return _tabIndex; }
            set
            {
                _tabIndex = value;
                SearchText = MessageConstant.Instance.NOTICE_SEARCH;
                TabBind(value);
                OnPropertyChanged("TabSelectedIndex");
            }
        }

        private void TabBind(int index)
        {
            if (index.Equals(0))
            {
                NoticeViewModel.SetInit();
            }
            else
            {
                BoardViewModel.SetInit();
            }
        }
    }
}
