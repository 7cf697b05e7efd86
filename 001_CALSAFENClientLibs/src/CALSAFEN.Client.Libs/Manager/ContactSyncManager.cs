/*
 * Keeps the local contact and group database and a Google Contacts account in step, in both
 * directions, and mirrors single edits made in the app to Google. Sync first makes sure a usable
 * token is held, then on a worker task pulls groups and then contacts from Google page by page
 * into the database. After a pull, when a previous sync date is given, it pushes records changed
 * locally since that date back to Google. The public Modify, Regist and Remove methods do the same
 * for one record at a time. Each of them writes the local database even when the Google call
 * fails. Every Google call goes through a GoogleContactHelper built from the shared _googleToken
 * field, which CheckGoogleToken refreshes when it has expired.
 */
using CALSAFEN.Client.Libs.Common;
using CALSAFEN.Client.Libs.Helper.GoogleContact;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Service;
using CALSAFEN.Client.Libs.Util;
using Google.Contacts;
using Google.GData.Contacts;
using Google.GData.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace CALSAFEN.Client.Libs.Manager
{
    /// <summary>
    /// One shared instance per process, reached through Instance; the constructor is private so the
    /// Lazy below is the only place an instance is built.
    /// </summary>
    public class ContactSyncManager
    { 
        /// <summary>
        /// Creates the three database services once; they live as long as the singleton.
        /// </summary>
        private ContactSyncManager()
        {
            _contactDBService = new ContactService();
            _groupDBService = new ContactGroupService();
            _settingService = new SettingService();
        }
        #region *** Singleton ***
        /// <summary>
        /// Lazy defers construction until the first read of Instance and, with its default mode,
        /// builds the instance only once even when several threads read it together.
        /// </summary>
        private static Lazy<ContactSyncManager> lazyInstance = new Lazy<ContactSyncManager>(() => new ContactSyncManager());
        public static ContactSyncManager Instance { get { return lazyInstance.Value; } }
        #endregion
                
        /// <summary>
        /// Set by Sync before the pull and push steps run; the single-record methods build their
        /// own helper through GetGoogleContactHelper instead.
        /// </summary>
        private GoogleContactHelper _googleContactHelper;
        private ContactService _contactDBService;
        private ContactGroupService _groupDBService;
        private SettingService _settingService;
        /// <summary>
        /// Current token, replaced by RequestGoogleToken and CheckGoogleToken. SetGoogleContact
        /// reads its GOOGLE_ID to add new contacts to an account group.
        /// </summary>
        private GoogleToken _googleToken;
        public string UserID { get; set; }
        /// <summary>
        /// Uses a helper with no token, since an authorization URL is needed before any token
        /// exists.
        /// </summary>
        public string GetGoogleAuthUrl()
        {
            return new GoogleContactHelper().GetAuthUrl();
        }

        /// <summary>
        /// Exchanges an authorization code, or a refresh token when isRefresh is true, for a new
        /// access token and saves it through SettingService. Returns null on any failure, after
        /// logging it.
        /// </summary>
        public GoogleToken RequestGoogleToken(bool isRefresh, string code, bool isRequiredUserInfo = false)
        {
            // The field is replaced before the request, so after a failure it holds an empty token
            // even though null is returned.
            _googleToken = new GoogleToken();
            try
            {
                var helper = new GoogleContactHelper();
                var authParam = helper.GetAccessToken(isRefresh, code);
                _googleToken.ACCESS_TOKEN = authParam.AccessToken;
                _googleToken.REFRESH_TOKEN = authParam.RefreshToken;
                _googleToken.EXPIRE_DATE = authParam.TokenExpiry;
                // Stays empty unless user info is requested, and this value is what gets saved as
                // the Google ID.
                string googleID = "";
                if (isRequiredUserInfo)
                {
                    GoogleUserInfo userInfo = helper.GetUserInfo(_googleToken.ACCESS_TOKEN);
                    googleID = userInfo.email;
                    _googleToken.GOOGLE_ID = googleID;
                }
                
                // Saves all four values in one call, so the stored token always matches the one
                // returned.
                _settingService.ModifyGoogleToken(_googleToken.ACCESS_TOKEN, _googleToken.REFRESH_TOKEN, _googleToken.EXPIRE_DATE, googleID);
            }

            catch (Exception ex)
            {
                // Failures are logged and turned into null, never rethrown; callers must check for
                // null.
                Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
                return null;
            }
            return _googleToken;
        }
        /// <summary>
        /// Loads the saved token and refreshes it once EXPIRE_DATE is at or before the current
        /// time. After a failed refresh _googleToken is an empty GoogleToken, and the next Google
        /// call then fails instead of this method.
        /// </summary>
        private void CheckGoogleToken()
        {
            _googleToken = _settingService.GetGoogleToken();
            if (_googleToken.EXPIRE_DATE <= DateTime.Now)
            {
                string googleID = _googleToken.GOOGLE_ID;
                // The refresh token is passed as the code with isRefresh true. User info is
                // fetched only when no Google ID is stored yet, to fill it in.
                _googleToken = RequestGoogleToken(true, _googleToken.REFRESH_TOKEN, string.IsNullOrEmpty(googleID)) ?? new GoogleToken();
                // A refresh that did not fetch user info returns an empty GOOGLE_ID, so the ID
                // read before the refresh is put back into memory.
                if (string.IsNullOrEmpty(_googleToken.GOOGLE_ID)) _googleToken.GOOGLE_ID = googleID;
            }
        }

        /// <summary>
        /// Runs one full sync and reports the outcome in the response instead of throwing. A null
        /// lastSyncDate means a full pull with no push; a date limits both the pull and the push to
        /// changes since then.
        /// </summary>
        public async Task<ContactSyncResponse> Sync(DateTime? lastSyncDate)
        {
            var response = new ContactSyncResponse();
            // Runs on the calling thread before the task starts, so the helper below is built with
            // a refreshed token.
            CheckGoogleToken();
            _googleContactHelper = new GoogleContactHelper(_googleToken); 
            // The pull and push run on a worker thread; response is filled there and read only
            // after the await.
            await Task.Factory.StartNew(() =>
            {
                try
                {
                    GroupSync(lastSyncDate);
                    ContactSync(lastSyncDate);
                    response.Result = EnumVars.CONTACT_SYNC_RESULT.OK;
                }
                catch (Google.GData.Client.InvalidCredentialsException)
                {
                    // Rejected credentials get their own result code, so the caller can ask for a
                    // new authorization instead of reporting a general error.
                    response.Result = EnumVars.CONTACT_SYNC_RESULT.CREDENTIAL_INVALID;
                    response.Message = "Invalid credentials";
                }
                catch (Exception e)
                {
                    // Every other failure is logged and its message returned. Work done before the
                    // failure stays saved, because nothing is rolled back.
                    response.Result = EnumVars.CONTACT_SYNC_RESULT.INNER_EXCEPTION;
                    response.Message = e.Message;
                    CALSAFEN.Client.Libs.Util.Logger.WriteErrorLog(GetType(), e.Message, e);
                }
            });

            return response;

        }
        #region private method

        /// <summary>
        /// Pulls from Google first and pushes local changes after, so a group changed on both sides
        /// is first settled by the date comparisons in updateSyncGroup and GoogleGroupSync.
        /// </summary>
        private void GroupSync(DateTime? lastSyncDate)
        {
            PrivateGroupSync(lastSyncDate, 1);
            // With no previous sync date nothing is pushed, since every local group would count as
            // modified.
            if (lastSyncDate != null)
                GoogleGroupSync(lastSyncDate);
        }
        /// <summary>
        /// Same order as GroupSync, but for contacts. Sync calls this after GroupSync.
        /// </summary>
        private void ContactSync(DateTime? lastSyncDate)
        {
      
            PrivateContactSync(lastSyncDate, 1);
            if (lastSyncDate != null)
                GoogleContactSync(lastSyncDate);
        }



        /// <summary>
        /// Handles one page of groups changed on Google, then calls itself with the next page. It
        /// stops at the first empty page, so recursion depth equals the number of pages.
        /// </summary>
        private void PrivateGroupSync(DateTime? lastSyncDate, int page)
        {
            // The same lastSyncDate filters every page; page counts from 1.
            List<Group> googleGroupList = _googleContactHelper.GetGroupList(lastSyncDate, page);

            if (googleGroupList.Count > 0)
            {
                // Google IDs are the last segment of the entry's Self URL: a Self ending in
                // "/base/abc12" gives "abc12". Every match below relies on that form.
                IEnumerable<Group> removedGroupList = googleGroupList.Where(x => x.Deleted);
                if (removedGroupList.Count() > 0)
                {
                    _groupDBService.RemoveGroupListByGoogleID(removedGroupList.Select(g => g.Self.Split('/').Last()));
                }

                // System groups are left out, so only user-created groups reach the local table.
                IEnumerable<Group> presentGroupList = googleGroupList.Where(x => !x.Deleted && string.IsNullOrEmpty(x.SystemGroup));

                List<string> presentGroupIDList = presentGroupList.Select(g => g.Self.Split('/').Last()).ToList();
                IEnumerable<CALSAFEN.Client.Libs.Models.ContactGroup> localGroups = _groupDBService.GetSyncTargetGroupList(presentGroupIDList);
                
                // Each local group found for this page is updated, and its ID is taken off the
                // list, so what is left are groups with no local row yet.
                foreach (var group in localGroups)
                {
                    // First throws if a returned local group's GG_GROUP_ID matches no present
                    // Google group on this page.
                    updateSyncGroup(group, presentGroupList.First(g => g.Self.Split('/').Last().Equals(group.GG_GROUP_ID)));
                    presentGroupIDList.Remove(group.GG_GROUP_ID);
                }
                if (presentGroupIDList.Count > 0)
                {
                    // Groups left over are inserted with GUBUN 3 and the Google title; the service
                    // name suggests rows that already exist are skipped.
                    List<ContactGroup> insertGroupList = new List<ContactGroup>();
                    foreach (string googleGroupID in presentGroupIDList)
                    {
                        Group googleGroup = presentGroupList.First(g => g.Self.Split('/').Last().Equals(googleGroupID));
                        insertGroupList.Add(new ContactGroup() { GUBUN = 3, GROUP_NAME = googleGroup.Title, GG_GROUP_ID = googleGroupID });
                    }
                    _groupDBService.RegistGroupsWithNotExists(insertGroupList);
                }
                // The next page is requested even when this page held only deleted or system
                // groups, because only an empty page ends the loop.
                PrivateGroupSync(lastSyncDate, page + 1);
            }
        }

        /// <summary>
        /// Google wins when the local group was never modified (MDATE null) or was modified before
        /// Google's last update. Otherwise the local name is kept for GoogleGroupSync to push.
        /// </summary>
        private void updateSyncGroup(CALSAFEN.Client.Libs.Models.ContactGroup group, Group googleGroup)
        {
            if ((group.MDATE == null || group.MDATE.Value < googleGroup.Updated) )
            {
                group.GROUP_NAME = googleGroup.Title;
                _groupDBService.ModifyGroupSync(group);
            }
        }
        /// <summary>
        /// Pushes local group changes since lastSyncDate. Groups with no Google ID are created on
        /// Google and given the new ID; deleted groups are removed on both sides; renamed groups
        /// overwrite the Google title.
        /// </summary>
        private void GoogleGroupSync(DateTime? lastSyncDate)
        {
            Group googleGroup;
            IEnumerable<CALSAFEN.Client.Libs.Models.ContactGroup> g = _groupDBService.GetModifiedGroupList(lastSyncDate);

            foreach (CALSAFEN.Client.Libs.Models.ContactGroup group in g)
            {
                // No Google ID means the group was never sent to Google, so it is created and the
                // returned ID is written back to its row.
                if (string.IsNullOrEmpty(group.GG_GROUP_ID))
                {
                    googleGroup = _googleContactHelper.RegistGroup(group.GROUP_NAME);
                    _groupDBService.ModifyGoogleID(group._ID, googleGroup.Self.Split('/').Last());
                }
                else
                {
                    // A null result means Google no longer has the group; nothing is done for it
                    // on either side.
                    googleGroup = _googleContactHelper.GetGroup(group.GG_GROUP_ID);
                    if (googleGroup != null)
                    {
                        // The Google group is removed first; the local row is removed only if that
                        // call did not throw.
                        if (group.ISDELETED)
                        {
                            _googleContactHelper.RemoveGroup(googleGroup);
                            _groupDBService.RemoveGroup(group._ID); 
                        }
                        else
                        {
                            // The title is pushed only when the local change is newer, which
                            // mirrors the check in updateSyncGroup. If MDATE is null the
                            // comparison is false and nothing is sent.
                            if (group.MDATE > googleGroup.Updated)
                            {
                                googleGroup.Title = group.GROUP_NAME;
                                _googleContactHelper.ModifyGroup(googleGroup);
                            }
                        }
                    }
                }

              
            }

        }


        /// <summary>
        /// Handles one page of contacts changed on Google, the same way PrivateGroupSync handles
        /// groups, and recurses until Google returns an empty page. All local writes for a page go
        /// through one SyncContactByGoogleContact call.
        /// </summary>
        private void PrivateContactSync(DateTime? lastSyncDate, int page)
        {
            List<Google.Contacts.Contact> googleContactList = _googleContactHelper.GetContactList(lastSyncDate, page, false);

            if (googleContactList.Count > 0)
            {
                // Contacts deleted on Google are removed locally by Google ID before anything else
                // on the page.
                IEnumerable<Google.Contacts.Contact> removedContactList = googleContactList.Where(x => x.Deleted);
                if (removedContactList.Count() > 0)
                {
                    _contactDBService.RemoveContactByGoogleIDList(removedContactList.Select(c => c.Self.Split('/').Last()));
                }
                IEnumerable<Google.Contacts.Contact> presentContactList = googleContactList.Where(x => x.Deleted == false);

                if (presentContactList.Count() > 0)
                {
                    List<Models.Contact> syncContacts = new List<Models.Contact>();
                    List<string> googleIDList = presentContactList.Select(g => g.Self.Split('/').Last()).ToList();
                    IEnumerable<CALSAFEN.Client.Libs.Models.Contact> localContacts = _contactDBService.GetSyncTargetContactList(googleIDList);
                    // updateSyncContact copies Google data into a local contact only when Google
                    // is newer, and sets RequiredSync on it. Matched IDs are taken off
                    // googleIDList, leaving contacts that are new to this database.
                    foreach (var contact in localContacts)
                    {
                        updateSyncContact(contact, presentContactList.FirstOrDefault(c => c.Self.Split('/').Last().Equals(contact.GG_CONTACT_ID)));
                        googleIDList.Remove(contact.GG_CONTACT_ID);
                    }
                    // Only local contacts that updateSyncContact actually changed are sent back to
                    // the database.
                    syncContacts.AddRange(localContacts.Where(x => x.RequiredSync == true));
                    

                    // Example: a page with IDs A, B and C where only A exists locally leaves B and
                    // C here. Each becomes a new TYPE 3 contact, but only if it has a title and at
                    // least one phone number that passed validation in SetContactSync.
                    if (googleIDList.Count > 0)
                    {
                        foreach (var googleID in googleIDList)
                        {
                            var syncContact = new Models.Contact() { TYPE = 3, GG_CONTACT_ID = googleID };
                            Google.Contacts.Contact googleContact = presentContactList.FirstOrDefault(c => c.Self.Split('/').Last().Equals(googleID));
                            if (googleContact.Title.Length > 0)
                            {
                                SetContactSync(syncContact, googleContact);
                                if (syncContact.PhoneList != null && syncContact.PhoneList.Count > 0)
                                {
                                    syncContacts.Add(syncContact);
                                }
                            }
                        }
                    }
                    // Called even when syncContacts is empty; the page is not counted as done
                    // until this call returns.
                    _contactDBService.SyncContactByGoogleContact(syncContacts);
                }
                // As with groups, only an empty page ends the loop.
                PrivateContactSync(lastSyncDate, page + 1);
            }
        }

        /// <summary>
        /// Pushes local contact changes since lastSyncDate to Google. The modified list is split
        /// into three sets: new contacts (no Google ID, not deleted), deleted contacts (with or
        /// without an ID), and changed contacts (with an ID, not deleted).
        /// </summary>
        private void GoogleContactSync(DateTime? lastSyncDate)
        {
            Google.Contacts.Contact googleContact;
            string googleID;
            var localContacts = _contactDBService.GetModifiedContactList(lastSyncDate);

            // The three sets are lazy LINQ filters over localContacts, evaluated when each loop
            // below starts.
            var insertContacts = localContacts.Where(x => string.IsNullOrEmpty(x.GG_CONTACT_ID) && !x.IS_DELETED);
            var deleteContacts = localContacts.Where(x => x.IS_DELETED == true);
            var synchronizeContacts = localContacts.Where(x => !string.IsNullOrEmpty(x.GG_CONTACT_ID) && !x.IS_DELETED);

            foreach (CALSAFEN.Client.Libs.Models.Contact item in insertContacts)
            {
                googleContact = new Google.Contacts.Contact();
                SetGoogleContact(item, googleContact);
                googleContact = _googleContactHelper.RegistContact(googleContact);
                googleID = googleContact.Self.Split('/').Last();
                _contactDBService.SetGoogleContactID(item._ID, googleID);
            }

            // A deleted contact is removed on Google only when it has an ID and Google still has
            // it. The local row is removed in either case, unless a Google call throws first.
            foreach (Models.Contact item in deleteContacts)
            {
                googleContact = string.IsNullOrEmpty(item.GG_CONTACT_ID) ? null : _googleContactHelper.GetContact(item.GG_CONTACT_ID);
                if (googleContact != null)
                {
                    _googleContactHelper.RemoveContact(googleContact);
                }

                _contactDBService.RemoveContact(item._ID);
            }

            // A Google entry that no longer exists is skipped, and the local contact stays as it
            // is.
            foreach (Models.Contact item in synchronizeContacts)
            {
                googleContact = _googleContactHelper.GetContact(item.GG_CONTACT_ID);
                if (googleContact != null)
                {
                    // Local data is pushed only when MODDATE is set and newer than Google's update
                    // time, so contacts that have never been modified locally are never pushed.
                    if (item.MODDATE != null && item.MODDATE.Value > googleContact.Updated)
                    {
                        SetGoogleContact(item, googleContact);
                        _googleContactHelper.ModifyContact(googleContact);
                    }
                }
            }
        }
        

        /// <summary>
        /// Copies a local contact onto a Google entry and returns the same entry. The phone, email,
        /// address and website collections are cleared and rebuilt from the local lists, which must
        /// not be null. Callers pass a new entry for a create and a fetched entry for an update.
        /// </summary>
        private Google.Contacts.Contact SetGoogleContact(Models.Contact contact, Google.Contacts.Contact googleContact)
        {
            //https://developers.google.com/google-apps/contacts/v3/?csw=1#retrieving_all_contacts
            googleContact.Name = new Google.GData.Extensions.Name
            {
                FullName = contact.FULL_NAME,
                GivenName = contact.FULL_NAME
            };
            // GivenName above is given the same full name, because the local model has no separate
            // given name.
            googleContact.ContactEntry.Nickname = contact.NICK_NAME;

            // Only the organization with the rel for code 2 is reused. Other organizations on an
            // existing entry are left untouched.
            Organization org = googleContact.Organizations.FirstOrDefault(x => x.Rel == ContactRelConvertor.GetGoogleRel(2));
            if (org == null)
            {
                org = new Organization();
                org.Name = contact.COMPANY;
                org.Title = contact.POSITION;
                org.Rel = ContactRelConvertor.GetGoogleRel(2);
                googleContact.Organizations.Add(org);
            }
            else
            {
                org.Name = contact.COMPANY;
                org.Title = contact.POSITION;
            }


            // A new AtomContent is set before assigning the memo, so the memo replaces any
            // existing content.
            googleContact.ContactEntry.Content = new Google.GData.Client.AtomContent();
            googleContact.Content = contact.MEMO;

            // Clearing first means phones removed locally also disappear on Google.
            googleContact.Phonenumbers.Clear();
            foreach (ContactPhoneNum phone in contact.PhoneList)
            {
                var googlePhoneNum = new Google.GData.Extensions.PhoneNumber();
                googlePhoneNum.Value = phone.PHONENUM;
                googlePhoneNum.Primary = phone.IS_DEFAULT;
                // REL_ID 3 marks a custom type: the local label is sent instead of a rel. The same
                // rule is used for emails, addresses and websites below.
                if (phone.REL_ID != 3)
                {
                    googlePhoneNum.Rel = ContactRelConvertor.GetGoogleRel(phone.REL_ID);
                }
                else
                {
                    googlePhoneNum.Label = phone.LABEL;
                }

                // A short number is kept in a user-defined field keyed by the phone number, with
                // the short number as its value. SetContactSync reads it back the same way. An
                // existing field for the number is updated rather than added again.
                if (phone.SHORTNUM > 0)
                {
                    UserDefinedField shortNumufi =
                        googleContact.ContactEntry.UserDefinedFields.ToList().FirstOrDefault(x => x.Key == phone.PHONENUM);
                    if (shortNumufi == null)
                    {
                        googleContact.ContactEntry.UserDefinedFields.Add(new UserDefinedField(phone.SHORTNUM.ToString(), phone.PHONENUM));
                    }
                    else
                    {
                        shortNumufi.Value = phone.SHORTNUM.ToString();
                    }
                }
                googleContact.Phonenumbers.Add(googlePhoneNum);
            }

            
            // Emails are rebuilt the same way as phones; only the primary flag and the type are
            // kept with each address.
            googleContact.Emails.Clear();
            foreach (ContactEmail email in contact.EmailList)
            {
                var googleEmail = new Google.GData.Extensions.EMail(email.EMAIL);
                googleEmail.Primary = email.IS_DEFAULT;
                if (email.REL_ID != 3)
                {
                    googleEmail.Rel = ContactRelConvertor.GetGoogleRel(email.REL_ID);
                }
                else
                {
                    googleEmail.Label = email.LABEL;
                }
                googleContact.Emails.Add(googleEmail);
            }

            // Addresses are sent only as one formatted string; no structured parts are filled in.
            googleContact.PostalAddresses.Clear();
            foreach (ContactAddress add in contact.AddressList)
            {
                var googleAddress = new Google.GData.Extensions.StructuredPostalAddress();
                googleAddress.FormattedAddress = add.ADDRESS;
                googleAddress.Primary = add.IS_DEFAULT;
                if (add.REL_ID != 3)
                {
                    googleAddress.Rel = ContactRelConvertor.GetGoogleRel(add.REL_ID);
                }
                else
                {
                    // A custom address with no label gets a fixed default label instead of an
                    // empty one.
                    googleAddress.Label = string.IsNullOrEmpty(add.LABEL) ? "기타" : add.LABEL;
                }
                googleContact.PostalAddresses.Add(googleAddress);
            }

            // URLs are trimmed before sending. For a custom type the label comes from
            // GetGoogleRel(3), not from the site's own label.
            googleContact.ContactEntry.Websites.Clear();
            foreach (ContactWebsite site in contact.WebSiteList)
            {
                var googleWebSite = new Google.GData.Contacts.Website();
                googleWebSite.Href = site.URL.Trim();
                googleWebSite.Primary = site.IS_DEFAULT;
                if (site.REL_ID != 3)
                {
                    googleWebSite.Rel = ContactRelConvertor.GetGoogleRel(site.REL_ID);
                }
                else
                {
                    googleWebSite.Label = ContactRelConvertor.GetGoogleRel(site.REL_ID);
                }
                googleContact.ContactEntry.Websites.Add(googleWebSite);
            }
            // Only contacts that are not yet on Google, on an account whose ID is known, are added
            // to this fixed group in the account's base feed.
            if (string.IsNullOrEmpty(contact.GG_CONTACT_ID) && !string.IsNullOrEmpty(_googleToken.GOOGLE_ID))
            {
                var googleGroup = new GroupMembership();
                googleGroup.HRef = $"http://www.google.com/m8/feeds/groups/{this._googleToken.GOOGLE_ID}/base/6";
                googleContact.GroupMembership.Add(googleGroup);
            }
            return googleContact;

        }

        /// <summary>
        /// Copies a Google entry onto a local contact and sets RequiredSync so PrivateContactSync
        /// saves it. Each list is replaced only when Google has at least one item of that kind, so
        /// an empty Google list leaves the local list as it was.
        /// </summary>
        private void SetContactSync(CALSAFEN.Client.Libs.Models.Contact contact, Google.Contacts.Contact googleContact)
        {

            contact.RequiredSync = true;
            // The Title is used as the full name, not the structured Name that SetGoogleContact
            // writes.
            contact.FULL_NAME = googleContact.Title;
            contact.NICK_NAME = googleContact.ContactEntry.Nickname;

            if (googleContact.Organizations.Count > 0)
            {
                contact.COMPANY = googleContact.Organizations[0].Name;
                contact.POSITION = googleContact.Organizations[0].Title;
            }
            else
            {
                contact.COMPANY = string.Empty;
                contact.POSITION = string.Empty;
            }
            // The memo is overwritten here, before any invalid phone numbers are appended to it
            // below.
            contact.MEMO = googleContact.ContactEntry.Content.Content;
            

            CALSAFEN.Client.Libs.Models.ContactPhoneNum localPhone ;
            // Phone numbers that fail CheckPhoneNum are not lost: each is added to the memo on a
            // new line as "rel:value".
            if (googleContact.Phonenumbers.Count > 0)
            {
                contact.PhoneList = new List<CALSAFEN.Client.Libs.Models.ContactPhoneNum>();
                foreach (var phone in googleContact.Phonenumbers)
                {
                    localPhone = new CALSAFEN.Client.Libs.Models.ContactPhoneNum();
                    if (RegExUtil.CheckPhoneNum(phone.Value))
                    {
                        localPhone.PHONENUM = phone.Value;
                        localPhone.REL_ID = convertRelID(phone.Rel, phone.Label);
                        localPhone.LABEL = phone.Label;
                        localPhone.IS_DEFAULT = phone.Primary;
                        UserDefinedField ufi =
                        googleContact.ContactEntry.UserDefinedFields.FirstOrDefault(x => x.Key == phone.Value);
                        if (ufi != null)
                        {
                            // int.Parse throws on a non-numeric value, and that exception ends the
                            // whole Sync with INNER_EXCEPTION.
                            localPhone.SHORTNUM = int.Parse(ufi.Value);
                        }
                        contact.PhoneList.Add(localPhone);
                    }
                    else
                    {
                        contact.MEMO += Environment.NewLine + string.Format("{0}:{1}", phone.Rel, phone.Value);
                    }
                    
                }
            }

            CALSAFEN.Client.Libs.Models.ContactEmail localEmail;
            if (googleContact.Emails.Count > 0)
            {
                contact.EmailList = new List<CALSAFEN.Client.Libs.Models.ContactEmail>();
                foreach (var email in googleContact.Emails)
                {

                    // Emails that fail CheckEmail are dropped without a trace, unlike invalid
                    // phone numbers.
                    if (RegExUtil.CheckEmail(email.Address))
                    {
                        localEmail = new ContactEmail();
                        localEmail.EMAIL = email.Address;
                        localEmail.REL_ID = convertRelID(email.Rel, email.Label);
                        localEmail.LABEL = email.Label;
                        localEmail.IS_DEFAULT = email.Primary;
                        contact.EmailList.Add(localEmail);
                    }
                }

            }
            CALSAFEN.Client.Libs.Models.ContactAddress localAddress;
            // Addresses are copied without validation.
            if (googleContact.PostalAddresses.Count > 0)
            {
                contact.AddressList = new List<CALSAFEN.Client.Libs.Models.ContactAddress>();
                foreach (var address in googleContact.PostalAddresses)
                {
                    localAddress = new ContactAddress();
                    localAddress.ADDRESS = address.FormattedAddress;
                    localAddress.REL_ID = convertRelID(address.Rel, address.Label);
                    localAddress.LABEL = address.Label;
                    localAddress.IS_DEFAULT = address.Primary;
                    contact.AddressList.Add(localAddress);
                }

            }

            CALSAFEN.Client.Libs.Models.ContactWebsite localWebSite;
            if (googleContact.ContactEntry.Websites.Count > 0)
            {
                contact.WebSiteList = new List<CALSAFEN.Client.Libs.Models.ContactWebsite>();
                foreach (var webSite in googleContact.ContactEntry.Websites)
                {
                    localWebSite = new ContactWebsite();
                    localWebSite.URL = webSite.Href;
                    // Websites have no local label; their type comes from the rel, or from the
                    // label when the rel is empty.
                    localWebSite.REL_ID = convertRelID(webSite.Rel, webSite.Label, true);
                    localWebSite.IS_DEFAULT = webSite.Primary;
                    contact.WebSiteList.Add(localWebSite);
                }
            }
        }

        /// <summary>
        /// Google wins when the local contact was never modified or was modified before Google's
        /// update time. Otherwise the local version is kept for GoogleContactSync to push.
        /// </summary>
        private void updateSyncContact(CALSAFEN.Client.Libs.Models.Contact contact, Google.Contacts.Contact googleContact)
        {
            if (contact.MODDATE == null || contact.MODDATE < googleContact.Updated){

                SetContactSync(contact, googleContact);
            }
        }
        /// <summary>
        /// Turns a Google rel or label into a local type code, with 3 meaning a custom label. For
        /// websites, the rel is used if present, else the label. For other kinds, any label makes
        /// the result 3: a phone with label "Car" gives 3, while a phone with only a rel is mapped
        /// through EnumFromString.
        /// </summary>
        private int convertRelID(string rel, string label, bool isWebsite = false)
        {
            int relID = 3;
            if (isWebsite)
            {
                if (string.IsNullOrEmpty(rel))
                {
                    relID = (int)ContactRelConvertor.EnumFromString(label, isWebsite);
                }
                else { 
                    relID = (int)ContactRelConvertor.EnumFromString(rel, isWebsite);
                }
            }
            else if (string.IsNullOrEmpty(label))
            {
                relID = (int) ContactRelConvertor.EnumFromString(rel, false);
            }
            return relID;
        }

        #region contact async
        /// <summary>
        /// Checks the token on every call, so each helper it returns is built from a token that was
        /// current at that moment. The methods below call it once per Google operation.
        /// </summary>
        private GoogleContactHelper GetGoogleContactHelper()
        {
            CheckGoogleToken();
            return new GoogleContactHelper(_googleToken);
        }
        /// <summary>
        /// Saves a contact locally and, when googleSync is set, also updates it on Google, or
        /// creates it there if it has no Google ID. Google errors are logged and swallowed, so the
        /// local save always runs.
        /// </summary>
        public async Task ModifyContact(CALSAFEN.Client.Libs.Models.Contact contact, bool googleSync)
        {
            CheckGoogleToken();
            await Task.Factory.StartNew(() =>
            {
                
                if (googleSync)
                {
                    Google.Contacts.Contact googleContact = null;
                    try
                    {
                        // An existing Google ID means update; a contact that Google no longer has
                        // is left as it is there.
                        if (!string.IsNullOrWhiteSpace(contact.GG_CONTACT_ID))
                        {
                            googleContact = GetGoogleContactHelper().GetContact(contact.GG_CONTACT_ID);
                            if (googleContact != null)
                            {
                                SetGoogleContact(contact, googleContact);
                                GetGoogleContactHelper().ModifyContact(googleContact);
                            }

                        }
                        else
                        {
                            // A contact with no Google ID is created on Google and the new ID is
                            // stored both on the object and in its row.
                            googleContact = new Google.Contacts.Contact();
                            SetGoogleContact(contact, googleContact);
                            Google.Contacts.Contact newContact = GetGoogleContactHelper().RegistContact(googleContact);

                            if (newContact != null)
                            {
                                contact.GG_CONTACT_ID = newContact.Self.Split('/').Last();
                                _contactDBService.SetGoogleContactID(contact._ID, contact.GG_CONTACT_ID);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
                    }
                }
                // Runs whether the Google step worked or not, so a failed Google call still leaves
                // the local change saved.
                _contactDBService.ModifyContact(contact);
            });

        }
        /// <summary>
        /// Inserts a contact locally, trying Google first so the new Google ID can be saved with
        /// the row. If the Google create throws, ModifyContact is called after the insert to try
        /// again.
        /// </summary>
        public async Task RegistContact(CALSAFEN.Client.Libs.Models.Contact contact, bool googleSync)
        {
            CheckGoogleToken();
            // The lambda is async, so StartNew returns a nested task; Unwrap makes the await wait
            // for the inner work and surface its exceptions.
            await Task.Factory.StartNew(async () =>
            {
                bool isGoogleRegistered = false;
                if (googleSync)
                {


                    Google.Contacts.Contact googleContact = new Google.Contacts.Contact();

                    try
                    {
                        SetGoogleContact(contact, googleContact);
                        Google.Contacts.Contact newContact = GetGoogleContactHelper().RegistContact(googleContact);


                        // A null result still counts as registered below, so no retry is made in
                        // that case.
                        if (newContact != null)
                        {
                            contact.GG_CONTACT_ID = newContact.Self.Split('/').Last();
                        }
                        isGoogleRegistered = true;
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
                    }
                }
                try
                {
                    contact._ID = _contactDBService.Regist(contact);
                    // The retry goes through ModifyContact, which sees no Google ID and creates
                    // the contact. It runs only after Regist has set _ID, so SetGoogleContactID
                    // hits the new row.
                    if (googleSync && !isGoogleRegistered)
                        await ModifyContact(contact, googleSync);
                }
                catch (Exception ex)
                {
                    Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
                    // A failed local insert is logged and rethrown to the awaiting caller, unlike
                    // the Google errors above.
                    throw;
                }


            }).Unwrap();
        }
        /// <summary>
        /// Runs on the calling thread. With googleSync, it deletes the Google contact if it exists
        /// and then the local row. If any step throws, SetRemoveFlag is called instead, so the row
        /// is not deleted. Without googleSync, only SetRemoveFlag is called.
        /// </summary>
        public void RemoveContact(long contactID, string googleID, bool googleSync)
        {
            bool isRemoved = false;
            if (googleSync)
            {
                try
                {
                    if (!string.IsNullOrWhiteSpace(googleID))
                    {
                        Google.Contacts.Contact googleContact = GetGoogleContactHelper().GetContact(googleID);
                        if (googleContact != null)
                        {
                            GetGoogleContactHelper().RemoveContact(googleContact);
                        }
                    }
                    // Runs only after the Google delete succeeded, or when there was nothing to
                    // delete on Google.
                    _contactDBService.RemoveContact(contactID);
                    isRemoved = true;
                }
                catch (Exception ex)
                {
                    Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
                }
                finally
                {
                    // The finally block calls SetRemoveFlag on every failure path, including a
                    // failed local delete after Google already removed the contact.
                    if (!isRemoved)
                    {
                        _contactDBService.SetRemoveFlag(contactID);
                    }
                }
            }
            else
            {
                _contactDBService.SetRemoveFlag(contactID);
            }
        }
        #endregion
        #region group async
        /// <summary>
        /// Renames a group on Google when it has a Google ID, then always saves it locally. A group
        /// with no Google ID is not created on Google here.
        /// </summary>
        public async Task ModifyGroup(CALSAFEN.Client.Libs.Models.ContactGroup group, bool googleSync)
        {
            await Task.Factory.StartNew(() =>
            {
                if (googleSync)
                {
                    if (!string.IsNullOrWhiteSpace(group.GG_GROUP_ID))
                    {
                        try
                        {
                            Google.Contacts.Group googleGroup = GetGoogleContactHelper().GetGroup(group.GG_GROUP_ID);
                            if (googleGroup != null)
                            {
                                googleGroup.Title = group.GROUP_NAME;
                                GetGoogleContactHelper().ModifyGroup(googleGroup);
                            }

                        }
                        catch (Exception ex)
                        {
                            Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
                        }
                    }
                }
                // Reached even when the Google call failed, since that error is only logged.
                _groupDBService.ModifyGroup(group);
            });

        }
        /// <summary>
        /// Creates the group on Google first, so the returned ID is stored with the new row. On
        /// failure the row is saved with no Google ID.
        /// </summary>
        public void RegistGroup(CALSAFEN.Client.Libs.Models.ContactGroup group, bool googleSync)
        {
            if (googleSync)
            {
                try
                {
                    Google.Contacts.Group googleGroup = GetGoogleContactHelper().RegistGroup(group.GROUP_NAME);

                    if (googleGroup != null)
                    {
                        group.GG_GROUP_ID = googleGroup.Self.Split('/').Last();
                    }

                }
                catch (Exception ex)
                {
                    Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
                }
            }
            // Runs on every path, so a group with no Google ID may be saved; GoogleGroupSync
            // creates such groups on Google when it sees them as modified.
            _groupDBService.RegistGroup(group);
        }
        /// <summary>
        /// Removes each group the same way RemoveContact removes a contact. Groups with _ID 0 are
        /// skipped, since they have no saved row.
        /// </summary>
        public void RemoveGroup(IEnumerable<CALSAFEN.Client.Libs.Models.ContactGroup> groupList, bool googleSync)
        {
            bool isRemoved = false;
            foreach (var group in groupList)
            {
                if (group._ID != 0)
                {
                    // Reset for each group, so one group's result does not affect the next.
                    isRemoved = false;
                    if (googleSync)
                    {
                        try
                        {
                            if (!string.IsNullOrEmpty(group.GG_GROUP_ID))
                            {
                                Google.Contacts.Group googleGroup = GetGoogleContactHelper().GetGroup(group.GG_GROUP_ID);
                                if (googleGroup != null)
                                {
                                    GetGoogleContactHelper().RemoveGroup(googleGroup);
                                }
                            }
                            _groupDBService.RemoveGroup(group._ID);
                            isRemoved = true;
                        }
                        catch (Exception ex)
                        {
                            Logger.WriteErrorLog(this.GetType(), ex.Message, ex);
                        }
                        // Any failure in the Google delete or the local delete leads here, and the
                        // group is passed to RemoveFlag instead of being deleted.
                        if (!isRemoved) {
                            _groupDBService.RemoveFlag(group._ID);
                        }

                    }
                    else
                    {
                        // Without Google sync, every group is only passed to RemoveFlag.
                        _groupDBService.RemoveFlag(group._ID);
                    }

                }
            }

        }
        #endregion
        #endregion
    }
}
