/*
 * Holds the menu state for the main window: six checkable menu flags behave like one radio group,
 * where setting any flag to true stores its panel in Variables.MainPanelType and OnMenuChanged
 * then clears every other flag and raises MenuButtonClick. The Phone, SMS, Contact and Memo
 * setters call ChkSizeMode first, which can maximize the main window before the menu changes.
 * SideIsChecked drives the inverse MaxIsChecked, and PinIsChecked only changes while the side
 * panel is Visible. A single side string decides which of four menu placements is shown, and
 * StopTwinkleCommand stops a blinking call or SMS indicator and switches to that menu.
 */
using System;
using CALSAFEN.Client.UI.Command;
using CALSAFEN.Client.UI.Common;
using CALSAFEN.Client.Libs.Common;
using System.Windows.Input;
using System.Windows;
using static CALSAFEN.Client.Libs.Common.EnumVars;

namespace CALSAFEN.Client.UI.ViewModels.Menu
{
    public class MenuViewModel : ViewModelBase
    {
        /// <summary>
        /// Starts Hidden, so MaxIsChecked is Visible and PinIsChecked ignores writes until the side
        /// panel is shown.
        /// </summary>
        Visibility _sideIsChecked = Visibility.Hidden;
        /// <summary>
        /// Not set in the constructor, so it holds the enum default, Visibility.Visible.
        /// </summary>
        Visibility _isVisible;

        //통화
        bool _phoneIsChecked;
        //문자
        bool _smsIsChecked;
        //주소록
        bool _contactIsChecked;
        //전화메모
        bool _memoIsChecked;
        //공지
        bool _noticeIsChecked;
        //PIN
        bool _pinIsChecked;
        //설정
        bool _configIsChecked;

        /// <summary>
        /// All menu flags start false, so no panel is selected until a setter or the command picks
        /// one.
        /// </summary>
        public MenuViewModel()
        {
        } 

        public bool PhoneIsChecked
        {
            get { return _phoneIsChecked; }
            set
            {
                // Runs before the equality check, so assigning the current value can still
                // maximize the window. It also runs when OnMenuChanged clears this flag to false.
                ChkSizeMode();

                if (_phoneIsChecked != value)
                {
                    _phoneIsChecked = value;
                    //값이 셋팅 된 것만 메뉴전환을 해준다.
                    if (value)
                    {
                        Variables.MainPanelType = PANEL_TYPE.PHONE;
                        // Clearing the other flags inside OnMenuChanged re-enters their setters
                        // with false, which skips this branch, so there is no recursion. For
                        // example, with SMS checked, setting Phone true sets SMSIsChecked false,
                        // raises MenuButtonClick, and only then raises PhoneIsChecked.
                        OnMenuChanged();
                    }
                    // Raised after OnMenuChanged, so MenuButtonClick handlers run before bindings
                    // see this flag become true.
                    OnPropertyChanged("PhoneIsChecked"); 
                }
            }
        } 

        public bool SMSIsChecked
        {
            get { return _smsIsChecked; }
            set
            {
                ChkSizeMode();

                if (_smsIsChecked != value)
                {
                    _smsIsChecked = value;
                    //값이 셋팅 된 것만 메뉴전환을 해준다.
                    if (value)
                    {
                        Variables.MainPanelType = PANEL_TYPE.SMS;
                        OnMenuChanged();
                    }

                    OnPropertyChanged("SMSIsChecked"); 
                }
            }
        }

        public bool ContactIsChecked
        {
            get { return _contactIsChecked; }
            set
            {
                ChkSizeMode();

                if (_contactIsChecked != value)
                {
                    _contactIsChecked = value;
                    //값이 셋팅 된 것만 메뉴전환을 해준다.
                    if (value)
                    {
                        Variables.MainPanelType = PANEL_TYPE.CONTACT;
                        OnMenuChanged();
                    }

                    OnPropertyChanged("ContactIsChecked"); 
                }
            }
        }

        public bool MemoIsChecked
        {
            get { return _memoIsChecked; }
            set
            {
                ChkSizeMode();

                if (_memoIsChecked != value)
                {
                    _memoIsChecked = value;
                    //값이 셋팅 된 것만 메뉴전환을 해준다.
                    if (value)
                    {
                        Variables.MainPanelType = PANEL_TYPE.MEMO;
                        OnMenuChanged();
                    }

                    OnPropertyChanged("MemoIsChecked"); 
                }
            }
        }

        /// <summary>
        /// Unlike the four flags above, this setter and ConfigIsChecked skip ChkSizeMode, so
        /// selecting them never resizes the window.
        /// </summary>
        public bool NoticeIsChecked
        {
            get { return _noticeIsChecked; }
            set
            {
                if (_noticeIsChecked != value)
                {
                    _noticeIsChecked = value;
                    //값이 셋팅 된 것만 메뉴전환을 해준다.
                    if (value)
                    {
                        Variables.MainPanelType = PANEL_TYPE.NOTICE;
                        OnMenuChanged();
                    }

                    OnPropertyChanged("NoticeIsChecked"); 
                }
            }
        }

        public bool ConfigIsChecked
        {
            get { return _configIsChecked; }
            set
            {
                if (_configIsChecked != value)
                {
                    _configIsChecked = value;
                    //값이 셋팅 된 것만 메뉴전환을 해준다.
                    if (value)
                    {
                        Variables.MainPanelType = PANEL_TYPE.CONFIG;
                        OnMenuChanged();
                    }

                    OnPropertyChanged("ConfigIsChecked"); 
                }
            }
        } 

        public bool PinIsChecked
        {
            get { return _pinIsChecked; }
            set
            {
                // Writes are kept only while the side panel is Visible. The notification is raised
                // either way, so a bound toggle switched while the panel is hidden reads the
                // unchanged value back.
                if (SideIsChecked == Visibility.Visible)
                {
                    _pinIsChecked = value;
                }
                OnPropertyChanged("PinIsChecked");
            }
        }

        public Visibility SideIsChecked
        {
            get { return _sideIsChecked; }
            // There is no equality check, so every assignment raises both notifications.
            set
            {
                _sideIsChecked = value;
                OnPropertyChanged("SideIsChecked");
                // MaxIsChecked is computed from _sideIsChecked, so it has to be announced here as
                // well.
                OnPropertyChanged("MaxIsChecked");
            }
        } 

        public Visibility MaxIsChecked
        {
            get
            {
                // Both Hidden and Collapsed count as not Visible. For example, Collapsed gives
                // Visible here, and Visible gives Hidden.
                return _sideIsChecked != Visibility.Visible ? Visibility.Visible : Visibility.Hidden;
            }
        }

        /// <summary>
        /// 메뉴가 보이는 쪽 (Top, Left, Right, Bottom): 한 번에 한 메뉴만 보인다.
        /// </summary>
        private string _visibleMenuSide = "Right";

        /// <summary>
        /// Each of the four properties reads and writes the shared _visibleMenuSide through the
        /// helpers below.
        /// </summary>
        public Visibility WindowLeftVisiblityTop
        {
            get { return GetMenuVisibility("Top"); }
            set { SetMenuVisibility("Top", value); }
        }

        public Visibility WindowLeftVisiblityLeft
        {
            get { return GetMenuVisibility("Left"); }
            set { SetMenuVisibility("Left", value); }
        }

        public Visibility WindowLeftVisiblityRight
        {
            get { return GetMenuVisibility("Right"); }
            set { SetMenuVisibility("Right", value); }
        }

        public Visibility WindowLeftVisiblityBottom
        {
            get { return GetMenuVisibility("Bottom"); }
            set { SetMenuVisibility("Bottom", value); }
        }

        private Visibility GetMenuVisibility(string side)
        {
            // Returns Collapsed rather than Hidden, so menus that are not shown take up no layout
            // space.
            return _visibleMenuSide == side ? Visibility.Visible : Visibility.Collapsed;
        }

        private void SetMenuVisibility(string side, Visibility value)
        {
            // Showing a side replaces whichever side was visible before. Any other value clears
            // the field only when this side is the current one, and then all four return
            // Collapsed. For example, with Right shown, making Top Visible leaves Top Visible and
            // Right Collapsed.
            if (value == Visibility.Visible)
                _visibleMenuSide = side;
            else if (_visibleMenuSide == side)
                _visibleMenuSide = null;
            // All four are raised because changing one side can hide another one.
            foreach (var name in new[] { "Top", "Left", "Right", "Bottom" })
                OnPropertyChanged("WindowLeftVisiblity" + name);
        }

        /// <summary>
        /// Raised by OnMenuChanged with null event args after the other flags are cleared.
        /// </summary>
        public event RoutedEventHandler MenuButtonClick = null;

        public Visibility IsVisible
        {
            get { return _isVisible; }
            set
            {
                // Only a real change raises the notification.
                if (_isVisible != value)
                {
                    _isVisible = value;
                    OnPropertyChanged("IsVisible");
                }
            }
        }

        ICommand _stopTwinkleCommand;
        public ICommand StopTwinkleCommand
        {
            // Returns the field if it is set, and otherwise a RelayCommand wrapping
            // StopTwinkleCmd.
            get { return _stopTwinkleCommand ?? new RelayCommand(StopTwinkleCmd); }
        }

        private void StopTwinkleCmd(object parameter)
        {
            // Convert.ToString turns a null parameter into an empty string, which falls to
            // default. ToUpper makes the match case-insensitive, so "sms" selects SMS.
            switch (Convert.ToString(parameter).ToUpper())
            {
                case "PHONE":
                    Variables.MainWindow.OnTwinkle(CALL_TYPE.Call, PLAY_CMD.STOP);
                    // The blinking stops first, then the menu is selected through the setter. If
                    // Phone is already checked, only ChkSizeMode runs.
                    PhoneIsChecked = true;
                    break;
                case "SMS":
                    Variables.MainWindow.OnTwinkle(CALL_TYPE.SMS, PLAY_CMD.STOP);
                    SMSIsChecked = true;
                    break;
                default:
                    break;
            }
        }

        private void OnMenuChanged()
        {
            // Each case clears every flag except the one for the selected panel. The if guards
            // skip setters, and their ChkSizeMode calls, for flags that are already false. PIN is
            // not part of this group.
            switch (Variables.MainPanelType)
            {
                case PANEL_TYPE.PHONE:
                    if (SMSIsChecked) SMSIsChecked = false;
                    if (ContactIsChecked) ContactIsChecked = false;
                    if (MemoIsChecked) MemoIsChecked = false;
                    if (NoticeIsChecked) NoticeIsChecked = false;
                    if (ConfigIsChecked) ConfigIsChecked = false;
                    break;
                case PANEL_TYPE.SMS:
                    if (PhoneIsChecked) PhoneIsChecked = false;
                    if (ContactIsChecked) ContactIsChecked = false;
                    if (MemoIsChecked) MemoIsChecked = false;
                    if (NoticeIsChecked) NoticeIsChecked = false;
                    if (ConfigIsChecked) ConfigIsChecked = false;
                    break;
                case PANEL_TYPE.CONTACT:
                    if (PhoneIsChecked) PhoneIsChecked = false;
                    if (SMSIsChecked) SMSIsChecked = false;
                    if (MemoIsChecked) MemoIsChecked = false;
                    if (NoticeIsChecked) NoticeIsChecked = false;
                    if (ConfigIsChecked) ConfigIsChecked = false;
                    break;
                case PANEL_TYPE.MEMO:
                    if (PhoneIsChecked) PhoneIsChecked = false;
                    if (SMSIsChecked) SMSIsChecked = false;
                    if (ContactIsChecked) ContactIsChecked = false;
                    if (NoticeIsChecked) NoticeIsChecked = false;
                    if (ConfigIsChecked) ConfigIsChecked = false;
                    break;
                case PANEL_TYPE.NOTICE:
                    if (PhoneIsChecked) PhoneIsChecked = false;
                    if (SMSIsChecked) SMSIsChecked = false;
                    if (ContactIsChecked) ContactIsChecked = false;
                    if (MemoIsChecked) MemoIsChecked = false;
                    if (ConfigIsChecked) ConfigIsChecked = false;
                    break;

                case PANEL_TYPE.CONFIG:
                    if (PhoneIsChecked) PhoneIsChecked = false;
                    if (SMSIsChecked) SMSIsChecked = false;
                    if (ContactIsChecked) ContactIsChecked = false;
                    if (MemoIsChecked) MemoIsChecked = false;
                    if (NoticeIsChecked) NoticeIsChecked = false;
                    break;
                default:
                    break;
            }

            // Skipped when no handler is attached.
            if (MenuButtonClick != null) MenuButtonClick(this, null);
        }

        private void ChkSizeMode()
        {
            // Lists four size modes. Any other mode leaves the window size unchanged.
            if (Variables.SizeMode == WINDOW_SIZE_MODE.MINI || Variables.SizeMode == WINDOW_SIZE_MODE.ICONMODE || Variables.SizeMode == WINDOW_SIZE_MODE.NORMAL || Variables.SizeMode == WINDOW_SIZE_MODE.FULL)
            {
                ((MainWindow)Application.Current.MainWindow).MaximizeWindow(this, null);
            }
        }

    }
}
