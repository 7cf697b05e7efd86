/*
 * Reads and writes the settings held in TB_SETTINGS. Each method builds a SQL statement as text
 * and runs it through Database, with text values passed through EscapeSql and embedded as quoted
 * literals. No UPDATE has a WHERE clause except in GetPhoneNumber's SELECT, so every write changes
 * every row. GetSetting keeps the last row it reads, while GetGoogleToken keeps only the first.
 * IP_SAVED and PW_SAVED are stored as the text 'true' or 'false', and the other switches are
 * stored as 1 or 0. The read methods rely on ifnull defaults for columns that InsertSetting leaves
 * empty.
 */
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Util;
using System;
using System.Data;
using System.Text;

namespace CALSAFEN.Client.Libs.Service
{
    public class SettingService : ServiceBase
    {
        /// <summary>
        /// SQL 문자열 리터럴에 넣을 값의 작은따옴표를 이스케이프한다.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // Doubling each single quote keeps the value inside its quoted literal, so it's
            // becomes it''s. A null value comes back as null, which AppendFormat and string.Format
            // render as an empty string, so a null property is written as ''.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 설정 정보 가져오기
        /// </summary>
        /// <returns></returns>
        public Settings GetSetting()
        {
            // This object is returned even when the table has no row or reading fails, so callers
            // get default property values instead of null.
            Settings setting = new Settings();

            StringBuilder sb = new StringBuilder(512);
            sb.AppendLine("SELECT");
            sb.AppendLine("    MUC_ID,");
            sb.AppendLine("    USER_ID,");
            sb.AppendLine("    USER_NAME,");
            sb.AppendLine("    PHONE,");
            sb.AppendLine("    USER_PW ,");
            sb.AppendLine("    COMPANY_ID,");
            sb.AppendLine("    IP_ADDR,");
            // The ifnull defaults give bool.Parse and int.Parse a value for columns that
            // InsertSetting never writes, such as MIN_ALERT, AUTOEXE, USE_ALERT and GOOGLE_SYNC.
            // USER_ID has no such default.
            sb.AppendLine("    ifnull(IP_SAVED,'false') IP_SAVED,");
            sb.AppendLine("    ifnull(PW_SAVED,'false') PW_SAVED,");
            sb.AppendLine("    ifnull(SHOW_MSG, 0) SHOW_MSG,");
            sb.AppendLine("    ifnull(MIN_ALERT,0) MIN_ALERT,");
            sb.AppendLine("    ifnull(HOME_MENU, 0) HOME_MENU,");
            sb.AppendLine("    ifnull(AUTOEXE, 0) AUTOEXE,");
            sb.AppendLine("    ifnull(OPEN_MEMO, 0) OPEN_MEMO,");
            sb.AppendLine("    RECORD_PATH,");
            sb.AppendLine("    GOOGLE_ID,");
            sb.AppendLine("    GOOGLE_TOKEN,");
            sb.AppendLine("    GOOGLE_REFRESH_TOKEN,");
            sb.AppendLine("    ifnull(GOOGLE_EXPIRE_DT,'') GOOGLE_EXPIRE_DT,");
            sb.AppendLine("    WEB_PORT,");
            sb.AppendLine("    ifnull(USE_ALERT,0) USE_ALERT,");
            sb.AppendLine("    ALERT_PHONE,");
            sb.AppendLine("    ifnull(NOUSE_SENDNUM,0) NOUSE_SENDNUM,");
            sb.AppendLine("    ifnull(USE_TRANS,0) USE_TRANS,");
            sb.AppendLine("    TRANS_PHONE,");
            sb.AppendLine("    ifnull(LANG_SETTING,'KO') LANG_SETTING,");
            sb.AppendLine("    ifnull(GOOGLE_SYNC, 0) GOOGLE_SYNC,");
            sb.AppendLine("    CDATE,");
            sb.AppendLine("    ifnull(IP_PORT,0) IP_PORT,");
            // The alias is spelled GOOGEL_SYNC_DATE, and the reader looks it up by that same
            // spelling further down, so the two must change together.
            sb.AppendLine("    ifnull(GOOGLE_SYNC_DATE,'') GOOGEL_SYNC_DATE,");
            sb.AppendLine("    ifnull(PUBCON_SYNC_DATE,'') PUBCON_SYNC_DATE");
            sb.AppendLine("FROM TB_SETTINGS");

            try
            {

                using (IDataReader reader = Database.ExecuteReader(sb.ToString()))
                {

                    // Each row overwrites every property, so when there are several rows the last
                    // one wins. When there are no rows, setting keeps its defaults.
                    while (reader.Read())
                    {
                        DateTime result; // GOOGLE_EXPIRE_DT

                        // The initial value is never used: TryParse always assigns its out
                        // argument, and CDATE is only set when parsing succeeds.
                        DateTime TmpCDate = DateTime.Now;

                        setting.MUC_ID = reader["MUC_ID"].ToString();
                        // A NULL USER_ID reads as an empty string, and long.Parse then throws. The
                        // catch below logs it and leaves this and all later properties at their
                        // defaults.
                        setting.USER_ID = long.Parse(reader["USER_ID"].ToString());
                        setting.USER_NAME = reader["USER_NAME"].ToString();
                        setting.PHONE = reader["PHONE"].ToString();
                        setting.USER_PW = reader["USER_PW"].ToString();
                        setting.COMPANY_ID = reader["COMPANY_ID"].ToString();
                        setting.IP_ADDR = reader["IP_ADDR"].ToString();
                        setting.IP_PORT = int.Parse(reader["IP_PORT"].ToString());
                        // bool.Parse accepts 'true' or 'false' in any letter case, which matches
                        // the text written by InsertSetting and ModifySetting. Any other text
                        // throws.
                        setting.IP_SAVED = bool.Parse(reader["IP_SAVED"].ToString());
                        setting.PW_SAVED = bool.Parse(reader["PW_SAVED"].ToString());
                        setting.HOME_MENU = int.Parse(reader["HOME_MENU"].ToString());
                        // Each switch is true only for exactly 1, so 0, 2 or -1 all give false.
                        setting.MIN_ALERT = int.Parse(reader["MIN_ALERT"].ToString()).Equals(1);
                        setting.SHOW_MSG = int.Parse(reader["SHOW_MSG"].ToString()).Equals(1);
                        setting.AUTOEXE = int.Parse(reader["AUTOEXE"].ToString()).Equals(1);
                        setting.OPEN_MEMO = int.Parse(reader["OPEN_MEMO"].ToString()).Equals(1);
                        setting.RECORD_PATH = reader["RECORD_PATH"].ToString();
                        setting.GOOGLE_ID = reader["GOOGLE_ID"].ToString();
                        setting.GOOGLE_ACCESS_TOKEN = reader["GOOGLE_TOKEN"].ToString();
                        setting.GOOGLE_REFRESH_TOKEN = reader["GOOGLE_REFRESH_TOKEN"].ToString();
                        setting.LANG_SETTING = reader["LANG_SETTING"].ToString();
                        // CURRENT_LANG starts out equal to the stored language.
                        setting.CURRENT_LANG = setting.LANG_SETTING;
                        setting.WEB_PORT = reader["WEB_PORT"].ToString();
                        setting.USE_ALERT = int.Parse(reader["USE_ALERT"].ToString()).Equals(1);
                        setting.ALERT_PHONE = reader["ALERT_PHONE"].ToString();
                        setting.NOUSE_SENDNUM = int.Parse(reader["NOUSE_SENDNUM"].ToString()).Equals(1);
                        setting.USE_TRANS = int.Parse(reader["USE_TRANS"].ToString()).Equals(1);
                        setting.TRANS_PHONE = reader["TRANS_PHONE"].ToString();
                        setting.GOOGLE_SYNC = int.Parse(reader["GOOGLE_SYNC"].ToString()).Equals(1);

                        // Date columns defaulted to '' by ifnull fail TryParse, so the matching
                        // property keeps whatever value Settings gave it.
                        if (DateTime.TryParse(reader["CDATE"].ToString(), out TmpCDate))
                        {
                            setting.CDATE = TmpCDate;
                        }

                        DateTime val; // GOOGEL_SYNC_DATE
                        if (DateTime.TryParse(reader["GOOGEL_SYNC_DATE"].ToString(), out val))
                        {
                            setting.GOOGEL_SYNC_DATE = val;
                        }

                        if (DateTime.TryParse(reader["GOOGLE_EXPIRE_DT"].ToString(), out result))
                        {
                            setting.GOOGLE_TOKEN_EXPIRE_DATE = result;
                        }

                        DateTime PublicContSyncVal; // PUBCON_SYNC_DATE
                        if (DateTime.TryParse(reader["PUBCON_SYNC_DATE"].ToString(), out PublicContSyncVal))
                        {
                            setting.PUBLIC_CONTACT_SYNC_DATE = PublicContSyncVal;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown, so the caller receives a setting filled
                // only up to the failing column.
                Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
            }

            return setting;
        }

        /// <summary>
        /// 설정 정보의 언어 가져오기
        /// </summary>
        /// <returns></returns>
        public string GetSettingLanguage()
        {
            string retVal = "KO";

            string sql = "SELECT ifnull(LANG_SETTING,'KO') LANG_SETTING FROM TB_SETTINGS";

            // ifnull turns a NULL column into 'KO', and a null scalar result, such as when there
            // is no row, leaves retVal at its 'KO' default.
            object scalarResult = Database.ExecuteScalar(sql);

            if(scalarResult != null)
            {
                retVal = scalarResult.ToString();
            }

            return retVal;
        }

        /// <summary>
        /// 설정 정보의 연동일 수정
        /// </summary>
        /// <param name="isGoogleSync"></param>
        /// <param name="syncDate"></param>
        /// <returns></returns>
        public bool ModifySyncDate(bool isGoogleSync, DateTime syncDate)
        {
            bool isOk = false;
            string query = "";
            try
            {
                // isGoogleSync true writes GOOGLE_SYNC_DATE and false writes PUBCON_SYNC_DATE. The
                // date uses the same yyyy-MM-dd HH:mm:ss text form that GetSetting later parses
                // back.
                query = string.Format("UPDATE TB_SETTINGS SET {0}='{1}'", isGoogleSync ? "GOOGLE_SYNC_DATE" : "PUBCON_SYNC_DATE", syncDate.ToString("yyyy-MM-dd HH:mm:ss"));

                Database.ExecuteNonQuery(query);
                isOk = true;
            }
            catch (Exception ex)
            {
                // The log message is the SQL text itself rather than the exception message.
                Logger.WriteErrorLog(this.GetType(), query, ex);
            }

            return isOk;
        }

        /// <summary>
        /// 설정 저장
        /// </summary>
        /// <param name="setting"></param>
        /// <returns></returns>
        public bool InsertSetting(Settings setting)
        {
            bool isOk = false;

            StringBuilder sb = new StringBuilder(512);

            // Columns left out of this INSERT stay NULL until ModifyConfig or ModifySyncDate sets
            // them, and GetSetting's ifnull defaults cover them until then.
            sb.AppendLine("Insert into TB_SETTINGS(phone, company_id,muc_id,user_id,user_name, user_pw,ip_addr,ip_port,ip_saved,pw_saved,home_menu, LANG_SETTING, SHOW_MSG, OPEN_MEMO, RECORD_PATH, CDate) values(");
            sb.AppendFormat("'{0}',", EscapeSql(setting.PHONE));
            sb.AppendFormat("'{0}',", EscapeSql(setting.COMPANY_ID));
            sb.AppendFormat("'{0}',", EscapeSql(setting.MUC_ID));
            // Every value is quoted, numbers included, so USER_ID 5 is written as '5'.
            sb.AppendFormat("'{0}',", setting.USER_ID.ToString());
            sb.AppendFormat("'{0}',", EscapeSql(setting.USER_NAME));
            sb.AppendFormat("'{0}',", EscapeSql(setting.USER_PW));
            sb.AppendFormat("'{0}',", EscapeSql(setting.IP_ADDR));
            sb.AppendFormat("'{0}',", setting.IP_PORT.ToString());
            // Saved-flag columns take 'true' or 'false' because GetSetting reads them with
            // bool.Parse. SHOW_MSG and OPEN_MEMO below take 1 or 0 because they are read with
            // int.Parse.
            sb.AppendFormat("'{0}',", setting.IP_SAVED ? "true" : "false");
            sb.AppendFormat("'{0}',", setting.PW_SAVED ? "true" : "false");
            sb.AppendFormat("'{0}',", setting.HOME_MENU.ToString());
            sb.AppendFormat("'{0}',", EscapeSql(setting.LANG_SETTING));
            sb.AppendFormat("'{0}',", setting.SHOW_MSG ? 1 : 0);
            sb.AppendFormat("'{0}',", setting.OPEN_MEMO ? 1 : 0);
            sb.AppendFormat("'{0}',", EscapeSql(setting.RECORD_PATH));
            // The last value has no trailing comma, and the creation time comes from the local
            // clock at insert time.
            sb.AppendFormat("'{0}'", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            sb.AppendLine(")");

            try
            {
                Database.ExecuteNonQuery(sb.ToString());
                // isOk is true whenever no exception was thrown.
                isOk = true;
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
            }

            return isOk;
        }

        /// <summary>
        /// 설정 수정
        /// </summary>
        /// <param name="setting"></param>
        /// <returns></returns>
        public bool ModifySetting(Settings setting)
        {
            bool isOk = false;

            StringBuilder sb = new StringBuilder(512);
            sb.AppendLine("UPDATE TB_SETTINGS");
            sb.AppendLine("SET");
            // Assignments are joined by commas with no line breaks; only the UPDATE and SET lines
            // end with a newline.
            sb.AppendFormat("    MUC_ID='{0}',", EscapeSql(setting.MUC_ID));
            sb.AppendFormat("    USER_ID='{0}',", setting.USER_ID);
            sb.AppendFormat("    PHONE='{0}',", EscapeSql(setting.PHONE));
            sb.AppendFormat("    USER_NAME='{0}',", EscapeSql(setting.USER_NAME));
            sb.AppendFormat("    USER_PW='{0}',", EscapeSql(setting.USER_PW));
            sb.AppendFormat("    COMPANY_ID='{0}',", EscapeSql(setting.COMPANY_ID));
            sb.AppendFormat("    IP_ADDR='{0}',", EscapeSql(setting.IP_ADDR));
            sb.AppendFormat("    IP_PORT={0},", setting.IP_PORT);
            sb.AppendFormat("    IP_SAVED='{0}',", setting.IP_SAVED ? "true" : "false");
            // This is the last fixed assignment and has no trailing comma, because the optional
            // date below supplies its own leading comma. Any column added after it must follow the
            // same pattern.
            sb.AppendFormat("    PW_SAVED='{0}'", setting.PW_SAVED ? "true" : "false");

            // A null date leaves the stored PUBCON_SYNC_DATE unchanged.
            if (setting.PUBLIC_CONTACT_SYNC_DATE != null)
                sb.AppendFormat("    ,PUBCON_SYNC_DATE='{0}'", setting.PUBLIC_CONTACT_SYNC_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss"));


            try
            {
                Database.ExecuteNonQuery(sb.ToString());
                // isOk is true whenever no exception was thrown, even if the table is empty and no
                // row changed.
                isOk = true;
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
            }

            return isOk;
        }

        /// <summary>
        /// 설정 저장
        /// </summary>
        /// <param name="setting"></param>
        /// <returns></returns>
        public bool ModifyConfig(Settings setting)
        {
            bool isOk = false;

            StringBuilder sb = new StringBuilder(512);

            sb.AppendLine("UPDATE TB_SETTINGS");
            sb.AppendLine("SET");
            // Unlike ModifySetting, this writes user preferences and leaves MUC_ID, USER_ID and
            // the IP columns untouched.
            sb.AppendFormat("    USER_NAME='{0}',", EscapeSql(setting.USER_NAME));
            sb.AppendFormat("    USER_PW='{0}',", EscapeSql(setting.USER_PW));
            sb.AppendFormat("    PHONE='{0}',", EscapeSql(setting.PHONE));
            sb.AppendFormat("    HOME_MENU={0},", setting.HOME_MENU);
            // Some switches are written quoted ('1') and others bare (1). GetSetting reads both
            // forms the same way, with ToString and int.Parse.
            sb.AppendFormat("    MIN_ALERT='{0}',", setting.MIN_ALERT ? 1 : 0);
            sb.AppendFormat("    SHOW_MSG='{0}',", setting.SHOW_MSG ? 1 : 0);
            sb.AppendFormat("    OPEN_MEMO={0},", setting.OPEN_MEMO ? 1 : 0);
            sb.AppendFormat("    AUTOEXE='{0}',", setting.AUTOEXE ? 1 : 0);
            sb.AppendFormat("    LANG_SETTING='{0}',", EscapeSql(setting.LANG_SETTING));
            
            sb.AppendFormat("    USE_ALERT='{0}',", setting.USE_ALERT ? 1 : 0);
            sb.AppendFormat("    ALERT_PHONE='{0}',", EscapeSql(setting.ALERT_PHONE));
            sb.AppendFormat("    RECORD_PATH='{0}',", EscapeSql(setting.RECORD_PATH));
            sb.AppendFormat("    NOUSE_SENDNUM='{0}',", setting.NOUSE_SENDNUM ? 1 : 0);
            sb.AppendFormat("    USE_TRANS='{0}',", setting.USE_TRANS ? 1 : 0);
            sb.AppendFormat("    TRANS_PHONE='{0}',", EscapeSql(setting.TRANS_PHONE));
            // GOOGLE_SYNC has no trailing comma. The optional sync date and WEB_PORT each start
            // with a comma, and WEB_PORT is always written last.
            sb.AppendFormat("    GOOGLE_SYNC={0}", setting.GOOGLE_SYNC ? 1 : 0);


            // A null GOOGEL_SYNC_DATE leaves the stored GOOGLE_SYNC_DATE unchanged.
            if (setting.GOOGEL_SYNC_DATE != null)
                sb.AppendFormat("    ,GOOGLE_SYNC_DATE='{0}'", setting.GOOGEL_SYNC_DATE.Value.ToString("yyyy-MM-dd HH:mm:ss"));
            
            sb.AppendFormat("    ,WEB_PORT='{0}'", EscapeSql(setting.WEB_PORT));

            try
            {
                Database.ExecuteNonQuery(sb.ToString());
                isOk = true;
            }
            catch (Exception ex)
            {
                Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
            }

            return isOk;
        }

        /// <summary>
        /// 새 비밀번호를 변경한다.
        /// </summary>
        /// <param name="newPassword"></param>
        public void ModifyPassword(string newPassword)
        {
            // A null password is written as ''. There is no catch here, so failures reach the
            // caller, and every row is updated.
            string sql = string.Format("UPDATE TB_SETTINGS SET USER_PW='{0}'", EscapeSql(newPassword));

            Database.ExecuteNonQuery(sql);
        }

       

        /// <summary>
        /// 구글 토큰 수정
        /// </summary>
        /// <param name="accessToken"></param>
        /// <param name="refreshToken"></param>
        /// <param name="expireDate"></param>
        /// <param name="email"></param>
        public void ModifyGoogleToken(string accessToken, string refreshToken, DateTime? expireDate, string email)
        {
            StringBuilder sb = new StringBuilder(128);
            sb.AppendLine("UPDATE TB_SETTINGS");
            sb.AppendLine("SET");
            sb.AppendFormat("    GOOGLE_TOKEN='{0}',", EscapeSql(accessToken));
            sb.AppendFormat("    GOOGLE_REFRESH_TOKEN='{0}',", EscapeSql(refreshToken));
            // A missing expiry writes SQL NULL, which the read methods turn into '' through
            // ifnull, so no expire date is parsed back.
            sb.AppendFormat("    GOOGLE_EXPIRE_DT={0}", expireDate.HasValue ? "'" + expireDate.Value.ToString("yyyy-MM-dd HH:mm:ss") + "'" : "null");

            // A null or empty email leaves the stored GOOGLE_ID as it is, so a token refresh can
            // run without knowing the account.
            if (!string.IsNullOrEmpty(email))
            {
                sb.AppendFormat(",GOOGLE_ID='{0}'", EscapeSql(email));
            }

            // There is no catch, so database errors propagate to the caller.
            Database.ExecuteNonQuery(sb.ToString());
        }

        /// <summary>
        /// 구글 토큰 초기화
        /// </summary>
        public void GoogleTokenInitialize()
        {
            // After this runs, GetGoogleToken returns empty strings and leaves EXPIRE_DATE unset,
            // because the NULL expiry reads back as ''.
            string sql = "UPDATE TB_SETTINGS SET GOOGLE_ID='', GOOGLE_TOKEN='', GOOGLE_REFRESH_TOKEN='', GOOGLE_EXPIRE_DT=null";

            Database.ExecuteNonQuery(sql);
        }

        /// <summary>
        /// 구글 토큰 가져오기
        /// </summary>
        /// <returns></returns>
        public GoogleToken GetGoogleToken()
        {
            GoogleToken token = new GoogleToken();

            string sql = @"SELECT GOOGLE_ID, GOOGLE_TOKEN, GOOGLE_REFRESH_TOKEN, ifnull(GOOGLE_EXPIRE_DT,'') GOOGLE_EXPIRE_DT FROM TB_SETTINGS";

            using (IDataReader dr = Database.ExecuteReader(sql))
            {
                // Only the first row is used. With no row, an empty GoogleToken is returned, and
                // because there is no try block, database errors propagate.
                if (!dr.Read()) return token;

                token.GOOGLE_ID = dr["GOOGLE_ID"].ToString();
                token.ACCESS_TOKEN = dr["GOOGLE_TOKEN"].ToString();
                token.REFRESH_TOKEN = dr["GOOGLE_REFRESH_TOKEN"].ToString();

                DateTime val;
                // An empty or unparsable value leaves EXPIRE_DATE at the default of GoogleToken.
                if (DateTime.TryParse(dr["GOOGLE_EXPIRE_DT"].ToString(), out val))
                    token.EXPIRE_DATE = val;
            }

            return token;
        }

        public string GetPhoneNumber(string muc_id)
        {
            // ifnull turns a NULL PHONE into '', and a null scalar result, such as when no row has
            // this MUC_ID, also gives "".
            string query = string.Format("SELECT ifnull(PHONE,'') PHONE FROM TB_SETTINGS WHERE MUC_ID = '{0}'", EscapeSql(muc_id));
            object PhoneObj = Database.ExecuteScalar(query);

            if (PhoneObj == null)
            {
                return "";
            }
            else
            {
                return PhoneObj.ToString();
            }
        }

    }
}
