/*
 * Records named events with up to ten text parameters in tb_eventlog and deletes entries older
 * than seven days. Insert stamps each row with the local time as text in yyyy-MM-dd HH:mm:ss form,
 * the layout that Clear compares against. Both methods report failure by returning false rather
 * than throwing.
 */
using System;
using System.Transactions;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Util;

namespace CALSAFEN.Client.Libs.Service
{
    public class EventLogService : ServiceBase
    {
        #region 생성자
        /// <summary>
        /// 생성자
        /// </summary>
        public EventLogService()
        {
        }

        #endregion

        #region public method

        /// <summary>
        /// 로그 데이터 추가
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public Boolean Insert(EventLog model)
        {
            Boolean result = false;
            try
            {
                // Logs the event name before the query is built.
                Logger.WriteDebugLog(this.GetType(), model.Name);
                string sQuery = string.Format(@"
                    insert into tb_eventlog(name,parameter1,parameter2,parameter3,parameter4,parameter5,parameter6,parameter7,parameter8,parameter9,parameter10,cdate) 
                    values('{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}')
                ", EscapeSql(model.Name)
                , (!string.IsNullOrWhiteSpace(model.Parameter1)) ? EscapeSql(model.Parameter1) : string.Empty
                , (!string.IsNullOrWhiteSpace(model.Parameter2)) ? EscapeSql(model.Parameter2) : string.Empty
                , (!string.IsNullOrWhiteSpace(model.Parameter3)) ? EscapeSql(model.Parameter3) : string.Empty
                , (!string.IsNullOrWhiteSpace(model.Parameter4)) ? EscapeSql(model.Parameter4) : string.Empty
                , (!string.IsNullOrWhiteSpace(model.Parameter5)) ? EscapeSql(model.Parameter5) : string.Empty
                , (!string.IsNullOrWhiteSpace(model.Parameter6)) ? EscapeSql(model.Parameter6) : string.Empty
                , (!string.IsNullOrWhiteSpace(model.Parameter7)) ? EscapeSql(model.Parameter7) : string.Empty
                , (!string.IsNullOrWhiteSpace(model.Parameter8)) ? EscapeSql(model.Parameter8) : string.Empty
                , (!string.IsNullOrWhiteSpace(model.Parameter9)) ? EscapeSql(model.Parameter9) : string.Empty
                , (!string.IsNullOrWhiteSpace(model.Parameter10)) ? EscapeSql(model.Parameter10) : string.Empty
                , DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                );


                // True only when the insert reports at least one affected row.
                if (this.Database.ExecuteNonQuery(sQuery) > 0)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            catch (Exception)
            {
                // The exception is dropped without a log entry; callers only see false.
                result = false;
            }
            return result;
        }

        /// <summary>
        /// 로그 데이터 삭제
        /// </summary>
        /// <returns></returns>
        public Boolean Clear()
        {
            Boolean result = false;
            try
            {
                // Complete is reached only if the delete did not throw; otherwise the scope is
                // disposed uncompleted and an error is logged.
                using (var tr = new TransactionScope())
                {
                    // Compares the stored cdate text with datetime('now', '-7 day'): a row stamped
                    // eight days ago is deleted, one stamped six days ago is kept.
                    this.Database.ExecuteNonQuery(string.Format(@"DELETE FROM tb_eventlog WHERE datetime('now', '-7 day') > cdate"));
                    tr.Complete();
                }
                result = true;
            }
            catch (Exception e)
            {
                Logger.WriteErrorLog(this.GetType(), e.Message, e);
                result = false;
            }
            return result;
        }

        #endregion

        /// <summary>
        /// Doubles single quotes so a value keeps within its quoted literal; null stays null,
        /// though Insert passes only non-blank parameters.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
