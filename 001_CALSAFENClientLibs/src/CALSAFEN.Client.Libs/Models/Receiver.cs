/*
 * Holds a receiver's ID, phone and name. Copy duplicates only those three fields, so a copy's
 * IsChecked starts false.
 */
using CALSAFEN.Client.Libs.Common;
using Newtonsoft.Json;

namespace CALSAFEN.Client.Libs.Models
{
    public class Receiver
    {
        public long ID { get; set; }
        public string PHONE { get; set; }
        public string NAME { get; set; }

        /// <summary>
        /// IsChecked and DisplayText are left out of Json.NET serialization.
        /// </summary>
        [JsonIgnore]
        public bool IsChecked { get; set; }
        [JsonIgnore]
        public string DisplayText { get { return string.Format("{0} {1}", NAME, PHONE); } }

        public Receiver Copy()
        {
            return new Receiver() { ID = this.ID, PHONE = this.PHONE, NAME = this.NAME };
        }
    }
}
