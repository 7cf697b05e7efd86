/*
 * Drives a bulletin board screen that switches between a paged list of posts, a read view and an
 * edit form, along with the comments on the open post. Every server call goes through one
 * BoardService. The view model only sends requests, and the service's completion events come back
 * to the callbacks, which queue their UI changes on the application dispatcher. Reading a post,
 * saving or removing a comment, and saving or removing a post each end in a refresh: comment
 * results reload the post body, and post results return to the list. PagingVM must be assigned
 * before a list reply arrives, because the list callback writes to it.
 */
using CALSAFEN.Client.Libs.Common;
using CALSAFEN.Client.Libs.CRMService;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.UI.Command;
using CALSAFEN.Client.UI.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using CALSAFEN.Client.Libs.Util;

namespace CALSAFEN.Client.UI.ViewModels.Notice
{
    /// <summary>
    /// Holds the state behind the board view: the loaded page of posts, the open post, the current
    /// page number and search text, and one Visibility per panel or button group. SetVisibility
    /// sets the panel visibilities together, so exactly one of the list, read and edit panels is
    /// visible after each call.
    /// </summary>
    public class BoardViewModel : BaseModel
    {
        /// <summary>
        /// The page of posts currently shown. Each list reply replaces it as a whole rather than
        /// editing it in place.
        /// </summary>
        private ObservableCollection<Libs.Models.Board>_boardList;
        private PagingViewModel _pagingVM;
        /// <summary>
        /// Created in the constructor and kept for the life of the view model. Its completion
        /// events are the only route by which server results reach this class.
        /// </summary>
        private BoardService _service;
        private AutoSearchViewModel _searchVM;
        private string _searchText;
        private string _commentText;
        private string _modeTitle;
        private Board _selectedItem;
        /// <summary>
        /// The post shown in the read view or edited in the form. For a new post it is a fresh
        /// Board built by RegistModeAction rather than a copy from the server.
        /// </summary>
        private Board _boardItem;
        /// <summary>
        /// The page number sent with each list request. SetInit resets it to 1, and OnPagingEvent
        /// updates it when PagingVM's CurrentPage changes.
        /// </summary>
        private int _page;
        private Visibility _listVisibility;
        private Visibility _readVisibility;
        private Visibility _modifyVisibility;
        private Visibility _previewVisibility;
        private Visibility _nextVisibility;
        private Visibility _buttonVisibility;
        private Visibility _registModeButtonVisibility;
        private Visibility _modifyModeButtonVisibility;


        #region event

        /// <summary>
        /// Raised after a new comment has been handed to the service, so the view can scroll its
        /// comment area. It fires as soon as the request is sent, before the reply arrives.
        /// </summary>
        public EventHandler CommentScrollEvent;

        #endregion
        /// <summary>
        /// Wires the service's completion events to their handlers. Post register and post remove
        /// share OnSaveResponsed, so both return to the list on success. Comment register and
        /// comment remove both end in CommentSaveCallback, which reloads the post body.
        /// </summary>
        public BoardViewModel()
        {
            _service = new BoardService();
            _service.ListCompleted += OnListResponsed;
            _service.BodyCompleted += OnBodyResponsed;
            _service.RegistCompleted += OnSaveResponsed;
            _service.RemoveCompleted += OnSaveResponsed;
            _service.CommentRegistCompleted += OnCommentSaveResponsed;
            _service.CommentRemoveCompleted += OnCommentRemoveResponsed;
        }

        #region get/set

        public Visibility ListVisibility
        {
            get { return _listVisibility; }
            set
            {
                _listVisibility = value;
                OnPropertyChanged("ListVisibility");
            }
        }

        public Visibility ReadVisibility
        {
            get { return _readVisibility; }
            set
            {
                _readVisibility = value;
                OnPropertyChanged("ReadVisibility");
            }
        }

        public Visibility ModifyVisibility
        {
            get { return _modifyVisibility; }
            set
            {
                _modifyVisibility = value;
                OnPropertyChanged("ModifyVisibility");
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

        public Visibility ButtonVisibility
        {
            get { return _buttonVisibility; }
            set
            {
                _buttonVisibility = value;
                OnPropertyChanged("ButtonVisibility");
            }
        }

        public Visibility RegistModeButtonVisibility
        {
            get { return _registModeButtonVisibility; }
            set
            {
                _registModeButtonVisibility = value;
                OnPropertyChanged("RegistModeButtonVisibility");
            }
        }

        public Visibility ModifyModeButtonVisibility
        {
            get { return _modifyModeButtonVisibility; }
            set
            {
                _modifyModeButtonVisibility = value;
                OnPropertyChanged("ModifyModeButtonVisibility");
            }
        }

        #endregion

        #region  command

        private ICommand _selectAllCheckBoxCommand;
        public ICommand SelectAllCheckBoxCommand
        {
            get { return _selectAllCheckBoxCommand ?? new RelayCommand(SelectAllCheckBoxAction); }
        }

        private ICommand _selectCheckBoxCommand;
        public ICommand SelectCheckBoxCommand
        {
            get { return _selectCheckBoxCommand ?? new RelayCommand(SelectCheckBoxAction); }
        }
       

        private ICommand _goListCommand;
        public ICommand GoListCommand
        {
            get { return _goListCommand ?? new RelayCommand(GoListAction); }
        }
        
       
        private ICommand _goBodyCommand;
        public ICommand GoBodyCommand
        {
            get { return _goBodyCommand ?? new RelayCommand(GoBodyAction); }
        }

        private ICommand _registCommentCommand;
        public ICommand RegistCommentCommand
        {
            get { return _registCommentCommand ?? new RelayCommand(RegistCommentAction); }
        }
       
        private ICommand _removeCommentCommand;
        public ICommand RemoveCommentCommand
        {
             get { return _removeCommentCommand ?? new RelayCommand(RemoveCommentAction); }
        }
        private ICommand _saveCommentCommand;
        public ICommand SaveCommentCommand
        {
            get { return _saveCommentCommand ?? new RelayCommand(SaveCommentAction); }
        }

        private ICommand _registModeCommand;
        public ICommand RegistModeCommand
        {
            get { return _registModeCommand ?? new RelayCommand(RegistModeAction); }
        }

        private ICommand _modifyModeCommand;
        public ICommand ModifyModeCommand
        {
            get { return _modifyModeCommand ?? new RelayCommand(ModifyModeAction); }
        }
        
        private ICommand _pageExitCommand;
        public ICommand PageExitCommand
        {
            get { return _pageExitCommand ?? new RelayCommand(PageExitAction); }
        }

        private ICommand _saveBoardCommand;
        public ICommand SaveBoardCommand
        {
            get { return _saveBoardCommand ?? new RelayCommand(SaveBoardAction); }
        }

        private ICommand _removeBoardCommand;
        public ICommand RemoveBoardCommand
        {
            get { return _removeBoardCommand ?? new RelayCommand(RemoveBoardAction); }
        }
        
        #endregion

        #region  Action Command

        /// <summary>
        /// Expects a bool from the header check box. It sets IsSelected on every loaded post, then
        /// assigns a new collection built from the same items, so ItemSource raises a change and
        /// the list rebinds.
        /// </summary>
        private void SelectAllCheckBoxAction(object param)
        {
            var isChecked = (bool)param;
            var updated = ItemSource.ToList();
            updated.ForEach(x => x.IsSelected = isChecked);
            ItemSource = new ObservableCollection<Board>(updated);
        }

        /// <summary>
        /// Applies the check state only to the currently selected post. With no selection the call
        /// does nothing.
        /// </summary>
        private void SelectCheckBoxAction(object param)
        {
            var isChecked = (bool)param;
            if (SelectedItem != null) SelectedItem.IsSelected = isChecked;
        }

        /// <summary>
        /// Requests the current page again before switching to list mode, so saved or removed posts
        /// show up. SetVisibility(true) also clears SelectedItem.
        /// </summary>
        private void GoListAction(object param)
        {
            ItemSourceBinding();
            SetVisibility(true);
        }

        /// <summary>
        /// The parameter is a post ID whose ToString must parse as an int. A null parameter is
        /// ignored.
        /// </summary>
        private void GoBodyAction(object param)
        {
            if (param != null)
            {
                var id = int.Parse(param.ToString());
                BodyBinding(id);
            }
        }

        /// <summary>
        /// Blank or whitespace-only text shows a validation alert and sends nothing. Otherwise a
        /// new comment with ID 0 is built, so SaveComment fills in the current user as its writer.
        /// </summary>
        private void RegistCommentAction(object param)
        {
            if (String.IsNullOrWhiteSpace(param.ToString()))
            {
                DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.BOARD_VALID_COMMENT, MessageConstant.Instance.BOARD);
                return;
            }

            var comment = new BoardComment();
            comment.BODY = param.ToString();
            SaveComment(comment);
            if (CommentScrollEvent != null)
            {
                CommentScrollEvent(this, null);
            }

        }

        /// <summary>
        /// Sends an existing comment object from the view back through the same register call that
        /// new comments use.
        /// </summary>
        private void SaveCommentAction(object param)
        {
            var comment = (BoardComment) param;
            SaveComment(comment);
        }

        /// <summary>
        /// Asks for confirmation first, and declining sends nothing. The reply goes to
        /// CommentSaveCallback, which reloads the post.
        /// </summary>
        private void RemoveCommentAction(object param)
        {
            if (DialogUtil.Confirm(MessageConstant.Instance.BOARD_CONFIRM_COMMENT_REMOVE, MessageConstant.Instance.BOARD))
            {
                long id = int.Parse(param.ToString());
                _service.CommentRemove(id);
            }

        }

        /// <summary>
        /// Starts a new post stamped with the current user's ID and name. It then opens the edit
        /// form in register mode, which shows the register-mode buttons and the new-post title.
        /// </summary>
        private void RegistModeAction(object param)
        {
            var board = new Libs.Models.Board();
            board.WRITER = Variables.Owner.USER_ID;
            board.NAME = Variables.Owner.USER_NAME;
            BoardItem = board;
            SetVisibility(false, EnumVars.DATA_MODE.REGIST);
        }

        /// <summary>
        /// Edits the post already held in BoardItem, as loaded for the read view. No new request is
        /// made.
        /// </summary>
        private void ModifyModeAction(object param)
        {
            SetVisibility(false, EnumVars.DATA_MODE.MODIFY);
        }

        /// <summary>
        /// Leaving the form needs confirmation. On yes it goes back to the list the same way
        /// GoListCommand does.
        /// </summary>
        private void PageExitAction(object param)
        {
            if (DialogUtil.Confirm(MessageConstant.Instance.BOARD_CONFIRM_EXIT_PAGE, MessageConstant.Instance.BOARD))
            {
                GoListAction(null);
            }
        }

        /// <summary>
        /// Sends the post only when both title and body pass ValidationCheck. The server reply then
        /// goes to BoardSaveCallback.
        /// </summary>
        private void SaveBoardAction(object param)
        {
            if (ValidationCheck())
            {
                SaveBoard();
            }
        }

        /// <summary>
        /// After confirmation, removes the post currently held in BoardItem. On success
        /// BoardSaveCallback returns to the list.
        /// </summary>
        private void RemoveBoardAction(object param)
        {
            if (DialogUtil.Confirm(MessageConstant.Instance.BOARD_CONFIRM_REMOVE, MessageConstant.Instance.BOARD))
            {
                _service.Remove(BoardItem.ID);
            }
         
        }

        /// <summary>
        /// Checks the title before the body and stops at the first blank one, so at most one alert
        /// is shown per save attempt.
        /// </summary>
        private bool ValidationCheck()
        {
            if (String.IsNullOrWhiteSpace(BoardItem.TITLE))
            {
                DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.BOARD_VALID_TITLE, MessageConstant.Instance.BOARD);
                return false;
            }

            if (String.IsNullOrWhiteSpace(BoardItem.BODY))
            {
                DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.BOARD_VALID_BODY, MessageConstant.Instance.BOARD);
                return false;
            }

            return true;
        }
        
        #endregion

        #region get/set

        /// <summary>
        /// Subscribes to the paging model's PropertyChanged each time a value is assigned, so the
        /// value must be non-null. Only CurrentPage changes trigger a reload, in OnPagingEvent.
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

        /// <summary>
        /// Subscribes OnSearchEvent when a value is assigned, so the value must be non-null.
        /// </summary>
        public AutoSearchViewModel SearchVM
        {
            get { return _searchVM; }
            set
            {
                _searchVM = value;
                _searchVM.SearchEvent += OnSearchEvent;
            }
        }

        public ObservableCollection<Libs.Models.Board> ItemSource
        {
            get { return _boardList; }
            set
            {
                _boardList = value;
                OnPropertyChanged("ItemSource");
            }
        }

        /// <summary>
        /// Setting a non-null post starts loading its body and switches to the read view. Setting
        /// null, as SetVisibility(true) does, only clears the selection.
        /// </summary>
        public Board SelectedItem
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
        /// Reads PRE_ID and NEXT_ID from the new value, so it must be non-null. An ID above 0 shows
        /// the matching previous or next link, and 0 or less hides it. For example, PRE_ID 0 with
        /// NEXT_ID 12 shows only the next link.
        /// </summary>
        public Board BoardItem
        {
            get { return _boardItem; }
            set
            {
                _boardItem = value;
                
                PreVisibility = _boardItem.PRE_ID > 0 ? Visibility.Visible : Visibility.Collapsed;
                NextVisibility = _boardItem.NEXT_ID > 0 ? Visibility.Visible : Visibility.Collapsed;
                OnPropertyChanged("BoardItem");
            }
        }

        public string ModeTitle
        {
            get { return _modeTitle; }
            set
            {
                _modeTitle = value;
                OnPropertyChanged("ModeTitle");
            }
        }

        public string CommentText
        {
            get { return _commentText; }
            set
            {
                _commentText = value; 
                OnPropertyChanged("CommentText");
            }
        }

        #endregion

        #region method

        /// <summary>
        /// Resets to page 1 with the given search text, shows the list and requests it. It runs
        /// when the board tab is selected and for each search.
        /// </summary>
        public void SetInit(string text="")
        {
            _page = 1;
            _searchText = text;
            SetVisibility(true);
            ItemSourceBinding();
        }

        public void Search(string text)
        {
            SetInit(text);
        }

        /// <summary>
        /// List mode clears the selection and hides both the read and edit panels. The other modes
        /// hide the list: READ shows only the read panel, while REGIST and MODIFY show the edit
        /// panel and swap which mode buttons and title appear. READ leaves the mode buttons and
        /// title as they were.
        /// </summary>
        private void SetVisibility(bool isList,EnumVars.DATA_MODE mode = EnumVars.DATA_MODE.READ)
        {
            if (isList) SelectedItem = null;

            ListVisibility = isList ? Visibility.Visible : Visibility.Collapsed;

            if (!isList)
            {
                switch (mode)
                {
                    case EnumVars.DATA_MODE.READ:
                        ModifyVisibility = Visibility.Collapsed;
                        ReadVisibility = Visibility.Visible;
                        break;
                    case EnumVars.DATA_MODE.REGIST:
                        ModifyVisibility = Visibility.Visible;
                        ReadVisibility = Visibility.Collapsed;
                        RegistModeButtonVisibility = Visibility.Visible;
                        ModifyModeButtonVisibility = Visibility.Collapsed;
                        ModeTitle = MessageConstant.Instance.POPUP_TITLE_BOARD_NEW;
                        break;
                    case EnumVars.DATA_MODE.MODIFY:
                        ModifyVisibility = Visibility.Visible;
                        ReadVisibility = Visibility.Collapsed;
                        RegistModeButtonVisibility = Visibility.Collapsed;
                        ModifyModeButtonVisibility = Visibility.Visible;
                        ModeTitle = MessageConstant.Instance.POPUP_TITLE_BOARD_MODIFY;
                        break;
                }
            }
            else
            {
                ReadVisibility = Visibility.Collapsed;
                ModifyVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Only sends the request. ItemSource changes later, in ListBindCallback.
        /// </summary>
        private void ItemSourceBinding()
        {
            _service.GetList(_searchText, GlobalResourceVars.PageSize, _page);

        }

        /// <summary>
        /// Takes the parent post ID from the current post and the company from the owner. Writer
        /// and name are set only when ID is 0, i.e. a new comment, so an existing comment keeps its
        /// original writer. New and edited comments both go through CommentRegist.
        /// </summary>
        private void SaveComment(BoardComment comment)
        {
            
            comment.BBS_ID = BoardItem.ID;
            comment.COMPANY_ID = Variables.Owner.COMPANY_ID;
            comment.PASSWD = "1234";
            if (comment.ID.Equals(0))
            {
                comment.WRITER = Variables.Owner.USER_ID;
                comment.NAME = Variables.Owner.USER_NAME;
            }
            _service.CommentRegist(comment);
        }

        /// <summary>
        /// Clears the comment input, requests the post with the current search text and switches to
        /// the read view at once. BoardItem is replaced only when the reply arrives, so until then
        /// the read view shows whatever BoardItem held before.
        /// </summary>
        private void BodyBinding(long id)
        {
            CommentText = string.Empty;
            _service.GetBody(_searchText, id);
            SetVisibility(false);
        }
        
        /// <summary>
        /// Stamps the owner's company on the post before sending it. The same Regist call is used
        /// for both new and modified posts.
        /// </summary>
        private void SaveBoard()
        {
            BoardItem.COMPANY_ID = Variables.Owner.COMPANY_ID;
            _service.Regist(BoardItem);
        }

        #endregion

        #region  callback

        /// <summary>
        /// An SVC_RT of "0000" means success, and any other code is shown in an alert as
        /// "code:message". On success, if the server reports rows but returns an empty page, the
        /// current page is stepped back by one. For example, removing the only post on page 3
        /// returns an empty page 3, so CurrentPage becomes 2, and OnPagingEvent requests page 2
        /// when the paging model raises CurrentPage.
        /// </summary>
        private void ListBindCallback(BoardListResponse response)
        {
            Action act ;
            if (response.SVC_RT == "0000")
            {
                 act = delegate
                {
                    PagingVM.TotalRowCnt = response.DATAS.TOTAL_PAGE;
                    ItemSource = response.DATAS.LIST;
                    if (PagingVM.TotalRowCnt > 0 && ItemSource.Count == 0)
                    {
                        PagingVM.CurrentPage = PagingVM.CurrentPage - 1;
                    }
                };
            }
            else
            {
                 act = delegate
                 {
                     DialogUtil.AlertMessageBoxShow(String.Format("{0}:{1}", response.SVC_RT, response.SVC_MSG), MessageConstant.Instance.BOARD);
                 };
            }
            // Service events may arrive off the UI thread. BeginInvoke queues the work on the UI
            // dispatcher so bound properties and dialogs are touched there.
            Application.Current.Dispatcher.BeginInvoke(act);
        }

        /// <summary>
        /// On success the post replaces BoardItem and is tagged with the current user's ID.
        /// ButtonVisibility is Visible only when the post's writer equals the current user.
        /// </summary>
        private void BodyBindCallback(BoardBodyResponse response)
        {
            Action act;
            if (response.SVC_RT == "0000")
            {
                act = delegate
                {
                    BoardItem = response.DATAS;
                    BoardItem.UserID = Variables.Owner.USER_ID;
                   
                    if (BoardItem.WRITER == Variables.Owner.USER_ID)
                    {
                        ButtonVisibility = Visibility.Visible;
                    }
                    else
                    {
                        ButtonVisibility = Visibility.Collapsed;
                    }

                    // Writes the body, previous and next IDs, read count and writer to the debug
                    // log.
                    var log = string.Format("{0} p:{1} n:{2} r:{3} ID:{4}",
                           BoardItem.BODY, BoardItem.PRE_ID, BoardItem.NEXT_ID, BoardItem.READ_CNT, BoardItem.WRITER);
                    Logger.WriteDebugLog(this.GetType(), log);
                };
            }
            else
            {
                act = delegate
                {
                    DialogUtil.AlertMessageBoxShow(String.Format("{0}:{1}", response.SVC_RT, response.SVC_MSG), MessageConstant.Instance.BOARD);
                };
            }
            Application.Current.Dispatcher.BeginInvoke(act);
        }

        /// <summary>
        /// Shared by the comment register and comment remove replies. Success reloads the post
        /// through BodyBinding, which also clears the comment input and keeps the read view.
        /// </summary>
        private void CommentSaveCallback(Response response)
        {
            Action act;
            if (response.SVC_RT == "0000")
            {
                act = delegate
                {
                    BodyBinding(BoardItem.ID);
                };
            }
            else
            {
                act = delegate
                {
                    DialogUtil.AlertMessageBoxShow(String.Format("{0}:{1}", response.SVC_RT, response.SVC_MSG), MessageConstant.Instance.BOARD);
                };
            }

            Application.Current.Dispatcher.BeginInvoke(act);
        }

        /// <summary>
        /// Shared by the post register and post remove replies. Success reloads the current page
        /// and shows the list.
        /// </summary>
        private void BoardSaveCallback(Response response)
        {
            Action act;
            if (response.SVC_RT == "0000")
            {
                act = delegate
                {
                    GoListAction(null);
                };
            }
            else
            {
                act = delegate
                {
                    DialogUtil.AlertMessageBoxShow(String.Format("{0}:{1}", response.SVC_RT, response.SVC_MSG), MessageConstant.Instance.BOARD);
                };
            }
            Application.Current.Dispatcher.BeginInvoke(act);
        }
        #endregion

        /// <summary>
        /// Reacts only to CurrentPage changes: it stores the new page number and requests that page
        /// with the current search text.
        /// </summary>
        private void OnPagingEvent(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("CurrentPage"))
            {
                _page = PagingVM.CurrentPage;
                ItemSourceBinding();
            }
        }

        /// <summary>
        /// The service event handlers only forward the response to the matching callback.
        /// </summary>
        private void OnListResponsed(object sender, BoardListResponse response)
        {
            ListBindCallback(response);
        }

        private void OnBodyResponsed(object sender, BoardBodyResponse response)
        {
            BodyBindCallback(response);
        }

        private void OnCommentSaveResponsed(object sender, Response response)
        {
            CommentSaveCallback(response);
        }

        private void OnCommentRemoveResponsed(object sender, Response response)
        {
            CommentSaveCallback(response);
        }

        private void OnSaveResponsed(object sender, Response response)
        {
            BoardSaveCallback(response);
        }

        private void OnSearchEvent(object sender, SearchItem item)
        {
        }
    }
}
