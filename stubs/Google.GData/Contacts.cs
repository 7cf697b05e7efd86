// Stand-in for Google.GData.Contacts and Google.Contacts (the Google GData client library is not served by any registry).
// ContactsRequest keeps the account's contacts and groups in memory, so insert, query, update and delete really work.
using Google.GData.Client;
using Google.GData.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Google.GData.Contacts
{
    public class UserDefinedField
    {
        public UserDefinedField(string value, string key)
        {
            Value = value;
            Key = key;
        }

        public string Key { get; set; }
        public string Value { get; set; }
    }

    public class Website
    {
        public string Href { get; set; }
        public bool Primary { get; set; }
        public string Rel { get; set; }
        public string Label { get; set; }
    }

    public class GroupMembership
    {
        public string HRef { get; set; }
    }

    public class ContactEntry
    {
        public string Nickname { get; set; }
        public AtomContent Content { get; set; } = new AtomContent();
        public List<UserDefinedField> UserDefinedFields { get; } = new List<UserDefinedField>();
        public List<Website> Websites { get; } = new List<Website>();
    }

    public class FeedQuery
    {
        public DateTime StartDate { get; set; }
        public bool ShowDeleted { get; set; }
        public int StartIndex { get; set; } = 1;
        public int NumberOfResults { get; set; } = 25;
    }

    public class ContactsQuery : FeedQuery { }

    public class GroupsQuery : FeedQuery { }
}

namespace Google.Contacts
{
    using Google.GData.Contacts;

    public class Contact : Entry
    {
        public Name Name { get; set; }
        public ContactEntry ContactEntry { get; } = new ContactEntry();
        public string Content
        {
            get { return ContactEntry.Content.Content; }
            set { ContactEntry.Content.Content = value; }
        }
        public List<Organization> Organizations { get; } = new List<Organization>();
        public List<PhoneNumber> Phonenumbers { get; } = new List<PhoneNumber>();
        public List<EMail> Emails { get; } = new List<EMail>();
        public List<StructuredPostalAddress> PostalAddresses { get; } = new List<StructuredPostalAddress>();
        public List<GroupMembership> GroupMembership { get; } = new List<GroupMembership>();
    }

    public class Group : Entry
    {
        public string SystemGroup { get; internal set; }
    }

    public class Feed<T>
    {
        public Feed(IEnumerable<T> entries)
        {
            Entries = entries;
        }

        public IEnumerable<T> Entries { get; private set; }
    }

    /// <summary>
    /// The account's contacts and groups, in memory. Deleted entries stay as tombstones for ShowDeleted queries.
    /// </summary>
    public class ContactsRequest
    {
        private static readonly object _lock = new object();
        /// <summary>
        /// One static list serves every ContactsRequest whatever its credentials, starting with
        /// only the My Contacts system group and lasting no longer than the process, whereas the
        /// library reads and writes the account's data at Google.
        /// </summary>
        private static readonly List<Entry> _entries = new List<Entry>
        {
            new Group { Self = Uri("groups", "6"), Title = "System Group: My Contacts", SystemGroup = "Contacts", Updated = DateTime.Now }
        };

        public ContactsRequest(RequestSettings settings)
        {
            if (settings.OAuth2Parameters == null || string.IsNullOrEmpty(settings.OAuth2Parameters.AccessToken))
                throw new InvalidCredentialsException("Invalid credentials");
        }

        public Feed<Contact> GetContacts(ContactsQuery query)
        {
            return new Feed<Contact>(Query<Contact>(query));
        }

        public Feed<Group> GetGroups(GroupsQuery query)
        {
            return new Feed<Group>(Query<Group>(query));
        }

        /// <summary>
        /// The entry whose id is the last segment of the uri; null when there is none.
        /// </summary>
        public T Retrieve<T>(Uri uri) where T : Entry
        {
            var id = uri.Segments.Last();
            lock (_lock)
            {
                return _entries.OfType<T>().FirstOrDefault(x => !x.Deleted && x.Self.EndsWith("/" + id));
            }
        }

        public T Insert<T>(Uri feedUri, T entry) where T : Entry
        {
            lock (_lock)
            {
                // The stub gives an id to the very object passed in, stamps it and returns it,
                // ignoring feedUri; the library posts the entry to that feed and returns a new
                // entry parsed from the server's reply.
                entry.Self = Uri(entry is Group ? "groups" : "contacts", Guid.NewGuid().ToString("N").Substring(0, 16));
                Stamp(entry);
                _entries.Add(entry);
                return entry;
            }
        }

        public T Update<T>(T entry) where T : Entry
        {
            lock (_lock)
            {
                var index = _entries.FindIndex(x => x.Self == entry.Self && !x.Deleted);
                if (index < 0) throw new ArgumentException("entry not found: " + entry.Self);
                Stamp(entry);
                _entries[index] = entry;
                return entry;
            }
        }

        public void Delete<T>(T entry) where T : Entry
        {
            lock (_lock)
            {
                var stored = _entries.FirstOrDefault(x => x.Self == entry.Self && !x.Deleted);
                if (stored == null) throw new ArgumentException("entry not found: " + entry.Self);
                stored.Deleted = true;
                stored.Updated = DateTime.Now;
            }
        }

        private static List<T> Query<T>(FeedQuery query) where T : Entry
        {
            lock (_lock)
            {
                return _entries.OfType<T>()
                    .Where(x => x.Updated > query.StartDate && (query.ShowDeleted || !x.Deleted))
                    .Skip(query.StartIndex - 1).Take(query.NumberOfResults).ToList();
            }
        }

        private static void Stamp(Entry entry)
        {
            var contact = entry as Contact;
            if (contact != null && contact.Name != null)
                contact.Title = contact.Name.FullName;
            entry.Updated = DateTime.Now;
        }

        private static string Uri(string feed, string id)
        {
            return string.Format("http://www.google.com/m8/feeds/{0}/{1}/base/{2}", feed, OAuthUtil.ACCOUNT, id);
        }
    }
}
