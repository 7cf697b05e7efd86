/*
 * Runs the main window of a WPF telephony client. It builds the menus and the phone, SMS, contact,
 * memo and settings panels, swaps the panel when the menu selection changes, and positions the
 * window by a shared size mode. Handlers are subscribed to UC.MUC call, hold, mute, recording,
 * SMS, timeout and reboot callbacks and to push-observer events. Each handler logs, queues its
 * work onto the dispatcher, updates the phone or SMS view model, the on-screen call list and the
 * local call log, and may show an alarm popup. Shared state lives in the static Variables class.
 */
using CALSAFEN.Client.UI.Common;
using CALSAFEN.Client.UI.UC;
using CALSAFEN.Client.UI.ViewModels;
using CALSAFEN.Client.UI.ViewModels.Contact;
using CALSAFEN.Client.UI.ViewModels.Memo;
using CALSAFEN.Client.UI.ViewModels.Menu;
using CALSAFEN.Client.UI.ViewModels.Phone;
using CALSAFEN.Client.UI.ViewModels.SMS;
using CALSAFEN.Client.UI.Views;
using CALSAFEN.Client.UI.Views.ConfigSetting;
using CALSAFEN.Client.UI.Views.Contact;
using CALSAFEN.Client.UI.Views.Memo;
using CALSAFEN.Client.UI.Views.Menu;
using CALSAFEN.Client.UI.Views.Phone;
using CALSAFEN.Client.UI.Views.Popup.Alarm;
using CALSAFEN.Client.UI.Views.Popup.Content;
using CALSAFEN.Client.UI.Views.SMS;
using CALSAFEN.Client.Libs.CRMService;
using CALSAFEN.Client.Libs.Manager;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Service;
using CALSAFEN.Client.Libs.Util;
using Quartz.Impl;
using Quartz.Impl.Triggers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;

namespace CALSAFEN.Client.UI
{
    public partial class MainWindow : WindowBase
    {
        /// <summary>
        /// Window-level view model used as this window's DataContext. Its close, taskbar, minimize,
        /// maximize and side events are wired in PageBinding, and its MainMenu and MainPanel
        /// properties decide what the window shows.
        /// </summary>
        private MainWindowViewModel _mainVM;
        /// <summary>
        /// One menu view model shared by the right-hand menu and the top, bottom and left menus.
        /// Its *IsChecked flags select the panel, its SideIsChecked and PinIsChecked drive the
        /// cursor monitor, and its MenuButtonClick event leads to OnMenuChanged.
        /// </summary>
        private MenuViewModel _menuVM;
        /// <summary>
        /// Right-hand menu control, created in PageInit. OnTwinkle casts it back to MenuRight to
        /// drive its icon animations.
        /// </summary>
        private UserControl _mainMenu;
        /// <summary>
        /// Phone panel. It is also shown for the memo and notice menu entries, and the
        /// PhoneViewModel and MemoViewModel properties read through it, so it is created eagerly in
        /// PageInit.
        /// </summary>
        private PhoneView _phoneView;
        private SMSView _smsView;
        /// <summary>
        /// Created on first use, either by OnMenuChanged or by OnQuickContact. It stays null until
        /// then, so the ContactViewModel property cannot be used before either has run.
        /// </summary>
        private ContactView _contactView;
        /// <summary>
        /// Settings panel, created the first time the CONFIG panel is chosen. OnMenuChanged reads
        /// its view model's IsApplyClicked to decide whether leaving the panel needs a
        /// confirmation.
        /// </summary>
        private ConfigSettingView _configSettingView;
        /// <summary>
        /// One-second watchdog for re-login. OnTick is attached only between OnStartTick and
        /// OnStopTick.
        /// </summary>
        private DispatcherTimer _timer;
        /// <summary>
        /// Seconds counted by OnTick since the last OnStartTick. It is compared against
        /// GlobalResourceVars.LoginLimitedSecond.
        /// </summary>
        private int _elapseTime;
        /// <summary>
        /// Set when a decline response arrives and cleared by every incoming invite.
        /// OnNotifyDisconnect reads it so that a call this side declined does not raise the
        /// missed-call popup.
        /// </summary>
        private bool _selfDisconnect;

        private MemoService _memoService = new MemoService();
        private EventLogService _eventlogservice = new EventLogService();
        /// <summary>
        /// Requests memo lists. Completion is delivered to _memoViewModel through the subscription
        /// made first thing in the constructor.
        /// </summary>
        private PublicMemoService _crmMemoService = new PublicMemoService();
        /// <summary>
        /// This window's own memo view model instance, which receives public memo list results. It
        /// is distinct from the MemoViewModel property, which reads the view model of the phone
        /// panel's right view.
        /// </summary>
        private MemoViewModel _memoViewModel = new MemoViewModel();
        public bool ckflag = true;

        public MainWindow()
        {
            // Subscribed before PublicMemoDownLoad starts its request, so a fast completion is not
            // lost.
            _crmMemoService.RequestListCompleted += _memoViewModel.RequestPublicListCompleted;
            // Clears the shutdown flag before any callbacks or timers are set up.
            _isShutDown = false;
            InitializeComponent();
            // Starts the 100 ms cursor timer before PageInit creates _menuVM. Its tick handler
            // reads _menuVM, but the tick runs on this same dispatcher thread and cannot run until
            // the constructor has returned, by which time _menuVM exists.
            InitializeCursorMonitoring();
            // PageInit must come first, because PageBinding subscribes to the view models it
            // creates and SetPage checks menu flags on _menuVM.
            PageInit();
            PageBinding();
            SetPage();
            // Only queues the scheduler setup onto the dispatcher, so the cron job starts after
            // construction finishes.
            AddJob();
            // The next three calls each start a background task and return at once. Their failures
            // are only logged and do not stop the window from opening.
            EventLogClear();
            PublicContactDownLoad();
            PublicMemoDownLoad();

            // Queued rather than called directly, so the command is sent after the constructor and
            // PageBinding have registered the callbacks. A successful response with value 0 then
            // reaches OnResponseSetCfa, which records CFA_DISABLE.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => { UC.MUC.Cmd_cfa(Libs.Common.EnumVars.CFA_MODE.CFA_DISABLE, null, 0); }), null);
        }

        /// <summary>
        /// Clears the local event log on a thread-pool task so startup is not blocked. Any
        /// exception is logged by message only and otherwise ignored.
        /// </summary>
        private void EventLogClear()
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    _eventlogservice.Clear();
                }
                catch (Exception e)
                {
                    Logger.WriteErrorLog(this.GetType(), e.Message);
                }
            });
        }

        /// <summary>
        /// Starts a public contact synchronisation on a thread-pool task, passing the owner's
        /// stored PUBLIC_CONTACT_SYNC_DATE as the starting point. Failures are logged by message
        /// only.
        /// </summary>
        private void PublicContactDownLoad()
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    PublicContactManager.Instance.ContactSync(Common.Variables.Owner.PUBLIC_CONTACT_SYNC_DATE);
                }
                catch (Exception e)
                {
                    Logger.WriteErrorLog(this.GetType(), e.Message);
                }
            });
        }

        /// <summary>
        /// Asks for the public memo list on a thread-pool task, starting from the date stored in
        /// the local memo table. The answer arrives asynchronously through RequestListCompleted
        /// into _memoViewModel, not through a return value.
        /// </summary>
        public void PublicMemoDownLoad()
        {
            string strdate  = "";

            
            Task.Factory.StartNew(() =>
                {
                    try
                    {
                        // When the memo table is not found, no date is read and no request is
                        // made, so the memo list stays as it was.
                        if (_memoService.FindTable())
                        {
                            strdate = _memoService.GetMemoDate();
                            _crmMemoService.Get_Memo_FULL(strdate);
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.WriteErrorLog(this.GetType(), e.Message);
                    }
                });
        }

        /// <summary>
        /// Auto-shows and auto-hides the menu while the window is docked to a screen edge. Every
        /// 100 ms it compares the cursor with the position seen on the previous tick. Only when the
        /// cursor has moved does it set _menuVM.IsVisible to Visible if the cursor is inside the
        /// window's bounds, and to Hidden otherwise.
        /// </summary>
        private void InitializeCursorMonitoring()
        {
            // Captured by the tick closure and updated on every movement. It holds the cursor
            // position from the previous tick, in screen pixels.
            System.Drawing.Point point = System.Windows.Forms.Cursor.Position;

            DispatcherTimer timer = new DispatcherTimer();
            timer.Tick += (object s, EventArgs e) =>
                {
                    // Does nothing unless side mode is on and the menu is unpinned. MaximizeWindow
                    // turns side mode off, and SideWindow turns it on with the pin set.
                    if (_menuVM.SideIsChecked != Visibility.Visible)
                        return;

                    if (_menuVM.PinIsChecked)
                        return;

                    if (point != System.Windows.Forms.Cursor.Position)
                    {
                        point = System.Windows.Forms.Cursor.Position;

                        // The bounds test uses strict comparisons, so a cursor exactly on an edge
                        // counts as outside. For example, with Left 100 and ActualWidth 300, X
                        // values from 101 to 399 are inside, while 100 and 400 hide the menu.
                        if ((System.Windows.Forms.Cursor.Position.X > Left) && (System.Windows.Forms.Cursor.Position.X < (Left + ActualWidth)) && (System.Windows.Forms.Cursor.Position.Y > Top) && (System.Windows.Forms.Cursor.Position.Y < (Top + ActualHeight)))
                        {
                            _menuVM.IsVisible = Visibility.Visible;
                        }
                        else
                            _menuVM.IsVisible = Visibility.Hidden;

                    }
                    else
                        return;
                };
            timer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            timer.Start();
        }

        /// <summary>
        /// Creates the view models and the eagerly built panels, and publishes this window through
        /// Application.Current.MainWindow and Variables.MainWindow. Other code reaches this
        /// instance through those, for example Variables.MainWindow.OnQuickMemo in
        /// OnResponseInviteReceive.
        /// </summary>
        private void PageInit()
        {            
            Application.Current.MainWindow = this;
            Common.Variables.MainWindow = this;
            _mainVM = new MainWindowViewModel();
            DataContext = _mainVM;
            _mainMenu = new MenuRight();
            _menuVM = new MenuViewModel();
            // The same _menuVM instance is given to all four menu controls, so a checked flag or
            // visibility change shows up in whichever menu position is active.
            _mainMenu.DataContext = _menuVM;
            menuTop.DataContext = _menuVM;
            menuBottom.DataContext = _menuVM;
            menuLeft.DataContext = _menuVM;
            _phoneView = new PhoneView();
            _smsView = new SMSView();            
            // Only created and given its one-second interval here. Its Tick handler is attached by
            // OnStartTick.
            _timer = new DispatcherTimer();
            _timer.Interval = TimeSpan.FromSeconds(1);
            
            
        }

        /// <summary>
        /// Wires every event source to this window. UC.MUC.MUCBinding is called before any callback
        /// is set. Each following pair first adds a handler to the static UC.MUC delegate field and
        /// then passes that field to the matching set_cb_ function, so the setter receives the
        /// combined delegate. Every UC.MUC handler returns 0 right away and defers UI work to the
        /// dispatcher.
        /// </summary>
        private void PageBinding()
        {            
            _mainVM.CloseButtonClick += TryShutDown;
            _mainVM.TaskBarButtonClick += OnTaskBar;
            _mainVM.MinimizeButtonClick += MinimizeWindow;
            _mainVM.MaximizeButtonClick += MaximizeWindow;
            _mainVM.SideButtonClick += SideWindow;
            SizeChanged += OnWindowSizeChanged;

            UC.MUC.MUCBinding();
            // Outgoing dial and direct-pickup notifications go to OnNotifyDialing, which fills the
            // on-screen call list.
            UC.MUC.cb_event_notify_dialing_r += new UC.MUC.event_notify_dialing_r(OnNotifyDialing);
            UC.MUC.set_cb_event_notify_dialing_r(UC.MUC.cb_event_notify_dialing_r);

            // Incoming invite goes to OnResponseInviteReceive, and connection of the call to
            // OnNotifyTalk.
            UC.MUC.cb_event_response_invite_receive_r += new UC.MUC.event_response_invite_receive_r(OnResponseInviteReceive);
            UC.MUC.set_cb_event_response_invite_receive_r(UC.MUC.cb_event_response_invite_receive_r);

            UC.MUC.cb_event_notify_talk_r += new UC.MUC.event_notify_talk_r(OnNotifyTalk);
            UC.MUC.set_cb_event_notify_talk_r(UC.MUC.cb_event_notify_talk_r);

            // A decline response only sets _selfDisconnect, which OnNotifyDisconnect checks before
            // showing a missed-call popup.
            UC.MUC.cb_event_response_decline_r += new UC.MUC.event_response_decline_r(OnResponseDecline);
            UC.MUC.set_cb_event_response_decline_r(UC.MUC.cb_event_response_decline_r);

            UC.MUC.cb_event_notify_disconnect_r += new UC.MUC.event_notify_disconnect_r(OnNotifyDisconnect);
            UC.MUC.set_cb_event_notify_disconnect_r(UC.MUC.cb_event_notify_disconnect_r);

            UC.MUC.cb_event_notify_3way_r += new UC.MUC.event_notify_3way_r(OnNotify3way);
            UC.MUC.set_cb_event_notify_3way_r(UC.MUC.cb_event_notify_3way_r);

            UC.MUC.cb_event_response_recording_r += new UC.MUC.event_response_recording_r(OnResponseRecording);
            UC.MUC.set_cb_event_response_recording_r(UC.MUC.cb_event_response_recording_r);

            UC.MUC.cb_event_notify_recording_abort_r += new UC.MUC.event_notify_recording_abort_r(OnAbortRecording);
            UC.MUC.set_cb_event_notify_recording_abort_r(UC.MUC.cb_event_notify_recording_abort_r);

            UC.MUC.cb_event_notify_recording_complete_r += new UC.MUC.event_notify_recording_complete_r(OnNotifyRecordingComplete);
            UC.MUC.set_cb_event_notify_recording_complete_r(UC.MUC.cb_event_notify_recording_complete_r);

            UC.MUC.cb_event_response_invite_mute_r += new UC.MUC.event_response_invite_mute_r(OnResponseInviteMute);
            UC.MUC.set_cb_event_response_invite_mute_r(UC.MUC.cb_event_response_invite_mute_r);

            UC.MUC.cb_event_notify_unmute_r += new UC.MUC.event_notify_unmute_r(OnNotifyUnmute);
            UC.MUC.set_cb_event_notify_unmute_r(UC.MUC.cb_event_notify_unmute_r);

            UC.MUC.cb_event_notify_mute_r += new UC.MUC.event_notify_mute_r(OnNotifyMute);
            UC.MUC.set_cb_event_notify_mute_r(UC.MUC.cb_event_notify_mute_r);

            // Transfer with hold and blind transfer have separate handlers. Only the hold variant
            // changes view model state.
            UC.MUC.cb_event_response_invite_transfer_r += new UC.MUC.event_response_invite_transfer_r(OnResponseInviteTransferHold);
            UC.MUC.set_cb_event_response_invite_transfer_r(UC.MUC.cb_event_response_invite_transfer_r);

            UC.MUC.cb_event_response_invite_transfer_blind_r += new UC.MUC.event_response_invite_transfer_blind_r(OnResponseInviteTransferBlind);
            UC.MUC.set_cb_event_response_invite_transfer_blind_r(UC.MUC.cb_event_response_invite_transfer_blind_r);

            UC.MUC.cb_event_response_invite_hold_r += new UC.MUC.event_response_invite_hold_r(OnResponseInviteHold);
            UC.MUC.set_cb_event_response_invite_hold_r(UC.MUC.cb_event_response_invite_hold_r);

            // The three hold notifications differ only in the HoldType passed to
            // PhoneViewModel.SetHoldStatus and in whether the recording tick is paused.
            UC.MUC.cb_event_notify_lhold_r += new UC.MUC.event_notify_lhold_r(OnNotifyLhold);
            UC.MUC.set_cb_event_notify_lhold_r(UC.MUC.cb_event_notify_lhold_r);

            UC.MUC.cb_event_notify_rhold_r += new UC.MUC.event_notify_rhold_r(OnNotifyRhold);
            UC.MUC.set_cb_event_notify_rhold_r(UC.MUC.cb_event_notify_rhold_r);

            UC.MUC.cb_event_notify_thold_r += new UC.MUC.event_notify_thold_r(OnNotifyThold);
            UC.MUC.set_cb_event_notify_thold_r(UC.MUC.cb_event_notify_thold_r);

            UC.MUC.cb_event_response_set_cfg_cfa_r += new UC.MUC.event_response_set_cfg_cfa_r(OnResponseSetCfa);
            UC.MUC.set_cb_event_response_set_cfg_cfa_r(UC.MUC.cb_event_response_set_cfg_cfa_r);

            // A successful SMS send and an SMS error both end in OnResponseMessage. The error path
            // passes a marker string in place of the message.
            UC.MUC.cb_event_notify_msg_ok_r += new UC.MUC.event_notify_msg_ok_r(OnResponseMessage);
            UC.MUC.set_cb_event_notify_msg_ok_r(UC.MUC.cb_event_notify_msg_ok_r);

            UC.MUC.cb_event_event_message_r += new UC.MUC.event_event_message_r(OnReceiveMessage);
            UC.MUC.set_cb_event_event_message_r(UC.MUC.cb_event_event_message_r);

            UC.MUC.cb_event_notify_msg_error_r += new UC.MUC.event_notify_msg_error_r(OnNotifyErrorMsg);
            UC.MUC.set_cb_event_notify_msg_error_r(UC.MUC.cb_event_notify_msg_error_r);

            // Both timeout callbacks end in a message box followed by shutdown. OnTimeout only
            // acts when its ret_code is 0.
            UC.MUC.cb_event_event_send_timeout_r += new UC.MUC.event_event_send_timeout_r(OnSendTimeout);
            UC.MUC.set_cb_event_event_send_timeout_r(UC.MUC.cb_event_event_send_timeout_r);

            UC.MUC.cb_event_event_timeout_r += new UC.MUC.event_event_timeout_r(OnTimeout);
            UC.MUC.set_cb_event_event_timeout_r(UC.MUC.cb_event_event_timeout_r);

            // Boot-up and reboot notifications from UC.MUC both force the client to shut down.
            UC.MUC.cb_event_notify_sysbootup_r += new UC.MUC.event_notify_sysbootup_r(OnSysbootup);
            UC.MUC.set_cb_event_notify_sysbootup_r(UC.MUC.cb_event_notify_sysbootup_r);

            UC.MUC.cb_event_notify_sysreboot_r += new UC.MUC.event_notify_sysreboot_r(OnSysReboot);
            UC.MUC.set_cb_event_notify_sysreboot_r(UC.MUC.cb_event_notify_sysreboot_r);

            UC.MUC.cb_event_response_unregister_r += new UC.MUC.event_response_unregister_r(OnResponseUnregister);
            UC.MUC.set_cb_event_response_unregister_r(UC.MUC.cb_event_response_unregister_r);

            // for response
            UC.MUC.cb_event_response_set_cfg_crm_enable_r += new UC.MUC.response_set_cfg_crm_enable_r(OnResponseSetCrmEnable);
            // A successful CRM-enable response leads to an unregister request, whose response in
            // turn starts the shutdown.
            UC.MUC.set_cb_event_response_set_cfg_crm_enable_r(UC.MUC.cb_event_response_set_cfg_crm_enable_r);

            // for push
            PushObserver.Instance.PushReceived = OnPushReceived;
            // Push observer callbacks are assigned with = rather than +=, so any earlier handler
            // on these delegates is replaced by this window's.
            PushObserver.Instance.LogOutPushReceived = OnLogOutPushReceived;
            PushObserver.Instance.CRMServerConnectionClosed = OnCrmServerClosed;

            // Every menu selection change is routed to OnMenuChanged, which swaps the main panel.
            _menuVM.MenuButtonClick += new System.Windows.RoutedEventHandler(OnMenuChanged);

            // Assigned, not added, so only this window receives call-log upload completions.
            Common.Variables.CallLogRegService.RegistCompleted = OnCallLogRegistCompleted;
        }

        /// <summary>
        /// Puts the right-hand menu in place and chooses the starting panel from the owner's
        /// HOME_MENU setting. A password made only of zeros and surrounding spaces forces the
        /// settings panel.
        /// </summary>
        private void SetPage()
        {
            _mainVM.MainMenu = _mainMenu;
            // Removes every '0' and then trims. For example, "0000" becomes empty and triggers the
            // forced settings panel, while "1000" becomes "1" and leaves HOME_MENU unchanged.
            string _initialPassword = Variables.Owner.USER_PW.Replace("0", "").Trim();
            if (_initialPassword.Equals(""))
            {
                // This overwrites the stored HOME_MENU in Variables.Owner, not just the choice for
                // this start, and IsDefaultMucPassword records why.
                Variables.Owner.HOME_MENU = 6; //Config면 6으로 바꾸기
                Variables.IsDefaultMucPassword = true;
            }


            // Values 0 to 4 and 6 check one menu flag each. Case 5 and any unlisted value check
            // nothing, so no panel is chosen here.
            switch (Variables.Owner.HOME_MENU)
            {
                case 0:
                    _menuVM.PhoneIsChecked = true;
                    break;
                case 1:
                    _menuVM.SMSIsChecked = true;
                    break;
                case 2:
                    _menuVM.ContactIsChecked = true;
                    break;
                case 3:
                    _menuVM.MemoIsChecked = true;
                    break;
                case 4:
                    _menuVM.NoticeIsChecked = true;
                    break;
                case 5:
                    break;
                case 6:
                    _menuVM.ConfigIsChecked = true;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Casts the phone panel's DataContext on every access. It throws if the DataContext is not
        /// a PhoneViewModel.
        /// </summary>
        public PhoneViewModel PhoneViewModel
        {
            get { return (PhoneViewModel)_phoneView.DataContext; }
        }

        public SMSViewModel SMSViewModel
        {
            get { return (SMSViewModel)_smsView.DataContext; }
        }

        public MemoViewModel MemoViewModel
        {
            // Valid only while the phone panel's right view holds a MemoRightView. Otherwise the
            // cast throws, which is why OnQuickMemo wraps its call in try/catch.
            get { return (MemoViewModel)((MemoRightView)_phoneView.panelRightView.Content).DataContext; }
        }

        public ContactViewModel ContactViewModel
        {
            // Reads through _contactView, which is null until the contact panel has been created.
            // OnQuickContact creates it before using this property.
            get { return (ContactViewModel)_contactView.contactRightView.DataContext; }
        }

        /// <summary>
        /// Starts or stops the blinking phone or SMS icon on whichever menu position is active. The
        /// work is queued at Background priority. CALL drives the phone animation and SMS the SMS
        /// animation. START starts it and any other command stops it. Menu types not listed here,
        /// such as TASKBAR, change nothing.
        /// </summary>
        public void OnTwinkle(Libs.Common.EnumVars.CALL_TYPE _callType, Libs.Common.EnumVars.PLAY_CMD _playCmd)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                switch (Variables.MainMenuType)
                {
                    case Libs.Common.EnumVars.MENU_TYPE.TOP:

                     if (_callType.Equals(Libs.Common.EnumVars.CALL_TYPE.CALL))
                       {
                           if (_playCmd.Equals(Libs.Common.EnumVars.PLAY_CMD.START))
                               menuTop.StartPhoneStoryBoard();
                           else
                               menuTop.StopPhoneStoryBoard();
                       }

                       if (_callType.Equals(Libs.Common.EnumVars.CALL_TYPE.SMS))
                       {
                           if (_playCmd.Equals(Libs.Common.EnumVars.PLAY_CMD.START))
                               menuTop.StartSMSStoryBoard();
                           else
                               menuTop.StopSMSStoryBoard();
                       }

                        break;
                    case Libs.Common.EnumVars.MENU_TYPE.RIGHT:

                        // The right-hand menu is the control created in PageInit, held as a
                        // UserControl, so it is cast back to MenuRight.
                        if (_callType.Equals(Libs.Common.EnumVars.CALL_TYPE.CALL))
                        {
                            if (_playCmd.Equals(Libs.Common.EnumVars.PLAY_CMD.START))
                                ((MenuRight)_mainMenu).StartPhoneStoryBoard();
                            else
                                ((MenuRight)_mainMenu).StopPhoneStoryBoard();
                        }

                        if (_callType.Equals(Libs.Common.EnumVars.CALL_TYPE.SMS))
                        {
                            if (_playCmd.Equals(Libs.Common.EnumVars.PLAY_CMD.START))
                                ((MenuRight)_mainMenu).StartSMSStoryBoard();
                            else
                                ((MenuRight)_mainMenu).StopSMSStoryBoard();
                        }

                        break;
                    case Libs.Common.EnumVars.MENU_TYPE.BOTTOM:

                        if (_callType.Equals(Libs.Common.EnumVars.CALL_TYPE.CALL))
                        {
                            if (_playCmd.Equals(Libs.Common.EnumVars.PLAY_CMD.START))
                                menuBottom.StartPhoneStoryBoard();
                            else
                                menuBottom.StopPhoneStoryBoard();
                        }

                        if (_callType.Equals(Libs.Common.EnumVars.CALL_TYPE.SMS))
                        {
                            if (_playCmd.Equals(Libs.Common.EnumVars.PLAY_CMD.START))
                                menuBottom.StartSMSStoryBoard();
                            else
                                menuBottom.StopSMSStoryBoard();
                        }

                        break;
                    case Libs.Common.EnumVars.MENU_TYPE.LEFT:

                        if (_callType.Equals(Libs.Common.EnumVars.CALL_TYPE.CALL))
                        {
                            if (_playCmd.Equals(Libs.Common.EnumVars.PLAY_CMD.START))
                                menuLeft.StartPhoneStoryBoard();
                            else
                                menuLeft.StopPhoneStoryBoard();
                        }

                        if (_callType.Equals(Libs.Common.EnumVars.CALL_TYPE.SMS))
                        {
                            if (_playCmd.Equals(Libs.Common.EnumVars.PLAY_CMD.START))
                                menuLeft.StartSMSStoryBoard();
                            else
                                menuLeft.StopSMSStoryBoard();
                        }

                        break;
                    default:
                        break;
                }
            }), DispatcherPriority.Background, null);
        }

        /// <summary>
        /// Runs after a menu selection has already set Variables.MainPanelType to the new panel.
        /// PreMainPanelType still holds the panel being left. When the user leaves settings without
        /// pressing Apply and declines the confirmation, all menu flags are reset to settings and
        /// the method returns early.
        /// </summary>
        private void OnMenuChanged(object s, RoutedEventArgs e)
        {
            try
            {
                //Config 저장 하지않고 다른 POPUP을 띄: Air, OKCance
                if (_configSettingView != null)
                {
                    ConfigSettingViewModel _configLeftViewModel = (ConfigSettingViewModel)_configSettingView.DataContext;
                    // Example: the user moves from CONFIG to SMS with IsApplyClicked false and
                    // answers no. The flags are reset with ConfigIsChecked true, the method
                    // returns, and PreMainPanelType stays CONFIG.
                    if (Variables.PreMainPanelType == Libs.Common.EnumVars.PANEL_TYPE.CONFIG)
                    {
                        if(Variables.MainPanelType != Libs.Common.EnumVars.PANEL_TYPE.CONFIG)
                        {                            
                            if (_configSettingView != null && !_configLeftViewModel.IsApplyClicked)
                            {
                                // The user is asked only when leaving CONFIG for another panel.
                                // Moving between other panels, or re-selecting CONFIG, never
                                // prompts.
                                if (!DialogUtil.Confirm(MessageConstant.Instance.CONFIG_NO_APPLY))
                                {
                                    _menuVM.PhoneIsChecked = false;
                                    _menuVM.SMSIsChecked = false;
                                    _menuVM.ContactIsChecked = false;
                                    _menuVM.MemoIsChecked = false;
                                    _menuVM.NoticeIsChecked = false;
                                    _menuVM.ConfigIsChecked = true; 
                                    return;
                                }
                                else
                                    _configLeftViewModel.IsApplyClicked = false;
                            }
                        }
                    }
                }
                                                
                // Each panel is created on first use and then reused. PHONE, MEMO and NOTICE all
                // show the same phone view, and InitRightView is called every time it is shown.
                switch (Variables.MainPanelType)
                {
                    case Libs.Common.EnumVars.PANEL_TYPE.PHONE:
                                              
                        if (_phoneView == null)
                        {
                            _phoneView = new PhoneView();
                        }

                        // The header toggle is visible for every panel except CONFIG, which
                        // collapses it.
                        Common.Variables.HeaderMenuViewModel.ToggleVisiblilty = Visibility.Visible;
                        _phoneView.InitRightView();
                        _mainVM.MainPanel = _phoneView;
                         
                        break;
                    case Libs.Common.EnumVars.PANEL_TYPE.SMS:
                        
                        if (_smsView == null)
                        {
                            _smsView = new SMSView();
                        }

                        Common.Variables.HeaderMenuViewModel.ToggleVisiblilty = Visibility.Visible;
                        _mainVM.MainPanel = _smsView;
                        
                        break;
                    case Libs.Common.EnumVars.PANEL_TYPE.CONTACT:
                        
                        if (_contactView == null)
                        {
                            _contactView = new ContactView();
                        }

                        Common.Variables.HeaderMenuViewModel.ToggleVisiblilty = Visibility.Visible;
                        _mainVM.MainPanel = _contactView;
                        
                        break;
                    case Libs.Common.EnumVars.PANEL_TYPE.MEMO:
                        if (_phoneView == null)
                        {
                            _phoneView = new PhoneView();
                        }

                        Common.Variables.HeaderMenuViewModel.ToggleVisiblilty = Visibility.Visible;
                        _phoneView.InitRightView();                        
                        _mainVM.MainPanel = _phoneView;
                        break;
                    case Libs.Common.EnumVars.PANEL_TYPE.NOTICE:
                        if (_phoneView == null)
                        {
                            _phoneView = new PhoneView();
                        }

                        Common.Variables.HeaderMenuViewModel.ToggleVisiblilty = Visibility.Visible;
                        _phoneView.InitRightView();
                        _mainVM.MainPanel = _phoneView;
                        break;                       
                    case Libs.Common.EnumVars.PANEL_TYPE.CONFIG:

                        if (_configSettingView == null)
                        {
                            _configSettingView = new ConfigSettingView(false);
                        }
                        ((ConfigSettingViewModel)_configSettingView.DataContext).IsApplyClicked = false;
                        Common.Variables.HeaderMenuViewModel.ToggleVisiblilty = Visibility.Collapsed;
                        _mainVM.MainPanel = _configSettingView;                                                                                       
                        // Changes only the mode used by OnWindowSizeChanged; it does not resize
                        // the window here. The next size change then keeps the window near its
                        // current position.
                        Common.Variables.SizeMode = Libs.Common.EnumVars.WINDOW_SIZE_MODE.SIDE_WIDE;
                        
                        break;
                }
                // Skipped on the cancelled-confirmation path and on exceptions, so
                // PreMainPanelType keeps the last panel that was actually shown.
                Variables.PreMainPanelType = Variables.MainPanelType;
            }             
            catch (Exception ex)
            {
                Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
            }            
        }

        /// <summary>
        /// Repositions the window after each resize according to Variables.SizeMode. It works
        /// inside the desktop work area, which excludes the taskbar. The side modes dock the window
        /// to an edge and keep it on top. NORMAL centres it without topmost, and HIDE moves it to
        /// the origin.
        /// </summary>
        private void OnWindowSizeChanged(object sender, SizeChangedEventArgs e)
        {
            Rect rectWorking = SystemParameters.WorkArea;
            switch (Common.Variables.SizeMode)
            {
                case Libs.Common.EnumVars.WINDOW_SIZE_MODE.NORMAL:
                    {
                        // Centres the window. Example: a work area of 1920x1040 and a new size of
                        // 1000x640 give Top (1040-640)/2 = 200 and Left (1920-1000)/2 = 460.
                        Top = (rectWorking.Height - e.NewSize.Height) / 2;
                        Left = (rectWorking.Width - e.NewSize.Width) / 2;
                        Topmost = false;
                    } break;
                case Libs.Common.EnumVars.WINDOW_SIZE_MODE.HIDE:
                    {
                        Top = 0;
                        Left = 0;
                    } break;
                case Libs.Common.EnumVars.WINDOW_SIZE_MODE.SIDE_BOTTOM:
                    {
                        // Centres horizontally using the work area's Right edge and docks the
                        // bottom edge to the work area's height.
                        Left = (rectWorking.Right - e.NewSize.Width) / 2;
                        Top = rectWorking.Height - e.NewSize.Height;
                        Topmost = true;
                    } break;
                case Libs.Common.EnumVars.WINDOW_SIZE_MODE.SIDE_LEFT:
                    {
                        Left = 0;
                        Top = (rectWorking.Height - e.NewSize.Height) / 2;
                        Topmost = true;
                    } break;
                case Libs.Common.EnumVars.WINDOW_SIZE_MODE.SIDE_RIGHT:
                    {
                        // Puts the window's right edge on the work area's right edge and centres
                        // it vertically.
                        Left = rectWorking.Right - e.NewSize.Width;
                        Top = (rectWorking.Height - e.NewSize.Height) / 2;
                        Topmost = true;
                    } break;
                case Libs.Common.EnumVars.WINDOW_SIZE_MODE.SIDE_TOP:
                    {
                        Left = (rectWorking.Right - e.NewSize.Width) / 2;
                        Top = 0;
                        Topmost = true;
                    } break;

                // Keeps the current position unless the window sits far down or far right, in
                // which case it is pulled back based on the new size. Example: Top 600 with a new
                // height of 700 gives Top 500. Left 900 with a new width of 1200 gives Left 1100.
                case Libs.Common.EnumVars.WINDOW_SIZE_MODE.SIDE_WIDE:
                    {
                        double topvalue = Top;
                        double leftvalue = Left;

                        if (topvalue > 500.0f)
                        {
                            Top = e.NewSize.Height - 200.0f;                             
                        }

                        if(leftvalue > 800.0f)
                        {
                            Left = e.NewSize.Width - 100.0f;
                        }
                    }break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The property name carries a command string, compared without regard to case. "show"
        /// makes the window visible, hides the taskbar control and calls MaximizeWindow. "close"
        /// starts shutdown with the SHUTDOWN step. Any other name is ignored.
        /// </summary>
        private void OnTaskBar(object s, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("show", StringComparison.OrdinalIgnoreCase))
            {
                Visibility = System.Windows.Visibility.Visible;
                _mainVM.TaskBarVisibility = Visibility.Collapsed;
                MaximizeWindow(this, null);
            }
            else if (e.PropertyName.Equals("close", StringComparison.OrdinalIgnoreCase))
            {
                TryShutDown(this, Libs.Common.EnumVars.LOGIN_STEP.SHUTDOWN);
            }
        }

        /// <summary>
        /// Hides the window's own content instead of changing WindowState. It sets HIDE mode,
        /// collapses the side and right areas and the menu, shows the taskbar control bound to
        /// TaskBarVisibility, and removes the window from the Windows taskbar.
        /// </summary>
        public void MinimizeWindow(object s, RoutedEventArgs e)
        {
            Variables.SizeMode = Libs.Common.EnumVars.WINDOW_SIZE_MODE.HIDE;
            _menuVM.WindowLeftVisiblityRight = Visibility.Collapsed;
            _mainVM.WindowLeftVisiblityRight = Visibility.Collapsed;
            _mainVM.WindowRightVisibility = Visibility.Collapsed;
            _mainVM.TaskBarVisibility = Visibility.Visible;
            _menuVM.IsVisible = Visibility.Collapsed;
            ShowInTaskbar = false;
        }

        /// <summary>
        /// Restores NORMAL mode, so the next resize centres the window and clears topmost. It also
        /// turns side mode and the pin off, so the cursor monitor stops toggling the menu, and
        /// makes all areas visible again with the window shown in the Windows taskbar.
        /// </summary>
        public void MaximizeWindow(object s, RoutedEventArgs e)
        {
            Variables.SizeMode = Libs.Common.EnumVars.WINDOW_SIZE_MODE.NORMAL;
            _menuVM.SideIsChecked = Visibility.Collapsed;
            _menuVM.PinIsChecked = false;
            _menuVM.IsVisible = Visibility.Visible;
            _menuVM.WindowLeftVisiblityRight = Visibility.Visible;
            _mainVM.WindowLeftVisiblityRight = Visibility.Visible;
            _mainVM.WindowRightVisibility = Visibility.Visible;
            _mainVM.TaskBarVisibility = Visibility.Collapsed;
            ShowInTaskbar = true;
        }

        /// <summary>
        /// Switches to side mode with the menu pinned and visible, and selects the phone panel. The
        /// active menu position picks which edge the window docks to through SizeMode. TASKBAR or
        /// any other menu type leaves SizeMode unchanged.
        /// </summary>
        public void SideWindow(object s, RoutedEventArgs e)
        {
            _menuVM.SideIsChecked = Visibility.Visible;
            _menuVM.PinIsChecked = true;
            _menuVM.IsVisible = Visibility.Visible;

            _menuVM.PhoneIsChecked = true;
            switch (Variables.MainMenuType)
            {
                case Libs.Common.EnumVars.MENU_TYPE.TOP:
                    Variables.SizeMode = Libs.Common.EnumVars.WINDOW_SIZE_MODE.SIDE_TOP;
                    _menuVM.WindowLeftVisiblityTop = Visibility.Visible;
                    _mainVM.WindowLeftVisiblityRight = Visibility.Collapsed;
                    _mainVM.WindowRightVisibility = Visibility.Collapsed;
                    break;
                case Libs.Common.EnumVars.MENU_TYPE.RIGHT:
                    Variables.SizeMode = Libs.Common.EnumVars.WINDOW_SIZE_MODE.SIDE_RIGHT;
                    _menuVM.WindowLeftVisiblityRight = Visibility.Visible;
                    _mainVM.WindowLeftVisiblityRight = Visibility.Visible;
                    _mainVM.WindowRightVisibility = Visibility.Collapsed;
                    break;
                case Libs.Common.EnumVars.MENU_TYPE.BOTTOM:
                    Variables.SizeMode = Libs.Common.EnumVars.WINDOW_SIZE_MODE.SIDE_BOTTOM;
                    _menuVM.WindowLeftVisiblityBottom = Visibility.Visible;
                    _mainVM.WindowLeftVisiblityRight = Visibility.Collapsed;
                    _mainVM.WindowRightVisibility = Visibility.Collapsed;
                    break;
                case Libs.Common.EnumVars.MENU_TYPE.LEFT:
                    Variables.SizeMode = Libs.Common.EnumVars.WINDOW_SIZE_MODE.SIDE_LEFT;
                    _menuVM.WindowLeftVisiblityLeft = Visibility.Visible;
                    _mainVM.WindowLeftVisiblityRight = Visibility.Collapsed;
                    _mainVM.WindowRightVisibility = Visibility.Collapsed;
                    break;
            }
        }

        /// <summary>
        /// Sets the flag only when it is not already checked, so opening an already-selected panel
        /// does not select it again. The four Open methods below follow the same pattern.
        /// </summary>
        public void OpenPhoneView()
        {
            if (!_menuVM.PhoneIsChecked)
            {
                _menuVM.PhoneIsChecked = true;
            }
        }

        public void OpenSMSView()
        {
            if (!_menuVM.SMSIsChecked)
            {
                _menuVM.SMSIsChecked = true;
            }
        }

        public void OpenMemoView()
        {
            if (!_menuVM.MemoIsChecked)
            {
                _menuVM.MemoIsChecked = true;
            }
        }

        public void OpenContactView()
        {
            if (!_menuVM.ContactIsChecked)
            {
                _menuVM.ContactIsChecked = true;
            }
        }

        public void OpenNoticeView()
        {
            if (!_menuVM.NoticeIsChecked)
            {
                _menuVM.NoticeIsChecked = true;
            }
        }

        /// <summary>
        /// The PropertyChangedEventArgs property name carries the number to dial. The method
        /// switches to the phone panel and does nothing while a call is in progress or when no free
        /// call item is available. Dashes are stripped, so "123-4567" dials "1234567". A name that
        /// equals the contact-not-found message is blanked before the dial command runs.
        /// </summary>
        public void OnQuickDial(object s, PropertyChangedEventArgs e)
        {
            OpenPhoneView();

            if (PhoneViewModel.IsCalling)
                return;

            CallLog _item = PhoneViewModel.GetAvailableScreenActivePhoneItem();
            if (_item == null)
                return;

            _item.PEER_ID = e.PropertyName.Replace("-", "");
            PhoneViewModel.GetContactInfo(_item);

            if (_item.NAME.Equals(MessageConstant.Instance.CONTACT_NOT_EXIST))
                _item.NAME = String.Empty;

            if (PhoneViewModel.DialCommand.CanExecute(null))
                PhoneViewModel.DialCommand.Execute(null);
        }

        /// <summary>
        /// Same as the string overload, but takes the number from ContactArgument and passes the
        /// argument itself to the dial command. The contact-not-found name is not blanked here.
        /// </summary>
        public void OnQuickDial(object s, ContactArgument e)
        {
            OpenPhoneView();

            if (PhoneViewModel.IsCalling)
                return;

            CallLog _item = PhoneViewModel.GetAvailableScreenActivePhoneItem();
            if (_item == null)
                return;

            _item.PEER_ID = e.PhoneNumber.Replace("-", "");
            PhoneViewModel.GetContactInfo(_item);

            if (PhoneViewModel.DialCommand.CanExecute(e))
                PhoneViewModel.DialCommand.Execute(e);
        }

        /// <summary>
        /// Switches to the SMS panel and passes the number, carried in the property name, to the
        /// add-recipient command when that command can run.
        /// </summary>
        public void OnQuickSMS(object s, PropertyChangedEventArgs e)
        {
            OpenSMSView();

            if (SMSViewModel.ScreenActiveSMSAddCommand.CanExecute(e.PropertyName))
                SMSViewModel.ScreenActiveSMSAddCommand.Execute(e.PropertyName);
        }

        public void OnQuickSMS(object s, ContactArgument e)
        {
            OpenSMSView();

            if (SMSViewModel.ScreenActiveSMSAddCommand.CanExecute(e))
                SMSViewModel.ScreenActiveSMSAddCommand.Execute(e);
        }

        /// <summary>
        /// Adds a whole contact group to the SMS recipients without switching panels.
        /// </summary>
        public void OnDragDropSMSbyGroup(long groupID)
        {                       
            SMSViewModel.ScreenActiveSMSAddByGroup(groupID);
        }

        public void OnGroupSmsSend(IEnumerable<long> groups)
        {
            OpenSMSView();
            SMSViewModel.ScreenActiveSMSAddByGroupList(groups);
        }


        public void OnQuickSMSByList(List<string> phoneList)
        {
            OpenSMSView();
            SMSViewModel.ScreenActiveSMSAdd(phoneList);
        }

        /// <summary>
        /// Refreshes the public memo list synchronously on the calling thread, without the table
        /// check done by PublicMemoDownLoad, and then opens the memo popup. An empty or blank
        /// property name opens the popup in search mode; otherwise the name is the number to show.
        /// Errors from the refresh callback are swallowed, because MemoViewModel throws when the
        /// phone panel is not showing the memo view.
        /// </summary>
        public void OnQuickMemo(object s, PropertyChangedEventArgs e)
        {
            string _memoDate = "";
            

            _memoDate = _memoService.GetMemoDate();
            _crmMemoService.Get_Memo_FULL(_memoDate);

            Libs.Common.EnumVars.MEMOPOPUP_TYPE _memoPopupType =
                string.IsNullOrWhiteSpace(e.PropertyName) == true
                ? Libs.Common.EnumVars.MEMOPOPUP_TYPE.SEAERCH
                : Libs.Common.EnumVars.MEMOPOPUP_TYPE.NO_SEARCH;

            DialogUtil.ContentMemoPopupShow(e.PropertyName, _memoPopupType, (bool isRefresh) =>
            {
                if (isRefresh)
                    try { MemoViewModel.OnRefreshView(); } catch { }
            });
        }

        /// <summary>
        /// A contact that already exists, given either by a positive ContactID or by a Contact
        /// object, is opened in the contact panel. Otherwise the add-contact popup is shown for the
        /// number. When that popup reports a save, the visible phone, SMS or memo list is
        /// refreshed. If the request came from a memo popup, that open memo popup is also reloaded.
        /// </summary>
        public void OnQuickContact(object s, ContactArgument e)
        {            
            if (_contactView == null)
            {
                _contactView = new ContactView();
            }

            // A null argument is replaced by an empty one. It falls through to the add-contact
            // popup with whatever PhoneNumber a new ContactArgument holds.
            if (e == null) e = new ContactArgument();

            ///기존 Contact에 등록되어있는 번호의 경우
            if (e.ContactID > 0 || e.Contact != null)
            {
                OpenContactView();
                ContactViewModel.SetContactByOtherMenuCalled(e);
                return;
            }

            ///Contact에 등록되지 않은 번호의 경우 등록여부를 물어본다
            string _phoneNumber = e.PhoneNumber;            
            Action<bool> _action = (bool isSaved) =>
            {
                ///저장
                if (isSaved)
                {
                    ///메뉴 초기화
                    switch (Enum.GetName(typeof(Libs.Common.EnumVars.PANEL_TYPE), Variables.MainPanelType))
                    {
                        // The panel is matched by its enum name as a string. A panel type other
                        // than PHONE, SMS or MEMO refreshes nothing.
                        case "PHONE":
                            ///최근검색 초기화
                            PhoneViewModel.ScreenActivePhoneList.ToList().ForEach((Libs.Models.CallLog item) => { PhoneViewModel.GetContactInfo(item); });
                            PhoneViewModel.OnRefreshView();
                            break;
                        case "SMS":
                            ///최근 보낸 문자 초기화
                            SMSViewModel.OnRefreshView();
                            break;
                        case "MEMO":
                            ///메모 초기화
                            MemoViewModel.OnRefreshView();
                            break;
                    }

                    ///메모 팝업에서 저장이 넘어올경우
                    if (s.GetType().Name.Equals("MemoPopupView", StringComparison.OrdinalIgnoreCase))
                    {
                        ///등록한 메모 번호의 정보 재조회                        
                        foreach (Window obj in Application.Current.Windows)
                        {
                            // Only the first content popup currently holding a MemoPopupView is
                            // re-initialised and re-bound; the loop then stops.
                            if (obj.GetType() == typeof(ContentMessagepopupView) && obj != this)
                            {
                                if (((ContentMessagepopupView)obj).ui_cclContents.Content.GetType() == typeof(MemoPopupView))
                                {
                                    ((MemoPopupView)((ContentMessagepopupView)obj).ui_cclContents.Content).PageInit();
                                    ((MemoPopupView)((ContentMessagepopupView)obj).ui_cclContents.Content).PageBinding();
                                    break;
                                }
                            }
                        }
                    }
                }
            };

            DialogUtil.ContactAddPopUpShow(_phoneNumber, _action);
        }

        /// <summary>
        /// Forwards key presses to the phone keypad, but only while the mouse is over the phone
        /// panel's left view. Digit, letter and numpad keys are turned into their character. Other
        /// keys, such as Back or Return, are passed by their enum name.
        /// </summary>
        private void OnkeyDown(object s, KeyEventArgs e)
        { 
            if (_phoneView == null)
                return;

            if (!_phoneView.phoneLeftView.IsMouseOver)
                return;

            string key;

            // Key.D0 to Key.Z is one contiguous range in the WPF Key enum, covering the digit row
            // and the letters.
            if ((e.Key >= Key.D0 && e.Key <= Key.Z)
                || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
            {
                key = CommonLibs.GetCharFromKey(e.Key).ToString();
            }
            else
            {
                key = e.Key.ToString();
            }

            ((PhoneView)(mainPanel.Content)).phoneLeftView.OnKeyPress(this, new PropertyChangedEventArgs(key));
        }

        // when MY SELF Side is CLIENT ONLY 
        private int OnNotifyDialing(int ctrlid, int session_id, string dial_str)
        {
            // Runs on the thread UC.MUC calls from, queues the real work at Background priority
            // and returns 0 at once. If the dial string is the pickup number, the call placed by
            // OnPushReceived under PickUpSessionID is bound to the new session. Otherwise an
            // outgoing call is recorded in the on-screen list and the call log.
            Logger.WriteDebugLog(this.GetType(), "OnNotifyDialing start ::: " + dial_str + " ::: MUC.IS_CONNECTED ==> " + UC.MUC.IS_CONNECTED);

            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Logger.WriteDebugLog(this.GetType(), "OnNotifyDialing Action start ::: " + dial_str + " ::: MUC.IS_CONNECTED ==> " + UC.MUC.IS_CONNECTED);
                try
                {
                    CallLog _call = null;

                    if (dial_str.Equals(GlobalResourceVars.PickUpNumber, StringComparison.OrdinalIgnoreCase))
                    {
                        //for direct call pickup
                        _call = PhoneViewModel.GetSelectedCall(GlobalResourceVars.PickUpSessionID);
                        // No placeholder exists from a push, so a free item is filled as an
                        // incoming call with the pickup number as peer. OnNotifyTalk later swaps
                        // in the real number.
                        if (_call == null)
                        {
                            PhoneViewModel.RemoveDisconnectedScreenActivePhoneItem();
                            _call = PhoneViewModel.GetAvailableScreenActivePhoneItem();
                            if (_call == null)
                                return;

                            _call.CALL_DIR = 2;
                            _call.CALL_STATUS = 2;
                            _call.CALL_TYPE = 1;
                            _call.START_DATE = DateTime.Now;
                            _call.PEER_ID = dial_str;
                            _call.CDATE = DateTime.Now;
                            _call.GUBUN = _call.MAKE_GUBUN;
                            _call.SESSION_ID = session_id;
                            _call.COMPANY_ID = Variables.Owner.COMPANY_ID;
                            _call.CALLEE = Variables.Owner.PHONE;

                            PhoneViewModel.SetSelectionCall(session_id);
                        }
                        else
                        {
                            // The placeholder was already written to the call log by
                            // OnPushReceived, so this path only rebinds its session and refreshes
                            // it, without registering it again.
                            PhoneViewModel.RemoveDisconnectedScreenActivePhoneItem();
                            _call.GUBUN = _call.MAKE_GUBUN;
                            _call.SESSION_ID = session_id;
                            _call.COMPANY_ID = Variables.Owner.COMPANY_ID;
                            _call.CALLEE = Variables.Owner.PHONE;
                            PhoneViewModel.GetContactInfo(_call);

                            PhoneViewModel.RefreshStatus();
                        }
                    }
                    else
                    {
                        _call = PhoneViewModel.GetSelectedCall(session_id);
                        if (_call == null)
                            _call = PhoneViewModel.GetAvailableScreenActivePhoneItem() ?? new CallLog();

                        PhoneViewModel.RemoveDisconnectedScreenActivePhoneItem();
                        // Numbers shorter than five characters are classed as internal. For
                        // example, "1234" gets CALL_DIAL 1, while "0212345678" gets 2.
                        if (dial_str.Length < 5)
                        {
                            _call.CALL_DIAL = 1; // 내선
                        }
                        else
                        {
                            _call.CALL_DIAL = 2; // 외선
                        }

                        _call.CALL_DIR = 1; // 발신
                        _call.CALL_STATUS = 2; // 통화중
                        _call.CALL_TYPE = 1; // 전화
                        _call.CDATE = DateTime.Now;
                        _call.START_DATE = DateTime.Now;
                        _call.PEER_ID = dial_str;
                        _call.GUBUN = _call.MAKE_GUBUN;
                        _call.SESSION_ID = session_id;
                        _call.COMPANY_ID = Variables.Owner.COMPANY_ID;
                        _call.CALLEE = Variables.Owner.PHONE;

                        PhoneViewModel.GetContactInfo(_call);
                        PhoneViewModel.ScreenActivePhoneList.Add(_call);
                        PhoneViewModel.RefreshStatus();
                        Variables.CallLogService.RegistCallLog(_call);
                    }

                    // The paging view is re-applied only while the phone panel is visible. Its
                    // right view must then be a PhoneRightView.
                    if (Variables.MainPanelType == Libs.Common.EnumVars.PANEL_TYPE.PHONE)
                        PhoneViewModel.TryPageChange(((PhoneRightView)_phoneView.panelRightView.Content).phonePagingView.pagingVM.CurrentPage);
                }
                catch (Exception e)
                {
                    Logger.WriteErrorLog(this.GetType(), e.Message);
                }

                Logger.WriteDebugLog(this.GetType(), "OnNotifyDialing Action end ::: " + dial_str + " ::: MUC.IS_CONNECTED ==> " + UC.MUC.IS_CONNECTED);
            }), DispatcherPriority.Background, null);

            Logger.WriteDebugLog(this.GetType(), "OnNotifyDialing end ::: " + dial_str + " ::: MUC.IS_CONNECTED ==> " + UC.MUC.IS_CONNECTED);
            return 0;
        }

        // when MY SELF Side is OUTBOUND CLIENT
        private int OnResponseInviteReceive(int ctrlid, int session_id, string dial_str, int ret_code)
        {            
            // Handles an incoming call. The decline flag and the talk flag are reset on the
            // callback thread before anything is queued. On the dispatcher, the icon starts
            // blinking in side modes, a free call item is filled as an incoming call and logged,
            // and the memo popup may be opened. The invite popup's answer then sends the receive
            // or disconnect command.
            Logger.WriteDebugLog(this.GetType(), "OnResponseInviteReceive start ::: " + dial_str + " ::: MUC.IS_CONNECTED ==> " + UC.MUC.IS_CONNECTED);
            _selfDisconnect = false;
            Variables.IsTalk = false;

            this.Dispatcher.BeginInvoke(new Action(() =>
            {              
                Logger.WriteDebugLog(this.GetType(), "OnResponseInviteReceive Action start ::: " + dial_str + " ::: MUC.IS_CONNECTED ==> " + UC.MUC.IS_CONNECTED);
                try
                {
                    // A non-zero ret_code is turned into an exception, so the catch below logs it
                    // and none of the call setup runs.
                    if (ret_code != 0)
                        throw new Exception("Error from OnResponseInviteReceive");

                    if (Variables.SizeMode == Libs.Common.EnumVars.WINDOW_SIZE_MODE.SIDE_LEFT ||
                        Variables.SizeMode == Libs.Common.EnumVars.WINDOW_SIZE_MODE.SIDE_BOTTOM ||
                        Variables.SizeMode == Libs.Common.EnumVars.WINDOW_SIZE_MODE.SIDE_RIGHT ||
                        Variables.SizeMode == Libs.Common.EnumVars.WINDOW_SIZE_MODE.SIDE_TOP)
                        OnTwinkle(Libs.Common.EnumVars.CALL_TYPE.CALL, Libs.Common.EnumVars.PLAY_CMD.START);

                    PhoneViewModel.RemoveDisconnectedScreenActivePhoneItem();
                    CallLog _call = PhoneViewModel.GetAvailableScreenActivePhoneItem();
                    // With no free call item the invite is neither tracked nor shown in a popup.
                    if (_call == null)
                        return;

                    if (dial_str.Length < 5)
                    {
                        _call.CALL_DIAL = 1; // 내선
                    }
                    else
                    {
                        _call.CALL_DIAL = 2; // 외선
                    }

                    _call.CALL_DIR = 2; // 수신
                    _call.CALL_STATUS = 2; // 통화중
                    _call.CALL_TYPE = 1; // 전화
                    _call.START_DATE = DateTime.Now;
                    _call.PEER_ID = dial_str;
                    _call.CDATE = DateTime.Now;
                    _call.GUBUN = _call.MAKE_GUBUN;
                    _call.SESSION_ID = session_id;
                    _call.COMPANY_ID = Variables.Owner.COMPANY_ID;
                    _call.CALLEE = Variables.Owner.PHONE;

                    PhoneViewModel.SetSelectionCall(session_id);
                    PhoneViewModel.GetContactInfo(_call);
                    PhoneViewModel.RefreshStatus();
                    // The OPEN_MEMO setting is checked on a pool thread and the memo popup is
                    // queued back to the dispatcher. It therefore opens only after this handler
                    // has yielded, and it is keyed by the peer number with spaces and dashes
                    // removed.
                    Task.Factory.StartNew(delegate ()
                    {
                        Logger.WriteDebugLog(this.GetType(), "OnResponseInviteReceive OPEN_MEMO Threading start ::: " + dial_str + " ::: MUC.IS_CONNECTED ==> " + UC.MUC.IS_CONNECTED);
                        if (Variables.Owner.OPEN_MEMO)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                Logger.WriteDebugLog(this.GetType(), "OnResponseInviteReceive OPEN_MEMO Action start ::: " + dial_str);
                                Variables.MainWindow.OnQuickMemo(null, new PropertyChangedEventArgs(_call.PEER_ID.Trim().Replace("-", "")));
                                Logger.WriteDebugLog(this.GetType(), "OnResponseInviteReceive OPEN_MEMO Action end ::: " + dial_str);
                            }), DispatcherPriority.Background, null);
                        }
                        Logger.WriteDebugLog(this.GetType(), "OnResponseInviteReceive OPEN_MEMO Threading end ::: " + dial_str + " ::: MUC.IS_CONNECTED ==> " + UC.MUC.IS_CONNECTED);
                    });
                    Variables.CallLogService.RegistCallLog(_call);

                    if (Variables.MainPanelType == Libs.Common.EnumVars.PANEL_TYPE.PHONE)
                        PhoneViewModel.TryPageChange(((PhoneRightView)_phoneView.panelRightView.Content).phonePagingView.pagingVM.CurrentPage);

                    // The popup's answer is a string. "Receive" and "Disconnect" stop the blinking
                    // and queue the matching command. Any other result, for example when
                    // OnNotifyTalk closes the popup with AutoClose, does nothing further here.
                    string _res = DialogUtil.InviteReceiveAlarmPopupShow(_call, Libs.Common.EnumVars.PARAM_TYPE.CALLINVITE_RECEIVE); //Add Popup Check             

                    switch (_res)
                    {
                        case "Receive":
                            OnTwinkle(Libs.Common.EnumVars.CALL_TYPE.CALL, Libs.Common.EnumVars.PLAY_CMD.STOP);
                            Application.Current.Dispatcher.BeginInvoke(new Action(() => { UC.MUC.Cmd_Receive(Variables.HeadSetStatus); }), null);
                            break;
                        case "Disconnect":
                            OnTwinkle(Libs.Common.EnumVars.CALL_TYPE.CALL, Libs.Common.EnumVars.PLAY_CMD.STOP);
                            Application.Current.Dispatcher.BeginInvoke(new Action(() => { UC.MUC.Cmd_Disconnect(); }), null);                           
                            break;
                    }
                }
                catch (Exception e)
                {
                    Logger.WriteErrorLog(this.GetType(), e.Message);
                }

                Logger.WriteDebugLog(this.GetType(), "OnResponseInviteReceive Action end ::: " + dial_str + " ::: MUC.IS_CONNECTED ==> " + UC.MUC.IS_CONNECTED);
            }), DispatcherPriority.Background, null);
            Logger.WriteDebugLog(this.GetType(), "OnResponseInviteReceive end ::: " + dial_str + " ::: MUC.IS_CONNECTED ==> " + UC.MUC.IS_CONNECTED);
            return 0;
        }

        // when MY SELF Side is INBOUND CLIENT
        private int OnNotifyTalk(int ctrlid, int session_id, string dial_str)
        {
            // Marks the call as talking. IsTalk is set on the callback thread, and the rest runs
            // at Background priority. A call whose peer is still the pickup number is a direct
            // pickup, so its real number, line class and contact are filled in and it is logged.
            // Every other connect closes the open alarm popups for that call.
            Variables.IsTalk = true;
            bool isDirectCallPickup = false;

            Logger.WriteDebugLog(this.GetType(), "OnNotifyTalk start ::: " + dial_str + " ::: MUC.IS_CONNECTED ==> " + UC.MUC.IS_CONNECTED);

            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Logger.WriteDebugLog(this.GetType(), "OnNotifyTalk Action start ::: " + dial_str + " ::: MUC.IS_CONNECTED ==> " + UC.MUC.IS_CONNECTED);
                try
                {
                    PhoneViewModel.SetSelectionCall(session_id);
                    CallLog _call = PhoneViewModel.GetSelectedCall(session_id);

                    if (_call == null)
                        return;

                    //for direct call pickup
                    if (_call.PEER_ID.Equals(GlobalResourceVars.PickUpNumber, StringComparison.OrdinalIgnoreCase))
                    {
                        _call.PEER_ID = dial_str;
                        if (dial_str.Length < 5)
                        {
                            _call.CALL_DIAL = 1; // 내선
                        }
                        else
                        {
                            _call.CALL_DIAL = 2; // 외선
                        }

                        PhoneViewModel.GetContactInfo(_call);
                        PhoneViewModel.RefreshStatus();
                        Variables.CallLogService.RegistCallLog(_call);
                        isDirectCallPickup = true;
                    }

                    // Status 1 replaces the ringing or dialing status 2, and any held mark is
                    // cleared before the log row is updated.
                    _call.CALL_STATUS = 1; // 통화
                    _call.IsHeld = false;
                    _call.GUBUN = _call.MAKE_GUBUN;
                    Variables.CallLogService.UpdateCallLog(_call);

                    // Recording is tied to session 0. When recording is on, a connect on that
                    // session resumes the tick that a local or T hold paused.
                    if (PhoneViewModel.IsRecordChecked && session_id.Equals(0))
                    {
                        PhoneViewModel.OnContinueTick();
                    }

                    PhoneViewModel.RefreshStatus();

                    if (Variables.MainPanelType == Libs.Common.EnumVars.PANEL_TYPE.PHONE)
                        PhoneViewModel.TryPageChange(((PhoneRightView)_phoneView.panelRightView.Content).phonePagingView.pagingVM.CurrentPage);

                    // Alarm popups stay open for a direct pickup. For other calls every open
                    // AlarmMessagepopupView is asked to close itself for this call.
                    if (isDirectCallPickup == false)
                    {
                        foreach (Window obj in Application.Current.Windows)
                        {
                            if (obj.GetType() == typeof(AlarmMessagepopupView) && obj != this)
                            {
                                ((AlarmMessagepopupView)obj).AutoClose(_call, Libs.Common.EnumVars.ALARMPOPUP_TYPE.CALL);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.WriteErrorLog(this.GetType(), e.Message);
                }

                Logger.WriteDebugLog(this.GetType(), "OnNotifyTalk Action end ::: " + dial_str + " ::: MUC.IS_CONNECTED ==> " + UC.MUC.IS_CONNECTED);
            }), DispatcherPriority.Background, null);

            Logger.WriteDebugLog(this.GetType(), "OnNotifyTalk end ::: " + dial_str + " ::: MUC.IS_CONNECTED ==> " + UC.MUC.IS_CONNECTED);
            return 0;
        }

        /// <summary>
        /// Only records that this side declined. The next OnNotifyDisconnect sees the flag and
        /// skips the missed-call popup, and the next incoming invite clears it.
        /// </summary>
        private int OnResponseDecline(int ctrlid, int ret_code)
        {
            Logger.WriteDebugLog(this.GetType(), "OnResponseDecline start");
            _selfDisconnect = true;
            Logger.WriteDebugLog(this.GetType(), "OnResponseDecline end");
            return 0;
        }

        /// <summary>
        /// Ends a call. IsTalk is cleared on the callback thread. On the dispatcher, the call's end
        /// time and duration are stamped, it is removed from the on-screen list, and the log row is
        /// updated. All pending call logs are then passed on for upload, and a missed-call popup is
        /// offered when the call qualifies.
        /// </summary>
        private int OnNotifyDisconnect(int ctrlid, int session_id, string dial_str)
        {
            Variables.IsTalk = false;
            Logger.WriteDebugLog(this.GetType(), "OnNotifyDisconnect start ::: " + dial_str + " ::: MUC.IS_CONNECTED ==> " + UC.MUC.IS_CONNECTED);

            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Logger.WriteDebugLog(this.GetType(), "OnNotifyDisconnect Action start ::: " + dial_str + " ::: MUC.IS_CONNECTED ==> " + UC.MUC.IS_CONNECTED);
                try
                {
                    // A pending T hold is reset to N and disconnected items are cleared before the
                    // ending call is looked up.
                    if (PhoneViewModel.IsHoldChecked && PhoneViewModel.HoldType == Libs.Common.EnumVars.HoldType.T)
                    {
                        PhoneViewModel.HoldType = Libs.Common.EnumVars.HoldType.N;
                        PhoneViewModel.RemoveDisconnectedScreenActivePhoneItem();
                    }

                    // Counted before the call is removed. When this was the only on-screen call,
                    // mute is cleared along with it.
                    if (PhoneViewModel.ScreenActivePhoneList.Count() == 1)
                        Variables.IsMute = false;

                    PhoneViewModel.SetSelectionCall(session_id);
                    CallLog _call = PhoneViewModel.GetSelectedCall(session_id);
                    if (_call == null)
                        return;

                    _call.END_DATE = DateTime.Now;
                    // Duration is in whole seconds between start and end. For example, a start at
                    // 10:00:00 and an end at 10:02:30 give 150.
                    _call.DURATION = Convert.ToInt32(CommonLibs.GetTimeGap(_call.START_DATE, _call.END_DATE, Libs.Common.EnumVars.TIMEGAP_TYPE.SECOND));
                    _call.GUBUN = _call.MAKE_GUBUN;
                    PhoneViewModel.RemoveCall(session_id);
                    Variables.CallLogService.UpdateCallLog(_call);
                    PhoneViewModel.RefreshStatus();

                    if (Variables.MainPanelType == Libs.Common.EnumVars.PANEL_TYPE.PHONE)
                        PhoneViewModel.TryPageChange(((PhoneRightView)_phoneView.panelRightView.Content).phonePagingView.pagingVM.CurrentPage);


                    // 전송을 위한 콜 로그 수집.
                    List<CallLog> _callList = Variables.CallLogService.GetCallLogForUploadToServer(Variables.Owner.PHONE, Variables.Owner.COMPANY_ID);

                    if (_callList.Count() > 0)
                    {
                        Variables.CallLogRegService.Regist(_callList);
                    }

                    // Missed Call일 경우 
                    if (_call.CALL_DIR == 2 && _call.GUBUN == 3 && _selfDisconnect == false)
                    {
                        _selfDisconnect = false;
                        string _res = DialogUtil.MissedAlarmPopupShow(_call);

                        // "Dial" calls the peer back. "SMS" opens the SMS panel for the peer and
                        // clears its list. Both stop the blinking icon first.
                        switch (_res)
                        {
                            case "Dial":
                                OnTwinkle(Libs.Common.EnumVars.CALL_TYPE.CALL, Libs.Common.EnumVars.PLAY_CMD.STOP);
                                OnQuickDial(this, new PropertyChangedEventArgs(_call.PEER_ID));
                                break;
                            case "SMS":
                                OnTwinkle(Libs.Common.EnumVars.CALL_TYPE.CALL, Libs.Common.EnumVars.PLAY_CMD.STOP);
                                OnQuickSMS(this, new PropertyChangedEventArgs(_call.PEER_ID));
                                SMSViewModel.AllClearList(_call.PEER_ID);
                                break;
                        }
                    }
                }
                catch (Exception e)
                {
                    Logger.WriteErrorLog(this.GetType(), e.Message);
                }

                Logger.WriteDebugLog(this.GetType(), "OnNotifyDisconnect Action end ::: " + dial_str + " ::: MUC.IS_CONNECTED ==> " + UC.MUC.IS_CONNECTED);
            }), DispatcherPriority.Background, null);
            Logger.WriteDebugLog(this.GetType(), "OnNotifyDisconnect end ::: " + dial_str + " ::: MUC.IS_CONNECTED ==> " + UC.MUC.IS_CONNECTED);
            return 0;
        }

        /// <summary>
        /// Conference notification. Both session 0 and session 1 are selected so both legs show as
        /// active. It is queued at Normal priority, which the dispatcher runs ahead of the
        /// Background work queued by the call handlers.
        /// </summary>
        private int OnNotify3way(int ctrlid, string dial_str1, string dial_str2)
        {
            Logger.WriteDebugLog(this.GetType(), "OnNotify3way start ::: " + dial_str1 + "::::" + dial_str2);

            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Logger.WriteDebugLog(this.GetType(), "OnNotify3way Action start ::: " + dial_str1 + "::::" + dial_str2);
                PhoneViewModel.SetSelectionCall(0);
                PhoneViewModel.SetSelectionCall(1);
                PhoneViewModel.RefreshStatus();

                Logger.WriteDebugLog(this.GetType(), "OnNotify3way Action end ::: " + dial_str1 + "::::" + dial_str2);

            }), DispatcherPriority.Normal, null);
            Logger.WriteDebugLog(this.GetType(), "OnNotify3way end ::: " + dial_str1 + "::::" + dial_str2);
            return 0;
        }

        /// <summary>
        /// Starts the recording tick only when the request succeeded and the recording toggle is
        /// still on. A failed request, or one whose toggle was turned off meanwhile, changes
        /// nothing.
        /// </summary>
        private int OnResponseRecording(int ctrlid, string rtp_codec, int ret_code)
        {
            Logger.WriteDebugLog(this.GetType(), "OnResponseRecording start");

            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Logger.WriteDebugLog(this.GetType(), "OnResponseRecording Action start");
                if (ret_code == 0)
                {
                    if (!PhoneViewModel.IsRecordChecked)
                    {
                        return;
                    }

                    CallLog _call = PhoneViewModel.GetSelectedCall(-1);

                    PhoneViewModel.OnStartTick();
                    PhoneViewModel.RefreshStatus();
                }
                Logger.WriteDebugLog(this.GetType(), "OnResponseRecording Action end");
            }), DispatcherPriority.Normal, null);

            Logger.WriteDebugLog(this.GetType(), "OnResponseRecording end");
            return 0;
        }

        /// <summary>
        /// Stops the recording tick whatever session is reported.
        /// </summary>
        private int OnAbortRecording(int ctrlid, int session_id)
        {
            Logger.WriteDebugLog(this.GetType(), "OnAbortRecording start");

            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Logger.WriteDebugLog(this.GetType(), "OnAbortRecording Action start");
                PhoneViewModel.OnStopTick();
                Logger.WriteDebugLog(this.GetType(), "OnAbortRecording Action end");
            }), DispatcherPriority.Normal, null);

            Logger.WriteDebugLog(this.GetType(), "OnAbortRecording end");
            return 0;
        }

        /// <summary>
        /// Stops the recording tick and refreshes the phone status. Among the callback's arguments
        /// only dial_str is used, and only for logging.
        /// </summary>
        private int OnNotifyRecordingComplete(int ctrlid, int result, int line_id, int session_id, string dial_str, string recording_filename, string msg)
        {
            Logger.WriteDebugLog(this.GetType(), "OnNotifyRecordingComplete start ::: " + dial_str);

            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Logger.WriteDebugLog(this.GetType(), "OnNotifyRecordingComplete Action start ::: " + dial_str);
                PhoneViewModel.OnStopTick();
                PhoneViewModel.RefreshStatus();
                Logger.WriteDebugLog(this.GetType(), "OnNotifyRecordingComplete Action end ::: " + dial_str);

            }), DispatcherPriority.Normal, null);

            Logger.WriteDebugLog(this.GetType(), "OnNotifyRecordingComplete end ::: " + dial_str);
            return 0;
        }

        // Mute
        private int OnResponseInviteMute(int ctrlid, int ret_code)
        {
            Logger.WriteDebugLog(this.GetType(), "OnResponseInviteMute start");

            Logger.WriteDebugLog(this.GetType(), "OnResponseInviteMute end");
            return 0;
        }

        private int OnNotifyMute(int ctrlid)
        {
            Logger.WriteDebugLog(this.GetType(), "OnNotifyMute start");

            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Logger.WriteDebugLog(this.GetType(), "OnNotifyMute Action start");
                // IsMute is a global flag. It is also cleared by OnNotifyDisconnect when the last
                // on-screen call ends.
                Variables.IsMute = true;
                PhoneViewModel.RefreshStatus();
                Logger.WriteDebugLog(this.GetType(), "OnNotifyMute Action end");

            }), DispatcherPriority.Normal, null);

            Logger.WriteDebugLog(this.GetType(), "OnNotifyMute end");
            return 0;
        }

        private int OnNotifyUnmute(int ctrlid)
        {
            Logger.WriteDebugLog(this.GetType(), "OnNotifyUnmute start");

            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Logger.WriteDebugLog(this.GetType(), "OnNotifyUnmute Action start");
                Variables.IsMute = false;
                PhoneViewModel.RefreshStatus();
                Logger.WriteDebugLog(this.GetType(), "OnNotifyUnmute Action end");
            }), DispatcherPriority.Normal, null);

            Logger.WriteDebugLog(this.GetType(), "OnNotifyUnmute end");
            return 0;
        }

        // HOLD
        private int OnResponseInviteHold(int ctrlid, int ret_code)
        {
            Logger.WriteDebugLog(this.GetType(), "OnResponseInviteHold start");

            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Logger.WriteDebugLog(this.GetType(), "OnResponseInviteHold Action start");

                if (ret_code == 0)
                {
                    PhoneViewModel.SetInviteHold();
                }

                Logger.WriteDebugLog(this.GetType(), "OnResponseInviteHold Action end");
            }), DispatcherPriority.Normal, null);
            Logger.WriteDebugLog(this.GetType(), "OnResponseInviteHold end");
            return 0;
        }

        /// <summary>
        /// Applies the invite-hold state without checking ret_code, unlike OnResponseInviteHold.
        /// </summary>
        private int OnResponseInviteTransferHold(int ctrlid, int ret_code)
        {
            Logger.WriteDebugLog(this.GetType(), "OnResponseInviteTransferHold start");

            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Logger.WriteDebugLog(this.GetType(), "OnResponseInviteTransferHold Action start");
                PhoneViewModel.SetInviteHold();
               
                Logger.WriteDebugLog(this.GetType(), "OnResponseInviteTransferHold Action end");
            }), DispatcherPriority.Normal, null);
            Logger.WriteDebugLog(this.GetType(), "OnResponseInviteTransferHold end");
            return 0;
        }


        /// <summary>
        /// Logs only. A blind transfer changes no state here.
        /// </summary>
        private int OnResponseInviteTransferBlind(int ctrlid, int ret_code)
        {
            Logger.WriteDebugLog(this.GetType(), "OnResponseInviteTransferBlind start");
            Logger.WriteDebugLog(this.GetType(), "OnResponseInviteTransferBlind end");
            return 0;
        }

        /// <summary>
        /// Local hold. When recording is on and this is session 0, the recording tick is paused
        /// before the call is marked with HoldType L.
        /// </summary>
        private int OnNotifyLhold(int ctrlid, int session_id, string dial_str)
        {
            Logger.WriteDebugLog(this.GetType(), "OnNotifyLhold start ::: " + dial_str);

            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Logger.WriteDebugLog(this.GetType(), "OnNotifyLhold Action start ::: " + dial_str);

                if (PhoneViewModel.IsRecordChecked && session_id.Equals(0))
                {
                    PhoneViewModel.OnPauseTick();
                }
                PhoneViewModel.SetHoldStatus(session_id, Libs.Common.EnumVars.HoldType.L);
                PhoneViewModel.RefreshStatus();
                Logger.WriteDebugLog(this.GetType(), "OnNotifyLhold Action end ::: " + dial_str);
            }), DispatcherPriority.Normal, null);
            Logger.WriteDebugLog(this.GetType(), "OnNotifyLhold end ::: " + dial_str);
            return 0;
        }

        /// <summary>
        /// Remote hold. It marks HoldType R and, unlike the local and T holds, does not pause
        /// recording.
        /// </summary>
        private int OnNotifyRhold(int ctrlid, int session_id, string dial_str)
        {
            Logger.WriteDebugLog(this.GetType(), "OnNotifyRhold start ::: " + dial_str);

            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Logger.WriteDebugLog(this.GetType(), "OnNotifyRhold Action start ::: " + dial_str);
                PhoneViewModel.SetHoldStatus(session_id, Libs.Common.EnumVars.HoldType.R);
                PhoneViewModel.RefreshStatus();
                Logger.WriteDebugLog(this.GetType(), "OnNotifyRhold Action end ::: " + dial_str);
            }), DispatcherPriority.Normal, null);
            Logger.WriteDebugLog(this.GetType(), "OnNotifyRhold end ::: " + dial_str);
            return 0;
        }

        /// <summary>
        /// Marks HoldType T and pauses recording on session 0. OnNotifyDisconnect later resets a
        /// checked T hold to N.
        /// </summary>
        private int OnNotifyThold(int ctrlid, int session_id, string dial_str)
        {
            Logger.WriteDebugLog(this.GetType(), "OnNotifyThold start ::: " + dial_str);

            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Logger.WriteDebugLog(this.GetType(), "OnNotifyThold Action start ::: " + dial_str);
                if (PhoneViewModel.IsRecordChecked && session_id.Equals(0))
                {
                    PhoneViewModel.OnPauseTick();
                }
                PhoneViewModel.SetHoldStatus(session_id, Libs.Common.EnumVars.HoldType.T);
                PhoneViewModel.RefreshStatus();
                Logger.WriteDebugLog(this.GetType(), "OnNotifyThold Action end ::: " + dial_str);
            }), DispatcherPriority.Normal, null);
            Logger.WriteDebugLog(this.GetType(), "OnNotifyThold end ::: " + dial_str);
            return 0;
        }

        /// <summary>
        /// Maps the confirmed forwarding value to CfaMode: 0 is disable, 1 always, 2 busy, 3
        /// no-answer. Other values, and any non-zero ret_code, leave CfaMode unchanged. Raising
        /// IsCfa lets bindings on the phone view model re-read it.
        /// </summary>
        private int OnResponseSetCfa(int ctrlid, string str_value, int value, int ret_code)
        {
            Logger.WriteDebugLog(this.GetType(), "OnResponseSetCfa start");

            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Logger.WriteDebugLog(this.GetType(), "OnResponseSetCfa Action start");
                if (ret_code == 0)
                {
                    switch (value)
                    {
                        case 0:
                            Variables.CfaMode = Libs.Common.EnumVars.CFA_MODE.CFA_DISABLE;
                            break;
                        case 1:
                            Variables.CfaMode = Libs.Common.EnumVars.CFA_MODE.CFA_ALWAYS;
                            break;
                        case 2:
                            Variables.CfaMode = Libs.Common.EnumVars.CFA_MODE.CFA_BUSY;
                            break;
                        case 3:
                            Variables.CfaMode = Libs.Common.EnumVars.CFA_MODE.CFA_NOANSWER;
                            break;
                    }
                    PhoneViewModel.OnPropertyChanged("IsCfa");
                }
                Logger.WriteDebugLog(this.GetType(), "OnResponseSetCfa Action end");
            }), DispatcherPriority.Normal, null);
            Logger.WriteDebugLog(this.GetType(), "OnResponseSetCfa end");
            return 0;
        }

        /// <summary>
        /// Ends an SMS send on either success or error. The sending status goes back to READY on
        /// the callback thread at once, so the next send is allowed. The SMS list and its page are
        /// refreshed only when dial_str is set and the SMS panel is showing.
        /// </summary>
        private int OnResponseMessage(int ctrlid, string dial_str, string sms_msg)
        {
            Logger.WriteDebugLog(this.GetType(), "OnResponseMessage start");
            Variables.SMSSendingStatus = Libs.Common.EnumVars.SMS_SENDING_STATUS.READY;
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Logger.WriteDebugLog(this.GetType(), "OnResponseMessage Action start");
                // The error path marks itself by passing this literal as sms_msg, which only
                // changes the log wording.
                if (sms_msg.Equals("OnNotifyErrorMsg"))
                {
                    Logger.WriteDebugLog(System.Type.GetType("CALSAFEN.Client.UI.UC.MUC"), string.Format("Fail SMS dial_str:{0}", dial_str));
                }
                else
                {
                    Logger.WriteDebugLog(System.Type.GetType("CALSAFEN.Client.UI.UC.MUC"), string.Format("Success SMS dial_str:{0}", dial_str));
                }
                if ((dial_str != null) && (Variables.MainPanelType == Libs.Common.EnumVars.PANEL_TYPE.SMS))
                {
                    SMSViewModel.OnScreenActiveSMSListChanged(this, null); //OnRefreshView()에서는 Refresh안됨...
                    SMSViewModel.TryPageChange(_smsView.smsRightView.smsPagingView.pagingVM.CurrentPage);
                }
                Logger.WriteDebugLog(this.GetType(), "OnResponseMessage Action end");
            }), DispatcherPriority.Background, null);
            Logger.WriteDebugLog(this.GetType(), "OnResponseMessage end");
            return 0;
        }

        /// <summary>
        /// Records an incoming SMS as a new CallLog with CALL_TYPE 2, updates the SMS list and
        /// page, and shows the receive popup. A non-zero ret_code is logged and the message is
        /// dropped. The list and page are refreshed whatever panel is showing, through _smsView,
        /// which PageInit created.
        /// </summary>
        private int OnReceiveMessage(int ctrlid, string str_msg, string dial_str, string sms_id, int ret_code)
        {
            Logger.WriteDebugLog(this.GetType(), "OnReceiveMessage start");
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Logger.WriteDebugLog(this.GetType(), "OnReceiveMessage Action start");

                if (ret_code != 0)
                {
                    Logger.WriteErrorLog(this.GetType(), "Error from OnReceiveMessage");
                    return;
                }

                CallLog _call = new CallLog();
                if (dial_str.Length < 5)
                {
                    _call.CALL_DIAL = 1; // 내선
                }
                else
                {
                    _call.CALL_DIAL = 2; // 외선
                }

                _call.CALL_DIR = 2; // 수신
                _call.CALL_STATUS = 2; // 통화중
                _call.CALL_TYPE = 2; // sms
                _call.CDATE = DateTime.Now;
                _call.START_DATE = DateTime.Now;
                _call.END_DATE = DateTime.Now;
                _call.SMS_MSG = str_msg;
                _call.PEER_ID = dial_str.Trim();
                _call.GUBUN = _call.MAKE_GUBUN;
                SMSViewModel.GetContactInfo(_call);
                PhoneViewModel.RefreshStatus();
                Variables.CallLogService.RegistCallLog(_call);
                SMSViewModel.OnScreenActiveSMSListChanged(this, null);

                SMSViewModel.TryPageChange(_smsView.smsRightView.smsPagingView.pagingVM.CurrentPage);
                string _res = DialogUtil.ReceiveSMSAlarmPopupShow(_call);

                switch (_res)
                {
                    case "Dial":
                        OnQuickDial(this, new PropertyChangedEventArgs(_call.PEER_ID));
                        break;
                    case "SMS":
                        // When the menu is in taskbar form, the task icon command runs first,
                        // before the SMS panel is opened for the reply.
                        if (Variables.MainMenuType == Libs.Common.EnumVars.MENU_TYPE.TASKBAR)
                        {
                            _mainVM.TaskIconACmd(null);
                        }
                        OnQuickSMS(this, new PropertyChangedEventArgs(_call.PEER_ID));
                        SMSViewModel.AllClearList(_call.PEER_ID);
                        break;
                }
                Logger.WriteDebugLog(this.GetType(), "OnReceiveMessage Action end");
            }), DispatcherPriority.Background, null);
            Logger.WriteDebugLog(this.GetType(), "OnReceiveMessage end");
            return 0;
        }

        /// <summary>
        /// Forwards to OnResponseMessage with ctrlid 0 and the marker text. This resets the sending
        /// status and refreshes the list the same way as a success; the original sms_msg is not
        /// passed on.
        /// </summary>
        private int OnNotifyErrorMsg(int ctrlid, string dial_str, string sms_msg)
        {
            Logger.WriteDebugLog(this.GetType(), "OnNotifyErrorMsg start");

            this.OnResponseMessage(0, dial_str, "OnNotifyErrorMsg");
            Logger.WriteDebugLog(System.Type.GetType("CALSAFEN.Client.UI.UC.MUC"), string.Format("OnNotifyErrorMsg!! :::: dial_str"));
            Logger.WriteDebugLog(this.GetType(), "OnNotifyErrorMsg end");
            return 0;
        }

        /// <summary>
        /// A send timeout clears the pending SMS recipients, shows an error and shuts the client
        /// down. Unlike the reboot handlers, it does not set LoginStep first.
        /// </summary>
        private int OnSendTimeout(int ctrlid, int cmd, int subcmd)
        {
            Logger.WriteDebugLog(this.GetType(), "OnSendTimeout start");
            Logger.WriteDebugLog(System.Type.GetType("CALSAFEN.Client.UI.UC.MUC"), "SendTimeout");

            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Logger.WriteDebugLog(this.GetType(), "OnSendTimeout Action start");
                Variables.SMSTargetList.Clear();

                DialogUtil.MessageBoxShow(MessageConstant.Instance.MUC_SEND_TIMEOUT_ERROR, MessageConstant.Instance.MUC_TIMEOUT_ERROR);
                Logger.WriteDebugLog(this.GetType(), "OnSendTimeout Action end");
                // logout and shut down

                this.OnShutDown();

            }), DispatcherPriority.Background, null);
            Logger.WriteDebugLog(this.GetType(), "OnSendTimeout end");


            return 0;
        }

        /// <summary>
        /// Acts only when ret_code is 0. It then clears the pending SMS recipients, shows the
        /// timeout message and goes through OnShutDownButtonClick rather than OnShutDown.
        /// </summary>
        private int OnTimeout(int ctrlid, int ret_code)
        {
            Logger.WriteDebugLog(this.GetType(), "OnTimeout start");
            Logger.WriteDebugLog(System.Type.GetType("CALSAFEN.Client.UI.UC.MUC"), "Timeout");

            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Logger.WriteDebugLog(this.GetType(), "OnTimeout Action start");
                if (ret_code == 0)
                {
                    Variables.SMSTargetList.Clear();

                    DialogUtil.MessageBoxShow(MessageConstant.Instance.MUC_TIMEOUT_ERROR, MessageConstant.Instance.MUC_TIMEOUT_ERROR);
                    this.OnShutDownButtonClick(this, null);
                }

                Logger.WriteDebugLog(this.GetType(), "OnTimeout Action end");
            }), DispatcherPriority.Background, null);
            Logger.WriteDebugLog(this.GetType(), "OnTimeout end");


            return 0;
        }

        /// <summary>
        /// After the boot message is acknowledged, LoginStep is set to SHUTDOWN before OnShutDown
        /// runs. OnSysReboot follows the same order.
        /// </summary>
        private int OnSysbootup(int ctrlid)
        {
            Logger.WriteDebugLog(this.GetType(), "OnSysbootup start");

            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Logger.WriteDebugLog(this.GetType(), "OnSysbootup Action start");
                DialogUtil.MessageBoxShow(MessageConstant.Instance.MUC_SYS_BOOT, MessageConstant.Instance.MUC_TIMEOUT_ERROR);
                Variables.LoginStep = Libs.Common.EnumVars.LOGIN_STEP.SHUTDOWN;
                Logger.WriteDebugLog(this.GetType(), "OnSysbootup Action end");

                // logout and shut down
                this.OnShutDown();

            }), DispatcherPriority.Background, null);
            Logger.WriteDebugLog(this.GetType(), "OnSysbootup end");


            return 0;
        }

        private int OnSysReboot(int ctrlid)
        {
            Logger.WriteDebugLog(this.GetType(), "OnSysReboot start");

            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Logger.WriteDebugLog(this.GetType(), "OnSysReboot Action start");
                DialogUtil.MessageBoxShow(MessageConstant.Instance.MUC_SYS_REBOOT, MessageConstant.Instance.MUC_TIMEOUT_ERROR);
                Variables.LoginStep = Libs.Common.EnumVars.LOGIN_STEP.SHUTDOWN;
                Logger.WriteDebugLog(this.GetType(), "OnSysReboot Action end");

                // logout and shut down
                this.OnShutDown();

            }), DispatcherPriority.Background, null);
            Logger.WriteDebugLog(this.GetType(), "OnSysReboot end");


            return 0;
        }

        /// <summary>
        /// On success, queues an unregister request. Its response reaches OnResponseUnregister,
        /// which starts shutdown. If queueing throws, OnResponseUnregister is called directly with
        /// ret_code 0 so shutdown still happens. A non-zero ret_code does nothing.
        /// </summary>
        private int OnResponseSetCrmEnable(int ctrlid, string crm_type, string crm_status, string domain, int ret_code)
        {
            Logger.WriteDebugLog(this.GetType(), "OnResponseSetCrmEnable start");
            try
            {
                if (ret_code == 0)
                {
                    this.Dispatcher.BeginInvoke(new Action(() => { UC.MUC.Unregister(); }), null);
                }
            }
            catch (Exception _e)
            {
                Logger.WriteErrorLog(this.GetType(), _e.Message, _e);
                OnResponseUnregister(0, 0);
            }
            Logger.WriteDebugLog(this.GetType(), "OnResponseSetCrmEnable end");
            return 0;
        }

        /// <summary>
        /// Starts shutdown only when ret_code is 0. Unlike most handlers here, it does not queue
        /// onto the dispatcher, so it runs on whatever thread calls it.
        /// </summary>
        private int OnResponseUnregister(int ctrlid, int ret_code)
        {
            Logger.WriteDebugLog(this.GetType(), "OnResponseUnregister start");

            if (ret_code == 0)
            {
                this.OnShutDownButtonClick(this, null);
            }
            Logger.WriteDebugLog(this.GetType(), "OnResponseUnregister end");
            return 0;
        }

        /// <summary>
        /// Forced logout from a push. It runs synchronously on the dispatcher through Invoke, so
        /// the push thread waits until the alert is dismissed and shutdown has begun. IsRetryLogin
        /// is turned off before the alert appears.
        /// </summary>
        private void OnLogOutPushReceived(object s, LogOutPushParameter e)
        {
            Action _action = () =>
            {
                LoginService.Instance.IsRetryLogin = false;
                DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.POPUP_ALARM_LOGOUT);
                Variables.LoginStep = Libs.Common.EnumVars.LOGIN_STEP.SHUTDOWN;

                this.OnShutDown();
            };
            Dispatcher.Invoke(_action);
        }

        /// <summary>
        /// Server connection closed. IsByCompulsionLogOut is cleared, the user is alerted, and then
        /// LoginStep is set to SHUTDOWN and OnShutDown runs. The whole sequence runs synchronously
        /// on the dispatcher through Invoke.
        /// </summary>
        private void OnCrmServerClosed (object s, EventArgs e)
        {
            Action _action = () =>
            {
                PushObserver.Instance.IsByCompulsionLogOut = false;
                DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.POPUP_ALARM_SERVER_CLOSED);
                Variables.LoginStep = Libs.Common.EnumVars.LOGIN_STEP.SHUTDOWN;

                this.OnShutDown();
            };
            Dispatcher.Invoke(_action);
        }

        /// <summary>
        /// Turns a pickup push into a ringing placeholder. Every push is written to the event log
        /// first. The pickup is ignored while any on-screen call still holds a session. Otherwise a
        /// free item is filled as an incoming call under PickUpSessionID, which OnNotifyDialing
        /// looks for when the pickup number is dialed.
        /// </summary>
        private void OnPushReceived(object s, PushParameter e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                Variables.EventLogService.Insert(new EventLog("PushObserver.Instance.PushReceived",
                                                              e.SENDER,
                                                              e.PHONENUM,
                                                              e.ToString()));

                PhoneViewModel.RemoveDisconnectedScreenActivePhoneItem();

                // If there is anything not disconnected, return this module
                if (PhoneViewModel.ScreenActivePhoneList.Where(x => x.SESSION_ID > -1).Count() != 0)
                    return;

                CallLog _call = PhoneViewModel.GetAvailableScreenActivePhoneItem();
                if (_call == null)
                    return;

                // Uses the same five-character rule as the call handlers. A sender such as "123"
                // is internal and gets 1; longer senders get 2.
                if (e.SENDER.Length < 5)
                {
                    _call.CALL_DIAL = 1; // 내선
                }
                else
                {
                    _call.CALL_DIAL = 2; // 외선
                }

                _call.CALL_DIR = 2; // 수신
                _call.CALL_STATUS = 2; // 통화중
                _call.CALL_TYPE = 1; // 전화
                _call.START_DATE = DateTime.Now;
                _call.PEER_ID = e.SENDER.Replace("-", "");
                _call.CDATE = DateTime.Now;
                _call.GUBUN = _call.MAKE_GUBUN;
                _call.SESSION_ID = GlobalResourceVars.PickUpSessionID;

                PhoneViewModel.GetContactInfo(_call);
                PhoneViewModel.RefreshStatus();
                Variables.CallLogService.RegistCallLog(_call);

                if (Variables.MainPanelType == Libs.Common.EnumVars.PANEL_TYPE.PHONE)
                    PhoneViewModel.TryPageChange(((PhoneRightView)_phoneView.panelRightView.Content).phonePagingView.pagingVM.CurrentPage);

                // "Receive" queues the pickup command with the owner's password and headset
                // status. "Disconnect" removes the placeholder by its pickup session. Any other
                // result leaves the placeholder in the list.
                string _res = DialogUtil.InviteReceiveAlarmPopupShow(_call, Libs.Common.EnumVars.PARAM_TYPE.PICK_UP); //Add Popup Check

                switch (_res)
                {
                    case "Receive":
                        OnTwinkle(Libs.Common.EnumVars.CALL_TYPE.CALL, Libs.Common.EnumVars.PLAY_CMD.STOP);
                        Application.Current.Dispatcher.BeginInvoke(new Action(() => { UC.MUC.Cmd_PickUp(Variables.Owner.USER_PW, Variables.HeadSetStatus); }), null);
                        break;
                    case "Disconnect":
                        OnTwinkle(Libs.Common.EnumVars.CALL_TYPE.CALL, Libs.Common.EnumVars.PLAY_CMD.STOP);
                        PhoneViewModel.RemoveCall(_call.SESSION_ID);
                        break;
                }
            }), DispatcherPriority.Background, null);
        }

        /// <summary>
        /// Schedules the reservation job once the dispatcher is idle. The job detail and cron
        /// trigger share the name ReservationJob in group Reservation, and the trigger's schedule
        /// comes from SchedulerExpression. The ReservationJob instance is used only for its type,
        /// because Quartz creates its own job instances each time the trigger fires.
        /// </summary>
        private void AddJob()
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    //ReservationJob
                    Quartz.IJob job = new Common.ReservationJob();
                    JobDetailImpl jobDetailReservation = new JobDetailImpl("ReservationJob", "Reservation", job.GetType());
                    CronTriggerImpl triggerReservation = new CronTriggerImpl("ReservationJob", "Reservation", CALSAFEN.Client.UI.Common.Variables.SchedulerExpression);

                    Common.CrmScheduler.ScheduleJob(jobDetailReservation, triggerReservation);
                    Common.CrmScheduler.Start();

                }), DispatcherPriority.Background, null);
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(this.GetType(), ex.Message);
            }
        }

        #region Relogin payload
        /// <summary>
        /// Resets the counter, attaches OnTick and starts the one-second timer. Call it only while
        /// the timer is stopped: each call adds one more OnTick subscription, and OnStopTick
        /// removes only one.
        /// </summary>
        public void OnStartTick()
        {
            _elapseTime = 0;
            _timer.Tick += OnTick;
            _timer.Start();
        }

        public void OnStopTick()
        {
            _timer.Tick -= OnTick;
            _timer.Stop();
        }

        /// <summary>
        /// Counts seconds while a re-login is pending. Once the count exceeds LoginLimitedSecond,
        /// for example on the eleventh tick with a limit of 10, it reports a failed register
        /// response with every argument -1.
        /// </summary>
        private void OnTick(object sender, EventArgs e)
        {
            _elapseTime++;
            if (_elapseTime > Common.GlobalResourceVars.LoginLimitedSecond)
            {
                OnReLoginResponseRegister(-1, -1, -1, -1);
            }
        }

        /// <summary>
        /// Re-registers with the stored id, password and address. The response handler is
        /// subscribed and the watchdog started before Register, so a response that never arrives
        /// still ends in OnTick's failure path. LoginStep must be INIT before Register, because
        /// OnReLoginResponseRegister ignores responses in any other step. If setup throws, the
        /// handler is unsubscribed and the client shuts down.
        /// </summary>
        private void TryReLogin()
        {
            try
            {
                UC.MUC.cb_event_response_register_r += new UC.MUC.event_response_register_r(OnReLoginResponseRegister);
                UC.MUC.set_cb_event_response_register_r(UC.MUC.cb_event_response_register_r);
                OnStartTick();
                UC.MUC.IS_CONNECTED = false;
                Variables.LoginStep = Libs.Common.EnumVars.LOGIN_STEP.INIT;
                UC.MUC.Register(Variables.Owner.MUC_ID, Variables.Owner.USER_PW, Variables.Owner.IP_ADDR);
            }
            catch (Exception ex)
            {
                Logger.WriteDebugLog(this.GetType(), ex.Message);
                // Removing a newly created delegate works because delegate equality compares
                // target and method, so the handler added above is the one removed.
                UC.MUC.cb_event_response_register_r -= new UC.MUC.event_response_register_r(OnReLoginResponseRegister);
                UC.MUC.set_cb_event_response_register_r(UC.MUC.cb_event_response_register_r);
                Variables.LoginStep = Libs.Common.EnumVars.LOGIN_STEP.SHUTDOWN;
                OnShutDown();
            }
        }

        /// <summary>
        /// Reached either from UC.MUC with the real result or from OnTick with -1 after a timeout.
        /// It first stops the watchdog and unsubscribes itself. It then acts only while LoginStep
        /// is INIT; otherwise it returns -1. A ret_code of 0 brings the client online. Any other
        /// code, including the timeout's -1, alerts the user and shuts down through the catch
        /// below.
        /// </summary>
        private int OnReLoginResponseRegister(int ctrlid, int provider_type, int server_type, int ret_code)
        {   
            try
            {
                OnStopTick();
                UC.MUC.cb_event_response_register_r -= new UC.MUC.event_response_register_r(OnReLoginResponseRegister);
                UC.MUC.set_cb_event_response_register_r(UC.MUC.cb_event_response_register_r);
                if (!Variables.LoginStep.Equals(Libs.Common.EnumVars.LOGIN_STEP.INIT))
                    return -1;

                if (ret_code == 0)
                {
                    // Marks the client online and connected and re-allows SMS sending before the
                    // success alert is queued.
                    Variables.LoginStep = Libs.Common.EnumVars.LOGIN_STEP.ONLINE;
                    UC.MUC.IS_CONNECTED = true;
                    Variables.SMSSendingStatus = Libs.Common.EnumVars.SMS_SENDING_STATUS.READY;
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.LOGIN_SUCCESS_MSG, MessageConstant.Instance.LOGIN_SUCCESS_TITLE);
                    }), null);
                }
                else
                {
                    throw new Exception("Login failed");
                }
            }
            catch(Exception ex)
            {
                Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
                // The failure alert and the change to SHUTDOWN are queued onto the dispatcher.
                // LoginStep therefore stays INIT until that queued action runs.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Variables.LoginStep = Libs.Common.EnumVars.LOGIN_STEP.SHUTDOWN;
                    DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.LOGIN_FAIL_MSG, MessageConstant.Instance.LOGIN_FAIL_TITLE);
                    OnShutDown();
                }), DispatcherPriority.Background, null);
            }
            return 0;
        }
        #endregion
    }
}
