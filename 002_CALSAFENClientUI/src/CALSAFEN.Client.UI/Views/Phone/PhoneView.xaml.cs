/*
 * Hosts the phone screen. One PhoneViewModel drives this control, its left view and the phone
 * right panel. The memo and notice right panels are also built once, in the constructor. Later,
 * InitRightView picks one of these prebuilt panels based on the global panel type and hands it to
 * the view model's PanelRightView, so it relies on the constructor having created them.
 */
using CALSAFEN.Client.UI.Common;
using CALSAFEN.Client.UI.ViewModels.Memo;
using CALSAFEN.Client.UI.ViewModels.Notice;
using CALSAFEN.Client.UI.ViewModels.Phone;
using CALSAFEN.Client.UI.Views.Memo;
using CALSAFEN.Client.UI.Views.Notice;
using System.Windows.Controls;

namespace CALSAFEN.Client.UI.Views.Phone
{
    /// <summary>
    /// PhoneView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PhoneView : UI.UC.UserControlBase
    {
        PhoneRightView _phoneRightView;
        PhoneViewModel _phoneVM;

        // Memo
        MemoRightView _memoRightView;
        MemoViewModel _memoVM;

        // Notice
        NoticeRightView _noticeRightView;
        NoticeViewModel _noticeVM;

        public PhoneView()
        {
            // InitializeComponent must run first so the XAML-declared phoneLeftView exists before
            // PageInit sets it up.
            InitializeComponent();

            PageInit();

            PageBinding();
        }

        /// <summary>
        /// 페이지초기화
        /// </summary>
        private void PageInit()
        {
            // Phone
            _phoneVM = new PhoneViewModel(Variables.HeaderMenuViewModel);
            this.DataContext = this._phoneVM;
            // The left view shares the control's view model, so both read the same PanelRightView.
            this.phoneLeftView.DataContext = this._phoneVM;
            this.phoneLeftView.PageInit();
            this.phoneLeftView.PageBinding();

            _phoneRightView = new PhoneRightView();
            _phoneRightView.DataContext = this._phoneVM;
            _phoneRightView.PageInit();
            _phoneRightView.PageBinding();

            // Memo
            _memoVM = new MemoViewModel();
            _memoRightView = new MemoRightView();
            _memoRightView.DataContext = _memoVM;
            _memoRightView.PageInit();
            _memoRightView.PageBinding();

            // Notice 
            _noticeVM = new NoticeViewModel();
            _noticeRightView = new NoticeRightView();
        }

        /// <summary>
        /// 페이지바인딩
        /// </summary>
        private void PageBinding()
        {

        }

        /// <summary>
        /// RightView 초기화
        /// </summary>
        public void InitRightView()
        {
            switch (Variables.MainPanelType)
            {
                case Libs.Common.EnumVars.PANEL_TYPE.PHONE:
                    // Each case reuses the panel instance built in PageInit rather than creating a
                    // new one, then calls its OnSearch(1).
                    _phoneVM.PanelRightView = _phoneRightView;
                    _phoneRightView.OnSearch(1);
                    break;
                case Libs.Common.EnumVars.PANEL_TYPE.MEMO:
                    _phoneVM.PanelRightView = _memoRightView;
                    _memoRightView.OnSearch(1);
                    break;
                case Libs.Common.EnumVars.PANEL_TYPE.NOTICE:
                    _phoneVM.PanelRightView = _noticeRightView;
                    // The notice panel reruns PageInit every time it is selected instead of
                    // searching.
                    _noticeRightView.PageInit();
                    break;
                // Any other panel type leaves PanelRightView unchanged.
                default:
                    break;
            }
        }

        /// <summary>
        /// Exposes the same instance the views are bound to.
        /// </summary>
        public PhoneViewModel PhoneVM { get { return _phoneVM; } }
    }
}
