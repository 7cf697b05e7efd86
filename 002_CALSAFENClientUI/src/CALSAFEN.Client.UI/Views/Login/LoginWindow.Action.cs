/*
 * Drives a staged sign-in for the login window. A click is refused unless no attempt is running;
 * otherwise the attempt either opens the main window directly (local mode), connects a configured
 * test phone to the CRM service, or registers with MUC, optionally after a query-alive lookup
 * supplies the IP and phone. MUC and LoginService answer through callbacks, each attached just
 * before its request and detached when it fires, so control passes from OnTryLogin through Login,
 * OnResponseRegister, OnResponseFullPhoneNo and CRMLogin to the CRM result handlers and
 * OnLoginCompleted. Variables.LoginStep is the shared guard: READY allows a new attempt, and the
 * failure paths set it back to READY, stop the loading storyboard and clear the status text,
 * mostly by queuing that work on the dispatcher. A one-second timer limits how long the MUC
 * registration may take.
 */
using CALSAFEN.Client.Libs.Common;
using CALSAFEN.Client.Libs.CRMService;
using CALSAFEN.Client.Libs.Helper.CRMServer;
using CALSAFEN.Client.Libs.Util;
using CALSAFEN.Client.UI.UC;
using CALSAFEN.Client.UI.Common;
using CALSAFEN.Client.UI.ViewModels.Login;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using static CALSAFEN.Client.Libs.Common.EnumVars;
using Quartz.Impl;

namespace CALSAFEN.Client.UI.Views.Login
{
    /// <summary>
    /// LoginWindow에 대한 상호 작용 논리
    /// </summary>
    public partial class LoginWindow
    {
        #region Native Method

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "ShowWindow")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "BringWindowToTop")]
        public static extern void BringWindowToTop(IntPtr hWnd);

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        public static extern void SetForegroundWindow(IntPtr hWnd);

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "FindWindow")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        //And FindWindowEx function

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "FindWindowEx")]
        public static extern int FindWindowEx(int hWnd1, int hWnd2, string lpsz1, string lpsz2);
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(int hwnd, int wMsg, int wParam, int lParam);
        #endregion Native Method

        /// <summary>
        /// View model bound as the DataContext; it carries the credentials, phone, IP, port, MAC,
        /// company and NST values that each login stage reads and rewrites.
        /// </summary>
        private LoginViewModel _loginVM;
        /// <summary>
        /// Main window created once login succeeds, on the local, test or normal path, and shown
        /// before this window closes.
        /// </summary>
        private MainWindow _mainWin;
        /// <summary>
        /// One-second timer created in PageInit; OnStartTick attaches OnTick for an attempt and
        /// OnStopTick detaches it again.
        /// </summary>
        private DispatcherTimer _timer;
        /// <summary>
        /// Seconds counted by OnTick since the current attempt started; OnStartTick resets it to 0.
        /// </summary>
        private int _elapseTime = 0;
        /// <summary>
        /// Loading animation looked up from the window resources in PageInit; started when an
        /// attempt begins and stopped whenever an attempt is abandoned.
        /// </summary>
        Storyboard stb_loading = null;
        /// <summary>
        /// Set once the CRM service answers "0000"; after that GetFailMessage reports any failure
        /// as a closed server instead of mapping the code.
        /// </summary>
        bool _isCRMLoginCompleted = false;
        /// <summary>
        /// Stays true until a CRM Connect is started, either in CRMLogin or in the test-phone
        /// branch; while it is true OnCRMServerLoginFailed ignores failure events.
        /// </summary>
        private bool _beforeLogin = true;

        /// <summary>
        /// Startup path: the duplicate-instance check runs first, before the view model and
        /// handlers exist, and any exception from the setup steps is logged while the window is
        /// still constructed.
        /// </summary>
        public LoginWindow()
        {
            this.InitializeComponent();

            try
            {
                ChkDuplication();

                // PageInit must run before PageBinding, because PageBinding subscribes to
                // _loginVM.LoginButtonClick and _loginVM is only created in PageInit.
                PageInit();
                PageBinding();

                CleanLog();

                SetLanguage();
            }
            catch (Exception err)
            {
                Logger.WriteErrorLog(this.GetType(), err.Message, err);
            }


            // Attached outside the try, so the move handler is wired even if a setup step threw.
            this.LocationChanged += new EventHandler(LoginWindow_LocationChanged);
        }

        /// <summary>
        /// Runs the same setup as the default constructor and then clears the view-model password
        /// through SetChangePasswd.
        /// </summary>
        public LoginWindow(bool isForceLogout)
        {
            this.InitializeComponent();

            try
            {
                ChkDuplication();

                PageInit();
                PageBinding();

                CleanLog();

                SetLanguage();
                // Runs after PageInit has already copied LoginPWD into the password box, so here
                // only the view-model value is emptied.
                SetChangePasswd();
            }
            catch (Exception err)
            {
                Logger.WriteErrorLog(this.GetType(), err.Message, err);
            }

            this.LocationChanged += new EventHandler(LoginWindow_LocationChanged);
        }

        #region Init Popup Position
        private void InitPopupPosition()
        {
        }

        #endregion

        #region Manage Window
        private void LoginWindow_LocationChanged(object sender, EventArgs e)
        {
            InitPopupPosition();
        }
        #endregion //Manage Window

        #region PageInit
        /// <summary>
        /// Reads the stored language setting and applies it both as the culture and as the bound
        /// resource file, so the window's texts follow that language.
        /// </summary>
        private void SetLanguage()
        {
            string language = Variables.SettingService.GetSettingLanguage();
            GlobalResourceUtil.SetCultureInfo(language);
            GlobalResourceUtil.BindGlobalResourceFile(language);
        }

        /// <summary>
        /// Log pruning runs on a background task so the constructor does not wait for it.
        /// </summary>
        private void CleanLog()
        {
            Task.Factory.StartNew(() =>
            {
                Logger.RemoveLogAfter7Days();
            });
        }

        /// <summary>
        /// Counts the running processes that share this executable's process name; since this
        /// instance is one of them, a count above 1 shows the duplicate message and calls the
        /// shutdown handler.
        /// </summary>
        private void ChkDuplication()
        {
            try
            {
                string processName = Process.GetCurrentProcess().ProcessName;
                Process[] procs = Process.GetProcessesByName(processName);

                if (procs.Length > 1)
                {
                    MessageBox.Show(MessageConstant.Instance.APP_DUPLICATION_ERR);
                    OnShutDownButtonClick(this, null);
                }
            }
            catch (Exception exception)
            {
                // Logs and rethrows, so the constructor's catch also receives the failure.
                Logger.WriteErrorLog(this.GetType(), exception.Message);
                throw exception;
            }
        }

        private void PageInit()
        {
            stb_loading = (Storyboard)TryFindResource("stb_loading");

            _loginVM = new LoginViewModel();

            // NST becomes "0" when no MUC_ID is stored and "1" when one is; CRMLogin later drops
            // the company name whenever NST is "1".
            if (string.IsNullOrEmpty(Variables.Owner.MUC_ID))
            {
                _loginVM.NST = "0";
            }
            else
            {
                _loginVM.NST = "1";
            }

            // Default port from GlobalResourceVars; the non-IP branch of OnTryLogin replaces it
            // with Variables.Port.
            _loginVM.Port = Convert.ToString(GlobalResourceVars.Port);
            // Prefills the advanced IP box with the saved address.
            mskTxtIP.Text = Variables.Owner.IP_ADDR;

            this.DataContext = _loginVM;
            // PasswordBox.Password is not a dependency property, so it is copied by hand here and
            // read back in OnTryLogin.
            this.txtPWD.Password = _loginVM.LoginPWD;

            // The timer is only configured here; OnTick is attached when an attempt starts.
            _timer = new DispatcherTimer();
            _timer.Interval = TimeSpan.FromSeconds(1);
        }

        public void SetChangePasswd()
        {
            _loginVM.LoginPWD = string.Empty;
        }

        /// <summary>
        /// Wires the buttons, popups and Tab focus order, the MUC full-phone-number callback and
        /// the three LoginService events.
        /// </summary>
        private void PageBinding()
        {
            this.btnClose.Click += new RoutedEventHandler(OnShutDownButtonClick);

            //로그인 정보 버튼  Info Popop
            this.btnShowInfoPopup.Click += new RoutedEventHandler(OnShowInfoPopup);
            this.showInfoPopup.Child.MouseDown += new MouseButtonEventHandler(OnShowInfoPopupMouseDown);

            this.btnShowAdvanceInfoPopup.Click += new RoutedEventHandler(OnShowAdvanceInfoPopup);
            this.advancedInfoPopup.Child.MouseDown += new MouseButtonEventHandler(OnShowAdvanceInfoPopupMouseDown);

            this.btnCloseInfo.Click += new RoutedEventHandler(OnCloseInfoPopup);
            this.btnCloseAdvanceInfo.Click += new RoutedEventHandler(OnCloseAdvanceInfoPopup);

            //로그인 상세정보 버튼 Advance Popup
            this.btnShowAdvancePopup.Click += new RoutedEventHandler(OnShowAdvancePopup);
            this.btnCloseAdvancedPopup.Click += new RoutedEventHandler(OnCloseAdvancePopup);


            //로그인
            this._loginVM.LoginButtonClick += new RoutedEventHandler(OnTryLogin);


            this.Loaded += new RoutedEventHandler(LoginWindow_Loaded);

            this.btnShowAdvancePopup.KeyDown += new KeyEventHandler(btnShowAdvancePopup_KeyDown);
            this.btnCloseAdvancedPopup.KeyDown += new KeyEventHandler(btnCloseAdvancedPopup_KeyDown);
            this.btnDCSClose.KeyDown += new KeyEventHandler(btnDCSClose_KeyDown);

            btnPopupClose.Click += new RoutedEventHandler(btnPopupClose_Click);
            MUC.MUCBinding();
            // This callback stays attached for the life of the window, unlike the per-request
            // callbacks added in OnTryLogin, Login and OnCRMServerLoginCompleted; it receives the
            // answer to Cmd_Get_PhoneFullNo.
            MUC.cb_event_response_get_cfg_phoneno_full_r += new MUC.response_get_cfg_phoneno_full_r(this.OnResponseFullPhoneNo);
            MUC.set_cb_event_response_get_cfg_phoneno_full_r(MUC.cb_event_response_get_cfg_phoneno_full_r);

            // Plain assignment replaces whatever handler was set before; OnCRMServerLoginCompleted
            // later removes the failure handler once login has succeeded.
            LoginService.Instance.CRMServerLoginCompleted = new EventHandler<LoginResponse>(OnCRMServerLoginCompleted);
            LoginService.Instance.CRMServerLoginFailed = new EventHandler<LoginResponse>(OnCRMServerLoginFailed);
            LoginService.Instance.ServerTimeOut = new EventHandler(OnCRMServerLoginTimeOut);
        }
        private void btnPopupClose_Click(object sender, RoutedEventArgs e)
        {
            advancedGrid.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Tab from the company box jumps to the DCS close button; setting e.Handled stops the
        /// default focus move.
        /// </summary>
        private void cmbCompany_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {
                e.Handled = true;
                this.btnDCSClose.Focus();

            }



        }

        /// <summary>
        /// Tab from the DCS close button wraps focus back to the phone input, so focus cycles
        /// inside the DCS popup.
        /// </summary>
        private void btnDCSClose_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {
                e.Handled = true;
                this.txtInputPhone.Focus();

            }
        }

        /// <summary>
        /// Tab from the advanced close button wraps focus to the IP box, so focus cycles inside the
        /// advanced panel.
        /// </summary>
        private void btnCloseAdvancedPopup_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {
                e.Handled = true;
                this.mskTxtIP.SetFocus();
            }
        }

        /// <summary>
        /// Puts focus on the phone field once the window has loaded.
        /// </summary>
        private void LoginWindow_Loaded(object sender, RoutedEventArgs e)
        {
            this.txtPhone.Focus();
            InitPopupPosition();
        }

        /// <summary>
        /// Tab from the advanced-popup button returns focus to the phone field.
        /// </summary>
        private void btnShowAdvancePopup_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {
                e.Handled = true;
                this.txtPhone.Focus();
            }
        }
        #endregion

        #region Click Event
        private void OnShowInfoPopup(object sender, RoutedEventArgs e)
        {

            this.showInfoPopup.IsOpen = true;
        }

        /// <summary>
        /// A mouse press anywhere on the info popup's content closes it.
        /// </summary>
        private void OnShowInfoPopupMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.showInfoPopup.IsOpen)
            {
                this.showInfoPopup.IsOpen = false;
            }
        }

        private void OnCloseInfoPopup(object sender, RoutedEventArgs e)
        {
            this.showInfoPopup.IsOpen = false;
            this.btnLogin.Focus();
        }

        private void OnShowAdvanceInfoPopup(object sender, RoutedEventArgs e)
        {
            this.advancedGrid.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// A mouse press on the advanced info content hides the advanced grid.
        /// </summary>
        private void OnShowAdvanceInfoPopupMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (this.advancedGrid.Visibility == Visibility.Visible)
            {
                this.advancedGrid.Visibility = Visibility.Collapsed;
            }
        }

        private void OnCloseAdvanceInfoPopup(object sender, RoutedEventArgs e)
        {
            this.advancedGrid.Visibility = Visibility.Collapsed;
            this.btnCloseAdvancedPopup.Focus();
        }

        /// <summary>
        /// Opens the advanced panel and puts the caret in the IP box.
        /// </summary>
        private void OnShowAdvancePopup(object sender, RoutedEventArgs e)
        {
            this.advancedGrid.Visibility = Visibility.Visible;
            this.mskTxtIP.SetFocus();
        }

        private void OnCloseAdvancePopup(object sender, RoutedEventArgs e)
        {
            this.advancedGrid.Visibility = Visibility.Collapsed;
            this.btnLogin.Focus();
        }

        /// <summary>
        /// Cancelling the DCS popup ends the paused attempt; LoginStep returns to READY so the next
        /// click is accepted.
        /// </summary>
        private void OnCloseDCSPopup(object sender, RoutedEventArgs e)
        {
            this.dcsPopupGrid.Visibility = Visibility.Collapsed;
            Application.Current.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    Variables.LoginStep = LOGIN_STEP.READY;
                    this.txtBlkLoginMsg.Text = string.Empty;
                    stb_loading.Stop();
                }));
        }

        /// <summary>
        /// Handles manual phone and company entry from the DCS popup. Both fields must be
        /// non-blank; a blank field shows an alert, takes focus and returns without changing any
        /// state.
        /// </summary>
        private void OnClickDCS(object sender, RoutedEventArgs e)
        {
            string inputPhone = this.txtInputPhone.Text;
            string inputCompany = this.txtInputCompany.Text;

            if (string.IsNullOrWhiteSpace(inputPhone))
            {
                DialogUtil.AlertMessageBoxShow(
                    MessageConstant.Instance.LOGIN_NO_PHONE,
                    "LOGIN");
                this.txtInputPhone.Focus();
                return;
            }
            if (string.IsNullOrWhiteSpace(inputCompany))
            {
                DialogUtil.AlertMessageBoxShow(
                    MessageConstant.Instance.LOGIN_NO_COMPANY,
                    "LOGIN");
                this.txtInputCompany.Focus();
                return;
            }

            // NST "0" keeps the company name in CRMLogin, and COMPANY_ID is cleared so only the
            // typed name is sent with the phone.
            _loginVM.NST = "0";
            _loginVM.COMPANY_ID = null;
            _loginVM.Phone = inputPhone;
            _loginVM.COMPANY_NAME = txtInputCompany.Text.Trim();

            this.dcsPopupGrid.Visibility = Visibility.Collapsed;
            CRMLogin();
        }

        /// <summary>
        /// Login entry point, raised through the view model's LoginButtonClick.
        /// </summary>
        private void OnTryLogin(object s, RoutedEventArgs e)
        {
            try
            {
                // The password box is not bound, so its value is read into the view model before
                // any branch uses LoginPWD.
                _loginVM.LoginPWD = this.txtPWD.Password;
                // Refuses a second click while an attempt is in progress; the alert is queued at
                // Background priority and the running attempt is left untouched.
                if (!Variables.LoginStep.Equals(LOGIN_STEP.READY))
                {
                    Application.Current.Dispatcher.BeginInvoke(
                        new Action(() =>
                        {
                            DialogUtil.AlertMessageBoxShow(
                                MessageConstant.Instance.LOGIN_FAIL_IS_LOGGING,
                                MessageConstant.Instance.LOGIN_FAIL_IS_LOGINNING);
                        }), DispatcherPriority.Background, null);
                    return;
                }

                stb_loading.Begin();
                // Marks the attempt as in the MUC stage; OnResponseRegister only continues while
                // the step is still MUC.
                Variables.LoginStep = LOGIN_STEP.MUC;
                this.txtBlkLoginMsg.Text = MessageConstant.Instance.LOGIN_FAIL_IS_LOGGING;

                // Starts the countdown; OnTick ends the attempt after
                // GlobalResourceVars.LoginLimitedSecond seconds.
                OnStartTick();

                //로컬로그인
                if (_loginVM.LoginID == "0" && ConfigReader.LOCAL_LOGIN)
                {
                    #region LocalLogin
                    // Local mode, for LoginID "0" with LOCAL_LOGIN configured: MUC is
                    // reinitialized with fixed arguments and the main window opens at once, with
                    // no registration and no CRM server.
                    MUC.Cmd_Finalize();
                    MUC.Initialize(1, 7531, 64);

                    _mainWin = new MainWindow();
                    _mainWin.Show();

                    this.OnStopTick();
                    this.OnWindowCloseButtonClick(this, null);
                    #endregion
                }
                else if (_loginVM.LoginID == "1" && !string.IsNullOrEmpty(ConfigReader.TEST_PHONE))
                {
                    // Test mode, for LoginID "1" with TEST_PHONE set: MUC registration is skipped
                    // and the CRM connection uses the configured phone and MAC; the completion
                    // handler then finishes without the CRM-enable step.
                    MUC.Cmd_Finalize();
                    MUC.Initialize(1, 7531, 64);

                    _loginVM.Phone = ConfigReader.TEST_PHONE;
                    _loginVM.MacAddr = ConfigReader.TEST_MAC;

                    // Cleared before Connect, so failure events from this connection are shown.
                    _beforeLogin = false;
                    LoginService.Instance.Connect(ConfigReader.TEST_PHONE, this.txtPWD.Password.Trim(), ConfigReader.TEST_MAC
                        , "", "", "");
                }
                else
                {
                    // Each normal attempt finalizes MUC and re-enables its logging with the
                    // configured path and retention period before initializing it again.
                    MUC.Cmd_Finalize();
                    MUC.Cmd_logging(LOG_STATUS.Enable, Variables.LogPath, Variables.KeepPeriodDay);

                    //UseIP == false
                    if (!_loginVM.IsUseIP)
                    {
                        #region NotUseIP
                        // Without a fixed IP the port comes from Variables.Port and the IP is
                        // blanked; OnResponseQueryalivePhoneno then fills the IP and phone from
                        // the query result.
                        _loginVM.Port = Variables.Port.ToString();
                        _loginVM.IP = string.Empty;

                        MUC.Initialize(1, int.Parse(_loginVM.Port), 64);
                        // Attached right before the query and detached when it fires, on timeout,
                        // or in the catch below.
                        MUC.cb_event_response_queryalive_phoneno_r += new MUC.event_response_queryalive_phoneno_r(this.OnResponseQueryalivePhoneno);
                        MUC.set_cb_event_response_queryalive_phoneno_r(MUC.cb_event_response_queryalive_phoneno_r);

                        //goto : LoginWindow.Action.cs.OnResponseQueryalivePhoneno 
                        MUC.QueryAlivePhoneno(_loginVM.LoginID);
                        #endregion
                    }
                    //UseIP == true
                    else
                    {
                        #region UseIP
                        // With a fixed IP the typed address is used and Login runs at once,
                        // skipping the query-alive lookup; int.Parse throws on a non-numeric port,
                        // which lands in the catch.
                        _loginVM.IP = this.mskTxtIP.Text.Trim();
                        MUC.Initialize(1, int.Parse(_loginVM.Port), 64);

                        //goto : LoginWindow.Action.cs.Login
                        this.Login();
                        #endregion
                    }
                }
            }
            catch (Exception err)
            {
                try
                {
                    // Detaches the query-alive callback in either branch; removing a delegate that
                    // was never added leaves the invocation list unchanged.
                    MUC.cb_event_response_queryalive_phoneno_r -= new MUC.event_response_queryalive_phoneno_r(this.OnResponseQueryalivePhoneno);
                    MUC.set_cb_event_response_queryalive_phoneno_r(MUC.cb_event_response_queryalive_phoneno_r);
                }
                catch { }
                Logger.WriteErrorLog(this.GetType(), err.Message, err);
            }
        }
        #endregion

        #region MUC Callback

        /// <summary>
        /// Answer to QueryAlivePhoneno. It detaches itself first so one query produces one call,
        /// records QUERYALIVE as the phase that OnResponseRegister uses to pick a failure message,
        /// copies the reported IP and phone into the view model and continues to Login. It returns
        /// 0 in every case.
        /// </summary>
        private int OnResponseQueryalivePhoneno(int ctrlid, string str_ipaddr, string str_phone_no, string str_time, int ret_code)
        {
            try
            {
                MUC.cb_event_response_queryalive_phoneno_r -= new MUC.event_response_queryalive_phoneno_r(this.OnResponseQueryalivePhoneno);
                MUC.set_cb_event_response_queryalive_phoneno_r(MUC.cb_event_response_queryalive_phoneno_r);

                Variables.LoginPhase = LOGIN_PHASE.QUERYALIVE;

                string oldPhone = _loginVM.Phone;
                _loginVM.IP = str_ipaddr;
                _loginVM.Phone = str_phone_no;
                //CRM 연결후 전화번호 변경을 고려해서 초기화
                if (oldPhone != str_phone_no)
                {
                    _loginVM.COMPANY_ID = null;
                }
                this.Login();


            }
            catch (Exception err)
            {
                Logger.WriteErrorLog(this.GetType(), err.Message, err);
                // On an exception it resets the attempt without showing a dialog.
                Application.Current.Dispatcher.BeginInvoke(
                        new Action(() =>
                        {
                            Variables.LoginStep = LOGIN_STEP.READY;
                            this.txtBlkLoginMsg.Text = string.Empty;
                            stb_loading.Stop();
                        }));
            }

            return 0;
        }

        /// <summary>
        /// Sends the MUC registration with the view model's ID, password and IP, and
        /// OnResponseRegister receives the result. IS_CONNECTED is cleared first and only set to
        /// true on a successful register response.
        /// </summary>
        private void Login()
        {
            try
            {
                MUC.cb_event_response_register_r += new MUC.event_response_register_r(this.OnResponseRegister);
                MUC.set_cb_event_response_register_r(MUC.cb_event_response_register_r);
                MUC.IS_CONNECTED = false;

                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    this.txtBlkLoginMsg.Text = MessageConstant.Instance.LOGIN_TRY_MUC;
                }));

                MUC.Register(_loginVM.LoginID, _loginVM.LoginPWD, _loginVM.IP);
            }
            catch (Exception err)
            {
                Logger.WriteErrorLog(this.GetType(), err.Message, err);
                MUC.cb_event_response_register_r -= new MUC.event_response_register_r(this.OnResponseRegister);
                MUC.set_cb_event_response_register_r(MUC.cb_event_response_register_r);

                Application.Current.Dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        Variables.LoginStep = LOGIN_STEP.READY;
                        this.txtBlkLoginMsg.Text = string.Empty;
                        stb_loading.Stop();
                    }));
            }
        }

        /// <summary>
        /// Register result, also called by OnTick with every argument -1 to force a timeout. It
        /// stops the countdown and detaches itself. If the step is no longer MUC, it only clears
        /// the animation and status and returns -1. ret_code 0 moves on to the CRM stage; any other
        /// value throws, so the catch reports a failure that depends on the phase.
        /// </summary>
        private int OnResponseRegister(int ctrlid, int provider_type, int server_type, int ret_code)
        {
            try
            {
                this.OnStopTick();

                MUC.cb_event_response_register_r -= new MUC.event_response_register_r(this.OnResponseRegister);
                MUC.set_cb_event_response_register_r(MUC.cb_event_response_register_r);

                if (!(Variables.LoginStep).Equals(LOGIN_STEP.MUC))
                {
                    stb_loading.Stop();
                    this.txtBlkLoginMsg.Text = string.Empty;
                    return -1;
                }

                if (ret_code == 0)
                {
                    Variables.LoginStep = LOGIN_STEP.CRM;
                    MUC.IS_CONNECTED = true;

                    // Provider
                    if (4 != provider_type)
                    {
                        // Only provider_type 4 is accepted; any other value sets READY again and
                        // shows the provider error.
                        Variables.LoginStep = LOGIN_STEP.READY;
                        Application.Current.Dispatcher.BeginInvoke(
                            new Action(() =>
                            {
                                stb_loading.Stop();
                                this.txtBlkLoginMsg.Text = string.Empty;
                                DialogUtil.AlertMessageBoxShow(
                                    MessageConstant.Instance.LOGIN_PROVIDER_ERROR, "");
                            }), DispatcherPriority.Background, null);
                        return 0;
                    }

                    // Server type
                    if (6 != server_type && 7 != server_type)
                    {
                        // Only server types 6 and 7 pass; for example, 5 sets READY again and
                        // shows the server error.
                        Variables.LoginStep = LOGIN_STEP.READY;
                        Application.Current.Dispatcher.BeginInvoke(
                            new Action(() =>
                            {
                                stb_loading.Stop();
                                this.txtBlkLoginMsg.Text = string.Empty;
                                DialogUtil.AlertMessageBoxShow(
                                    MessageConstant.Instance.LOGIN_SERVER_ERROR, "");
                            }), DispatcherPriority.Background, null);
                        return 0;
                    }

                    // The MAC address from MUC is needed for the CRM login; a blank or whitespace
                    // value ends the attempt with the MAC failure dialog.
                    _loginVM.MacAddr = MUC.Cmd_Get_MacAddr();
                    if (string.IsNullOrWhiteSpace(_loginVM.MacAddr))
                    {
                        Application.Current.Dispatcher.BeginInvoke(
                            new Action(() =>
                            {
                                Variables.LoginStep = LOGIN_STEP.READY;
                                stb_loading.Stop();
                                this.txtBlkLoginMsg.Text = string.Empty;
                                DialogUtil.AlertMessageBoxShow(
                                    MessageConstant.Instance.LOGIN_GET_MAC_ADDR_FAIL,
                                    MessageConstant.Instance.LOGIN_FAIL_TITLE);
                            }), DispatcherPriority.Background, null);
                    }
                    else
                    {
                        // Requests the full phone number; the reply arrives in
                        // OnResponseFullPhoneNo, which PageBinding attached once.
                        MUC.Cmd_Get_PhoneFullNo();
                    }
                }
                else
                {
                    // Non-zero codes throw into the catch so they share the phase-based failure
                    // dialog.
                    throw new Exception("Login failed");
                }
            }
            catch (Exception err)
            {
                Logger.WriteErrorLog(this.GetType(), err.Message, err);
                Application.Current.Dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        stb_loading.Stop();
                        this.txtBlkLoginMsg.Text = string.Empty;

                        // A timeout after the query-alive answer has arrived sees QUERYALIVE and
                        // shows the query-alive failure; phases not listed get the generic
                        // message.
                        string errorMessage = null;

                        // Login Fail 메시지처리
                        switch (Variables.LoginPhase)
                        {
                            case LOGIN_PHASE.INIT:      //error during initialization > show message as below
                                errorMessage = MessageConstant.Instance.LOGIN_FAIL_PHASE_INIT + "\n" + MessageConstant.Instance.LOGIN_POPUP_INFO_9;
                                break;

                            case LOGIN_PHASE.MUC_GET_PHONENO:
                            case LOGIN_PHASE.QUERYALIVE:
                                errorMessage = MessageConstant.Instance.LOGIN_FAIL_PHASE_QUERYALIVE;
                                break;

                            default:
                                errorMessage = MessageConstant.Instance.LOGIN_FAIL_MSG;
                                break;
                        }
                        Variables.LoginStep = LOGIN_STEP.READY;
                        DialogUtil.AlertMessageBoxShow(
                            errorMessage, MessageConstant.Instance.LOGIN_FAIL_TITLE);
                    }), DispatcherPriority.Background, null);
            }

            return 0;
        }

        #endregion MUC
        #region CRM Server
        /// <summary>
        /// Starts the CRM connection with the view-model values; the outcome arrives in
        /// OnCRMServerLoginCompleted, OnCRMServerLoginFailed or OnCRMServerLoginTimeOut. The status
        /// text update is queued on the dispatcher.
        /// </summary>
        private void CRMLogin()
        {

            Application.Current.Dispatcher.BeginInvoke(
                        new Action(() =>
                        {
                            this.txtBlkLoginMsg.Text = MessageConstant.Instance.LOGIN_TRY_CRM;
                        }));
            // A web socket that is not closed is logged out first, so Connect starts from a closed
            // socket.
            if (WebSocketClient.Instance.Status != WebSocketSharp.WebSocketState.Closed)
            {
                LoginService.Instance.LogOut();
            }

            // Enables failure dialogs for this connection.
            _beforeLogin = false;
            // With NST "1" the company name is dropped, so the company is identified by COMPANY_ID
            // only; DCS entry sets NST "0" to keep the typed name.
            if (_loginVM.NST == "1")
            {
                _loginVM.COMPANY_NAME = null;
            }

            if (_loginVM.COMPANY_NAME == null)
            {
                LoginService.Instance.Connect(_loginVM.Phone, _loginVM.LoginPWD, _loginVM.MacAddr, _loginVM.COMPANY_ID, _loginVM.COMPANY_NAME, _loginVM.NST);
            }
            else
            {
                LoginService.Instance.Connect(_loginVM.Phone, _loginVM.LoginPWD, _loginVM.MacAddr, _loginVM.COMPANY_ID, _loginVM.COMPANY_NAME, _loginVM.NST);
            }
        }

        /// <summary>
        /// Handles the full phone number from MUC. After trimming, a value that parses as a number
        /// and has 9 to 11 characters becomes the phone: "0212345678" (10 characters) is accepted,
        /// while "12345678" (8 characters) or "02-1234-5678" (the hyphens fail the parse) fall back
        /// to the number saved for MUC_ID. If nothing is saved, the DCS popup asks the user;
        /// otherwise CRMLogin continues. It returns 0.
        /// </summary>
        private int OnResponseFullPhoneNo(int ctrlid, string phoneno_full, int ret_code)
        {
            bool isShowPopup = false;
            double temp = -1;
            try
            {
                phoneno_full = phoneno_full.Trim();

                if (!double.TryParse(phoneno_full, out temp)) //전화번호에 문자가 포함
                {
                    isShowPopup = true;
                }
                else
                {
                    if (phoneno_full.Length >= 9 && phoneno_full.Length <= 11) // 전화번호 정상
                    {
                        _loginVM.Phone = phoneno_full;
                        isShowPopup = false;
                    }
                    else
                    {
                        isShowPopup = true;
                    }
                }

                if (isShowPopup)
                {
                    // Fallback: the number stored for this MUC_ID in settings.
                    _loginVM.Phone = Variables.SettingService.GetPhoneNumber(Variables.Owner.MUC_ID);
                    Logger.WriteInfoLog(this.GetType(), "**** DCS : get data from db. key=" + Variables.Owner.MUC_ID + ",values=" + _loginVM.Phone);
                    if (string.IsNullOrEmpty(_loginVM.Phone))
                    {
                        Application.Current.Dispatcher.BeginInvoke(
                            new Action(() =>
                            {
                                // The attempt pauses here, with LoginStep still CRM, until the
                                // user submits the popup (OnClickDCS) or closes it
                                // (OnCloseDCSPopup).
                                this.dcsPopupGrid.Visibility = Visibility.Visible;
                                this.txtInputPhone.Focus();

                            }));
                    }
                    else
                    {
                        this.CRMLogin();
                    }
                }
                else
                {
                    this.CRMLogin();
                }
            }
            catch (Exception err)
            {
                // A null number makes Trim throw, and like any other error this ends the attempt;
                // an exception message equal to "LOGIN_PHONENO_FAIL" selects the phone-specific
                // text, and either text gets "FULL NUMBER ERROR" appended.
                Logger.WriteErrorLog(this.GetType(), err.Message, err);
                Application.Current.Dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        Variables.LoginStep = LOGIN_STEP.READY;
                        stb_loading.Stop();
                        this.txtBlkLoginMsg.Text = string.Empty;

                        string _Message = string.Empty;
                        if (err.Message.Equals("LOGIN_PHONENO_FAIL"))
                        {
                            _Message = MessageConstant.Instance.LOGIN_PHONENO_FAIL;
                        }
                        else
                        {
                            _Message = MessageConstant.Instance.LOGIN_FAIL_MSG;
                        }
                        DialogUtil.AlertMessageBoxShow(
                            _Message + "FULL NUMBER ERROR", MessageConstant.Instance.LOGIN_FAIL_TITLE);
                    }), DispatcherPriority.Background, null);
            }

            return 0;
        }

        /// <summary>
        /// CRM timeout: ignored while LoginService is retrying; otherwise the attempt is reset and
        /// the timeout dialog is queued on the UI thread.
        /// </summary>
        private void OnCRMServerLoginTimeOut(object s, EventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    if (!LoginService.Instance.IsRetryLogin)
                    {
                        Variables.LoginStep = LOGIN_STEP.READY;
                        stb_loading.Stop();
                        this.txtBlkLoginMsg.Text = string.Empty;
                        DialogUtil.AlertMessageBoxShow(
                        MessageConstant.Instance.LOGIN_FAIL_TIMEOUT,
                        MessageConstant.Instance.LOGIN_FAIL_TITLE);
                    }
                }), DispatcherPriority.Background, null);

        }

        /// <summary>
        /// CRM login result; responses flagged RETRY_LOGIN are ignored. SVC_RT "0000" is success:
        /// the owner fields are filled from the view model, the password box and the response data,
        /// the logo download starts, and the window either finishes directly (test mode) or first
        /// asks MUC to enable CRM. Any other code resets the attempt and shows the server's
        /// SVC_MSG.
        /// </summary>
        private void OnCRMServerLoginCompleted(object s, LoginResponse e)
        {
            if (e.RETRY_LOGIN)
            {
                return;
            }

            try
            {
                if (e.SVC_RT.Equals("0000"))
                {
                    // Set first, so any later failure message uses the closed-server text.
                    _isCRMLoginCompleted = true;

                    //로그인 처리하고 나서 지우도록 함(실패하는 경우에서도 이벤트 핸들러가 여러번 호출되지 않도록 해야함)
                    LoginService.Instance.CRMServerLoginFailed -= new EventHandler<LoginResponse>(this.OnCRMServerLoginFailed);

                    //로그인이 완료되었으면 Owner에 로그인값 셋
                    Variables.Owner.PHONE = _loginVM.Phone;
                    Variables.Owner.USER_PW = this.txtPWD.Password;
                    Variables.Owner.COMPANY_ID = e.DATAS.COID;
                    Variables.Owner.USER_ID = e.DATAS.USER_ID;
                    Variables.Owner.USER_NAME = e.DATAS.NAME;
                    Variables.Owner.LOGO_URL = e.DATAS.LOGO_URL;
                    Variables.Owner.PHONE_MACADDR = _loginVM.MacAddr;
                    Variables.Owner.IP_PORT = GlobalResourceVars.Port;

                    // The logo is fetched in the background and does not hold up the login.
                    LogoDownload(e.DATAS.LOGO_URL);

                    if (_loginVM.LoginID == "1" && !string.IsNullOrEmpty(ConfigReader.TEST_PHONE))
                    {
                        // Test mode had no MUC registration, so the CRM-enable step is skipped;
                        // the countdown is stopped here because OnResponseRegister never ran.
                        this.OnStopTick();
                        this.OnLoginCompleted();
                    }
                    else
                    {
                        // Attached before the command and detached when it fires, or in the catch
                        // below.
                        MUC.cb_event_response_set_cfg_crm_enable_r += new MUC.response_set_cfg_crm_enable_r(this.OnResponseSetCrmEnable);
                        MUC.set_cb_event_response_set_cfg_crm_enable_r(MUC.cb_event_response_set_cfg_crm_enable_r);

                        //goto LoginWindow.Action.OnResponseSetCrmEnable
                        string crm_type = "0";// CRM_TYPE_HTTP_CIC
                        string crm_status = CRM_STATUS.CRM_STATUS_CIC.ToString();
                        MUC.Cmd_Set_Crm_Enable(crm_type, crm_status, ConfigReader.WEB_SOCKET_URL.Replace("ws://", "").Replace("18090", "18070"));
                    }
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke(
                        new Action(() =>
                        {
                            Variables.LoginStep = LOGIN_STEP.READY;
                            stb_loading.Stop();
                            this.txtBlkLoginMsg.Text = string.Empty;

                            DialogUtil.AlertMessageBoxShow(e.SVC_MSG, "CRM SERVER");
                        }), DispatcherPriority.Background, null);
                }
            }
            catch (Exception err)
            {
                Logger.WriteErrorLog(this.GetType(), err.Message);
                Application.Current.Dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        Variables.LoginStep = LOGIN_STEP.READY;
                        this.txtBlkLoginMsg.Text = string.Empty;
                        stb_loading.Stop();
                    }));

                MUC.cb_event_response_set_cfg_crm_enable_r -= new MUC.response_set_cfg_crm_enable_r(this.OnResponseSetCrmEnable);
                MUC.set_cb_event_response_set_cfg_crm_enable_r(MUC.cb_event_response_set_cfg_crm_enable_r);

                // The error becomes a synthetic "1002" response fed back through this method,
                // whose non-"0000" branch shows LOGIN_FAIL_MSG; "1002" cannot reach the success
                // branch, so the call does not loop.
                LoginResponse _e = new LoginResponse();
                _e.SVC_RT = "1002";
                _e.SVC_MSG = MessageConstant.Instance.LOGIN_FAIL_MSG;
                this.OnCRMServerLoginCompleted(this, _e);
            }
        }

        /// <summary>
        /// Reply to Cmd_Set_Crm_Enable. It detaches itself before anything else, so it runs once
        /// per request. ret_code 0 completes the login; any other code logs, resets the attempt and
        /// shows the CRM-status failure. It returns 0.
        /// </summary>
        private int OnResponseSetCrmEnable(int ctrlid,
            string crm_type,
            string crm_status,
            string domain,
            int ret_code)
        {
            MUC.cb_event_response_set_cfg_crm_enable_r -= new MUC.response_set_cfg_crm_enable_r(this.OnResponseSetCrmEnable);
            MUC.set_cb_event_response_set_cfg_crm_enable_r(MUC.cb_event_response_set_cfg_crm_enable_r);

            try
            {
                if (ret_code.Equals(0))
                {
                    this.OnLoginCompleted();
                }
                else
                {
                    Logger.WriteDebugLog(this.GetType(), "fail to set crm");
                    Application.Current.Dispatcher.BeginInvoke(
                        new Action(() =>
                        {
                            Variables.LoginStep = LOGIN_STEP.READY;
                            stb_loading.Stop();
                            this.txtBlkLoginMsg.Text = string.Empty;

                            DialogUtil.AlertMessageBoxShow(
                                MessageConstant.Instance.LOGIN_SET_CRM_STATUS_FAIL,
                                MessageConstant.Instance.LOGIN_FAIL_TITLE);
                        }), DispatcherPriority.Background, null);
                }
            }
            catch (Exception err)
            {
                Logger.WriteErrorLog(this.GetType(), err.Message, err);
                Application.Current.Dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        Variables.LoginStep = LOGIN_STEP.READY;
                        this.txtBlkLoginMsg.Text = string.Empty;
                        stb_loading.Stop();
                    }));
            }

            return 0;
        }

        /// <summary>
        /// Failure events that arrive before any Connect, and retry events, are ignored. Otherwise
        /// the message comes from GetFailMessage, and the finally block queues the reset, so the
        /// step returns to READY even if queuing the dialog throws.
        /// </summary>
        private void OnCRMServerLoginFailed(object s, LoginResponse e)
        {
            if (_beforeLogin)
            {
                return;
            }

            if (e.RETRY_LOGIN)
            {
                return;
            }

            try
            {

                Application.Current.Dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        DialogUtil.AlertMessageBoxShow(
                            this.GetFailMessage(e.SVC_RT),
                            MessageConstant.Instance.LOGIN_FAIL_TITLE);
                    }), DispatcherPriority.Background, null);
            }
            catch (Exception err)
            {
                Logger.WriteErrorLog(this.GetType(), err.Message, err);
            }
            finally
            {
                Application.Current.Dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        Variables.LoginStep = LOGIN_STEP.READY;
                        this.txtBlkLoginMsg.Text = string.Empty;
                        stb_loading.Stop();
                    }));
            }
        }

        /// <summary>
        /// Before a successful CRM login, the service code selects the message and unlisted codes
        /// yield an empty string; after success every code gives the closed-server message.
        /// </summary>
        private string GetFailMessage(string code)
        {
            string message = "";

            if (_isCRMLoginCompleted)
            {
                message = MessageConstant.Instance.POPUP_ALARM_SERVER_CLOSED;
            }
            else
            {
                switch (code)
                {
                    case "1001": //MAC INFORMATION IS NOT VALID
                        {
                            message = MessageConstant.Instance.LOGIN_FAIL_PARAM_MAC;
                            break;
                        }
                    case "1002":
                    case "9999":
                        {
                            message = MessageConstant.Instance.LOGIN_FAIL_PHASE_SERVER1 + "\n"
                                + MessageConstant.Instance.LOGIN_FAIL_PHASE_SERVER2 + "\n\r" + MessageConstant.Instance.LOGIN_FAIL_PHASE_SERVER3;
                            break;
                        }
                    case "1101":
                    case "1102":
                        {
                            message = MessageConstant.Instance.LOGIN_FAIL_NOSERVICE + "\n" + MessageConstant.Instance.LOGIN_POPUP_INFO_2;
                            break;
                        }
                    case "-1":
                        {
                            message = MessageConstant.Instance.LOGIN_FAIL_PHASE_SERVER1;
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }

            return message;
        }

        /// <summary>
        /// Final step, run on the UI thread. A CDATE equal to DateTime.MinValue marks an owner that
        /// was never saved, so it is stamped with the current time and inserted; otherwise the
        /// existing setting is updated. Then the main window opens and this window closes.
        /// </summary>
        private void OnLoginCompleted()
        {
            try
            {
                Application.Current.Dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        if (Variables.Owner.CDATE.Equals(DateTime.MinValue))
                        {
                            Variables.Owner.CDATE = DateTime.Now;
                            Variables.SettingService.InsertSetting(Variables.Owner);
                        }
                        else
                        {
                            Variables.SettingService.ModifySetting(Variables.Owner);
                        }

                        _mainWin = new MainWindow();
                        _mainWin.Show();
                        this.OnWindowCloseButtonClick(this, null);
                    }), DispatcherPriority.Background, null);
            }
            catch (Exception err)
            {
                Logger.WriteErrorLog(this.GetType(), err.Message);
                Application.Current.Dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        Variables.LoginStep = LOGIN_STEP.READY;
                        this.txtBlkLoginMsg.Text = string.Empty;
                        stb_loading.Stop();
                    }));

                // Falls back through OnCRMServerLoginCompleted with a synthetic "1002" code, which
                // shows the generic failure message.
                LoginResponse e = new LoginResponse();
                e.SVC_RT = "1002";
                e.SVC_MSG = MessageConstant.Instance.LOGIN_FAIL_MSG;
                this.OnCRMServerLoginCompleted(this, e);
            }
        }
        #endregion
        #region Logo Download
        /// <summary>
        /// 로고 다운로드
        /// </summary>
        private void LogoDownload(string url)
        {
            try
            {
                // The download runs on a background task; only responses whose Content-Type
                // contains "image" are written, and File.Create overwrites any earlier logo file.
                // Errors inside the task are logged there.
                Task.Factory.StartNew(() =>
                {
                    HttpWebRequest myHttpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                    try
                    {
                        using (WebResponse myHttpWebResponse = myHttpWebRequest.GetResponse())
                        {
                            // 이미지 파일일 경우
                            if (myHttpWebResponse.ContentType.Contains("image"))
                            {
                                using (Stream respStream = myHttpWebResponse.GetResponseStream())
                                {
                                    using (Stream sw = File.Create(MessageConstant.LOGO_IMAGENAME))
                                    {
                                        // 20480-byte buffer; Read may return fewer bytes than
                                        // asked, so each write uses bytesRead and the loop stops
                                        // at 0. For example, a 50,000-byte image may arrive as
                                        // 20480, 20480 and 9040.
                                        byte[] bytes = new byte[20480];
                                        int bytesRead;

                                        while ((bytesRead = respStream.Read(bytes, 0, bytes.Length)) > 0)
                                        {
                                            sw.Write(bytes, 0, bytesRead);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception err)
                    {
                        Logger.WriteErrorLog(this.GetType(), err.Message, err);
                    }
                });
            }
            catch (Exception err)
            {
                Logger.WriteErrorLog(this.GetType(), err.Message, err);
            }
        }
        #endregion Logo Download

        #region OnTick
        public void OnStartTick()
        {
            // Resets the counter, attaches OnTick and starts the timer inside a task from
            // Task.Factory.StartNew rather than inline.
            Task.Factory.StartNew(() =>
            {
                this._elapseTime = 0;
                this._timer.Tick += new EventHandler(OnTick);
                this._timer.Start();
            });
        }

        /// <summary>
        /// Detaches OnTick and stops the timer; called when the register answer arrives and in
        /// local and test modes.
        /// </summary>
        public void OnStopTick()
        {
            this._timer.Tick -= new EventHandler(OnTick);
            this._timer.Stop();
        }

        /// <summary>
        /// Adds one per one-second tick. With LoginLimitedSecond at 30, ticks 1 to 30 pass, and
        /// tick 31 detaches the query-alive callback and calls OnResponseRegister with -1 codes.
        /// That call stops the timer and, if the step is still MUC, reports a failure through the
        /// non-zero ret_code; otherwise it only clears the status.
        /// </summary>
        private void OnTick(object sender, EventArgs e)
        {
            this._elapseTime++;

            if (_elapseTime > GlobalResourceVars.LoginLimitedSecond) //로그인window 키고 지정한 시간만큼 로그인 시도를 하지 않으면 종료
            {
                MUC.cb_event_response_queryalive_phoneno_r -= new MUC.event_response_queryalive_phoneno_r(this.OnResponseQueryalivePhoneno);
                MUC.set_cb_event_response_queryalive_phoneno_r(MUC.cb_event_response_queryalive_phoneno_r);

                this.OnResponseRegister(-1, -1, -1, -1);
            }
        }
        #endregion
    }
}
