/*
 * Bindable contact group record, with notifications raised through the inherited OnPropertyChanged
 * only for GROUP_NAME and IsModifyMode. Turning edit mode on copies the current GROUP_NAME into
 * OriginalGROUP_NAME, so the name from before editing stays available while the bound name
 * changes.
 */
using System;

namespace CALSAFEN.Client.Libs.Models
{
    public class ContactGroup : BaseModel
    {
        public bool IsSelected { get; set; }
        public long _ID { get; set; }

        public int GUBUN { get; set; }
        public string OriginalGROUP_NAME { get; set; }

        private string _GROUP_NAME;
        public string GROUP_NAME 
        {
            get
            {
                return _GROUP_NAME;
            }
            set
            {
                _GROUP_NAME = value;
                OnPropertyChanged("GROUP_NAME");
            }
        }
        public bool GG_SYSGROUP { get; set; }
        public string GG_GROUP_ID { get; set; }
        public DateTime CDATE { get; set; }
        public DateTime? MDATE { get; set; }
        public bool ISDELETED { get; set; }

        private bool _isModifyMode;

        public bool IsModifyMode
        {
            get { return _isModifyMode; }
            set {
                _isModifyMode = value;
                OnPropertyChanged("IsModifyMode");
                // The copy happens only when the flag becomes true, after the notification is
                // raised; setting it false leaves OriginalGROUP_NAME as it was.
                if (value)
                {
                    this.OriginalGROUP_NAME = this.GROUP_NAME;
                }
            
            }
        }
    }
}
