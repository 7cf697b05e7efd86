/*
 * Links the memo screen's search box, pager and memo view model so that searching, the Gubun
 * button, paging and deleting reload the memo list. PageInit sets the search type, and PageBinding
 * subscribes the handlers. Every CurrentPage change on the pager triggers a page load, so handlers
 * request a reload by setting that page. When the view model reports a finished load, the new
 * total row count is applied on the UI thread and the page is clamped to the last page.
 */
using CALSAFEN.Client.Libs.Util;
using CALSAFEN.Client.UI.Common;
using CALSAFEN.Client.UI.UC;
using CALSAFEN.Client.UI.ViewModels;
using CALSAFEN.Client.UI.ViewModels.Memo;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace CALSAFEN.Client.UI.Views.Memo
{
    public partial class MemoRightView : UserControlBase
    {
        public MemoRightView()
        {
            InitializeComponent();
        }
        public void PageInit()
        {
            (SearchControl.DataContext as AutoSearchViewModel).SearchType = Libs.Common.EnumVars.SEARCH_TYPE.MEMO;
        }

        /// <summary>
        /// DataContext must already be a MemoViewModel, or MemoViewModel returns null and the first
        /// subscription throws; the exception is only logged. Each call attaches another set of
        /// handlers.
        /// </summary>
        public void PageBinding()
        {
            try
            {
                memoCommonView.memoPagingView.pagingVM.PropertyChanged += OnPropertyChanged;
                MemoViewModel.GubunButtonClick += OnSearchGubun;
                MemoViewModel.PageChangeCompleted += OnPageChangeCompleted;
                MemoViewModel.DeleteCheckedItemsButtonClick += OnDeleteCheckedItem;
                MemoViewModel.QuickSMSButtonClick += Variables.MainWindow.OnQuickSMS;
                MemoViewModel.QuickMemoButtonClick += Variables.MainWindow.OnQuickMemo;
                MemoViewModel.QuickDialButtonClick += Variables.MainWindow.OnQuickDial;
                MemoViewModel.QuickContactButtonClick += Variables.MainWindow.OnQuickContact;
                (SearchControl.DataContext as AutoSearchViewModel).SearchEvent += OnSearchEvent;
                // The view model gets the same search view model instance whose SearchEvent is
                // handled here.
                MemoViewModel.SearchVM = SearchControl.DataContext as AutoSearchViewModel;
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
            }
        }

        /// <summary>
        /// The cast returns null when DataContext is unset or of another type.
        /// </summary>
        public MemoViewModel MemoViewModel
        {
            get
            {
                return this.DataContext as MemoViewModel;
            }
        }

        #region pagingView
        void OnPropertyChanged(object s, PropertyChangedEventArgs e)
        {
            try
            {
                // An empty keyword loads a plain page and any other keyword loads a search page.
                // KeyWord must not be null here, since its Length is read.
                if (e.PropertyName.Equals("CurrentPage", StringComparison.OrdinalIgnoreCase))
                {                    
                    if (MemoViewModel.KeyWord.Length < 1)
                    {
                        MemoViewModel.TryPageChange(memoCommonView.memoPagingView.pagingVM.CurrentPage, MemoViewModel.KeyWord);
                    }
                    else
                    {
                        MemoViewModel.TryPageChangeSearch(memoCommonView.memoPagingView.pagingVM.CurrentPage, MemoViewModel.KeyWord);
                    }                    
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void OnSearch(int _page)
        {
            memoCommonView.memoPagingView.pagingVM.CurrentPage = _page;
        }        
                
        void OnSearchEvent(object sender, Libs.Models.SearchItem item)
        {
            int page = memoCommonView.memoPagingView.pagingVM.CurrentPage;                        
            // A phone number wins over typed text; a blank or whitespace-only PhoneNumber falls
            // back to InputText.
            string _keyword = string.IsNullOrWhiteSpace(item.PhoneNumber) ? item.InputText : item.PhoneNumber;
            
            // Repeating the same keyword keeps the current page, so a search from page 3 reloads
            // page 3; a new keyword restarts at page 1.
            if (MemoViewModel.KeyWord != _keyword)
            {
                MemoViewModel.KeyWord = _keyword;
                page = 1;
            }

            OnSearch(page);            
        }

        void OnSearchGubun(object s, RoutedEventArgs e)
        {
            OnSearch(1);
        }

        void OnPageChangeCompleted(object s, PropertyChangedEventArgs e)
        {
            // Invoke runs the update synchronously on the UI thread, since the pager's bound
            // properties are changed here.
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(
            delegate ()
            {
                // PropertyName carries the total row count as text, and Int32.Parse throws if it
                // is not a number. If rows shrink so that TotalPageNum becomes 4 while on page 5,
                // CurrentPage is set to 4, which triggers a reload of page 4.
                if (memoCommonView.memoPagingView.pagingVM.TotalRowCnt != Int32.Parse(e.PropertyName))
                {
                    memoCommonView.memoPagingView.pagingVM.TotalRowCnt = Int32.Parse(e.PropertyName);

                    if (memoCommonView.memoPagingView.pagingVM.CurrentPage > memoCommonView.memoPagingView.pagingVM.TotalPageNum)
                    {
                        memoCommonView.memoPagingView.pagingVM.CurrentPage = memoCommonView.memoPagingView.pagingVM.TotalPageNum;
                    }
                }
            }));
        }

        private void OnDeleteCheckedItem(object s, RoutedEventArgs e)
        {
            // Only the IDs of rows marked IsSelected are collected.
            List<long> checkedItems = MemoViewModel.MemoList.Where(x => x.IsSelected == true).Select(x => x.ID).ToList();

            if (checkedItems.Count > 0)
            {
                bool result = DialogUtil.Confirm(MessageConstant.Instance.POPUP_CONFIRM_DELETE, MessageConstant.Instance.POPUP_CONFIRM_DELETE_TITLE);
                if (result)
                {
                    // The current page is passed along with the IDs to TryDeleteItem.
                    MemoViewModel.TryDeleteItem(checkedItems, memoCommonView.memoPagingView.pagingVM.CurrentPage);
                }                
            }
            else
            {
                // With nothing selected, a message is shown and nothing is deleted.
                DialogUtil.MessageBoxShow(MessageConstant.Instance.POPUP_SELECT_NOITEM_BODY, MessageConstant.Instance.POPUP_SELECT_NOITEM_TITLE);
            }
        }
        #endregion
    }    
}
