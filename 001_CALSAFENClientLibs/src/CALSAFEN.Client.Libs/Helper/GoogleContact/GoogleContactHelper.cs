/*
 * Talks to the Google Contacts feed through the GData client: OAuth2 authorization and token
 * exchange, then paged listing, fetching, creating, updating and deleting of contact groups and
 * contacts. All calls share one OAuth2Parameters object built from the client id and secret in
 * ConfigReader. The token constructor or GetAccessToken fills in the tokens, and every request
 * method builds a fresh ContactsRequest from that object, so tokens set later apply to all
 * following calls. Paged queries go through SetQuery, which fixes the page size and switches to
 * incremental sync when a minimum update time is given.
 */
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Util;
using Google.Contacts;
using Google.GData.Client;
using Google.GData.Contacts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CALSAFEN.Client.Libs.Helper.GoogleContact
{
    /// <summary>
    /// 구글 주소록 (GData Contacts API v3) 연동
    /// </summary>
    public class GoogleContactHelper
    {
        private const string APPLICATION_NAME = "CALSAFEN";

        private const string SCOPE = "https://www.google.com/m8/feeds/ https://www.googleapis.com/auth/userinfo.email";

        private const string REDIRECT_URI = "urn:ietf:wg:oauth:2.0:oob";

        /// <summary>
        /// Entries per page; SetQuery derives each page's start index from it.
        /// </summary>
        private const int PAGE_SIZE = 100;

        private readonly OAuth2Parameters _parameters;

        public GoogleContactHelper()
        {
            _parameters = new OAuth2Parameters()
            {
                ClientId = ConfigReader.GOOGLE_CLIENT_ID,
                ClientSecret = ConfigReader.GOOGLE_CLIENT_SECRET,
                RedirectUri = REDIRECT_URI,
                Scope = SCOPE
            };
        }

        /// <summary>
        /// Takes stored tokens so requests can run without a new authorization round; the client
        /// settings come from the parameterless constructor chained first.
        /// </summary>
        public GoogleContactHelper(GoogleToken token) : this()
        {
            _parameters.AccessToken = token.ACCESS_TOKEN;
            _parameters.RefreshToken = token.REFRESH_TOKEN;
            _parameters.TokenExpiry = token.EXPIRE_DATE;
        }

        public string GetAuthUrl()
        {
            return OAuthUtil.CreateOAuth2AuthorizationUrl(_parameters);
        }

        /// <param name="isRefresh">true 이면 code 는 refresh token</param>
        public OAuth2Parameters GetAccessToken(bool isRefresh, string code)
        {
            // Both branches write into the shared _parameters and return that same object, so the
            // caller's result and this helper's later requests see the same tokens.
            if (isRefresh)
            {
                _parameters.RefreshToken = code;
                OAuthUtil.RefreshAccessToken(_parameters);
            }
            else
            {
                _parameters.AccessCode = code;
                OAuthUtil.GetAccessToken(_parameters);
            }
            return _parameters;
        }

        public GoogleUserInfo GetUserInfo(string accessToken)
        {
            return JsonConvert.DeSerializeObject<GoogleUserInfo>(OAuthUtil.GetUserInfo(accessToken));
        }

        public List<Group> GetGroupList(DateTime? updatedMin, int page)
        {
            var query = new GroupsQuery();
            SetQuery(query, updatedMin, page);
            // Only the entries of the requested page are returned, not the whole feed.
            return CreateRequest().GetGroups(query).Entries.ToList();
        }

        public Group GetGroup(string googleGroupId)
        {
            return CreateRequest().Retrieve<Group>(new Uri("https://www.google.com/m8/feeds/groups/default/full/" + googleGroupId));
        }

        public Group RegistGroup(string title)
        {
            return CreateRequest().Insert(new Uri("https://www.google.com/m8/feeds/groups/default/full"), new Group() { Title = title });
        }

        public void ModifyGroup(Group group)
        {
            // Only the entry is passed, so the group to change is identified by the entry itself,
            // which should be one fetched from the service; RemoveGroup, ModifyContact and
            // RemoveContact work the same way.
            CreateRequest().Update(group);
        }

        public void RemoveGroup(Group group)
        {
            CreateRequest().Delete(group);
        }

        /// <param name="showDeleted">false 이어도 updatedMin 이 있으면 삭제된 연락처를 포함한다</param>
        public List<Google.Contacts.Contact> GetContactList(DateTime? updatedMin, int page, bool showDeleted)
        {
            var query = new ContactsQuery();
            SetQuery(query, updatedMin, page);
            // The OR only adds: showDeleted false never clears the ShowDeleted that SetQuery turns
            // on when updatedMin is given.
            query.ShowDeleted |= showDeleted;
            return CreateRequest().GetContacts(query).Entries.ToList();
        }

        public Google.Contacts.Contact GetContact(string googleContactId)
        {
            return CreateRequest().Retrieve<Google.Contacts.Contact>(new Uri("https://www.google.com/m8/feeds/contacts/default/full/" + googleContactId));
        }

        public Google.Contacts.Contact RegistContact(Google.Contacts.Contact contact)
        {
            return CreateRequest().Insert(new Uri("https://www.google.com/m8/feeds/contacts/default/full"), contact);
        }

        public void ModifyContact(Google.Contacts.Contact contact)
        {
            CreateRequest().Update(contact);
        }

        public void RemoveContact(Google.Contacts.Contact contact)
        {
            CreateRequest().Delete(contact);
        }

        private ContactsRequest CreateRequest()
        {
            // A new request is built per call, so it always carries the tokens currently in
            // _parameters.
            return new ContactsRequest(new RequestSettings(APPLICATION_NAME, _parameters));
        }

        private static void SetQuery(FeedQuery query, DateTime? updatedMin, int page)
        {
            query.NumberOfResults = PAGE_SIZE;
            // Pages and the feed's start index are both 1-based: page 1 starts at 1, page 3 at
            // 201; page 0 or less gives a start index below 1.
            query.StartIndex = (page - 1) * PAGE_SIZE + 1;
            if (updatedMin != null)
            {
                query.StartDate = updatedMin.Value;
                // With a minimum update time the query becomes incremental, returning entries
                // changed since then and, through ShowDeleted, deleted ones as well.
                query.ShowDeleted = true;
            }
        }
    }
}
