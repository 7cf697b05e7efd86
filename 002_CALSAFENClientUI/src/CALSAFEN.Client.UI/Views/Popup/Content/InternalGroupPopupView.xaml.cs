/*
 * Code-behind for a popup content view based on PopupControlBase; its constructor only loads the
 * XAML-defined layout.
 */
using CALSAFEN.Client.UI.UC;

namespace CALSAFEN.Client.UI.Views.Popup.Content
{
    /// <summary>
    /// InternalGroupPopupView.xaml 的交互逻辑
    /// </summary>
    public partial class InternalGroupPopupView : PopupControlBase
    {
        public InternalGroupPopupView()
        {
            InitializeComponent();
        }
    }
}
