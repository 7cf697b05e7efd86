/*
 * Backs a tabbed settings screen: it loads the stored settings when constructed, exposes them and
 * a set of relay commands to the view, and on save validates and persists whichever tab is
 * selected. Tab 0 also adds or removes a per-user Windows auto-start entry. Tab 1 checks the
 * phone-number and recording-path fields, tab 2 uploads the receiver list, tab 3 changes the
 * password first on the device through MUC and then on the server, and any other tab writes the
 * config directly. Server and device replies come back through event handlers and callbacks, which
 * queue their dialogs on the WPF dispatcher. The receiver tab keeps three collections in step:
 * company users not yet chosen, chosen receivers, and a copied snapshot of the company list that
 * search filters against.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using CALSAFEN.Client.Libs.CRMService;
using CALSAFEN.Client.Libs.Manager;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Service;
using CALSAFEN.Client.Libs.Util;
using CALSAFEN.Client.UI.Command;
using CALSAFEN.Client.UI.Common;
using CALSAFEN.Client.UI.UC;
using CALSAFEN.Client.UI.Views.ConfigSetting;

namespace CALSAFEN.Client.UI.ViewModels
{
    public class ConfigSettingViewModel : BaseModel
    {
        /// <summary>
        /// Index of the visible tab; SaveAction and Save branch on it (0 general, 1 phone, 2
        /// receivers, 3 password, anything else a plain config save).
        /// </summary>
        private int _selectedTabIndex;

        /// <summary>
        /// One flag per home-menu choice; SetHomeMenu sets only the flag that matches the stored
        /// HOME_MENU index, so at most one of them starts true.
        /// </summary>
        private bool _isPhoneChecked;
        private bool _isSmsChecked;
        private bool _isContactChecked;
        private bool _isMemoChecked;
        private bool _isNoticeChecked;
        private bool _isMinChecked;

        /// <summary>
        /// Set true by the save and phone-view actions, and cleared by a tab change or by
        /// cancelling back to the phone view.
        /// </summary>
        private bool _isApplyClicked;
        private bool _alertPhoneFocus;
        private bool _transPhoneFocus;
        private bool _googleSyncEnable;

        /// <summary>
        /// The popup title is read once, when the view model is built, and is used as the caption
        /// for every dialog shown here.
        /// </summary>
        private string _popupTitle = MessageConstant.Instance.CONFIG_POPUP_TITLE;

        private Settings _settings;
        private ObservableCollection<ListItem> _languageList;
        private ICommand _saveCommand;
        private ICommand _goPhoneViewCommand;
        private ICommand _canclePhoneViewCommand;
        private ICommand _setHomeMenuCommand;
        private ICommand _checkVersionCommand;
        private ICommand _googleAuthInitCommand;
        private ICommand _contactExportCommand;
        private ICommand _contactImportCommand;
        private ICommand _googleSyncCommand;
        /// <summary>
        /// Starts true and is afterwards kept as the inverse of GoogleSyncEnable by that property's
        /// setter.
        /// </summary>
        private bool _googleAuthEnable = true;
        private ICommand _contactSampleDownCommand;
        private ICommand _requestSeedCommand;
        private ICommand _googleAuthOpenCommand;
        /// <summary>
        /// Outcome of the last save attempt; validation failures set it false, and
        /// GoPhoneViewAction reads it to decide whether to leave the screen.
        /// </summary>
        private bool _isSettingSuccess = true;
        /// <summary>
        /// True when the save comes from this screen's own save command (null parameter), and false
        /// when the save is made on the way to the phone view.
        /// </summary>
        private bool _isApplyPoint = true;
        private ICommand _pathSearchCommand;
        /// <summary>
        /// Raised with a control name such as "txtAlertPhone" or "txtPass" so the view can move
        /// keyboard focus to the field that failed validation.
        /// </summary>
        public EventHandler<string> SetControlFocused;

        private ObservableCollection<Receiver> _companyUserList;
        private ObservableCollection<Receiver> _receiverList;
        /// <summary>
        /// Copies of the company users that are not receivers; SearchAction filters this list, so
        /// Add and Remove update it as users move between lists.
        /// </summary>
        private ObservableCollection<Receiver> _originCompanyUserList;
        private ICommand _addReceiver;
        private ICommand _removeReceiver;
        private ICommand _searchCommand;

        private SettingService _service = new SettingService();
        private VersionService _versionService = new VersionService();
        private ReceiverService _crmService = new ReceiverService();

        /// <summary>
        /// The handlers are attached before DataBind runs, because DataBind sends the group and
        /// receiver requests whose replies arrive only through these events.
        /// </summary>
        public ConfigSettingViewModel()
        {
            _crmService.GroupRequestCompleted += OnGroupResponsed;
            _crmService.GetReceiverListCompleted += OnReceiverListResponsed;
            _crmService.RegistCompleted += OnRegistResponsed;
            _versionService.RequestCompleted += OnVersionResponsed;



            // The Value codes "KO" and "EN" are what the language selector binds into the
            // settings; the display text comes from the message constants.
            _languageList = new ObservableCollection<ListItem>
            {
                new ListItem{Text = MessageConstant.Instance.CONFIG_TAB1_LANG_KOR, Value = "KO"},
                new ListItem{Text = MessageConstant.Instance.CONFIG_TAB1_LANG_ENG, Value = "EN"}
            };

            DataBind();
        }

        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            // The setter raises no change notification. Changing tab clears IsApplyClicked, and
            // choosing tab 3 asks the view to focus the current-password box.
            set
            {
                IsApplyClicked = false;
                _selectedTabIndex = value;
                if (_selectedTabIndex == 3)
                {
                    ControlFocus("txtPass");
                }
            }
        }

        /// <summary>
        /// Reassigning the same instance still raises the change notification, which
        /// PathSearchAction relies on to refresh the recording-path field.
        /// </summary>
        public Settings Settings
        {
            get { return _settings; }
            set
            {
                _settings = value;
                OnPropertyChanged("Settings");
            }
        }

        public ObservableCollection<ListItem> LanguageList
        {
            get { return _languageList; }
            set
            {
                _languageList = value;
                OnPropertyChanged("LanguageList");
            }
        }

        public bool IsPhoneChecked
        {
            get { return _isPhoneChecked; }
            set
            {
                _isPhoneChecked = value;
                OnPropertyChanged("IsPhoneChecked");
            }
        }

        public bool IsSmsChecked
        {
            get { return _isSmsChecked; }
            set
            {
                _isSmsChecked = value;
                OnPropertyChanged("IsSmsChecked");
            }
        }

        public bool IsContactChecked
        {
            get { return _isContactChecked; }
            set
            {
                _isContactChecked = value;
                OnPropertyChanged("IsContactChecked");
            }
        }

        public bool IsMemoChecked
        {
            get { return _isMemoChecked; }
            set
            {
                _isMemoChecked = value;
                OnPropertyChanged("IsMemoChecked");
            }
        }

        public bool IsNoticeChecked
        {
            get { return _isNoticeChecked; }
            set
            {
                _isNoticeChecked = value;
                OnPropertyChanged("IsNoticeChecked");
            }
        }

        public bool IsMinChecked
        {
            get { return _isMinChecked; }
            set
            {
                _isMinChecked = value;
                OnPropertyChanged("IsMinChecked");
            }
        }

        public bool AlertPhoneFocus
        {
            get { return _alertPhoneFocus; }
            set
            {
                _alertPhoneFocus = value;
                OnPropertyChanged("AlertPhoneFocus");
            }
        }

        public bool TransPhoneFocus
        {
            get { return _transPhoneFocus; }
            set
            {
                _transPhoneFocus = value;
                OnPropertyChanged("TransPhoneFocus");
            }
        }

        /// <summary>
        /// 구글 연락처 연동 가능여부
        /// </summary>
        public bool GoogleSyncEnable
        {
            // Setting this also sets GoogleAuthEnable to the opposite value, so either the sync
            // action or the authorise action is available, never both.
            get { return _googleSyncEnable; }
            set
            {
                _googleSyncEnable = value;
                OnPropertyChanged("GoogleSyncEnable");
                GoogleAuthEnable = !value;
            }
        }

        /// <summary>
        /// 구글 연동 인증 가능여부
        /// </summary>
        public bool GoogleAuthEnable
        {
            get { return _googleAuthEnable; }
            set
            {
                _googleAuthEnable = value;
                OnPropertyChanged("GoogleAuthEnable");
            }
        }
        /// <summary>
        /// 설정 저장버튼 클릭여부
        /// </summary>
        /// <returns></returns>
        public bool IsApplyClicked
        {
            get { return _isApplyClicked; }
            set { _isApplyClicked = value; }
        }

        public bool IsApplyPoint
        {
            get { return _isApplyPoint; }
            set { _isApplyPoint = value; }

        }

        /// <summary>
        /// 설정 저장 완료여부
        /// </summary>
        /// <returns></returns>
        public bool IsSettingSuccess
        {
            get { return _isSettingSuccess; }
            set { _isSettingSuccess = value; }
        }

        /// <summary>
        /// Each command getter returns its backing field when that field is set; the fields are not
        /// assigned in this class, so every read returns a new RelayCommand wrapping the action.
        /// </summary>
        public ICommand GoPhoneViewCommand
        {
            get
            {
                return _goPhoneViewCommand ?? new RelayCommand(GoPhoneViewAction);
            }
        }
        public ICommand CanclePhoneViewCommand
        {
            get
            {
                return _canclePhoneViewCommand ?? new RelayCommand(CancelPhoneViewAction);
            }
        }


        public ICommand SaveCommand
        {
            get
            {
                return _saveCommand ?? new RelayCommand(SaveAction);
            }
        }



        public ICommand SetHomeMenuCommand
        {
            get
            {
                return _setHomeMenuCommand ?? new RelayCommand(SetHomeMenuAction);
            }
        }

        public ICommand CheckVersionCommand
        {
            get
            {
                return _checkVersionCommand ?? new RelayCommand(CheckVersionAction);
            }
        }

        public ICommand ContactExportCommand
        {
            get
            {
                return _contactExportCommand ?? new RelayCommand(ContactExportAction);
            }
        }

        public ICommand ContactImportCommand
        {
            get
            {
                return _contactImportCommand ?? new RelayCommand(ContactImportAction);
            }
        }

        public ICommand GoogleSyncCommand
        {
            get
            {
                return _googleSyncCommand ?? new RelayCommand(GoogleSyncAction);
            }
        }

        public ICommand GoogleAuthOpenCommand
        {
            get
            {
                return _googleAuthOpenCommand ?? new RelayCommand(GoogleAuthOpenAction);
            }
        }

        public ICommand GoogleAuthInitCommand
        {
            get
            {
                return _googleAuthInitCommand ?? new RelayCommand(GoogleAuthInitAction);
            }
        }

        public ICommand ContactSampleDownCommand
        {
            get
            {
                return _contactSampleDownCommand ?? new RelayCommand(ContactSampleDownAction);
            }
        }

        public ICommand RequestSeedCommand
        {
            get
            {
                return _requestSeedCommand ?? new RelayCommand(RequestSeed);
            }
        }

        public ICommand PathSearchCommand
        {
            get
            {
                return _pathSearchCommand ?? new RelayCommand(PathSearchAction);
            }
        }

        /// <summary>
        /// 레지스트리 추가
        /// </summary>
        /// <param name="isStart"></param>
        private void SetAutoStart(bool isStart)
        {
            // Opens the per-user Run key with write access; values under it name programs that
            // Windows starts at logon.
            RegistryKey rKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
            string RunKeyValue = Assembly.GetExecutingAssembly().GetName().CodeBase.Replace("file:///", "").Replace("/", "\\");
            if (isStart)
            {
                // The value is added only when absent, so an existing entry that points at another
                // path is left as it is.
                if (rKey.GetValue("CRMPro") == null)
                {
                    // 추가
                    rKey.SetValue("CRMPro", RunKeyValue);
                }
            }
            else
            {
                if (rKey.GetValue("CRMPro") != null)
                {
                    // 삭제
                    rKey.DeleteValue("CRMPro", false);
                }
            }
            rKey.Close();
        }

        private void SaveAction(object param)
        {
            IsApplyClicked = true;
            // A null parameter marks a save from this screen's save button; GoPhoneViewAction
            // passes "SAVE", which makes IsApplyPoint false.
            IsApplyPoint = param == null ? true : false;
            // Only the general and phone tabs do work before Save; the other tabs do their own
            // checks inside Save or ChangePassword.
            if (SelectedTabIndex.Equals(0))  // General
            {
                // Set AutoStart
                SetAutoStart(Settings.AUTOEXE);
            }
            else if (SelectedTabIndex.Equals(1))  // Phone
            {
                // The alert number is checked in order: it is required when alerts are on, it must
                // pass the phone-number pattern when present, and it must differ from the user's
                // own PHONE.
                if (Settings.USE_ALERT && string.IsNullOrWhiteSpace(Settings.ALERT_PHONE))
                {
                    DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.CONFIG_VALID_REQ_ALERT_PHONE, _popupTitle);
                    ControlFocus("txtAlertPhone");
                    IsSettingSuccess = false;
                    return;
                }
                else if (!string.IsNullOrWhiteSpace(Settings.ALERT_PHONE) && !RegExUtil.CheckPhoneNum(Settings.ALERT_PHONE))
                {
                    DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.CONFIG_VALID_ALERT_PHONE, _popupTitle);
                    ControlFocus("txtAlertPhone");
                    IsSettingSuccess = false;
                    return;
                }
                else if (Settings.ALERT_PHONE == _settings.PHONE)
                {
                    DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.CONFIG_VALID_SAME_ALERT_PHONE, _popupTitle);
                    ControlFocus("txtAlertPhone");
                    IsSettingSuccess = false;
                    return;
                }

                // The transfer number gets the same required and format checks as the alert
                // number, but it is not compared with the user's own number.
                if (Settings.USE_TRANS && string.IsNullOrWhiteSpace(Settings.TRANS_PHONE))
                {
                    DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.CONFIG_VALID_REQ_TRANS_PHONE, _popupTitle);
                    ControlFocus("txtTransPhone");
                    IsSettingSuccess = false;
                    return;
                }
                else if (!string.IsNullOrWhiteSpace(Settings.TRANS_PHONE) && !RegExUtil.CheckPhoneNum(Settings.TRANS_PHONE))
                {
                    DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.CONFIG_VALID_TRANS_PHONE, _popupTitle);
                    ControlFocus("txtTransPhone");
                    IsSettingSuccess = false;
                    return;
                }
                
                // A recording folder is required; DataBind fills in a default when the stored
                // value is blank, so this only trips if the user clears it.
                if (string.IsNullOrWhiteSpace(Settings.RECORD_PATH))
                {
                    DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.CONFIG_VALID_RECORD_PATH, _popupTitle);
                    IsSettingSuccess = false;
                    return;
                }
            }

            Save();
        }

        /// <summary>
        /// Leaves for the phone view only after a save that keeps IsSettingSuccess true;
        /// SaveAction("SAVE") keeps IsApplyPoint false, so Save shows the variants of the success
        /// messages meant for this route.
        /// </summary>
        private void GoPhoneViewAction(object param)
        {
            IsApplyClicked = true;
            IsApplyPoint = false;
            IsSettingSuccess = false;
            IsSettingSuccess = true;

            SaveAction("SAVE");

            if (IsSettingSuccess)
            {
                Variables.MainWindow.OpenPhoneView();
            }
        }

        /// <summary>
        /// Returns to the phone view without validating or saving anything.
        /// </summary>
        private void CancelPhoneViewAction(object param)
        {
            IsApplyClicked = false;
            Variables.MainWindow.OpenPhoneView();

        }

        private void SetHomeMenuAction(object param)
        {
            // The view must pass the menu index as the command parameter; a value that is not an
            // integer throws a FormatException here.
            Settings.HOME_MENU = int.Parse(param.ToString());
        }

        private void CheckVersionAction(object param)
        {
            // The reply comes back asynchronously through OnVersionResponsed.
            _versionService.Request();
        }

        private void GoogleAuthOpenAction(object param)
        {
            // A true result from the modal browser dialog counts as a completed Google
            // authorisation and enables sync; any other result disables sync and enables
            // authorisation again.
            var url = ContactSyncManager.Instance.GetGoogleAuthUrl();
            var browser = new Browser(url);
            if (browser.ShowDialog().Value == true)
            {
                DialogUtil.MessageBoxShow(MessageConstant.Instance.CONFIG_GOOGLE_AUTH_OK, _popupTitle);
                GoogleSyncEnable = true;
            }
            else
            {
                DialogUtil.MessageBoxShow(MessageConstant.Instance.CONFIG_GOOGLE_AUTH_FAIL, _popupTitle);
                GoogleSyncEnable = false;
            }

        }

        private void GoogleAuthInitAction(object param)
        {
            // After the user confirms, the stored Google token is reset and the screen switches
            // back to needing authorisation.
            if (DialogUtil.Confirm(MessageConstant.Instance.CONFIG_TAB6_INIT_CONFIRM, _popupTitle))
            {
                _service.GoogleTokenInitialize();
                GoogleSyncEnable = false;
            }
        }

        private void GoogleSyncAction(object param)
        {
            GoogleSync();
        }

        /// <summary>
        /// Runs as async void, so exceptions thrown by Sync are not returned to the command. The
        /// wait cursor covers only the awaited sync call.
        /// </summary>
        private async void GoogleSync()
        {
            string message = "";

            Mouse.OverrideCursor = Cursors.Wait;

            // The last sync date is passed in so the manager can work from the previous sync
            // point.
            var result = await ContactSyncManager.Instance.Sync(Settings.GOOGEL_SYNC_DATE);
            Mouse.OverrideCursor = null;

            if (result.Result == Libs.Common.EnumVars.CONTACT_SYNC_RESULT.OK)
            {
                message = MessageConstant.Instance.CONFIG_GOOGLE_SYNC_OK;
                // Only an OK result stamps the current time and persists it; Variables.Owner takes
                // the new date only if ModifyConfig reports success.
                Settings.GOOGEL_SYNC_DATE = DateTime.Now;
                if (_service.ModifyConfig(Settings))
                {
                    Variables.Owner.GOOGEL_SYNC_DATE = Settings.GOOGEL_SYNC_DATE;
                }
                DialogUtil.MessageBoxShow(message, _popupTitle);
                return;
            }
            else if (result.Result == Libs.Common.EnumVars.CONTACT_SYNC_RESULT.CREDENTIAL_INVALID)
            {
                message = MessageConstant.Instance.CONFIG_VALID_GOOGLE_INVALID;
            }
            else if (result.Result == Libs.Common.EnumVars.CONTACT_SYNC_RESULT.INNER_EXCEPTION)
            {
                // For an inner exception, the manager's message is placed into the failure text.
                message = string.Format(MessageConstant.Instance.CONFIG_GOOGLE_SYNC_FAIL, result.Message);
            }

            DialogUtil.AlertMessageBoxShow(message, _popupTitle);
        }

        private void ContactExportAction(object param)
        {
            ContactExport();
        }

        private async void ContactExport()
        {
            // Offers "Contact.csv" as the default name; after the export finishes, the file is
            // opened with whatever program Windows associates with .csv.
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.FileName = "Contact.csv";
            dialog.Filter = "csv files (*.csv)|*.csv";

            var result = dialog.ShowDialog();
            // In WPF, ShowDialog returns false rather than null when the user cancels, so the
            // Value check below is what skips the export on cancel.
            if (!result.HasValue)
            {
                return;
            }

            if (result.Value)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                await ContactExportManager.Instance.Export(dialog.FileName);
                Mouse.OverrideCursor = null;

                System.Diagnostics.Process.Start(dialog.FileName);
            }
        }

        private void ContactImportAction(object param)
        {
            ContactImport();
        }

        /// <summary>
        /// The import manager returns an empty string on success; the codes "INVALID_FORMAT" and
        /// "CLOSE" are mapped to localised messages, and any other text is shown as it is inside
        /// the failure format.
        /// </summary>
        private async void ContactImport()
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "csv files (*.csv)|*.csv";

            var result = dialog.ShowDialog();
            if (!result.HasValue)
            {
                return;
            }

            if (result.Value)
            {
                string resultStr = "";

                if (string.IsNullOrWhiteSpace(dialog.FileName))
                {
                    return;
                }
                // The wait cursor is set only around the awaited import and is reset before any
                // dialog appears.
                Mouse.OverrideCursor = Cursors.Wait;
                resultStr = await ContactImportManager.Instance.Import(dialog.FileName);
                Mouse.OverrideCursor = null;

                if (string.IsNullOrEmpty(resultStr))
                {
                    DialogUtil.MessageBoxShow(MessageConstant.Instance.CONFIG_IMPORT_OK, _popupTitle);
                }
                else
                {
                    if (resultStr == "INVALID_FORMAT")
                    {
                        resultStr = MessageConstant.Instance.CONFIG_VALID_IMPORT_FORMAT;
                    }

                    if (resultStr == "CLOSE")
                    {
                        resultStr = MessageConstant.Instance.CONFIG_IMPORT_CLOSE;
                    }
                    DialogUtil.AlertMessageBoxShow(string.Format(MessageConstant.Instance.CONFIG_IMPORT_FAIL, resultStr), _popupTitle);
                }
            }
        }

        private void ContactSampleDownAction(object param)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.FileName = "ContactSample.csv";
            dialog.Filter = "csv files (*.csv)|*.csv";

            var result = dialog.ShowDialog();
            if (!result.HasValue)
            {
                return;
            }

            if (result.Value)
            {
                // Copies the sample file shipped in the application base folder to the chosen
                // path, overwriting any existing file there.
                FileInfo fileInfo = new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ContactSample.csv"));
                fileInfo.CopyTo(dialog.FileName, true);
            }
        }

        public void RequestSeed(object param)
        {
            // Asks MUC for a seed key; ChangePassword later sends the seed the user enters
            // (SEEDNUM) together with the new password.
            MUC.Cmd_Get_SeedKey();
        }

        public void PathSearchAction(object param)
        {
            // Uses the WinForms folder picker; a cancelled dialog leaves RECORD_PATH unchanged.
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();

            var result = dialog.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                _settings.RECORD_PATH = dialog.SelectedPath;

                // Reassigning the same object raises the Settings change notification so bound
                // fields re-read RECORD_PATH.
                Settings = _settings;
            }
        }

        private void DataBind()
        {
            // Loads the stored settings; a blank recording path is replaced by the global default
            // before the view first binds.
            _settings = _service.GetSetting();

            if (string.IsNullOrWhiteSpace(_settings.RECORD_PATH))
            {
                _settings.RECORD_PATH = Common.GlobalResourceVars.RecordingPath;
            }

            Settings = _settings;

            SetHomeMenu(Settings.HOME_MENU);

            // The group list and the receiver list are requested separately; the replies may
            // arrive in either order, and ListBindCallback filters the company list once both are
            // present.
            _crmService.GetGroupUserList();
            System.Threading.Thread.Sleep(10);
            _crmService.GetReceiverList();

            // Sync counts as available whenever an access token is stored; its validity is checked
            // only when a sync runs.
            GoogleSyncEnable = !string.IsNullOrEmpty(Settings.GOOGLE_ACCESS_TOKEN);

            // When the device still has its default password, the screen opens on the password
            // tab, and the flag is cleared so this happens only once.
            if (Variables.IsDefaultMucPassword.Equals(true))
            {
                SelectedTabIndex = 3;
                Variables.IsDefaultMucPassword = false;
            }
        }

        /// <summary>
        /// Indices outside 0 to 5 set no flag, leaving every home-menu option unchecked.
        /// </summary>
        private void SetHomeMenu(int index)
        {
            switch (index)
            {
                case 0:
                    IsPhoneChecked = true;
                    break;
                case 1:
                    IsSmsChecked = true;
                    break;
                case 2:
                    IsContactChecked = true;
                    break;
                case 3:
                    IsMemoChecked = true;
                    break;
                case 4:
                    IsNoticeChecked = true;
                    break;
                case 5:
                    IsMinChecked = true;
                    break;
            }
        }

        /// <summary>
        /// Does nothing when no view has subscribed to SetControlFocused.
        /// </summary>
        private void ControlFocus(string name)
        {
            if (SetControlFocused != null)
            {
                SetControlFocused(this, name);
            }
        }

        /// <summary>
        /// Checks run in order, and the first failure shows its message and stops: current password
        /// present, current password matches USER_PW, new password present and different, length in
        /// range, confirmation matches, and seed present.
        /// </summary>
        private void ChangePassword()
        {
            IsSettingSuccess = false;

            // When the save is on the way to the phone view, the password change is skipped and
            // the save counts as successful.
            if (!IsApplyPoint)
            {
                IsSettingSuccess = true;
                return;
            }

            if (string.IsNullOrWhiteSpace(Settings.INPUT_PASSWORD))
            {
                DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.CONFIG_VALID_PASS, _popupTitle);
                ControlFocus("txtPass");
                IsSettingSuccess = false;
                return;
            }

            if (Settings.INPUT_PASSWORD != Settings.USER_PW)
            {
                DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.CONFIG_VALID_PASS_NOMATCH, _popupTitle);
                IsSettingSuccess = false;
                return;
            }

            if (string.IsNullOrWhiteSpace(Settings.NEW_PASSWORD))
            {
                DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.CONFIG_VALID_PASS_NEW, _popupTitle);
                ControlFocus("txtNewPass");
                IsSettingSuccess = false;
                return;
            }
            else if (Settings.USER_PW == Settings.NEW_PASSWORD)
            {
                DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.CONFIG_VALID_PASS_MATCH, _popupTitle);
                ControlFocus("txtNewPass");
                IsSettingSuccess = false;
                return;
            }

            // Length must be 4 to 8 characters inclusive, e.g. "123" and "123456789" fail while
            // "1234" and "12345678" pass.
            if (Settings.NEW_PASSWORD.Length < 4 || Settings.NEW_PASSWORD.Length > 8) // Check valid length
            {
                DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.CONFIG_VALID_PASS_LEN, _popupTitle);
                ControlFocus("txtNewPass");
                IsSettingSuccess = false;
                return;
            }

            if (Settings.NEW_PASSWORD != Settings.NEW_PASSWORD_CONFIRM)
            {
                DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.CONFIG_VALID_PASS_CONFIRM, _popupTitle);
                IsSettingSuccess = false; ;
                return;
            }

            if (Settings.USER_PW != Settings.NEW_PASSWORD)
            {
                // A seed number must be entered, after the user requests one with
                // RequestSeedCommand, before the device accepts the change.
                if (string.IsNullOrEmpty(Settings.SEEDNUM) && IsApplyPoint)
                {
                    DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.CONFIG_VALID_SEEDNUM, _popupTitle);
                    ControlFocus("txtSeedNum");
                    IsSettingSuccess = false;
                    return;
                }

                string pass = Settings.NEW_PASSWORD;
                // The device result comes back asynchronously through OnPhonePasswordChanged,
                // which goes on to the server change only when the device reports success.
                MUC.cb_event_response_set_cfg_user_pw_r = OnPhonePasswordChanged;
                MUC.set_cb_event_response_set_cfg_user_pw_r(MUC.cb_event_response_set_cfg_user_pw_r);
                MUC.Cmd_Set_Password(Settings.SEEDNUM, pass);
            }

        }

        /// <summary>
        /// IsSettingSuccess is set true first, so the tab 2 and tab 3 paths count as successful
        /// unless ChangePassword clears it; their real outcome is reported later by callbacks.
        /// </summary>
        private void Save()
        {
            IsSettingSuccess = true;

            if (_selectedTabIndex.Equals(2))
            {
                // OnRegistResponsed reads this static flag to choose its success message, because
                // the server reply arrives after this method has returned.
                Variables.SettingApplyClicked = IsApplyPoint;
                RegistReceiver();
                Variables.SettingApplyClicked = IsApplyPoint;
                return;
            }
            else if (_selectedTabIndex.Equals(3))
            {
                // When the save is not on the way to the phone view, the device and server
                // callbacks report the outcome, so no message is shown here.
                ChangePassword();
                if (IsApplyPoint == false)
                {
                    DialogUtil.MessageBoxShow(MessageConstant.Instance.CONFIG_SAVE_OK_PASSWD + "\n" + MessageConstant.Instance.CONFIG_SAVE_OK2, _popupTitle);
                    return;
                }
            }
            else
            {
                // Any other tab writes the whole settings object; on success it replaces
                // Variables.Owner, so the rest of the client sees the new values.
                if (_service.ModifyConfig(Settings))
                {
                    Variables.Owner = Settings;
                    // A language change on the general tab takes effect only after a restart, so
                    // the main window is shut down after the notice.
                    if (_selectedTabIndex.Equals(0) && Settings.CURRENT_LANG != Settings.LANG_SETTING)  // 일반탭 언어 변경시
                    {
                        DialogUtil.MessageBoxShow(MessageConstant.Instance.CONFIG_SAVE_OK_LANG, _popupTitle);
                        Variables.MainWindow.OnShutDown();
                    }

                    if (IsApplyPoint)
                        DialogUtil.MessageBoxShow(MessageConstant.Instance.CONFIG_SAVE_OK, _popupTitle);
                    else
                        DialogUtil.MessageBoxShow(MessageConstant.Instance.CONFIG_SAVE_OK + "\n\r" + MessageConstant.Instance.CONFIG_SAVE_OK2, _popupTitle);
                    IsSettingSuccess = true;
                }
                else
                {
                    DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.CONFIG_SAVE_FAIL, _popupTitle);
                    IsSettingSuccess = false;
                }
            }
        }

        private bool CheckVersion(string serverVersion)
        {

            if (string.IsNullOrEmpty(serverVersion))
            {
                return false;
            }

            bool bUpdate = false;
            Version currentVersion = Variables.Owner.VERSION;
            string[] servers = serverVersion.Split('.');
            Version serververs;

            if (servers.Length.Equals(4))
            {
                serververs = new Version(int.Parse(servers[0]), int.Parse(servers[1]), int.Parse(servers[2]), int.Parse(servers[3]));
                bUpdate = currentVersion.CompareTo(serververs) < 0;
            }

            return bUpdate;
        }

        // 버전체크 응답 처리
        private void CheckVersionCallback(VersionResponse response)
        {
            // "0000" is the success code; any other code is shown together with the server's
            // message.
            if (response.SVC_RT == "0000")
            {
                var url = response.DATAS.URL;
                var serverVersion = response.DATAS.VERSION;

                var message = string.Empty;

                // An empty message means the running version is current, and it selects the
                // "already latest" notice below.
                if (CheckVersion(serverVersion))
                {
                    message = string.Format(MessageConstant.Instance.CONFIG_UPGRADE_REQUIRE, serverVersion); // 업그레이드가 필요합니다
                }

                Action action;
                if (string.IsNullOrEmpty(message))
                {
                    action = () => { DialogUtil.MessageBoxShow(MessageConstant.Instance.CONFIG_UPGRATE_LATEST, _popupTitle); };
                }
                else
                {
                    action = () =>
                    {
                        if (DialogUtil.Confirm(message, _popupTitle))
                        {
                            // The relative path is resolved against the process's current working
                            // directory, not against the executable's folder.
                            var updaterPath = @"./Updater/CALSAFEN.Client.Update.exe";
                            if (File.Exists(updaterPath))
                            {
                                FileInfo updater = new FileInfo(updaterPath);
                                // The updater receives the download URL as its argument, and the
                                // client then shuts down.
                                Process.Start(Path.Combine(updater.DirectoryName, updater.Name), url); // 업데이터 실행
                                Variables.MainWindow.OnShutDown();
                            }
                            else
                            {
                                DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.CONFIG_NOT_EXISTS_PROGRAM, _popupTitle);
                            }


                        }
                    };
                }

                // Dialogs are queued on the UI dispatcher so they run on the UI thread whatever
                // thread raised the reply.
                Application.Current.Dispatcher.BeginInvoke(action);
            }
            else
            {
                Action action = () => { DialogUtil.AlertMessageBoxShow(string.Format("{0} : {1}", response.SVC_RT, response.SVC_MSG), _popupTitle); };
                Application.Current.Dispatcher.BeginInvoke(action);
            }
        }

        private void OnVersionResponsed(object sender, VersionResponse response)
        {
            CheckVersionCallback(response);
        }

        private void OnImportCompleted(object sender, string result)
        {
            Mouse.OverrideCursor = Cursors.Arrow;
        }

        //폰의 패스워드 변경하기
        private int OnPhonePasswordChanged(int ctrlId, int returnCode)
        {
            // A return code of 0 means the device accepted the new password, and only then is the
            // server asked to change it as well.
            if (returnCode.Equals(0))  //성공
            {
                var ps = new PasswordChangeService();
                // Both the current and the new password are SHA1-hashed before they are sent to
                // the server.
                var currentPw = SHA1Encryptor.Encrypt(Settings.USER_PW);
                var PwString = SHA1Encryptor.Encrypt(Settings.NEW_PASSWORD);
                ps.ChangeCompleted += CRMServerPasswordChanged;
                ps.Change(currentPw, PwString);
            }
            else if (returnCode.Equals(4)) //시드번호 불일치 
            {
                // Code 4 means the seed did not match; the user is alerted and focus moves back to
                // the seed field.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.CONFIG_VALID_SEEDNUM_ERROR, _popupTitle);
                    ControlFocus("txtSeedNum");
                }));
            }
            else //기타오류
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.CONFIG_FAIL_PHONE_PASS, _popupTitle);
                }));
            }
            // The callback returns 0 whatever the result code was.
            return 0;
        }
        //서버의 패스워드 변경하기
        private void CRMServerPasswordChanged(object sender, Response response)
        {
            if (response.SVC_RT == "0000")
            {
                // The locally stored password is updated only when the user chose to save it; the
                // login service always gets the new password.
                if (Settings.PW_SAVED)
                {
                    _service.ModifyPassword(Settings.NEW_PASSWORD);
                }
                LoginService.Instance.Password = Settings.NEW_PASSWORD;
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    DialogUtil.MessageBoxShow(MessageConstant.Instance.CONFIG_SUCCESS_SERVER_PASS, MessageConstant.Instance.POPUP_ALARM_TITLE);
                }));
                // After a five-second delay, the login step is set to relogin and the main window
                // is shut down.
                Libs.Util.CommonLibs.Delay(5000);
                Variables.LoginStep = Libs.Common.EnumVars.LOGIN_STEP.RELOGIN;
                Variables.MainWindow.OnShutDown();
            }
            else
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.CONFIG_FAIL_SERVER_PASS, MessageConstant.Instance.POPUP_ALARM_TITLE);
                }));
            }
        }





        public ObservableCollection<Receiver> CompanyUserList
        {
            get { return _companyUserList; }
            set
            {
                _companyUserList = value;
                OnPropertyChanged("CompanyUserList");
            }
        }

        public ObservableCollection<Receiver> ReceiverList
        {
            get { return _receiverList; }
            set
            {
                _receiverList = value;
                OnPropertyChanged("ReceiverList");
            }
        }

        public ICommand AddReceiverCommand
        {
            get
            {
                return _addReceiver ?? new RelayCommand(AddReceiverAction);
            }
        }

        public ICommand RemoveReceiverCommand
        {
            get
            {
                return _removeReceiver ?? new RelayCommand(RemoveReceiverAction);
            }
        }

        public ICommand SearchCommand
        {
            get
            {
                return _searchCommand ?? new RelayCommand(SearchAction);
            }
        }

        /// <summary>
        /// Moves every checked company user into the receiver list. The checked items are copied to
        /// an array first, because the source list is modified inside the loop.
        /// </summary>
        private void AddReceiverAction(object param)
        {
            if (CompanyUserList == null || ReceiverList == null)
            {
                return;
            }

            var receivers = CompanyUserList.Where(x => x.IsChecked).ToArray();

            foreach (Receiver receiver in receivers)
            {
                _companyUserList.Remove(receiver);

                // Clearing the check mark keeps the moved user from being carried straight back by
                // the opposite command.
                receiver.IsChecked = false;
                _receiverList.Add(receiver);
                _originCompanyUserList.Remove(receiver);
            }

            // Reassigning the same collections raises the change notifications for both lists.
            CompanyUserList = _companyUserList;
            ReceiverList = _receiverList;
        }

        /// <summary>
        /// Moves checked receivers back to the company list, skipping the add when a user with the
        /// same ID is already shown there.
        /// </summary>
        private void RemoveReceiverAction(object param)
        {
            if (ReceiverList == null || CompanyUserList == null)
            {
                return;
            }

            var receivers = ReceiverList.Where(x => x.IsChecked).ToArray();

            foreach (Receiver receiver in receivers)
            {
                _receiverList.Remove(receiver);

                receiver.IsChecked = false;

                if (!_companyUserList.Any(x => x.ID == receiver.ID))
                {
                    _companyUserList.Add(receiver);
                }

                // The returned user also goes back into the snapshot that searches filter against.
                _originCompanyUserList.Add(receiver);
            }

            CompanyUserList = _companyUserList;
            ReceiverList = _receiverList;
        }

        private void SearchAction(object param)
        {
            // A blank search key reloads the full company list from the server instead of
            // filtering the local snapshot.
            string key = param == null ? "" : param.ToString();
            if (string.IsNullOrWhiteSpace(key))
            {
                _crmService.GetGroupUserList();
                return;
            }
            if (_originCompanyUserList == null)
            {
                return;
            }

            // Matches are substring matches on name or phone, with the default case-sensitive
            // Contains, e.g. the key "010" keeps every user whose phone contains "010".
            var users = _originCompanyUserList
                .Where(x => x.NAME.Contains(key) || x.PHONE.Contains(key));

            CompanyUserList = new ObservableCollection<Receiver>(users);
        }

        private void OnGroupResponsed(object sender, GetUserResponse response)
        {
            ListBindCallback(false, response);
        }

        private void ListBindCallback(bool isReceiver, GetUserResponse response)
        {
            // Both list replies share this handler; isReceiver chooses which collection the
            // returned data replaces.
            if (response.SVC_RT == "0000")
            {
                Action action = () =>
                   {
                      try
                      {
                         if (isReceiver)
                         {
                            ReceiverList = response.DATAS;
                         }
                         else
                         {
                            CompanyUserList = response.DATAS;
                         }
                         // Filtering happens only once both lists are loaded, so whichever reply
                         // arrives second does it. For example, company users A, B, C with
                         // receiver B leave A and C.
                         if (_companyUserList != null && _receiverList != null)
                         {
                            var templist = _companyUserList.ToList();
                            foreach (var existuser in ReceiverList)
                            {
                               templist.RemoveAll(x => x.ID == existuser.ID);
                            }
                            CompanyUserList = new ObservableCollection<Receiver>(templist);
                            // The snapshot is rebuilt from copies of the filtered users, so
                            // SearchAction works on the list without receivers.
                            _originCompanyUserList = new ObservableCollection<Receiver>();
                            foreach (var user in _companyUserList)
                            {
                               _originCompanyUserList.Add(user.Copy());
                            }
                         }
                      }
                      catch (Exception e){
                        // Errors while binding are only logged, and the lists keep whatever values
                        // were assigned before the failure.
                        Libs.Util.Logger.WriteErrorLog(this.GetType(), e.Message, e);
                        }
                   };
                Application.Current.Dispatcher.BeginInvoke(action);
            }
            else
            {
                Action action = () =>
                {
                    DialogUtil.AlertMessageBoxShow(string.Format("{0} : {1}", response.SVC_RT, response.SVC_MSG), "CRM SERVER");
                };
                Application.Current.Dispatcher.BeginInvoke(action);
            }
        }

        private void OnReceiverListResponsed(object sender, GetUserResponse response)
        {
            ListBindCallback(true, response);
        }

        private void OnRegistResponsed(object sender, Response response)
        {
            Action action;

            if (response.SVC_RT == "0000")
            {
                action = () =>
                {
                    // SettingApplyClicked was set by Save before the request; false selects the
                    // longer message used when leaving for the phone view.
                    if (Variables.SettingApplyClicked == false)
                    {
                        DialogUtil.MessageBoxShow(MessageConstant.Instance.CONFIG_SAVE_OK + "\n\r" + MessageConstant.Instance.CONFIG_SAVE_OK2, _popupTitle);
                    }
                    else
                    {
                        DialogUtil.MessageBoxShow(MessageConstant.Instance.CONFIG_SAVE_OK, _popupTitle);
                    }

                };
            }
            else
            {
                action = () =>
                {
                    DialogUtil.AlertMessageBoxShow(string.Format("{0} : {1}", response.SVC_RT, response.SVC_MSG), "CRM SERVER");
                };
            }

            Application.Current.Dispatcher.BeginInvoke(action);
        }
        private void RegistReceiver()
        {
            // Sends the whole current receiver list under the owner's USER_ID; the result is
            // reported by OnRegistResponsed.
            _crmService.RegistReceivers(Variables.Owner.USER_ID, ReceiverList.ToList());
        }

    }
}
