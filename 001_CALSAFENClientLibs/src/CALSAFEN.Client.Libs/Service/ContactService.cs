using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Transactions;
using System.Collections.ObjectModel;

using CALSAFEN.Client.Libs.Util;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Common;
using CALSAFEN.Client.Libs.Constant;

namespace CALSAFEN.Client.Libs.Service
{
    /// <summary>
    /// 연락처 서비스 
    /// </summary>
    public class ContactService : ServiceBase
    {
        /// <summary>
        /// 관계명 컬럼
        /// </summary>
        private String _relColName = "REL_KOR_NAME";

        /// <summary>
        /// 생성자
        /// </summary>
        public ContactService()
        {
            // Picks the TB_RELATIONS column that supplies relation names. REL_KOR_NAME stays
            // unless the base class's _langType is EN. The choice is fixed at construction, and
            // GetPhoneList, GetEmailList, GetWebSiteList, GetAddressList and GetRelationList
            // format it directly into their query text as REL_NAME. It must therefore stay one of
            // these two fixed column names.
            if (this._langType == CALSAFEN.Client.Libs.Common.EnumVars.LANGUAGE_TYPE.EN)
            {
                this._relColName = "REL_ENG_NAME";
            }
        }

        /// <summary>
        /// SQL 문자열 값의 작은따옴표 처리
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // Doubles every single quote so the value can sit inside a quoted SQL literal; for
            // example it's becomes it''s. Null and empty strings are returned unchanged.
            // string.Format later prints a null as nothing, so the column still receives the empty
            // literal ''.
            return String.IsNullOrEmpty(value) ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// 서버 게시판 연락처 모두 제거
        /// </summary>
        public void RemovePublicContacts()
        {
            // Empties the whole staging table that RegistPublicContacts fills and
            // GetSyncPublicContactList reads. Local contacts in TB_CONTACTS and their child rows
            // are not touched.
            this.Database.ExecuteNonQuery("DELETE FROM TB_PUBCONTACTS");
        }


        /// <summary>
        /// 게시판 동기화 리스트
        /// </summary>
        /// <returns></returns>
        public List<Contact> GetSyncPublicContactList()
        {
            // Builds one Contact per staged public row in the shape SyncContactByPublicContact
            // expects. That method branches on IS_DELETED and on whether _ID is 0, exactly as they
            // are filled here.
            List<Contact> result = new List<Contact>();

            // The LEFT JOIN on PUB_ID finds the local contact created earlier from the same public
            // row. When there is no match, ifnull turns B._ID into 0, which the sync reads as
            // "insert new". NICK_NAME and GG_CONTACT_ID then come back as DBNull, whose ToString
            // is empty. A NULL DELETED also reads as 0.
            string cmdText = @"SELECT 
                                  A.COMPANY, TYPE, A.NAME, DIVISION, A.POSITION,  
                                  EXTENTION, EMAIL, MOBILE, COMPPHONE, HOMEPHONE, FAX, 
                                  A.ADDRESS, A.MEMO, ifnull(DELETED,0) DELETED, ifnull(B._ID,0) CONTACT_ID, A.PUB_ID, B.NICK_NAME, B.GG_CONTACT_ID
                                FROM
                                    TB_PUBCONTACTS A     
                                    LEFT OUTER JOIN TB_CONTACTS B ON A.PUB_ID = B.[PUB_ID]";

            // The reader stays open while GetPhoneList runs a second query for each row inside the
            // loop.
            using (var reader = this.Database.ExecuteReader(cmdText))  
            {
                while (reader.Read())
                {
                    Contact contact = new Contact();

                    // CONTACT_ID is never NULL thanks to the ifnull in the query, so the parse
                    // only fails on non-numeric text.
                    contact._ID = Int64.Parse(reader["CONTACT_ID"].ToString());

                    String del = reader["DELETED"].ToString();
                    // Only the value 1 marks a deletion; 0 or any other integer counts as live. A
                    // non-numeric DELETED makes Int32.Parse throw out of the whole method, and no
                    // list is returned.
                    contact.IS_DELETED = Int32.Parse(del).Equals(1) ;

                    // A deleted row carries only _ID and IS_DELETED, which is all RemoveContact
                    // needs. Every other field, including the child lists, keeps the Contact
                    // defaults.
                    if (!contact.IS_DELETED) //  삭제가 아닌경우만 
                    {   
                        // TYPE becomes GUBUN when RegistContact inserts the row. It is also the
                        // GUBUN used to find the group by name, so it must parse as an integer.
                        contact.TYPE = Int32.Parse(reader["TYPE"].ToString());
                        contact.FULL_NAME = reader["NAME"].ToString();
                        contact.COMPANY = reader["COMPANY"].ToString();
                        // DIVISION travels as GROUP_NAME. RegistContact and
                        // ModifyContactByPublicContact turn it into a TB_GROUP _ID by an exact
                        // name match within the same GUBUN.
                        contact.GROUP_NAME = reader["DIVISION"].ToString();
                        contact.POSITION = reader["POSITION"].ToString();
                        contact.MEMO = reader["MEMO"].ToString();
                        contact.NICK_NAME = reader["NICK_NAME"].ToString();
                        contact.GG_CONTACT_ID = reader["GG_CONTACT_ID"].ToString();
                        // PUB_ID is written to TB_CONTACTS.PUB_ID, so the next run's LEFT JOIN
                        // finds this contact again instead of inserting it a second time.
                        contact.PUBLIC_CONTACT_ID = Int32.Parse(reader["PUB_ID"].ToString());

                        // The five single phone columns of the public row are kept as raw text
                        // here. Further down they become typed PhoneList entries, and blank ones
                        // are skipped.
                        String relDefault = reader["HOMEPHONE"].ToString();
                        String relCell = reader["MOBILE"].ToString();
                        String relComp = reader["COMPPHONE"].ToString();
                        String relComp1 = reader["EXTENTION"].ToString();
                        String relFax = reader["FAX"].ToString();


                        // Both branches build the same one-item list, so AddressList always holds
                        // one entry with REL_ID 1 and the raw ADDRESS text, blank or not.
                        // RegistContactAddress later drops a blank address when writing, so an
                        // empty column produces no TB_CONTACTS_ADDR row.
                        if (String.IsNullOrWhiteSpace(reader["ADDRESS"].ToString()))
                        {
                            contact.AddressList = new List<ContactAddress>()
                            {
                                new ContactAddress(){
                                    CONTACT_ID = 0 , 
                                    ADDRESS = reader["ADDRESS"].ToString(),
                                    REL_ID =1, 
                                }
                            };
                             
                        }
                        else
                        {
                            contact.AddressList = new List<ContactAddress>()
                            {
                                new ContactAddress(){
                                    CONTACT_ID = 0 , 
                                    ADDRESS = reader["ADDRESS"].ToString(),
                                    REL_ID =1, 
                                }
                            };
                            
                        }

                        // As with the address, EmailList always gets one REL_ID 1 entry.
                        // RegistContactMail skips it when EMAIL is blank or whitespace.
                        if (String.IsNullOrWhiteSpace(reader["EMAIL"].ToString()))
                        {
                            contact.EmailList = new List<ContactEmail>()
                            {
                                new ContactEmail(){
                                    CONTACT_ID = 0 , 
                                    EMAIL = reader["EMAIL"].ToString(),
                                    REL_ID =1, 
                                }
                            };
                            
                        }
                        else
                        {
                            contact.EmailList = new List<ContactEmail>()
                            {
                                new ContactEmail(){
                                    CONTACT_ID = 0 , 
                                    EMAIL = reader["EMAIL"].ToString(),
                                    REL_ID =1, 
                                }
                            };
                            
                        }

                        // PhoneList starts empty and gains one entry per non-blank number, in this
                        // order: HOMEPHONE, MOBILE, COMPPHONE, EXTENTION, FAX.
                        contact.PhoneList = new List<ContactPhoneNum>();

                        // Loads the stored phone rows of the matched local contact. GetPhone uses
                        // them to keep SHORTNUM, LABEL and the default flag on numbers whose text
                        // has not changed. For an unmatched public row _ID is 0, so this reads
                        // rows stored under CONTACT_ID 0.
                        List<ContactPhoneNum> temp = GetPhoneList(contact._ID);

                        if (!String.IsNullOrWhiteSpace(relDefault))
                        {                            
                            // HOMEPHONE maps to the DEFAULT relation type. When the same text
                            // already exists locally, GetPhone returns the stored entry with its
                            // own REL_ID. The type passed here therefore applies only to numbers
                            // not seen before.
                            contact.PhoneList.Add(GetPhone(temp, relDefault, (int)CONTACT_REL.RELATIONS_TYPE.DEFAULT));
                        }
                        if (!String.IsNullOrWhiteSpace(relCell))
                        {
                            contact.PhoneList.Add(GetPhone(temp, relCell, (int)CONTACT_REL.RELATIONS_TYPE.CELL));
                            
                        }
                        if (!String.IsNullOrWhiteSpace(relComp))
                        {
                            contact.PhoneList.Add(GetPhone(temp, relComp, (int)CONTACT_REL.RELATIONS_TYPE.COMPANY));
                            
                        }
                        if (!String.IsNullOrWhiteSpace(relComp1))
                        {
                            // EXTENTION is stored with the COMPANY relation type too, so one
                            // contact can end up with two COMPANY numbers.
                            contact.PhoneList.Add(GetPhone(temp, relComp1, (int)CONTACT_REL.RELATIONS_TYPE.COMPANY));
                            
                        }
                         if (!String.IsNullOrWhiteSpace(relFax))
                        {
                            contact.PhoneList.Add(GetPhone(temp, relFax, (int)CONTACT_REL.RELATIONS_TYPE.FAX));
                            
                        }

                    }

                    // Deleted and live rows are both returned; callers tell them apart by
                    // IS_DELETED.
                    result.Add(contact);

                }
            }  

            return result;
        }

        /// <summary>
        /// phoneNumber 정보를 가져온다 
        /// </summary>
        /// <param name="phoneList"></param>
        /// <param name="phoneNum"></param>
        /// <param name="relType"></param>
        /// <returns></returns>
        private ContactPhoneNum GetPhone(List<ContactPhoneNum> phoneList, string phoneNum, int relType)
        {
           
            // Matching is on exact text. For example, 010-1234-5678 and 01012345678 count as
            // different numbers, and the second gets a fresh entry. If the same text is stored
            // twice, the first stored row wins.
            ContactPhoneNum tel = phoneList.FirstOrDefault(x => x.PHONENUM == phoneNum);
            if (tel == null)
            {
                // A number not found locally gets CONTACT_ID 0 and otherwise the ContactPhoneNum
                // defaults. The CONTACT_ID is not used later, because RegistContactPhone writes
                // the id it is given.
                tel = new ContactPhoneNum()
                {
                    CONTACT_ID = 0,                    
                    PHONENUM = phoneNum,
                    REL_ID = relType , 
                };
            }

            // Returns either the stored object or the new one. The caller adds it to PhoneList,
            // which later replaces the contact's phone rows or becomes the rows of a new contact.
            return tel;
        }

        /// <summary>
        /// 게시판 연락처를 기준으로 동기화 
        /// </summary>
        /// <param name="list"></param>
        public void SyncContactByPublicContact(List<Contact> list)
        {
            // Every removal, insert and update runs inside one scope. Complete is reached only
            // after the whole list succeeds. If anything throws, Complete is skipped, and
            // disposing the uncompleted scope aborts the ambient transaction.
            using (TransactionScope ts = new TransactionScope())
            {
                foreach (Contact contact in list)
                {
                    if (contact.IS_DELETED)
                    {
                        // Performs a hard delete of the local copy by _ID. For a deleted public
                        // row that never had a local match, _ID is 0, and the delete statements
                        // target id 0.
                        RemoveContact(contact._ID);
                    }
                    else
                    {
                        if (contact._ID == 0)
                        {
                            // isPublicContact is false here, so RegistContact uses the plain
                            // INSERT without the PUB_ID guard. A second copy is avoided only
                            // because _ID was 0, meaning the join found no local row with this
                            // PUB_ID.
                            this.RegistContact(contact, false);
                        }
                        else
                        {
                            // For an existing local contact, the main fields and all four child
                            // lists are overwritten from the public data.
                            ModifyContactByPublicContact(contact);
                        }
                    }


                } 


                ts.Complete();
            }

        }

        /// <summary>
        /// 게시판 연락처로 수정하기 
        /// </summary>
        /// <param name="contact"></param>
        private void ModifyContactByPublicContact(Contact contact)
        {
                 
            
            #region 내부 연락처 수정
            // Overwrites group, names, company, position, memo, GG_CONTACT_ID and PUB_ID of one
            // contact and stamps MDATE, then replaces its child lists. It opens no transaction and
            // runs inside SyncContactByPublicContact's scope.
            long contactID;
            string query;

            // GROUP_ID comes from a scalar subquery on TB_GROUP by GUBUN and exact name; when no
            // group has that name, the subquery yields NULL. FAVORITE and SPAM are not in the SET
            // list, so local favorite and spam flags survive a public sync. Setting MDATE makes a
            // GUBUN 3 row newer than the last sync time, so GetModifiedContactList will pick it
            // up.
            string cmdText = @"UPDATE TB_CONTACTS
                                    SET GROUP_ID =(SELECT _ID FROM TB_GROUP WHERE GUBUN={0} AND NAME='{1}'), 
                                        FULL_NAME='{2}', 
                                        NICK_NAME='{3}', 
                                        COMPANY='{4}',
                                        POSITION='{5}', 
                                        MEMO='{6}',
                                        GG_CONTACT_ID='{7}', 
                                        PUB_ID={8},
                                        MDATE = datetime('now', 'localtime')
                                    WHERE _ID={9}";

            contactID = contact._ID;

            // GROUP_NAME, FULL_NAME, COMPANY and POSITION use a direct Replace, so none of them
            // may be null. Values built by GetSyncPublicContactList never are, because
            // DBNull.ToString() is empty. NICK_NAME, MEMO and GG_CONTACT_ID go through EscapeSql,
            // which accepts null.
            query = string.Format(cmdText, contact.TYPE, contact.GROUP_NAME.Replace("'", "''"), contact.FULL_NAME.Replace("'", "''"),
                EscapeSql(contact.NICK_NAME), contact.COMPANY.Replace("'", "''"), contact.POSITION.Replace("'", "''"), EscapeSql(contact.MEMO),
                EscapeSql(contact.GG_CONTACT_ID), contact.PUBLIC_CONTACT_ID, contactID);

            this.Database.ExecuteNonQuery(query);
            // The true flag makes each helper delete the contact's existing child rows before
            // inserting. The lists here therefore fully replace what was stored. Websites are
            // deleted and rebuilt from whatever WebSiteList holds, and GetSyncPublicContactList
            // does not fill it.
            this.RegistContactPhone(contactID, contact.PhoneList, true);
            this.RegistContactMail(contactID, contact.EmailList, true);
            this.RegistContactAddress(contactID, contact.AddressList, true);
            this.RegistContactWebSite(contactID, contact.WebSiteList, true);
            #endregion

        }


        /// <summary>
        /// 서버가 빈 값으로 보내는 "null" 은 빈 문자열로, 나머지는 SQL 용으로
        /// </summary>
        private static string PublicValue(string value)
        {
            // Maps the exact lowercase text "null" to an empty string and doubles quotes in
            // anything else. For example, "null" gives "", "it's" gives "it''s", and "NULL" stays
            // "NULL". A C# null throws here, so every field passed in must be non-null.
            return value == "null" ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 연락처 리스트를 신규 동록후 통합 연락처를 갱신
        /// </summary>
        /// <param name="contactList"></param>
        public string RegistPublicContacts(List<PublicContact> contactList)
        {
            // Returns an empty string on success and the exception message on failure. Callers
            // check the returned text instead of catching exceptions.
            String returnString = string.Empty;            
            // Text columns are quoted, while PUB_ID and TYPE are inserted as bare numbers. CDATE
            // and MDATE are written as yyyy-MM-dd HH:mm:ss text, the same shape that
            // datetime('now', 'localtime') produces in the other statements of this class.
            string cmdText = @"INSERT INTO TB_PUBCONTACTS
                               (PUB_ID, COMPANY, TYPE, NAME, DIVISION,
                                POSITION, EXTENTION, EMAIL, MOBILE, COMPPHONE,HOMEPHONE,
                               FAX, ADDRESS, MEMO, DELETED, CDATE, MDATE)
                               VALUES
                                ({0}, '{1}', {2}, '{3}', '{4}',
                                '{5}', '{6}', '{7}', '{8}', '{9}', '{10}',
                                '{11}','{12}', '{13}', '{14}', '{15}', '{16}')";

             
            // sql is declared outside the try so the catch block can log the statement that
            // failed.
            string sql = "";

            try
            {
                // All rows are inserted under one scope. If any insert throws, control leaves the
                // using block before Complete, and the scope aborts the transaction for the whole
                // batch.
                using (TransactionScope ts = new TransactionScope())
                {
                    foreach (PublicContact item in contactList)
                    {

                        // ADDRESS does not go through PublicValue. A null becomes empty and quotes
                        // are doubled, but the literal text "null" is kept as it is. The escaped
                        // value is written back into the caller's PublicContact.
                        item.ADDRESS = String.IsNullOrEmpty(item.ADDRESS) ? "" : item.ADDRESS.Replace("'", "''");

                        // The argument order must match the column list. DIVISION is read from the
                        // DEVISION property. DELETED becomes 1 only for the exact uppercase "Y",
                        // and any other value gives 0.
                        sql = string.Format(cmdText,
                                item.ID,
                                PublicValue(item.COMPANY),
                                item.TYPE,
                                PublicValue(item.NAME),
                                PublicValue(item.DEVISION),
                                PublicValue(item.POSITION),
                                PublicValue(item.EXTENSION),
                                PublicValue(item.EMAIL),
                                PublicValue(item.MOBILE),
                                PublicValue(item.COMP_PHONE),
                                PublicValue(item.HOME_PHONE),
                                PublicValue(item.FAX),
                                item.ADDRESS,
                                PublicValue(item.MEMO),
                                item.DELETED.Equals("Y") ? 1 : 0,
                                item.CDATE.ToString("yyyy-MM-dd HH:mm:ss"),
                                item.MDATE.ToString("yyyy-MM-dd HH:mm:ss"));
                        this.Database.ExecuteNonQuery(sql);
                    }

                    ts.Complete();
                }

            }
            catch (Exception e)
            {
                // On failure the message is returned and the failing statement is logged. The
                // batch is not committed, because Complete was never called.
                returnString = e.Message;
                Logger.WriteErrorLog(this.GetType(), sql, e);
                
            }


            return returnString;

        }

        #region 구글 내부DB 동기화
        /// <summary>
        /// 연락처 수정 정보 
        /// </summary>
        /// <returns></returns>
        public List<Contact> GetModifiedContactList(DateTime? syncDate)
        {
            
            // Collects GUBUN 3 contacts that still need to be sent out. Each is loaded with all
            // four child lists, so the caller has everything to transmit.
            List<Contact> result = new List<Contact>();
           
            string cmdText = @"SELECT _ID, GROUP_ID, FULL_NAME, NICK_NAME, COMPANY, POSITION, FAVORITE ,
                                                    MEMO, GG_CONTACT_ID, MDATE, ifnull(ISDELETED, 0) ISDELETED
                                             FROM TB_CONTACTS
                                             WHERE GUBUN=3  ";
            // With a last sync time, the query returns rows never linked (empty or NULL
            // GG_CONTACT_ID), rows flagged deleted, and rows whose MDATE is later than that time.
            // Both sides are yyyy-MM-dd HH:mm:ss text, so the > comparison works as text: a time
            // ten seconds later differs first at a higher digit and sorts after. Without a sync
            // time, only unlinked or deleted rows are returned.
            if (syncDate.HasValue)   //  마지막 동기화 시간이 있는 경우
            {
                cmdText += @"AND ((GG_CONTACT_ID IS NULL OR GG_CONTACT_ID=''  OR ISDELETED=1)  OR (MDATE > '" + syncDate.Value.ToString("yyyy-MM-dd HH:mm:ss") + "'))";
            }
            else
            {
                cmdText += @"AND (GG_CONTACT_ID IS NULL  OR GG_CONTACT_ID='' OR ISDELETED=1)";
            }

            // The assembled query is written to the debug log before it runs.
            Logger.WriteDebugLog(GetType(), cmdText);

            try
            {
                using(IDataReader reader = this.Database.ExecuteReader(cmdText))
                {

                    Contact contact;
                    while (reader.Read())
                    {
                        contact = new Contact();

                        contact._ID = Int32.Parse(reader["_ID"].ToString());
                        contact.FULL_NAME = reader["FULL_NAME"].ToString();
                        contact.NICK_NAME = reader["NICK_NAME"].ToString();
                        contact.COMPANY = reader["COMPANY"].ToString();
                        contact.POSITION = reader["POSITION"].ToString();
                        contact.MEMO = reader["MEMO"].ToString();

                        contact.GG_CONTACT_ID = reader["GG_CONTACT_ID"].ToString();
                        // An empty or NULL MDATE leaves MODDATE null instead of reaching
                        // DateTime.Parse, because DBNull prints as an empty string.
                        contact.MODDATE = !String.IsNullOrEmpty(reader["MDATE"].ToString()) ? DateTime.Parse(reader["MDATE"].ToString()) : (DateTime?)null;
                        // ISDELETED was wrapped in ifnull in the query, so NULL reads as not
                        // deleted.
                        contact.IS_DELETED = Int32.Parse(reader["ISDELETED"].ToString()).Equals(1);


                        // Each child list costs one more query per contact, and it runs while the
                        // outer reader is still open.
                        contact.PhoneList = GetPhoneList(contact._ID);

                        contact.EmailList = GetEmailList(contact._ID);

                        contact.WebSiteList = GetWebSiteList(contact._ID);

                        contact.AddressList = GetAddressList(contact._ID);

                        result.Add(contact);
                    }
                }
               
                
              
            }
            catch (Exception e)
            {
                // Any failure is logged, and the rows read before it are still returned. The
                // caller gets a shorter list rather than an exception.
                Logger.WriteErrorLog(this.GetType(), e.Message, e);
            }

            return result;
             
        }


       /// <summary>
        /// 타켓 연락처 리스트 
       /// </summary>
       /// <param name="googleIDList"></param>
       /// <returns></returns>
        public List<Contact> GetSyncTargetContactList(IEnumerable<string> googleIDList)
        {
            
            // Looks up GUBUN 3 contacts whose GG_CONTACT_ID is in the given set. Only the main
            // fields are loaded: there are no child lists, and IS_DELETED is left at its default.
            List<Contact> result = new List<Contact>();

            #region SQL 생성
            string tempSql = "";

            // Builds a comma-separated list of quoted ids. For ids a and b, the loop gives
            // 'a','b', and the trailing comma is then removed. An empty input leaves tempSql
            // empty, so the query ends with IN ().
            foreach (string id in googleIDList)
            {
                tempSql += String.Format("'{0}',", EscapeSql(id));
            }
            if (!String.IsNullOrEmpty(tempSql))
            {
                tempSql = tempSql.Remove(tempSql.Length - 1);
            }
            #endregion

            string cmdText = String.Format(@"SELECT _ID, GROUP_ID, FULL_NAME, NICK_NAME, COMPANY, POSITION, FAVORITE ,
                                                    MEMO, GG_CONTACT_ID, MDATE
                                             FROM TB_CONTACTS
                                             WHERE GUBUN=3 AND  GG_CONTACT_ID IN ({0})", tempSql);

            using (IDataReader reader = this.Database.ExecuteReader(cmdText))
            {
                Contact contact;
                while (reader.Read())
                {
                    contact = new Contact();

                    contact._ID = Int32.Parse(reader["_ID"].ToString());
                    contact.FULL_NAME = reader["FULL_NAME"].ToString();
                    contact.NICK_NAME = reader["NICK_NAME"].ToString();
                    contact.COMPANY = reader["COMPANY"].ToString();
                    contact.POSITION = reader["POSITION"].ToString();
                    contact.MEMO = reader["MEMO"].ToString();

                    contact.GG_CONTACT_ID = reader["GG_CONTACT_ID"].ToString();
                    contact.MODDATE = !String.IsNullOrEmpty(reader["MDATE"].ToString()) ? DateTime.Parse(reader["MDATE"].ToString()) : (DateTime?)null;

                    result.Add(contact);
                }
            }


            return result;
            
        }

        /// <summary>
        /// 구글 연락처 기준으로 동기화 
        /// </summary>
        public void SyncContactByGoogleContact(List<Contact> list)
        {

            // _ID 0 means there is no local row yet, so the contact goes to SyncContactRegist; any
            // other id is overwritten by SyncContactModify. One scope covers the whole list, so a
            // failure on any contact aborts all of them.
            using (TransactionScope ts = new TransactionScope())
            {
                foreach (Contact contact in list)
                {
                     
                    if (contact._ID.Equals(0))
                    {
                        SyncContactRegist(contact);
                    }
                    else
                    {
                        SyncContactModify(contact);
                    }
                } 

                ts.Complete();
            }
             

        }       

        /// <summary>
        /// 연락처 수정 (동기화용 )
        /// </summary>
        /// <param name="contact"></param>
        /// <returns></returns>
        private void SyncContactModify(Contact contact)
        {

            #region 내부 연락처 수정
            // Unlike ModifyContact, this UPDATE leaves GROUP_ID, FAVORITE, SPAM, GG_CONTACT_ID and
            // MDATE as they are. Because MDATE is not bumped, this update alone does not make
            // GetModifiedContactList report the row again.
            long contactID;
            string query;

            string cmdText = @"UPDATE TB_CONTACTS
                                    SET 
                                        FULL_NAME='{0}', 
                                        NICK_NAME='{1}', 
                                        COMPANY='{2}',
                                        POSITION='{3}', 
                                        MEMO='{4}'
                                    WHERE _ID={5}";

            contactID = contact._ID;

            // Empty values become null, which string.Format prints as nothing, so the column
            // receives ''. The escaped or null values are written back into the Contact passed in.
            // FULL_NAME is escaped inline below and must not be null.
            contact.NICK_NAME = String.IsNullOrEmpty(contact.NICK_NAME) ? null : contact.NICK_NAME.Replace("'", "''");
            contact.COMPANY = String.IsNullOrEmpty(contact.COMPANY) ? null : contact.COMPANY.Replace("'", "''");
            contact.POSITION = String.IsNullOrEmpty(contact.POSITION) ? null : contact.POSITION.Replace("'", "''");
            contact.MEMO = String.IsNullOrEmpty(contact.MEMO) ? null : contact.MEMO.Replace("'", "''");

            query = string.Format(cmdText, contact.FULL_NAME.Replace("'", "''"), contact.NICK_NAME,
                    contact.COMPANY, contact.POSITION, contact.MEMO, contactID);

           this.Database.ExecuteNonQuery(query);
           // Each helper first deletes the stored rows of its kind, so the incoming lists replace
           // them. A null list leaves that kind of data empty for the contact.
           this.RegistContactPhone(contactID, contact.PhoneList, true);
           this.RegistContactMail(contactID, contact.EmailList, true);
           this.RegistContactAddress(contactID, contact.AddressList, true);
           this.RegistContactWebSite(contactID, contact.WebSiteList, true);
            #endregion

            
           
        }

        /// <summary>
        /// 연락처 신규 (동기화용 )
        /// </summary>
        /// <param name="contact"></param>
        /// <returns></returns>
        private void SyncContactRegist(Contact contact)
        {

            #region 내부 연락처 등록
            // The INSERT ... SELECT ... WHERE NOT EXISTS form adds the row only when no contact
            // with the same GUBUN and GG_CONTACT_ID exists. Applying the same remote contact twice
            // therefore inserts it once. GROUP_ID and PUB_ID stay unset, FAVORITE comes from the
            // contact, and SPAM is 0.
            string cmdText = @"INSERT INTO TB_CONTACTS
                              (GUBUN,  FULL_NAME, NICK_NAME, COMPANY,
                            POSITION, FAVORITE, SPAM, MEMO, GG_CONTACT_ID, CDATE)
                            SELECT
                             {0}, '{1}', '{2}', '{3}',
                            '{4}', {5},  0, '{6}', '{7}',  datetime('now', 'localtime') 
                            WHERE NOT EXISTS (SELECT 1 FROM TB_CONTACTS WHERE GUBUN={0} AND GG_CONTACT_ID='{7}')";

            long contactID = 0;
             
            contact.NICK_NAME = String.IsNullOrEmpty(contact.NICK_NAME) ? null : contact.NICK_NAME.Replace("'","''");
            contact.COMPANY = String.IsNullOrEmpty(contact.COMPANY) ? null : contact.COMPANY.Replace("'", "''");
            contact.POSITION = String.IsNullOrEmpty(contact.POSITION) ? null : contact.POSITION.Replace("'", "''");
            contact.MEMO = String.IsNullOrEmpty(contact.MEMO) ? null : contact.MEMO.Replace("'", "''");

            string query = string.Format(cmdText, contact.TYPE, contact.FULL_NAME.Replace("'", "''"), contact.NICK_NAME,
                contact.COMPANY, contact.POSITION, contact.FAVORITE ? 1 : 0, contact.MEMO, EscapeSql(contact.GG_CONTACT_ID));

            // Zero affected rows means the guard found an existing contact. The method returns
            // before GetInsertedKey, so no child rows are attached under some unrelated key.
            if (this.Database.ExecuteNonQuery(query) == 0) return;

            // GetInsertedKey is called right after the successful insert. The four child helpers
            // then write their rows under that key, with no delete step.
            contactID = this.Database.GetInsertedKey();
            this.RegistContactPhone(contactID, contact.PhoneList);
            this.RegistContactMail(contactID, contact.EmailList);
            this.RegistContactAddress(contactID, contact.AddressList);
            this.RegistContactWebSite(contactID, contact.WebSiteList);
            #endregion

            

        }

        /// <summary>
        /// 연락처 제거 
        /// </summary>
        /// <param name="googleIDList"></param>
        public void RemoveContactByGoogleIDList(IEnumerable<string> googleIDList)
        {
            

            // Here {0} is not an id but the lookup subquery built in the loop, pasted into every
            // statement. The child tables are cleared before the TB_CONTACTS row, because each
            // statement re-runs the subquery, and it finds the contact only while that row still
            // exists.
            string cmdText = @"DELETE FROM TB_CONTACTS_WEBSITE WHERE CONTACT_ID={0};
                                     DELETE FROM TB_CONTACTS_ADDR WHERE CONTACT_ID={0};
                                     DELETE FROM TB_CONTACTS_EMAIL WHERE CONTACT_ID={0};
                                     DELETE FROM TB_CONTACTS_PHONENUM WHERE CONTACT_ID={0};
                                     DELETE FROM TB_CONTACTS WHERE _ID={0};
                                     UPDATE TB_CALLOG SET CONTACT_ID = NULL WHERE CONTACT_ID={0};";

            using(TransactionScope rs  = new TransactionScope())
            {
                foreach (string id in googleIDList)
                {
                    // For an id abc, the placeholder becomes a subquery selecting the _ID of the
                    // GUBUN 3 contact whose GG_CONTACT_ID is 'abc', limited to one row. An id with
                    // no match yields NULL, and comparing with NULL matches nothing, so that id
                    // changes no rows.
                    string temp = string.Format("(SELECT _ID FROM TB_CONTACTS WHERE GUBUN=3 AND GG_CONTACT_ID='{0}' LIMIT 1)", EscapeSql(id));
                    this.Database.ExecuteNonQuery(string.Format(cmdText, temp));
                }

                rs.Complete();
            }
            

        }


         /// <summary>
        /// 연락처 제거 
        /// </summary>
        /// <param name="contactID"></param>
        public void RemoveContact(long contactID)
        {
            

            // Performs a hard delete. The four child tables are cleared first, then the contact
            // itself. Call-log rows that pointed to it are kept but detached by setting CONTACT_ID
            // to NULL. This differs from SetRemoveFlag, which only marks ISDELETED. No scope is
            // opened here; SyncContactByPublicContact and RemoveContactList supply one.
            string cmdText = @"DELETE FROM TB_CONTACTS_WEBSITE WHERE CONTACT_ID={0};
                                     DELETE FROM TB_CONTACTS_ADDR WHERE CONTACT_ID={0};
                                     DELETE FROM TB_CONTACTS_EMAIL WHERE CONTACT_ID={0};
                                     DELETE FROM TB_CONTACTS_PHONENUM WHERE CONTACT_ID={0};
                                     DELETE FROM TB_CONTACTS WHERE _ID={0};
                                     UPDATE TB_CALLOG SET CONTACT_ID = NULL WHERE CONTACT_ID={0};";

            this.Database.ExecuteNonQuery(string.Format(cmdText, contactID));            
            

        }
        #endregion


        #region 연락처 정보 가져오기
        /// <summary>
        /// 연락처 전체 카운트 
        /// </summary>
        /// <param name="groupID"></param>
        /// <param name="contactID"></param>
        /// <param name="contactType"></param>
        /// <param name="isFavorite"></param>
        /// <param name="searchText"></param>
        /// <returns></returns>
        public int  GetContactCount(long groupID, long contactID, EnumVars.CONTACT_TYPE contactType, bool isFavorite = false, bool isBlackList = false, string searchText = "")
        {

            // Returns 0 when nothing matches, when ExecuteScalar returns null, or when the query
            // fails. A failure is also logged.
            int result = 0;
            
            // WHERE 1=1 lets every optional filter below start with AND. The filters mirror
            // GetContactList, which also drops contacts whose group is flagged deleted.
            string cmdText = @"SELECT COUNT(1) FROM TB_CONTACTS WHERE 1=1 ";

            // An enum value of 0 adds no GUBUN filter; any positive value is compared as its
            // integer.
            if (contactType > 0)
            {
                cmdText += " AND GUBUN=" + (int)contactType;
            }
            if (groupID > 0)
            {
                cmdText += " AND GROUP_ID=" + groupID.ToString();
            }
            if (isFavorite)
            {
                cmdText += " AND FAVORITE=1";
            }

            if(isBlackList)
            {
                cmdText += " AND SPAM=1";
            }

            string cmdText1="";
            // contactID 0 counts every live contact that passes the filters. Any other value
            // narrows the count to that one _ID, so the result is 0 or 1.
            if (contactID.Equals(0))
            { 
                cmdText1 = string.Format(@"{0} AND  (ISDELETED IS NULL OR ISDELETED=0)", cmdText);

            }
            else
            { 
                cmdText1 = string.Format(@"{0} AND (ISDELETED IS NULL OR ISDELETED=0)
                                            AND _ID={1}", cmdText, contactID);
            }

            if (!String.IsNullOrEmpty(searchText))
            {
                long num;
                // Text that parses as a whole number is treated as a phone fragment and matched
                // against stored numbers with dashes removed; for example, 1234 matches
                // 010-1234-5678. Any other text is a substring match on FULL_NAME.
                if (Int64.TryParse(searchText, out num))
                {
                    cmdText1 += string.Format(" AND _ID IN (SELECT CONTACT_ID FROM TB_CONTACTS_PHONENUM WHERE REPLACE(PHONENUM,'-','')LIKE '%{0}%')", searchText);
                }
                else
                {
                    cmdText1 += string.Format(" AND FULL_NAME LIKE '%{0}%'", EscapeSql(searchText));
                }
            }

            
            try
            {
                object temp = this.Database.ExecuteScalar(cmdText1);
                if (temp != null)
                {
                    result = Int32.Parse(temp.ToString());
                }
            }
            catch (Exception e)
            {
                Logger.WriteErrorLog(this.GetType(), e.Message, e);
            }

            return result;

            
        }


        /// <summary>
        /// 연락처 정보 
        /// </summary>
        /// <param name="contactID"></param>
        /// <returns></returns>
        public Contact GetContact(long contactID)
        {
            
            // Returns null when the id does not exist, when the contact is flagged deleted, or
            // when the query fails (the error is logged). Otherwise it returns a Contact with all
            // four child lists loaded.
            Contact contact = null;
            
            // The LEFT JOIN keeps contacts without a group, whose GROUP_ID reads 0 and GROUP_NAME
            // empty. NULL GUBUN defaults to 3 and NULL FAVORITE or SPAM to 0, so the Int32 parses
            // below never see DBNull.
            string cmdText = string.Format(@"SELECT 
                                        A._ID, ifnull(A.GUBUN,3) GUBUN, ifnull(GROUP_ID,0) GROUP_ID, ifnull(B.NAME,'') GROUP_NAME, FULL_NAME, NICK_NAME, COMPANY, POSITION, 
                                            ifnull(FAVORITE, 0) FAVORITE , ifnull(SPAM, 0)SPAM,
                                            MEMO, GG_CONTACT_ID, A.MDATE
                                    FROM 
                                        TB_CONTACTS A
                                        LEFT OUTER JOIN TB_GROUP B ON A.GROUP_ID = B._ID
                                        WHERE
                                            (A.ISDELETED IS NULL OR A.ISDELETED=0)
                                            AND A._ID={0}", contactID);

            try
            {
                using (IDataReader reader = this.Database.ExecuteReader(cmdText))
                {
                    // The loop body runs once per matching row; with a unique _ID that is at most
                    // once.
                    while (reader.Read())
                    {

                        contact = new Contact();
                        contact._ID = Int32.Parse(reader["_ID"].ToString());
                        contact.TYPE = Int32.Parse(reader["GUBUN"].ToString());
                        contact.GROUP_ID = Int64.Parse(reader["GROUP_ID"].ToString());
                        contact.GROUP_NAME = reader["GROUP_NAME"].ToString();
                        contact.FULL_NAME = reader["FULL_NAME"].ToString();
                        contact.NICK_NAME = reader["NICK_NAME"].ToString();
                        contact.COMPANY = reader["COMPANY"].ToString();
                        contact.POSITION = reader["POSITION"].ToString();
                        contact.FAVORITE = Int32.Parse(reader["FAVORITE"].ToString()).Equals(1);
                        contact.SPAM = Int32.Parse(reader["SPAM"].ToString()).Equals(1);
                        contact.MEMO = reader["MEMO"].ToString();
                        contact.GG_CONTACT_ID = reader["GG_CONTACT_ID"].ToString();
                        contact.MODDATE = !String.IsNullOrEmpty(reader["MDATE"].ToString()) ? DateTime.Parse(reader["MDATE"].ToString()) : (DateTime?)null;

                        contact.PhoneList = GetPhoneList(contact._ID);

                        contact.EmailList = GetEmailList(contact._ID);

                        contact.WebSiteList = GetWebSiteList(contact._ID);

                        contact.AddressList = GetAddressList(contact._ID);

                    }
                }

            }
            catch (Exception e)
            {
                Logger.WriteErrorLog(this.GetType(), e.Message, e);
            }

            return contact;
        } 

        /// <summary>
        /// 연락처 목록 가져오기 
        /// </summary>
        /// <param name="groupID"></param>
        /// <returns></returns>
        public List<Contact> GetContactList(int pageSize, int page, long groupID, long contactID, EnumVars.CONTACT_TYPE contactType, bool isFavorite = false, String searchText = "", bool isBlackList = false)
        {
            

            

            List<Contact> result = new List<Contact>();
            // Page numbers start at 1. For example, page 3 with pageSize 20 gives start 40, and
            // LIMIT 40, 20 returns rows 41 to 60 in FULL_NAME order.
            int start = (page - 1) * pageSize;

            #region 검색
            // Contacts whose group is flagged deleted are hidden. Contacts with no group are kept,
            // because the LEFT JOIN leaves B.ISDELETED NULL. GG_GROUP_ID is read here but not in
            // GetContact.
            string cmdText = @"SELECT 
                                        A._ID, ifnull(A.GUBUN,3) GUBUN, ifnull(GROUP_ID,0) GROUP_ID, ifnull(B.NAME,'') GROUP_NAME, FULL_NAME, NICK_NAME, COMPANY, POSITION, 
                                            ifnull(FAVORITE, 0) FAVORITE , ifnull(SPAM, 0)SPAM,
                                            MEMO, GG_CONTACT_ID, A.MDATE, B.GG_GROUP_ID
                                    FROM 
                                        TB_CONTACTS A
                                        LEFT OUTER JOIN TB_GROUP B ON A.GROUP_ID = B._ID
                                        WHERE
                                            (A.ISDELETED IS NULL OR A.ISDELETED=0) AND (B.ISDELETED IS NULL OR B.ISDELETED=0) ";
                                            

            if (contactType > 0)
            {
                cmdText += " AND A.GUBUN=" + (int)contactType;
            }
            if (groupID > 0)
            {
                cmdText += " AND GROUP_ID=" + groupID.ToString();
            }
            if (isFavorite)
            {
                cmdText += " AND FAVORITE=1";
            }

            if (isBlackList)
            {
                cmdText += " AND SPAM=1";
            }

            string cmdText1="";
            // When a contactID is given, searchText is ignored, and only that contact is returned
            // if it passes the other filters.
            if (contactID > 0)
            {
                cmdText1=string.Format(@"{0}
                                                AND A._ID={1}
                                            ORDER BY
                                                FULL_NAME ASC
                                            LIMIT {2}, {3}
                    ", cmdText, contactID , start , pageSize);
            }
            else
            {



                // Uses the same search rule as GetContactCount: a whole number searches dash-free
                // phone numbers, and any other text searches inside FULL_NAME.
                if (!String.IsNullOrEmpty(searchText))
                {
                    long num;
                    if (Int64.TryParse(searchText, out num))
                    {
                        cmdText += string.Format(" AND A._ID IN (SELECT CONTACT_ID FROM TB_CONTACTS_PHONENUM WHERE REPLACE(PHONENUM,'-','')LIKE '%{0}%')", searchText);
                    }
                    else
                    {
                        cmdText += string.Format(" AND FULL_NAME LIKE '%{0}%'", EscapeSql(searchText));
                    }
                }

                cmdText1 =  string.Format(@"{0}
                                         
                                        ORDER BY
                                            FULL_NAME ASC
                                        LIMIT {1}, {2}", cmdText, start, pageSize);
            }
            #endregion


                Contact contact;
            try
            {
                using (IDataReader reader = this.Database.ExecuteReader(cmdText1))
                {
                    while (reader.Read())
                    {

                        contact = new Contact();
                        // Each row triggers four more queries for its child lists, so a full page
                        // of 20 costs 81 queries in total.
                        contact._ID = Int32.Parse(reader["_ID"].ToString());
                        contact.TYPE = Int32.Parse(reader["GUBUN"].ToString());
                        contact.GROUP_ID = Int64.Parse(reader["GROUP_ID"].ToString());
                        contact.GROUP_NAME = reader["GROUP_NAME"].ToString();
                        contact.FULL_NAME = reader["FULL_NAME"].ToString();
                        contact.NICK_NAME = reader["NICK_NAME"].ToString();
                        contact.COMPANY = reader["COMPANY"].ToString();
                        contact.POSITION = reader["POSITION"].ToString();
                        contact.FAVORITE = Int32.Parse(reader["FAVORITE"].ToString()).Equals(1);
                        contact.SPAM = Int32.Parse(reader["SPAM"].ToString()).Equals(1);
                        contact.MEMO = reader["MEMO"].ToString();
                        contact.GG_CONTACT_ID = reader["GG_CONTACT_ID"].ToString();
                        contact.MODDATE = !String.IsNullOrEmpty(reader["MDATE"].ToString()) ? DateTime.Parse(reader["MDATE"].ToString()) : (DateTime?)null;
                        contact.GG_GROUP_ID = reader["GG_GROUP_ID"].ToString();

                        contact.PhoneList = GetPhoneList(contact._ID);

                        contact.EmailList = GetEmailList(contact._ID);

                        contact.WebSiteList = GetWebSiteList(contact._ID);

                        contact.AddressList = GetAddressList(contact._ID);

                        result.Add(contact);
                    }
                }

            }
            catch (Exception e)
            {
                // Errors are logged, and the contacts read before the failure are returned.
                Logger.WriteErrorLog(this.GetType(), e.Message, e);
            }

            return result;

        }
        #endregion

        #region 연락처 등록/수정
        /// <summary>
        /// 연락처 다수 등록 
        /// </summary>
        /// <param name="contactList"></param>
        public void RegistContactList(List<Contact> contactList, bool isPublicContact = false)
        {
            // Inserts every contact under one scope. With isPublicContact true, a contact whose
            // PUB_ID already exists under the same GUBUN is skipped quietly and does not fail the
            // batch.
            using (TransactionScope ts = new TransactionScope())
            {
                foreach (Contact c in contactList)
                {
                    RegistContact(c, isPublicContact);
                }
                ts.Complete();
            }
        }

        /// <summary>
        /// 연락처 등록 
        /// </summary>
        /// <param name="contact"></param>
        /// <returns></returns>
        public long Regist(Contact contact)
        {
            // Returns the new _ID. Unlike RegistContact, it takes GROUP_ID as a number instead of
            // looking it up by name, leaves the caller's Contact unchanged, and always inserts
            // without a duplicate check.
            long contactID = 0;

            using(TransactionScope ts = new TransactionScope())
            {
                #region 내부 연락처 등록
                string cmdText = @"INSERT INTO TB_CONTACTS
                              (GUBUN, GROUP_ID, FULL_NAME, NICK_NAME, COMPANY,
                            POSITION, FAVORITE, SPAM, MEMO, GG_CONTACT_ID, 
                            PUB_ID, CDATE)
                            VALUES
                            ({0},{1},
                            '{2}', '{3}', '{4}',
                            '{5}',{6},  {7}, '{8}', '{9}',
                             {10},  datetime('now', 'localtime'))";

                

                // Null or empty text becomes '' before quoting, and quotes are doubled. POSITION
                // and GG_CONTACT_ID go through EscapeSql, which has the same effect in the query
                // because string.Format prints null as nothing.
                String name = String.IsNullOrEmpty(contact.FULL_NAME) ? "" : contact.FULL_NAME.Replace("'", "''");
                String nick = String.IsNullOrEmpty(contact.NICK_NAME) ? "" : contact.NICK_NAME.Replace("'", "''");
                String comp = String.IsNullOrEmpty(contact.COMPANY) ? "" : contact.COMPANY.Replace("'", "''");
                String memo = String.IsNullOrEmpty(contact.MEMO ) ? "" : contact.MEMO.Replace("'", "''");

                string query = string.Format(cmdText, contact.TYPE, contact.GROUP_ID, name,
                    nick, comp, EscapeSql(contact.POSITION), contact.FAVORITE ? 1 : 0, contact.SPAM ? 1 : 0, memo, EscapeSql(contact.GG_CONTACT_ID), contact.PUBLIC_CONTACT_ID);

                this.Database.ExecuteNonQuery(query);

                // The key is read and the child rows are written inside the same scope as the
                // insert. If any child insert throws, Complete is skipped and the whole
                // registration is aborted.
                contactID = this.Database.GetInsertedKey();
                this.RegistContactPhone(contactID, contact.PhoneList);
                this.RegistContactMail(contactID, contact.EmailList);
                this.RegistContactAddress(contactID, contact.AddressList);
                this.RegistContactWebSite(contactID, contact.WebSiteList);
                #endregion

                ts.Complete();
            }

            return contactID;
        }

        /// <summary>
        /// 연락처 등록 
        /// </summary>
        /// <param name="contact"></param>
        /// <returns></returns>
        private void RegistContact(Contact contact, bool isPublicContact = false)
        {

            #region 내부 연락처 등록
            // The group is found by exact name within the contact's GUBUN; when no group matches,
            // GROUP_ID ends up NULL.
            string cmdText = @"INSERT INTO TB_CONTACTS
                              (GUBUN, GROUP_ID, FULL_NAME, NICK_NAME, COMPANY,
                            POSITION, FAVORITE, SPAM, MEMO, GG_CONTACT_ID, 
                            PUB_ID, CDATE)
                            VALUES
                            ({0},  
                                (SELECT _ID FROM TB_GROUP WHERE GUBUN={0} AND NAME='{1}'),
                            '{2}', '{3}', '{4}',
                            '{5}',{6},  {7}, '{8}', '{9}',
                             {10},  datetime('now', 'localtime'))";

            // For public contacts the statement becomes INSERT ... SELECT ... WHERE NOT EXISTS,
            // keyed on GUBUN and PUB_ID. Registering the same public contact twice therefore
            // inserts it once.
            if (isPublicContact)
            {
                cmdText = @"INSERT INTO TB_CONTACTS
                              (GUBUN, GROUP_ID, FULL_NAME, NICK_NAME, COMPANY,
                            POSITION, FAVORITE, SPAM, MEMO, GG_CONTACT_ID, 
                            PUB_ID, CDATE)
                            SELECT
                            {0},  
                                (SELECT _ID FROM TB_GROUP WHERE GUBUN={0} AND NAME='{1}'),
                            '{2}', '{3}', '{4}',
                            '{5}',{6},  {7}, '{8}', '{9}',
                             {10},  datetime('now', 'localtime')
                            WHERE NOT EXISTS (SELECT 1 FROM TB_CONTACTS WHERE GUBUN={0} AND PUB_ID={10})";
            }

            long contactID = 0;

            // These assignments write the escaped text back into the Contact. Afterwards its
            // fields hold doubled quotes, and a null, empty or whitespace-only value is stored as
            // "".
            contact.GROUP_NAME = String.IsNullOrWhiteSpace(contact.GROUP_NAME) ? "" : contact.GROUP_NAME.Replace("'", "''");
            contact.FULL_NAME = String.IsNullOrWhiteSpace(contact.FULL_NAME) ? "" : contact.FULL_NAME.Replace("'", "''");
            contact.NICK_NAME = String.IsNullOrWhiteSpace(contact.NICK_NAME) ? "" : contact.NICK_NAME.Replace("'", "''");
            contact.COMPANY = String.IsNullOrWhiteSpace(contact.COMPANY) ? "" : contact.COMPANY.Replace("'", "''");
            contact.POSITION = String.IsNullOrWhiteSpace(contact.POSITION) ? "" : contact.POSITION.Replace("'", "''");
            contact.MEMO = String.IsNullOrWhiteSpace(contact.MEMO) ? "" : contact.MEMO.Replace("'", "''");
            
            string query = string.Format(cmdText, contact.TYPE, contact.GROUP_NAME, contact.FULL_NAME,
               contact.NICK_NAME, contact.COMPANY, contact.POSITION, contact.FAVORITE ? 1 : 0, contact.SPAM ? 1 : 0, contact.MEMO, EscapeSql(contact.GG_CONTACT_ID), contact.PUBLIC_CONTACT_ID);

            int retExec = this.Database.ExecuteNonQuery(query);
            // retExec is 0 when the NOT EXISTS guard skipped the insert. The child rows are then
            // not written, and the existing contact's children stay as they were.
            if (retExec > 0)
            {

                contactID = this.Database.GetInsertedKey();
                this.RegistContactPhone(contactID, contact.PhoneList);
                this.RegistContactMail(contactID, contact.EmailList);
                this.RegistContactAddress(contactID, contact.AddressList);
                this.RegistContactWebSite(contactID, contact.WebSiteList);
            }
              
            #endregion

            
            
        }

        /// <summary>
        /// 연락처 수정 
        /// </summary>
        /// <param name="contact"></param>
        /// <returns></returns>
        public void ModifyContact(Contact contact)
        {

            #region 내부 연락처 수정
            // Sets group by id, favorite, spam, names, company, position and memo, stamps MDATE,
            // then replaces all four child lists. GG_CONTACT_ID and PUB_ID are left unchanged. No
            // scope is opened, so the UPDATE and the child replacements commit together only if
            // the caller wraps the call in one.
            long contactID;
            string query;

            string cmdText = @"UPDATE TB_CONTACTS
                                    SET GROUP_ID ={0},
                                        FAVORITE={1},
                                        SPAM={2}, 
                                        FULL_NAME='{3}', 
                                        NICK_NAME='{4}', 
                                        COMPANY='{5}',
                                        POSITION='{6}', 
                                        MEMO='{7}',
                                        MDATE = datetime('now', 'localtime')
                                    WHERE _ID={8}";

            contactID = contact._ID;

            // Local copies are escaped here, so the caller's Contact is not modified, unlike in
            // RegistContact.
            string name = String.IsNullOrEmpty(contact.FULL_NAME) ? "" : contact.FULL_NAME.Replace("'", "''");
            string nick = String.IsNullOrEmpty(contact.NICK_NAME) ? "" : contact.NICK_NAME.Replace("'", "''");
            string comp = String.IsNullOrEmpty(contact.COMPANY) ? "" : contact.COMPANY.Replace("'", "''");
            string memo = String.IsNullOrEmpty(contact.MEMO) ? "" : contact.MEMO.Replace("'", "''");

            query = string.Format(cmdText, contact.GROUP_ID, contact.FAVORITE ? 1 : 0, contact.SPAM ? 1 : 0, name, nick,
                    comp, EscapeSql(contact.POSITION), memo, contactID);

            // The assembled statement is written to the debug log before it runs.
            Logger.WriteDebugLog(this.GetType(), query);

            this.Database.ExecuteNonQuery(query);
            // The stored child rows are deleted and rebuilt from the lists. Any phone, email,
            // address or website objects read earlier describe rows that no longer exist after
            // this call.
            this.RegistContactPhone(contactID, contact.PhoneList, true);
            this.RegistContactMail(contactID, contact.EmailList, true);
            this.RegistContactAddress(contactID, contact.AddressList, true);
            this.RegistContactWebSite(contactID, contact.WebSiteList, true);
            #endregion

        }
        #endregion


        #region 그외 업데이트
        /// <summary>
        /// 구글 연락처  ID SET
        /// </summary>
        /// <param name="contactID"></param>
        /// <param name="googleID"></param>
        public void SetGoogleContactID(long contactID, String googleID)
        {
            // Links a local contact to its remote id. MDATE is not touched. Once GG_CONTACT_ID is
            // non-empty, the row no longer matches the "not yet linked" condition in
            // GetModifiedContactList.
            string cmdText = string.Format("UPDATE TB_CONTACTS SET GG_CONTACT_ID='{0}' WHERE _ID={1}", EscapeSql(googleID), contactID);

            this.Database.ExecuteNonQuery(cmdText);
        }


        /// <summary>
        /// 즐겨찾기 여부 수정
        /// </summary>
        /// <param name="contact"></param>
        public void SetFavorite(long contactID, bool favorite)
        {
            // Changes only FAVORITE. MDATE is left as it is, unlike in ModifyContactHeader.
            string cmdText = string.Format("UPDATE TB_CONTACTS SET FAVORITE={0} WHERE _ID={1}", favorite ? 1 : 0, contactID); 
            this.Database.ExecuteNonQuery(cmdText);
        }
 

        /// <summary>
        /// 연락처 상단 수정
        /// </summary>
        /// <param name="contact"></param>
        public void ModifyContactHeader(Contact contact)
        {
            // Writes FAVORITE and SPAM from the contact and stamps MDATE. A GUBUN 3 row therefore
            // becomes newer than the last sync time and is reported by GetModifiedContactList.
            string cmdText = string.Format(@"UPDATE TB_CONTACTS 
                                            SET FAVORITE={0},
                                                SPAM={1}, 
                                                MDATE = datetime('now', 'localtime')  
                                            WHERE _ID={2}", contact.FAVORITE ? 1 : 0, contact.SPAM ? 1 : 0, contact._ID);
            this.Database.ExecuteNonQuery(cmdText);
        }


        /// <summary>
        /// 연락처 삭제 FLAG SET
        /// </summary>
        /// <param name="contactID"></param>
        public void SetRemoveFlag(long contactID)
        {
            // Soft delete: the row and its children stay in place, but GetContact, GetContactList,
            // GetContactCount and the search methods hide it. GetModifiedContactList reports it
            // through ISDELETED=1. RemoveContact or RemoveContactByGoogleIDList does the physical
            // removal.
            string cmdText = string.Format("UPDATE TB_CONTACTS SET ISDELETED=1, MDATE = datetime('now', 'localtime')  WHERE _ID={0}", contactID); 
            this.Database.ExecuteNonQuery(cmdText); 
        }
        #endregion

        #region 연락처 별 연락/이메일/주소/웹 사이트
        /// <summary>
        /// 검색 조건에 해당하는 연락처 리스트 가져오기(앞글자 검색)
        /// </summary>
        /// <param name="contactType"></param>
        /// <param name="name"></param>
        /// <param name="isFavorite"></param>
        /// <returns></returns>
        public List<SearchItem> GetContactListByName(int contactType, string name, bool isFavorite)
        {
            
            // Returns one SearchItem per matching phone row, not per contact, so a contact with
            // two qualifying numbers appears twice.
            List<SearchItem> list = new List<SearchItem>();

            // Only phone rows with REL_ID up to 5 are joined, and the INNER JOIN drops contacts
            // with no such phone. The name must start with the text, while a number may contain it
            // anywhere once dashes are removed: ab matches the name abc, and 1234 matches
            // 010-1234-5678. contactType 0 adds no GUBUN filter.
            string cmdText = string.Format(@"SELECT
                                                _ID CONTACT_ID,
                                                FULL_NAME,
                                                PHONENUM,
                                                SPAM        
                                                FROM TB_CONTACTS A 
                                                     INNER JOIN TB_CONTACTS_PHONENUM B ON A._ID = B.CONTACT_ID 
                                                WHERE 1=1  
                                                    AND B.REL_ID <= 5
                                                    AND (A.ISDELETED=0 OR A.ISDELETED IS NULL)
                                                    {0} 
                                                    AND (FULL_NAME LIKE '{1}%' OR REPLACE(B.PHONENUM,'-','')LIKE '%{1}%')
                                                    {2}
                                                ORDER BY FULL_NAME", (contactType > 0 ? string.Format("AND GUBUN={0}", contactType) : ""), EscapeSql(name), (isFavorite ? "AND FAVORITE=1" : ""));

            using (IDataReader reader = this.Database.ExecuteReader(cmdText))
            {
                SearchItem item;
                while (reader.Read())
                {
                    item = new SearchItem();
                    item.ID = Int32.Parse(reader["CONTACT_ID"].ToString());
                    item.Name = reader["FULL_NAME"].ToString();
                    item.PhoneNumber = reader["PHONENUM"].ToString();

                    // Convert.ToBoolean turns a numeric 0 into false and any other number into
                    // true.
                    item.SPAM = Convert.ToBoolean(reader["SPAM"]);
                   
                    list.Add(item);
                }
            }

            return list;
        }
        #endregion

        #region 연락처 정보
        /// <summary>
        /// 빈 연락처 정보 생성
        /// </summary>
        /// <param name="_username"></param>
        /// <returns></returns>
        public Contact GetContacts(String _username)
        {
            // Returns a new, empty Contact; the _username argument is not used.
            Contact    contact = new Contact();

            return contact;
        }

        /// <summary>
        /// 그룹 정보 변경
        /// </summary>
        /// <param name="contactID"></param>
        /// <param name="groupID"></param>
        public void AddGroup(long contactID, long groupID)
        {
            // Moves the contact to groupID without checking that the group exists and without
            // stamping MDATE.
            string cmdText = string.Format("UPDATE TB_CONTACTS SET GROUP_ID={0} WHERE _ID={1}", groupID, contactID);
            
            this.Database.ExecuteNonQuery(cmdText);
        }
        #endregion

        #region 연락처 연락처 정보
        
        /// <summary>
        /// 연락처 정보 가져오기 
        /// </summary>
        /// <param name="contactID"></param>
        /// <returns></returns>
        private List<ContactPhoneNum> GetPhoneList(long contactID  )
        {
            List<ContactPhoneNum> result = new List<ContactPhoneNum>();

            // The INNER JOIN drops phone rows whose REL_ID has no TB_RELATIONS entry. NULL PRI and
            // SHORTNUM read as 0, so IS_DEFAULT is true only for PRI 1, and SHORTNUM 0 means no
            // short number is assigned.
            string cmdText = string.Format(@"SELECT  _PID ,PHONENUM, A.REL_ID, B.{0} REL_NAME, LABEL, ifnull(PRI, 0) PRI, ifnull(SHORTNUM,0) SHORTNUM, CONTACT_ID
                                     FROM 
                                    TB_CONTACTS_PHONENUM A 
                                     INNER JOIN TB_RELATIONS B ON A.REL_ID = B.REL_ID
                                     WHERE CONTACT_ID={1}", _relColName, contactID);

            using (IDataReader reader = this.Database.ExecuteReader(cmdText))
            {
                ContactPhoneNum info;
                while (reader.Read())
                {
                    info = new ContactPhoneNum();

                    info.ID = Int32.Parse(reader["_PID"].ToString());
                    info.PHONENUM = reader["PHONENUM"].ToString();
                    info.REL_ID = Int32.Parse(reader["REL_ID"].ToString());
                    info.REL_NAME = reader["REL_NAME"].ToString();
                    info.LABEL = reader["LABEL"].ToString();
                    info.IS_DEFAULT = Int32.Parse(reader["PRI"].ToString()).Equals(1);
                    info.SHORTNUM = Int32.Parse(reader["SHORTNUM"].ToString());
                    // CONTACT_ID is taken from the argument rather than the column; the WHERE
                    // clause guarantees they are the same value.
                    info.CONTACT_ID = contactID;
                     
                    
                    result.Add(info);

                }
            }

            return result;
        }

        /// <summary>
        /// 이메일 정보 가져오기 
        /// </summary>
        /// <param name="contactID"></param>
        /// <returns></returns>
        private List<ContactEmail> GetEmailList(long contactID)
        {
            List<ContactEmail> result = new List<ContactEmail>();

            // Follows the same pattern as GetPhoneList for TB_CONTACTS_EMAIL, without an id or
            // short number. Emails whose REL_ID is missing from TB_RELATIONS are dropped by the
            // INNER JOIN.
            string cmdText = string.Format(@"SELECT EMAIL, A.REL_ID, B.{0} REL_NAME,  LABEL, ifnull(PRI,0) PRI, CONTACT_ID
                                     FROM TB_CONTACTS_EMAIL A
                                      INNER JOIN TB_RELATIONS B ON A.REL_ID = B.REL_ID
                                     WHERE CONTACT_ID={1}", _relColName, contactID);

            using (IDataReader reader = this.Database.ExecuteReader(cmdText))
            {
                ContactEmail info;
                while (reader.Read())
                {
                    info = new ContactEmail();

                    info.EMAIL = reader["EMAIL"].ToString();
                    info.REL_ID = Int32.Parse(reader["REL_ID"].ToString());
                    info.REL_NAME = reader["REL_NAME"].ToString();
                    info.LABEL = reader["LABEL"].ToString();
                    info.IS_DEFAULT = Int32.Parse(reader["PRI"].ToString()).Equals(1);
                    info.CONTACT_ID = contactID;
                    

                    result.Add(info);

                }
            }

            return result;
        }

        /// <summary>
        /// 웹사이트 정보 가져오기 
        /// </summary>
        /// <param name="contactID"></param>
        /// <returns></returns>
        private List<ContactWebsite> GetWebSiteList(long contactID)
        {
            List<ContactWebsite> result = new List<ContactWebsite>();  

            // Follows the same pattern for TB_CONTACTS_WEBSITE. Rows with an unknown REL_ID are
            // dropped, and NULL PRI reads as not default.
            string cmdText = string.Format(@"SELECT URL, A.REL_ID, B.{0} REL_NAME, LABEL, ifnull(PRI, 0) PRI, CONTACT_ID
                                     FROM TB_CONTACTS_WEBSITE A
                                     INNER JOIN TB_RELATIONS B ON A.REL_ID = B.REL_ID
                                     WHERE CONTACT_ID={1}", _relColName, contactID);

            using (IDataReader reader = this.Database.ExecuteReader(cmdText))
            {
                ContactWebsite info;
                while (reader.Read())
                {
                    info = new ContactWebsite();

                    info.URL = reader["URL"].ToString();
                    info.REL_ID = Int32.Parse(reader["REL_ID"].ToString());
                    info.REL_NAME = reader["REL_NAME"].ToString();
                    info.LABEL = reader["LABEL"].ToString();
                    info.IS_DEFAULT = Int32.Parse(reader["PRI"].ToString()).Equals(1);
                    info.CONTACT_ID = contactID;
                   

                    result.Add(info);

                }
            }

            return result;
        }

        /// <summary>
        /// 주소 정보 가져오기 
        /// </summary>
        /// <param name="contactID"></param>
        /// <returns></returns>
        private List<ContactAddress> GetAddressList(long contactID)
        {
            List<ContactAddress> result = new List<ContactAddress>();

            // Follows the same pattern for TB_CONTACTS_ADDR. The ADDR column fills
            // ContactAddress.ADDRESS, the same pairing RegistContactAddress uses when writing.
            string cmdText = string.Format(@"SELECT ADDR, A.REL_ID, {0} REL_NAME, LABEL, ifnull(PRI,0) PRI, CONTACT_ID
                                     FROM TB_CONTACTS_ADDR A
                                     INNER JOIN TB_RELATIONS B ON A.REL_ID = B.REL_ID
                                     WHERE CONTACT_ID={1}", _relColName, contactID);

            using (IDataReader reader = this.Database.ExecuteReader(cmdText))
            {
                ContactAddress info;
                while (reader.Read())
                {
                    info = new ContactAddress();

                    info.ADDRESS = reader["ADDR"].ToString();
                    info.REL_ID = Int32.Parse(reader["REL_ID"].ToString());
                    info.REL_NAME = reader["REL_NAME"].ToString();
                    info.LABEL = reader["LABEL"].ToString();
                    info.IS_DEFAULT = Int32.Parse(reader["PRI"].ToString()).Equals(1);
                    info.CONTACT_ID = contactID;


                    result.Add(info);

                }
            }

            return result;
        }


        /// <summary>
        /// 연락처 전화 번호 정보 등록
        /// </summary>
        /// <param name="contactID"></param>
        /// <param name="phoneList"></param>
        /// <param name="exeDelete"></param>
        private void RegistContactPhone(long contactID, List<ContactPhoneNum> phoneList, bool exeDelete = false)
        {

            // Builds all statements into one string and runs it with a single ExecuteNonQuery. The
            // mail, address and website helpers instead run one statement per item.
            string cmdText = @"INSERT INTO TB_CONTACTS_PHONENUM (PHONENUM,REL_ID,LABEL,PRI, SHORTNUM ,CONTACT_ID)
                           VALUES('{0}', {1}, '{2}', {3}, {4}, {5});";

            // exeDelete true turns the call into a replace: every stored phone row of the contact
            // is removed first, even when phoneList is null.
            if (exeDelete)
            {
                this.Database.ExecuteNonQuery("DELETE FROM TB_CONTACTS_PHONENUM WHERE CONTACT_ID=" + contactID);
            }


            string query = string.Empty;
            if (phoneList != null)
            {
                foreach (ContactPhoneNum num in phoneList)
                { 
                    // 단축번호 연락처 수정시 다중 할당 방지
                    if (num.SHORTNUM > 0)
                    {
                        // Keeps each short number on one phone row. Before inserting a number that
                        // claims slot 3, any row already holding SHORTNUM 3, on this or another
                        // contact, is set to NULL. For two numbers with SHORTNUM 3 and 0, the
                        // batch is: clear 3; insert; insert. The statements run in order, so the
                        // clearing never hits the row inserted after it.
                        query += string.Format("UPDATE TB_CONTACTS_PHONENUM SET SHORTNUM=NULL WHERE SHORTNUM={0};", num.SHORTNUM);
                    }
                    
                    // The number is first passed through RegExUtil.CheckPhoneNumReplace and then
                    // quote-escaped. SHORTNUM 0 is stored as 0, not NULL, and readers treat both
                    // as unassigned. Blank numbers are not skipped here, unlike blank emails and
                    // addresses.
                    query += string.Format(cmdText, EscapeSql(RegExUtil.CheckPhoneNumReplace(num.PHONENUM)), num.REL_ID , EscapeSql(num.LABEL), num.IS_DEFAULT ? 1 : 0, num.SHORTNUM, contactID);

                }

                this.Database.ExecuteNonQuery(query);
            }
        }

        /// <summary>
        /// 연락처의 메일정보 등록
        /// </summary>
        /// <param name="contactID"></param>
        /// <param name="emailList"></param>
        /// <param name="exeDelete"></param>
        private void RegistContactMail(long contactID, List<ContactEmail> emailList, bool exeDelete = false)
        {

            string cmdText = @"INSERT INTO TB_CONTACTS_EMAIL (EMAIL,REL_ID,LABEL,PRI,CONTACT_ID)
                           VALUES('{0}', {1}, '{2}', {3}, {4});";

            // Uses the same replace semantics as the phone helper. Blank or whitespace emails are
            // skipped, so a list holding only blanks leaves the contact with no email rows.
            if (exeDelete)
            {
                this.Database.ExecuteNonQuery("DELETE FROM TB_CONTACTS_EMAIL WHERE CONTACT_ID=" + contactID);
            }

            if (emailList != null)
            {
                string query;
                foreach (ContactEmail info in emailList)
                {
                    if (!string.IsNullOrWhiteSpace(info.EMAIL))
                    {
                        query = string.Format(cmdText, info.EMAIL.Replace("'","''"), info.REL_ID, EscapeSql(info.LABEL), info.IS_DEFAULT ? 1 : 0, contactID);
                        this.Database.ExecuteNonQuery(query);
                    }
                }
            }
        }

        /// <summary>
        /// 연락처의 주소정보 등록
        /// </summary>
        /// <param name="contactID"></param>
        /// <param name="addressList"></param>
        /// <param name="exeDelete"></param>
        private void RegistContactAddress(long contactID, List<ContactAddress> addressList, bool exeDelete = false)
        {

            string cmdText = @"INSERT INTO TB_CONTACTS_ADDR (ADDR,REL_ID,LABEL,PRI,CONTACT_ID)
                           VALUES('{0}', {1}, '{2}', {3}, {4});";

            // Uses the same replace semantics; blank or whitespace addresses are skipped, and each
            // remaining one is inserted with its own statement.
            if (exeDelete)
            {
                this.Database.ExecuteNonQuery("DELETE FROM TB_CONTACTS_ADDR WHERE CONTACT_ID=" + contactID);
            }

            if (addressList != null)
            {
                string query="", info1="";
                foreach (ContactAddress info in addressList)
                {
                    if (!string.IsNullOrWhiteSpace(info.ADDRESS))
                    {
                        info1 = String.IsNullOrEmpty(info.ADDRESS) ? "" : info.ADDRESS.Replace("'", "''");

                        query = string.Format(cmdText, info1, info.REL_ID, EscapeSql(info.LABEL), info.IS_DEFAULT ? 1 : 0, contactID);

                        this.Database.ExecuteNonQuery(query);
                    }
                }
            }
        }

        /// <summary>
        /// 연락처의 웹사이트 정보 등록
        /// </summary>
        /// <param name="contactID"></param>
        /// <param name="siteList"></param>
        /// <param name="exeDelete"></param>
        private void RegistContactWebSite(long contactID, List<ContactWebsite> siteList, bool exeDelete = false)
        {

            string cmdText = @"INSERT INTO TB_CONTACTS_WEBSITE (URL,REL_ID,LABEL,PRI,CONTACT_ID)
                           VALUES('{0}', {1}, '{2}', {3}, {4});";

            if (exeDelete)
            {
                this.Database.ExecuteNonQuery("DELETE FROM TB_CONTACTS_WEBSITE WHERE CONTACT_ID=" + contactID);
            }


            // Every entry is inserted, including blank URLs, which a null or empty URL turns into
            // ''.
            if (siteList != null)
            {
                string query, info1;
                foreach (ContactWebsite info in siteList)
                { 
                    info1 = String.IsNullOrEmpty(info.URL) ? "" : info.URL.Replace("'", "''");
                    query = string.Format(cmdText, info1, info.REL_ID, EscapeSql(info.LABEL), info.IS_DEFAULT ? 1 : 0, contactID);

                    this.Database.ExecuteNonQuery(query);
                }
            }
        }

        /// <summary>
        /// 연락처정보 다중 삭제 
        /// </summary>
        /// <param name="contactIDList"></param>
        /// <returns></returns>
        private bool RemoveContactList(List<long> contactIDList)
        {
            // Hard-deletes each id under one scope. Returns true only after every deletion
            // finished and the scope completed. If any delete throws, it logs the error, the scope
            // is aborted, and it returns false.
            bool result = false;

            try
            {
                using(TransactionScope ts = new TransactionScope())
                {
                    foreach(long id in contactIDList)
                    {
                        RemoveContact(id);
                    }
                    ts.Complete();
                }
                
                result = true;
            }
            catch(Exception ex)
            {
                Logger.WriteErrorLog(this.GetType(), ex.Message);
            }

            return result;
        }

        /// <summary>
        /// 관계 리스트 정보 
        /// </summary>
        /// <returns></returns>
        public List<ContactRelation> GetRelationList()
        {
            

            // Lists every relation with its name from the language column chosen at construction.
            // Errors are logged, and the rows read before the failure are returned.
            string cmdText = string.Format("SELECT REL_ID, {0} REL_NAME, GUBUN FROM TB_RELATIONS", _relColName);  
            List<ContactRelation> result = new List<ContactRelation>();

            try
            {

                using (IDataReader reader = this.Database.ExecuteReader(cmdText))
                {

                    ContactRelation info;
                    while (reader.Read())
                    {
                        info = new ContactRelation();

                        info.REL_ID = Int32.Parse(reader["REL_ID"].ToString());
                        info.REL_NAME = reader["REL_NAME"].ToString();
                        info.GUBUN = Int32.Parse(reader["GUBUN"].ToString());

                        result.Add(info);

                    }
                }
 
            }
            catch (Exception e)
            {
                Logger.WriteErrorLog(this.GetType(), e.Message, e);
            }

            return result;
             

        }
        #endregion


        #region 단축번호 정보
        /// <summary>
        /// 단축번호 셋팅
        /// </summary>
        /// <returns></returns>
        private List<ContactPhoneNum> GetUseShortNumPhoneList()
        {
            // Reads the phone rows holding a positive short number, ordered by that number, to
            // feed GetShortNumberList.
            List<ContactPhoneNum> list = new List<ContactPhoneNum>();

            //단축번호가 사용중 전화번호 호출
            string cmdText = @"SELECT CONTACT_ID,_PID, PHONENUM, SHORTNUM FROM TB_CONTACTS_PHONENUM 
                               WHERE 
                                    SHORTNUM IS NOT NULL 
                                AND SHORTNUM > 0 
                             ORDER BY SHORTNUM";

            using (IDataReader reader = this.Database.ExecuteReader(cmdText))
            {
                ContactPhoneNum info;
                while (reader.Read())
                {
                    info = new ContactPhoneNum();

                    info.CONTACT_ID = long.Parse(reader["CONTACT_ID"].ToString());
                    info.ID = Int64.Parse(reader["_PID"].ToString());
                    info.PHONENUM = reader["PHONENUM"].ToString();
                    info.SHORTNUM = Int32.Parse(reader["SHORTNUM"].ToString());

                    list.Add(info);
                }
            }

            return list;
        }


        /// <summary>
        /// 전체단축번호 가져오기 
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<PhoneShortNumber> GetShortNumberList()
        {
            // Always produces exactly 99 slots, for short numbers 1 through 99, whether each is in
            // use or not.
            ObservableCollection<PhoneShortNumber> list = new ObservableCollection<PhoneShortNumber>();

            //단축번호가 사용중 전화번호 호출
            List<ContactPhoneNum> list1 = GetUseShortNumPhoneList();

            PhoneShortNumber phone;
            ContactPhoneNum phoneNum;

            for (int i = 1; i <= 99; i ++)
            {
                // The first phone row with this short number fills the slot. For example, a stored
                // row with SHORTNUM 7 makes slot 7 IsSelected with that phone's id, number and
                // contact. Slots with no row keep the PhoneShortNumber defaults, and stored
                // numbers above 99 never appear.
                phoneNum = list1.FirstOrDefault(x => x.SHORTNUM.Equals(i));

                phone = new PhoneShortNumber();
                phone.ShortNumber = i;

                if (phoneNum != null)
                {
                    phone.IsSelected = true;
                    phone.PhoneNumberID = phoneNum.ID;
                    phone.PhoneNumber = phoneNum.PHONENUM;
                    phone.ContactID = phoneNum.CONTACT_ID;
                }

                list.Add(phone);

            }

            return list;
        }

        /// <summary>
        /// Finds the contact owning a short number and returns it as a CallLog. Returns null when
        /// no live contact has that short number or when the query fails.
        /// </summary>
        public CallLog GetContactInfoByFavorite(int shortNum)
        {

            CallLog calllog = null;


            try
            {
                // The outer WHERE picks the highest CONTACT_ID among phone rows carrying this
                // short number and keeps it only if it is not flagged deleted. Two correlated
                // subqueries then take MAX(PHONENUM) and MAX(REL_ID) over that contact's rows with
                // the same short number, defaulting to '' and 0. The number returned is therefore
                // the one bound to the slot, not just any phone of the contact.
                StringBuilder sb = new StringBuilder(256);
                sb.AppendLine("    Select   _ID, ");
                sb.AppendLine("             GUBUN, ");
                sb.AppendLine("             GROUP_ID, ");
                sb.AppendLine("             FAVORITE, ");
                sb.AppendLine("             FULL_NAME, ");
                sb.AppendLine("             ( ");
                sb.AppendLine("                Select   ifNull(MAX(PHONENUM),'') ");
                sb.AppendLine("                From     TB_CONTACTS_PHONENUM ");
                // AppendFormat adds no line break, but the next fragment's leading spaces keep the
                // tokens apart.
                sb.AppendFormat("                Where    ifnull(SHORTNUM, 0) = {0} ", shortNum);
                sb.AppendLine("                And      CONTACT_ID = A._ID    ");
                sb.AppendLine("              ) PHONENUM, ");
                sb.AppendLine("              ( ");
                sb.AppendLine("                Select   ifNull(Max(REL_ID),0) ");
                sb.AppendLine("                From     TB_CONTACTS_PHONENUM ");
                sb.AppendFormat("                Where    ifnull(SHORTNUM, 0) = {0} ", shortNum);
                sb.AppendLine("                And      CONTACT_ID = A._ID   ");
                sb.AppendLine("              ) REL_ID ");
                sb.AppendLine("    From     TB_CONTACTS A ");
                sb.AppendLine("    Where    _ID =  ");
                sb.AppendLine("    ( ");
                sb.AppendLine("      Select   MAX(CONTACT_ID) CONTACT_ID ");
                sb.AppendLine("      From     TB_CONTACTS_PHONENUM A ");
                sb.AppendFormat("      Where    ifnull(SHORTNUM, '') = {0} ", shortNum);
                sb.AppendLine("    ) ");
                sb.AppendLine("    And      ifnull(A.ISDELETED, 0) = 0 ");



               

                using (IDataReader reader = this.Database.ExecuteReader(sb.ToString()))
                {
                    while (reader.Read())
                    {                           


                        // FLAG receives the relation id of the short-number phone and PEER_ID its
                        // number, while SHORNUM echoes the requested short number.
                        calllog = new CallLog()
                        {
                            CONTACT_ID = int.Parse(reader["_iD"].ToString()),
                            FLAG = int.Parse(reader["REL_ID"].ToString()),
                            NAME = reader["FULL_NAME"].ToString(),
                            PEER_ID = reader["PHONENUM"].ToString(),
                            FAVORITE = Convert.ToBoolean(reader["FAVORITE"]),
                            SHORNUM = shortNum,
                        };
                        
                    }


                }
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(GetType(), ex.Message);
            }

            return calllog;
        }

        /// <summary>
        /// 연락처 정보 가져오기 
        /// </summary>
        /// <param name="_target"></param>
        /// <param name="_type"></param>
        /// <returns></returns>
        public List<CallLog> GetContactInfo(String _target, EnumVars.PARAM_TYPE _type)
        {
            // Looks up contacts by number, by name, or by either. It returns one CallLog per
            // matching contact and phone pair, with the newest _ID first.
            List<CallLog> list = new List<CallLog>();


            try
            {
                StringBuilder sb = new StringBuilder(256);
                // The LEFT JOIN keeps contacts with no phone rows; they read REL_ID 0, an empty
                // PHONENUM and SHORTNUM 0. A NULL FULL_NAME is replaced by a fixed placeholder
                // label, and a NULL COMPANY by ''.
                sb.Append("Select  ifnull(B.REL_ID,0) REL_ID, A._iD, ifnull(A.[FULL_NAME],'미등록') FULL_NAME, B.[PHONENUM], ifnull(A.[FAVORITE],0) FAVORITE, ifnull(B.[SHORTNUM],0) SHORTNUM, ifnull(A.[COMPANY],'') COMPANY  ");
                sb.Append("FROM    TB_CONTACTS A   ");
                sb.Append("        Left Join TB_CONTACTS_PHONENUM B On A._iD = B.[CONTACT_ID]   ");
                sb.Append("Where   (A.ISDELETED=0 OR A.ISDELETED IS NULL) ");
               
                if (_type == EnumVars.PARAM_TYPE.PHONE)
                {
                    // Dashes are stripped on both sides, so 010-1234-5678 and 01012345678 find the
                    // same row. The match is exact, not a substring.
                    sb.AppendFormat("And Replace(B.[PHONENUM],'-','') = '{0}'  ", EscapeSql(_target.Replace("-", "")));
                }
                else if (_type == EnumVars.PARAM_TYPE.NAME)
                {
                    sb.AppendFormat("And A.[FULL_NAME] = '{0}'", EscapeSql(_target));
                }
                else
                {
                    // For any other PARAM_TYPE, the text is tried both as an exact name and as an
                    // exact dash-free number.
                    sb.AppendFormat("And (A.[FULL_NAME] = '{0}' Or Replace(B.[PHONENUM],'-','') = '{1}')", EscapeSql(_target), EscapeSql(_target.Replace("-", "")));
                }

                sb.AppendLine("Order by A._ID DESC");
                
                

                using (IDataReader reader = this.Database.ExecuteReader(sb.ToString()))
                {
                    while (reader.Read())
                    {
                        list.Add(
                        new CallLog()
                        {
                            CONTACT_ID = int.Parse(reader["_iD"].ToString()),                            
                            FLAG = int.Parse(reader["REL_ID"].ToString()),
                            NAME = reader["FULL_NAME"].ToString(),
                            PEER_ID = reader["PHONENUM"].ToString(),
                            FAVORITE = Convert.ToBoolean(reader["FAVORITE"]),
                            SHORNUM = int.Parse(reader["SHORTNUM"].ToString()),
                            COMPANY_ID = reader["COMPANY"].ToString(),
                        });
                    }


                }
            }
            catch (Exception ex)
            {
                // Failures are logged, and the rows read before the failure are returned.
                Logger.WriteErrorLog(GetType(), ex.Message);
            }

            return list;
        }

        /// <summary>
        /// 전화 번호만 추출해서 저장 
        /// </summary>
        public void UpdateContactsPhonenum()
        {
            // Rewrites every stored number in the whole table without dashes in a single
            // statement. Numbers that differed only by dashes become identical text afterwards.
            this.Database.ExecuteNonQuery("UPDATE TB_CONTACTS_PHONENUM SET PHONENUM = REPLACE(PHONENUM,'-','')");
        }
        #endregion
    }
}
