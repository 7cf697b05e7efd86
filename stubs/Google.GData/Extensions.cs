// Stand-in for Google.GData.Extensions (the Google GData client library is not served by any registry).
namespace Google.GData.Extensions
{
    public class Name
    {
        public string FullName { get; set; }
        public string GivenName { get; set; }
    }

    public class Organization
    {
        public string Name { get; set; }
        public string Title { get; set; }
        public string Rel { get; set; }
    }

    public class PhoneNumber
    {
        public string Value { get; set; }
        public bool Primary { get; set; }
        public string Rel { get; set; }
        public string Label { get; set; }
    }

    public class EMail
    {
        public EMail(string address)
        {
            Address = address;
        }

        public string Address { get; set; }
        public bool Primary { get; set; }
        public string Rel { get; set; }
        public string Label { get; set; }
    }

    public class StructuredPostalAddress
    {
        public string FormattedAddress { get; set; }
        public bool Primary { get; set; }
        public string Rel { get; set; }
        public string Label { get; set; }
    }
}
