/*
 * Reads and writes emoticon history rows in TB_EMOTICON_HISTORY through the Database inherited
 * from ServiceBase, building each statement as SQL text. The count and paged list methods together
 * support paging by TYPE. Every failure is logged and turned into a return value of 0, a possibly
 * partial list, or false, not an exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Util;
using static CALSAFEN.Client.Libs.Common.EnumVars;

namespace CALSAFEN.Client.Libs.Service
{
    public class EmoticonService : ServiceBase
    {
        /// <summary>
        /// Doubles single quotes so a value keeps within its quoted SQL literal, e.g. it's becomes
        /// it''s; null stays null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public int GetEmoticonHistoryListTotalCount(int type)
        {
            string sQuery = string.Format("Select  Count(_ID) COUNT " +
                " From TB_EMOTICON_HISTORY " +
                "Where TYPE = {0} ", type);
            try
            {
                // The scalar is converted through its string form, so any result that does not
                // parse as an int is logged and reported as 0.
                return Int32.Parse(Database.ExecuteScalar(sQuery).ToString());
            }
            catch (Exception e)
            {
                Logger.WriteErrorLog(this.GetType(), sQuery, e);
                return 0;
            }
        }

        /// <summary>
        /// LIMIT takes offset then count: startPos 20 and size 10 return the 21st to 30th matching
        /// rows in _ID order.
        /// </summary>
        public List<EMOTICON_HISTORY> GetEmoticonHistoryList(int startPos, int size, int type, ORDERBY_TYPE orderBy)
        {
            var result = new List<EMOTICON_HISTORY>();
            

            var queryBuilder = new StringBuilder(512); 
            queryBuilder.AppendLine("     Select  _ID, EMOTICON, TYPE, CDATE   ");
            queryBuilder.AppendLine("     From    TB_EMOTICON_HISTORY         ");
            queryBuilder.AppendFormat("   Where   TYPE = {0} ", type);
            // The enum member's name is placed into the ORDER BY clause as text.
            queryBuilder.AppendFormat("   Order by _ID {0}   ", orderBy.ToString());
            queryBuilder.AppendFormat("   LIMIT {0}, {1}", startPos, size);
            

            try
            {
                // If a row fails to parse, the rows already added stay in the returned list.
                using (IDataReader dr = Database.ExecuteReader(queryBuilder.ToString()))
                {
                    while (dr.Read())
                    {
                        result.Add(new EMOTICON_HISTORY
                        {
                            _ID = Int32.Parse(dr["_ID"].ToString()),
                            EMOTICON = dr["EMOTICON"].ToString(),
                            TYPE = Int32.Parse(dr["TYPE"].ToString()),
                            CDATE = DateTime.Parse(dr["CDATE"].ToString())
                        });
                    }
                }
            }
            catch (Exception e)
            {
                Logger.WriteErrorLog(this.GetType(), queryBuilder.ToString(), e);
            }

            return result;
        }

        public bool InsertEmoticonHistory(EMOTICON_HISTORY item)
        {
            // Only emoticon and type are written; _ID and CDATE are not set by this statement.
            // TYPE is an int, so it goes in unquoted.
            string sQuery = string.Format(
                "Insert into TB_EMOTICON_HISTORY(emoticon, type) " +
                "values('{0}',{1})", EscapeSql(item.EMOTICON), item.TYPE);
            try
            {
                Database.ExecuteNonQuery(sQuery);
                return true;
            }
            catch (Exception e)
            {
                Logger.WriteErrorLog(this.GetType(), sQuery, e);
                return false;
            }
        }

        public bool UpdateEmoticonHistory(EMOTICON_HISTORY item)
        {
            // The format arguments are used out of order: {1} is the escaped text and {0} is the
            // _ID.
            string sQuery = string.Format(
                    "Update TB_EMOTICON_HISTORY " +
                    "Set emoticon = '{1}' " +
                    "Where _ID = {0}",
                    item._ID, EscapeSql(item.EMOTICON));

            try
            {
                // Returns true even when no row has that _ID, since the affected-row count is not
                // checked.
                Database.ExecuteNonQuery(sQuery);
                return true;
            }
            catch (Exception e)
            {
                Logger.WriteErrorLog(this.GetType(), sQuery, e);
                return false;
            }
        }

        public bool DeleteEmoticonHistory(EMOTICON_HISTORY item)
        {
            string sQuery = string.Format(
                "Delete From TB_EMOTICON_HISTORY Where _ID = {0}", item._ID);

            try
            {
                Database.ExecuteNonQuery(sQuery);
                return true;
            }
            catch (Exception e)
            {
                Logger.WriteErrorLog(this.GetType(), sQuery, e);
                return false;
            }
        }
    }
}
