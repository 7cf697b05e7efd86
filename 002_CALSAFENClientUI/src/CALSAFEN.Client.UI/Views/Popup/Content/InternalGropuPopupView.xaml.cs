using CALSAFEN.Client.UI.UC;

namespace CALSAFEN.Client.UI.Views.Popup.Content
{
    /// <summary>
    /// InternalGropuPopupView.xaml 的交互逻辑
    /// </summary>
    public partial class InternalGropuPopupView : PopupControlBase
    {
        public InternalGropuPopupView()
        {
            InitializeComponent();
        }
    }
}
