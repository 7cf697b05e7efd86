using CALSAFEN.Client.UI.Common;
using CALSAFEN.Client.UI.ViewModels;
using CALSAFEN.Client.UI.ViewModels.SMS;
using CALSAFEN.Client.UI.UC;

namespace CALSAFEN.Client.UI.Views.SMS
{
    public partial class SMSView : UserControlBase
    {
        // NOTE: 이 페이지에 해당하는 ViewModel 객체
        private SMSViewModel _smsVM;

        public SMSView()
        {
            InitializeComponent();
            // PageInit does all the set-up, including the child views; PageBinding is empty.
            PageInit();
            PageBinding();
        }

        // NOTE: 이 페이지에 대한 초기 Display
        private void PageInit()
        {
            //ViewModel 설정 (Header, Content, Footer)
            _smsVM = new SMSViewModel(Variables.HeaderMenuViewModel);
            // The same view model goes to this view and both child views before their PageInit and
            // PageBinding, which cast DataContext to SMSViewModel.
            this.DataContext = _smsVM;


            smsLeftView.DataContext = _smsVM;
            smsLeftView.PageInit();
            smsLeftView.PageBinding();


            smsRightView.DataContext = _smsVM;
            smsRightView.PageInit();
            smsRightView.PageBinding();
            // The first load shows page 1 of whatever search type the view model starts with.
            smsRightView.OnSearch(1);
        }

        // NOTE: 바인딩 정의
        private void PageBinding()
        {

        }
    }
}
