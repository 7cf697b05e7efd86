/*
 * Plain data holder pairing a name, an age and a mail string, built either empty or with all three
 * values at once.
 */
namespace CALSAFEN.Client.Libs.Models
{
    public class CallHistoryEntry
    {
        public string Name { get; set; }
        public int Age { get; set; }
        public string Mail { get; set; }

        public CallHistoryEntry() { }

        public CallHistoryEntry(string name, int age, string mail)
        {
            this.Name = name;
            this.Age = age;
            this.Mail = mail;
        }
    }
}
