/*
 * Profile record whose lower-case, underscore property names match the field names of a JSON user
 * info response one to one.
 */
namespace CALSAFEN.Client.Libs.Models
{
    public class GoogleUserInfo
    {
        public string id { get; set; }
        public string email { get; set; }
        public bool verified_email { get; set; }
        public string name { get; set; }
        public string given_name { get; set; }
        public string family_name { get; set; }
        public string link { get; set; } //google plus url
        public string picture { get; set; }
        public string gender { get; set; }        
    }
}
