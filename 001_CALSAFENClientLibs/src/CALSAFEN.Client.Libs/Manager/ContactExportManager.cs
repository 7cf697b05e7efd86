/*
 * Writes every contact to a CSV file on a background task. It loads the contacts through
 * ContactService, writes HEADER, then writes one line per contact from ExportCSV, passing each
 * field through Quote. The file reads back correctly only if the field order from ExportCSV
 * matches the HEADER columns.
 */
using CALSAFEN.Client.Libs.Common;
using CALSAFEN.Client.Libs.Service;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace CALSAFEN.Client.Libs.Manager
{
    /// <summary>
    /// 주소록 내보내기 매니저 (ContactImportManager 가 읽는 41열 CSV)
    /// </summary>
    public class ContactExportManager
    {
        public const string HEADER = "이름,닉네임,회사,그룹,자주연락,메모,휴대폰1,휴대폰1단축,휴대폰2,휴대폰2단축,휴대폰3,휴대폰3단축,"
            + "자택1,자택1단축,자택2,자택2단축,회사1,회사1단축,회사2,회사2단축,팩스(회사),팩스(회사)단축,팩스(자택),팩스(자택)단축,"
            + "기타1,기타1단축,기타2,기타2단축,메일1,메일2,메일3,회사주소,자택주소,기타주소,홈페이지,가족,직장,기타,구글ID,그룹ID,SPAM";

        private static Lazy<ContactExportManager> lazyInstance = new Lazy<ContactExportManager>(() => { return new ContactExportManager(); });

        public static ContactExportManager Instance
        {
            get { return lazyInstance.Value; }
        }

        /// <summary>
        /// Failures while loading or writing are not thrown to the caller. They end up in the
        /// returned Task, which must be awaited or checked to see them.
        /// </summary>
        public Task Export(string path)
        {
            return Task.Factory.StartNew(() =>
            {
                var contacts = new ContactService().GetContactList(int.MaxValue, 1, 0, 0, EnumVars.CONTACT_TYPE.ALL);
                // The false argument overwrites an existing file instead of appending to it.
                // UTF8Encoding(true) writes a byte order mark before HEADER.
                using (var writer = new StreamWriter(path, false, new UTF8Encoding(true)))
                {
                    writer.WriteLine(HEADER);
                    foreach (var contact in contacts)
                    {
                        writer.WriteLine(string.Join(",", contact.ExportCSV().Select(Quote)));
                    }
                }
            });
        }

        /// <summary>
        /// Null or empty values become empty fields. A value is wrapped in quotes only if it holds
        /// a comma, a quote or a line break, and inner quotes are doubled. For example, a"b,c
        /// becomes "a""b,c".
        /// </summary>
        private static string Quote(string value)
        {
            if (string.IsNullOrEmpty(value)) return string.Empty;
            if (value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0) return value;
            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
