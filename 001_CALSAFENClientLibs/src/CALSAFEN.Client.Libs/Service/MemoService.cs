/*
 * Reads and writes call memos in the TB_MEMO table through the shared Database helper, building
 * each SQL statement as text in a StringBuilder. The list methods join TB_MEMO to TB_CONTACTS to
 * attach a contact name and favorite flag, filter by search text, by caller or by IS_OPEN, and
 * page with LIMIT offset, count. Each count method builds the same filter as its list method, so a
 * caller can size pages from it. The write methods insert memos made here or memos whose PBLIC_ID
 * is copied from memo.ID, and they update or delete rows by _ID or by PBLIC_ID. Most methods catch
 * exceptions, log them through Logger and return 0, false, null, or an empty or partly filled list
 * instead of throwing.
 */
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Transactions;

namespace CALSAFEN.Client.Libs.Service
{
    public class MemoService : ServiceBase
    {
        /// <summary>
        /// Doubles every occurrence of the quote character that will enclose the value in the SQL
        /// text, so the value stays one literal. With '\'' as the quote, O'Neil becomes O''Neil. A
        /// null value stays null, and AppendFormat then writes it as empty text.
        /// </summary>
        private static string EscapeText(string value, char quote)
        {
            return value == null ? null : value.Replace(quote.ToString(), new string(quote, 2));
        }

        /// <summary>
        /// Counts the memos that GetMemoList can page through for the same search text. It uses the
        /// same join and the same LIKE filter, so the total matches the rows the pages hold.
        /// </summary>
        public int GetMemoCount(string searchText)
        {
            int count = 0;
            StringBuilder sb = new StringBuilder(256);

            sb.AppendLine("SELECT");
            sb.AppendLine("    COUNT(1) CNT");
            sb.AppendLine("FROM");
            sb.AppendLine("    TB_MEMO A");
            // The join keeps every memo, even one with no contact. Contacts with ISDELETED set are
            // left out of the join, so their memos count as having no contact.
            sb.AppendLine("    LEFT OUTER JOIN TB_CONTACTS B ON A.CONTACT_ID = B._ID And ifNull(B.ISDELETED,0) = 0");

            // A null or empty search text adds no WHERE clause, so every memo is counted.
            if (!string.IsNullOrEmpty(searchText))
            {
                sb.AppendLine("WHERE");
                sb.AppendLine("(");
                // The text matches anywhere in the caller number, the contact's full name or the
                // memo body. The % wildcards are added around the escaped value.
                sb.AppendFormat("    A.CALLER LIKE '%{0}%' OR B.FULL_NAME LIKE '%{0}%' OR A.BODY LIKE '%{0}%'", EscapeText(searchText, '\''));
                sb.AppendLine(")");
            }

            try
            {
                object obj = Database.ExecuteScalar(sb.ToString());

                // If ExecuteScalar returns null, or an exception is logged, the method returns 0.
                if (obj != null)
                {
                    count = int.Parse(obj.ToString());
                }
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
            }

            return count;
        }

        /// <summary>
        /// Creates TB_MEMO if it does not exist yet. The method returns true when the statement
        /// succeeds, which includes the case where the table was already there. It returns false
        /// only when the statement throws.
        /// </summary>
        public bool FindTable()
        {

            bool ret = false;

            StringBuilder sb = new StringBuilder(256);

            sb.AppendLine("CREATE TABLE IF NOT EXISTS [TB_MEMO]");
            sb.AppendLine("(");
            // _ID is an INTEGER PRIMARY KEY, so the database assigns it on insert. The INSERT
            // statements below never supply it.
            sb.AppendLine("  [_ID] INTEGER NOT NULL PRIMARY KEY,");
            sb.AppendLine("  [PBLIC_ID] BIGINT(20),");
            sb.AppendLine("  [COMPANY_ID] BIGINT(8),");
            sb.AppendLine("  [CALLER] VARCHAR(32) NOT NULL,");
            sb.AppendLine("  [BODY] VARCHAR(4096) DEFAULT NULL,");
            sb.AppendLine("  [IS_OPEN] VARCHAR(1) NOT NULL DEFAULT Y, ");
            sb.AppendLine("  [CONTACT_ID] BIGINT(8) DEFAULT 0,");
            sb.AppendLine("  [CID] VARCHAR(16) DEFAULT NULL,");
            sb.AppendLine("  [CPHONE] VARCHAR(16) DEFAULT NULL,");
            sb.AppendLine("  [CNAME] VARCHAR(32) DEFAULT NULL,");
            sb.AppendLine("  [CDATE] DATETIME NOT NULL");
            sb.AppendLine(")");


            try
            {
                Database.ExecuteNonQuery(sb.ToString());
                ret = true;
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
            }

            return ret;
        }

        /// <summary>
        /// Returns one page of memos, newest CDATE first. page is 1-based: with page 3 and pageSize
        /// 20, rownum is (3 - 1) * 20 = 40, and LIMIT 40, 20 returns rows 41 to 60.
        /// </summary>
        public List<Memo> GetMemoList(int pageSize, int page, string searchText)
        {
            List<Memo> list = new List<Memo>();

            int rownum = (page - 1) * pageSize;

            StringBuilder sb = new StringBuilder(256);

            sb.AppendLine("SELECT");
            sb.AppendLine("    A._ID,");
            sb.AppendLine("    A.CALLER,");
            // The ifnull calls give every selected contact column a value when no contact matched.
            // Without them, CONTACT_ID would fail int.Parse and FAVORITE would fail
            // Convert.ToBoolean. Memos without a contact get a fixed placeholder name.
            sb.AppendLine("    ifnull(A.CONTACT_ID,0) CONTACT_ID,");
            sb.AppendLine("    ifnull(B.FULL_NAME,'미등록') NAME, ");
            sb.AppendLine("    ifnull(B.FAVORITE,'false') FAVORITE,  ");
            sb.AppendLine("    A.[BODY],");
            sb.AppendLine("    A.[IS_OPEN],");
            sb.AppendLine("    A.[CDATE]");
            sb.AppendLine("FROM");
            sb.AppendLine("    TB_MEMO A");
            sb.AppendLine("    LEFT OUTER JOIN TB_CONTACTS B ON A.CONTACT_ID = B._ID And ifNull(B.ISDELETED,0) = 0");

            if (!string.IsNullOrEmpty(searchText))
            {
                sb.AppendLine("WHERE");
                sb.AppendLine("(");
                sb.AppendFormat("    A.CALLER LIKE '%{0}%' OR B.FULL_NAME LIKE '%{0}%' OR A.BODY LIKE '%{0}%'", EscapeText(searchText, '\''));
                sb.AppendLine(")");
            }

            sb.AppendLine("ORDER BY");
            sb.AppendLine("  A.CDATE DESC");
            // AppendFormat adds no line break, but the line before it ends with one, so LIMIT
            // starts on its own line.
            sb.AppendFormat("LIMIT {0}, {1}", rownum, pageSize);

            try
            {
                using (IDataReader dr = Database.ExecuteReader(sb.ToString()))
                {
                    // If a row fails to parse, the exception is logged and the rows read before it
                    // are still returned.
                    while (dr.Read())
                    {
                        list.Add(new Memo()
                        {
                            ID = int.Parse(dr["_ID"].ToString()),
                            CALLER = dr["CALLER"].ToString(),
                            CONTACT_ID = int.Parse(dr["CONTACT_ID"].ToString()),
                            NAME =  dr["NAME"].ToString(),
                            FAVORITE = Convert.ToBoolean(dr["FAVORITE"]),
                            BODY = dr["BODY"].ToString(),
                            IS_OPEN = int.Parse(dr["IS_OPEN"].ToString()),
                            CDATE = DateTime.Parse(dr["CDATE"].ToString())
                        });
                    }
                }

                // The query text is written to the debug log only after all rows have been read
                // without error.
                Logger.WriteDebugLog(this.GetType(), sb.ToString());
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
            }

            return list;
        }
        /// <summary>
        /// Pages memos like GetMemoList but also keeps only rows whose IS_OPEN equals Gubun. This
        /// filter applies whether or not search text is given.
        /// </summary>
        public List<Memo> GetGubunMemoList(int pageSize, int page, string searchText, int Gubun)
        {
            List<Memo> list = new List<Memo>();

            int rownum = (page - 1) * pageSize;

            StringBuilder sb = new StringBuilder(256);

            sb.AppendLine("SELECT");
            sb.AppendLine("    A._ID,");
            sb.AppendLine("    A.CALLER,");
            sb.AppendLine("    ifnull(A.CONTACT_ID,0) CONTACT_ID,");
            sb.AppendLine("    ifnull(B.FULL_NAME,'미등록') NAME, ");
            sb.AppendLine("    ifnull(B.FAVORITE,'false') FAVORITE,  ");
            sb.AppendLine("    A.[BODY],");
            sb.AppendLine("    A.[IS_OPEN],");
            sb.AppendLine("    A.[CDATE]");
            sb.AppendLine("FROM");
            sb.AppendLine("    TB_MEMO A");
            sb.AppendLine("    LEFT OUTER JOIN TB_CONTACTS B ON A.CONTACT_ID = B._ID And ifNull(B.ISDELETED,0) = 0");

            if (!string.IsNullOrEmpty(searchText))
            {
                sb.AppendLine("WHERE");
                sb.AppendLine("(");
                // The format string closes the search group and opens a second group. With search
                // text "kim" and Gubun 1, the WHERE reads ( ... LIKE '%kim%' ) AND (A.IS_OPEN = 1
                // ), and the closing parenthesis comes from the next line.
                sb.AppendFormat("    A.CALLER LIKE '%{0}%' OR B.FULL_NAME LIKE '%{0}%' OR A.BODY LIKE '%{0}%') AND (A.IS_OPEN = {1}", EscapeText(searchText, '\''),Gubun);
                sb.AppendLine(")");
            }else {
                sb.AppendLine("WHERE");
                sb.AppendLine("(");
                sb.AppendFormat("    A.IS_OPEN = {0}", Gubun);
                sb.AppendLine(")");
            }

            sb.AppendLine("ORDER BY");
            sb.AppendLine("  A.CDATE DESC");
            sb.AppendFormat("LIMIT {0}, {1}", rownum, pageSize);

            try
            {
                using (IDataReader dr = Database.ExecuteReader(sb.ToString()))
                {
                    while (dr.Read())
                    {
                        list.Add(new Memo()
                        {
                            ID = int.Parse(dr["_ID"].ToString()),
                            CALLER = dr["CALLER"].ToString(),
                            CONTACT_ID = int.Parse(dr["CONTACT_ID"].ToString()),
                            NAME = dr["NAME"].ToString(),
                            FAVORITE = Convert.ToBoolean(dr["FAVORITE"]),
                            BODY = dr["BODY"].ToString(),
                            IS_OPEN = int.Parse(dr["IS_OPEN"].ToString()),
                            CDATE = DateTime.Parse(dr["CDATE"].ToString())
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
            }

            return list;
        }

        /// <summary>
        /// Pages the memos whose caller equals searchText exactly, not by LIKE. A negative Gubun
        /// turns off the IS_OPEN filter, so Gubun -1 returns every memo from that caller.
        /// </summary>
        public List<Memo> GetSearchMemoList(int pageSize, int page, string searchText, int Gubun)
        {
            List<Memo> list = new List<Memo>();

            int rownum = (page - 1) * pageSize;

            StringBuilder sb = new StringBuilder(256);

            sb.AppendLine("SELECT");
            sb.AppendLine("    A._ID,");
            sb.AppendLine("    A.CALLER,");
            sb.AppendLine("    ifnull(A.CONTACT_ID,0) CONTACT_ID,");
            sb.AppendLine("    ifnull(B.FULL_NAME,'미등록') NAME, ");
            sb.AppendLine("    ifnull(B.FAVORITE,'false') FAVORITE,  ");
            sb.AppendLine("    A.[BODY],");
            sb.AppendLine("    A.[IS_OPEN],");
            sb.AppendLine("    A.[CDATE]");
            sb.AppendLine("FROM");
            sb.AppendLine("    TB_MEMO A");
            sb.AppendLine("    LEFT OUTER JOIN TB_CONTACTS B ON A.CONTACT_ID = B._ID And ifNull(B.ISDELETED,0) = 0");

          
                sb.AppendLine("WHERE");
                sb.AppendLine("(");
                // There is no empty-text check here. A null or empty searchText builds A.CALLER =
                // '', so the result holds only rows with an empty caller.
                sb.AppendFormat("    A.CALLER = '{0}'", EscapeText(searchText, '\''));
            if (Gubun >= 0)
            {
                sb.AppendFormat(" AND A.IS_OPEN = {0}", Gubun);
            }
                sb.AppendLine(")");
            

            sb.AppendLine("ORDER BY");
            sb.AppendLine("  A.CDATE DESC");
            sb.AppendFormat("LIMIT {0}, {1}", rownum, pageSize);

            try
            {
                using (IDataReader dr = Database.ExecuteReader(sb.ToString()))
                {
                    while (dr.Read())
                    {
                        list.Add(new Memo()
                        {
                            ID = int.Parse(dr["_ID"].ToString()),
                            CALLER = dr["CALLER"].ToString(),
                            CONTACT_ID = int.Parse(dr["CONTACT_ID"].ToString()),
                            NAME = dr["NAME"].ToString(),
                            FAVORITE = Convert.ToBoolean(dr["FAVORITE"]),
                            BODY = dr["BODY"].ToString(),
                            IS_OPEN = int.Parse(dr["IS_OPEN"].ToString()),
                            CDATE = DateTime.Parse(dr["CDATE"].ToString())
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
            }

            return list;
        }

        /// <summary>
        /// Returns every memo from one exact caller number, newest first, with no paging and no
        /// contact join. Only CALLER, BODY, IS_OPEN and CDATE are filled, so ID, CONTACT_ID, NAME
        /// and PBLIC_ID keep the defaults of Memo.
        /// </summary>
        public List<Memo> GetMemo(string phoneNumber)
        {
            List<Memo> list = new List<Memo>();

            StringBuilder sb = new StringBuilder(256);

            sb.AppendLine("SELECT");
            sb.AppendLine("   * ");
            sb.AppendLine("FROM");
            sb.AppendLine("    TB_MEMO A");
            sb.AppendLine("WHERE");
            sb.AppendLine("(");
            sb.AppendFormat("    A.CALLER = '{0}'", EscapeText(phoneNumber, '\''));
            sb.AppendLine(")");
            sb.AppendLine("ORDER BY");
            sb.AppendLine("  A.CDATE DESC");

            try
            {
                using (IDataReader dr = Database.ExecuteReader(sb.ToString()))
                {
                    

                    while (dr.Read())
                    {
                        list.Add(new Memo()
                        {
                            CALLER = dr["CALLER"].ToString(),
                            BODY = dr["BODY"].ToString(),
                            IS_OPEN = int.Parse(dr["IS_OPEN"].ToString()),
                            CDATE = DateTime.Parse(dr["CDATE"].ToString())
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
            }

            return list;
        }

        /// <summary>
        /// Looks up the PBLIC_ID stored for a local _ID. _ID is the primary key, so at most one row
        /// comes back. The method returns 0 when no row matches or on any error.
        /// </summary>
        public long GetPublicID(long ID)
        {
            List<Memo> list = new List<Memo>();
            long retVal = 0;
            StringBuilder sb = new StringBuilder(256);

            sb.AppendLine("SELECT");
            sb.AppendLine("   A.[PBLIC_ID] ");
            sb.AppendLine("FROM");
            sb.AppendLine("    TB_MEMO A");
            sb.AppendLine("WHERE");
            sb.AppendLine("(");
            sb.AppendFormat("    A._ID = {0}", ID);
            sb.AppendLine(")");

            try
            {
                using (IDataReader dr = Database.ExecuteReader(sb.ToString()))
                {


                    while (dr.Read())
                    {
                        list.Add(new Memo()
                        {
                            PBLIC_ID = int.Parse(dr["PBLIC_ID"].ToString())
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
            }

            if (list.Count > 0) retVal = list[0].PBLIC_ID;
            return retVal;
        }


        /// <summary>
        /// Counts all memos with the given IS_OPEN value, with no search filter or join. It pairs
        /// with GetGubunMemoList only when that method is called without search text.
        /// </summary>
        public int GetGubunCount(int Gubun)
        {
            int count = 0;
            StringBuilder sb = new StringBuilder(256);

            sb.AppendLine("SELECT");
            sb.AppendLine("    count(*)");
            sb.AppendLine("FROM");
            sb.AppendLine("    TB_MEMO ");
            sb.AppendLine("WHERE");
            sb.AppendFormat("  IS_OPEN = {0}", Gubun);

            try
            {
                object obj = Database.ExecuteScalar(sb.ToString());

                if (obj != null)
                {
                    count = int.Parse(obj.ToString());
                }
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
            }

            return count;
        }

        /// <summary>
        /// Counts memos for one exact caller number, using the same filter as GetSearchMemoList. As
        /// there, a negative Gubun counts them regardless of IS_OPEN.
        /// </summary>
        public int GetSearchCount(string KeyWord,int Gubun)
        {
            int count = 0;
            StringBuilder sb = new StringBuilder(256);

            sb.AppendLine("SELECT");
            sb.AppendLine("    count(*)");
            sb.AppendLine("FROM");
            sb.AppendLine("    TB_MEMO ");
            sb.AppendLine("WHERE");
            sb.AppendFormat("  CALLER = '{0}'", EscapeText(KeyWord, '\''));
            if (Gubun >= 0)
            {
                sb.AppendFormat("  AND IS_OPEN = {0}", Gubun);
            }
                

            try
            {
                object obj = Database.ExecuteScalar(sb.ToString());

                if (obj != null)
                {
                    count = int.Parse(obj.ToString());
                }
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
            }
            return count;
        }


        /// <summary>
        /// Counts the rows whose PBLIC_ID equals memo.ID, so a result above zero means a row
        /// already carries that value. A failed query is logged and reads as 0.
        /// </summary>
        public int GetMemoPublicID(Memo memo)
        {
            int count = 0;
            StringBuilder sb = new StringBuilder(256);

            sb.AppendLine("SELECT");
            sb.AppendLine("    count(*)");
            sb.AppendLine("FROM");
            sb.AppendLine("    TB_MEMO ");
            sb.AppendLine("WHERE");
            sb.AppendFormat("  pblic_id = {0}", memo.ID);

            try
            {
                object obj = Database.ExecuteScalar(sb.ToString());

                if (obj != null)
                {
                    count = int.Parse(obj.ToString());
                }
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
            }

            return count;
        }



        /// <summary>
        /// Returns the CDATE of the newest memo with IS_OPEN = 1, formatted as yyyy-MM-dd HH:mm:ss.
        /// It reads every such row but uses only the first, because the query orders them newest
        /// first.
        /// </summary>
        public string GetMemoDate()
        {
            string memo;

            List<Memo> list = new List<Memo>();
            StringBuilder sb = new StringBuilder(256);

            sb.AppendLine("SELECT");
            sb.AppendLine("    *");
            sb.AppendLine("FROM");
            sb.AppendLine("    TB_MEMO ");
            sb.AppendLine("WHERE");
            sb.AppendLine("    IS_OPEN = 1");
            sb.AppendLine("ORDER BY");
            sb.AppendLine(" cdate desc ");

           

            try
            {
                using (IDataReader dr = Database.ExecuteReader(sb.ToString()))
                {

                    while (dr.Read())
                    {
                        list.Add(new Memo()
                        {
                            CALLER = dr["CALLER"].ToString(),
                            BODY = dr["BODY"].ToString(),
                            CDATE = DateTime.Parse(dr["CDATE"].ToString())
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
            }

            
            // When no row matched or the read failed, list[0] throws. The catch then turns that
            // into a null result.
            try
            {
                memo = list[0].CDATE.ToString("yyyy-MM-dd HH:mm:ss");
            }
            catch
            {
                memo = null;
            }


            return memo;
        }




        #region [Memo]
        /// <summary>
        /// Inserts a memo that carries an outside identity: memo.ID is stored as PBLIC_ID, and _ID
        /// is assigned by the database. CONTACT_ID is not set, so it takes the column default.
        /// </summary>
        public bool PublicRegistMemo(Memo memo)
        {
            bool ret = false;
            // This call sits outside the try block. A null NAME therefore throws to the caller
            // instead of returning false.
            string strName = memo.NAME.ToString();
            StringBuilder sb = new StringBuilder(256);

            sb.AppendLine("INSERT INTO TB_MEMO");
            sb.AppendLine("(");
            sb.AppendLine("  PBLIC_ID,");
            sb.AppendLine("  IS_OPEN,");
            sb.AppendLine("  CNAME,");
            sb.AppendLine("  CALLER,");
            sb.AppendLine("  BODY,");
            sb.AppendLine("  CDATE");
            sb.AppendLine(")");
            sb.AppendLine("VALUES");
            sb.AppendLine("(");
            sb.AppendFormat("{0},", memo.ID);
            sb.AppendFormat("{0},", memo.IS_OPEN);
            // Square brackets in the name are replaced by spaces before the apostrophes are
            // doubled.
            sb.AppendFormat("'{0}',", EscapeText(strName.Replace("[", " ").Replace("]", " ").ToString(), '\''));
            sb.AppendFormat("'{0}',", EscapeText(memo.CALLER, '\''));
            // BODY is enclosed in double quotes rather than apostrophes, so EscapeText doubles the
            // double quotes in it.
            sb.AppendFormat("\"{0}\",", EscapeText(memo.BODY, '"'));
            // CDATE is written in the same text form that the list methods read back with
            // DateTime.Parse.
            sb.AppendFormat("'{0}'", memo.CDATE.ToString("yyyy-MM-dd HH:mm:ss"));
            sb.AppendLine(")");

            try
            {
                Database.ExecuteNonQuery(sb.ToString());
                ret = true;
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
            }

            return ret;
        }
        #endregion

        #region [Memo]
        /// <summary>
        /// Replaces only BODY on the rows whose PBLIC_ID equals memo.ID. It returns true even when
        /// no row matched, because only an exception gives false.
        /// </summary>
        public bool PublicUpdateMemo(Memo memo)
        {
            bool ret = false;

            StringBuilder sb = new StringBuilder(256);
            sb.AppendLine("UPDATE TB_MEMO SET ");
            sb.AppendFormat("BODY = '{0}'", EscapeText(memo.BODY, '\''));
            sb.AppendLine(" WHERE ");
            sb.AppendFormat("PBLIC_ID = {0}", memo.ID);

            try
            {
                Database.ExecuteNonQuery(sb.ToString());
                ret = true;
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
            }

            return ret;
        }
        #endregion
        #region [Memo]
        /// <summary>
        /// Inserts a locally made memo linked to a contact. IS_OPEN is always written as '0',
        /// whatever value memo carries, and PBLIC_ID is left unset.
        /// </summary>
        public bool RegistMemo(Memo memo)
        {
            bool ret = false;

            StringBuilder sb = new StringBuilder(256);

            sb.AppendLine("INSERT INTO TB_MEMO");
            sb.AppendLine("(");
            sb.AppendLine("  CONTACT_ID,");
            sb.AppendLine("  CALLER,");
            sb.AppendLine("  CNAME,");
            sb.AppendLine("  IS_OPEN,");
            sb.AppendLine("  BODY,");
            sb.AppendLine("  CDATE");
            sb.AppendLine(")");
            sb.AppendLine("VALUES");
            sb.AppendLine("(");
            sb.AppendFormat("{0},", memo.CONTACT_ID);
            sb.AppendFormat("'{0}',", EscapeText(memo.CALLER, '\''));
            sb.AppendFormat("'{0}',", EscapeText(memo.NAME, '\''));
            sb.AppendFormat("'{0}',", 0);
            sb.AppendFormat("\"{0}\",", EscapeText(memo.BODY, '"'));
            sb.AppendFormat("'{0}'", memo.CDATE.ToString("yyyy-MM-dd HH:mm:ss"));
            sb.AppendLine(")");

            try
            {
                Database.ExecuteNonQuery(sb.ToString());
                ret = true;
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
            }

            return ret;
        }
        #endregion

        #region [Memo]
        /// <summary>
        /// Deletes one memo by its local _ID inside a TransactionScope. If ExecuteNonQuery throws,
        /// Complete is skipped, the scope is disposed without committing, and the method returns
        /// false.
        /// </summary>
        public bool RemoveMemo(long id)
        {
            bool ret = false;

            try
            {
                using (TransactionScope ts = new TransactionScope())
                {

                    Database.ExecuteNonQuery(string.Format("DELETE FROM TB_MEMO WHERE _ID={0}", id));

                    ts.Complete();
                }

                ret = true;
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
            }

            return ret;
        }
        #endregion

        #region [Memo]
        /// <summary>
        /// Deletes every memo whose PBLIC_ID equals id. It uses the same transaction pattern as
        /// RemoveMemo and also returns true when no row matched.
        /// </summary>
        public bool RemovePublicMemo(long id)
        {
            bool ret = false;

            try
            {
                using (TransactionScope ts = new TransactionScope())
                {

                    Database.ExecuteNonQuery(string.Format("DELETE FROM TB_MEMO WHERE PBLIC_ID = {0}",id));

                    ts.Complete();
                }

                ret = true;
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
            }

            return ret;
        }
        #endregion
    }
}
