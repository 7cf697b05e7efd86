/*
 * Record content control for a MessagepopupView. Any popup button click writes the clicked
 * button's name into the host's ReturnValue, sets DialogResult to true and closes the window.
 */
using CALSAFEN.Client.Libs.Common;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.UI.UC;
using System.Windows;

namespace CALSAFEN.Client.UI.Views.Popup.Message
{
    /// <summary>
    /// RecordView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class RecordView : PopupControlBase
    {
        public RecordView()
        {
            InitializeComponent();

            // Initialize
            this._popupVM.PopupButtonClick += OnButtonClick;
        }

        // 버튼 클릭시 발생
        private void OnButtonClick(object s, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The cast assumes this control is hosted in a MessagepopupView. Setting DialogResult
            // is only valid when that window was opened with ShowDialog; otherwise WPF throws
            // InvalidOperationException.
            DependencyObject parent = this.Parent;
            MessagepopupView win = (MessagepopupView)System.Windows.Window.GetWindow(parent);
            win.ReturnValue = e.PropertyName;
            win.DialogResult = true;
            win.Close();
        }
    }
}
