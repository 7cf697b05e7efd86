/*
 * Code-behind for a contact view with a contact grid and a group list box; every handler reaches
 * its view model by casting DataContext to ContactViewModel. Double-clicking a row dials, texts or
 * opens the contact, depending on the current main panel type. Dragging from the grid puts a list
 * of contacts under the "CONTACT" format, and dropping that list on a group item adds the
 * qualifying contacts to that group. Each drag depends on its mouse-down handler having stored a
 * start point first, because the move handlers measure distance from it.
 */
using CALSAFEN.Client.Libs.Common;
using CALSAFEN.Client.UI.UC;
using CALSAFEN.Client.UI.ViewModels.Login;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using CALSAFEN.Client.UI.Common;
using CALSAFEN.Client.UI.ViewModels;
using CALSAFEN.Client.UI.ViewModels.Contact;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Util;

namespace CALSAFEN.Client.UI.Views.Common
{
    using Contact = CALSAFEN.Client.Libs.Models.Contact;
    /// <summary>
    /// ContactCommonView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ContactCommonView : UserControlBase
    {
        /// <summary>
        /// Data format key shared by the grid drag source and the group drop target; if the two
        /// sides used different strings, the drop would find no data.
        /// </summary>
        const string DRAG_DATA = "CONTACT";

        /// <summary>
        /// Pointer position at the last left-button press on the grid, in window coordinates, read
        /// by DataGrid_PreviewMouseMove to decide when a drag starts.
        /// </summary>
        private System.Windows.Point _startPoint;
        /// <summary>
        /// Same role for the group list box; it is kept separate so a press on the grid does not
        /// move the group drag origin.
        /// </summary>
        private System.Windows.Point _groupStartPoint;

        public ContactCommonView()
        { 
            InitializeComponent();
        }

        /// <summary>
        /// The row's Item must be a Contact, and rows without a selected phone are ignored. Panel
        /// types other than the three checked do nothing.
        /// </summary>
        protected void Row_DoubleClick( object sender, EventArgs args )
        {
            DataGridRow dataGridRow = ( DataGridRow ) sender;
            Contact contactModel = ( Contact ) dataGridRow.Item;

            if ( contactModel == null || contactModel.SelectPhone == null)
                return;

            ContactViewModel tempContactCommonViewModel = (ContactViewModel)this.DataContext;
            if( Variables.MainPanelType == Libs.Common.EnumVars.PANEL_TYPE.PHONE)
            {
                tempContactCommonViewModel.QuickDial( contactModel.SelectPhone.DISPLAY_PHONENUM );
            }
            else if( Variables.MainPanelType == Libs.Common.EnumVars.PANEL_TYPE.SMS)
            {
                tempContactCommonViewModel.QuickSMS( contactModel.SelectPhone.DISPLAY_PHONENUM );
            }
            else if (Variables.MainPanelType == Libs.Common.EnumVars.PANEL_TYPE.CONTACT)
            {
                tempContactCommonViewModel.ViewContactByDoubleClick( contactModel );
            }
        }

        private void DataGrid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Passing null measures relative to the window, as the move handler does, so the two
            // points can be compared.
            _startPoint = e.GetPosition(null);
            Logger.WriteDebugLog(this.GetType(), _startPoint.ToString());

            // This runs in the tunnelling phase, before the grid handles the click, so any earlier
            // selection is cleared first.
            grdContact.UnselectAll();
        }

        private void DataGrid_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed) return;
            Mouse.SetCursor(System.Windows.Input.Cursors.Hand);
            Point mousePos = e.GetPosition(null);
            // Example: pressing at (100,100) and moving to (106,101) gives a diff of (-6,-1); if
            // the horizontal minimum drag distance is 4, |-6| exceeds it and the drag begins.
            Vector diff = _startPoint - mousePos;

            if (e.LeftButton == MouseButtonState.Pressed && (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance))
            {
                // Start Oeparation
                List<Contact> selectedContacts = ((ContactViewModel)this.DataContext).FavoriteContactSource.ToList<Contact>().Where(x => x.IsSelected == true).ToList<Contact>();
                // The dragged set is every IsSelected contact in FavoriteContactSource plus the
                // grid's current row; the row is added only when no contact with the same _ID is
                // already in the list.
                Contact selectedContact = (Contact)grdContact.SelectedItem;
                if (selectedContact != null && !selectedContacts.Any(x => x._ID == selectedContact._ID)) selectedContacts.Add(selectedContact);
                DataObject dataObject = new DataObject(DRAG_DATA, selectedContacts);
                // DoDragDrop blocks until the drop completes or is cancelled, so the reset below
                // runs after the drag has ended either way.
                DragDrop.DoDragDrop(grdContact, dataObject, DragDropEffects.Copy);

                ContactViewModel contactViewModel = (ContactViewModel)this.DataContext;
                contactViewModel.SetContactSource(0);
            }
        }

        /// <summary>
        /// Walks up the visual tree from the hit element and returns the element itself if it is
        /// already a T, or null once the root is passed without a match.
        /// </summary>
        private static T FindAncestor<T>(DependencyObject current) where T : DependencyObject
        {
            do
            {
                if (current is T)
                {
                    return (T)current;
                }
                current = VisualTreeHelper.GetParent(current);
            }
            while (current != null);

            return null;
        }

        ///
        /// Group List Event 핸들러
        ///
        private void ListBox_Drop( object sender, DragEventArgs e )
        {
                // Only the "CONTACT" format is handled, and the drop must land inside a
                // ListBoxItem. Of the dropped contacts, only those whose TYPE equals 3 are passed
                // to AddGroup with the group's _ID; the rest are skipped without notice.
                if (e.Data.GetDataPresent( DRAG_DATA ))
                {
                    List<Contact> vContacts = e.Data.GetData(DRAG_DATA) as List<Contact>;
                    ListBox listBox = sender as ListBox;
                    ListBoxItem listBoxItem = FindAncestor<ListBoxItem>((DependencyObject)e.OriginalSource);
                    if (vContacts == null || listBoxItem == null) return;
                    ContactGroup vContactGroup = (ContactGroup)listBox.ItemContainerGenerator.ItemFromContainer(listBoxItem);

                    foreach(Contact vContact in vContacts)
                    {
                        if (vContact.TYPE == 3)
                        {
                            Logger.WriteDebugLog(this.GetType(), vContactGroup.GROUP_NAME + " : " + vContact.FULL_NAME);
                            ((ContactViewModel)this.DataContext).AddGroup(vContact._ID, vContactGroup._ID);
                        }
                    }
                }
        }

        private void ListBox_DragEnter( object sender, DragEventArgs e )
        {
            // Refuses the drop when the data lacks the contact format or when the event source is
            // the list box itself.
            if (!e.Data.GetDataPresent(DRAG_DATA) || sender == e.Source)
            {
                e.Effects = DragDropEffects.None;
            }
        }

        private void ListBox_PreviewMouseLeftButtonDown( object sender, MouseButtonEventArgs e )
        {
            // Stored for ListBox_PreviewMouseMove; without this press, a group drag would measure
            // from an earlier position.
            _groupStartPoint = e.GetPosition(null);
        }

        private void ListBox_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed) return;
            Point mousePos = e.GetPosition(null);
            Vector diff = _groupStartPoint - mousePos;

            if (e.LeftButton == MouseButtonState.Pressed && (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance))
            {
                // Start Oeparation
                ListBox listBox = ( ListBox ) sender;
                // A drag starts only when the pointer is over an item; moves over empty list space
                // do nothing.
                ListBoxItem listBoxItem = FindAncestor<ListBoxItem>((DependencyObject)e.OriginalSource);

                if( listBoxItem != null )
                {
                    ContactGroup vContactGroup = ( ContactGroup ) listBox.ItemContainerGenerator.ItemFromContainer( listBoxItem );

                    // Packs the single group under a "GROUP" key with the Move effect, a format
                    // that ListBox_Drop here does not read.
                    DataObject dataObject = new DataObject( "GROUP", vContactGroup );
                    DragDrop.DoDragDrop( listBoxItem, dataObject, DragDropEffects.Move );
                }
            }
        }

        // 그룹이 선택되면, 수정중인 그룹 텍스트를 원복
        private void ListBox_SelectionChanged( object sender, SelectionChangedEventArgs e )
        {
            ListBox listBox = sender as ListBox;
            // Returns early when ItemsSource is not an ObservableCollection<ContactGroup>, so
            // neither the revert nor the group filter runs.
            var groups = listBox.ItemsSource as ObservableCollection<ContactGroup>;
            if( groups == null ) return; 

            groups.Where( grp => grp.IsModifyMode ).ToList().ForEach( grp => { grp.GROUP_NAME = grp.OriginalGROUP_NAME; grp.IsModifyMode = false; } );

            // 고른 그룹의 연락처로 목록을 거른다
            if (e.AddedItems.Count > 0)
                ((ContactViewModel)this.DataContext).SelectGroupCommand.Execute(e.AddedItems[0]);
        }
    }
}
