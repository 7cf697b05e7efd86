/*
 * Holds a time window and phone number, with an integer flag also exposed as a bool.
 */
using CALSAFEN.Client.Libs.Common;
using Newtonsoft.Json;
using System;

namespace CALSAFEN.Client.Libs.Models
{
    public class TransCall
    {
        public int IS_ACTIVE { get; set; }
        /// <summary>
        /// ACTIVE is true only when IS_ACTIVE is exactly 1. JsonIgnore keeps it out of Json.NET
        /// serialization, so only IS_ACTIVE is written.
        /// </summary>
        [JsonIgnore]
        public bool ACTIVE { get { return IS_ACTIVE.Equals(1); } }
        public DateTime START_DT { get; set; }
        public DateTime END_DT { get; set; }
        public string TRANS_PHONE { get; set; }
    }
}
