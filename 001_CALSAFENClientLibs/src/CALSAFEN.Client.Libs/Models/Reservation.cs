/*
 * Models a reservation and its list of targets, with the reservation time split across separate
 * hour and minute DateTime values.
 */
using CALSAFEN.Client.Libs.Common;
using System;
using System.Collections.Generic;

namespace CALSAFEN.Client.Libs.Models
{
    public class Reservation
    {
        private string _reservTxt = string.Empty;

        public long _ID { get; set; }
        public int TYPE { get; set; }
        public DateTime RESERV_DAY { get; set; }
        /// <summary>
        /// The getter takes the date and hour from RESERV_HOUR and the minute from RESERV_MINUTE,
        /// with seconds set to zero. For example, hour 14:05 and minute 09:30 give 14:30 on
        /// RESERV_HOUR's day. The setter writes the value, cut to the minute, into both.
        /// </summary>
        public DateTime RESERV_TIME
        {
            get { return new DateTime(RESERV_HOUR.Year, RESERV_HOUR.Month, RESERV_HOUR.Day, RESERV_HOUR.Hour, RESERV_MINUTE.Minute, 0); }
            set
            {
                RESERV_HOUR = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, 0);
                RESERV_MINUTE = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, 0);
            }
        }
        public DateTime RESERV_HOUR { get; set; }
        public DateTime RESERV_MINUTE { get; set; }
        public string RESERV_TXT
        {
            get
            {
                // Null or whitespace-only text reads back as an empty string, never as null.
                if (string.IsNullOrWhiteSpace(_reservTxt))
                    return string.Empty;

                return _reservTxt;
            }
            set { _reservTxt = value; }
        }
        public DateTime CDATE { get; set; }

        public List<ReservationTarget> TargetList { get; set; }
    }

    public class ReservationTarget
    {
        public long _ID { get; set; }
        public long RESERV_ID { get; set; }
        public long CONTACT_ID { get; set; }
        public string PHONENUM { get; set; }
        public string NAME { get; set; }
    }
}
