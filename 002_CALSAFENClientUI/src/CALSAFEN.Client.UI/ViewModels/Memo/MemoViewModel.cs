/*
 * Drives the memo list screen: it keeps one page of memos from the local memo store, filters them
 * by the selected tab, and raises events that hand dial, memo, SMS and contact actions to the
 * window that listens. Every page load first asks the public CRM service for memos since the date
 * the local store returns. RequestPublicListCompleted merges that reply into the local store by
 * inserting, removing or updating rows. The page itself is then read from the local store, and
 * each row gets a running number and contact details. The MemoList collection is replaced, and
 * PageChangeCompleted reports the row count. Deletion removes linked public memos remotely,
 * removes the memos locally, then reloads page 1.
 */
using CALSAFEN.Client.Libs.CRMService;
using CALSAFEN.Client.Libs.Service;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Common;
using static CALSAFEN.Client.Libs.Common.EnumVars;
using CALSAFEN.Client.UI.ViewModels.Contact;
using CALSAFEN.Client.UI.Command;
using CALSAFEN.Client.UI.Common;
using CALSAFEN.Client.UI.Views.Popup.Content;

namespace CALSAFEN.Client.UI.ViewModels.Memo
{
    public class MemoViewModel : ViewModelBase
    {

        #region Variables

        /// <summary>
        /// Raised on every MemoGubun assignment, even when the value does not change.
        /// </summary>
        public event RoutedEventHandler GubunButtonClick;
        public event RoutedEventHandler DeleteCheckedItemsButtonClick;
        /// <summary>
        /// The sender carries a count as the PropertyName string of the event args, not a property
        /// name; listeners must parse it.
        /// </summary>
        public event PropertyChangedEventHandler PageChangeCompleted;
        /// <summary>
        /// Like the two events after it, this passes the phone number in the PropertyName of
        /// PropertyChangedEventArgs.
        /// </summary>
        public event PropertyChangedEventHandler QuickDialButtonClick;
        public event PropertyChangedEventHandler QuickMemoButtonClick;
        public event PropertyChangedEventHandler QuickSMSButtonClick;
        /// <summary>
        /// Both contact commands raise this one event: registering sets only PhoneNumber, while
        /// viewing sets only ContactID.
        /// </summary>
        public event EventHandler<ContactArgument> QuickContactButtonClick;
        private ICommand _newMemoCommand;
        private ICommand _showLogPopupCommand;
        private ICommand _deleteCheckedItemsCommand;
        private ICommand _quickDialCommand;
        private ICommand _quickMemoCommand;
        private ICommand _quickSMSCommand;
        private ICommand _quickContactCommand;
        private ICommand _quickContactViewCommand;
        private ICommand _doubleClickCommand;
        /// <summary>
        /// Client for the public CRM server; its list and remove completion handlers are wired in
        /// the constructor.
        /// </summary>
        private PublicMemoService _crmMemoService;
        private MemoPopupView _memoPopupView;
        /// <summary>
        /// Local memo store, used for counts, paged lists, the last sync date and the merge of
        /// public memos.
        /// </summary>
        private MemoService _memoService;
        private bool _isAllChecked;
        private int _tabIndexChanged;
        /// <summary>
        /// Must be assigned before TabIndexChanged, DeleteItem reloads or OnRefreshView run,
        /// because SelectTabAction and OnRefreshView call into it without a null check.
        /// </summary>
        private AutoSearchViewModel _searchVM;
  
       
        
        private string _keyWord = string.Empty;
        private ObservableCollection<CALSAFEN.Client.Libs.Models.Memo> _memoList;
        /// <summary>
        /// Every store query other than ALL passes this enum's integer value minus one as its
        /// category filter.
        /// </summary>
        private MEMO_GUBUN _memoGubun;
        #endregion

        #region Constructor
        public MemoViewModel()
        {
   
            _memoList = new ObservableCollection<CALSAFEN.Client.Libs.Models.Memo>();
            _crmMemoService = new PublicMemoService();
            _memoService = new MemoService();
            // Every Get_Memo_FULL reply arrives in RequestPublicListCompleted, which merges public
            // memos into the local store.
            _crmMemoService.RequestListCompleted += RequestPublicListCompleted;
            _crmMemoService.RemoveCompleted += RemoveCompleted; //20180606 수정- 삭제
    
        }
     
        #endregion

        #region Property
        public AutoSearchViewModel SearchVM
        {
            get
            {
                return _searchVM;
            }
            set
            {
                _searchVM = value;
            }
        } 
        /// <summary>
        /// The setter clears KeyWord, stores the index, and runs SelectTabAction (which can raise
        /// GubunButtonClick) before its own change notification fires.
        /// </summary>
        public int TabIndexChanged
        {
            set
            {
                KeyWord = "";
                _tabIndexChanged = value;
                SelectTabAction(value);
                OnPropertyChanged("TabIndexChanged");
            }
            get
            {
                return _tabIndexChanged;
            }
        }
        
        /// <summary>
        /// Setting this pushes the value onto every memo currently in MemoList; memos loaded
        /// afterwards keep their own IsSelected.
        /// </summary>
        public bool IsAllChecked
        {
            get
            {
                return _isAllChecked;
            }
            set
            {
                _isAllChecked = value;
                OnPropertyChanged("IsAllChecked");
                OnPropertyChangedAllChecked(value);
            }
        }
        public MEMO_GUBUN MemoGubun
        {
            get
            {
                return _memoGubun;
            }
            set
            {
                _memoGubun = value;
                OnPropertyChanged("MemoGubun");
                if (GubunButtonClick != null)
                {
                    GubunButtonClick(this, null);
                }
            }
        } 
        
        /// <summary>
        /// Raises no change notification, so bound controls do not see updates made through this
        /// property.
        /// </summary>
        public string KeyWord
        {
            set
            {
                _keyWord = value;
            }
            get
            {
                return _keyWord;
            }
        }
   

        /// <summary>
        /// The setter swaps in a whole new collection, so views rebind rather than receive
        /// item-level change events.
        /// </summary>
        public ObservableCollection<CALSAFEN.Client.Libs.Models.Memo> MemoList
        {
            get { return _memoList; }
            set
            {
                _memoList = value;
                OnPropertyChanged("MemoList");
            }
        }

        #region Commands

        /// <summary>
        /// 새로운 메모 작성 커맨드
        /// </summary>
        public ICommand NewMemoCommand
        {
            get
            {
                if (_newMemoCommand == null)
                {
                    _newMemoCommand = new RelayCommand(NewMemoCmd);
                }
                return _newMemoCommand;
            }
        }

        /// <summary>
        /// Log Popup 
        /// </summary> 
        public ICommand ShowLogPopupCommand
        {
            get
            {
                if (_showLogPopupCommand == null)
                {
                    _showLogPopupCommand = new RelayCommand(ShowLogPopupCmd);
                }
                return _showLogPopupCommand;
            }
        }

        /// <summary>
        /// 체크된 Item들 삭제
        /// </summary>
        public ICommand DeleteCheckedItemsCommand
        {
            get
            {
                if (_deleteCheckedItemsCommand == null)
                {
                    _deleteCheckedItemsCommand = new RelayCommand(DeleteCheckedItemsCmd);
                }
                return _deleteCheckedItemsCommand;
            }
        }

        /// <summary>
        /// Double Click 
        /// </summary>        
        public ICommand DoubleClickCommand
        {
            get
            {
                if (_doubleClickCommand == null)
                {
                    _doubleClickCommand = new RelayCommand(DoubleClickCmd);
                }
                return _doubleClickCommand;
            }
        }

        /// <summary>
        /// [발신, 수신] 버튼을 누를 때
        /// </summary>
        public ICommand QuickDialCommand
        {
            get
            {
                if (_quickDialCommand == null)
                {
                    _quickDialCommand = new RelayCommand(QuickDialCmd);
                }
                return _quickDialCommand;
            }
        }
   
        /// <summary>
        /// [SMS] 버튼을 누를 때
        /// </summary>
        public ICommand QuickSMSCommand
        {
            get
            {
                if (_quickSMSCommand == null)
                {
                    _quickSMSCommand = new RelayCommand(QuickSMSCmd);
                }
                return _quickSMSCommand;
            }
        }
   
        /// <summary>
        /// [MMS] 버튼을 누를 때
        /// </summary>
        public ICommand QuickMemoCommand
        {
            get
            {
                if (_quickMemoCommand == null)
                {
                    _quickMemoCommand = new RelayCommand(QuickMemoCmd);
                }
                return _quickMemoCommand;
            }
        }
   
        /// <summary>
        /// [주소록등록] 버튼을 누를 때
        /// </summary>
        public ICommand QuickContactCommand
        {
            get
            {
                if (_quickContactCommand == null)
                {
                    _quickContactCommand = new RelayCommand(QuickContactCmd);
                }
                return _quickContactCommand;
            }
        }
   
        /// <summary>
        /// [주소록 보기] 버튼을 누를 때
        /// </summary>
        public ICommand QuickContactViewCommand
        {
            get
            {
                if (_quickContactViewCommand == null)
                {
                    _quickContactViewCommand = new RelayCommand(QuickContactViewCmd);
                }
                return _quickContactViewCommand;
            }
        }
  


        #endregion

        #endregion

        #region Command Action [WPF에서 수행하지 못하는 Action만 CommandAction으로 처리합니다.]

        #region [내부처리]

        private void NewMemoCmd(object parameter)
        {
            // Passes an empty string rather than null, so QuickMemoCmd's null check passes and the
            // event fires with no phone number.
            QuickMemoCmd(String.Empty);
        }
 
        private void ShowLogPopupCmd(object parameter)
        {
            // Expects a Memo and opens the memo flow for that memo's CALLER.
            CALSAFEN.Client.Libs.Models.Memo item = (CALSAFEN.Client.Libs.Models.Memo)parameter;
            QuickMemoCmd(item.CALLER);
        }

        private void DeleteCheckedItemsCmd(object parameter)
        {
            if (DeleteCheckedItemsButtonClick != null)
                DeleteCheckedItemsButtonClick(this, new RoutedEventArgs());
        }
  
        private void DoubleClickCmd(object parameter)
        {
            // A null parameter, such as a double-click on no row, is ignored.
            if (parameter == null) return;
            CALSAFEN.Client.Libs.Models.Memo item = (CALSAFEN.Client.Libs.Models.Memo)parameter;
            // Goes through the public command property, so the command is created lazily if needed
            // and ends in QuickMemoCmd.
            QuickMemoCommand.Execute(item.CALLER);
        }

        #endregion

        #region [MainWindow 호출]

        private void QuickDialCmd(object parameter)
        {
            // Null parameters raise nothing; any non-null value is cast to string, so a value of
            // another type throws InvalidCastException.
            if (parameter != null)
            {
                if (QuickDialButtonClick != null)
                    QuickDialButtonClick(this, new PropertyChangedEventArgs((String)parameter));
            }
        }

        private void QuickMemoCmd(object parameter)
        {
            if (parameter != null)
            {
                if (QuickMemoButtonClick != null)
                    QuickMemoButtonClick(this, new PropertyChangedEventArgs((String)parameter));
            }
        }

        private void QuickSMSCmd(object parameter)
        {
            if (parameter != null)
            {
                if (QuickSMSButtonClick != null)
                    QuickSMSButtonClick(this, new PropertyChangedEventArgs((String)parameter));
            }
        }

        private void QuickContactCmd(object parameter)
        {
            if (parameter != null)
            {
                // The parameter is treated as a phone number for registering a new contact.
                ContactArgument arg = new ContactArgument();
                arg.PhoneNumber = (String)parameter;
                if (QuickContactButtonClick != null)
                    QuickContactButtonClick(this, arg);
            }
        }

        private void QuickContactViewCmd(object parameter)
        {
            if (parameter != null)
            {
                ContactArgument arg = new ContactArgument();
                // The parameter must be a boxed long contact ID; any other type throws on the
                // unboxing cast.
                arg.ContactID = (long)parameter;
                if (QuickContactButtonClick != null)
                    QuickContactButtonClick(this, arg);
            }
        }

        
        #endregion

        #endregion

        #region CommandAction Methods

        /// <summary>
        /// [OCNF-496] Tab Select Action
        /// </summary>
        /// <param name="index"></param>
        private void SelectTabAction(int index)
        {
            // Search text is cleared before the tab switch, so the reload the tab change triggers
            // runs without an old keyword.
            SearchVM.ClearText(); //20180508 시쳇 목록 클릭없이 새로고침시 검색값 초기화 기능
            // Index 0 maps to ALL, 1 to PRIVATE and 2 to PUBLIC; any other index leaves MemoGubun
            // unchanged and raises no GubunButtonClick.
            switch (index)
            {
                case 0:
                    MemoGubun = MEMO_GUBUN.ALL;
                    break;

                case 1:
                    MemoGubun = MEMO_GUBUN.PRIVATE;
                    break;

                case 2:
                    MemoGubun = MEMO_GUBUN.PUBLIC;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// 전체선택
        /// </summary>
        /// <param name="parameter"></param>
        private void OnPropertyChangedAllChecked(Object parameter)
        {
            foreach (var _entity in MemoList)
            {
                // Throws if MemoList is null or the value is not a boxed bool; IsAllChecked always
                // passes a bool.
                _entity.IsSelected = (Boolean)parameter;
            }
        }

        #region [페이지 이동 TryPageChange]
        #region [페이지 이동](KeyWord 입력없을 떄)

        public void TryPageChange(int _page, string KeyWord)
        {
            string searchdate = "";
            // Unchecks the rows of the page being replaced, so a new page never starts with the
            // select-all box on.
            IsAllChecked = false;
            List<Libs.Models.Memo> _memos = null;
            int count = 0;
            #region [Public 서버에서 Select]

            // Asks the public server for memos since the date the local store reports; the reply
            // is merged in RequestPublicListCompleted.
            searchdate = _memoService.GetMemoDate();
            _crmMemoService.Get_Memo_FULL(searchdate); //공용CRM /20180526


            #endregion
            // Row numbers continue across pages: with a page size of 20, page 3 starts at 20 * 2 +
            // 1 = 41.
            int startNum = Variables.PageSize * (_page - 1) + 1;

            if (MemoGubun == MEMO_GUBUN.ALL)
            {
                // ALL counts every memo and lists by keyword; the other tabs count and list only
                // their category.
                count = _memoService.GetMemoCount(null);
                _memos = _memoService.GetMemoList(Variables.PageSize, _page, KeyWord);
            }
            else
            {

                count = _memoService.GetGubunCount((int)MemoGubun - 1);
                _memos = _memoService.GetGubunMemoList(Variables.PageSize, _page, KeyWord, (int)MemoGubun - 1);
            }
            // Each row gets its running number and its contact ID, name and flag from the contact
            // lookup.
            _memos.ForEach(x =>
            {
                x.ROW_NUM = startNum++;
                GetContactInfo(x);
            });

            MemoList = new ObservableCollection<CALSAFEN.Client.Libs.Models.Memo>(_memos);
            if (PageChangeCompleted != null)
            {
                // The total row count, not the page count, goes to listeners as a string.
                PageChangeCompleted(this, new PropertyChangedEventArgs(count.ToString()));
            }
        }

        #endregion

        #region [페이지 이동] (KeyWord 입력시 검색후 페이징 )

        /// <summary>
        /// Same flow as TryPageChange, except that counts and rows come from the keyword search,
        /// and the keyword is stored in _keyWord.
        /// </summary>
        public void TryPageChangeSearch(int _page, string KeyWord)
        {
            string searchdate = "";
            _keyWord = KeyWord;
            IsAllChecked = false;
            List<Libs.Models.Memo> _memos = null;
            int count = 0;
            #region [Public서버에서 Select]
            searchdate = _memoService.GetMemoDate();
            _crmMemoService.Get_Memo_FULL(searchdate);  //공용CRM /20180525
            #endregion

            int startNum = Variables.PageSize * (_page - 1) + 1;

            if (MemoGubun == MEMO_GUBUN.ALL)
            {  
                // -1 is passed in place of a category so the search covers every memo.
                count = _memoService.GetSearchCount(KeyWord, -1);
                _memos = _memoService.GetSearchMemoList(Variables.PageSize, _page, KeyWord, -1);
            }
            else
            {
                count = _memoService.GetSearchCount(KeyWord, (int)MemoGubun - 1);
                _memos = _memoService.GetSearchMemoList(Variables.PageSize, _page, KeyWord, (int)MemoGubun - 1);
            }
            _memos.ForEach(x =>
            {
                x.ROW_NUM = startNum++;
                GetContactInfo(x);
            });

            MemoList = new ObservableCollection<CALSAFEN.Client.Libs.Models.Memo>(_memos);
            if (PageChangeCompleted != null)
            {
                PageChangeCompleted(this, new PropertyChangedEventArgs(count.ToString()));
            }
        }

        #endregion
        #endregion


        /// <summary>
        /// Applies the public server's list to the local store only when SVC_RT is "0000"; any
        /// other code leaves the store untouched.
        /// </summary>
        public void RequestPublicListCompleted(object s, GetMemoListResponse e)
        {

            if (e.SVC_RT.Equals("0000"))
            {  
                var _memos = e.DATAS.LIST;
                _memos.ForEach(x =>
                {
                    // A memo that is neither deleted nor modified and has no local public link is
                    // inserted with its contact details filled in.
                    if (x.IS_DELETED == 0 && x.IS_MODIFY == 0 && _memoService.GetMemoPublicID(x) < 1)
                    {
                        GetContactInfo(x);
                        _memoService.PublicRegistMemo(x);

                    }
                    else if (x.IS_DELETED == 1 && _memoService.GetMemoPublicID(x) > 0)
                    {
                        _memoService.RemovePublicMemo(x.ID);

                    }
                    else if (_memoService.GetMemoPublicID(x) < 1 && x.IS_DELETED == 0)
                    {
                        GetContactInfo(x);
                        _memoService.PublicRegistMemo(x);

                    }
                    else if (x.IS_MODIFY == 1)
                    {
                        _memoService.PublicUpdateMemo(x);
                    }
                });
                // Marks that a public download has been merged; this is set only on a successful
                // reply.
                Variables.ckDownload = true;

 
            }
     
        }
        
        

        /// <summary>
        /// Fills the page straight from a server reply and numbers rows from the reply's CUR_PAGE;
        /// here the value sent to listeners is TOTAL_PAGE, not a row count.
        /// </summary>
        public void RequestListCompleted(object s, GetMemoListResponse e)
        {
            if (e.SVC_RT.Equals("0000"))
            {
                
                int startNum = Variables.PageSize * (e.DATAS.CUR_PAGE - 1) + 1;
                int total = e.DATAS.TOTAL_PAGE;
                var _memos = e.DATAS.LIST;
                _memos.ForEach(x =>
                {
                    x.ROW_NUM = startNum++;
                    GetContactInfo(x);
                });

                MemoList = new ObservableCollection<CALSAFEN.Client.Libs.Models.Memo>(_memos);
                _memoPopupView.PageSetDB(); //20180629 메모 페이지() 오류 수정
                if (PageChangeCompleted != null)
                {
                    PageChangeCompleted(this, new PropertyChangedEventArgs(total.ToString()));
                }
            }
        }
      
        /// <summary>
        /// 메모 리스트를 삭제한다. //20180516 삭제 - 수정
        /// </summary>
        /// <param name="list"></param>
        public void TryDeleteItem(List<long> list, int _page)
        {
    
            // Looks up the public server ID of each local memo ID; a failed lookup is swallowed,
            // so the other IDs are still processed, and IDs without a positive public ID stay
            // local-only.
            long publicmemo = 0;
            List<long> Delpublic = new List<long>();
            list.ForEach(x =>
            {
                try
                {
                    publicmemo = _memoService.GetPublicID(x); //공용 서버와 연결된 시퀀스 넘버를 가져와서 Dellist에 추가한다.
                    if (publicmemo > 0)
                    {
                        Delpublic.Add(publicmemo);
                    }
                }
                catch
                {}
            });

            // The remote removal is requested only when at least one memo has a public link; its
            // reply goes to RemoveCompleted.
            if (Delpublic.Count > 0)
            {
                _crmMemoService.Remove(Delpublic); 
            }
            // Each local delete runs on its own, and a failure for one ID does not stop the rest.
            list.ForEach(x =>
            {
                try
                {
                    _memoService.RemoveMemo(x); 
                }
                catch
                {}
            });
            // Always reloads the first page with the stored KeyWord, whatever page was shown
            // before.
            TryPageChange(1, KeyWord);
        }

        /// <summary>
        /// 20180516 삭제 - 수정
        /// </summary>
        /// <param name="s"></param>
        /// <param name="e"></param>
        private void RemoveCompleted(object s, Response e)
        {
            e.SVC_RT.Equals("0000");
        }

        public void OnRefreshView()
        {
            // Reruns the search view model's search with no argument to refresh the list.
            SearchVM.SearchAction(null);
        }

        //20180530 창 프리징으로 인한 코드 수정
        public void GetContactInfo(Libs.Models.Memo item)
        {
            // Only the first contact that matches the caller's phone number is used; with no
            // match, the ID and flag become -1 and the name empty, which clears any earlier
            // values.
            List<CallLog> _contacts = Variables.ContactService.GetContactInfo(item.CALLER, PARAM_TYPE.PHONE);
            if (_contacts.Count > 0)
            {
                item.CONTACT_ID = _contacts[0].CONTACT_ID;
                item.CALLER_NAME = _contacts[0].NAME;
                item.FLAG = _contacts[0].FLAG;
            }
            else
            {
                item.CONTACT_ID = -1;
                item.CALLER_NAME = string.Empty;
                item.FLAG = -1;
            }
        }
        #endregion
    }

}
