namespace CALSAFEN.Client.UI.Views.Contact
{
    using CALSAFEN.Client.Libs.Common;
    using CALSAFEN.Client.UI.ViewModels;
    using CALSAFEN.Client.UI.ViewModels.Contact;
    using System.Windows.Controls;

    /// <summary>
    ///  ContactRightView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ContactRightView : UC.UserControlBase
    {
        /// <summary>
        /// 새 인스턴스를 초기화 <see cref="ContactRightView"/> 합니다.
        /// </summary>
        public ContactRightView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 연락처 페이지 초기화 기능
        /// </summary>
        public void PageInit()
        {
            // This must run after DataContext and SearchControl.DataContext are set; both casts
            // throw if they are another type.
            ContactViewModel viewModel = (ContactViewModel)this.DataContext;

            //공통페이징은 하나의 뷰를 돌려쓰기때문에 뷰모델을 따로 정의해서 뷰에 할당하고 한곳에서만 쓰도록함.
            PagingViewModel pagingViewModel = new PagingViewModel();
            FavoriteView.contactPagingView.SetDataContext(pagingViewModel);
            ContactView.contactPagingView.SetDataContext(pagingViewModel);

            BlackListView.contactPagingView.SetDataContext(pagingViewModel);

            AutoSearchViewModel searchVM = (AutoSearchViewModel)SearchControl.DataContext;
            searchVM.SearchType = EnumVars.SEARCH_TYPE.Contact;

            viewModel.SearchVM = searchVM;
            viewModel.PagingVM = pagingViewModel;
            // Tab index 1 is the starting tab on every call to PageInit.
            viewModel.TabSelectedIndex = 1;
        }
    }
}
