/*
 * Backs the login form with bindable properties that read and write straight through to the shared
 * settings object Common.Variables.Owner, so each edit lands on that object and not on a field of
 * the view model. The constructor clears unsaved credentials, replaces the settings with defaults
 * when no phone is stored, and then copies configuration from GlobalResourceVars into
 * Common.Variables. The login command only raises LoginButtonClick for a subscriber to handle,
 * then resets the SMS sending state and the login phase. RequestCompany fetches the company list
 * and publishes it on the UI dispatcher with a leading placeholder entry.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using CALSAFEN.Client.UI.Command;
using CALSAFEN.Client.UI.Common;
using CALSAFEN.Client.Libs.Common;
using System.Windows.Controls;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.CRMService;

namespace CALSAFEN.Client.UI.ViewModels.Login
{
    public class LoginViewModel : ViewModelBase
    {
        #region Properties

        /// <summary>
        /// Unlike the other properties, these two are held by the view model itself and not by the
        /// shared settings object.
        /// </summary>
        public string MacAddr { get; set; }
        public string SeedKey { get; set; }

        /// <summary>
        /// Each property of this kind reads whatever object Common.Variables.Owner holds at that
        /// moment, so it follows the replacement the constructor may make.
        /// </summary>
        public string LoginID
        {
            get
            {
                return Common.Variables.Owner.MUC_ID;
            }
            set
            {
                Common.Variables.Owner.MUC_ID = value;
                OnPropertyChanged("LoginID");
            }
        }

        public string LoginPWD
        {
            get
            {
                return Common.Variables.Owner.USER_PW;
            }
            set
            {
                Common.Variables.Owner.USER_PW = value;
                OnPropertyChanged("LoginPWD");
            }
        }

        public string Phone
        {
            get
            {
                return Common.Variables.Owner.PHONE;
            }
            set
            {
                Common.Variables.Owner.PHONE = value;
            }
        }

        public string IP
        {
            get
            {
                return Common.Variables.Owner.IP_ADDR;
            }
            set
            {
                Common.Variables.Owner.IP_ADDR = value;
                OnPropertyChanged("IP");
            }
        }

        /// <summary>
        /// A port of 0 means no port, and the getter shows it as an empty string. The setter parses
        /// the text: "8080" stores 8080, while "", "abc" or a number too large for an int stores 0,
        /// which then reads back as blank.
        /// </summary>
        public string Port
        {
            get
            {
                if (Common.Variables.Owner.IP_PORT == 0)
                {
                    return string.Empty;
                }
                else
                {
                    return Common.Variables.Owner.IP_PORT.ToString();
                }
            }
            set
            {
                int port = 0;
                if (int.TryParse(value, out port))
                {
                    Common.Variables.Owner.IP_PORT = port;
                }
                else
                {
                    Common.Variables.Owner.IP_PORT = 0;
                }
                OnPropertyChanged("Port");
            }
        }

        public bool IsSavePWD
        {
            get
            {
                return Common.Variables.Owner.PW_SAVED;
            }
            set
            {
                Common.Variables.Owner.PW_SAVED = value;
                OnPropertyChanged("IsSavePWD");
            }
        }

        public bool IsUseIP
        {
            get
            {
                return Common.Variables.Owner.IP_SAVED;
            }
            set
            {
                Common.Variables.Owner.IP_SAVED = value;
                OnPropertyChanged("IsUseIP");
            }
        }

        public string INPUT_PHONE
        {
            get
            {
                return Common.Variables.Owner.INPUT_PHONE;
            }
            set
            {
                Common.Variables.Owner.INPUT_PHONE = value;
                OnPropertyChanged("INPUT_PHONE");
            }
        }

        public string COMPANY_ID
        {
            get
            {
                return Common.Variables.Owner.COMPANY_ID;
            }
            set
            {
                Common.Variables.Owner.COMPANY_ID = value;
                OnPropertyChanged("COMPANY_ID");
            }
        }


        public string COMPANY_NAME
        {
            get
            {
                return Common.Variables.Owner.COMPANY_NAME;
            }
            set
            {
                Common.Variables.Owner.COMPANY_NAME = value;
                OnPropertyChanged("COMPANY_NAME");
            }
        }




        public string NST
        {
            get
            {
                return Common.Variables.Owner.NST;
            }
            set
            {
                Common.Variables.Owner.NST = value;
                OnPropertyChanged("NST");
            }
        }

        /// <summary>
        /// This stays null until a successful company response arrives, and RequestCompany checks
        /// it to decide whether to send a request.
        /// </summary>
        ObservableCollection<Company> _companyList;
        public ObservableCollection<Company> CompanyList
        {
            get { return _companyList; }
            set
            {
                _companyList = value;
                OnPropertyChanged("CompanyList");
            }
        }
        #endregion

        #region Commands

        private ICommand _loginCommand;
        /// <summary>
        /// The RelayCommand is created on the first read and the same instance is returned after
        /// that.
        /// </summary>
        public ICommand LoginCommand
        {
            get
            {
                if (_loginCommand == null)
                    _loginCommand = new RelayCommand(LoginCmd);

                return _loginCommand;
            }
        }
        #endregion
        public LoginViewModel()
        {
            // When the password is not marked as saved, it is cleared so the form does not show a
            // stale value.
            if (!Common.Variables.Owner.PW_SAVED)
            {
                Common.Variables.Owner.USER_PW = string.Empty;
            }
            // The address and port are cleared in the same way when the IP is not marked as saved;
            // a port of 0 then shows as blank through Port.
            if (!Common.Variables.Owner.IP_SAVED)
            {
                Common.Variables.Owner.IP_PORT = 0;
                Common.Variables.Owner.IP_ADDR = string.Empty;
            }
            // With no stored phone, the settings count as unset, and the whole Owner object is
            // replaced with fresh defaults. This replaces the clears above, and the port here
            // starts from GlobalResourceVars.Port instead of 0.
            if (string.IsNullOrWhiteSpace(Common.Variables.Owner.PHONE))
            {
                Common.Variables.Owner = new Settings();
                Common.Variables.Owner.MUC_ID = string.Empty;
                Common.Variables.Owner.USER_ID = 0;
                Common.Variables.Owner.USER_PW = string.Empty;
                Common.Variables.Owner.PHONE = string.Empty;
                Common.Variables.Owner.IP_ADDR = string.Empty;
                Common.Variables.Owner.IP_PORT = GlobalResourceVars.Port;
                Common.Variables.Owner.IP_SAVED = false;
                Common.Variables.Owner.PW_SAVED = false;
                // The configured panel name is parsed into PANEL_TYPE and stored as its int.
                // Enum.Parse throws if the name matches no member.
                Common.Variables.Owner.HOME_MENU = (int)Enum.Parse(typeof(EnumVars.PANEL_TYPE), GlobalResourceVars.MainPanelType);
                Common.Variables.Owner.LANG_SETTING = Enum.GetName(typeof(EnumVars.LANGUAGE_TYPE), EnumVars.LANGUAGE_TYPE.KO);
                Common.Variables.Owner.RECORD_PATH = GlobalResourceVars.RecordingPath;
                Common.Variables.Owner.MIN_ALERT = false;
                Common.Variables.Owner.SHOW_MSG = true;
                Common.Variables.Owner.OPEN_MEMO = true;
                Common.Variables.Owner.USE_TRANS = false;
                Common.Variables.Owner.TRANS_PHONE = string.Empty;
                Common.Variables.Owner.SEEDNUM = string.Empty;
                Common.Variables.Owner.USE_ALERT = false;
                Common.Variables.Owner.ALERT_PHONE = string.Empty;
                Common.Variables.Owner.NOUSE_SENDNUM = false;
            }
            // From here on, process-wide settings are copied into Common.Variables whichever
            // branch ran above. Each Enum.Parse call throws on a name outside its enum, which
            // would stop construction.
            UC.MUC.IS_CONNECTED = false;
            Common.Variables.Port = Common.GlobalResourceVars.Port;
            // HOME_MENU is turned back into a PANEL_TYPE, so this holds either the saved choice or
            // the default written just above.
            Common.Variables.MainPanelType = (EnumVars.PANEL_TYPE)Common.Variables.Owner.HOME_MENU;
            Common.Variables.HeadSetStatus = (EnumVars.HEADSET)Enum.Parse(typeof(EnumVars.HEADSET), GlobalResourceVars.HeadSetStatus);
            Common.Variables.SchedulerExpression = GlobalResourceVars.SchedulerExpression;
            Common.Variables.PageSize = GlobalResourceVars.PageSize;
            Common.Variables.PageGroupSize = GlobalResourceVars.PageGroupSize;
            Common.Variables.LogStatus = (EnumVars.LOG_STATUS)Enum.Parse(typeof(EnumVars.LOG_STATUS), GlobalResourceVars.LogStatus);
            Common.Variables.LogPath = GlobalResourceVars.LogPath;
            Common.Variables.KeepPeriodDay = GlobalResourceVars.KeepPeriodDay;
            Common.Variables.CfaDelaySecond = GlobalResourceVars.CfaDelaySecond;
            Common.Variables.CfaMode =(EnumVars.CFA_MODE)Enum.Parse(typeof(EnumVars.CFA_MODE), GlobalResourceVars.cfaMode);
            Common.Variables.SizeMode = (EnumVars.WINDOW_SIZE_MODE)Enum.Parse(typeof(EnumVars.WINDOW_SIZE_MODE), GlobalResourceVars.Default_SizeMode);
        }




        #region EventHandlers
        /// <summary>
        /// The view model performs no login itself, so the actual work depends on a subscriber to
        /// this event.
        /// </summary>
        public event RoutedEventHandler LoginButtonClick;
        #endregion
        #region CommandExecutes
        /// <summary>
        /// Without a subscriber nothing happens, not even the state resets. Handlers run
        /// synchronously first, so anything they set in SMSSendingStatus (SENDING or WAITING) or
        /// LoginPhase is then overwritten with READY and NONE.
        /// </summary>
        private void LoginCmd(object parameter)
        {
            if (LoginButtonClick != null)
            {
                LoginButtonClick(this, new RoutedEventArgs());
                if (Common.Variables.SMSSendingStatus.Equals(EnumVars.SMS_SENDING_STATUS.SENDING) ||
               Common.Variables.SMSSendingStatus.Equals(EnumVars.SMS_SENDING_STATUS.WAITING))
                {
                    Common.Variables.SMSSendingStatus = EnumVars.SMS_SENDING_STATUS.READY;
                }
                Common.Variables.LoginPhase = EnumVars.LOGIN_PHASE.NONE;
            }
        }

        /// <summary>
        /// The guard only sees a list that has already arrived, so calls made before the first
        /// reply each start a request. A failed reply leaves the list null, and the next call tries
        /// again.
        /// </summary>
        public void RequestCompany()
        {
            if (_companyList == null)
            {
                var req = new CompanyService();
                req.RequestCompleted +=
               new EventHandler<CompanyResponse>(OnCompanyResponsed);
                req.Request();
            }
           
        }

        /// <summary>
        /// Only the result code "0000" is handled. Any other code is ignored and CompanyList stays
        /// as it was. The update is queued on the application dispatcher, which owns the bound
        /// collection.
        /// </summary>
        private void OnCompanyResponsed(object sender, CompanyResponse response)
        {
            if (response.SVC_RT.Equals("0000"))
            {
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {
                    CompanyList = response.DATAS;
                    // The placeholder goes into the response's own collection at index 0 with COID
                    // "0". A reply with 3 companies therefore gives a list of 4, with the
                    // selection prompt first.
                    CompanyList.Insert(0, new Company(){ 
                        COID = "0", 
                        NAME = Common.MessageConstant.Instance.LOGIN_SELECT
                    });
                    OnPropertyChanged("CompanyList");
                }));
                
            }
        }




        #endregion
    }
}
