/*
 * Lets the user schedule a call or SMS reservation for a list of target numbers. The constructor
 * stores its arguments, then PageInit sets the help texts and a fresh view model. PageInit either
 * loads the stored reservation when the id is positive or prefills a new one for five minutes from
 * now. PageBinding must run after PageInit, because it subscribes through the view model that
 * PageInit places in DataContext. OnButtonClick validates the targets, message, size limits and
 * date, saves through ReservationService on "ok", and closes the host window.
 */
using CALSAFEN.Client.Libs.Common;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.UI.Common;
using CALSAFEN.Client.UI.UC;
using CALSAFEN.Client.UI.ViewModels;
using CALSAFEN.Client.UI.ViewModels.Popup.Content;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using CALSAFEN.Client.Libs.Util;
using System.ComponentModel;

namespace CALSAFEN.Client.UI.Views.Popup.Content
{
    public partial class BookingPopupView : PopupControlBase
    {
        private string _phone = string.Empty;
        /// <summary>
        /// A positive id opens an existing reservation in edit mode; zero or below starts a new
        /// one.
        /// </summary>
        private long _reservID;
        private SearchItem _searchItem;
        private string _message = string.Empty;
        private EnumVars.CALL_TYPE _type;
        /// <summary>
        /// Call-log entries used to prefill targets; when not null they take precedence over
        /// _searchItem and _phone.
        /// </summary>
        private List<CallLog> _list;

        public BookingPopupView(long _reservID, string _phone, List<CallLog> _list, string _message, SearchItem _searchItem, EnumVars.CALL_TYPE _type)
        {
            InitializeComponent();

            this._reservID = _reservID;
            this._searchItem = _searchItem;
            this._phone = _phone;
            this._type = _type;
            this._list = _list;
            this._message = _message;

            // Rebuilds the day list whenever the month changes, so the day range matches the
            // month's length.
            this.cboMonth.SelectionChanged += cboMonth_SelectionChanged;
            this.tpkHour.GotFocus += new RoutedEventHandler(tpkHour_GotFocus);    
            this.tpkMinute.GotFocus += new RoutedEventHandler(tpkMinute_GotFocus);
            this.tpkHour.LostFocus += new RoutedEventHandler(tpkHour_LostFocus); 
            this.tpkMinute.LostFocus += new RoutedEventHandler(tpkMinute_LostFocus);

            // PageBinding reads ReservationPopupViewModel from DataContext, which PageInit
            // assigns, so the order of these two calls matters.
            this.PageInit();
            this.PageBinding();
        }

        void tpkMinute_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!this.tpkMinute.Value.HasValue)
            {
                // An emptied picker falls back to five minutes from now with seconds cut, so
                // 14:57:42 becomes 15:02:00.
                var time = DateTime.Now.AddMinutes(5);
                this.tpkMinute.Value = new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, 0);
            }
        }

        void tpkHour_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!this.tpkHour.Value.HasValue)
            {
                var time = DateTime.Now.AddMinutes(5);
                this.tpkHour.Value = new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, 0);
            }
        }

        void tpkMinute_GotFocus(object sender, RoutedEventArgs e)
        {
            
        }

        void tpkHour_GotFocus(object sender, RoutedEventArgs e)
        {
            
        }

        void cboMonth_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cboMonth.SelectedItem == null) return;

            var year = DateTime.Now.Year;
            var month = 1;

            int.TryParse(this.cboYear.SelectedItem.ToString(), out year);

            int.TryParse(this.cboMonth.SelectedItem.ToString(), out month);

            // The first of the next month minus one day gives the month's last day, so February of
            // a leap year yields 29 and the list becomes 1 to 29.
            var dt = new DateTime(year, month, 1).AddMonths(1).AddDays(-1);

            this.cboDay.ItemsSource = Enumerable.Range(1, dt.Day).ToList();

            // If no day is selected after the list is replaced, the month's last day is chosen.
            if (this.cboDay.SelectedItem == null)
            {
                this.cboDay.SelectedItem = dt.Day;
            }
        }

        /// <summary>
        /// Picks the help texts by call type, fills the date lists and sets the initial date, time,
        /// meridian label and targets.
        /// </summary>
        private void PageInit()
        {
            if (this._type == EnumVars.CALL_TYPE.Call)
            {
                this.txtReserveHelp.Text = MessageConstant.Instance.POPUP_ALARM_RESERVATION_PHONE_HELP;
                this.lbHelp1.Text = MessageConstant.Instance.POPUP_ALARM_RESERVATION_CONTENT;
                this.lbHelp2.Text = MessageConstant.Instance.POPUP_ALARM_LENGTH_LIMIT;
            }
            else if(this._type == EnumVars.CALL_TYPE.SMS)
            {
                this.txtReserveHelp.Text = MessageConstant.Instance.POPUP_ALARM_RESERVATION_SMS_HELP;
                this.lbHelp1.Text = MessageConstant.Instance.POPUP_ALARM_RESERVATION_CONTENT;
                // For SMS the second help line shows the configured size limit in bytes instead of
                // the length-limit text.
                var msg = GlobalResourceVars.SMSSize + "bytes";
                this.lbHelp2.Text = msg;
            }

            ((AutoSearchViewModel)this.SearchControl.DataContext).SearchType = EnumVars.SEARCH_TYPE.RESERVATION;
            // Every later read of ReservationPopupViewModel goes through this DataContext, so this
            // assignment must precede them.
            this.DataContext = new ReservationPopupViewModel();

            // 년.월.일 초기화 
            this.cboYear.ItemsSource = Enumerable.Range(DateTime.Today.Year, 2).ToList();
            this.cboMonth.ItemsSource = Enumerable.Range(1, 12).ToList();
            // Starts with 31 days; cboMonth_SelectionChanged trims the list once a month is
            // selected.
            this.cboDay.ItemsSource = Enumerable.Range(1, 31).ToList();

            // 데이터 초기화
            if (this._reservID > 0)
            {
                ((AutoSearchViewModel)this.SearchControl.DataContext).ClearText();

                // Edit mode shows the save panel and hides the OK panel; new mode does the
                // reverse.
                this.splSave.Visibility = Visibility.Visible;
                this.splOK.Visibility = Visibility.Collapsed;

                // The stored date is split across the three combo boxes, and the stored time feeds
                // both pickers.
                ReservationPopupViewModel.Reservation = Variables.ReservationService.GetReservation(this._reservID);
                this.cboYear.SelectedValue = ReservationPopupViewModel.Reservation.RESERV_DAY.Year;
                this.cboMonth.SelectedValue = ReservationPopupViewModel.Reservation.RESERV_DAY.Month;
                this.cboDay.SelectedValue = ReservationPopupViewModel.Reservation.RESERV_DAY.Day;

                this.tpkHour.Value = ReservationPopupViewModel.Reservation.RESERV_TIME;
                this.tpkMinute.Value = ReservationPopupViewModel.Reservation.RESERV_TIME;
                // Hours above 11 count as PM, so a stored 13:05 shows PM and 11:59 shows AM.
                this.tglbtnMeridian.Content = ReservationPopupViewModel.Reservation.RESERV_TIME.Hour > 11 ? MessageConstant.Instance.COMMON_PM : MessageConstant.Instance.COMMON_AM;

                ReservationPopupViewModel.MESSAGE = ReservationPopupViewModel.Reservation.RESERV_TXT;

                // The target list is replaced with the reservation's stored targets.
                ReservationPopupViewModel.PhoneReservationItemList = new System.Collections.ObjectModel.ObservableCollection<ReservationItem>(Variables.ReservationService.GetReservationTargetList(this._reservID));
            }
            else
            {
                this.splSave.Visibility = Visibility.Collapsed;
                this.splOK.Visibility = Visibility.Visible;

                var reservationTime = DateTime.Now.AddMinutes(5);

                this.cboYear.SelectedValue = reservationTime.Year;
                this.cboMonth.SelectedValue = reservationTime.Month;
                this.cboDay.SelectedValue = reservationTime.Day;

                this.tpkHour.Value = reservationTime;
                this.tpkMinute.Value = reservationTime;

                this.tglbtnMeridian.Content = reservationTime.Hour > 11 ? MessageConstant.Instance.COMMON_PM : MessageConstant.Instance.COMMON_AM;

                // An id of 0 marks the reservation as new, so OnButtonClick stamps CDATE when
                // saving.
                ReservationPopupViewModel.Reservation._ID = 0;
                ReservationPopupViewModel.Reservation.RESERV_DAY = DateTime.Now;
                ReservationPopupViewModel.Reservation.TYPE = (int)this._type;

                // Targets come from the call-log list first, else from the search item, else the
                // phone text is put into the search box.
                if (this._list != null)
                {
                    this._list.ForEach(item =>
                    {
                        // INDEX is one-based from the list count, and dashes are stripped from the
                        // number.
                        ReservationPopupViewModel.PhoneReservationItemList.Add(new ReservationItem()
                        {
                            INDEX = ReservationPopupViewModel.PhoneReservationItemList.Count + 1,
                            PEER_ID = item.PEER_ID.Replace("-", ""),
                            NAME = item.NAME
                        });
                    });
                    ReservationPopupViewModel.MESSAGE = this._message;
                }
                else if (this._searchItem != null)
                {
                    // Reuses the search handler so the passed item goes through the same checks
                    // and duplicate filter.
                    this.OnSearchEvent(this, this._searchItem);
                    ((AutoSearchViewModel)this.SearchControl.DataContext).ClearText();
                }
                else
                {
                    ((AutoSearchViewModel)this.SearchControl.DataContext).Text = this._phone;
                }
            }
        }

        /// <summary>
        /// Subscribes to search results and popup button clicks on the view model created in
        /// PageInit.
        /// </summary>
        private void PageBinding()
        {
            ((AutoSearchViewModel)this.SearchControl.DataContext).SearchEvent += OnSearchEvent;
            this.ReservationPopupViewModel.PopupButtonClick += OnButtonClick;
        }

        public ReservationPopupViewModel ReservationPopupViewModel
        {
            get { return (ReservationPopupViewModel)this.DataContext; }
        }

        /// <summary>
        /// Takes PhoneNumber, or InputText if that is blank, strips dashes, and adds it only if it
        /// parses as a number and is not already listed. For example, "12-34" becomes "1234". A
        /// successful add empties the search box.
        /// </summary>
        void OnSearchEvent(object sender, SearchItem item)
        {
            if (item == null) return;

            var target = string.IsNullOrWhiteSpace(item.PhoneNumber) ? (string.IsNullOrWhiteSpace(item.InputText) ? string.Empty : item.InputText.Replace("-", "")) : item.PhoneNumber.Replace("-", "");
            
            double targetNumber = 0;

            if (string.IsNullOrWhiteSpace(target)) return;
            if (!double.TryParse(target, out targetNumber)) return;

            // Skips a number already present as a PEER_ID, so repeated searches do not duplicate
            // targets.
            if (ReservationPopupViewModel.PhoneReservationItemList.Where(x => x.PEER_ID.Equals(target)).Count() > 0)
            {
                return;
            }

            ReservationPopupViewModel.PhoneReservationItemList.Add(new ReservationItem()
            {
                INDEX = ReservationPopupViewModel.PhoneReservationItemList.Count + 1,
                PEER_ID = target.Replace("-", ""),
                NAME = item.Name
            });

            ((AutoSearchViewModel)this.SearchControl.DataContext).EmptyText();
        }

        /// <summary>
        /// "close" shuts the window at once without setting DialogResult. Any other button name
        /// must pass the target, message, size and date checks. Only "ok" saves, and the window
        /// then closes with DialogResult true and ReturnValue set to the button name.
        /// </summary>
        void OnButtonClick(object s, PropertyChangedEventArgs e)
        {
            DependencyObject parentControl = this.Parent;
            // The host window is cast to ContentMessagepopupView, so this view must be shown
            // inside that window type.
            ContentMessagepopupView window = (ContentMessagepopupView)Window.GetWindow(parentControl);

            if (e.PropertyName.Equals("close", StringComparison.OrdinalIgnoreCase))
            {
                window.Close();
                return;
            }

            //  예약 전송시 유효성 체크
            if (this.lstBoxPhoneList.Items.Count == 0)
            {
                // Alerts are queued on the dispatcher and appear after this handler returns; the
                // outer return stops the save.
                this.Dispatcher.BeginInvoke((Action)(() =>
                {
                    DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.BOOKING_WRONG_PHONE, MessageConstant.Instance.BOOKING_WRONG_PHONE_TITLE);
                    return;
                }));
                return;
            }

            // An SMS reservation needs a non-blank message; call reservations skip this check.
            if (this.ReservationPopupViewModel.Reservation.TYPE.Equals((int)EnumVars.CALL_TYPE.SMS))            
            {
                if (string.IsNullOrWhiteSpace(this.ReservationPopupViewModel.MESSAGE))
                {
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.SMS_NO_CONTENT, MessageConstant.Instance.BOOKING_WRONG_PHONE_TITLE);
                        return;
                    }));
                    return;
                }
            }            

            //  문자 메시지 갯수, 바이트가 제한되는 로직 추가
            if (this.ReservationPopupViewModel.Reservation.TYPE.Equals((int)EnumVars.CALL_TYPE.SMS))
            {
                // Receiver limits depend on message size. Up to 80 bytes allows at most 100
                // receivers, and 81 to 800 bytes allows at most 30. Above 800 bytes there is no
                // limit here, so a 120-byte message to 31 receivers raises the LMS alert.
                var buff = CommonLibs.GetByteSize(this.ReservationPopupViewModel.MESSAGE);

                if (buff <= 80 && this.lstBoxPhoneList.Items.Count > 100)
                {
                    Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.SMS_RECEIVER_OVER, "");
                        return;
                    }));
                    return;
                }
                else if (80 < buff && buff <= 800 && this.lstBoxPhoneList.Items.Count > 30)
                {
                    Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.LMS_RECEIVER_OVER, "");
                        return;
                    }));
                    return;
                }
            }
            
            if (e.PropertyName.Equals("ok", StringComparison.OrdinalIgnoreCase))
            {                
                // With PM shown and a stored hour below 12, twelve hours are added, so 3:10
                // becomes 15:10 before the date is built.
                if (this.tglbtnMeridian.Content.ToString() == MessageConstant.Instance.COMMON_PM)
                {
                    if (this.ReservationPopupViewModel.Reservation.RESERV_TIME.Hour < 12)
                    {
                        this.ReservationPopupViewModel.Reservation.RESERV_TIME = this.ReservationPopupViewModel.Reservation.RESERV_TIME.AddHours(12);
                    }
                }

                // Seconds are set to 59 so that a time in the current minute still passes: at
                // 10:30:20, choosing 10:30 gives 10:30:59, which is not in the past.
                var dt3 = new DateTime(Convert.ToInt32(this.cboYear.SelectedValue), Convert.ToInt32(this.cboMonth.SelectedValue), Convert.ToInt32(this.cboDay.SelectedValue), this.ReservationPopupViewModel.Reservation.RESERV_TIME.Hour, this.ReservationPopupViewModel.Reservation.RESERV_TIME.Minute, 59);                

                if (DateTime.Compare(dt3, DateTime.Now) < 0)
                {
                    this.Dispatcher.BeginInvoke((Action)(() =>
                    {
                        DialogUtil.AlertMessageBoxShow(MessageConstant.Instance.BOOKING_WRONG_DATE, "");
                        return;
                    }));
                    return;
                }                
                
                // CDATE is set only for new reservations, so edits keep their creation time.
                if (this.ReservationPopupViewModel.Reservation._ID.Equals(0L))
                {
                    this.ReservationPopupViewModel.Reservation.CDATE = DateTime.Now;
                }
                // RESERV_DAY stores the chosen date at midnight; the time of day stays in
                // RESERV_TIME.
                this.ReservationPopupViewModel.Reservation.RESERV_DAY = new DateTime(Convert.ToInt32(this.cboYear.SelectedValue), Convert.ToInt32(this.cboMonth.SelectedValue), Convert.ToInt32(this.cboDay.SelectedValue), 0, 0, 0);
                this.ReservationPopupViewModel.Reservation.RESERV_TXT = this.ReservationPopupViewModel.MESSAGE;

                Variables.ReservationService.SaveReservation(this.ReservationPopupViewModel.Reservation, this.ReservationPopupViewModel.PhoneReservationItemList.ToList());
            }

            // The caller reads the button name from ReturnValue after the dialog closes.
            window.ReturnValue = e.PropertyName;
            window.DialogResult = true;
            window.Close();
        }

        /// <summary>
        /// Updates the AM/PM label when the 12-hour hour changes. The first assignment is ignored
        /// because the old value is null or MinValue. Since "hh" compares 12-hour values, 3:00 and
        /// 15:00 are equal and leave the label unchanged. An emptied picker is reset to the current
        /// time.
        /// </summary>
        private void tpkHour_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (e.NewValue != null && e.OldValue != null && (DateTime)e.OldValue != DateTime.MinValue)
            {
                var nv = (DateTime)e.NewValue;
                var ov = (DateTime)e.OldValue;

                if (nv.ToString("hh") == ov.ToString("hh")) return;

                this.tglbtnMeridian.Content = nv.Hour > 11 ? MessageConstant.Instance.COMMON_PM : MessageConstant.Instance.COMMON_AM;
            }

            if (!this.tpkHour.Value.HasValue)
            {
                this.tpkHour.Value = DateTime.Now;
            }
        }

        /// <summary>
        /// Shifts RESERV_TIME by twelve hours in the direction of the current label, then flips the
        /// label, so AM 9:00 becomes PM 21:00.
        /// </summary>
        private void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            if (MessageConstant.Instance.COMMON_PM == this.tglbtnMeridian.Content.ToString())
            {
                ReservationPopupViewModel.Reservation.RESERV_TIME = ReservationPopupViewModel.Reservation.RESERV_TIME.AddHours(-12);
            }
            else
            {
                ReservationPopupViewModel.Reservation.RESERV_TIME = ReservationPopupViewModel.Reservation.RESERV_TIME.AddHours(12);        
            }

            this.tglbtnMeridian.Content = MessageConstant.Instance.COMMON_PM == this.tglbtnMeridian.Content.ToString() ? MessageConstant.Instance.COMMON_AM : MessageConstant.Instance.COMMON_PM;
        }
    }
}
