/*
 * Memo record serialized with Newtonsoft.Json, where every [JsonIgnore] member stays out of the
 * JSON and holds client-side state only. Computed properties derive a formatted phone number from
 * CALLER and two opposite Visibility values from CONTACT_ID. IsSelected and FLAG raise change
 * notifications through the inherited OnPropertyChanged so bound views refresh.
 */
using CALSAFEN.Client.Libs.Util;
using Newtonsoft.Json;
using System;
using System.Windows;

namespace CALSAFEN.Client.Libs.Models
{
    public class Memo : BaseModel
    {
        public long ID { get; set; }
        public int NUM { get; set; }
        public int IS_OPEN { get; set; }
        public string CALLER { get; set; }

        /// <summary>
        /// Recomputed from CALLER through CommonLibs.GetPhoneFormatted on every read. Changing
        /// CALLER raises no notification for it.
        /// </summary>
        [JsonIgnore]
        public string DisplayPhoneNo
        {
            get
            {
                return CommonLibs.GetPhoneFormatted(CALLER);
            }
        }
        public long CONTACT_ID { get; set; }
        public string CALLER_NAME { get; set; }
        public long PBLIC_ID { get; set; }
        public int IS_DELETED { get; set; }
        public int IS_MODIFY { get; set; }
        public string BODY { get; set; }
        public long WRITER { get; set; }
        public string NAME { get; set; }
        public DateTime CDATE { get; set; }
        
        [JsonIgnore]
        public  int GUBUN { get; set; }
        [JsonIgnore]
        public bool FAVORITE { get; set; } 

        [JsonIgnore]
        public bool IS_PUBLIC { get; set; }


        private bool _isSelected;

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            // This setter notifies even when the value is unchanged, unlike FLAG.
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }
        [JsonIgnore]
        public Visibility PublicVisibility { get; set; }

        [JsonIgnore]
        public Visibility LatestVisibility { get; set; }
        [JsonIgnore]
        public int ROW_NUM { get; set; }
        /// <summary>
        /// Visible when CONTACT_ID is positive and Collapsed for 0 or negative.
        /// ContactExistedVisibility returns the exact opposite, so exactly one of the two is
        /// Visible.
        /// </summary>
        [JsonIgnore]
        public Visibility ContactNotExistedVisibility
        {
            get
            {
                if (CONTACT_ID > 0)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }
        [JsonIgnore]
        public Visibility ContactExistedVisibility
        {
            get
            {
                if (CONTACT_ID > 0)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }
        
        /// <summary>
        /// Holds -1 until FLAG is first assigned.
        /// </summary>
        private int _Flag = -1;
        [JsonIgnore]
        public int FLAG
        {
            get
            {
                return _Flag;
            }
            set
            {
                // Skips both the store and the notification when the value is unchanged; for
                // example, setting 2 twice raises FLAG once.
                if (_Flag != value)
                {
                    _Flag = value;
                    OnPropertyChanged("FLAG");
                }
            }
        }
    }
}
