/*
 * Drives the contact list screen. It loads one page of contacts at a time from ContactService,
 * filtered by favorite, blacklist, contact type, group and search text, and builds the group lists
 * from ContactGroupService. It raises ContactEvent so a detail pane can show, edit, register or
 * clear a contact. Most state changes (tab, combobox type, group, search, delete, group rename)
 * reset the filter fields and then set PagingVM.CurrentPage, and PagingVM_PropertyChanged turns
 * that notification into a SetContactSource reload. Contact and group changes go through
 * ContactSyncManager, while dial, SMS, memo and menu jumps are handed to MainWindow. SearchVM and
 * PagingVM must be assigned before tabs or commands are used.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using CALSAFEN.Client.UI.Command;
using CALSAFEN.Client.UI.Common;
using CALSAFEN.Client.Libs.Manager;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Service;
using CALSAFEN.Client.Libs.Util;
using System.Windows.Input;
using CALSAFEN.Client.Libs.Common;
using static CALSAFEN.Client.Libs.Common.EnumVars;
using CALSAFEN.Client.UI.ViewModels.Menu;

namespace CALSAFEN.Client.UI.ViewModels.Contact
{
    public class ContactViewModel : ViewModelBase
    {
        /// <summary>
        /// Raised with a copied Contact so that handlers editing the detail pane do not change the
        /// instance held in the list.
        /// </summary>
        public event EventHandler<ContactArgument> ContactEvent;

        /// <summary>
        /// The add-in flag makes the VIEW, MODIFY and add actions forward to
        /// MainWindow.OnQuickContact through MenuJump instead of raising ContactEvent locally.
        /// </summary>
        public ContactViewModel(bool isOtherMenuAddin = false)
        {
            _isOtherMenuAddin = isOtherMenuAddin;
        }

        /// <summary>
        /// Used when the list sits under the header menu. It only subscribes to the header's
        /// right-panel toggle, so _isOtherMenuAddin keeps its default of false.
        /// </summary>
        public ContactViewModel(HeaderMenuViewModel _headerVM)
        {
            _headerVM.RightVisibilityChanged += OnRightVisibilityChanged;
        }

        /// <summary>
        /// 헤더의 오른쪽 패널 버튼으로 바뀌는 오른쪽 패널 표시
        /// </summary>
        public Visibility PanelRightVisibility
        {
            // Reads the shared global value rather than a field, so the binding only refreshes
            // when OnRightVisibilityChanged raises the notification.
            get { return Variables.PanelRightVisibility; }
        }

        /// <summary>
        /// Re-raises the header's change as a PanelRightVisibility notification; the value itself
        /// lives in Variables and needs no copying here.
        /// </summary>
        private void OnRightVisibilityChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("PanelRightVisibility");
        }

        /// <summary>
        /// Nothing is raised and the Contact is not copied when there is no subscriber. When there
        /// is one, arg.Contact is replaced by its copy before the event fires, so the caller's
        /// argument object is changed too.
        /// </summary>
        private void OnContactEvent(ContactArgument arg)
        {
            // 상태 전이(ICloneable)에 의한 참조 오류 때문에 Copy 함수를 호출 해 주어 상태를 복사해준다.
            if (ContactEvent != null)
            {
                arg.Contact = arg.Contact.Copy();
                ContactEvent(this, arg);
            }
        }

        /// <summary>
        /// Contact ID로 연락처 조회 후 상세조회
        /// </summary>
        /// <param name="arg"></param>
        public void SetContactByOtherMenuCalled(ContactArgument arg)
        {
            if (arg.Contact == null)
            {
                arg.Contact = _contactService.GetContact(arg.ContactID);
                if (arg.Contact != null)
                {
                    ContactType = (CONTACT_TYPE)arg.Contact.TYPE;
                    arg.Mode = _dataMode = DATA_MODE.VIEW;
                }
                else
                {
                    return;
                }
            }
            else
            {
                _page = arg.Page;
                _groupID = arg.GroupID;
                GroupName = arg.GroupName;
                _isFavorite = arg.IsFavorite;
                ContactType = arg.ContactType;
                _dataMode = arg.Mode;
            }

            // Must be set before TabSelectedIndex. The tab setter passes it to TabBind, which then
            // keeps the restored filters. SetContactSource then skips its automatic first-row VIEW
            // event and clears the flag, so the contact raised at the end is the one the detail
            // pane shows.
            _isCalledByOtherMenu = true;
            // Tab 0 is the favorites tab and tab 1 the full list, matching the index checks in
            // TabBind.
            TabSelectedIndex = arg.IsFavorite ? 0 : 1;
            SetTabIndex(arg.ContactType);
            OnContactEvent(arg);
        }

        #region Properties

        /// <summary>
        /// Setting the tab immediately rebinds the list through TabBind. With _isCalledByOtherMenu
        /// false, that resets type, group, page and search filters.
        /// </summary>
        public int TabSelectedIndex
        {
            get
            {
                return _tabIndex;
            }
            set
            {
                _tabIndex = value;
                TabBind(value, _isCalledByOtherMenu);
                OnPropertyChanged("TabSelectedIndex");
            }
        }

        /// <summary>
        /// Bound to the header check box. Any assignment, including the false written on every page
        /// change, rewrites IsSelected on every contact in the current page.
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
                SelectAllCheckBoxAction(value);
                OnPropertyChanged("IsAllChecked");
            }
        }

        /// <summary>
        /// 자동검색 컨트롤 ViewModel
        /// </summary>
        public AutoSearchViewModel SearchVM
        {
            get
            {
                return _searchVM;
            }
            // The subscription routes every search result into OnSearchEvent. The setter does not
            // null-check, so a null assignment throws.
            set
            {
                _searchVM = value;
                _searchVM.SearchEvent += OnSearchEvent;
            }
        }

        /// <summary>
        /// 페이징 컨트롤 뷰모델
        /// </summary>
        public PagingViewModel PagingVM
        {
            get
            {
                return _pagingVM;
            }
            // This subscription is what makes every CurrentPage assignment in this class reload
            // the list through PagingVM_PropertyChanged.
            set
            {
                _pagingVM = value;
                _pagingVM.PropertyChanged += PagingVM_PropertyChanged;
            }
        }

        /// <summary>
        /// 주소록 리스트
        /// </summary>
        public ObservableCollection<Libs.Models.Contact> FavoriteContactSource
        {
            get
            {
                return _contactList;
            }
            // The old selection is dropped on every reload, so SelectedContact is null until the
            // view selects a row in the new collection.
            set
            {
                _selectedItem = null;
                _contactList = value;
                OnPropertyChanged("FavoriteContactSource");
            }
        }

        /// <summary>
        /// 주소록 리스트 내부 변경 대응
        /// </summary>
        public void ListChanged()
        {
            OnPropertyChanged("FavoriteContactSource");
        }

        /// <summary>
        /// 리스트에서 선택한 항목
        /// </summary>
        public Libs.Models.Contact SelectedContact
        {
            get
            {
                return _selectedItem;
            }
            // The setter raises no change notification; the view writes this value and the
            // commands read it.
            set
            {
                _selectedItem = value;
            }
        }

        /// <summary>
        /// 그룹리스트에서 선택한 그룹
        /// </summary>
        public ContactGroup SelectedGroup
        {
            get
            {
                return _selectedGroupItem;
            }
            // A non-null group restarts at page 1 with that group's ID and reloads directly
            // through SetContactSource rather than through PagingVM. Null only clears the
            // selection.
            set
            {
                _selectedGroupItem = value;

                if (_selectedGroupItem != null)
                {
                    _page = 1;
                    _groupID = _selectedGroupItem._ID;
                    SetContactSource();
                }
            }
        }

        public ContactPhoneNum SelectedPhone
        {
            get { return _selectedPhone; }
            // Stores the chosen phone on the selected contact as well. QuickCommandAction and
            // SmsSendAction read SelectPhone from the contact, so this expects a contact to be
            // selected first.
            set { _selectedItem.SelectPhone = value; _selectedPhone = value; }
        }

        /// <summary>
        /// 연락처 최상위 타입
        /// </summary>
        public CONTACT_TYPE ContactType
        {
            get { return _contactType; }
            set { _contactType = value; }
        }

        /// <summary>
        /// Shows the add-group button. SetGroupList makes it visible only for the PRIVATE
        /// single-list layout.
        /// </summary>
        public Visibility AddVisibility
        {
            get
            {
                return _addVisibility;
            }
            set
            {
                _addVisibility = value;
                OnPropertyChanged("AddVisibility");
            }
        }

        /// <summary>
        /// AllGroupVisibility and GroupVisibility are always set as opposites by SetGroupList: the
        /// three-list layout for ALL, the single GroupList otherwise.
        /// </summary>
        public Visibility AllGroupVisibility
        {
            get
            {
                return _allGroupVisibility;
            }
            set
            {
                _allGroupVisibility = value;
                OnPropertyChanged("AllGroupVisibility");
            }
        }

        public Visibility GroupVisibility
        {
            get
            {
                return _groupVisibility;
            }
            set
            {
                _groupVisibility = value;
                OnPropertyChanged("GroupVisibility");
            }
        }

        public ObservableCollection<ContactGroup> PrivateGroupList
        {
            get
            {
                return _privateGroupList;
            }
            set
            {
                _privateGroupList = value;
                OnPropertyChanged("PrivateGroupList");
            }
        }

        public ObservableCollection<ContactGroup> CompanyGroupList
        {
            get
            {
                return _companyGroupList;
            }
            set
            {
                _companyGroupList = value;
                OnPropertyChanged("CompanyGroupList");
            }
        }

        public ObservableCollection<ContactGroup> PublicGroupList
        {
            get
            {
                return _publicGroupList;
            }
            set
            {
                _publicGroupList = value;
                OnPropertyChanged("PublicGroupList");
            }
        }

        /// <summary>
        /// The single group list used outside the ALL layout. AddGroupAction, LostFocusAction,
        /// GroupRemoveAction and the edit-mode actions work on this collection only.
        /// </summary>
        public ObservableCollection<ContactGroup> GroupList
        {
            get
            {
                return _groupList;
            }
            set
            {
                _groupList = value;
                OnPropertyChanged("GroupList");
            }
        }

        /// <summary>
        /// All four IsExpanded properties share the single _isExpended field. Setting any of them,
        /// whatever the value, switches the list to that section's type with no group selected and
        /// reloads page 1 through SelectGroup.
        /// </summary>
        public bool IsExpandedAll
        {
            get
            {
                return _isExpended;
            }
            set
            {
                _isExpended = value;
                SelectGroup(CONTACT_TYPE.ALL);
            }
        }

        public bool IsExpandedCompany
        {
            get
            {
                return _isExpended;
            }
            set
            {
                _isExpended = value;
                SelectGroup(CONTACT_TYPE.COMPANY);
            }
        }

        public bool IsExpandedPublic
        {
            get
            {
                return _isExpended;
            }
            set
            {
                _isExpended = value;


                SelectGroup(CONTACT_TYPE.PUBLIC);
            }
        }

        public bool IsExpandedPrivate
        {
            get
            {
                return _isExpended;
            }
            set
            {
                _isExpended = value;
                SelectGroup(CONTACT_TYPE.PRIVATE);
            }
        }

        /// <summary>
        /// Header text above the list. It is set from the selected group's name, from the type
        /// title in SelectGroup, or from the ALL title in ContactBindAction.
        /// </summary>
        public string GroupName
        {
            get
            {
                return _groupName;
            }
            set
            {
                _groupName = value;
                OnPropertyChanged("GroupName");
            }
        }

        #region TAB CHECKED

        /// <summary>
        /// Radio-style flags for the contact type tabs. SetTabIndex only sets one of them true and
        /// never clears the others.
        /// </summary>
        public bool IsTotalChecked
        {
            get
            {
                return _isTotalChecked;
            }
            set
            {
                _isTotalChecked = value;
                OnPropertyChanged("IsTotalChecked");
            }
        }

        public bool IsCompChecked
        {
            get
            {
                return _isCompChecked;
            }
            set
            {
                _isCompChecked = value;
                OnPropertyChanged("IsCompChecked");
            }
        }

        public bool IsPublicChecked
        {
            get
            {
                return _isPublicChecked;
            }
            set
            {
                _isPublicChecked = value;
                OnPropertyChanged("IsPublicChecked");
            }
        }


        public bool IsPrivateChecked
        {
            get
            {
                return _isPrivateChecked;
            }
            set
            {
                _isPrivateChecked = value;
                OnPropertyChanged("IsPrivateChecked");
            }
        }

        #endregion

        #endregion

        #region Commands

        /// <summary>
        /// Each command getter wraps one private action in a RelayCommand. The actions cast the
        /// object parameter to the type they expect, such as bool or ContactGroup.
        /// </summary>
        public ICommand CheckFavoriteCommand
        {
            get
            {
                return _checkFavoriteCommand ?? new RelayCommand(CheckFavoriteAction);
            }
        }

        public ICommand SelectAllCheckBoxCommand
        {
            get
            {
                return _selectAllCheckBoxCommand ?? new RelayCommand(SelectAllCheckBoxAction);
            }
        }

        public ICommand SelectCheckBoxCommand
        {
            get
            {
                return _selectCheckBoxCommand ?? new RelayCommand(SelectCheckBoxAction);
            }
        }

        public ICommand ContactQuickCommand
        {
            get
            {
                return _quickCommand ?? new RelayCommand(QuickCommandAction);
            }
        }

        public ICommand AddContactCommand
        {
            get
            {
                return _addContactCommand ?? new RelayCommand(AddContactAction);
            }
        }

        public ICommand RemoveCommand
        {
            get
            {
                return _removeCommand ?? new RelayCommand(RemoveCommandAction);
            }
        }

        public ICommand SmsSendCommand
        {
            get
            {
                return _smsSendCommand ?? new RelayCommand(SmsSendAction);
            }
        }

        public ICommand GroupSmsSendCommand
        {
            get
            {
                return _groupSmsSendCommand ?? new RelayCommand(GroupSmsSendAction);
            }
        }

        public ICommand ContactBindCommand
        {
            get
            {
                return _contactBindCommand ?? new RelayCommand(ContactBindAction);
            }
        }

        public ICommand SelectGroupCommand
        {
            get
            {
                return _selectGroupCommand ?? new RelayCommand(SelectGroupAction);
            }
        }

        public ICommand ClickGroupCommand
        {
            get
            {
                return _clickGroupCommand ?? new RelayCommand(ClickGroupAction);
            }
        }

        public ICommand AddGroupCommand
        {
            get
            {
                return _addGroupCommand ?? new RelayCommand(AddGroupAction);
            }
        }

        public ICommand SaveGroupCommand
        {
            get
            {
                return _saveGroupCommand ?? new RelayCommand(SaveGroupAction);
            }
        }

        public ICommand GroupChangeModeCommand
        {
            get
            {
                return _groupChangeModeCommand ?? new RelayCommand(GroupChangeModeAction);
            }
        }

        public ICommand GroupRemoveCommand
        {
            get
            {
                return _groupRemoveCommand ?? new RelayCommand(GroupRemoveAction);
            }
        }

        public ICommand LostFocusCommand
        {
            get
            {
                return _lostFocusCommand ?? new RelayCommand(LostFocusAction);
            }
        }
        #endregion

        /// <summary>
        /// Every quick action goes through the application's main window, so these calls assume
        /// Application.Current.MainWindow is a MainWindow.
        /// </summary>
        private MainWindow GetMainWindow()
        {
            return (MainWindow)Application.Current.MainWindow;
        }
        /// <summary>
        /// 즐겨찾기 체크
        /// </summary>
        /// <param name="param"></param>
        private void CheckFavoriteAction(object param)
        {
            bool isChecked = (bool)param;

            try
            {
                _contactService.SetFavorite(SelectedContact._ID, isChecked);
                SetContactSource();
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(GetType(), ex.Message, ex);
            }
        }

        /// <summary>
        /// 전체 체크박스
        /// </summary>
        /// <param name="param"></param>
        private void SelectAllCheckBoxAction(object param)
        {
            bool isChecked = (bool)param;
            var list = FavoriteContactSource.ToList();
            list.ForEach(x => x.IsSelected = isChecked);
            FavoriteContactSource = new ObservableCollection<Libs.Models.Contact>(list);
        }

        /// <summary>
        /// 항목 체크박스
        /// </summary>
        /// <param name="param"></param>
        private void SelectCheckBoxAction(object param)
        {
            SelectedContact.IsSelected = (bool)param;
        }

        /// <summary>
        /// 퀵메뉴 핸들러
        /// </summary>
        /// <param name="param"></param>
        private void QuickCommandAction(object param)
        {
            string command = param.ToString();

            if (_selectedItem == null)
            {
                return;
            }

            string selectPhone = _selectedItem.SelectPhone == null ? "선택된전화없음" : _selectedItem.SelectPhone.PHONENUM;

            ContactArgument bindArgs = new ContactArgument()
            {
                Contact = SelectedContact,
                GroupID = _groupID,
                GroupName = _groupName,
                Page = _page,
                IsFavorite = _isFavorite,
                ContactID = _contactID,
                ContactType = ContactType,
                PhoneNumber = selectPhone
            };

            // VIEW and MODIFY send a bare argument. MenuJump fills in the list state when
            // forwarding, while the local path remembers the contact so a later delete can clear
            // the detail pane.
            if (command == "VIEW")      // Read Only
            {
                ContactArgument args = new ContactArgument() { Mode = DATA_MODE.VIEW, Contact = SelectedContact };
                if (_isOtherMenuAddin)
                {
                    MenuJump(args);
                }
                else
                {
                    OnContactEvent(args);
                    _leftBindedContact = SelectedContact;
                }
            }
            else if (command == "MODIFY")
            {
                ContactArgument args = new ContactArgument() { Mode = DATA_MODE.MODIFY, Contact = SelectedContact };
                if (_isOtherMenuAddin)
                {
                    MenuJump(args);
                }
                else
                {
                    OnContactEvent(args);
                    _leftBindedContact = SelectedContact;
                }
            }
            else if (command == "DIAL")
            {
                QuickDial(bindArgs);
            }
            else if (command == "MEMO")     // Memo
            {
                // The phone text travels as the PropertyName of a PropertyChangedEventArgs, which
                // is the argument shape OnQuickMemo accepts.
                GetMainWindow().OnQuickMemo(this, new PropertyChangedEventArgs(selectPhone));
            }
            else if (command == "SMS")
            {
                QuickSMS(bindArgs);
            }
        }

        private void QuickSMS(ContactArgument contactData)
        {
            GetMainWindow().OnQuickSMS(this, contactData);
        }

        /// <summary>
        /// 퀵다이얼
        /// </summary>
        /// <param name="param"></param>
        public void QuickDial(ContactArgument contactData)
        {
            GetMainWindow().OnQuickDial(this, contactData);
        }

        /// <summary>
        /// Overloads taking only a number wrap it in PropertyChangedEventArgs as its PropertyName,
        /// the same carrier the MEMO action uses.
        /// </summary>
        public void QuickDial(string phoneNumber)
        {
            GetMainWindow().OnQuickDial(this, new PropertyChangedEventArgs(phoneNumber));
        }

        public void QuickSMS(string phoneNumber)
        {
            GetMainWindow().OnQuickSMS(this, new PropertyChangedEventArgs(phoneNumber));
        }

        /// <summary>
        /// 현재 Data 객체를 Other Menu로 전달
        /// </summary>
        /// <param name="arg"></param>
        private void MenuJump(ContactArgument arg)
        {
            arg.GroupID = _groupID;
            arg.GroupName = _groupName;
            arg.Page = _page;
            arg.IsFavorite = _isFavorite;
            arg.ContactID = _contactID;
            arg.ContactType = ContactType;
            GetMainWindow().OnQuickContact(this, arg);
        }

        /// <summary>
        /// 연락처 추가
        /// </summary>
        /// <param name="param"></param>
        private void AddContactAction(object param)
        {
            var contact = new Libs.Models.Contact();
            contact.TYPE = (int)CONTACT_TYPE.PRIVATE;
            contact.GROUP_ID = _groupID;
            contact.PhoneList = new List<ContactPhoneNum>();
            var addObj = new ContactPhoneNum();
            addObj.REL_ID = 4;
            contact.PhoneList.Add(addObj);
            contact.EmailList = new List<ContactEmail>();
            contact.AddressList = new List<ContactAddress>();
            contact.WebSiteList = new List<ContactWebsite>();

            ContactArgument arg = new ContactArgument()
            {
                Mode = DATA_MODE.REGIST,
                Contact = contact
            };
            if (_isOtherMenuAddin)
            {
                MenuJump(arg);
            }
            else
            {
                OnContactEvent(arg);
            }
        }

        /// <summary>
        /// 연락처 삭제
        /// </summary>
        /// <param name="param"></param>
        private async void RemoveCommandAction(object param)
        {
            if (_contactList.Any(x => x.IsSelected))
            {
                if (DialogUtil.Confirm(CONFIRM_TYPE.REMOVE))
                {
                    // A deferred query. RemoveContactList and the Contains check below each
                    // enumerate it again over _contactList.
                    IEnumerable<Libs.Models.Contact> list = _contactList.Where(x => x.IsSelected);
                    await RemoveContactList(list);

                    // 좌측 바인딩 정보 제거처리
                    if (list.Contains(_leftBindedContact))
                    {
                        OnContactEvent(new ContactArgument() { Mode = DATA_MODE.EMPTY, Contact = _leftBindedContact });
                    }

                    PagingVM.CurrentPage = _page;
                }
            }
            else
            {
                DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.CONTACT_NO_SELECT, _messageTitle);
            }
        }

        /// <summary>
        /// Collects the chosen phone number of each checked contact. Checked contacts without a
        /// chosen phone are skipped, so the list passed on can be empty even when rows are checked.
        /// </summary>
        private void SmsSendAction(object param)
        {
            if (_contactList.Any(x => x.IsSelected))
            {
                var phoneList = new List<string>();
                Action<string> addPhoneAction = (s) => phoneList.Add(s);

                _contactList.Where(x => x.IsSelected && x.SelectPhone != null).ToList()
                    .ForEach(x => { addPhoneAction(x.SelectPhone.PHONENUM); });

                GetMainWindow().OnQuickSMSByList(phoneList);
            }
            else
            {
                DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.CONTACT_NO_SELECT, _messageTitle);
            }
        }

        /// <summary>
        /// With _contactIndex 0 the three section lists are shown, so selected groups are gathered
        /// from all of them. Otherwise only the single GroupList is searched. Only group IDs are
        /// handed to the main window.
        /// </summary>
        private void GroupSmsSendAction(object param)
        {
            List<ContactGroup> groupList = new List<ContactGroup>();

            if (_contactIndex == 0)
            {
                groupList.AddRange(CompanyGroupList.Where(x => x.IsSelected));
                groupList.AddRange(PublicGroupList.Where(x => x.IsSelected));
                groupList.AddRange(PrivateGroupList.Where(x => x.IsSelected));
            }
            else
            {
                groupList.AddRange(GroupList.Where(x => x.IsSelected));
            }

            if (groupList.Count > 0)
            {
                GetMainWindow().OnGroupSmsSend(groupList.Select(x => x._ID));
            }
            else
            {
                DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.CONTACT_GROUP_NO_SELECT, _messageTitle);
            }
        }

        // 디비 및 GG연동 수행하는 내부 메소드
        private async Task RemoveContactList(IEnumerable<Libs.Models.Contact> list)
        {
            Mouse.OverrideCursor = Cursors.Wait;

            // GG Sync 처리
            try
            {
                await Task.Factory.StartNew(() =>
                {
                    foreach (var item in list)
                    {
                        ContactSyncManager.Instance.RemoveContact(item._ID, item.GG_CONTACT_ID, Variables.Owner.GOOGLE_SYNC);
                    }
                });
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(GetType(), ex.Message, ex);
            }
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// 그룹 선택에 따른 연락처 셋팅
        /// </summary>
        /// <param name="contactType"></param>
        private void SelectGroup(CONTACT_TYPE contactType)
        {
            _groupID = 0;
            ContactType = contactType;
            _page = 1;
            var title = "";

            switch (contactType)
            {
                case CONTACT_TYPE.COMPANY:           // 업체
                    title = MessageConstant.Instance.CONTACT_TYPE_COMPANY;
                    break;
                case CONTACT_TYPE.PUBLIC:           // 공통
                    title = MessageConstant.Instance.CONTACT_TYPE_PUBLIC;
                    break;
                case CONTACT_TYPE.PRIVATE:          // 개인
                    title = MessageConstant.Instance.CONTACT_TYPE_PRIVATE;
                    break;
            }
            GroupName = title;
            // Reloads through the paging handler rather than calling SetContactSource directly.
            PagingVM.CurrentPage = _page;
        }

        /// <summary>
        /// 그룹 레이블 클릭 컨트롤 - ignore
        /// </summary>
        /// <param name="param"></param>
        private void ClickGroupAction(object param)
        {

        }

        /// <summary>
        /// 그룹 선택 컨트롤
        /// </summary>
        /// <param name="param"></param>
        private void SelectGroupAction(object param)
        {
            ContactGroup group = (ContactGroup)param;

            if (_selectedGroupItem != null && _selectedGroupItem != group && _selectedGroupItem.IsModifyMode)
            {
                _selectedGroupItem.IsModifyMode = false;
                _selectedGroupItem.GROUP_NAME = _selectedGroupItem.OriginalGROUP_NAME;
            }

            if (group != null)
            {
                switch (group.GUBUN)
                {
                    case 1:
                        ContactType = CONTACT_TYPE.COMPANY;
                        break;
                    case 2:
                        ContactType = CONTACT_TYPE.PUBLIC;
                        break;
                    case 3:
                        ContactType = CONTACT_TYPE.PRIVATE;
                        break;
                    default:
                        ContactType = CONTACT_TYPE.ALL;
                        break;
                }
            }
            _selectedGroupItem = group;

            _groupID = _selectedGroupItem._ID;
            _page = 1;
            GroupName = _selectedGroupItem.GROUP_NAME;
            PagingVM.CurrentPage = _page;
        }

        /// <summary>
        /// 그룹 add
        /// </summary>
        /// <param name="param"></param>
        private void AddGroupAction(object param)
        {
            _groupList.Add(new ContactGroup() { IsModifyMode = true, GUBUN = 3 });
            GroupList = _groupList;
        }

        /// <summary>
        /// 연락처의 콤보박스 선택
        /// </summary>
        /// <param name="param"></param>
        private void ContactBindAction(object param)
        {
            SearchVM.ClearText();
            _searchText = "";

            int index = int.Parse(param.ToString());
            _contactIndex = index;
            SearchVM.TabIndex = _contactTabIndex = index;
            ContactType = (CONTACT_TYPE)index;

            ContactBindAction((CONTACT_TYPE)index, false);
        }

        /// <summary>
        /// With isCalledQuick false, it resets to the type's "all groups" view, clearing the group,
        /// page, search contact ID and favorite flag. With true, the state restored from another
        /// menu is kept. Either way, the group panel is rebuilt before the reload.
        /// </summary>
        private void ContactBindAction(CONTACT_TYPE contactType, bool isCalledQuick)
        {
            if (!isCalledQuick)
            {
                GroupName = MessageConstant.Instance.CONTACT_TYPE_ALL;
                _groupID = 0;
                _page = 1;
                _contactID = 0;
                _isFavorite = false;
            }

            ContactType = contactType;
            SetGroupList(ContactType);
            PagingVM.CurrentPage = _page;
        }

        /// <summary>
        /// 그룹 이름을 수정 (수정모드활성화)
        /// </summary>
        /// <param name="param"></param>
        private void GroupChangeModeAction(object param)
        {
            ContactGroup group = (ContactGroup)param;

            if (group != null)
            {
                switch (group.GUBUN)
                {
                    case 1:
                        ContactType = CONTACT_TYPE.COMPANY;
                        break;
                    case 2:
                        ContactType = CONTACT_TYPE.PUBLIC;
                        break;
                    case 3:
                        ContactType = CONTACT_TYPE.PRIVATE;
                        break;
                    default:
                        ContactType = CONTACT_TYPE.ALL;
                        break;
                }
            }

            _selectedGroupItem = group;

            if (_groupList != null)
            {
                var list = _groupList.Where(grp => grp.IsModifyMode).ToList();
                list.ForEach(grp =>
                {
                    if (group != grp)
                    {
                        grp.IsModifyMode = false;
                        grp.GROUP_NAME = grp.OriginalGROUP_NAME;
                    }
                });
            }

            if (!group.IsModifyMode)
            {
                group.IsModifyMode = true;
            }
            else
            {
                SaveGroupAction(group);
            }
        }

        /// <summary>
        /// 그룹 저장
        /// </summary>
        /// <param name="param"></param>
        private async void SaveGroupAction(object param)
        {
            ContactGroup group = (ContactGroup)param;

            try
            {
                if (group._ID > 0 && (string.IsNullOrWhiteSpace(group.GROUP_NAME) || group.GROUP_NAME.Length < 2))
                {
                    DialogUtil.MessageBoxShow(MessageConstant.Instance.CONTACT_VALID_GROUPNAME, _messageTitle);
                }
                else if (group._ID <= 0 && string.IsNullOrWhiteSpace(group.GROUP_NAME))
                {
                    // A new group left blank is dropped from the list instead of being saved or
                    // reported.
                    _groupList.Remove(group);
                    GroupList = _groupList;
                }
                else
                {
                    bool isChanged = false;

                    if (group._ID == 0)
                    {
                        if (_groupService.CheckUniqueGroupName(group))
                        {
                            // GG 연동 수행                                                
                            ContactSyncManager.Instance.RegistGroup(group, CALSAFEN.Client.UI.Common.Variables.Owner.GOOGLE_SYNC);

                            isChanged = true;
                        }
                        else
                        {
                            string duplicateMessage = string.Format(MessageConstant.Instance.CONTACT_VALID_DUPULICATE_GROUP, group.GROUP_NAME);
                            DialogUtil.MessageBoxShow(duplicateMessage, _messageTitle);
                        }
                    }
                    else
                    {
                        await ContactSyncManager.Instance.ModifyGroup(group, Variables.Owner.GOOGLE_SYNC);
                        PagingVM.CurrentPage = _page;
                        isChanged = true;
                    }
                    if (isChanged)
                    {
                        // When the combobox is on ALL, the type set from the edited group's GUBUN
                        // is reset, so SetGroupList rebuilds the three-section layout instead of a
                        // single list.
                        if (_contactTabIndex == (int)CONTACT_TYPE.ALL)
                        {
                            ContactType = CONTACT_TYPE.ALL;
                        }
                        SetGroupList(ContactType);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(GetType(), ex.Message, ex);
            }
        }

        /// <summary>
        /// Leaving the name box saves a named new group and removes a blank new group. For an
        /// existing group it discards the edit and restores OriginalGROUP_NAME; a rename is saved
        /// only through the edit-mode toggle.
        /// </summary>
        private void LostFocusAction(object param)
        {
            ContactGroup group = (ContactGroup)param;

            if (group == null)
                return;

            try
            {
                if (group._ID == 0 && string.IsNullOrWhiteSpace(group.GROUP_NAME))
                {
                    _groupList.Remove(group);
                    GroupList = _groupList;
                }
                else if (group._ID == 0 && !string.IsNullOrEmpty(group.GROUP_NAME))
                {
                    SaveGroupAction(group);
                }
                else
                {
                    group.IsModifyMode = false;
                    group.GROUP_NAME = group.OriginalGROUP_NAME;
                }
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(GetType(), ex.Message, ex);
            }
        }

        /// <summary>
        /// 그룹 삭제
        /// </summary>
        /// <param name="param"></param>
        private void GroupRemoveAction(object param)
        {
            var selectedGroup = _groupList.Where(x => x.IsSelected);

            if (selectedGroup.Count() == 0)
                return;

            try
            {
                if (DialogUtil.Confirm(CONFIRM_TYPE.REMOVE))
                {
                    ContactSyncManager.Instance.RemoveGroup(selectedGroup, Variables.Owner.GOOGLE_SYNC);
                    SetGroupList(ContactType);
                    SetContactSource();
                }
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(GetType(), ex.Message, ex);
            }
        }

        /// <summary>
        /// Fetches every group on each call and splits by GUBUN against the CONTACT_TYPE values.
        /// ALL shows the three section lists with no add button. Any other type shows one list of
        /// that GUBUN, with the add button only for PRIVATE.
        /// </summary>
        private void SetGroupList(CONTACT_TYPE contactType)
        {
            var groupList = _groupService.GetGroupList();

            if (contactType.Equals(CONTACT_TYPE.ALL))
            {
                AllGroupVisibility = Visibility.Visible;
                GroupVisibility = Visibility.Collapsed;

                CompanyGroupList = new ObservableCollection<ContactGroup>(groupList.Where(x => x.GUBUN == (int)CONTACT_TYPE.COMPANY));
                PublicGroupList = new ObservableCollection<ContactGroup>(groupList.Where(x => x.GUBUN == (int)CONTACT_TYPE.PUBLIC));
                PrivateGroupList = new ObservableCollection<ContactGroup>(groupList.Where(x => x.GUBUN == (int)CONTACT_TYPE.PRIVATE));

                AddVisibility = Visibility.Collapsed;
            }
            else
            {
                AllGroupVisibility = Visibility.Collapsed;
                GroupVisibility = Visibility.Visible;
                GroupList = new ObservableCollection<ContactGroup>(groupList.Where(x => x.GUBUN == (int)contactType));
                AddVisibility = contactType.Equals(CONTACT_TYPE.PRIVATE) ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Tab 0 is favorites and tab 2 the blacklist; any other index is the full list. Favorites
        /// use the global page size and reload at once. Other tabs use a fixed 8 rows and go
        /// through ContactBindAction, which also rebuilds the group panel. Called from another
        /// menu, the first-tab state and type are kept.
        /// </summary>
        public void TabBind(int index, bool isCalledOtherMenu = false)
        {
            SearchVM.ClearText();
            _searchText = "";

            if (!isCalledOtherMenu)
            {
                ContactType = CONTACT_TYPE.ALL;
                _groupID = 0;
                _page = 1;
                _isFavorite = index.Equals(0);
                _isBlackList = index.Equals(2);
                _contactID = 0;
            }

            // The search box searches favorites only on the favorites tab and all contacts
            // otherwise.
            SearchVM.SearchType = _isFavorite ? SEARCH_TYPE.CONTACT : SEARCH_TYPE.CONTACT_ALL;

            if (_isFavorite)
            {
                PagingVM.PageSize = _pageSize = Variables.PageSize;
                PagingVM.CurrentPage = _page;
            }
            else
            {
                PagingVM.PageSize = _pageSize = 8;
                if (isCalledOtherMenu)
                    ContactBindAction(ContactType, true);
                else
                    ContactBindAction("0");
            }
        }

        /// <summary>
        /// The count and the page query use the same filters. If the count is above zero but the
        /// page came back empty past page 1, it steps back a page and the paging handler reloads.
        /// For example, with 9 rows and page size 8, deleting the last row on page 2 leaves page 2
        /// empty, so it moves to page 1.
        /// </summary>
        public void SetContactSource(long contactID = 0)
        {
            PagingVM.TotalRowCnt = GetContactCount(_groupID, _contactID, ContactType, _isFavorite, _searchText, _isBlackList);
            FavoriteContactSource = GetContactList(_pageSize, _page, _groupID, _contactID, ContactType, _isFavorite, _searchText, _isBlackList);

            if (PagingVM.TotalRowCnt > 0 && FavoriteContactSource.Count == 0 && PagingVM.CurrentPage > 1)
            {
                PagingVM.CurrentPage--;
            }
            else
            {
                // After a normal load, the first row is shown in the detail pane; an empty list
                // sends a blank Contact. A positive contactID replaces that row with the contact
                // fetched from the service. The event is skipped while a call from another menu is
                // in progress, because that caller raises its own contact.
                var vm = _contactList.FirstOrDefault();
                if (vm == null)
                    vm = new Libs.Models.Contact();

                if (vm != null && !_isCalledByOtherMenu)
                {
                    ContactArgument args = new ContactArgument()
                    {
                        Mode = DATA_MODE.VIEW
                    };

                    if (contactID > 0)
                    {
                        vm = _contactService.GetContact(contactID);
                    }

                    args.Contact = vm;

                    OnContactEvent(args);
                }
            }

            // Cleared after every load, so only the first reload after SetContactByOtherMenuCalled
            // suppresses the automatic detail event.
            _isCalledByOtherMenu = false;
        }

        public void ViewContactByDoubleClick(Libs.Models.Contact contact)
        {
            ContactArgument args = new ContactArgument()
            {
                Mode = DATA_MODE.VIEW,
                Contact = contact
            };

            OnContactEvent(args);
        }

        /// <summary>
        /// Adds the contact to the group through the service, then reloads the current page with
        /// the unchanged filters.
        /// </summary>
        public void AddGroup(long contactID, long groupID)
        {
            _contactService.AddGroup(contactID, groupID);
            SetContactSource();
        }

        /// <summary>
        /// Service errors are logged and give 0, so paging shows no rows instead of the exception
        /// reaching the view.
        /// </summary>
        private int GetContactCount(long groupID, long contactID, CONTACT_TYPE contactType, bool favorite, string searchText = "", bool isBlackList = false)
        {
            int result = 0;
            try
            {
                result = _contactService.GetContactCount(groupID, contactID, contactType, favorite, isBlackList, searchText);
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(GetType(), ex.Message, ex);
            }
            return result;
        }

        /// <summary>
        /// Service errors are logged and give an empty collection. The same filters as
        /// GetContactCount keep the page and the total in agreement.
        /// </summary>
        private ObservableCollection<Libs.Models.Contact> GetContactList(int pageSize, int page, long groupID, long contactID, CONTACT_TYPE contactType, bool favorite, string searchText = "", bool isBlackList = false)
        {
            ObservableCollection<Libs.Models.Contact> result = new ObservableCollection<Libs.Models.Contact>();
            try
            {
                result = new ObservableCollection<Libs.Models.Contact>(_contactService.GetContactList(pageSize, page, groupID, contactID, contactType, favorite, searchText, isBlackList));
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(GetType(), ex.Message, ex);
            }
            return result;
        }

        /// <summary>
        /// Single point where page changes become reloads. It unchecks all rows on the outgoing
        /// page, stores the new page and queries it.
        /// </summary>
        private void PagingVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("CurrentPage"))
            {
                IsAllChecked = false;
                _page = PagingVM.CurrentPage;
                SetContactSource();
            }
        }

        /// <summary>
        /// A picked search item filters by its contact ID and input text; a null item clears the
        /// search filter. Both paths drop the group filter and restart at page 1.
        /// </summary>
        private void OnSearchEvent(object sender, SearchItem item)
        {
            _groupID = 0;
            _page = 1;
            _searchText = "";

            if (item != null)
            {
                _contactID = item.ID;
                _searchText = item.InputText;
            }
            else
            {
                _contactID = 0;
            }

            PagingVM.CurrentPage = _page;
        }

        /// <summary>
        /// Only marks the matching tab flag as checked and does not reload. Types without a case
        /// change nothing.
        /// </summary>
        public void SetTabIndex(CONTACT_TYPE type)
        {
            switch (type)
            {
                case CONTACT_TYPE.ALL:
                    IsTotalChecked = true;
                    break;
                case CONTACT_TYPE.COMPANY:
                    IsCompChecked = true;
                    break;
                case CONTACT_TYPE.PUBLIC:
                    IsPublicChecked = true;
                    break;
                case CONTACT_TYPE.PRIVATE:
                    IsPrivateChecked = true;
                    break;
                default:
                    break;
            }
        }

        #region Private
        int _page = 1;
        /// <summary>
        /// Starting value only; TabBind replaces it with the global page size for favorites or 8
        /// for the other tabs.
        /// </summary>
        int _pageSize = GlobalResourceVars.PageSize;
        /// <summary>
        /// Starts on favorites, while _tabIndex starts at 1; the first TabBind call sets both
        /// consistently.
        /// </summary>
        bool _isFavorite = true;
        int _tabIndex = 1;
        bool _isBlackList = false;
        bool _isOtherMenuAddin = false;

        string _messageTitle = MessageConstant.Instance.CONTACT_TITLE;

        Visibility _addVisibility = Visibility.Collapsed;
        Visibility _allGroupVisibility;
        Visibility _groupVisibility = Visibility.Collapsed;

        ContactService _contactService = new ContactService();
        ContactGroupService _groupService = new ContactGroupService();
        ObservableCollection<Libs.Models.Contact> _contactList = new ObservableCollection<Libs.Models.Contact>();
        ObservableCollection<ContactGroup> _privateGroupList = new ObservableCollection<ContactGroup>();
        ObservableCollection<ContactGroup> _publicGroupList = new ObservableCollection<ContactGroup>();
        ObservableCollection<ContactGroup> _companyGroupList = new ObservableCollection<ContactGroup>();

        PagingViewModel _pagingVM;
        CONTACT_TYPE _contactType;

        Libs.Models.Contact _selectedItem;
        ContactGroup _selectedGroupItem;
        /// <summary>
        /// Contact last sent to the detail pane from a VIEW or MODIFY quick action.
        /// RemoveCommandAction compares against it to decide whether to clear the pane.
        /// </summary>
        Libs.Models.Contact _leftBindedContact;
        ContactPhoneNum _selectedPhone = null;
        DATA_MODE _dataMode;

        AutoSearchViewModel _searchVM;

        long _groupID = 0;
        /// <summary>
        /// Set from a search result to narrow the query to one contact. TabBind, ContactBindAction
        /// and an empty search reset it to 0.
        /// </summary>
        long _contactID = 0;
        string _groupName;
        string _searchText;
        /// <summary>
        /// Both are written together in ContactBindAction(object). GroupSmsSendAction reads
        /// _contactIndex and SaveGroupAction reads _contactTabIndex.
        /// </summary>
        int _contactIndex;
        int _contactTabIndex;

        #region Commands

        ICommand _checkFavoriteCommand;
        ICommand _selectAllCheckBoxCommand;
        ICommand _selectCheckBoxCommand;
        ICommand _quickCommand;
        ICommand _addContactCommand;
        ICommand _removeCommand;
        ICommand _smsSendCommand;
        ICommand _groupSmsSendCommand;
        ICommand _contactBindCommand;
        ICommand _clickGroupCommand;
        ICommand _selectGroupCommand;
        ICommand _addGroupCommand;
        ICommand _saveGroupCommand;
        ICommand _groupChangeModeCommand;
        ICommand _groupRemoveCommand;
        ICommand _lostFocusCommand;

        #endregion

        ObservableCollection<ContactGroup> _groupList;

        #region Tabs

        bool _isTotalChecked = true;
        bool _isAllChecked = false;
        /// <summary>
        /// Shared backing field for all four IsExpanded properties, so reading any of them returns
        /// the last value set on any of them.
        /// </summary>
        bool _isExpended;
        bool _isCompChecked;
        bool _isPublicChecked;
        bool _isPrivateChecked;
        /// <summary>
        /// Set only by SetContactByOtherMenuCalled and cleared at the end of each SetContactSource
        /// run.
        /// </summary>
        bool _isCalledByOtherMenu = false;

        #endregion

        #endregion
    }
}
