/*
 * Shows a small popup that holds a confirmation prompt, an OK message, an alert or a record
 * control. The icon, title and content are chosen from the message popup type. The constructor
 * stores the type, message and title, builds the content in PageInit and then wires the close
 * button. The hosted control reports back by writing ReturnValue and DialogResult on this window,
 * as RecordView does.
 */
using CALSAFEN.Client.Libs.Common;
using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace CALSAFEN.Client.UI.Views.Popup.Message
{
    /// <summary>
    /// Interaction logic for MessagepopupView.xaml
    /// </summary>
    public partial class MessagepopupView : WindowBase
    {
        // Return Value
        string _returnValue;

        EnumVars.MESSAGEPOPUP_TYPE _messagePopupType;

        string _message;
        string _title;

        #region Constructor

        /// <summary>
        /// The message is passed as null. CONFIRM then shows its built-in prompt text, while
        /// MESSAGE and ALERT hand null to MessageOK.
        /// </summary>
        public MessagepopupView(EnumVars.MESSAGEPOPUP_TYPE _messagePopupType) : this(_messagePopupType, null, "")
        {
        }

        public MessagepopupView(EnumVars.MESSAGEPOPUP_TYPE _messagePopupType, string message, string title = "")
        {
            InitializeComponent();

            this._messagePopupType = _messagePopupType;
            this._message = message;
            this._title = title;

            // Page Initialize
            this.PageInit();

            // Page Data Binding
            this.PageBinding();
        }

        // Page 초기화 Method
        void PageInit()
        {
            string iconPath = string.Empty;

            // The CONFIRM, MESSAGE and ALERT types show the caller's title. RECORD ignores both
            // title and message and uses a fixed title.
            if (this._messagePopupType == EnumVars.MESSAGEPOPUP_TYPE.CONFIRM)
            {
                iconPath = "\\Images\\Confirm_ico.png";
                this.txtBlkTitle.Text = this._title;
                ui_cclContents.Content = new ConfirmView(this._message ?? "메시지를 입력하세요");
            }
            else if (this._messagePopupType == EnumVars.MESSAGEPOPUP_TYPE.RECORD)
            {
                iconPath = "\\Images\\Confirm_ico.png";
                this.txtBlkTitle.Text = "Record";
                ui_cclContents.Content = new RecordView();
            }
            else if (this._messagePopupType == EnumVars.MESSAGEPOPUP_TYPE.MESSAGE)
            {
                iconPath = "\\Images\\messagepopup _setting.png";
                this.txtBlkTitle.Text = this._title;
                ui_cclContents.Content = new MessageOK(this._message);
            }
            else if (this._messagePopupType == EnumVars.MESSAGEPOPUP_TYPE.ALERT)
            {
                iconPath = "\\Images\\Alert_ico.png";
                this.txtBlkTitle.Text = this._title;
                ui_cclContents.Content = new MessageOK(this._message);
            }

            // A type with no branch leaves the icon path empty and the content unset.
            this.imgIcon.Source = new BitmapImage(new Uri(iconPath, UriKind.Relative));
        }

        // Page Binding Method
        void PageBinding()
        {
            this.btn_Close.Click += OnWindowCloseButtonClick; //Poup Close Method
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// A null backing value is replaced by an empty string on read, so a window closed without
        /// a button choice returns "".
        /// </summary>
        public string ReturnValue
        {
            get
            {
                if (this._returnValue == null)
                {
                    this._returnValue = string.Empty;
                }
                return this._returnValue;
            }
            set { this._returnValue = value; }
        }

        #endregion
    }
}
