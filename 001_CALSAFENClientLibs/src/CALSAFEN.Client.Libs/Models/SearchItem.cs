/*
 * Holds one search entry with its type, phone number and spam flag. Text joins Name and
 * PhoneNumber with a single space, and a null part becomes empty.
 */
using CALSAFEN.Client.Libs.Common;

namespace CALSAFEN.Client.Libs.Models
{
    public class SearchItem
    {
        public long ID { get; set; }
        public string Name { get; set; }
        public Common.EnumVars.SEARCH_TYPE SearchType { get; set; }
        public string PhoneNumber { get; set; }
        public string InputText { get; set; }
        public bool SPAM { get; set; }
        public string Text { get { return string.Format("{0} {1}", this.Name, PhoneNumber); } }
        public long ExtraKey01 { get; set; }
    }
}
