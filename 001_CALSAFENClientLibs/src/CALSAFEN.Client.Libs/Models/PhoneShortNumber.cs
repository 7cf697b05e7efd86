/*
 * Bindable link from a short-dial number to a phone number and a contact by id. Only IsSelected
 * raises a change notification, through the inherited OnPropertyChanged.
 */
namespace CALSAFEN.Client.Libs.Models
{
    public class PhoneShortNumber : BaseModel
    {
        public int ShortNumber { get; set; }
        private bool _isSelected;
        public bool IsSelected 
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }
        public long PhoneNumberID { get; set; }
        public string PhoneNumber { get; set; }
        public long ContactID { get; set; }
    }
}
