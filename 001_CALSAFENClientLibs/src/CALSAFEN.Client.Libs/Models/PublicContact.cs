/*
 * Turns a flat public contact record into a Contact that has separate phone, address and email
 * lists. GenerateContact copies the name, company, position, division and memo fields. It then
 * adds each phone field that is non-blank and passes RegExUtil.CheckPhoneNum, giving each one a
 * fixed REL_ID.
 */
using CALSAFEN.Client.Libs.Common;
using System;
using System.Collections.Generic;

namespace CALSAFEN.Client.Libs.Models
{
    public class PublicContact
    {
        public long ID { get; set; }
        public string NAME { get; set; }
        public int TYPE { get; set; }
        public string COMPANY { get; set; }
        public string DEVISION { get; set; }
        public string POSITION { get; set; }
        public string EXTENSION { get; set; }
        public string EMAIL { get; set; }
        public string MOBILE { get; set; }
        public string COMP_PHONE { get; set; }
        public string HOME_PHONE { get; set; }
        public string FAX { get; set; }
        public string ADDRESS { get; set; }
        public string MEMO { get; set; }
        public DateTime CDATE { get; set; }
        public DateTime MDATE { get; set; }
        public string DELETED { get; set; }


        /// <summary>
        /// Builds a new Contact on each call. CONTACT_ID is 0 on every child entry, and the
        /// record's own ID goes to PUBLIC_CONTACT_ID.
        /// </summary>
        public Contact GenerateContact()
        {
            var cc = new Contact();

            cc.PUBLIC_CONTACT_ID = ID;
            cc.TYPE = TYPE;
            cc.COMPANY = COMPANY;
            cc.FULL_NAME = NAME;
            cc.POSITION = POSITION;
            cc.GROUP_NAME = DEVISION;
            cc.MEMO = MEMO;
            // PhoneList is always created, so it is empty rather than unassigned when no phone
            // qualifies. Phones are added in this order: mobile, company, home, extension, fax.
            cc.PhoneList = new List<ContactPhoneNum>();
            if (!string.IsNullOrWhiteSpace(MOBILE) &&
                CALSAFEN.Client.Libs.Util.RegExUtil.CheckPhoneNum(MOBILE))
                cc.PhoneList.Add(new ContactPhoneNum { CONTACT_ID = 0, PHONENUM = MOBILE, REL_ID = 4 });

            if (!string.IsNullOrWhiteSpace(COMP_PHONE) &&
                CALSAFEN.Client.Libs.Util.RegExUtil.CheckPhoneNum(COMP_PHONE))
                cc.PhoneList.Add(new ContactPhoneNum { CONTACT_ID = 0, PHONENUM = COMP_PHONE, REL_ID = 2 });

            if (!string.IsNullOrWhiteSpace(HOME_PHONE) &&
                CALSAFEN.Client.Libs.Util.RegExUtil.CheckPhoneNum(HOME_PHONE))
                cc.PhoneList.Add(new ContactPhoneNum { CONTACT_ID = 0, PHONENUM = HOME_PHONE, REL_ID = 1 });

            // The extension gets REL_ID 2, the same value as the company phone above.
            if (!string.IsNullOrWhiteSpace(EXTENSION) &&
                CALSAFEN.Client.Libs.Util.RegExUtil.CheckPhoneNum(EXTENSION))
                cc.PhoneList.Add(new ContactPhoneNum { CONTACT_ID = 0, PHONENUM = EXTENSION, REL_ID = 2 });

            if (!string.IsNullOrWhiteSpace(FAX) &&
                CALSAFEN.Client.Libs.Util.RegExUtil.CheckPhoneNum(FAX))
                cc.PhoneList.Add(new ContactPhoneNum { CONTACT_ID = 0, PHONENUM = FAX, REL_ID = 7 });

            // AddressList and EmailList are assigned only when their source has text. The address
            // gets no format check, unlike the phones and the email.
            if (!string.IsNullOrWhiteSpace(ADDRESS))
                cc.AddressList = new List<ContactAddress>()
                {
                    new ContactAddress {CONTACT_ID = 0, ADDRESS = ADDRESS, REL_ID = 1}
                };

            // An email that fails RegExUtil.CheckEmail is dropped, so EmailList keeps whatever
            // value the Contact itself gives it.
            if (!string.IsNullOrWhiteSpace(EMAIL) && CALSAFEN.Client.Libs.Util.RegExUtil.CheckEmail(EMAIL))
                cc.EmailList = new List<ContactEmail>()
                {
                    new ContactEmail()
                    {CONTACT_ID = 0, EMAIL = EMAIL, REL_ID = 1}
                };

            return cc;
        }
    }
}
