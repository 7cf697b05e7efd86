/*
 * Plain code and name pair; the only constructor takes both values, so there is no parameterless
 * creation.
 */
namespace CALSAFEN.Client.Libs.Models
{
    public class CountryEntry
    {
        public string Code { get; set; }
        public string Name { get; set; }

        public CountryEntry(string code, string name)
        {
            this.Code = code;
            this.Name = name;
        }

    }
}
