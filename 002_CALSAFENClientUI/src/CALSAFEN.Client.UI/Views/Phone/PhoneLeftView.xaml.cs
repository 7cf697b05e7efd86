/*
 * Runs the phone keypad panel. Key presses arrive through the view model's KeyButtonClick event.
 * Outside a call they edit the number on the active call screen item and look up the matching
 * contact; during a call they are sent as DTMF tones. Contacts dropped onto the list are
 * quick-dialed. PageBinding subscribes through the PhoneViewModel property, so the DataContext
 * must already hold a PhoneViewModel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Util;
using CALSAFEN.Client.UI.Common;
using CALSAFEN.Client.UI.UC;
using CALSAFEN.Client.UI.ViewModels.Phone;

namespace CALSAFEN.Client.UI.Views.Phone
{
    using Contact = CALSAFEN.Client.Libs.Models.Contact;
    public partial class PhoneLeftView : UserControlBase
    {
        /// <summary>
        /// Drop data format name; the drop handlers expect a List of Contact stored under this key.
        /// </summary>
        private string DRAG_DATA = "CONTACT";

        public PhoneLeftView()
        {
            this.InitializeComponent();
        }

        public void PageInit()
        {
            // Keyboard.Focus only works on a focusable element, so this is needed for the focus
            // calls below.
            this.Focusable = true;
        }

        public void PageBinding()
        {
            // Each call adds another handler, so calling PageBinding twice would handle every key
            // twice.
            PhoneViewModel.KeyButtonClick += new PropertyChangedEventHandler(OnKeyPress);

            MouseLeftButtonDown += delegate { Keyboard.Focus(this); };
        }

        public PhoneViewModel PhoneViewModel
        {
            get
            {
                return (PhoneViewModel)DataContext;
            }
        }

        /// <summary>
        /// The key name arrives in PropertyName: "back", a digit, "*", "#" or "Return". PEER_ID
        /// holds the full dialed string, and ShortNumFromUser holds the digits only.
        /// </summary>
        public void OnKeyPress(object s, PropertyChangedEventArgs e)
        {
            int num;

            try
            {
                if (PhoneViewModel.IsCalling == false)
                {
                    CallLog viewCallItem = PhoneViewModel.GetAvailableScreenActivePhoneItem();

                    if (viewCallItem == null) return;

                    if (e.PropertyName.Equals("back", StringComparison.OrdinalIgnoreCase))
                    {
                        if (string.IsNullOrWhiteSpace(viewCallItem.PEER_ID) == false)
                        {
                            // Drops the last character, e.g. "0101" becomes "010".
                            viewCallItem.PEER_ID = viewCallItem.PEER_ID.Substring(0, viewCallItem.PEER_ID.Length - 1);
                        }

                        if (string.IsNullOrWhiteSpace(viewCallItem.ShortNumFromUser) == false)
                        {
                            viewCallItem.ShortNumFromUser = viewCallItem.ShortNumFromUser.Substring(0, viewCallItem.ShortNumFromUser.Length - 1);
                        }
                    }
                    else if (int.TryParse(e.PropertyName, out num))
                    {
                        viewCallItem.PEER_ID += e.PropertyName;
                        viewCallItem.ShortNumFromUser += e.PropertyName;
                    }
                    else if ("*#".IndexOf(e.PropertyName) > -1)
                    {
                        // "*" and "#" go into PEER_ID only, so they never take part in the
                        // short-number check.
                        viewCallItem.PEER_ID += e.PropertyName;

                    }
                    else if (e.PropertyName.Equals("Return", StringComparison.OrdinalIgnoreCase))
                    {
                        if (string.IsNullOrWhiteSpace(viewCallItem.PEER_ID) == false)
                        {
                            // Dials the current string and returns before the contact lookup
                            // below.
                            Variables.MainWindow.OnQuickDial(this, new PropertyChangedEventArgs(viewCallItem.PEER_ID));
                        }

                        return;
                    }


                    if (String.IsNullOrWhiteSpace(viewCallItem.PEER_ID))
                    {
                        // When deleting leaves nothing, the empty screen item is removed instead
                        // of being kept blank.
                        PhoneViewModel.RemoveDisconnectedScreenActivePhoneItem();
                        return;
                    }

                    // Resets the contact fields to "unknown" so that a match found for an earlier
                    // number does not carry over.
                    viewCallItem.CONTACT_ID = -1;
                    viewCallItem.FLAG = -1;
                    viewCallItem.NAME = string.Empty;
                    viewCallItem.IsExisted = false;
                    //숏넘이면
                    if (int.TryParse(viewCallItem.ShortNumFromUser, out num) && !viewCallItem.ShortNumFromUser.StartsWith("0"))
                    {
                        CallLog callLog = PhoneViewModel.GetContactInfoByShortNum(int.Parse(viewCallItem.ShortNumFromUser));

                        if (callLog != null)
                        {
                            viewCallItem.CONTACT_ID = callLog.CONTACT_ID;
                            viewCallItem.FLAG = callLog.FLAG;
                            viewCallItem.NAME = callLog.NAME;
                            viewCallItem.PEER_ID = callLog.PEER_ID;
                            viewCallItem.IsExisted = true;
                            viewCallItem.SHORNUM = callLog.SHORNUM;
                        }
                        else
                        {
                            viewCallItem.PEER_ID = viewCallItem.ShortNumFromUser;
                        }
                    }
                    else
                    {
                        PhoneViewModel.GetContactInfo(viewCallItem);
                    }
                }
                else if (int.TryParse(e.PropertyName, out num) || "*#".IndexOf(e.PropertyName) > -1)
                {
                    // The DTMF send is queued on the UI dispatcher, and the handler does not wait
                    // for it.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() => MUC.Cmd_dtmf(e.PropertyName)));
                }

            }
            catch (Exception ex)
            {
                // Only the message is logged; field changes made before the exception stay in
                // place.
                Logger.WriteErrorLog(this.GetType(), ex.Message);
            }
            finally
            {
                // Runs on every path, including the early returns.
                Keyboard.Focus(this);
            }
        }

        private void ListBox_Drop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DRAG_DATA))
            {
                // If the payload is not a List of Contact, the as cast yields null and the drop is
                // ignored.
                List<Contact> contacts = e.Data.GetData(DRAG_DATA) as List<Contact>;
                if (contacts == null) return;

                foreach (var contact in contacts)
                {
                    // Contacts are dialed one after another, and any contact without a selected
                    // phone is skipped.
                    if (contact.SelectPhone == null) continue;
                    MainWindow mainWindow = (MainWindow)Application.Current.MainWindow;
                    mainWindow.OnQuickDial(this, new PropertyChangedEventArgs(contact.SelectPhone.PHONENUM));
                }
            }
        }

        private void ListBox_DragEnter(object sender, DragEventArgs e)
        {
            // Refuses the drop when the contact format is missing or when the event Source is the
            // handling element itself.
            if (!e.Data.GetDataPresent(DRAG_DATA) ||
                sender == e.Source)
            {
                e.Effects = DragDropEffects.None;
            }
        }
    }
}
