/*
 * Shows a form for adding a contact inside a popup window, passing the phone number and caller's
 * callback to a ContactLeftViewModel. The view model talks back through a close delegate that
 * shuts the hosting window and a SetControlFocused event naming the text box to focus.
 */
using CALSAFEN.Client.UI.UC;
using CALSAFEN.Client.UI.ViewModels.Contact;
using CALSAFEN.Client.UI.ViewModels.Popup.Content;
using System;
using System.Windows;
using System.Windows.Controls;

namespace CALSAFEN.Client.UI.Views.Popup.Content
{
    /// <summary>
    /// ContactAddPopupView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ContactAddPopupView : PopupControlBase
    {
        public ContactAddPopupView() : base(string.Empty)
        {
            this.InitializeComponent();
            // Focus moves to the name box whenever visibility changes, on showing and on hiding
            // alike.
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(ContactAddPopupView_IsVisibleChanged);
        }

        void ContactAddPopupView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.txtName.Focus();
        }

        public ContactAddPopupView(string phoneNumber, Action<bool> callBackAction) : this()
        {
            ContactLeftViewModel _viewmodel = new ContactLeftViewModel(phoneNumber, callBackAction, CloseAction);
            this.DataContext = _viewmodel;
            _viewmodel.SetControlFocused += OnControlFocus;
        }

        private void CloseAction()
        {
            ContentMessagepopupView parentDialog = (ContentMessagepopupView)Window.GetWindow(this.Parent);
            parentDialog.Close();
        }

        private void OnControlFocus(Object sender, string controlName)
        {
            // The name must refer to a TextBox in this view; an unknown name gives null and is
            // skipped.
            var textBox = (TextBox)this.FindName(controlName);
            if (textBox != null) textBox.Focus();
        }
    }
}
