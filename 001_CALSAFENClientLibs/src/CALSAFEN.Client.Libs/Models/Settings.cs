/*
 * A mutable property bag: every member is an auto-property with no validation, except
 * DISPLAY_PHONENUM and VERSION. Those two are read-only and are recalculated on each read rather
 * than stored. Nothing here ties properties together, so callers must keep related values, such as
 * PHONE and what is shown from it, consistent themselves.
 */
using CALSAFEN.Client.Libs.Common;
using System;

namespace CALSAFEN.Client.Libs.Models
{
    public class Settings
    {
        public long USER_ID { get; set; }
        public string MUC_ID { get; set; }
        public string PHONE { get; set; }
        public string INPUT_PHONE { get; set; }

        /// <summary>
        /// Phone 번호를 프로그램 UI에 표시할때 사용하는 문자열.
        /// 포맷을 적용해준다.
        /// </summary>
        public string DISPLAY_PHONENUM
        {
            // Has no setter and no cache: each read reformats the current PHONE, so INPUT_PHONE
            // never affects it and an update to PHONE shows up on the next read.
            get { return CALSAFEN.Client.Libs.Util.CommonLibs.GetPhoneFormatted(PHONE); }
        }

        public string USER_NAME { get; set; }
        public string USER_PW { get; set; }
        public string PHONE_MACADDR { get; set; }
        public string INPUT_PASSWORD { get; set; }
        public string NEW_PASSWORD { get; set; }
        public string NEW_PASSWORD_CONFIRM { get; set; }
        public string IP_ADDR { get; set; }
        public int IP_PORT { get; set; }
        public bool IP_SAVED { get; set; }
        public bool PW_SAVED { get; set; }
        public int HOME_MENU { get; set; }
        public bool MIN_ALERT { get; set; }
        public bool SHOW_MSG { get; set; }
        public string COMPANY_ID { get; set; }
        public string COMPANY_NAME { get; set; }
        public string NST { get; set; }

        public string GOOGLE_ID { get; set; }
        public string GOOGLE_PWD { get; set; }
        public string GOOGLE_ACCESS_TOKEN { get; set; }
        public string GOOGLE_REFRESH_TOKEN { get; set; }
        /// <summary>
        /// Nullable dates stay null until set, unlike CDATE, which defaults to DateTime.MinValue.
        /// </summary>
        public DateTime? GOOGLE_TOKEN_EXPIRE_DATE { get; set; }
        public bool GOOGLE_SYNC { get; set; }
        public DateTime? GOOGEL_SYNC_DATE { get; set; }
        public DateTime? PUBLIC_CONTACT_SYNC_DATE { get; set; }
        public bool AUTOEXE { get; set; }

        public string CURRENT_LANG { get; set; }
        public string LANG_SETTING { get; set; }
        /// <summary>
        /// Read-only and computed on each access from the entry assembly's name metadata, so it
        /// reports the running executable's version, not this library's.
        /// </summary>
        public Version VERSION { get { Version v = System.Reflection.Assembly.GetEntryAssembly().GetName().Version; return v; } }
        public string WEB_PORT { get; set; }

        public bool USE_ALERT { get; set; }
        public string ALERT_PHONE { get; set; }
        public bool NOUSE_SENDNUM { get; set; }
        public bool USE_TRANS { get; set; }
        public string TRANS_PHONE { get; set; }
        public DateTime CDATE { get; set; }
        public string LOGO_URL { get; set; }
        public string SEEDNUM { get; set; }
        public bool OPEN_MEMO { get; set; }
        public string RECORD_PATH { get; set; }
    }
}
