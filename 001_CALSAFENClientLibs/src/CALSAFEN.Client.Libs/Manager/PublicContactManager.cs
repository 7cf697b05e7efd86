/*
 * Downloads public contacts from the CRM service into the local store page by page, and reports at
 * most one result per run. ContactSync clears stored public contacts and asks for groups.
 * GroupReceive stores missing groups and asks for page 1. ContactReceive stores each page and
 * requests the next only after that, so pages arrive one at a time. With a sync date, pages go to
 * public contacts and are merged into contacts after the last page; without one, they become
 * contacts directly.
 */
using CALSAFEN.Client.Libs.Common;
using CALSAFEN.Client.Libs.CRMService;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Service;
using CALSAFEN.Client.Libs.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CALSAFEN.Client.Libs.Manager
{
    public class PublicContactManager
    {
        /// <summary>
        /// Built on the first read of Instance; since the constructor is private, every caller
        /// shares this one paging state.
        /// </summary>
        static Lazy<PublicContactManager> lazyInstance= new Lazy<PublicContactManager>(()=>new PublicContactManager());

        CALSAFEN.Client.Libs.CRMService.PublicContactService _contactService;

        ContactService _dbService;

        ContactGroupService _groupService;

        /// <summary>
        /// Read only from page 1's response; later pages don't change it.
        /// </summary>
        int _totalPage;

        /// <summary>
        /// 1-based number of the page last requested, compared with _totalPage to decide when the
        /// run ends.
        /// </summary>
        int _requestPage;

        /// <summary>
        /// Null means a full first sync; a value switches ContactReceive to incremental handling
        /// and is sent as yyyy-MM-dd.
        /// </summary>
        DateTime? _syncDate;

        /// <summary>
        /// Guards RaiseSyncCompleted so a run reports at most once, even if a later page or error
        /// raises again; ContactSync resets it.
        /// </summary>
        bool _calledSyncCompleted = false;

        /// <summary>
        /// A public delegate field, not an event; if nothing is attached, the result is only logged
        /// and the guard stays unset.
        /// </summary>
        public EventHandler<ContactSyncResponse> SyncCompleted;

        private PublicContactManager()
        {
            _contactService = new CRMService.PublicContactService();
            _dbService = new ContactService();
            _groupService = new ContactGroupService();
            _contactService.ResponseReceived += ContactReceive;
            _contactService.GroupResponseReceived += GroupReceive;
        }

        private void RaiseSyncCompleted(ContactSyncResponse response)
        {
            Logger.WriteDebugLog(GetType(), $"{_totalPage}:{_requestPage} - {response.Result}");
            if (SyncCompleted != null && !_calledSyncCompleted)
            {
                _calledSyncCompleted = true;
                SyncCompleted(this, response);
            }
        }

        public static PublicContactManager Instance
        {
            get { return lazyInstance.Value; }
        }

        public void ContactSync(DateTime? date)
        {
            _calledSyncCompleted = false;
            _dbService.RemovePublicContacts();
            _requestPage = 1;
            _syncDate = date;
            string cDate = _syncDate.HasValue ? _syncDate.Value.ToString("yyyy-MM-dd") : string.Empty;
           
            // Contact paging starts only from GroupReceive, once groups are stored.
            _contactService.RequestGroup(cDate);
        }

        private void Request(int page)
        {
            string cDate = _syncDate.HasValue ? _syncDate.Value.ToString("yyyy-MM-dd") : string.Empty;
            // Asks for 30 contacts per page.
            _contactService.Request(cDate, 30, page);
        }

        private void ContactReceive(object sender, ContactResponse response)
        {
            string errorMsg = string.Empty;
            if (response.SVC_RT.Equals("0000"))
            {
                // Zero pages ends the run as NO_DATA without storing anything.
                if (_requestPage.Equals(1))
                {
                    _totalPage = response.TOTAL_PAGE;
                    if (_totalPage.Equals(0))
                    {
                        RaiseSyncCompleted(new ContactSyncResponse { Result = EnumVars.CONTACT_SYNC_RESULT.NO_DATA });
                        return;
                    }
                }

                if (_syncDate.HasValue)
                {
                    errorMsg=_dbService.RegistPublicContacts(response.DATAS);
                }
                else
                {
                    errorMsg = FirstContactSync(response.DATAS);
                }
                
                // For example, with TOTAL_PAGE 3 this fires on page 3, and the block below then
                // sends no page 4 because 3 is not below 3.
                if (_requestPage.Equals(_totalPage) && string.IsNullOrEmpty(errorMsg))
                {
                    ContactSyncResponse fResponse = null;
                    if (_syncDate.HasValue)
                    {
                        fResponse = Sync();
                    }
                    else
                    {
                        fResponse = new ContactSyncResponse { Result =EnumVars.CONTACT_SYNC_RESULT.OK};
                    }

                    SettingService service = new SettingService();
                    // The stored sync date is updated only when the result is OK.
                    if (fResponse.Result == EnumVars.CONTACT_SYNC_RESULT.OK) service.ModifySyncDate(false, DateTime.Now);
                    RaiseSyncCompleted(fResponse);
                }
                if (string.IsNullOrEmpty(errorMsg))
                {
                    if (_requestPage < _totalPage)
                    {
                        ++_requestPage;
                        Request(_requestPage);
                    }
                }
                else
                {
                    // A storing error stops paging and reports INNER_EXCEPTION with the failing
                    // step's message.
                    RaiseSyncCompleted(new ContactSyncResponse {Result = EnumVars.CONTACT_SYNC_RESULT.INNER_EXCEPTION, Message=errorMsg });
                    return;
                }
            }
            else if (response.SVC_RT == "9999")
            {
                OnServerException();
            }
        }

        /// <summary>
        /// Runs after every page of an incremental run is stored and merges the pending public
        /// contacts into contacts; any exception becomes an INNER_EXCEPTION result instead of
        /// propagating.
        /// </summary>
        ContactSyncResponse Sync()
        {
            ContactSyncResponse result = new ContactSyncResponse();
            try
            {
                List<Contact> _contactList = _dbService.GetSyncPublicContactList();
                _dbService.SyncContactByPublicContact(_contactList);
                result.Result = EnumVars.CONTACT_SYNC_RESULT.OK;
            }
            catch (Exception ex)
            {
                result.Result = EnumVars.CONTACT_SYNC_RESULT.INNER_EXCEPTION;
                result.Message = ex.Message;
                Logger.WriteErrorLog(GetType(), ex.Message, ex);
            }
            return result;
        }

        /// <summary>
        /// Keeps only contacts with at least one number that CheckPhoneNum accepts. Returns an
        /// empty string on success or the exception message, which ContactReceive treats as
        /// failure.
        /// </summary>
        private string FirstContactSync(List<PublicContact> pubContactList)
        {
            string sResult = string.Empty;
            List<Contact> contactList = new List<Models.Contact>();
            try
            {
                foreach (PublicContact item in pubContactList)
                {
                    Contact contact = item.GenerateContact();
                    if (contact.PhoneList.Count != 0)
                    {
                        if (contact.PhoneList.Any(x => RegExUtil.CheckPhoneNum(x.PHONENUM)))
                        {
                            contactList.Add(contact);
                        }
                    }
                }
                _dbService.RegistContactList(contactList, true);
            }
            catch (Exception ex)
            {
                sResult = ex.Message;
                Logger.WriteErrorLog(GetType(), ex.Message, ex);
            }

            return sResult;
        }

        private void OnServerException()
        {
            ContactSyncResponse response = new ContactSyncResponse();
            response.Result = EnumVars.CONTACT_SYNC_RESULT.SERVER_INNER_EXCEPTION;
            response.Message = "SERVER RETURN 9999";
            RaiseSyncCompleted(response);
        }

       
        /// <summary>
        /// Groups not yet stored are registered before page 1 is requested; a 9999 code ends the
        /// run as a server error.
        /// </summary>
        private void GroupReceive(object sender, ContactGroupResponse response)
        {
            if (response.SVC_RT.Equals("0000"))
            {
                _groupService.RegistGroupsNotExist(response.DATAS);
                Request(1);
            }
            else if (response.SVC_RT.Equals("9999"))
            {
                OnServerException();
            }
        }

    }
}
