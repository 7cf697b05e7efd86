/*
 * Shows the emoticon popup: the given callback is handed to a new EmoticonPopupViewModel, which
 * becomes the view's DataContext.
 */
using CALSAFEN.Client.UI.UC;
using CALSAFEN.Client.UI.ViewModels.Popup.Content;
using System;
using System.Windows;
using System.Windows.Controls;

namespace CALSAFEN.Client.UI.Views.Popup.Content
{
    /// <summary>
    /// EmoticonView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class EmoticonView : PopupControlBase
    {
        public EmoticonView(Action<String> _callBackAction)
        {
            InitializeComponent();

            EmoticonPopupViewModel temp = new EmoticonPopupViewModel();
            temp._callBackAction = _callBackAction;
            
            this.DataContext = temp;            
        }
    }
}
