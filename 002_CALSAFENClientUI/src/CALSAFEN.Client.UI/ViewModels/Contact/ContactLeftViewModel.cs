/*
 * Drives the left-hand contact panel: it holds one contact being viewed, registered or modified,
 * exposes its phone, email, address and website rows as editable collections, and switches panel
 * visibility by mode. The paired list view model assigned to RightVM raises ContactEvent, which
 * sets the mode and loads the chosen contact here; after saves and removals this class asks that
 * list to reload through SetContactSource. Saving validates the rows, copies the non-blank ones
 * back onto the contact and passes it to ContactSyncManager with the owner's Google sync flag.
 * Each ContactItem assignment snapshots a copy into _originContact, which cancel, reset and failed
 * header saves restore from.
 */
using CALSAFEN.Client.Libs.Common;
using CALSAFEN.Client.Libs.Manager;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Service;
using CALSAFEN.Client.Libs.Util;
using CALSAFEN.Client.UI.Command;
using CALSAFEN.Client.UI.Common;
using CALSAFEN.Client.UI.Views.Popup.Content;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace CALSAFEN.Client.UI.ViewModels.Contact {
    /// <summary>
    /// 연락처 엑스팬드 창 왼쪽 ViewModel
    /// </summary>
    public class ContactLeftViewModel : ViewModelBase {

        #region [Private Field]

        /// <summary>
        /// Set only by the phone-number constructor; when non-null, Save reports its outcome
        /// through it instead of showing its own failure dialog.
        /// </summary>
        private Action<bool> _callBackAction;
        /// <summary>
        /// Called right after a successful save reports true, and only when _callBackAction is
        /// non-null, so both must be supplied together.
        /// </summary>
        private Action _closeAction;
        private ContactViewModel _rightVM;
        private Visibility _registVisibility;
        private Visibility _viewVisibility;
        private Visibility _buttonVisibility;
        private Visibility _regModeVisibility;
        private Visibility _modifyModeVisibility;
        /// <summary>
        /// The live contact being edited; ContactItem's setter replaces it and rebuilds the four
        /// row collections from it.
        /// </summary>
        private Libs.Models.Contact _contact;
        /// <summary>
        /// Copy taken on every ContactItem assignment, so it reflects the contact as it was when
        /// last loaded, not when first opened.
        /// </summary>
        private Libs.Models.Contact _originContact;
        /// <summary>
        /// Built from the contact's lists on each load; adding or removing rows here leaves the
        /// contact's own lists unchanged until Save copies the non-blank rows back.
        /// </summary>
        private ObservableCollection<ContactPhoneNum> _phoneList;
        private ObservableCollection<ContactEmail> _emailList;
        private ObservableCollection<ContactAddress> _addressList;
        private ObservableCollection<ContactWebsite> _websiteList;
        private List<ContactGroup> _groupList;
        /// <summary>
        /// Relation choices for combo boxes; SetComboDataSource rebuilds each with a placeholder at
        /// index 0 whose REL_ID is 0, which Validate rejects for non-blank rows.
        /// </summary>
        private List<ContactRelation> _phoneRelList = new List<ContactRelation>();
        private List<ContactRelation> _addressRelList = new List<ContactRelation>();
        private List<ContactRelation> _websiteRelList = new List<ContactRelation>();
        private ICommand _modifyModeCommand;
        private ICommand _removeCommand;
        private ICommand _modifyCancelCommand;
        private ICommand _initialCommand;
        private ICommand _saveCommand;
        private ICommand _itemAddCommand;
        private ICommand _phoneRemoveCommand;
        private ICommand _emailRemoveCommand;
        private ICommand _addressRemoveCommand;
        private ICommand _websiteRemoveCommand;
        private ICommand _showShortNumPopUpCommand;
        private ICommand _phoneSendCommand;
        private ICommand _smsSendCommand;
        private ICommand _contactAddCommand;
        private ICommand _favoriteCheckedCommand;
        private ICommand _spamCheckedCommand;
        private ContactService _contactService = new ContactService();
        private ContactGroupService _groupService = new ContactGroupService();
        private string _currentMode;
        /// <summary>
        /// Records the last mode applied by SetVisibility.
        /// </summary>
        private Libs.Common.EnumVars.DATA_MODE _preMode;

        #endregion

        #region [Public Field]

        /// <summary>
        /// Raised with the control name "txtName" to move focus to the name field: on new contact,
        /// on entering register or modify from the list, and when validation finds the name empty.
        /// </summary>
        public EventHandler<string> SetControlFocused;

        #endregion

        #region [Constructor]

        /// <summary>
        /// constructor
        /// </summary>
        public ContactLeftViewModel() {

        }

        /// <summary>
        /// Builds the panel for registering a new contact: combo sources load first, then a fresh
        /// contact whose single phone row holds phoneNumber; the callbacks are stored afterwards
        /// since SetInit does not use them.
        /// </summary>
        public ContactLeftViewModel(string phoneNumber, Action<bool> callBackAction, Action closeAction) {

            SetComboDataSource();
            SetInit(phoneNumber);
            _closeAction = closeAction;
            _callBackAction = callBackAction;
        }

        #endregion

        #region [Public Property]
        /// <summary>
        /// Each command getter returns its backing field if set, otherwise wraps the matching
        /// action in a new RelayCommand.
        /// </summary>
        public ICommand ModifyModeCommand {
            get { return _modifyModeCommand ?? new RelayCommand(ModifyModeAction); }
        }

        public ICommand RemoveCommand {
            get {
                return _removeCommand ?? new RelayCommand(RemoveAction);
            }
        }

        /// <summary>
        /// 값 수정 취소 커맨드
        /// </summary>
        public ICommand ModifyCancelCommand {
            get { return _modifyCancelCommand ?? new RelayCommand(ModifyCancelAction); }
        }

        public ICommand InitialCommand {
            get { return _initialCommand ?? new RelayCommand(InitialAction); }
        }

        public ICommand SaveCommand {
            get { return _saveCommand ?? new RelayCommand(SaveAction); }
        }

        public ICommand ItemAddCommand {
            get { return _itemAddCommand ?? new RelayCommand(ItemAddAction); }
        }

        public ICommand PhoneRemoveCommand {
            get { return _phoneRemoveCommand ?? new RelayCommand(PhoneRemoveAction); }
        }

        public ICommand EmailRemoveCommand {
            get { return _emailRemoveCommand ?? new RelayCommand(EmailRemoveAction); }
        }

        public ICommand AddressRemoveCommand {
            get { return _addressRemoveCommand ?? new RelayCommand(AddressRemoveAction); }
        }

        public ICommand WebSiteRemoveCommand {
            get { return _websiteRemoveCommand ?? new RelayCommand(WebSiteRemoveAction); }
        }

        public ICommand ShowPopUpCommand {
            get { return _showShortNumPopUpCommand ?? new RelayCommand(ShowShortNumPopUpAction); }
        }

        public ICommand PhoneSendCommand {
            get { return _phoneSendCommand ?? new RelayCommand(PhoneSendAction); }
        }

        public ICommand SmsSendCommand {
            get { return _smsSendCommand ?? new RelayCommand(SmsSendAction); }
        }

        public ICommand ContactAddCommand {
            get { return _contactAddCommand ?? new RelayCommand(ContactAddAction); }
        }

        public ICommand FavoriteCheckedCommand {
            get { return _favoriteCheckedCommand ?? new RelayCommand(FavoriteCheckedAction); }
        }

        public ICommand SpamCheckedCommand {
            get { return _spamCheckedCommand ?? new RelayCommand(SpamCheckedAction); }
        }

        /// <summary>
        /// 연락처 리스트 ViewModel
        /// </summary>
        public ContactViewModel RightVM {
            get { return _rightVM; }
            // Subscribes ContactEventHandler to the assigned list's ContactEvent, which is how
            // list selections and mode changes reach this panel.
            set {
                _rightVM = value;
                _rightVM.ContactEvent += ContactEventHandler;
            }
        }

        /// <summary>
        /// 주소입력 모드 visibility
        /// </summary>
        public Visibility RegVisibility {
            get { return _registVisibility; }
            set {
                _registVisibility = value;
                OnPropertyChanged("RegVisibility");
            }
        }

        /// <summary>
        /// 연락처 입력 visibility
        /// </summary>
        public Visibility RegModeVisibility {
            get { return _regModeVisibility; }
            set {
                _regModeVisibility = value;
                OnPropertyChanged("RegModeVisibility");
            }
        }

        /// <summary>
        /// 연락처 수정 visibility
        /// </summary>
        public Visibility ModifyModeVisibility {
            get { return _modifyModeVisibility; }
            set {
                _modifyModeVisibility = value;
                OnPropertyChanged("ModifyModeVisibility");
            }
        }

        /// <summary>
        /// 주소보기 모드 visibility
        /// </summary>
        public Visibility ViewVisibility {
            get { return _viewVisibility; }
            set {
                _viewVisibility = value;
                OnPropertyChanged("ViewVisibility");
            }
        }

        public Visibility ButtonVisibility {
            get { return _buttonVisibility; }
            set {
                _buttonVisibility = value;
                OnPropertyChanged("ButtonVisibility");
            }
        }

        /// <summary>
        /// 모드
        /// </summary>
        public string ViewMode {
            get { return _currentMode; }
            set {
                _currentMode = value;
                OnPropertyChanged("ViewMode");
            }
        }

        /// <summary>
        /// Contact
        /// </summary>
        public Libs.Models.Contact ContactItem {
            get { return _contact; }
            // The assigned contact must be non-null, since Copy is called on it at once; null row
            // lists on the contact become empty collections.
            set {
                _contact = value;
                _originContact = _contact.Copy();
                PhoneList = new ObservableCollection<ContactPhoneNum>(_contact.PhoneList ?? new List<ContactPhoneNum>());
                EmailList = new ObservableCollection<ContactEmail>(_contact.EmailList ?? new List<ContactEmail>());
                AddressList = new ObservableCollection<ContactAddress>(_contact.AddressList ?? new List<ContactAddress>());
                WebSiteList = new ObservableCollection<ContactWebsite>(_contact.WebSiteList ?? new List<ContactWebsite>());
                // The button area is visible only when TYPE equals 3, the value SetInit gives
                // every new contact.
                ButtonVisibility = _contact.TYPE == 3 ? Visibility.Visible : Visibility.Collapsed;
                OnPropertyChanged("ContactItem");
            }
        }
        
        /// <summary>
        /// The add and remove actions reassign the same collection instance to these properties so
        /// PropertyChanged is raised for the bindings.
        /// </summary>
        public ObservableCollection<ContactPhoneNum> PhoneList {
            get { return _phoneList; }
            set {
                _phoneList = value;
                OnPropertyChanged("PhoneList");
            }
        }
        public ObservableCollection<ContactEmail> EmailList {
            get { return _emailList; }
            set {
                _emailList = value;
                OnPropertyChanged("EmailList");
            }
        }
        public ObservableCollection<ContactAddress> AddressList {
            get { return _addressList; }
            set {
                _addressList = value;
                OnPropertyChanged("AddressList");
            }
        }
        public ObservableCollection<ContactWebsite> WebSiteList {
            get { return _websiteList; }
            set {
                _websiteList = value;
                OnPropertyChanged("WebSiteList");
            }
        }
        public List<ContactRelation> PhoneRelList {
            get { return _phoneRelList; }
            set {
                _phoneRelList = value;
                OnPropertyChanged("PhoneRelList");
            }
        }
        public List<ContactRelation> AddressRelList {
            get { return _addressRelList; }
            set {
                _addressRelList = value;
                OnPropertyChanged("AddressRelList");
            }
        }
        public List<ContactRelation> WebSiteRelList {
            get { return _websiteRelList; }
            set {
                _websiteRelList = value;
                OnPropertyChanged("WebSiteRelList");
            }
        }
        public List<ContactGroup> GroupList {
            get { return _groupList; }
            set {
                _groupList = value;
                OnPropertyChanged("GroupList");
            }
        }

        #endregion

        #region [Command Action]


        /// <summary>
        /// Reassigning the current contact to itself rebuilds the row collections and retakes the
        /// snapshot, so a later cancel returns to the state at entry into modify mode.
        /// </summary>
        private void ModifyModeAction(object param) {
            SetVisibility(Libs.Common.EnumVars.DATA_MODE.MODIFY);
            ContactItem = _contact;
        }

        /// <summary>
        /// After confirmation the list reloads with the default id 0 once Remove finishes, even
        /// when removal failed, because Remove logs and swallows the exception.
        /// </summary>
        private async void RemoveAction(object param) {
            if (DialogUtil.Confirm(Libs.Common.EnumVars.CONFIRM_TYPE.REMOVE)) {
                await Remove();
                refreshRightItemSource();
            }
        }

        private async Task Remove() {

            // The wait cursor is cleared after the try block, so it is reset whether the removal
            // succeeds or throws.
            Mouse.OverrideCursor = Cursors.Wait;
            try {
                // RemoveContactWork runs on a worker thread; awaiting the task brings any
                // exception it throws into the catch below.
                await Task.Factory.StartNew(RemoveContactWork);
            } catch (Exception ex) {
                Logger.WriteErrorLog(GetType(), ex.Message, ex);
            }

            Mouse.OverrideCursor = null;
        }

        private void refreshRightItemSource(long contactID = 0) {

            // Does nothing until RightVM has been assigned, as with the phone-number constructor.
            if (_rightVM != null) {
                _rightVM.SetContactSource(contactID);
            }
        }

        private void ModifyCancelAction(object param) {

            // On confirmation, returns to view layout and makes the snapshot the live contact; the
            // setter then copies it again as the new snapshot.
            if (DialogUtil.Confirm(MessageConstant.Instance.POPUP_CONFIRM_CANCEL, MessageConstant.Instance.CONTACT_TITLE)) {
                SetVisibility(Libs.Common.EnumVars.DATA_MODE.VIEW);
                ContactItem = _originContact;
            }
        }

        /// <summary>
        /// Persists only the contact header, immediately, for the favorite and spam toggles. On
        /// success it reloads the list with the contact's id and returns true; on failure it logs,
        /// shows the error and reverts to the snapshot, returning false.
        /// </summary>
        private bool HeaderSave() {
            bool result = false;
            try {
                _contactService.ModifyContactHeader(ContactItem);
                refreshRightItemSource(ContactItem._ID);
                result = true;
            } catch (Exception ex) {
                Logger.WriteErrorLog(GetType(), ex.Message, ex);
                DialogUtil.AlertMessageBoxShow(string.Format(MessageConstant.Instance.CONTACT_SAVE_FAIL, ex.Message), MessageConstant.Instance.CONTACT_TITLE);
                ContactItem = _originContact;
            }

            return result;
        }

        /// <summary>
        /// Assigns a copy of the snapshot rather than the snapshot itself, so repeated resets keep
        /// starting from the same loaded state.
        /// </summary>
        private void InitialAction(object param) {
            ContactItem = _originContact.Copy();
        }

        private void SaveAction(object param) {
            Save();
        }

        /// <summary>
        /// Runs as async void, so every failure of the awaited sync calls must be handled in this
        /// method's catch; nothing propagates to the command.
        /// </summary>
        private async void Save() {
            string resultMsg = string.Empty;
            try {

                // Validation comes first; any message is shown and nothing is written.
                resultMsg = Validate();
                if (!string.IsNullOrEmpty(resultMsg)) {
                    DialogUtil.AlertMessageBoxShow(resultMsg, MessageConstant.Instance.CONTACT_TITLE);
                    return;
                }

                // Blank rows are dropped: two phone rows, one holding a number and one holding
                // only spaces, save as a list with just the first.
                ContactItem.PhoneList = _phoneList.Where(x => !string.IsNullOrWhiteSpace(x.PHONENUM)).ToList();
                ContactItem.EmailList = _emailList.Where(x => !string.IsNullOrWhiteSpace(x.EMAIL)).ToList();
                ContactItem.AddressList = _addressList.Where(x => !string.IsNullOrWhiteSpace(x.ADDRESS)).ToList();
                ContactItem.WebSiteList = _websiteList.Where(x => !string.IsNullOrWhiteSpace(x.URL)).ToList();

                // The owner's sync flag is read once and passed to whichever of the two calls
                // runs.
                bool isGoogleSyncOwner = Common.Variables.Owner.GOOGLE_SYNC;
                Mouse.OverrideCursor = Cursors.Wait;
                // An _ID of 0, as SetInit leaves it, marks a contact not yet stored, so it is
                // registered; any other id is modified.
                if (ContactItem._ID.Equals(0)) {
                    await ContactSyncManager.Instance.RegistContact(ContactItem, isGoogleSyncOwner);
                } else {
                    await ContactSyncManager.Instance.ModifyContact(ContactItem, isGoogleSyncOwner);
                }

                Mouse.OverrideCursor = null;

                // Reloads the list using the contact's _ID as it stands after the sync call
                // returns.
                refreshRightItemSource(ContactItem._ID);

                // In the callback flow success is reported and the host closed; _closeAction is
                // called without a null check, so it must accompany the callback.
                if (_callBackAction != null) {
                    _callBackAction(true);
                    _closeAction();
                }
            } catch (Exception ex) {
                // The cursor reset after the awaits is skipped when they throw, so it is repeated
                // here.
                Mouse.OverrideCursor = null;

                // With a callback the caller is told of the failure and no dialog is shown;
                // without one the error text is shown here.
                if (_callBackAction != null) {
                    _callBackAction(false);
                } else {
                    DialogUtil.AlertMessageBoxShow(string.Format(MessageConstant.Instance.CONTACT_SAVE_FAIL, ex.Message), MessageConstant.Instance.CONTACT_TITLE);
                }

                Logger.WriteErrorLog(GetType(), ex.Message, ex);
            }
        }


        /// <summary>
        /// param names the section; the new row carries the contact's id and a fixed default REL_ID
        /// per section, while any other key leaves all lists unchanged. A null param throws on
        /// ToString.
        /// </summary>
        private void ItemAddAction(object param) {

            string nav = param.ToString();

            switch (nav) {
                case "PHONE":
                    _phoneList.Add(new ContactPhoneNum() { CONTACT_ID = ContactItem._ID, REL_ID = 4 });
                    PhoneList = _phoneList;
                    break;

                case "EMAIL":
                    _emailList.Add(new ContactEmail() { CONTACT_ID = ContactItem._ID, REL_ID = 2 });
                    EmailList = _emailList;
                    break;

                case "ADDRESS":
                    _addressList.Add(new ContactAddress() { CONTACT_ID = ContactItem._ID, REL_ID = 2 });
                    AddressList = _addressList;
                    break;

                case "WEBSITE":
                    _websiteList.Add(new ContactWebsite() { CONTACT_ID = ContactItem._ID, REL_ID = 11 });
                    WebSiteList = _websiteList;
                    break;
            }
        }

        /// <summary>
        /// Removes the row by reference; a param that is not a ContactPhoneNum throws on the cast,
        /// and a row not in the list leaves it unchanged.
        /// </summary>
        private void PhoneRemoveAction(object param) {
            ContactPhoneNum cp = (ContactPhoneNum)param;
            _phoneList.Remove(cp);
            PhoneList = _phoneList;
        }

        private void EmailRemoveAction(object param) {
            ContactEmail item = (ContactEmail)param;
            _emailList.Remove(item);
            EmailList = _emailList;
        }

        private void AddressRemoveAction(object param) {
            ContactAddress item = (ContactAddress)param;
            _addressList.Remove(item);
            AddressList = _addressList;
        }

        private void WebSiteRemoveAction(object param) {
            ContactWebsite item = (ContactWebsite)param;
            _websiteList.Remove(item);
            WebSiteList = _websiteList;
        }

        /// <summary>
        /// Opens a modal popup hosting a ShortNumberPopupView for the given phone row; ShowDialog
        /// blocks until it is closed.
        /// </summary>
        private void ShowShortNumPopUpAction(object param) {
            ContactPhoneNum temp = (ContactPhoneNum)param;
            ContentMessagepopupView FilePop = new ContentMessagepopupView(Libs.Common.EnumVars.CONTENTPOPUP_TYPE.SHORTNUM);
            ShortNumberPopupView shortNumberPopupView = new ShortNumberPopupView(temp);
            FilePop.ContentView = shortNumberPopupView;
            FilePop.ShowDialog();
        }

        /// <summary>
        /// The number travels to the main window's quick-dial handler as the PropertyName of the
        /// event args; the main window must be a MainWindow or the cast throws.
        /// </summary>
        private void PhoneSendAction(object param) {
            string phone = param.ToString();
            ((MainWindow)(System.Windows.Application.Current.MainWindow)).OnQuickDial(this, new System.ComponentModel.PropertyChangedEventArgs(phone));
        }

        /// <summary>
        /// Same route as PhoneSendAction, but to the main window's quick-SMS handler.
        /// </summary>
        private void SmsSendAction(object param) {
            string phone = param.ToString();
            ((MainWindow)(System.Windows.Application.Current.MainWindow)).OnQuickSMS(this, new System.ComponentModel.PropertyChangedEventArgs(phone));
        }

        /// <summary>
        /// Starts a new contact: a blank contact with one empty phone row, the register layout,
        /// then focus on the name field.
        /// </summary>
        private void ContactAddAction(object param) {

            SetInit();
            SetVisibility(Libs.Common.EnumVars.DATA_MODE.REGIST);

            if (SetControlFocused != null) {
                SetControlFocused(this, "txtName");
            }
        }

        /// <summary>
        /// Favorite and spam changes are saved at once through HeaderSave rather than waiting for
        /// Save; the confirmation message appears only when that save succeeds.
        /// </summary>
        private void FavoriteCheckedAction(object param) {
            if (HeaderSave()) {
                DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.CONTACT_ALLPY, MessageConstant.Instance.CONTACT_TITLE);
            }
        }

        private void SpamCheckedAction(object param) {
            if (HeaderSave()) {
                DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.CONTACT_ALLPY, MessageConstant.Instance.CONTACT_TITLE);
            }
        }

        #endregion

        #region [Private Method]

        /// <summary>
        /// VIEW shows the read layout; every other mode shows the edit layout, with the modify
        /// panel for MODIFY and the register panel for any other mode such as REGIST. Combo sources
        /// reload on each entry into the edit layout.
        /// </summary>
        private void SetVisibility(Libs.Common.EnumVars.DATA_MODE mode) {

            if (mode == Libs.Common.EnumVars.DATA_MODE.VIEW) {
                RegVisibility = Visibility.Collapsed;
                ViewVisibility = Visibility.Visible;
                ModifyModeVisibility = Visibility.Collapsed;
                RegModeVisibility = Visibility.Collapsed;
            } else {
                RegVisibility = Visibility.Visible;
                ViewVisibility = Visibility.Collapsed;

                if (mode == Libs.Common.EnumVars.DATA_MODE.MODIFY) {
                    ModifyModeVisibility = Visibility.Visible;
                    RegModeVisibility = Visibility.Collapsed;
                } else {
                    ModifyModeVisibility = Visibility.Collapsed;
                    RegModeVisibility = Visibility.Visible;
                }

                SetComboDataSource();
            }

            _preMode = mode;
        }

        private void SetComboDataSource() {

            var relList = _contactService.GetRelationList();
            // Placeholder text comes from the application resource "Select", which must exist or
            // ToString throws.
            var otherResource = System.Windows.Application.Current.Resources["Select"].ToString();

            // 주소록에서 사용하지않는 타입(콜러인포메이션, 단축번호)은 제거
            ContactRelation temp = new ContactRelation { REL_ID = 0, REL_NAME = otherResource };
            // Phone relations are those with GUBUN up to 1, addresses GUBUN 0, websites GUBUN 2;
            // the same placeholder instance heads all three lists, and no relation list is built
            // here for emails.
            _phoneRelList = relList.Where(x => x.GUBUN <= 1).ToList();
            _phoneRelList.Insert(0, temp);
            PhoneRelList = _phoneRelList;

            _addressRelList = relList.Where(x => x.GUBUN.Equals(0)).ToList();
            _addressRelList.Insert(0, temp);
            AddressRelList = _addressRelList;

            _websiteRelList = relList.Where(x => x.GUBUN.Equals(2)).ToList();
            _websiteRelList.Insert(0, temp);
            WebSiteRelList = _websiteRelList;

            // Groups are the private group list with a placeholder of _ID 0 inserted first.
            _groupList = _groupService.GetPrivateGroupList();
            _groupList.Insert(0, new ContactGroup { _ID = 0, GROUP_NAME = otherResource });
            GroupList = _groupList;
        }

        /// <summary>
        /// Builds a contact with TYPE 3, default _ID, and one phone row with REL_ID 4 and the given
        /// number, empty by default; assigning it through ContactItem resets the rows and the
        /// snapshot.
        /// </summary>
        private void SetInit(string phoneNumber = "") {

            Libs.Models.Contact contact = new Libs.Models.Contact();
            contact.TYPE = 3;
            contact.PhoneList = new List<ContactPhoneNum>() { new ContactPhoneNum { CONTACT_ID = 0, REL_ID = 4, PHONENUM = phoneNumber } };
            ContactItem = contact;
        }

        /// <summary>
        /// Returns the first failing rule's message, or an empty string when all pass. Order: name,
        /// at least one non-blank phone, then per row format before relation for phones and emails,
        /// and relation only for addresses and websites. Blank rows are skipped, so a valid phone
        /// with REL_ID 0 yields CONTACT_VALID_PHONE_REL.
        /// </summary>
        private string Validate() {
            string message = string.Empty;

            if (string.IsNullOrWhiteSpace(_contact.FULL_NAME)) {
                // The name label fills the "{0}" placeholder ahead of the required-field text.
                message = string.Format("{0} " + MessageConstant.Instance.CONTACT_VALID_REQUIRED, MessageConstant.Instance.CONTACT_NAME);
                if (SetControlFocused != null) {
                    SetControlFocused(this, "txtName");
                }
                return message;
            }

            // Fails when every phone row is blank or none exists.
            if (!_phoneList.Any(x => !string.IsNullOrWhiteSpace(x.PHONENUM))) {
                message = MessageConstant.Instance.CONTACT_VALID_PHONE_NOTEXISTS;
                return message;
            }

            foreach (var item in _phoneList.Where(x => !string.IsNullOrWhiteSpace(x.PHONENUM))) {
                if (!RegExUtil.CheckPhoneNum(item.PHONENUM)) {
                    message = MessageConstant.Instance.CONTACT_VALID_PHONE;
                    return message;
                }

                if (item.REL_ID == 0) {
                    return MessageConstant.Instance.CONTACT_VALID_PHONE_REL;
                }
            }

            foreach (var item in _emailList.Where(x => !string.IsNullOrWhiteSpace(x.EMAIL))) {
                if (!RegExUtil.CheckEmail(item.EMAIL)) {
                    message = MessageConstant.Instance.CONTACT_VALID_EMAIL;
                    return message;
                }

                if (item.REL_ID == 0) {
                    return MessageConstant.Instance.CONTACT_VALID_EMAIL_REL;
                }
            }

            foreach (var item in _addressList.Where(x => !string.IsNullOrWhiteSpace(x.ADDRESS))) {
                if (item.REL_ID == 0) {
                    return MessageConstant.Instance.CONTACT_VALID_ADDRESS_REL;
                }
            }

            foreach (var item in _websiteList.Where(x => !string.IsNullOrWhiteSpace(x.URL))) {
                if (item.REL_ID == 0) {
                    return MessageConstant.Instance.CONTACT_VALID_WEBSITE_REL;
                }
            }

            return message;
        }

        /// <summary>
        /// The log line reads e.Contact before the mode is checked, so the event must carry a
        /// contact even for SEARCH. SEARCH resets to a blank contact without changing the layout;
        /// other modes set the layout, load the contact and, for register or modify, focus the name
        /// field.
        /// </summary>
        private void ContactEventHandler(object sender, ContactArgument e) {

            Logger.WriteDebugLog(GetType(), e.Mode.ToString() + " : " + e.Contact.FULL_NAME + ":" + e.Contact.ViewMode);

            if (e.Mode == Libs.Common.EnumVars.DATA_MODE.SEARCH) {
                SetInit();
                return;
            }

            SetVisibility(e.Mode);

            ContactItem = e.Contact;
            if (e.Mode == Libs.Common.EnumVars.DATA_MODE.REGIST || e.Mode == Libs.Common.EnumVars.DATA_MODE.MODIFY) {

                if (SetControlFocused != null) {
                    SetControlFocused(this, "txtName");
                }
            }
        }

        #endregion

        /// <summary>
        /// Runs on a worker thread from Remove and reads _contact's ids when it runs, together with
        /// the owner's Google sync flag.
        /// </summary>
        private void RemoveContactWork()
        {
            ContactSyncManager.Instance.RemoveContact(_contact._ID, _contact.GG_CONTACT_ID, Variables.Owner.GOOGLE_SYNC);
        }
    }
}
