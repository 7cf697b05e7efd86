using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Service;
using Microsoft.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

// One database file and one CRM server stand-in for the whole run: the tests share them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CALSAFEN.Client.Libs.Tests
{
    /// <summary>
    /// Values unique to a test run, and a look into the library's database file.
    /// </summary>
    static class TestData
    {
        public static string Unique(string prefix)
        {
            // The prefix plus the first eight hex digits of a new GUID, so names differ between
            // tests and runs.
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        public static string UniquePhone()
        {
            // Always 11 digits: Ticks ending in 1234567890 give "01034567890", and a remainder of
            // 42 gives "01000000042".
            return "010" + (DateTime.Now.Ticks % 100000000).ToString("00000000");
        }

        public static Contact NewContact(string name, params string[] phones)
        {
            var contact = new Contact() { TYPE = 3, FULL_NAME = name };
            contact.Initialize();
            foreach (var phone in phones)
                contact.PhoneList.Add(new ContactPhoneNum() { PHONENUM = phone, REL_ID = 4 });
            return contact;
        }

        /// <summary>
        /// TB_SETTINGS holds one row, written at the first login.
        /// </summary>
        public static SettingService EnsureSettings()
        {
            var service = new SettingService();
            // Inserts only when the table is empty, so repeated runs keep one row.
            if (Scalar("SELECT COUNT(1) FROM TB_SETTINGS") == 0)
                service.InsertSetting(new Settings() { PHONE = "07012345678", USER_ID = 1, USER_NAME = "tester", LANG_SETTING = "KO" });
            return service;
        }

        public static long Scalar(string sql)
        {
            using (var connection = new SqliteConnection("Data Source=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CRM.db")))
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = sql;
                // ExecuteScalar returns null for an UPDATE, and Convert.ToInt64 turns null into 0.
                return Convert.ToInt64(command.ExecuteScalar());
            }
        }
    }
}
