/*
 * Token record holding access and refresh token strings, an expiry time and an account id.
 */
using System;

namespace CALSAFEN.Client.Libs.Models
{
    public class GoogleToken
    {
        public string ACCESS_TOKEN { get; set; }
        public string REFRESH_TOKEN { get; set; }
        public DateTime EXPIRE_DATE { get; set; }
        public string GOOGLE_ID { get; set; }
    }
}
