/*
 * Named event record carrying up to ten free-form string parameters. Only the name and the first
 * parameter must be passed; the others default to null.
 */
namespace CALSAFEN.Client.Libs.Models
{
    public class EventLog
    {
        /// <summary>
        /// The constructor does not set ID, so it stays 0 until assigned.
        /// </summary>
        public int ID { get; set; }
        public string Name { get; set; }
        public string Parameter1 { get; set; }
        public string Parameter2 { get; set; }
        public string Parameter3 { get; set; }
        public string Parameter4 { get; set; }
        public string Parameter5 { get; set; }
        public string Parameter6 { get; set; }
        public string Parameter7 { get; set; }
        public string Parameter8 { get; set; }
        public string Parameter9 { get; set; }
        public string Parameter10 { get; set; }

        /// <summary>
        /// Each argument goes into the matching property in order. For example, ("x", "a", "b",
        /// "c") sets Parameter1 to Parameter3 and leaves Parameter4 through Parameter10 null.
        /// Parameter1 must be passed but may itself be null.
        /// </summary>
        public EventLog(string name, string parameter1, string parameter2 = null, string parameter3 = null, string parameter4 = null, string parameter5 = null, string parameter6 = null, string parameter7 = null, string parameter8 = null, string parameter9 = null, string parameter10 = null)
        {
            this.Name = name;
            this.Parameter1 = parameter1;
            this.Parameter2 = parameter2;
            this.Parameter3 = parameter3;
            this.Parameter4 = parameter4;
            this.Parameter5 = parameter5;
            this.Parameter6 = parameter6;
            this.Parameter7 = parameter7;
            this.Parameter8 = parameter8;
            this.Parameter9 = parameter9;
            this.Parameter10 = parameter10;
        }
    }
}
