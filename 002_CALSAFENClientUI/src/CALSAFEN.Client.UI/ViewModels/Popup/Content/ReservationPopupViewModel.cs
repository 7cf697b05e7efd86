/*
 * Holds what a reservation popup binds to: a Reservation, a message and a list of ReservationItem
 * entries, each setter raising a change notice through the inherited OnPropertyChanged, while its
 * buttons report through PopupViewModel's PopupButtonClick.
 */
using CALSAFEN.Client.Libs.Models;
using System.Collections.ObjectModel;

namespace CALSAFEN.Client.UI.ViewModels.Popup.Content
{
    /// <summary>
    /// 전화/문자 예약 창: 예약, 예약 내용, 예약 대상 번호. 버튼은 "ok"(저장) 와 "close".
    /// </summary>
    public class ReservationPopupViewModel : PopupViewModel
    {
        private Reservation _reservation = new Reservation();
        private string _message = string.Empty;
        private ObservableCollection<ReservationItem> _phoneReservationItemList = new ObservableCollection<ReservationItem>();

        public Reservation Reservation
        {
            get { return _reservation; }
            set { _reservation = value; OnPropertyChanged("Reservation"); }
        }

        /// <summary>
        /// MESSAGE keeps its own field, apart from the inherited Message property, so setting one
        /// leaves the other unchanged.
        /// </summary>
        public string MESSAGE
        {
            get { return _message; }
            set { _message = value; OnPropertyChanged("MESSAGE"); }
        }

        public ObservableCollection<ReservationItem> PhoneReservationItemList
        {
            get { return _phoneReservationItemList; }
            set { _phoneReservationItemList = value; OnPropertyChanged("PhoneReservationItemList"); }
        }
    }
}
