/*
 * Creates the notice list view model, links it to the view model of the embedded paging control,
 * and sets it as the DataContext that the XAML binds to.
 */
using System.Windows;
using System.Windows.Controls;
using CALSAFEN.Client.UI.Common;
using CALSAFEN.Client.UI.UC;
using CALSAFEN.Client.UI.ViewModels.Notice;
using CALSAFEN.Client.UI.ViewModels;

namespace CALSAFEN.Client.UI.Views.Notice
{
    /// <summary>
    /// NoticeView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class NoticeView : System.Windows.Controls.UserControl
    {
        public NoticeView()
        {
            InitializeComponent();

            var vm = new NoticeViewModel();
            vm.PagingVM = (PagingViewModel)pagingView.DataContext;
            DataContext = vm;         
        }
    }
}
