/*
 * Holds a company's identifier and name.
 */
namespace CALSAFEN.Client.Libs.Models
{
    public class Company
    {
        public string COID { get; set; }
        public string NAME { get; set; }
        public Company()
        {
        }
    }
}
