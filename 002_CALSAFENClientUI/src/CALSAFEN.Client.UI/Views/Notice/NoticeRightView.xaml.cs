/*
 * Hosts the notice and board tabs with one shared NoticeMainViewModel, and keeps a prompt text in
 * the search box. Focusing the box clears the prompt, and leaving it empty or blank puts the
 * prompt back. PageInit reads the child views' view models from their DataContext, so it must run
 * after those views have set them. It then selects the first tab.
 */
using System.Windows;
using System.Windows.Controls;
using CALSAFEN.Client.UI.Common;
using CALSAFEN.Client.UI.UC;
using CALSAFEN.Client.UI.ViewModels.Notice;

namespace CALSAFEN.Client.UI.Views.Notice
{
    /// <summary>
    /// NoticeRightView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class NoticeRightView : UserControlBase
    {
        /// <summary>
        /// Created in the constructor and also set as the DataContext, so the focus handlers and
        /// PageInit change the same object the XAML binds to.
        /// </summary>
        NoticeMainViewModel _mainVM;

        public NoticeRightView()
        {
            InitializeComponent();

            _mainVM = new NoticeMainViewModel();
            DataContext = _mainVM;

            txtSearch.GotFocus += new RoutedEventHandler(txtSearch_GotFocus);
            txtSearch.LostFocus += new RoutedEventHandler(txtSearch_LostFocus);
        }

        /// <summary>
        /// 포커스 벗어날 때 처리
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtSearch_LostFocus(object sender, RoutedEventArgs e)
        {
            if(string.IsNullOrEmpty(_mainVM.SearchText) || string.IsNullOrWhiteSpace(_mainVM.SearchText))
            {
                _mainVM.SearchText = MessageConstant.Instance.NOTICE_SEARCH;
            }
        }

        /// <summary>
        /// 포커스 되었을 때 처리
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtSearch_GotFocus(object sender, RoutedEventArgs e)
        {
            // Only the exact prompt text is cleared, so text the user typed stays when the box
            // gets focus again.
            if(_mainVM.SearchText == MessageConstant.Instance.NOTICE_SEARCH)
            {
                _mainVM.SearchText = string.Empty;
            }
        }

        #region - public method -

        /// <summary>
        /// 화면 초기화
        /// </summary>
        public void PageInit()
        {
            _mainVM.NoticeViewModel = (NoticeViewModel)noticeView.DataContext;
            _mainVM.BoardViewModel = (BoardViewModel)boardView.DataContext;
            _mainVM.TabSelectedIndex = 0;
        }
        
        #endregion
    }
}
