/*
 * Simple pair of a display Text string and a Value string.
 */
namespace CALSAFEN.Client.Libs.Models
{
    public class ListItem
    {
        public string Text { get; set; }
        public string Value { get; set; }
    }
}
