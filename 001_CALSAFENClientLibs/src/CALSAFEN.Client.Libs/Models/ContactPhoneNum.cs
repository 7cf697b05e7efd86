/*
 * Represents one phone number of a contact, with change notification and binding validation.
 * Setting PHONENUM notifies both PHONENUM and REL_ID, because REL_ID's check depends on whether a
 * number is present. The IDataErrorInfo indexer routes REL_ID and PHONENUM to their checks, and
 * IsValid runs both for Contact.IsValid.
 */
using CALSAFEN.Client.Libs.Util;
using System;

namespace CALSAFEN.Client.Libs.Models
{
    public class ContactPhoneNum : BaseModel, System.ComponentModel.IDataErrorInfo
    {
        public long ID { get; set; }
        public long CONTACT_ID { get; set; }
        private string _phoneNumber;
        public string PHONENUM
        {
            get
            {
                return _phoneNumber;
            }
            set
            {
                _phoneNumber = value;
                OnPropertyChanged("PHONENUM");
                // CheckRelID reads PHONENUM, so typing a number can turn REL_ID 0 from valid to
                // invalid without REL_ID itself changing.
                OnPropertyChanged("REL_ID"); //관련사항이 걸리므로 강제로 변경해준다.
            }

        }
        /// <summary>
        /// Computed on each get from the stored number; no change notification is raised under this
        /// name.
        /// </summary>
        public string DISPLAY_PHONENUM
        {
            get
            {
                return CommonLibs.GetPhoneFormatted(_phoneNumber);
            }
        }
        private int _relID;
        public int REL_ID {
            get
            {
                return _relID;
            }
            set
            {
                _relID = value;
                OnPropertyChanged("REL_ID");
            }
        }
        public bool IS_FAX
        {
            get
            {
                // True for REL_ID 6 or 7 only.
                return REL_ID.Equals(6) || REL_ID.Equals(7);
            }
        }
        public string REL_NAME { get; set; }
        public bool IS_DEFAULT { get; set; }
        public string LABEL { get; set; }
        private int _shortNum;
        public int SHORTNUM 
        {
            get
            {
                return _shortNum;
            }
            set
            {
                _shortNum = value;
                OnPropertyChanged("SHORTNUM");
            }
        }

        #region IDataErrorInfo implementation
        public string Error
        {
            get { return null; }
        }

        /// <summary>
        /// The properties IsValid checks, in this order; CheckValidate returns null for any other
        /// name.
        /// </summary>
        private string[] _requiredProperties = new string[] { "REL_ID", "PHONENUM" };
        public string this[string columnName]
        {
            get 
            {
                return CheckValidate(columnName);
            }
        }

        private string CheckValidate(string propertyName)
        {
            string retStr = null;
            switch (propertyName)
            {
                case "REL_ID":
                    retStr = CheckRelID();
                    break;
                case "PHONENUM":
                    retStr = CheckPhoneNum();
                    break;
            }
            return retStr;
        }
        private string CheckRelID()
        {
            string retStr = null;
            // A blank number never fails here, so an empty entry with REL_ID 0 is valid, while a
            // number with REL_ID 0 fails.
            if(!string.IsNullOrWhiteSpace(PHONENUM) && REL_ID == 0)
            {
                retStr = "종류를 선택하세요.";
            }
            return retStr;
        }
        private string CheckPhoneNum()
        {
            string retStr = null;
            // Blank numbers pass; any other value must satisfy RegExUtil.CheckPhoneNum, the same
            // test Contact.Generate uses to accept imported numbers.
            if(!string.IsNullOrWhiteSpace(PHONENUM) && !RegExUtil.CheckPhoneNum(PHONENUM))
            {
                retStr = "전화번호는 숫자,'-','()' 외에는 입력할수 없습니다.";
            }
            return retStr;
        }
        #endregion

        /// <summary>
        /// Returns false at the first property whose check yields error text. For example, a number
        /// with REL_ID 0 fails at REL_ID before PHONENUM is checked, while a blank number with
        /// REL_ID 0 passes both.
        /// </summary>
        public bool IsValid()
        {
            bool retBool;
            foreach (string item in _requiredProperties)
            {
                retBool = string.IsNullOrEmpty(CheckValidate(item));
                if(retBool == false)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
