/*
 * Tests contact CSV import and export through ContactImportManager and ContactExportManager, and
 * the two-way Google contact sync through ContactSyncManager. Results are checked in the local
 * store through ContactService and ContactGroupService, and on Google through GoogleContactHelper.
 * Names and phone numbers come from TestData's unique helpers, so each test can pick out its own
 * rows with Single in a shared database. The Google tests first get an approval code from
 * SignInToGoogle and trade it for a token with RequestGoogleToken. Each Sync is then given a start
 * time taken just before the changes it has to carry.
 */
using CALSAFEN.Client.Libs.Common;
using CALSAFEN.Client.Libs.Helper.GoogleContact;
using CALSAFEN.Client.Libs.Manager;
using CALSAFEN.Client.Libs.Service;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace CALSAFEN.Client.Libs.Tests
{
    public class ContactFileAndSyncTests
    {
        /// <summary>
        /// Builds one comma-joined data line of 41 columns: the given values first, empty strings
        /// after. Nothing is quoted here, so a value holding a comma or line break is passed in
        /// already wrapped in quotes. Example: Row("", "nameless") gives an empty first column,
        /// "nameless" second and 39 empty columns after it.
        /// </summary>
        static string Row(params string[] columns)
        {
            var row = new string[41];
            for (int i = 0; i < row.Length; i++) row[i] = i < columns.Length ? columns[i] : "";
            return string.Join(",", row);
        }

        [Fact]
        public async Task CsvImportRegistersContactsAndTheirGroups()
        {
            var name = TestData.Unique("park");
            var group = TestData.Unique("friends");
            var phone = TestData.UniquePhone();
            var path = Path.GetTempFileName();
            // Judging by the asserts below, column 0 is the full name, 2 the company, 3 the group,
            // 4 the favorite flag, 5 the memo, 6 the phone and 7 the short number. new
            // UTF8Encoding(true) writes a byte order mark first, so the import is shown to accept
            // a file that starts with one.
            File.WriteAllText(path, ContactExportManager.HEADER + "\n"
                + Row(name, "pk", "\"ACME, Inc.\"", group, "1", "\"line1\nline2\"", phone, "7") + "\n"
                + Row("", "nameless") + "\n", new UTF8Encoding(true));

            // Import answers an empty string on success, even though the second row's first column
            // is empty.
            Assert.Equal("", await ContactImportManager.Instance.Import(path));

            var service = new ContactService();
            // The import creates the group named in the row; its ID narrows the private list to
            // the one imported contact.
            var groupID = new ContactGroupService().GetGroupList().Single(x => x.GROUP_NAME == group)._ID;
            var contact = service.GetContactList(10, 1, groupID, 0, EnumVars.CONTACT_TYPE.PRIVATE).Single();
            Assert.Equal(name, contact.FULL_NAME);
            Assert.Equal("ACME, Inc.", contact.COMPANY);
            Assert.Equal("line1\nline2", contact.MEMO);
            // The "1" in column 4 comes back as a true FAVORITE.
            Assert.True(contact.FAVORITE);
            Assert.Equal(phone, contact.PhoneList.Single().PHONENUM);
            Assert.Equal(7, contact.PhoneList.Single().SHORTNUM);
        }

        [Fact]
        public async Task CsvImportRefusesAFileOfAnotherLayout()
        {
            var path = Path.GetTempFileName();
            // The header is not ContactExportManager.HEADER, so Import answers INVALID_FORMAT.
            File.WriteAllText(path, "Name,Phone\nkim,01012345678\n");
            Assert.Equal("INVALID_FORMAT", await ContactImportManager.Instance.Import(path));
        }

        [Fact]
        public async Task CsvExportIsReadBackByTheImport()
        {
            var service = new ContactService();
            var name = TestData.Unique("choi");
            var phone = TestData.UniquePhone();
            var contact = TestData.NewContact(name, phone);
            // The comma and double quotes mean the export has to quote and escape the memo for the
            // import to read the same text back.
            contact.MEMO = "a, \"quoted\" memo";
            contact.EmailList.Add(new Models.ContactEmail() { EMAIL = "choi@example.com", REL_ID = 1 });
            var id = service.Regist(contact);

            var path = Path.GetTempFileName();
            await ContactExportManager.Instance.Export(path);
            Assert.Contains(name, File.ReadAllText(path));
            // The contact is removed before the import so the name search afterwards can only find
            // the re-imported copy.
            service.RemoveContact(id);

            Assert.Equal("", await ContactImportManager.Instance.Import(path));
            var imported = service.GetContactList(10, 1, 0, 0, EnumVars.CONTACT_TYPE.PRIVATE, searchText: name).Single();
            Assert.Equal("a, \"quoted\" memo", imported.MEMO);
            Assert.Equal(phone, imported.PhoneList.Single().PHONENUM);
            Assert.Equal("choi@example.com", imported.EmailList.Single().EMAIL);
        }

        /// <summary>
        /// What the Config page's Browser does: open the sign-in URL, take the code from the approval page's title.
        /// </summary>
        static string SignInToGoogle()
        {
            var url = new Uri(ContactSyncManager.Instance.GetGoogleAuthUrl());
            // The URL must be the approval page; its LocalPath is then read as a file.
            Assert.Contains("https://accounts.google.com/o/oauth2/approval", url.ToString());
            // Group 1 of the first <title> match is the title text; with no title it is empty, and
            // the next assertion fails.
            var title = Regex.Match(File.ReadAllText(url.LocalPath), "<title>(.*)</title>").Groups[1].Value;
            Assert.StartsWith("Success code=", title);
            return title.Replace("Success code=", "");
        }

        [Fact]
        public async Task GoogleSyncBringsContactsBothWays()
        {
            var settings = TestData.EnsureSettings();
            var manager = ContactSyncManager.Instance;
            var code = SignInToGoogle();
            // A code with an extra character is refused, and RequestGoogleToken answers null.
            Assert.Null(manager.RequestGoogleToken(false, code + "x", true));
            var token = manager.RequestGoogleToken(false, code, true);
            // The accepted request also stores the token in the settings, with the same GOOGLE_ID
            // as the returned token.
            Assert.False(string.IsNullOrEmpty(settings.GetGoogleToken().ACCESS_TOKEN));
            Assert.Equal(token.GOOGLE_ID, settings.GetGoogleToken().GOOGLE_ID);

            var google = new GoogleContactHelper(token);
            var googleName = TestData.Unique("google");
            var googlePhone = TestData.UniquePhone();
            var googleContact = new Google.Contacts.Contact() { Name = new Google.GData.Extensions.Name() { FullName = googleName } };
            // Rel uses the GData schema URI for a mobile number.
            googleContact.Phonenumbers.Add(new Google.GData.Extensions.PhoneNumber() { Value = googlePhone, Rel = "http://schemas.google.com/g/2005#mobile" });
            googleContact.Emails.Add(new Google.GData.Extensions.EMail("g.kim-lee@example.com") { Rel = "http://schemas.google.com/g/2005#home" });
            google.RegistContact(googleContact);

            var service = new ContactService();
            var localName = TestData.Unique("local");
            var local = TestData.NewContact(localName, TestData.UniquePhone());
            local.EmailList.Add(new Models.ContactEmail() { EMAIL = "local@example.com", REL_ID = 2 });
            var localID = service.Regist(local);

            // a token without an expiry date is refreshed before the sync; the account's Google ID stays
            settings.ModifyGoogleToken(token.ACCESS_TOKEN, token.REFRESH_TOKEN, null, null);
            // Starting the window a minute back covers both contacts just created, one on each
            // side.
            var result = await manager.Sync(DateTime.Now.AddMinutes(-1));
            // The sync's message is passed to Assert.True so a failed sync shows its reason.
            Assert.True(EnumVars.CONTACT_SYNC_RESULT.OK == result.Result, result.Message);

            var pulled = service.GetContactList(10, 1, 0, 0, EnumVars.CONTACT_TYPE.PRIVATE, searchText: googleName).Single();
            Assert.Equal(googlePhone, pulled.PhoneList.Single().PHONENUM);
            Assert.Equal("g.kim-lee@example.com", pulled.EmailList.Single().EMAIL);

            // After the push, GG_CONTACT_ID on the local contact holds the ID Google gave its
            // copy, and that is how the copy is fetched.
            var pushedID = service.GetContact(localID).GG_CONTACT_ID;
            var pushed = google.GetContact(pushedID);
            Assert.Equal(localName, pushed.Title);
            Assert.Equal("local@example.com", pushed.Emails.Single().Address);
            // The pushed contact belongs to exactly one group, whose link contains the account's
            // Google ID.
            Assert.Contains(token.GOOGLE_ID, pushed.GroupMembership.Single().HRef);
            // Checked again after the sync refreshed the expiry-less token, to show the refresh
            // kept the Google ID.
            Assert.Equal(token.GOOGLE_ID, settings.GetGoogleToken().GOOGLE_ID);
        }

        [Fact]
        public async Task GoogleSyncCarriesChangesAndRemovalsBothWaysUntilTheTokenIsCleared()
        {
            var settings = TestData.EnsureSettings();
            var manager = ContactSyncManager.Instance;
            var google = new GoogleContactHelper(manager.RequestGoogleToken(false, SignInToGoogle(), true));
            var service = new ContactService();
            var since = DateTime.Now.AddSeconds(-1);

            var fromGoogle = new Google.Contacts.Contact() { Name = new Google.GData.Extensions.Name() { FullName = TestData.Unique("g") } };
            fromGoogle.Phonenumbers.Add(new Google.GData.Extensions.PhoneNumber() { Value = TestData.UniquePhone(), Rel = "http://schemas.google.com/g/2005#mobile" });
            // The Google contact ID is the last path segment of the Self link that the
            // registration returns.
            var googleID = google.RegistContact(fromGoogle).Self.Split('/').Last();
            var local = TestData.NewContact(TestData.Unique("l"), TestData.UniquePhone());
            var localID = service.Regist(local);
            await manager.Sync(since);
            // GetSyncTargetContactList finds the local copy by its Google ID.
            var pulledID = service.GetSyncTargetContactList(new[] { googleID }).Single()._ID;
            var pushedID = service.GetContact(localID).GG_CONTACT_ID;

            // a Google contact that is already here adds nothing more
            var again = TestData.NewContact(TestData.Unique("g"), TestData.UniquePhone() + "5");
            again.GG_CONTACT_ID = googleID;
            service.SyncContactByGoogleContact(new System.Collections.Generic.List<Models.Contact>() { again });
            // No phone row was written for a Google ID already held locally, so
            // SyncContactByGoogleContact added nothing.
            Assert.Equal(0, TestData.Scalar("SELECT COUNT(1) FROM TB_CONTACTS_PHONENUM WHERE PHONENUM = '" + again.PhoneList[0].PHONENUM + "'"));

            // changed on each side, a second apart, then synchronized
            System.Threading.Thread.Sleep(1100);
            // Each 1.1 s pause puts since, the Google edit, the local edit and the sync in
            // different seconds, so the changes fall clearly after since.
            since = DateTime.Now;
            var changedOnGoogle = google.GetContact(googleID);
            changedOnGoogle.Name = new Google.GData.Extensions.Name() { FullName = TestData.Unique("g2") };
            google.ModifyContact(changedOnGoogle);
            System.Threading.Thread.Sleep(1100);
            var changedLocally = service.GetContact(localID);
            changedLocally.FULL_NAME = TestData.Unique("l2");
            service.ModifyContact(changedLocally);
            System.Threading.Thread.Sleep(1100);
            // Both edits came after since, so one sync brings the Google name down and pushes the
            // local name up.
            Assert.Equal(EnumVars.CONTACT_SYNC_RESULT.OK, (await manager.Sync(since)).Result);
            Assert.Equal(changedOnGoogle.Name.FullName, service.GetContact(pulledID).FULL_NAME);
            Assert.Equal(changedLocally.FULL_NAME, google.GetContact(pushedID).Title);

            // removed on each side, then synchronized
            since = DateTime.Now;
            google.RemoveContact(google.GetContact(googleID));
            // The local side is only flagged here; the sync does the removal, and GetContact
            // answers null for it afterwards.
            service.SetRemoveFlag(localID);
            var neverSynced = TestData.NewContact(TestData.Unique("n"), TestData.UniquePhone());
            var neverSyncedID = service.Regist(neverSynced);
            // This contact is flagged before any sync reached it; afterwards it must be gone
            // locally and never appear on Google.
            service.SetRemoveFlag(neverSyncedID);
            System.Threading.Thread.Sleep(1100);
            await manager.Sync(since);
            Assert.Null(service.GetContact(pulledID));
            Assert.Null(google.GetContact(pushedID));
            Assert.Null(service.GetContact(neverSyncedID));
            // None of the Google contacts listed from since carries the never-synced contact's
            // name.
            Assert.DoesNotContain(google.GetContactList(since, 1, false), x => x.Title == neverSynced.FULL_NAME);

            // GoogleTokenInitialize empties the stored token fields, and a sync with them empty
            // answers CREDENTIAL_INVALID.
            settings.GoogleTokenInitialize();
            var token = settings.GetGoogleToken();
            Assert.Equal("", token.ACCESS_TOKEN);
            Assert.Equal("", token.GOOGLE_ID);
            Assert.Equal(EnumVars.CONTACT_SYNC_RESULT.CREDENTIAL_INVALID, (await manager.Sync(since)).Result);
        }
    }
}
