/*
 * Serves as the base for services that share one DbHelper, created on the first Database access.
 * The constructor reads the language setting from TB_SETTINGS.
 */
using CALSAFEN.Client.Libs.Common;
using static CALSAFEN.Client.Libs.Common.EnumVars;
using CALSAFEN.Client.Libs.Helper.Sqlite;

namespace CALSAFEN.Client.Libs.Service
{
    public class ServiceBase
    {
        protected LANGUAGE_TYPE _langType;

        private static System.Lazy<DbHelper> lazyInstance = new System.Lazy<DbHelper>(() => new DbHelper("CRM"));

        protected DbHelper Database
        {
            get { return lazyInstance.Value; }
        }

        public ServiceBase()
        {
            SetLanguage();
        }

        void SetLanguage()
        {
            var result = Database.ExecuteScalar(@"SELECT LANG_SETTING FROM TB_SETTINGS");

            // No result or a blank value defaults to KO. Otherwise only an exact, case-sensitive
            // "KO" gives KO, and any other text, such as "ko", gives EN.
            if (result == null || string.IsNullOrWhiteSpace(result.ToString()))
            {
                _langType = LANGUAGE_TYPE.KO;
                return;
            }

            if (result.ToString() == "KO")
                _langType = LANGUAGE_TYPE.KO;
            else
                _langType = LANGUAGE_TYPE.EN;
        }
    }
}
