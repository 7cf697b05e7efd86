/*
 * Shows a one-button message popup: the text is set on the popup view model, and its button click
 * closes the enclosing window.
 */
using CALSAFEN.Client.UI.UC;
using CALSAFEN.Client.UI.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace CALSAFEN.Client.UI.Views.Popup.Message
{
	/// <summary>
	/// MessageOK.xaml에 대한 상호 작용 논리
	/// </summary>
	public partial class MessageOK : PopupControlBase
	{
		public MessageOK(string message)
		{
			this.InitializeComponent();

			_popupVM.PopupButtonClick += OnButtonClick;
			_popupVM.Message = message;
		}

		private void OnButtonClick(object s, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// The hosting window is expected to be a MessagepopupView.
			MessagepopupView parentDialog = (MessagepopupView)Window.GetWindow(this.Parent);
			parentDialog.Close();
		}
	}
}
