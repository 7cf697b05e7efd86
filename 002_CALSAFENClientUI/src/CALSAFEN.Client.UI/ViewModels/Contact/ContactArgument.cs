/*
 * Groups into one object, with plain get/set properties and no logic, a data mode, a contact, a
 * page number, a favorite flag, contact and group identifiers, a phone number, a group name and a
 * contact type.
 */
using CALSAFEN.Client.Libs.Common;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.UI.Common;

namespace CALSAFEN.Client.UI.ViewModels.Contact
{
    public class ContactArgument
    {
        public EnumVars.DATA_MODE Mode { get; set; }
        public Libs.Models.Contact Contact { get; set; }
        public int Page { get; set; }
        public bool IsFavorite { get; set; }
        public long ContactID { get; set; }
        public string PhoneNumber { get; set; }
        public long GroupID { get; set; }
        public string GroupName { get; set; }
        public EnumVars.CONTACT_TYPE ContactType { get; set; } 
    }
}
