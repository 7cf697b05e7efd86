/*
 * Search box control that gives its text box and item combo to an AutoSearchViewModel as data
 * context, and can move keyboard focus to the text box.
 */
namespace CALSAFEN.Client.UI.UC
{
    using CALSAFEN.Client.UI.ViewModels;
    using System;
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class SearchTextBox : UserControl
    {
        public SearchTextBox()
        {
            this.InitializeComponent();
            base.DataContext = new AutoSearchViewModel(this.txtSearch, this.cmbSearchItem);
        }

        public void SetFocus()
        {
            // Queued rather than run at once, so focus is set after the dispatcher's current work
            // finishes.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(delegate {
                Keyboard.Focus(this.txtSearch);
            }), new object[0]);
        }
    }
}
