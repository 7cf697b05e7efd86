/*
 * Plain record of one URL tied to a contact through CONTACT_ID, with relation fields, a label and
 * a default flag.
 */
namespace CALSAFEN.Client.Libs.Models
{
    public class ContactWebsite
    {
        public long ID { get; set; }
        public long CONTACT_ID { get; set; }
        public string URL { get; set; }
        public int REL_ID { get; set; }
        public string REL_NAME { get; set; }
        public bool IS_DEFAULT { get; set; }
        public string LABEL { get; set; }
    }
}
