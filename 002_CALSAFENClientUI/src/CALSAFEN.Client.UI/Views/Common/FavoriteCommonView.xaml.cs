/*
 * Code-behind for a favourites grid that works with ContactViewModel. PageInit gives the paging
 * control's view model to the contact view model and binds tab 0, so it needs DataContext to be
 * set already. Double-clicking a row dials, texts or opens the contact according to the main panel
 * type, and dragging a row sends that one contact under the "CONTACT" format.
 */
using CALSAFEN.Client.Libs.Common;
using CALSAFEN.Client.UI.UC;
using CALSAFEN.Client.UI.ViewModels.Login;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CALSAFEN.Client.UI.Common;
using CALSAFEN.Client.UI.ViewModels;
using CALSAFEN.Client.UI.ViewModels.Contact;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Util;

namespace CALSAFEN.Client.UI.Views.Common
{
    using Contact = CALSAFEN.Client.Libs.Models.Contact;
    /// <summary>
    /// FavoriteCommonView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class FavoriteCommonView : UserControlBase
    {
        /// <summary>
        /// Must equal the key that the group list in ContactCommonView reads, so contacts dragged
        /// from here can be dropped on its groups.
        /// </summary>
        const string DRAG_DATA = "CONTACT";

        private System.Windows.Point _startPoint;

        public FavoriteCommonView()
        {
            InitializeComponent();
        }

        public void PageInit()
        {
            ContactViewModel contactCommonViewModel = (ContactViewModel)this.DataContext;
            // The paging view's DataContext must already be a PagingViewModel, or the cast throws.
            contactCommonViewModel.PagingVM = (PagingViewModel)contactPagingView.DataContext;
            contactCommonViewModel.TabBind(0, false);
        }

        /// <summary>
        /// Rows without a Contact or without a selected phone are ignored; panel types other than
        /// the three checked do nothing.
        /// </summary>
        protected void Row_DoubleClick(object sender, EventArgs args)
        {
            DataGridRow dataGridRow = (DataGridRow)sender;
            Contact contactModel = (Contact)dataGridRow.Item;

            if (contactModel == null || contactModel.SelectPhone == null)
                return;

            ContactViewModel tempContactCommonViewModel = (ContactViewModel)this.DataContext;
            if (Variables.MainPanelType == Libs.Common.EnumVars.PANEL_TYPE.PHONE)
            {
                tempContactCommonViewModel.QuickDial( contactModel.SelectPhone.DISPLAY_PHONENUM );
            }
            else if (Variables.MainPanelType == Libs.Common.EnumVars.PANEL_TYPE.SMS)
            {
                tempContactCommonViewModel.QuickSMS( contactModel.SelectPhone.DISPLAY_PHONENUM );
            }
            else if (Variables.MainPanelType == Libs.Common.EnumVars.PANEL_TYPE.CONTACT)
            {
                tempContactCommonViewModel.ViewContactByDoubleClick(contactModel);
            }
        }

        private void DataGrid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _startPoint = e.GetPosition(null);
            // Unlike the contact view, this press leaves the grid selection untouched.
            Logger.WriteDebugLog(this.GetType(), _startPoint.ToString());
        }

        private void DataGrid_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed) return;
            Mouse.SetCursor(System.Windows.Input.Cursors.Hand);
            Point mousePos = e.GetPosition(null);
            Vector diff = _startPoint - mousePos;

            if (e.LeftButton == MouseButtonState.Pressed && (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance))
            {
                // Start Oeparation
                DataGridRow dataGridRow = (DataGridRow)sender;
                Contact selectedContact = (Contact)dataGridRow.Item;

                Logger.WriteDebugLog(this.GetType(), "MOUSE_MOVE:" + selectedContact.FULL_NAME);

                // Only the row under the pointer is dragged. It is wrapped in a one-item list so
                // the drop side receives the same List<Contact> type as it does from the contact
                // grid, but here the effect is Move.
                DataObject dataObject = new DataObject(DRAG_DATA, new System.Collections.Generic.List<Contact>() { selectedContact });
                DragDrop.DoDragDrop(dataGridRow, dataObject, DragDropEffects.Move);

                ContactViewModel contactViewModel = (ContactViewModel)this.DataContext;
                // Runs after DoDragDrop returns, whether or not the drop succeeded.
                contactViewModel.SetContactSource(0);
            }
        }
    }
}
