/*
 * Hosts one of several content controls in a titled popup window: a memo, an emoticon picker, an
 * SMS or phone booking form, or a contact-add form. The control is chosen by the content popup
 * type. Each parameterised constructor chains to the parameterless one, which loads the XAML and
 * wires the close button, then stores its own arguments and calls PageInit. PageInit sets the
 * title bar and creates the content from those fields. Fields a constructor does not set keep
 * their defaults (empty strings, 0 or null) and are passed to the content unchanged. The Closed
 * handler reports back through the bool callback, but only for memo popups.
 */
using CALSAFEN.Client.Libs.Common;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.UI.Common;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace CALSAFEN.Client.UI.Views.Popup.Content
{
    /// <summary>
    /// Interaction logic for ContentMessagepopupView.xaml
    /// </summary>
    public partial class ContentMessagepopupView : WindowBase
    {
        // Return Value
        string _returnValue;

        EnumVars.CONTENTPOPUP_TYPE _contentPopupType;

        /// <summary>
        /// Starts as an empty string, so the content views receive "" rather than null when a
        /// constructor does not supply it.
        /// </summary>
        string _message = string.Empty;
        string _phoneNo = string.Empty;

        long _reservID;

        List<CallLog> _list;
        SearchItem _searchItem;

        /// <summary>
        /// Passed to the contact form, and called with true on close for the memo type.
        /// </summary>
        Action<bool> _callBackAction;
        /// <summary>
        /// Used only by the emoticon picker, which reports the chosen value as a string.
        /// </summary>
        Action<string> _callBackEmoticonAction;

        EnumVars.MEMOPOPUP_TYPE _memoPopupRType;

        #region Constructor

        /// <summary>
        /// Calls neither PageInit nor SetTitleBar, so the window has no title and no content until
        /// ContentView is assigned.
        /// </summary>
        public ContentMessagepopupView() // 메모장만 띄울 때
        {
            InitializeComponent();

            this.PageBinding();
        }

        /// <summary>
        /// Used for the booking types; the list and message stay null and empty.
        /// </summary>
        public ContentMessagepopupView(EnumVars.CONTENTPOPUP_TYPE _contentPopupType, long _reservID, string _phoneNo, SearchItem _searchItem, EnumVars.MEMOPOPUP_TYPE _memoPopupRType = EnumVars.MEMOPOPUP_TYPE.MODIFY) : this()
        {
            this._contentPopupType = _contentPopupType;
            this._reservID = _reservID;
            this._searchItem = _searchItem;
            this._phoneNo = _phoneNo;
            this._memoPopupRType = _memoPopupRType;

            // Page Initialize
            this.PageInit();
        }

        /// <summary>
        /// Used when the booking starts from a list of call logs; the reservation id stays 0, the
        /// phone number empty and the search item null.
        /// </summary>
        public ContentMessagepopupView(EnumVars.CONTENTPOPUP_TYPE _contentPopupType, List<CallLog> _list, string _message, EnumVars.MEMOPOPUP_TYPE _memoPopupRType = EnumVars.MEMOPOPUP_TYPE.MODIFY) : this()
        {
            this._contentPopupType = _contentPopupType;
            this._memoPopupRType = _memoPopupRType;
            this._list = _list;
            this._message = _message;

            // Page Initialize
            this.PageInit();
        }

        /// <summary>
        /// For MEMO, the callback is not given to MemoPopupView; it is invoked from the Closed
        /// handler instead.
        /// </summary>
        public ContentMessagepopupView(EnumVars.CONTENTPOPUP_TYPE _contentPopupType, string _phoneNo, EnumVars.MEMOPOPUP_TYPE _memoPopupRType, Action<bool> _callBack) : this()
        {
            this._contentPopupType = _contentPopupType;
            this._phoneNo = _phoneNo;
            this._memoPopupRType = _memoPopupRType;
            this._callBackAction = _callBack;

            // Page Initialize
            this.PageInit();
        }

        /// <summary>
        /// The memo type is not set here, so it keeps the enum's zero value rather than the MODIFY
        /// default of the other constructors.
        /// </summary>
        public ContentMessagepopupView(EnumVars.CONTENTPOPUP_TYPE _contentPopupType, string phoneNumber, Action<bool> callBackAction) : this()
        {
            this._contentPopupType = _contentPopupType;
            this._phoneNo = phoneNumber;
            this._callBackAction = callBackAction;

            // Page Initialize
            this.PageInit();
        }

        public ContentMessagepopupView(EnumVars.CONTENTPOPUP_TYPE contentsPopUpType, Action<string> callBackAction) : this()
        {
            this._contentPopupType = contentsPopUpType;
            this._callBackEmoticonAction = callBackAction;

            // Page Initialize
            this.PageInit();
        }

        /// <summary>
        /// Only the title bar is guaranteed; SHORTNUM, for example, gets a title and icon, but
        /// PageInit creates no content for it.
        /// </summary>
        public ContentMessagepopupView(EnumVars.CONTENTPOPUP_TYPE contentsPopUpType) : this()
        {
            this._contentPopupType = contentsPopUpType;

            // Page Initialize
            this.PageInit();
        }

        #endregion

        /// <summary>
        /// Each type maps to a fixed title and icon; a type with no case leaves both empty.
        /// </summary>
        void SetTitleBar()
        {
            string title = "";
            string imagePath = string.Empty;

            switch (this._contentPopupType)
            {
                case EnumVars.CONTENTPOPUP_TYPE.BOOKING_PHONE:
                    title = MessageConstant.Instance.POPUP_TITLE_BOOKING_PHONE;
                    imagePath = "\\Images\\ico10.png";
                    break;

                case EnumVars.CONTENTPOPUP_TYPE.BOOKING_SMS:
                    title = MessageConstant.Instance.POPUP_TITLE_BOOKING_SMS;
                    imagePath = "\\Images\\ico10.png";
                    break;

                case EnumVars.CONTENTPOPUP_TYPE.EMOTICON:
                    title = MessageConstant.Instance.POPUP_TITLE_EMOTICON;
                    imagePath = "\\Images\\ico11.png";
                    break;

                case EnumVars.CONTENTPOPUP_TYPE.MEMO:
                    title = MessageConstant.Instance.POPUP_TITLE_MEMO;
                    imagePath = "\\Images\\ico2.png";
                    break;

                case EnumVars.CONTENTPOPUP_TYPE.SHORTNUM:
                    title = MessageConstant.Instance.POPUP_TITLE_SHORTNUM;   
                    imagePath = "\\Images\\ico10.png";
                    break;

                case EnumVars.CONTENTPOPUP_TYPE.CONTACT:
                    title = MessageConstant.Instance.POPUP_TITLE_ADD_CONTACT;
                    imagePath = "\\Images\\ico9.png";
                    break;
            }

            // 타이틀 바 텍스트 설정
            this.img_Icon.Source = new BitmapImage(new Uri(imagePath, UriKind.Relative));
            this.txtBlkTitle.Text = title;
        }

        // Page 초기화 Method
        private void PageInit()
        {
            // 타이틀 바 텍스트 설정
            this.SetTitleBar();

            // Each type creates one content control; SHORTNUM and any unlisted type leave the
            // content area empty.
            if (this._contentPopupType == EnumVars.CONTENTPOPUP_TYPE.MEMO)
            {
                ui_cclContents.Content = new MemoPopupView(this._phoneNo, this._memoPopupRType);
            }
            else if (this._contentPopupType == EnumVars.CONTENTPOPUP_TYPE.EMOTICON)
            {
                ui_cclContents.Content = new EmoticonView(this._callBackEmoticonAction);
            }
            else if (this._contentPopupType == EnumVars.CONTENTPOPUP_TYPE.BOOKING_SMS)
            {
                // The two booking branches pass the same fields and differ only in the call type,
                // SMS or Call.
                ui_cclContents.Content = new BookingPopupView(this._reservID, this._phoneNo, this._list, this._message, this._searchItem, EnumVars.CALL_TYPE.SMS);
            }
            else if (this._contentPopupType == EnumVars.CONTENTPOPUP_TYPE.BOOKING_PHONE)
            {
                ui_cclContents.Content = new BookingPopupView(this._reservID, this._phoneNo, this._list, this._message, this._searchItem, EnumVars.CALL_TYPE.Call);
            }
            else if (this._contentPopupType == EnumVars.CONTENTPOPUP_TYPE.CONTACT)
            {
                // The same bool callback that MEMO uses on close is passed here, so the contact
                // form decides when to call it.
                ui_cclContents.Content = new ContactAddPopupView(this._phoneNo, this._callBackAction);
            }
        }

        // Page Binding Method
        private void PageBinding()
        {
            this.btn_Close.Click += OnWindowCloseButtonClick; //Poup Close Method
        }

        #region Public Properties

        /// <summary>
        /// The getter casts the hosted content, so content that is not a PopupControlBase throws an
        /// InvalidCastException, while empty content returns null.
        /// </summary>
        public UC.PopupControlBase ContentView
        {
            get { return (UC.PopupControlBase)this.ui_cclContents.Content; }
            set { this.ui_cclContents.Content = value; }
        }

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

        private void WindowBase_Closed(object sender, EventArgs e)
        {
            // Only memo popups report on close; for the contact type the callback is left to the
            // contact form itself.
            if (_contentPopupType == EnumVars.CONTENTPOPUP_TYPE.MEMO && _callBackAction != null)
            {
                _callBackAction(true);
            }
        }
    }
}
