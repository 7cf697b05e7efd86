using CALSAFEN.Client.Libs.Common;
using CALSAFEN.Client.Libs.Helper.CSVFile;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Service;
using CALSAFEN.Client.Libs.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace CALSAFEN.Client.Libs.Manager
{
    /// <summary>
    /// 주소록 불러오기 매니저
    /// </summary>
    public class ContactImportManager
    {
    #region Singleton Naming Convention

        private static Lazy<ContactImportManager> lazyInstance = new Lazy<ContactImportManager>(() => { return new ContactImportManager(); });

        public static ContactImportManager Instance
        {
            get { return lazyInstance.Value; }
        }

    #endregion

        /// <summary>
        /// CSV 파일에서 주소록을 불러온다.
        /// </summary>
        /// <param name="path"></param>
        /// <returns>
        /// "INVALID_FORMAT": 포맷이 잘 못됨
        /// "CLOSE": 파일이 열려있어 실패함
        /// 예외 메세지: 기타 오류
        /// 빈 문자열 : 업데이트 성공
        /// </returns>
        public async Task<string> Import(string path)
        {
            // Stays empty on success. Any other value is the failure code or message described
            // above.
            string result = string.Empty;

            try
			{
                using (CsvFileReader reader = new CsvFileReader(path, EmptyLineBehavior.NoColumns))
                {
                    List<List<string>> dataList = new List<List<string>>();
                    List<string> row = new List<string>();
                    // The first row is the header. Only its column count is checked, not the
                    // names.
                    reader.ReadRow(row);

                    /*
                     * 1  		A  		Name
                       2  		C  		Given name
                       3  		E  		Additional name
                       4  		G  		Family name
                       5  		I  		Yomi name
                       6  		K  		Given name Yomi
                       7  		M  		Additional name Yomi
                       8  		O  		Family name Yomi
                       9  		Q  		Name Prefix
                       10  		S  		Name Suffix
                       11  		U  		Initials
                       12  		W  		Nickname
                       13  		Y  		Short Name
                       14  		AA  		Maiden Name
                       15  		AC  		Birthday
                       16  		AE  		Gender
                       17  		AG  		Location
                       18  		AI  		Billing Information
                       19  		AK  		Directory Server
                       20  		AM  		Mileage
                       21  		AO  		Occupation
                       22  		AQ  		Hobby
                       23  		AS  		Sensitivity
                       24  		AU  		Priority
                       25  		AW  		Subject
                       26  		AY  		Notes
                       27  		BA  		Language
                       28  		BC  		Photo
                       29  		BE  		Group Membership
                       30  		BG  		E-mail 1 - Type
                       31  		BI  		E-mail 1 - Value
                       32  		BK  		Phone 1 - Type
                       33  		BM  		Phone 1 - Value
                       34  		BO  		Phone 2 - Type
                       35  		BQ  		Phone 2 - Value
                       36  		BS  		Organization 1 - Type
                       37  		BU  		Organization 1 - Name
                       38  		BW  		Organization 1 - Yomi Name
                       39  		BY  		Organization 1 - Title
                       40  		CA  		Organization 1 - Department
                       41  		CC  		Organization 1 - Symbol
                     */
                    if (row.Count != 41)
                    {
                        // Anything other than exactly 41 header columns is rejected before any
                        // data row is read. An empty file gives 0 columns and lands here too.
                        result = "INVALID_FORMAT";
                        return result;
                    }
                    else
                    {
                        // Each row needs a new list because dataList keeps the reference. Reusing
                        // one list would make every entry the last row.
                        row = new List<string>( );
                        while (reader.ReadRow(row))
                        {
                            dataList.Add(row);
                            row = new List<string>( );
                        }
                    }

                    // Releases the file before the slower database work below.
                    reader.Dispose();

                    List<Contact> contactList = new List<Contact>();

                    foreach (var contactData in dataList)
                    {
                        Contact contact = new Contact();
                        // Every imported contact is marked as coming from Outlook, whatever the
                        // file's real source.
                        contact.TYPE = (int)ContactUploadForWeb.FromOutlook;
                        contact.Generate(contactData);

                        // Rows without a name are skipped silently and are not counted as errors.
                        if (!string.IsNullOrWhiteSpace(contact.FULL_NAME))
                            contactList.Add(contact);
                    }

                    await this.SaveContact(contactList);
                }
            }
            catch (System.IO.IOException e)
            {
                // FileNotFoundException derives from IOException, so a missing file also returns
                // "CLOSE", not only a file locked by another program.
                result = "CLOSE";
                Logger.WriteErrorLog(this.GetType(), e.Message, e);
            }
			catch (Exception e)
			{
                // This also catches exceptions rethrown by SaveContact, so save failures come back
                // as their message.
                result = e.Message;
                Logger.WriteErrorLog(this.GetType(), e.Message, e);
            }

            return result;
        }

        /// <summary>
        /// DB 에 저장
        /// </summary>
        /// <param name="contactList"></param>
        /// <returns></returns>
        async Task SaveContact(List<Contact> contactList)
        {
            var contactService = new ContactService();
            var groupService = new ContactGroupService();

            await Task.Factory.StartNew(() =>
            {
                try
                {
                    List<ContactGroup> compList = new List<ContactGroup>( );

                    // DB 에 그룹이 없는 경우에 대비해서 그룹을 정리해서 넣어둔다.
                    foreach (var group in contactList.Where(x => !string.IsNullOrWhiteSpace(x.GROUP_NAME)).GroupBy(x => x.GROUP_NAME))
                    {
                        // The first contact with that name supplies GG_GROUP_ID. Ids on later
                        // contacts with the same name are ignored.
                        var data = contactList.FirstOrDefault(x => x.GROUP_NAME.Equals(group.Key));
                        compList.Add(new ContactGroup( ) { GUBUN = (int)ContactUploadForWeb.FromOutlook, GROUP_NAME = data.GROUP_NAME, GG_GROUP_ID = data.GG_GROUP_ID });
                    }

                    // Groups are registered before the contacts that name them.
                    groupService.RegistGroupsWithNotExists(compList);

                    // 연락처 DB 등록
                    contactService.RegistContactList(contactList, false);
                }
                catch (Exception e)
                {
                    Logger.WriteErrorLog(this.GetType( ), e.Message, e);
                    // Rethrown so Import returns the message instead of reporting success.
                    throw;
                }
            });
        }
    }
    
}
