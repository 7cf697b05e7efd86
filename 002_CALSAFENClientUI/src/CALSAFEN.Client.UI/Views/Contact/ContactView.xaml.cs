/*
 * Sets up the contact screen by creating its two view models and linking the left one to the right
 * one. They become the data contexts of this view and its child views, and then each child view is
 * initialized.
 */
using CALSAFEN.Client.UI.UC;
using CALSAFEN.Client.UI.ViewModels.Contact;
using System.Windows;
using System.Windows.Controls;

namespace CALSAFEN.Client.UI.Views.Contact
{
    /// <summary>
    /// Contact.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ContactView : UserControlBase
    {
        private ContactViewModel _contactVM;
        private ContactLeftViewModel _contactLeftVM;

        public ContactView()
        {
            InitializeComponent();

            // PageInit must run before PageBind, because the child PageInit methods read the
            // DataContext assigned here.
            PageInit();

            PageBind();
        }

        private void PageInit()
        {

            _contactVM = new ContactViewModel(UI.Common.Variables.HeaderMenuViewModel);
            _contactLeftVM = new ContactLeftViewModel();
            // Gives the left view model a reference to the right panel's view model.
            _contactLeftVM.RightVM = _contactVM;

            this.DataContext = _contactVM;
            this.contactRightView.DataContext = _contactVM;
            this.contactLeftView.DataContext = _contactLeftVM;
        }

        private void PageBind()
        {
            this.contactRightView.PageInit();
            this.contactLeftView.PageInit();
        }
    }
}
