/*
 * Code-behind for the left contact panel that steers keyboard focus. On load it focuses txtName;
 * Tab in txtComp jumps to lbContact, and Tab on btnCancel wraps back to txtName, so focus cycles
 * through the panel. PageInit lets the view model request focus by control name through its
 * SetControlFocused event. It must run after DataContext holds a ContactLeftViewModel, or its cast
 * fails.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CALSAFEN.Client.UI.UC;

namespace CALSAFEN.Client.UI.Views.Contact
{
    /// <summary>
    /// ContactLeftView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ContactLeftView : UserControlBase
    {
        public ContactLeftView()
        {
            InitializeComponent();
            this.Loaded += ContactLeftView_Loaded;
            this.btnCancel.KeyDown += btnCancel_KeyDown;
            this.txtComp.KeyDown += txtComp_KeyDown;
        }

        private void txtComp_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {
                // Marking the key handled stops WPF's default Tab navigation, so focus lands on
                // the chosen control instead.
                e.Handled = true;
                this.lbContact.Focus();
            }
        }

        private void btnCancel_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {
                e.Handled = true;
                this.txtName.Focus();
            }
        }
        /// <summary>
        /// 화면 로드 후 포커스 주기
        /// </summary>
        void ContactLeftView_Loaded(object sender, RoutedEventArgs e)
        {
            txtName.Focus();
        }

        /// <summary>
        /// 해당 화면 초기화(포커스 이동 이벤트 연결)
        /// </summary>
        public void PageInit()
        {
            ((ViewModels.Contact.ContactLeftViewModel)this.DataContext).SetControlFocused += OnControlFocus;
            
        }

        /// <summary>
        /// FindName을 이용한 해당 콘트롤 Focus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="controlName"></param>
        private void OnControlFocus(object sender, string controlName)
        {
            // FindName returns null for an unknown name, and the null check skips it; a found
            // element that is not a TextBox fails the cast.
            var control = (TextBox)this.FindName(controlName);
            if (control != null)
            {
                control.Focus();
            }
        }
    }
}
