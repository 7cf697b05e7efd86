/*
 * Notice record that carries the ids and titles of the previous and next notices. IsSelected and
 * BODY_HTML are kept out of JSON.
 */
using Newtonsoft.Json;
using System;

namespace CALSAFEN.Client.Libs.Models
{
    public class Notice
    {
        [JsonIgnore]
        public bool IsSelected { get; set; }
        public int ID { get; set; }
        public int NUM { get; set; }
        public string TITLE { get; set; }
        public int READ_CNT { get; set; }
        public string BODY { get; set; }
        [JsonIgnore]
        public string BODY_HTML
        {
            get
            {
                // Replaces Environment.NewLine breaks with <br/>. A null BODY throws
                // NullReferenceException here.
                return BODY.Replace(Environment.NewLine, "<br/>");
            }
        }
        public string WRITER { get; set; }
        public DateTime CDATE { get; set; }

        public int PRE_ID { get; set; }
        public string PRE_TITLE { get; set; }
        public int NEXT_ID { get; set; }
        public string NEXT_TITLE { get; set; }

        public bool IsNew 
        { 
            get
            {
                // A notice created 47 hours ago is new and one from 49 hours ago is not. A future
                // CDATE gives negative hours and counts as new.
                return ((DateTime.Now - CDATE).TotalHours <= 48);
            }
        }
    }
}
