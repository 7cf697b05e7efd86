/*
 * Reads and writes contact groups in the TB_GROUP table, and clears the group link on TB_CONTACTS
 * rows when a group is removed, using SQL text built with string.Format and run through the
 * inherited Database helper. Rows with GUBUN=3 go through the Google sync path: lists of groups
 * created or changed since the last sync, lookups by Google group id, storing that id back, and
 * removal by Google id. Rows with GUBUN 1 or 2 are replaced as a set by RegistGroupsNotExist.
 * Deletion is either a hard DELETE or an ISDELETED=1 flag, and most reads skip flagged rows.
 */
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Transactions;


namespace CALSAFEN.Client.Libs.Service
{
    public class ContactGroupService : ServiceBase
    {
        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil. Null stays null, and string.Format then writes it as an empty string,
        /// so a null Google id is stored as ''.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public List<ContactGroup> GetPrivateGroupList()
        {
            var groupList = new List<ContactGroup>();
            // Returns only live GUBUN=3 groups, sorted by name; MDATE is not copied onto the
            // objects.
            string sql = string.Format(@"SELECT _ID, NAME, GG_GROUP_ID, MDATE FROM TB_GROUP
                                             WHERE GUBUN=3 AND (ISDELETED IS NULL OR ISDELETED=0) ORDER BY NAME");
            using (IDataReader idr = Database.ExecuteReader(sql))
            {
                while (idr.Read())
                {
                    ContactGroup group = new ContactGroup();
                    group._ID                     = int.Parse(idr["_ID"].ToString());
                    group.GROUP_NAME              = idr["NAME"].ToString();
                    group.GG_GROUP_ID             = idr["GG_GROUP_ID"].ToString();
                    groupList.Add(group);
                }
            }
            return groupList;
        }

        public List<ContactGroup> GetGroupList()
        {
            var groupList = new List<ContactGroup>();
            // Same filter as above but over every GUBUN, so the caller gets the category on each
            // group.
            string sql = string.Format(@"SELECT _ID,GUBUN, NAME, GG_GROUP_ID, MDATE FROM TB_GROUP
                                             WHERE  (ISDELETED IS NULL OR ISDELETED=0) ORDER BY NAME");
            using (IDataReader idr = Database.ExecuteReader(sql))
            {
                while (idr.Read())
                {
                    ContactGroup group = new ContactGroup();
                    group._ID = int.Parse(idr["_ID"].ToString());
                    group.GUBUN = int.Parse(idr["GUBUN"].ToString());
                    group.GROUP_NAME = idr["NAME"].ToString();
                    group.GG_GROUP_ID = idr["GG_GROUP_ID"].ToString();
                    groupList.Add(group);
                }
            }
            return groupList;
        }

        public List<ContactGroup> GetSyncTargetGroupList(IEnumerable<string> googleGroupIDList)
        {
            var groupList = new List<ContactGroup>();
            // Builds a quoted, comma-separated list, e.g. ids a and b give 'a','b', and then drops
            // the trailing comma.
            string strGoogleGroupIDList = "";
            foreach (string id in googleGroupIDList)
            {
                strGoogleGroupIDList += String.Format("'{0}',", EscapeSql(id));
            }
            if (!string.IsNullOrEmpty(strGoogleGroupIDList))
            {
                strGoogleGroupIDList = strGoogleGroupIDList.Remove(strGoogleGroupIDList.Length - 1);
            }

            // Unlike the other list queries, this does not filter on ISDELETED, so flagged groups
            // with a matching Google id are returned too.
            string sql = string.Format(@"SELECT _ID, NAME, GG_GROUP_ID, MDATE FROM TB_GROUP
                                             WHERE GUBUN=3 AND  GG_GROUP_ID IN ({0})",
                            strGoogleGroupIDList);

            using (IDataReader idr = Database.ExecuteReader(sql))
            {
                while (idr.Read())
                {
                    ContactGroup group = new ContactGroup();
                    group._ID = int.Parse(idr["_ID"].ToString());
                    group.GROUP_NAME = idr["NAME"].ToString();
                    group.GG_GROUP_ID = idr["GG_GROUP_ID"].ToString();
                    // An empty or NULL MDATE becomes null rather than a parse error.
                    group.MDATE = string.IsNullOrEmpty(idr["MDATE"].ToString()) ? (DateTime?)null : DateTime.Parse(idr["MDATE"].ToString());
                    groupList.Add(group);
                }
            }
            return groupList;
        }

        public List<ContactGroup> GetModifiedGroupList(DateTime? lastSyncDate)
        {
            var groupList = new List<ContactGroup>();
            // ifnull turns a missing Google id into '' and a missing ISDELETED into 0, so the
            // later comparisons and int.Parse see values.
            string sql = @"SELECT _ID, NAME, ifnull(GG_GROUP_ID,'') GG_GROUP_ID, ifnull(ISDELETED, 0) ISDELETED, CDATE, MDATE FROM TB_GROUP WHERE GUBUN=3";
            // With no last sync date, every GUBUN=3 row is returned, flagged ones included, so the
            // first sync sees all of them.
            if (lastSyncDate.HasValue)
            {
                // Picks rows created after the last sync that have no Google id yet, or rows
                // modified after it. Dates are compared as text in yyyy-MM-dd HH:mm:ss form, which
                // orders the same way as the dates.
                sql += string.Format(" AND ((CDATE > '{0}' AND GG_GROUP_ID='') OR (GG_GROUP_ID IS NOT NULL  AND MDATE > '{0}'))", lastSyncDate.Value.ToString("yyyy-MM-dd HH:mm:ss"));
            }

            Logger.WriteDebugLog(this.GetType(), sql);
            try
            {
                using (IDataReader idr = Database.ExecuteReader(sql))
                {
                    while (idr.Read())
                    {
                        ContactGroup group = new ContactGroup();
                        group._ID = int.Parse(idr["_ID"].ToString());
                        group.GROUP_NAME = idr["NAME"].ToString();
                        group.GG_GROUP_ID = idr["GG_GROUP_ID"].ToString();
                        group.MDATE = string.IsNullOrEmpty(idr["MDATE"].ToString()) ? (DateTime?)null : DateTime.Parse(idr["MDATE"].ToString());
                        group.CDATE = DateTime.Parse(idr["CDATE"].ToString());
                        // Only the value 1 counts as deleted; 0 or any other number gives false.
                        group.ISDELETED = int.Parse(idr["ISDELETED"].ToString()).Equals(1);
                        groupList.Add(group);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
                // The error is logged and rethrown, so callers still see the failure.
                throw;
            }
            return groupList;
        }

        public bool CheckUniqueGroupName(ContactGroup group)
        {
            bool unique = false;
            // GROUP_NAME must be non-null, since Replace is called on it directly. The check is
            // per GUBUN and ignores flagged rows, so a deleted group's name can be reused.
            string sql = string.Format("SELECT COUNT(1) FROM TB_GROUP WHERE GUBUN={0} AND NAME='{1}' AND (ISDELETED IS NULL OR ISDELETED=0)", 
                                        group.GUBUN, group.GROUP_NAME.Replace("'", "''"));
            object res = Database.ExecuteScalar(sql);
            if (res != null)
            {
                // A count of 0 means unique; a null scalar leaves the result false.
                unique = int.Parse(res.ToString()).Equals(0);
            }
            return unique;
        }

        public void RegistGroup(ContactGroup group)
        {
            // CDATE is set by the database clock and MDATE is left empty, so a new group reaches
            // GetModifiedGroupList through its CDATE branch.
            string sql = @"INSERT INTO TB_GROUP(GUBUN, NAME, CDATE, GG_GROUP_ID)
                             VALUES({0}, '{1}', datetime('now', 'localtime'), '{2}');";
            Database.ExecuteNonQuery(string.Format(sql, 
                                        group.GUBUN, group.GROUP_NAME.Replace("'", "''"), EscapeSql(group.GG_GROUP_ID)));
        }

        public void RegistGroups(List<ContactGroup> groupList)
        {
            string sql = @"INSERT INTO TB_GROUP(GUBUN, NAME, CDATE, GG_GROUP_ID)
                             VALUES({0}, '{1}', datetime('now', 'localtime'), '{2}');";
            // Each group is a separate insert with no transaction scope, so a failure partway
            // leaves the earlier rows in place.
            foreach (ContactGroup group in groupList)
            {
                Database.ExecuteNonQuery(string.Format(sql,
                                            group.GUBUN, EscapeSql(group.GROUP_NAME), EscapeSql(group.GG_GROUP_ID)));
            }
        }

        public void RegistGroupsWithNotExists(List<ContactGroup> groupList)
        {
            // Inserts a group only when no live row with the same GUBUN and NAME exists, so
            // repeated names in the input add a single row.
            string sql = @"INSERT INTO TB_GROUP(GUBUN, NAME, CDATE, GG_GROUP_ID) 
                               SELECT {0}, '{1}', datetime('now', 'localtime'), '{2}'
                               WHERE NOT EXISTS (SELECT  1 FROM TB_GROUP WHERE GUBUN={0} AND NAME='{1}' AND (ISDELETED IS NULL OR ISDELETED=0)) ";
            // Complete is reached only after every insert succeeds; an exception leaves the scope
            // without it, so enlisted work is rolled back.
            using (TransactionScope ts = new TransactionScope())
            {
                foreach (ContactGroup group in groupList)
                {
                    // A blank or whitespace name is stored as an empty string rather than
                    // throwing.
                    string name = string.IsNullOrWhiteSpace(group.GROUP_NAME) ? "" : group.GROUP_NAME.Replace("'", "''");
                    Database.ExecuteNonQuery(string.Format(sql, group.GUBUN, name, EscapeSql(group.GG_GROUP_ID)));
                }
                ts.Complete();
            }
        }

        /// <summary>
        /// Renames without touching MDATE, so a change that came from sync is not reported again as
        /// a local change by GetModifiedGroupList.
        /// </summary>
        public void ModifyGroupSync(ContactGroup group)
        {
            string name = string.IsNullOrWhiteSpace(group.GROUP_NAME) ? "" : group.GROUP_NAME.Replace("'", "''");
            string sql = string.Format("UPDATE TB_GROUP SET NAME='{0}' WHERE _ID={1}",
                                        name, group._ID);
            Database.ExecuteNonQuery(sql);
        }

        /// <summary>
        /// Stamps MDATE so that GetModifiedGroupList picks up this local rename on the next sync.
        /// </summary>
        public void ModifyGroup(ContactGroup group)
        {
            string sql = string.Format("UPDATE TB_GROUP SET NAME='{0}', MDATE=datetime('now', 'localtime') WHERE _ID={1}",
                                        group.GROUP_NAME.Replace("'", "''"), group._ID);
            Database.ExecuteNonQuery(sql);
        }

        public void RemoveGroup(long groupID)
        {
            // Removes the row for good and detaches its contacts, which keep existing without a
            // group.
            string sql = string.Format(@"DELETE FROM TB_GROUP WHERE _ID={0}; 
                                            UPDATE TB_CONTACTS SET GROUP_ID=null WHERE GROUP_ID={0};", groupID);
            Database.ExecuteNonQuery(sql);
        }

        public void RemoveFlag(long groupID)
        {
            // Soft delete: the row stays with ISDELETED=1 and a fresh MDATE, so the sync query can
            // still report it, while its contacts are detached now.
            string sql = string.Format(@"UPDATE TB_GROUP SET ISDELETED=1, MDATE=datetime('now', 'localtime') WHERE _ID={0};
                                             UPDATE TB_CONTACTS SET GROUP_ID=null WHERE GROUP_ID={0};", groupID);
            Database.ExecuteNonQuery(sql);
        }

        public void RemoveGroupListByGoogleID(IEnumerable<string> googleGroupIDList)
        {
            // Contacts are detached first because the subquery needs the group row to still exist
            // to find its _ID.
            string sql = @"UPDATE TB_CONTACTS SET GROUP_ID=null WHERE GROUP_ID=(SELECT _ID FROM TB_GROUP WHERE GG_GROUP_ID='{0}');
                                    DELETE FROM TB_GROUP WHERE GG_GROUP_ID='{0}'";
            using (TransactionScope ts = new TransactionScope())
            {
                foreach (string id in googleGroupIDList)
                {
                    Database.ExecuteNonQuery(string.Format(sql, EscapeSql(id)));
                }
                ts.Complete();
            }
        }

        public void ModifyGoogleID(long groupID, string googleGroupID)
        {
            // Links a local group to its Google id once that id is known; a null id is stored as
            // ''.
            string sql = string.Format("UPDATE TB_GROUP SET GG_GROUP_ID='{0}' WHERE _ID={1}", EscapeSql(googleGroupID), groupID);
            Database.ExecuteNonQuery(sql);
        }

        public bool RegistGroupsNotExist(List<ContactGroup> groupList)
        {
            bool result = false;
            // An empty input list removes every GUBUN 1 or 2 group whose GG_SYSGROUP is 'false',
            // and returns true only if that delete did not throw.
            if (groupList.Count() == 0)
            {
                string sql = "DELETE FROM TB_GROUP WHERE (GUBUN = 1 OR GUBUN = 2) AND GG_SYSGROUP = 'false'";
                try
                {
                    using (TransactionScope tran = new TransactionScope())
                    {
                        Database.ExecuteNonQuery(sql);
                        tran.Complete();
                    }
                    result = true;
                }
                catch (Exception ex)
                {
                    // Errors are logged and not rethrown; the false return value is the only
                    // signal to the caller.
                    Logger.WriteErrorLog(this.GetType(), ex.Message);
                }
                return result;
            }
            else
            {
                bool isFirst = false;
                string groupNames = null;
                // Blank names are skipped and the rest are quoted and joined, e.g. Family and
                // O'Neil give 'Family','O''Neil'.
                foreach (ContactGroup group in groupList)
                {
                    if (!string.IsNullOrWhiteSpace(group.GROUP_NAME))
                    {
                        if (isFirst)
                            groupNames += ",";
                        groupNames += "'";
                        groupNames += group.GROUP_NAME.Replace("'", "''");
                        groupNames += "'";
                        isFirst = true;
                    }
                }
                // Deletes every GUBUN 1 or 2 row whose name is not in the incoming list, whatever
                // its GG_SYSGROUP value.
                string sqlDelete = @"DELETE FROM TB_GROUP                                   
                                    WHERE NAME IN (SELECT NAME FROM TB_GROUP WHERE NAME NOT IN ({0}))
                                        AND (GUBUN = 1 OR GUBUN = 2)";
                sqlDelete = string.Format(sqlDelete, groupNames);
                try
                {
                    using (TransactionScope tran = new TransactionScope())
                    {
                        Database.ExecuteNonQuery(sqlDelete);
                        tran.Complete();
                    }
                    // result becomes true only when the delete succeeds; if it fails, the inserts
                    // below still run, but the method returns false.
                    result = true;
                }
                catch (Exception ex)
                {
                    Logger.WriteErrorLog(this.GetType(), ex.Message);
                }

                // Matching here is on GUBUN and NAME without an ISDELETED filter, so a flagged row
                // with the same name blocks the insert. GG_SYSGROUP is stored as the text 'true'
                // or 'false'.
                string sql = @"INSERT INTO TB_GROUP(GUBUN, NAME,GG_SYSGROUP, CDATE, GG_GROUP_ID)
                                 SELECT {0}, '{1}', '{2}', datetime('now', 'localtime'), '{3}' 
                                 WHERE NOT EXISTS (SELECT 1 FROM TB_GROUP WHERE GUBUN={0} AND NAME='{1}')";
                string exec_sql;
                try
                {
                    using (TransactionScope tran = new TransactionScope())
                    {
                        foreach (ContactGroup group in groupList)
                        {
                            if (!string.IsNullOrWhiteSpace(group.GROUP_NAME))
                            {
                                exec_sql = string.Format(sql, group.GUBUN, group.GROUP_NAME.Replace("'", "''"), group.GG_SYSGROUP ? "true" : "false", EscapeSql(group.GG_GROUP_ID));
                                Database.ExecuteNonQuery(exec_sql);
                            }
                        }
                        tran.Complete();
                    }
                }
                catch (Exception ex)
                {
                    // A failed insert batch turns a successful delete result back to false.
                    result = false;
                    Logger.WriteErrorLog(this.GetType(), ex.Message);
                }
                return result;
            }

        }
        
    }
}
