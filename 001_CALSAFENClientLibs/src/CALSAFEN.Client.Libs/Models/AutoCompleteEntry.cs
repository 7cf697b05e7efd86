/*
 * Pairs a display name with the keywords it can be matched on, and ToString yields the name so the
 * entry shows as that name.
 */
namespace CALSAFEN.Client.Libs.Models
{
    public class AutoCompleteEntry
    {
        private string[] keywordStrings;
        private string displayString;

        public string[] KeywordStrings
        {
            get
            {
                // With no keywords given, the display name becomes the only keyword; the array is
                // cached so later reads return the same one.
                if (this.keywordStrings == null || this.keywordStrings.Length == 0)
                {
                    this.keywordStrings = new string[] { this.displayString };
                }
                return this.keywordStrings;
            }
        }

        public string DisplayName { get => displayString; set => displayString = value; }

        public AutoCompleteEntry(string name, params string[] keywords)
        {
            displayString = name;
            keywordStrings = keywords;
        }

        public override string ToString()
        {
            return displayString;
        }
    }

}
