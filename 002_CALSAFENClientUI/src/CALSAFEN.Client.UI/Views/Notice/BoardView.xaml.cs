/*
 * Sets up the notice board view: it creates a BoardViewModel, hands it the view model of the
 * embedded paging control, and moves the comment list to its last entry whenever the view model
 * raises CommentScrollEvent.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CALSAFEN.Client.UI.Common;
using CALSAFEN.Client.UI.UC;
using CALSAFEN.Client.UI.ViewModels.Notice;
using CALSAFEN.Client.UI.ViewModels;

namespace CALSAFEN.Client.UI.Views.Notice
{
    /// <summary>
    /// BoardView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class BoardView : UserControl
    {
        public BoardView()
        {
            this.InitializeComponent();
            
            var vm = new BoardViewModel();
            vm.PagingVM = (PagingViewModel)pagingView.DataContext;
            vm.CommentScrollEvent += OnCommentScroll;
            DataContext = vm;   
        }

        /// <summary>
        /// 댓글 스크롤 처리
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCommentScroll(object sender, EventArgs e)
        {
            // Count - 1 selects the newest comment; with an empty list this is -1, which means no
            // selection.
            lstComment.SelectedIndex = lstComment.Items.Count - 1;
        }
    }
}
