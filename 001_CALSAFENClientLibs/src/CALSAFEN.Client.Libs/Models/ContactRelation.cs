/*
 * Plain record of a relation id, its name and a GUBUN value.
 */
namespace CALSAFEN.Client.Libs.Models
{
    public class ContactRelation
    {
        public int REL_ID { get; set; }
        public string REL_NAME { get; set; }
        public int GUBUN { get; set; }
    }
}
