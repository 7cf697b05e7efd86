/*
 * Shows the call memos stored for one phone number and saves new ones, either locally or through
 * the public memo service. The constructor sets the phone number and then calls PageInit, which
 * picks the visible panel from a contact lookup and starts a 0.3-second timer, and then
 * PageBinding, which attaches the button, selection, search and service handlers. PageSetDB
 * rebuilds the list from the local MemoService. It is called on the first timer tick while the
 * shared Variables.ckDownload flag is true, after a search, after a private save, and after a
 * successful public registration through SyncData. OnRequestCompleted fills the same list from a
 * server response instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using CALSAFEN.Client.Libs.CRMService;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Service;
using CALSAFEN.Client.Libs.Util;
using CALSAFEN.Client.UI.Common;
using CALSAFEN.Client.UI.ViewModels.Contact;
using CALSAFEN.Client.UI.ViewModels.Memo;
using CALSAFEN.Client.UI.ViewModels.Popup.Content;
using System.Threading.Tasks;
using static CALSAFEN.Client.Libs.Common.EnumVars;
using System.Windows.Threading;
using System.ComponentModel;
using CALSAFEN.Client.UI.ViewModels;

namespace CALSAFEN.Client.UI.Views.Popup.Content
{
    using Memo = CALSAFEN.Client.Libs.Models.Memo;
    /// <summary>
    /// MemoPopupView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MemoPopupView : CALSAFEN.Client.UI.UC.PopupControlBase
    {
        /// <summary>
        /// PageInit replaces DataContext with a new MemoPopupViewModel, so reading this earlier
        /// returns whatever DataContext held before that.
        /// </summary>
        public MemoPopupViewModel MemoPopupViewModel { get { return (MemoPopupViewModel)DataContext; } }

        private PublicMemoService _crmMemoService;
        private string _phoneNo = string.Empty;
        /// <summary>
        /// Starts as PRIVATE and is changed only by OnSelectionPropertyChanged; OnButtonClick uses
        /// it to choose between the public service and local storage.
        /// </summary>
        private MEMO_GUBUN _memoGubun = MEMO_GUBUN.PRIVATE;
        private MEMOPOPUP_TYPE _memoPopupType;
        private MemoService _memoService = new MemoService();
        private MemoViewModel _memoviewmodel = new MemoViewModel();
        CALSAFEN.Client.UI.ViewModels.AutoSearchViewModel searchVM;
        /// <summary>
        /// Acts as a one-shot loader: the first tick that sees ckDownload true reloads the list and
        /// then stops the timer.
        /// </summary>
        private DispatcherTimer _timer;

        public string PhoneNo
        {
            get { return _phoneNo; }
            set
            {
                _phoneNo = value;
                // The same formatted number goes into all three panels' text blocks, so whichever
                // panel is visible shows it; _phoneNo keeps the raw value, and callers strip "-"
                // before querying.
                txtNotRegisteredPhone.Text = txtNoSearchPhone.Text = txtPhone.Text = CommonLibs.GetPhoneFormatted(_phoneNo);
            }
        }

        public MemoPopupView(string _phoneNo, MEMOPOPUP_TYPE _memoPopupType)
        {
            InitializeComponent();
            this._memoPopupType = _memoPopupType;
            // PhoneNo is set before PageInit because PageInit looks up the contact by this number.
            this.PhoneNo = _phoneNo;
            // PageInit must run before PageBinding: PageBinding subscribes to _crmMemoService,
            // searchVM and the view model, which are all created or assigned in PageInit.
            this.PageInit();
            this.PageBinding();
        }

        public void PageInit()
        {
            _timer = new DispatcherTimer();
            _timer.Interval = TimeSpan.FromSeconds(0.3);

            this.DataContext = new MemoPopupViewModel();
            _crmMemoService = new PublicMemoService();

            searchVM = (CALSAFEN.Client.UI.ViewModels.AutoSearchViewModel)SearchControl.DataContext;
            searchVM.SearchType = SEARCH_TYPE.NAME;

            // In search mode only the search panel is shown, and the name field is filled if the
            // number matches a contact.
            if (_memoPopupType == MEMOPOPUP_TYPE.SEAERCH)
            {
                gdSearch.Visibility = System.Windows.Visibility.Visible;
                gdNotRegisteredAndNoSearch.Visibility = System.Windows.Visibility.Hidden;
                gdRegisteredAndNoSearch.Visibility = System.Windows.Visibility.Hidden;
                CallLog _contact = GetContactInfo(PhoneNo);
                if (_contact != null)
                {
                    txtName.Text = _contact.NAME;
                }
            }
            else
            {
                // For a blank number none of the three panels has its visibility changed here.
                if (!string.IsNullOrWhiteSpace(PhoneNo))
                {
                    gdSearch.Visibility = System.Windows.Visibility.Hidden;
                    CallLog _contact = GetContactInfo(PhoneNo);
                    if (_contact != null)
                    {
                        gdNotRegisteredAndNoSearch.Visibility = System.Windows.Visibility.Hidden;
                        gdRegisteredAndNoSearch.Visibility = System.Windows.Visibility.Visible;
                        txtNoSearchName.Text = _contact.NAME;
                    }
                    else
                    {
                        gdNotRegisteredAndNoSearch.Visibility = System.Windows.Visibility.Visible;
                        gdRegisteredAndNoSearch.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
            }
            // The flag is set before the timer starts so that the first tick loads the memo list.
            Variables.ckDownload = true;
            //메모수 다운로드
            OnStartTick();
        }

        public void PageBinding()
        {
            try
            {
                btnAddContact.Click += OnAddContact;
                this.MemoPopupViewModel.PopupButtonClick += OnButtonClick;
                this.MemoPopupViewModel.SelectionPropertyChanged += OnSelectionPropertyChanged;
                _crmMemoService.RequestCompleted += OnRequestCompleted;
                _crmMemoService.RegistCompleted += OnRegistCompleted;
                _crmMemoService.RequestListCompleted += _memoviewmodel.RequestPublicListCompleted;
                searchVM.SearchEvent += OnSearchEvent;
            }
            catch
            {
                throw;
            }
        }

        private void PageSet()
        {
            try
            {
                // Dashes are removed because PhoneNo may hold a formatted number; the answer
                // arrives in OnRequestCompleted.
                _crmMemoService.GetMemo(PhoneNo.Replace("-", ""));
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 메모정보다운로드
        /// </summary>
        public void SyncData()
        {
            string strMemoDate = "";
            //메모일자
            strMemoDate = _memoService.GetMemoDate();
            // Asks the server for memos based on the date returned by the local memo store.
            _crmMemoService.Get_Memo_FULL(strMemoDate);

            // The local reload is queued at Background priority on the application dispatcher
            // rather than run inline.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                this.PageSetDB();
            }));
        }

        public void PageSetDB()
        {
            try
            {
                this.MemoPopupViewModel.MemoContent = string.Empty;
                _memoviewmodel.TryPageChange(1, "");
                List<Memo> _memolist = _memoService.GetMemo(PhoneNo.Replace("-", ""));

                // Sorting by CDATE ascending puts the newest memo last; for example, memos from
                // 09:00, 10:00 and 11:00 end with 11:00 as the latest entry.
                _memolist = (_memolist.ToList().OrderBy(x => x.CDATE)).ToList();
                if (_memolist.Count > 0)
                {
                    foreach (var item in _memolist)
                    {
                        // IS_OPEN 1 shows the public marker; any other value collapses it.
                        item.PublicVisibility = item.IS_OPEN == 1 ? Visibility.Visible : Visibility.Collapsed;
                        item.LatestVisibility = Visibility.Hidden;
                        // HTML markup is stripped from the body before display.
                        item.BODY = RegExUtil.StripHtml(item.BODY.ToString());
                    }

                    // On the newest memo the public marker is hidden and the latest marker is
                    // shown.
                    _memolist.Last().PublicVisibility = Visibility.Hidden;
                    _memolist.Last().LatestVisibility = Visibility.Visible;
                }

                lstBoxContent.ItemsSource = _memolist;
                // With an empty list only this assignment runs; otherwise the selection moves to
                // the last (newest) item and it is scrolled into view.
                lstBoxContent.SelectedIndex = 0;

                if (lstBoxContent.Items.Count > 0)
                {
                    lstBoxContent.SelectedIndex = lstBoxContent.Items.Count - 1;
                    lstBoxContent.ScrollIntoView(lstBoxContent.SelectedItem);
                }
            }
            catch
            {
                throw;
            }
        }

        private void OnSearchEvent(object sender, SearchItem item)
        {
            // A search result without a phone number falls back to the typed text, so a number
            // that matches no contact can still be searched.
            string phone = string.IsNullOrWhiteSpace(item.PhoneNumber) ? item.InputText : item.PhoneNumber;

            PhoneNo = phone;
            txtName.Text = item.Name;
            PageSetDB();
        }

        void OnRegistCompleted(object s, Response e)
        {
            // Only the SVC_RT code "0000" triggers a resync; any other code leaves the list
            // unchanged.
            if (e.SVC_RT.Equals("0000"))
            {
                this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
                {
                    this.SyncData();
                }));
            }
        }

        private void OnRequestCompleted(object s, MemoGetResponse e)
        {
            string strMemoDate = "";
            //메모일자
            strMemoDate = _memoService.GetMemoDate();


            // A full memo download is requested before the list is updated from the response.
            _crmMemoService.Get_Memo_FULL(strMemoDate);

            // Invoke marshals the list update onto this control's dispatcher, where the list box
            // must be changed.
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                if (e.SVC_RT.Equals("0000"))
                {
                    this.MemoPopupViewModel.MemoContent = string.Empty;

                    // Sorted and marked the same way as in PageSetDB, so both paths display the
                    // list identically.
                    List<Memo> _memolist = (e.DATAS.ToList().OrderBy(x => x.CDATE)).ToList();
                    if (_memolist.Count > 0)
                    {
                        foreach (var item in _memolist)
                        {
                            item.PublicVisibility = item.IS_OPEN == 1 ? Visibility.Visible : Visibility.Collapsed;
                            item.LatestVisibility = Visibility.Hidden;
                            item.BODY = RegExUtil.StripHtml(item.BODY.ToString());
                        }

                        _memolist.Last().PublicVisibility = Visibility.Hidden;
                        _memolist.Last().LatestVisibility = Visibility.Visible;
                    }
                    lstBoxContent.ItemsSource = _memolist;
                    lstBoxContent.SelectedIndex = 0;

                    if (lstBoxContent.Items.Count > 0)
                    {
                        lstBoxContent.SelectedIndex = lstBoxContent.Items.Count - 1;
                        lstBoxContent.ScrollIntoView(lstBoxContent.SelectedItem);
                    }
                }
            }));


        }

        private void OnAddContact(object s, RoutedEventArgs e)
        {
            ContactArgument arg = new ContactArgument();
            // Passes the formatted, trimmed number shown in the unregistered panel.
            arg.PhoneNumber = txtNotRegisteredPhone.Text.Trim();
            ((MainWindow)Application.Current.MainWindow).OnQuickContact(this, arg);
        }

        private void OnButtonClick(object s, PropertyChangedEventArgs e)
        {
            // The enclosing window must be a ContentMessagepopupView, or this cast throws.
            ContentMessagepopupView parentDialog = (ContentMessagepopupView)Window.GetWindow(this.Parent);

            // "close" is compared case-insensitively; any other property name is treated as a save
            // request.
            if (e.PropertyName.Equals("close", StringComparison.OrdinalIgnoreCase))
            {
                parentDialog.Close();
                return;
            }

            // A save needs non-blank memo text and a number that is non-blank once dashes are
            // removed; otherwise an alert is queued and nothing is stored.
            if (string.IsNullOrWhiteSpace(this.MemoPopupViewModel.MemoContent))
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.MEMO_NO_CONTENT, MessageConstant.Instance.MEMO_NO_POPUP_TITLE);
                }));

                return;
            }
            if (string.IsNullOrWhiteSpace(PhoneNo.Replace("-", "").Trim()))
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.MEMO_NO_PHONE_NO, MessageConstant.Instance.MEMO_NO_POPUP_TITLE);
                }));
                return;
            }

            Memo memo = new Memo();
            memo.CDATE = DateTime.Now;
            memo.CALLER = this.PhoneNo.Replace("-", "").Trim();
            memo.WRITER = Variables.Owner.USER_ID;
            // Double quotes become two single quotes and backslashes become slashes, so He said
            // "hi" \ is stored as He said ''hi'' /.
            memo.BODY = this.MemoPopupViewModel.MemoContent.Replace("\"", "''").Replace("\\", "/").Trim();
            memo.CONTACT_ID = 0;
            // The combo index is stored directly: 0 for private and 1 for public, the same indices
            // that set _memoGubun.
            memo.IS_OPEN = cboContactType.SelectedIndex;

            if (_memoGubun == MEMO_GUBUN.PUBLIC)
            {
                _crmMemoService.Regist(memo);
                // The timer restarts with the flag cleared, so its ticks skip reloading; the
                // refresh comes from OnRegistCompleted calling SyncData.
                Variables.ckDownload = false;
                OnStartTick();
                return;
            }
            // Private memos are written locally and the list is reloaded at once.
            _memoService.RegistMemo(memo);
            PageSetDB();
        }

        private void OnSelectionPropertyChanged(object s, PropertyChangedEventArgs e)
        {
            // Indices other than 0 and 1 leave _memoGubun unchanged.
            switch (cboContactType.SelectedIndex)
            {
                case 0:
                    _memoGubun = MEMO_GUBUN.PRIVATE;
                    break;
                case 1:
                    _memoGubun = MEMO_GUBUN.PUBLIC;
                    break;
                default:
                    break;
            }
        }

        public CallLog GetContactInfo(string phoneNo)
        {
            List<CallLog> _contactinfo = Variables.ContactService.GetContactInfo(phoneNo, PARAM_TYPE.PHONE);
            // Returns the first match, or null when the number has no contact; PageInit uses null
            // to show the unregistered panel.
            if (_contactinfo.Count == 0)
            {
                return null;
            }
            return _contactinfo.First();

        }

        #region 메모개수 가져오는 타이머

        /// <summary>
        /// Timer start
        /// </summary>
        public void OnStartTick()
        {
            Task.Factory.StartNew(() =>
            {
                _timer.Tick += OnTick;
                _timer.Start();
            });
        }

        /// <summary>
        /// 중지
        /// </summary>
        public void OnStopTick()
        {
            // Clearing the flag and detaching the handler make each start load the list at most
            // once.
            Variables.ckDownload = false;
            _timer.Tick -= OnTick;
            _timer.Stop();
        }

        /// <summary>
        /// Tick event hendler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTick(object sender, EventArgs e)
        {
            // With the flag set in PageInit, this runs about 0.3 seconds after the view is built.
            if (Variables.ckDownload)
            {
                this.PageSetDB();
                OnStopTick();
            }
        }

        #endregion
    }
}
