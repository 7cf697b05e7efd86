/*
 * Holds one contact's fields and its phone, email, address and website lists, and converts the
 * contact to and from a flat 41-cell row whose column positions are fixed by Generate and
 * ExportCSV. Generate reads the cells by position. It routes phones and emails through format
 * checks and moves any that fail into MEMO. ExportCSV writes the same positions back and pads each
 * phone group to its slot count. The lists are null until Initialize, Generate or an assignment
 * fills them, and SelectPhone, ExportCSV and IsValid dereference them; binding validation covers
 * FULL_NAME, and IsValid adds each phone's own check.
 */
using CALSAFEN.Client.Libs.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace CALSAFEN.Client.Libs.Models
{
    /// <summary>
    /// Implements IDataErrorInfo so bound views can ask for per-property error text; change
    /// notification comes from BaseModel and, in this class, is raised only by FULL_NAME's setter.
    /// </summary>
    public class Contact : BaseModel, IDataErrorInfo
    {
        /// <summary>
        /// Gives the four lists empty instances; call this, or Generate, before SelectPhone,
        /// IsValid or ExportCSV, which all dereference the lists.
        /// </summary>
        public void Initialize()
        {
            this.PhoneList = new List<ContactPhoneNum>();
            this.EmailList = new List<ContactEmail>();
            this.AddressList = new List<ContactAddress>();
            this.WebSiteList = new List<ContactWebsite>();
        }

        public bool RequiredSync { get; set; }
        public bool IsSelected { get; set; }

        public long _ID { get; set; }

        public int TYPE { get; set; }

        private string _fullName;
        /// <summary>
        /// Raises a change notification on every set, unlike the other properties here, which are
        /// plain auto-properties and notify nothing.
        /// </summary>
        public string FULL_NAME 
        { 
            get
            {
                return _fullName;
            }
            set
            {
                _fullName = value;
                OnPropertyChanged("FULL_NAME");
            }
        }
        public string NICK_NAME { get; set; }
        public string COMPANY { get; set; }
        public string POSITION { get; set; }
        public long GROUP_ID { get; set; }
        public string GG_GROUP_ID { get; set; }
        public string GROUP_NAME { get; set; }
        public bool FAVORITE { get; set; }
        public bool SPAM { get; set; }
        public string MEMO { get; set; }
        public string GG_CONTACT_ID { get; set; }
        public long PUBLIC_CONTACT_ID { get; set; }
        public bool IS_DELETED { get; set; }

        public DateTime? MODDATE { get; set; }
        private ContactPhoneNum _selectPhone;
        /// <summary>
        /// Lazily picks and caches a phone: the first with REL_ID 5, else the first with REL_ID 4,
        /// else the first in the list. With an empty list it stays null and is retried on the next
        /// get. Once chosen it stays cached even if PhoneList later changes, so assign null to make
        /// it choose again. Example: phones with REL_ID 1, 4, 4 yield the first REL_ID 4 phone.
        /// </summary>
        public ContactPhoneNum SelectPhone
        {
            get
            {
                if (_selectPhone == null && PhoneList.Count > 0)
                {
                    //최우선 휴대폰
                    var mobile = PhoneList.FirstOrDefault(x => x.REL_ID == 5);
                    if (mobile != null)
                    {
                        _selectPhone = mobile;
                    }
                    else
                    {
                        //그다음 일반
                        var home = PhoneList.FirstOrDefault(x => x.REL_ID == 4);
                        if (home != null)
                        {
                            _selectPhone = home;
                        }
                        else
                        {
                            _selectPhone = PhoneList[0];
                        }
                    }
                }
                return _selectPhone;
            }
            set
            {
                _selectPhone = value;
            }
        }
        /// <summary>
        /// Derived from _ID alone: _ID 42 gives 1, while a new Contact with _ID 0 gives 0.
        /// </summary>
        public int ViewMode
        {
            get
            {
                if (!this._ID.Equals(0L))
                {
                    return 1;
                }
                else
                {
                    return 0;
                }

            }
        }
        public List<ContactPhoneNum> PhoneList { get; set; }
        public List<ContactEmail> EmailList { get; set; }
        public List<ContactAddress> AddressList { get; set; }
        public List<ContactWebsite> WebSiteList { get; set; }

        /// <summary>
        /// Makes a shallow copy: the four lists are the same list objects, so adding a phone to the
        /// copy also adds it to the original. GG_GROUP_ID, PUBLIC_CONTACT_ID, IS_DELETED, MODDATE,
        /// RequiredSync, IsSelected and the cached SelectPhone are not carried over and keep their
        /// defaults.
        /// </summary>
        public Contact Copy()
        {
            return new Contact()
            {
                _ID = this._ID,
                GROUP_ID = this.GROUP_ID,
                GROUP_NAME = this.GROUP_NAME,
                TYPE = this.TYPE,
                FULL_NAME = this.FULL_NAME,
                NICK_NAME = this.NICK_NAME,
                COMPANY = this.COMPANY,
                FAVORITE = this.FAVORITE,
                SPAM = this.SPAM,
                POSITION = this.POSITION,
                MEMO = this.MEMO,
                GG_CONTACT_ID = this.GG_CONTACT_ID,
                PhoneList = this.PhoneList,
                EmailList = this.EmailList,
                AddressList = this.AddressList,
                WebSiteList = this.WebSiteList,
            };
        }

        /// <summary>
        /// Fills this contact from one row laid out as ExportCSV writes it, reading cells 0 through
        /// 40 by position, so the row needs at least 41 entries. The four lists are replaced with
        /// new empty ones first, which drops any earlier items. Each non-blank phone cell is paired
        /// with the short-number cell after it; for example, cells 6 and 7 become one phone with
        /// REL_ID 5.
        /// </summary>
        public void Generate(List<string> list)
        {
            this.FULL_NAME = list[0];
            this.NICK_NAME = list[1];
            this.COMPANY = list[2];
            this.GROUP_NAME = list[3];
            // Only the exact string "1" sets the flag; "true", " 1" or "0" all give false.
            this.FAVORITE = list[4].Equals("1");
            this.MEMO = list[5];
            PhoneList = new List<ContactPhoneNum>();
            EmailList = new List<ContactEmail>();
            AddressList = new List<ContactAddress>();
            WebSiteList = new List<ContactWebsite>();           
            // Phone cells map to REL_IDs as follows: 6 to 5, 8 and 10 to 1, 12 and 14 to 4, 16 and
            // 18 to 2, 20 to 6, 22 to 7, and 24 and 26 to 3. This matches the group order and slot
            // counts ExportCSV writes.
            if (!string.IsNullOrWhiteSpace(list[6]))
            {
                GeneratePhoneNum(5, list[6], list[7]); 
            }
            if (!string.IsNullOrWhiteSpace(list[8]))
            {
                GeneratePhoneNum(1, list[8], list[9]); 
            }
            if (!string.IsNullOrWhiteSpace(list[10]))
            {
                GeneratePhoneNum(1, list[10], list[11]); 
            }
            if (!string.IsNullOrWhiteSpace(list[12]))
            {
                GeneratePhoneNum(4, list[12], list[13]); 
            }
            if (!string.IsNullOrWhiteSpace(list[14]))
            {
                GeneratePhoneNum(4, list[14], list[15]); 
            }
            if (!string.IsNullOrWhiteSpace(list[16]))
            {
                GeneratePhoneNum(2, list[16], list[17]); 
            }
            if (!string.IsNullOrWhiteSpace(list[18]))
            {
                GeneratePhoneNum(2, list[18], list[19]); 
            }
            if (!string.IsNullOrWhiteSpace(list[20]))
            {
                GeneratePhoneNum(6, list[20], list[21]); 
            }
            if (!string.IsNullOrWhiteSpace(list[22]))
            {
                GeneratePhoneNum(7, list[22], list[23]); 
            }
            if (!string.IsNullOrWhiteSpace(list[24]))
            {
                GeneratePhoneNum(3, list[24], list[25]); 
            }
            if (!string.IsNullOrWhiteSpace(list[26]))
            {
                GeneratePhoneNum(3, list[26], list[27]); 
            }
            if (!string.IsNullOrWhiteSpace(list[28]))
            {
                GenerateEmail(1, list[28]);
            }
            if (!string.IsNullOrWhiteSpace(list[29]))
            {
                this.GenerateEmail(2, list[29]);
            }
            if (!string.IsNullOrWhiteSpace(list[30]))
            {
                this.GenerateEmail(3, list[30]);
            }
            // Addresses and websites are added without any format check, unlike phones and emails.
            if (!string.IsNullOrWhiteSpace(list[31]))
            {
                this.GenerateAddress(1, list[31]);
            }
            if (!string.IsNullOrWhiteSpace(list[32]))
            {
                this.GenerateAddress(2, list[32]);
            }
            if (!string.IsNullOrWhiteSpace(list[33]))
            {
                this.GenerateAddress(3, list[33]);
            }
            // Website cells 34 to 37 map to REL_IDs 10, 8, 9 and 11 in that order, the same order
            // ExportCSV uses.
            if (!string.IsNullOrWhiteSpace(list[34]))
            {
                this.GenerateWebSite(10, list[34]);
            }
            if (!string.IsNullOrWhiteSpace(list[35]))
            {
                this.GenerateWebSite(8, list[35]);
            }
            if (!string.IsNullOrWhiteSpace(list[36]))
            {
                this.GenerateWebSite(9, list[36]);
            }
            if (!string.IsNullOrWhiteSpace(list[37]))
            {
                this.GenerateWebSite(11, list[37]);
            }
            // The two id cells are copied as given, and SPAM follows the same exact-"1" rule as
            // FAVORITE.
            GG_CONTACT_ID = list[38];
            GG_GROUP_ID = list[39];
            SPAM = list[40].Equals("1");
        }

        /// <summary>
        /// Adds a phone only if RegExUtil.CheckPhoneNum accepts the number; otherwise the text goes
        /// to MEMO so it is kept. The short number is stored only when it parses as an int, so a
        /// blank or non-numeric cell leaves SHORTNUM at 0, which ExportCSV writes back as an empty
        /// cell.
        /// </summary>
        private void GeneratePhoneNum(int relID, string phoneNumber, string shortNumber)
        {
            if (RegExUtil.CheckPhoneNum(phoneNumber))
            {
                var ph = new ContactPhoneNum() { REL_ID = relID, PHONENUM = phoneNumber };
                int outShortNumber;
                if (int.TryParse(shortNumber, out outShortNumber))
                {
                    ph.SHORTNUM = outShortNumber;
                }
                PhoneList.Add( ph );
            }
            else
            {
                // MEMO gains a leading line break even when it was null or empty, e.g. null plus
                // "abc" gives a newline followed by "abc".
                MEMO = MEMO + Environment.NewLine + phoneNumber;
            }
        }
        /// <summary>
        /// Same keep-or-move-to-MEMO rule as GeneratePhoneNum, tested with RegExUtil.CheckEmail.
        /// </summary>
        private void GenerateEmail(int relID, string email)
        {
            if (RegExUtil.CheckEmail(email))
            {                
                EmailList.Add(new ContactEmail() { REL_ID = relID, EMAIL = email });
            }
            else
            {
                MEMO = MEMO + Environment.NewLine + email;
            }
        }
        private void GenerateAddress(int relID, string address)
        {            
            AddressList.Add(new ContactAddress() { REL_ID = relID, ADDRESS = address });
        }
        private void GenerateWebSite(int relID, string url)
        {
            WebSiteList.Add(new ContactWebsite() { REL_ID = relID, URL = url });
        }
        /// <summary>
        /// Holds the row built by the latest ExportCSV call; each call replaces it with a new list.
        /// </summary>
        private List<string> _list;
        //CVS Format for 23th
        //이름,닉네임,회사,그룹,자주연락,메모,휴대폰1,휴대폰1단축,휴대폰2,휴대폰2단축,휴대폰3,휴대폰3단축,
        //자택1,자택1단축,자택2,자택2단축,회사1,회사1단축,
        //회사2,회사2단축,팩스(회사),팩스(회사)단축,팩스(자택),팩스(자택)단축,
        //기타1,기타1단축,기타2,기타2단축,
        //메일1,메일2,메일3,
        //회사주소,자택주소,기타주소,
        //홈페이지,가족,직장,기타
        //구글ID,그룹ID,SPAM"
        public List<string> ExportCSV()
        {
            // Builds 41 cells in the layout Generate reads: six scalar cells, 22 phone cells,
            // three emails, three addresses, four websites, two ids and SPAM. Values are added as
            // stored, so a null field becomes a null cell, not an empty string.
            _list = new List<string>();
            _list.Add(FULL_NAME);
            _list.Add(NICK_NAME);
            _list.Add(COMPANY);
            _list.Add(GROUP_NAME);
            _list.Add(FAVORITE ? "1" : "0");
            _list.Add(MEMO);
            // Each group takes length*2 cells, number then short number, so slot counts 1, 2, 2,
            // 2, 1, 1, 2 give 2+4+4+4+2+2+4 = 22 cells, cells 6 to 27. Phones beyond a group's
            // slot count, and phones with any other REL_ID, are not exported.
            _list.AddRange(GetPhoneForCSVExport(5, 1));
            _list.AddRange(GetPhoneForCSVExport(1, 2));
            _list.AddRange(GetPhoneForCSVExport(4, 2));
            _list.AddRange(GetPhoneForCSVExport(2, 2));
            _list.AddRange(GetPhoneForCSVExport(6, 1));
            _list.AddRange(GetPhoneForCSVExport(7, 1));
            _list.AddRange(GetPhoneForCSVExport(3, 2));
            // Only the first email, address or website for each REL_ID is exported, and a missing
            // one becomes an empty string.
            _list.Add(GetMailForCSVExport(1));
            _list.Add(GetMailForCSVExport(2));
            _list.Add(GetMailForCSVExport(3));
            _list.Add(GetAddressForCSVExport(1));
            _list.Add(GetAddressForCSVExport(2));
            _list.Add(GetAddressForCSVExport(3));
            _list.Add(GetSiteForCSVExport(10));
            _list.Add(GetSiteForCSVExport(8));
            _list.Add(GetSiteForCSVExport(9));
            _list.Add(GetSiteForCSVExport(11));
            _list.Add(GG_CONTACT_ID);
            _list.Add(GG_GROUP_ID);
            _list.Add(SPAM ? "1" : "0");
            return _list;
        }
        /// <summary>
        /// Takes up to length phones with the given REL_ID in list order. It writes each as its
        /// formatted number plus its short number, or an empty string when SHORTNUM is 0 or less,
        /// and then pads the rest. Example: length 2 with one matching phone gives number, short,
        /// "", "".
        /// </summary>
        private List<string> GetPhoneForCSVExport(int relID, int length)
        {
            List<string> phoneList = new List<string>();
            var c = 0;
            // This local shadows the _list field; the field is not touched here.
            var _list = PhoneList.Where(x => x.REL_ID == relID);
            foreach (var item in _list)
            {
                if (c >= length)
                {
                    break;
                }
                phoneList.Add(CommonLibs.GetPhoneFormatted(item.PHONENUM));
                phoneList.Add((item.SHORTNUM > 0) ? item.SHORTNUM.ToString() : "");
                c++;
            }
            ConvertBlankList(phoneList, length);
            return phoneList;
        }
        /// <summary>
        /// Appends empty strings until the list holds length*2 cells; e.g. length 2 with 2 cells
        /// already present adds 2. Since the caller stops at length phones, the count never exceeds
        /// length*2.
        /// </summary>
        private void ConvertBlankList(List<string> list, int length)
        {
            var blank = (length * 2) - list.Count;
            for (var i = 0; i < blank; i++)
            {
                list.Add("");
            }
        }
        /// <summary>
        /// Returns the first match's EMAIL, or an empty string when no email has this REL_ID.
        /// </summary>
        private string GetMailForCSVExport(int relID)
        {
            var email = "";
            var m = EmailList.FirstOrDefault(x => x.REL_ID == relID);
            if (m != null)
            {
                email = m.EMAIL;
            }
            return email;
        }
        /// <summary>
        /// Same first-match-or-empty rule as GetMailForCSVExport, applied to addresses.
        /// </summary>
        private string GetAddressForCSVExport(int relID)
        {
            var address = "";
            var a = AddressList.FirstOrDefault(x => x.REL_ID == relID);
            if (a != null)
            {
                address = a.ADDRESS;
            }
            return address;
        }
        /// <summary>
        /// Same first-match-or-empty rule, applied to website URLs.
        /// </summary>
        private string GetSiteForCSVExport(int relID)
        {
            var site = "";
            var s = WebSiteList.FirstOrDefault(x => x.REL_ID == relID);
            if (s != null)
            {
                site = s.URL;
            }
            return site;
        }

        #region IDataErrorInfo implementation
        /// <summary>
        /// Only FULL_NAME is checked; every other property name gets null, meaning no error.
        /// </summary>
        public string this[string propertyName]
        {
            get
            {
                if (propertyName == "FULL_NAME")
                {
                    return CheckFullName();
                }
                return null;
            }
        }

        /// <summary>
        /// No object-level error is ever reported.
        /// </summary>
        public string Error
        {
            get { return null; }
        }

        #endregion

        /// <summary>
        /// Fails when the name is null, whitespace or shorter than two characters: "A" and "   "
        /// fail, "Al" passes.
        /// </summary>
        private string CheckFullName()
        {
            string retStr = null;
            if (string.IsNullOrWhiteSpace(FULL_NAME) || FULL_NAME.Length < 2)
            {
                retStr = "Name is required and less than 2 characters.";
            }
            return retStr;
        }
        
        /// <summary>
        /// True only when the name check passes and every phone passes its own IsValid. An empty
        /// PhoneList passes, but the list must not be null. Emails, addresses and websites are not
        /// checked.
        /// </summary>
        public bool IsValid(object param)
        {
            if (!string.IsNullOrEmpty(CheckFullName()))
            {
                return false;
            }
            if (PhoneList.Any(x => !x.IsValid()))
            {
                return false;
            }            
            return true;
        }
    }
}
