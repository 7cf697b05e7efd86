/*
 * Reads and writes scheduled reservations and their target phone numbers through the inherited
 * Database object, building each SQLite-style statement as text. GetReservation and
 * GetReservationTargetList load one reservation and its targets. GetReservationItemListCount and
 * GetReservationItemList page through upcoming reservations of one call type, and
 * GetReservationListForScheduler picks the rows due in the current minute. SaveReservation,
 * SaveMemo and RemoveList write changes back, with RemoveList also deleting a reservation once its
 * last target is gone. Every method catches exceptions, logs them through Util.Logger and returns
 * a default value (empty object, empty list, zero or false) instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Util;
using CALSAFEN.Client.Libs.Common;

namespace CALSAFEN.Client.Libs.Service
{
    /// <summary>
    /// Database is not declared here, so it comes from ServiceBase; each method issues its
    /// statements on it one at a time.
    /// </summary>
    public class ReservationService : ServiceBase
    {
    

        /// <summary>
        /// Returns a fresh Reservation with default fields when no row matches or an error occurs.
        /// The loop overwrites the fields for each row read, so if several rows matched, the last
        /// one would win.
        /// </summary>
        public Reservation GetReservation(long reserv_id)
        {
            Reservation reserve = new Reservation();
            try
            {
                string qry = string.Format(@"
                                Select _ID, TYPE, RESERV_DAY, RESERV_TIME, RESERV_TXT, CDATE  from TB_RESERVE Where _ID = {0};",reserv_id);

                using (IDataReader sqlReader = this.Database.ExecuteReader(qry))
                {
                    while (sqlReader.Read())
                    {
                        // A NULL column reads as an empty string here, so the Parse calls throw,
                        // the catch logs it, and the fields already set are kept in the returned
                        // object.
                        reserve._ID = int.Parse(sqlReader["_ID"].ToString());
                        reserve.TYPE = int.Parse(sqlReader["TYPE"].ToString());
                        reserve.RESERV_DAY = DateTime.Parse(sqlReader["RESERV_DAY"].ToString());
                        reserve.RESERV_TIME = DateTime.Parse(sqlReader["RESERV_TIME"].ToString());
                        reserve.RESERV_TXT = sqlReader["RESERV_TXT"].ToString();
                        reserve.CDATE = DateTime.Parse(sqlReader["CDATE"].ToString());
                        
                    }
                }
            }
            catch (Exception ex)
            {
                Util.Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
            }
            return reserve;
        }

        /// <summary>
        /// INDEX numbers the targets 1, 2, 3… in reader order. FULL_NAME is an empty string when no
        /// live contact matches.
        /// </summary>
        public List<ReservationItem> GetReservationTargetList(long reserv_id)
        {
            List<ReservationItem> itemList = new List<ReservationItem>();
            StringBuilder sb = new StringBuilder(256);
            try
            {
                sb.AppendLine("Select  target.[PHONENUM] , ");
                sb.AppendLine("        ifnull(contact.FULL_NAME,'') FULL_NAME ");
                sb.AppendLine("From TB_RESERV_TARGET target ");
                // The deleted-contact filter sits in the join condition rather than in WHERE, so a
                // target whose contact is deleted still appears, just with an empty name.
                sb.AppendLine("      Left Outer Join TB_CONTACTS contact On target.CONTACT_ID = contact.[_ID] And ifNull(contact.ISDELETED,0) = 0");
                sb.AppendFormat("Where RESERV_ID = {0}", reserv_id);


                int index = 0;
                using (IDataReader sqlReader = this.Database.ExecuteReader(sb.ToString()))
                {
                    while(sqlReader.Read())
                    {
                        itemList.Add(new ReservationItem() {
                            INDEX = ++index,
                            PEER_ID = sqlReader["PHONENUM"].ToString(),
                            NAME = sqlReader["FULL_NAME"].ToString()
                        });
                    }
                }

            }
            catch (Exception ex)
            {
                Util.Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
            }
            finally 
            { 
                if(sb != null)
                    sb = null;
            }
            return itemList;
        }

        /// <summary>
        /// Selects reservations of the given type whose day equals _now's date and whose time
        /// equals _now's hour and minute. For example, _now at 14:37:52 becomes '14:37:00', so a
        /// reservation set for 14:37 is returned only by calls made during that minute.
        /// </summary>
        public List<ReservationItem> GetReservationListForScheduler(EnumVars.CALL_TYPE type, DateTime _now)
        {
            List<ReservationItem> itemList = new List<ReservationItem>();
            StringBuilder sb = new StringBuilder(256);
            try
            {
                sb.AppendLine("Select reserve.[_ID] RESERV_ID");
                sb.AppendLine(",   reserve.TYPE            ");
                sb.AppendLine(",   reserve.RESERV_DAY      ");
                sb.AppendLine(",   reserve.RESERV_TIME     ");
                sb.AppendLine(",   reserve.RESERV_TXT      ");
                sb.AppendLine(",   reserve.CDATE           ");
                sb.AppendLine(",   target.[PHONENUM]       ");
                // The contact is found by comparing numbers with dashes stripped on both sides, so
                // a number stored with dashes matches the same digits stored without them. If
                // several contacts match, the largest CONTACT_ID wins, and 0 means none.
                sb.AppendLine(",   ifNull((SELECT Max(CONTACT_ID) FROM TB_CONTACTS_PHONENUM PhoneNum Where Replace(target.PHONENUM,'-','') = Replace(PhoneNum.[PHONENUM],'-','')),0) CONTACT_ID");
                sb.AppendLine(",   ifNull(                 ");
                // The name is taken from that same derived contact only if it is not deleted.
                // Otherwise the fixed placeholder on the next lines is used.
                sb.AppendLine("       (SELECT Contact.FULL_NAME FROM TB_CONTACTS Contact Where ifNull(contact.ISDELETED,0) = 0 And Contact._ID =   ");
                sb.AppendLine("           (SELECT Max(CONTACT_ID) FROM TB_CONTACTS_PHONENUM PhoneNum Where Replace(target.PHONENUM,'-','') = Replace(PhoneNum.[PHONENUM],'-',''))  ");
                sb.AppendLine("       ),'미등록') NAME           ");
                sb.AppendLine("From   TB_RESERVE reserve");
                sb.AppendLine("    Inner Join TB_RESERV_TARGET target On reserve.[_ID] = target.RESERV_ID      ");
                sb.AppendLine("Where    1=1    ");
                sb.AppendFormat("And      reserve.TYPE = {0} ", (int)type);
                sb.AppendFormat("And      reserve.RESERV_DAY = '{0}' ", _now.ToString("yyyy-MM-dd"));
                // strftime('%s') turns both sides into seconds before comparing, so the time is
                // matched by value rather than by its exact text.
                sb.AppendFormat("And      strftime('%s',reserve.RESERV_TIME) = strftime('%s','{0}') ", _now.ToString("HH:mm:00"));


                using (IDataReader sqlReader = this.Database.ExecuteReader(sb.ToString()))
                {
                    while (sqlReader.Read())
                    {
                        itemList.Add(new ReservationItem()
                        {
                            RESERV_ID = long.Parse(sqlReader["RESERV_ID"].ToString()),
                            TYPE = int.Parse(sqlReader["TYPE"].ToString()),
                            RESERV_DAY = DateTime.Parse(sqlReader["RESERV_DAY"].ToString()),
                            RESERV_TIME = DateTime.Parse(sqlReader["RESERV_TIME"].ToString()),
                            RESERV_TXT = sqlReader["RESERV_TXT"].ToString(),
                            PEER_ID = sqlReader["PHONENUM"].ToString(),
                            CONTACT_ID = long.Parse(sqlReader["CONTACT_ID"].ToString()),
                            CDATE = DateTime.Parse(sqlReader["CDATE"].ToString()),
                            NAME = sqlReader["NAME"].ToString()
                            
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the other methods, this one logs the full SQL text as the message, which
                // shows the exact date and time filter that failed.
                Util.Logger.WriteErrorLog(this.GetType(), sb.ToString(), ex);
            }
            finally
            {
                if (sb != null)
                    sb = null;
            }
            return itemList;

        }


        /// <summary>
        /// Counts joined rows, one per target rather than one per reservation, with the same
        /// filters as GetReservationItemList. The count can therefore size that method's pages.
        /// </summary>
        public int GetReservationItemListCount(string KeyWord, EnumVars.CALL_TYPE type)
        {
            int resultCount = 0;
            StringBuilder sb = new StringBuilder(256);
            DateTime now = DateTime.Now;
            try
            {
                sb.AppendLine("Select Count(*)");
                sb.AppendLine("From   TB_RESERVE reserve");
                sb.AppendLine("    Inner Join TB_RESERV_TARGET target On reserve.[_ID] = target.RESERV_ID                              ");
                sb.AppendLine("    Left Outer Join TB_CONTACTS contact On target.CONTACT_ID = contact.[_ID] And ifNull(contact.ISDELETED,0) = 0  ");
                sb.AppendLine("Where    1=1");

                if (!string.IsNullOrWhiteSpace(KeyWord))
                {
                    // The keyword may match anywhere in the stored phone number. Doubling single
                    // quotes keeps the SQL string literal closed where it should be.
                    sb.AppendFormat(" And      target.[PHONENUM]  like '%{0}%'", KeyWord.Replace("'", "''"));
                }

                sb.AppendFormat(" And      reserve.TYPE = {0}", (int)type);
                // Day and time are joined into one text value and compared as strings against now.
                // This orders correctly only because both sides use the fixed-width yyyy-MM-dd
                // HH:mm:00 shape. At 09:05, a reservation for 09:05 today is included and one for
                // 09:04 is not.
                sb.AppendFormat(" And reserve.RESERV_DAY || ' ' || reserve.RESERV_TIME >= '{0}' || ' ' || '{1}'", now.ToString("yyyy-MM-dd"), now.ToString("HH:mm:00"));


                resultCount = Convert.ToInt32(this.Database.ExecuteScalar(sb.ToString()));
            }
            catch (Exception ex)
            {
                Util.Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
            }
            finally
            {
                if (sb != null)
                    sb = null;
            }
            return resultCount;
        }

        /// <summary>
        /// page is 1-based. The offset is (page - 1) * pageSize, so page 3 with pageSize 20 skips
        /// 40 rows, and the returned ROW_NUM values run from 41 to 60.
        /// </summary>
        public List<ReservationItem> GetReservationItemList(int pageSize, int page, string KeyWord, EnumVars.CALL_TYPE type)
        {
            List<ReservationItem> itemList = new List<ReservationItem>();
            StringBuilder sb = new StringBuilder(256);
            int index = (page - 1) * pageSize;
            DateTime now = DateTime.Now;
            try
            {

sb.AppendLine("Select main.*");
// REL_ID is computed in the outer query, so it runs only for the rows of the current page. It is
// the largest REL_ID among phone entries of the derived contact whose digits match, or 0 if there
// are none, and it ends up in FLAG.
sb.AppendLine(",   ifNull((SELECT max(REL_ID) FROM TB_CONTACTS_PHONENUM Where contact_id = main.contact_id And Replace(PHONENUM,'-','') = Replace(main.[PHONENUM],'-','')),0)   REL_ID");
sb.AppendLine("from (");
sb.AppendLine("Select reserve.[_ID] RESERV_ID");
sb.AppendLine(",   reserve.TYPE      ");
sb.AppendLine(",   reserve.RESERV_DAY      ");
sb.AppendLine(",   reserve.RESERV_TIME ");
sb.AppendLine(",   reserve.CDATE");
sb.AppendLine(",   target.[PHONENUM]       ");
sb.AppendLine(",   ifNull((SELECT Max(CONTACT_ID) FROM TB_CONTACTS_PHONENUM PhoneNum Where Replace(target.PHONENUM,'-','') = Replace(PhoneNum.[PHONENUM],'-','')),0) CONTACT_ID");
sb.AppendLine(",   ifNull(                 ");
sb.AppendLine("       (SELECT Contact.FULL_NAME FROM TB_CONTACTS Contact Where ifNull(contact.ISDELETED,0) = 0 And Contact._ID =   ");
sb.AppendLine("           (SELECT Max(CONTACT_ID) FROM TB_CONTACTS_PHONENUM PhoneNum Where Replace(target.PHONENUM,'-','') = Replace(PhoneNum.[PHONENUM],'-',''))  ");
// The fallback name depends on tb_settings.lang_setting: KO and EN each give their own text, and
// any other value leaves NAME NULL, which ToString turns into an empty string.
sb.AppendLine("       ),(select case when lang_setting='KO' then '미등록' when lang_setting='EN' then 'UNREGISTERED' END AS '미등록' from tb_settings)) NAME           ");
sb.AppendLine("From   TB_RESERVE reserve");
sb.AppendLine("    Inner Join TB_RESERV_TARGET target On reserve.[_ID] = target.RESERV_ID             ");
sb.AppendLine("    Left Outer Join TB_CONTACTS contact On target.CONTACT_ID = contact.[_ID] And ifNull(contact.ISDELETED,0) = 0");
sb.AppendLine("Where    1=1");

                    if (!string.IsNullOrWhiteSpace(KeyWord))
                    {
                        sb.AppendFormat("And      target.[PHONENUM]  LIKE '%{0}%' ", KeyWord.Replace("'", "''"));
                    }

                sb.AppendFormat("And      reserve.TYPE = {0} ", (int)type);
                sb.AppendFormat(" And reserve.RESERV_DAY || ' ' || reserve.RESERV_TIME >= '{0}' || ' ' || '{1}'", now.ToString("yyyy-MM-dd"), now.ToString("HH:mm:00"));
                // Ordering by creation time, newest first, and the LIMIT are both inside the
                // subquery. This makes the page cut before REL_ID is looked up.
                sb.AppendFormat("Order by reserve.CDATE DESC   ");
                // SQLite's LIMIT takes the offset first and the row count second.
                sb.AppendFormat("LIMIT   {0}, {1} ", index, pageSize);
                sb.AppendLine(") main ;");

                using (IDataReader sqlReader = this.Database.ExecuteReader(sb.ToString()))
                {
                    while (sqlReader.Read())
                    {
                        itemList.Add(new ReservationItem()
                        {
                            ROW_NUM = ++index,
                            RESERV_ID = long.Parse(sqlReader["RESERV_ID"].ToString()),
                            TYPE = int.Parse(sqlReader["TYPE"].ToString()),
                            RESERV_DAY = DateTime.Parse(sqlReader["RESERV_DAY"].ToString()),
                            RESERV_TIME = DateTime.Parse(sqlReader["RESERV_TIME"].ToString()),
                            PEER_ID = sqlReader["PHONENUM"].ToString(),
                            FLAG = int.Parse(sqlReader["REL_ID"].ToString()),
                            CONTACT_ID = long.Parse(sqlReader["CONTACT_ID"].ToString()),
                            CDATE = DateTime.Parse(sqlReader["CDATE"].ToString()),
                            NAME = sqlReader["NAME"].ToString()
                        });
                    }
                }

            }
            catch (Exception ex)
            {
                Util.Logger.WriteErrorLog(this.GetType(), sb.ToString(), ex);
            }
            finally
            {
                if (sb != null)
                    sb = null;
            }
            return itemList;
        }

        /// <summary>
        /// First deletes each listed target by reservation ID and phone number. Then, for each
        /// distinct reservation, it deletes the parent row if no targets remain. Returns true only
        /// if every statement ran; deletes done before a failure are not undone by this method.
        /// </summary>
        public bool RemoveList(List<ReservationItem> list)
        {
            string qry = String.Empty;
            bool result = false;
            try
            {
                foreach (ReservationItem item in list)
                {
                    qry = string.Format(@"
                                Delete from TB_RESERV_TARGET where reserv_id = {0} and PHONENUM = '{1}';
                            ", item.RESERV_ID, (item.PEER_ID ?? "").Replace("'", "''"));

                    this.Database.ExecuteNonQuery(qry);
                }


                // GroupBy with First keeps one item per RESERV_ID, so the remaining-target check
                // runs once per reservation even when many of its targets were removed.
                List<ReservationItem> newItemList = list.GroupBy(x => x.RESERV_ID).Select(x => x.First()).ToList();
                foreach (ReservationItem item in newItemList)
                {
                    if (Convert.ToInt32(this.Database.ExecuteScalar(string.Format("Select Count(0) From TB_RESERV_TARGET where reserv_id = {0};", item.RESERV_ID))) <= 0)
                    {
                        qry = string.Format(@"
                                Delete from TB_RESERVE where _ID = {0};
                            ", item.RESERV_ID);

                        this.Database.ExecuteNonQuery(qry);
                    }
                }
                result = true;
            }
            catch (Exception ex)
            {
                Util.Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
            }
            return result;
        }

        /// <summary>
        /// Overwrites the reservation text. A null or whitespace memo is stored as an empty string,
        /// which also keeps Replace from being called on null.
        /// </summary>
        public bool SaveMemo(long reservID, string memo)
        {
            try
            {
                if(string.IsNullOrWhiteSpace(memo))
                {
                    memo = string.Empty;
                }
                string qry = string.Format("update tb_reserve set reserv_txt = '{1}' where _id = {0}", reservID, memo.Replace("'","''"));
                this.Database.ExecuteNonQuery(qry);
                return true;
            }
            catch (Exception ex)
            {
                Util.Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
                return false;
            }
        }

        /// <summary>
        /// When _ID &gt; 0, updates day, time and text (TYPE and CDATE stay as stored) and deletes
        /// all existing targets. Otherwise it inserts a new row. In both cases it then inserts
        /// every item of new_itemList as a target with CONTACT_ID 0, so the list replaces the old
        /// targets rather than adding to them.
        /// </summary>
        public bool SaveReservation(Reservation reserve, List<ReservationItem> new_itemList)
        {

            StringBuilder sb = new StringBuilder(256);
            try
            {                                
                if (reserve._ID > 0)
                {//reserve._ID > 0 이면 update

                    sb.AppendLine("Update  TB_RESERVE  ");
                    sb.AppendFormat("Set RESERV_DAY = '{0}' ", reserve.RESERV_DAY.ToString("yyyy-MM-dd"));
                    sb.AppendFormat(",   RESERV_TIME = '{0}' ", reserve.RESERV_TIME.ToString("HH:mm:00"));
                    // A null RESERV_TXT makes Replace throw here, which is caught, logged and
                    // reported as false.
                    sb.AppendFormat(",   RESERV_TXT = '{0}' ", reserve.RESERV_TXT.Replace("'", "''"));
                    sb.AppendFormat("Where   _ID = {0} ", reserve._ID);
                    this.Database.ExecuteNonQuery(sb.ToString());

                    sb.Clear();

                    sb.AppendFormat("delete from TB_RESERV_TARGET where reserv_id = {0};", reserve._ID);
                    this.Database.ExecuteNonQuery(sb.ToString());
                }
                else
                {//reserve._ID = 0 이면 insert

                    sb.AppendLine("insert into TB_RESERVE(TYPE, RESERV_DAY, RESERV_TIME, RESERV_TXT, CDATE)");

                    sb.AppendFormat("values({0}, '{1}','{2}', '{3}', '{4}')",
                        reserve.TYPE,
                        reserve.RESERV_DAY.ToString("yyyy-MM-dd"),
                        reserve.RESERV_TIME.ToString("HH:mm:00"),
                        reserve.RESERV_TXT.Replace("'", "''"),
                        reserve.CDATE.ToString("yyyy-MM-dd HH:mm:ss"));

                    this.Database.ExecuteNonQuery(sb.ToString());

                    // The new row's ID is read back as the largest _id and written into the
                    // caller's Reservation object. The target inserts below depend on that value.
                    reserve._ID = Convert.ToInt64(this.Database.ExecuteScalar("Select MAX(_id) id from TB_RESERVE;"));
                }


                sb.Clear();
                foreach (ReservationItem item in new_itemList)
                {
                    sb.AppendLine("insert into TB_RESERV_TARGET(RESERV_ID, PHONENUM, CONTACT_ID)");
                    // A null PEER_ID is formatted as nothing between the quotes, so it is stored
                    // as an empty string.
                    sb.AppendFormat("values({0},'{1}',0);", reserve._ID, item.PEER_ID == null ? null : item.PEER_ID.Replace("'", "''"));
                }

                // All target inserts are sent as one batch of semicolon-separated statements in a
                // single call.
                this.Database.ExecuteNonQuery(sb.ToString());
                return true;
            }
            catch (Exception ex)
            {
                Util.Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
                return false;
            }
            finally
            {
                if (sb != null)
                    sb = null;
            }
        }
    }
}
