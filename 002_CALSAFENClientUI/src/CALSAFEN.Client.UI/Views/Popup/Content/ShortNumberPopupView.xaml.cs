/*
 * Code-behind for a popup content view that binds a ShortNumberViewModel for one phone number and
 * gives it a callback that closes the hosting window.
 */
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.UI.UC;
using CALSAFEN.Client.UI.ViewModels.Popup.Content;
using System.Windows;
using System.Windows.Controls;

namespace CALSAFEN.Client.UI.Views.Popup.Content
{
    /// <summary>
    /// ShortNumberPopupView.xaml 的交互逻辑
    /// </summary>
    public partial class ShortNumberPopupView : PopupControlBase
    {
        public ShortNumberPopupView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chaining to this() runs InitializeComponent first, so the layout exists before the
        /// DataContext is set.
        /// </summary>
        public ShortNumberPopupView(ContactPhoneNum phoneNum):this()
        {
            ShortNumberViewModel vm = new ShortNumberViewModel(phoneNum,CloseAction);
            this.DataContext = vm;
        }

        private void CloseAction()
        {
            DependencyObject parent = this.Parent;
            // The host window is found from the logical parent and must be a
            // ContentMessagepopupView, or the cast throws.
            ContentMessagepopupView w = (ContentMessagepopupView)Window.GetWindow(parent);
            w.Close();
        }
    }
}
