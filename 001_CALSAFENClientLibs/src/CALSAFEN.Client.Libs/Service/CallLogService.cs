/*
 * Reads and writes the call and SMS log table TB_CALLOG. Each method builds SQL text with
 * StringBuilder or string.Format, runs it through the inherited Database helper, and maps result
 * rows into CallLog objects. GetCallLogCount applies the same call type, gubun and search filters
 * as GetCallLogList, so a caller can size pages with one and fetch them with the other. Uploading
 * works in two steps: GetCallLogForUploadToServer reads the rows whose SAVED is 'false' or null,
 * and UpdateSavedForUploadedLog sets SAVED to 'true' on rows matching that same condition. Query
 * execution sits in try blocks that log through Logger and return zero, the list built so far, or
 * false.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CALSAFEN.Client.Libs.Common;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Util;
using System.Transactions;

namespace CALSAFEN.Client.Libs.Service
{
    /// <summary>
    /// 통화 로그 서비스
    /// </summary>
    public class CallLogService : ServiceBase
    {
        /// <summary>
        /// SQL 문자열 리터럴용 작은따옴표 이스케이프
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Doubling each single quote lets the value sit inside a '...' SQL literal, so O'Brien
            // becomes O''Brien. A null input returns null, which AppendFormat renders as an empty
            // string between the quotes.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 통화 로그 수 조회
        /// </summary>
        /// <param name="callType">수신(0), 부재(1), 발신(2)</param>
        public int GetCallLogCount(string searchText, int callType, int gubun)
        {
            // Stays 0 when the query throws or ExecuteScalar returns null.
            int totalCount = 0;
            StringBuilder sql = new StringBuilder(256);
            sql.AppendLine("SELECT");
            // DISTINCT on A._ID is needed because the two outer joins can produce several rows for
            // one log entry when its number matches more than one phone row.
            sql.AppendLine("    COUNT(DISTINCT A._ID) CNT");
            sql.AppendLine("FROM");
            sql.AppendLine("    TB_CALLOG A");
            sql.AppendLine("    LEFT OUTER JOIN TB_CONTACTS_PHONENUM C ON A.PEER_ID = C.[PHONENUM] ");
            // The ISDELETED test is part of the join condition rather than the WHERE clause. Logs
            // whose contact is deleted or missing are still counted, but the contact's name no
            // longer matches the search.
            sql.AppendLine("    LEFT OUTER JOIN TB_CONTACTS B ON C.CONTACT_ID = B._ID And ifNull(B.ISDELETED,0) = 0   ");
            sql.AppendLine("WHERE");
            sql.AppendFormat("  A.CALL_TYPE ={0} ", callType);

            // A gubun of 0 or less applies no GUBUN filter.
            if (gubun > 0)
            {
                sql.AppendFormat("AND A.GUBUN={0} ", gubun);
            }
            // The search is a substring match on either the peer number or the contact's full
            // name, ANDed with the call type condition.
            if (!string.IsNullOrEmpty(searchText))
            {
                sql.AppendFormat("AND (A.PEER_ID LIKE '%{0}%'", EscapeSql(searchText));
                sql.AppendFormat("OR ifnull(B.FULL_NAME,'') LIKE '%{0}%'){1}", EscapeSql(searchText), Environment.NewLine);
            }
            try
            {
                var obj = Database.ExecuteScalar(sql.ToString());
                if (obj != null)
                {
                    // The single CNT value is parsed through its string form.
                    totalCount = int.Parse(obj.ToString());
                }
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(GetType(), ex.Message, ex);
            }
            return totalCount;
        }

        /// <summary>
        /// 통화로그리스트
        /// </summary>
        /// <param name="pageSize">페이지 크기</param>
        /// <param name="searchText">검색 텍스트</param>
        /// <param name="callType">수신(0), 부재(1), 발신(2)</param>
        /// <param name="page">페이지 번호</param>
        public List<CallLog> GetCallLogList(int pageSize, int page, string searchText, int callType, int gubun)
        {
            var list = new List<CallLog>();

            // Page numbers start at 1, so page 3 with pageSize 20 gives an offset of 40, and LIMIT
            // 40, 20 skips the first 40 rows.
            int idx = (page - 1) * pageSize;

            StringBuilder sql = new StringBuilder(256);
            sql.AppendLine("    SELECT         Main.*       ");
            // When the log has no matching contact, NAME falls back to a label picked from
            // tb_settings.lang_setting. Any setting other than KO or EN yields null, which the
            // reader turns into an empty string.
            sql.AppendLine("    ,              ifNull((SELECT Contact.FULL_NAME FROM TB_CONTACTS Contact Where Contact._ID = Main.CONTACT_ID),(select case when lang_setting='KO' then '미등록' when lang_setting='EN' then 'UNREGISTERED' END AS '미등록' from tb_settings)) NAME");
            sql.AppendLine("    ,              (SELECT ifnull(Contact.FAVORITE,'0') FROM TB_CONTACTS Contact Where Contact._ID = Main.CONTACT_ID) FAVORITE");
            // Hyphens are removed on both sides, so 010-1234-5678 matches 01012345678. The largest
            // positive SHORTNUM is taken, or 0 when there is none.
            sql.AppendLine("    ,              (SELECT ifnull(Max(PhoneNum.SHORTNUM),0) FROM TB_CONTACTS_PHONENUM PhoneNum Where PhoneNum.CONTACT_ID = Main.CONTACT_ID And Replace(Main.PEER_ID,'-','') = Replace(PhoneNum.[PHONENUM],'-','') AND  PhoneNum.SHORTNUM > 0) SHORTNUM");
            // REL_ID uses the same hyphen-insensitive match and defaults to 0; it is later stored
            // in FLAG.
            sql.AppendLine("    ,              (SELECT ifnull(Max(PhoneNum.REL_ID),0) FROM TB_CONTACTS_PHONENUM PhoneNum Where PhoneNum.CONTACT_ID = Main.CONTACT_ID And Replace(Main.PEER_ID,'-','') = Replace(PhoneNum.[PHONENUM],'-','')) REL_ID");
            sql.AppendLine("    From (");
            // Grouping by A._ID collapses duplicate join rows. MAX on the A columns just returns
            // the single value of each group, while MAX(B._ID) picks the highest matching contact
            // id, or 0 when none matched.
            sql.AppendLine("        SELECT");
            sql.AppendLine("            A._ID,");
            sql.AppendLine("            ifnull(MAX(B._ID),0) CONTACT_ID ,");
            sql.AppendLine("            MAX(A.PEER_ID) PEER_ID,");
            sql.AppendLine("            MAX(A.[GUBUN]) GUBUN,");
            sql.AppendLine("            MAX(A.[DURATION]) DURATION,");
            sql.AppendLine("            MAX(A.[CDATE]) CDATE,");
            sql.AppendLine("            MAX(A.[CALL_TYPE]) CALL_TYPE,");
            sql.AppendLine("            MAX(A.[CALL_STATUS]) CALL_STATUS,");
            sql.AppendLine("            MAX(A.[CALL_DIR]) CALL_DIR,");
            sql.AppendLine("            ifnull(MAX(A.[SMS_MSG]),'') SMS_MSG,");
            sql.AppendLine("            MAX(A.CONTACT_ID) CONTACT_ID");
            sql.AppendLine("    FROM    TB_CALLOG A");
            sql.AppendLine("        LEFT OUTER JOIN TB_CONTACTS_PHONENUM C ON A.PEER_ID = C.[PHONENUM]");
            sql.AppendLine("        LEFT OUTER JOIN TB_CONTACTS B ON C.CONTACT_ID = B._ID And ifNull(B.ISDELETED,0) = 0 ");
            sql.AppendLine("    WHERE    ");
            sql.AppendFormat("  A.CALL_TYPE = {0} ", callType);

            if (gubun > 0)
            {
                sql.AppendFormat("and A.gubun= {0} ", gubun);
            }
            if (!string.IsNullOrWhiteSpace(searchText))
            {
                sql.AppendFormat("and (A.peer_id like '%{0}%' ", EscapeSql(searchText));
                sql.AppendFormat("or ifnull(b.full_name,'') like '%{0}%'){1}", EscapeSql(searchText), Environment.NewLine);
            }
            // Ordering and LIMIT sit inside the derived table Main, so the outer SELECT's
            // subqueries only enrich the rows of the requested page.
            sql.AppendLine("    Group by A._ID");
            sql.AppendLine("    ORDER BY    A.CDATE DESC");
            sql.AppendFormat("LIMIT {0}, {1}", idx, pageSize);
            sql.AppendLine("    ) Main");
            try
            {
                using (var reader = Database.ExecuteReader(sql.ToString()))
                {
                    while (reader.Read())
                    {
                        var callLog = new CallLog();
                        // Row numbers continue from the offset, so page 3 of size 20 is numbered
                        // 41 to 60.
                        callLog.ROW_NUM = ++idx;
                        callLog._ID = int.Parse(reader["_ID"].ToString());
                        callLog.PEER_ID = reader["PEER_ID"].ToString();
                        callLog.NAME = reader["NAME"].ToString();
                        callLog.FLAG = int.Parse(reader["REL_ID"].ToString());
                        callLog.SHORNUM = int.Parse(reader["SHORTNUM"].ToString());
                        var fav = reader["FAVORITE"].ToString();
                        // FAVORITE is null when the log has no contact, and the reader turns that
                        // into an empty string. The property is then left at its default, and only
                        // a value of 1 sets it true.
                        if (!string.IsNullOrEmpty(fav))
                        {
                            callLog.FAVORITE = int.Parse(reader["FAVORITE"].ToString()).Equals(1);
                        }
                        callLog.CONTACT_ID = long.Parse(reader["CONTACT_ID"].ToString());
                        callLog.GUBUN = int.Parse(reader["GUBUN"].ToString());
                        callLog.DURATION = int.Parse(reader["DURATION"].ToString());
                        callLog.CALL_TYPE = int.Parse(reader["CALL_TYPE"].ToString());
                        callLog.CALL_DIR = int.Parse(reader["CALL_DIR"].ToString());
                        callLog.CALL_STATUS = int.Parse(reader["CALL_STATUS"].ToString());
                        callLog.SMS_MSG = reader["SMS_MSG"].ToString();
                        callLog.CDATE = DateTime.Parse(reader["CDATE"].ToString());
                        list.Add(callLog);
                    }
                }
            }
            catch (Exception ex)
            {
                // The full SQL is logged instead of the message. Rows read before the failure stay
                // in the returned list.
                Logger.WriteErrorLog(GetType(), sql.ToString(), ex);
            }
            return list;
        }

        /// <summary>
        /// 문자 메시지 목록
        /// </summary>
        /// <returns></returns>
        public List<CallLog> GetSMSMsgLogList(string phone, EnumVars.SMS_GUBUN gubun)
        {
            var list = new List<CallLog>();
            CallLog callLog = null;
            StringBuilder sql = new StringBuilder(256);
            sql.AppendLine("Select PEER_ID, SMS_MSG, GUBUN, CDATE");
            sql.AppendLine("From   TB_CALLOG");
            // The peer number must match exactly, not as a substring as in the call log search.
            sql.AppendFormat("Where  PEER_ID = '{0}'", EscapeSql(phone));
            // When gubun is the enum's zero value, messages with GUBUN 5 or 4 are both returned;
            // otherwise only the enum's integer value is matched.
            if (gubun == 0)
            {
                sql.AppendFormat("And    GUBUN IN ({0}, {1}) ", 5, 4);
            }
            else
            {
                sql.AppendFormat("And    GUBUN = {0} ", (int)gubun);
            }
            // Messages come back oldest first.
            sql.AppendLine("Order by CDATE ASC");

            try
            {
                using (var reader = Database.ExecuteReader(sql.ToString()))
                {
                    while (reader.Read())
                    {
                        callLog = new CallLog();
                        callLog.PEER_ID = reader["PEER_ID"].ToString();
                        callLog.SMS_MSG = reader["SMS_MSG"].ToString();
                        // The raw value is converted with Convert.ToDateTime, while the other
                        // readers parse CDATE from its string form.
                        callLog.CDATE = Convert.ToDateTime(reader["cdate"]);
                        callLog.GUBUN = int.Parse(reader["GUBUN"].ToString());
                        list.Add(callLog);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(GetType(), sql.ToString(), ex);
            }
            return list;
        }

        /// <summary>
        /// 통화 로그 등록
        /// </summary>
        public bool RegistCallLog(CallLog callLog)
        {
            bool isSuccess = false;
            StringBuilder sql = new StringBuilder(256);
            // The column list and the VALUES list must stay in the same order, because each value
            // is appended positionally.
            sql.AppendLine("INSERT INTO TB_CALLOG");
            sql.AppendLine("(");
            sql.AppendLine("  PEER_ID,");
            sql.AppendLine("  NAME,");
            sql.AppendLine("  START_DT,");
            sql.AppendLine("  END_DT,");
            sql.AppendLine("  CONTACT_ID,");
            sql.AppendLine("  GUBUN,");
            sql.AppendLine("  CALL_TYPE,");
            sql.AppendLine("  CALL_DIAL,");
            sql.AppendLine("  CALL_DIR,");
            sql.AppendLine("  CALL_STATUS,");
            sql.AppendLine("  DURATION,");
            sql.AppendLine("  SMS_MSG,");
            sql.AppendLine("  CDATE,");
            sql.AppendLine("  SAVED");
            sql.AppendLine(")");
            sql.AppendLine("VALUES");
            sql.AppendLine("(");
            sql.AppendFormat("'{0}',", EscapeSql(callLog.PEER_ID));      //--PEER_ID
            sql.AppendFormat("'{0}',", EscapeSql(callLog.NAME));         //--NAME
            sql.AppendFormat("'{0}',", callLog.START_DT);     //--START_DT
            sql.AppendFormat("'{0}',", callLog.END_DT);       //--END_DT
            sql.AppendFormat("{0},", callLog.CONTACT_ID);     //--CONTACT_ID
            // The GUBUN column receives MAKE_GUBUN here, not the GUBUN property.
            sql.AppendFormat("{0},", callLog.MAKE_GUBUN);     //--GUBUN
            sql.AppendFormat("{0},", callLog.CALL_TYPE);      //--CALL_TYPE
            sql.AppendFormat("{0},", callLog.CALL_DIAL);      //--CALL_DIAL
            sql.AppendFormat("{0},", callLog.CALL_DIR);       //--CALL_DIR
            sql.AppendFormat("{0},", callLog.CALL_STATUS);    //--CALL_STATUS
            sql.AppendFormat("{0},", callLog.DURATION);       //--DURATION
            sql.AppendFormat("'{0}',", callLog.SMS_MSG.Replace("'", "''")); //--SMS_MSG
            // CDATE is stored as yyyy-MM-dd HH:mm:ss. UpdateCallLog finds rows by this exact text,
            // so both formats must stay identical.
            sql.AppendFormat("'{0}',", callLog.CDATE.ToString("yyyy-MM-dd HH:mm:ss")); //--CDATE
            // SAVED is stored as the text 'true' or 'false'. The upload query compares against
            // that text, and bool.Parse reads it back.
            sql.AppendFormat("'{0}'", callLog.SAVED ? "true" : "false"); //--SAVED
            sql.AppendLine(")");

            try
            {
                Database.ExecuteNonQuery(sql.ToString());
                // The statement is written to the debug log only after it has executed without an
                // exception.
                Logger.WriteDebugLog(GetType(), sql.ToString());
                isSuccess = true;
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(GetType(), ex.Message, ex);
            }
            return isSuccess;
        }

        /// <summary>
        /// 통화 로그 업데이트 
        /// </summary>
        public bool UpdateCallLog(CallLog call)
        {
            bool isSuccess = false;

            string query = string.Empty;

            try
            {

                // Numeric fields are also written as quoted literals. The row is located by
                // PEER_ID together with CDATE formatted to the second, so every row sharing both
                // values is updated.
                query = string.Format(@"
                    Update  TB_CALLOG Set
                      START_DT = '{0}'
                    , END_DT = '{1}'
                    , CONTACT_ID = '{2}'
                    , GUBUN = '{3}'
                    , CALL_TYPE = '{4}'
                    , CALL_DIAL = '{5}'
                    , CALL_DIR = '{6}'
                    , CALL_STATUS = '{7}'
                    , DURATION = '{8}'
                    , SMS_MSG = '{9}'
                    , SAVED = '{10}'
                    Where   PEER_ID = '{11}'
                    And     CDATE = '{12}'
                ",
                call.START_DT, call.END_DT, call.CONTACT_ID, call.GUBUN, call.CALL_TYPE, call.CALL_DIAL, call.CALL_DIR, call.CALL_STATUS, call.DURATION, call.SMS_MSG.Replace("'", "''"), call.SAVED ? "true" : "false", EscapeSql(call.PEER_ID), call.CDATE.ToString("yyyy-MM-dd HH:mm:ss")
                );

                Logger.WriteDebugLog(GetType(), query);

                Database.ExecuteNonQuery(query.ToString());
                isSuccess = true;
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(GetType(), ex.Message, ex);
            }
            return isSuccess;
        }

        /// <summary>
        /// 선택한 통화 로그를 삭제
        /// </summary>
        public bool RemoveCallLogs(IList<CallLog> list)
        {
            bool isSuccess = false;

            try
            {
                // Complete runs only after every DELETE has returned. If one throws, the scope is
                // disposed without Complete, and the method logs the error and returns false.
                using (TransactionScope scope = new TransactionScope())
                {
                    // An empty list runs no statements and still returns true.
                    foreach (CallLog login in list)
                    {
                        // Rows are deleted by primary key _ID, so only the _ID of each passed
                        // CallLog matters.
                        Database.ExecuteNonQuery(string.Format("DELETE FROM TB_CALLOG WHERE _ID={0}", login._ID));
                    }
                    scope.Complete();
                }
                isSuccess = true;
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(GetType(), ex.Message, ex);
            }
            return isSuccess;
        }

        /// <summary>
        /// 안드로이드 서버에 성공적으로 업로드된 로그를 ANDROID SAVED 컬럼을 TRUE 로 변경함.
        /// false or null 인 경우 default 가 false 인 값을 true 로 변경해줌.
        /// </summary>
        public bool UpdateSavedForUploadedLog()
        {
            bool isSuccess = false;

            // Every row whose SAVED is 'false' or null when this runs is marked, whether or not
            // GetCallLogForUploadToServer returned it.
            var query = "Update tb_callog Set Saved = 'true' Where ifnull(Saved, 'false') = 'false';";

            try
            {
                using (var scope = new TransactionScope())
                {
                    Database.ExecuteNonQuery(query);
                    scope.Complete();
                }
                isSuccess = true;
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(GetType(), ex.Message, ex);
            }

            return isSuccess;
        }

        /// <summary>
        /// logtypevalue = 안드로이드에 로그인한 전화번호가 오지만, 
        /// callee 는 콜창에서 로그인하여 등록한 전화번호이므로, SAAS api 서버 로그를 sync 하기 위해, 컬럼별로 구분하지 않고 한개의 칼럼으로 등록
        /// </summary>
        public List<CallLog> GetCallLogForUploadToServer(string callee, string company_cd)
        {
            CallLog tmp = null;
            var list = new List<CallLog>();
            // The ifnull defaults keep the parsing below from failing on nulls. Missing dates
            // become SQLite date(), today's date as YYYY-MM-DD, which DateTime.Parse reads as
            // midnight. A missing SAVED becomes 'false', which bool.Parse accepts. SMS_MSG has no
            // default, and a null arrives as an empty string.
            var query = @"
                select 
                _ID
                ,PEER_ID
                ,ifnull(NAME,'') NAME
                ,ifnull(END_DT, date()) END_DT 
                ,ifnull(START_DT, date()) START_DT
                ,ifnull(CONTACT_ID, 0) CONTACT_ID
                ,ifnull(GUBUN, 0) GUBUN
                ,ifnull(CALL_TYPE, 0) CALL_TYPE
                ,ifnull(CALL_DIAL, 0) CALL_DIAL
                ,ifnull(CALL_DIR, 0) CALL_DIR
                ,ifnull(CALL_STATUS, 0) CALL_STATUS
                ,ifnull(DURATION, 0) DURATION
                ,SMS_MSG
                ,ifnull(CDATE, date()) CDATE
                ,ifnull(SAVED, 'false') SAVED 
                from   tb_callog Where ifnull(Saved, 'false') = 'false';
            ";

            try
            {
                using (var reader = Database.ExecuteReader(query))
                {
                    while (reader.Read())
                    {
                        tmp = new CallLog();
                        tmp._ID = int.Parse(reader["_ID"].ToString());
                        tmp.PEER_ID = reader["PEER_ID"].ToString();
                        tmp.NAME = reader["NAME"].ToString();
                        // END_DT and START_DT are read into END_DATE and START_DATE, not into the
                        // START_DT and END_DT properties that RegistCallLog writes.
                        tmp.END_DATE = DateTime.Parse(reader["END_DT"].ToString());
                        tmp.CONTACT_ID = int.Parse(reader["CONTACT_ID"].ToString());
                        tmp.START_DATE = DateTime.Parse(reader["START_DT"].ToString());
                        tmp.GUBUN = int.Parse(reader["GUBUN"].ToString());
                        tmp.CALL_TYPE = int.Parse(reader["CALL_TYPE"].ToString());
                        tmp.CALL_DIAL = int.Parse(reader["CALL_DIAL"].ToString());
                        tmp.CALL_DIR = int.Parse(reader["CALL_DIR"].ToString());
                        tmp.CALL_STATUS = int.Parse(reader["CALL_STATUS"].ToString());
                        tmp.DURATION = int.Parse(reader["DURATION"].ToString());
                        tmp.SMS_MSG = reader["SMS_MSG"].ToString();
                        tmp.CDATE = DateTime.Parse(reader["CDATE"].ToString());
                        tmp.SAVED = bool.Parse(reader["SAVED"].ToString());
                        // The same callee and company_cd are copied onto each row, so the server
                        // receives one login number for all logs instead of the per-row values.
                        tmp.CALLEE = callee;
                        tmp.COMPANY_ID = company_cd;
                        list.Add(tmp);
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure the query text is logged, and rows read before the error remain in
                // the returned list.
                Logger.WriteErrorLog(GetType(), query, ex);
            }

            return list;
        }
    }
}
