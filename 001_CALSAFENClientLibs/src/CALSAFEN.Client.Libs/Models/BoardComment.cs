/*
 * Holds one comment on a board post, with its body cleaned for display and its date parsed from
 * text.
 */
using Newtonsoft.Json;
using System;

namespace CALSAFEN.Client.Libs.Models
{
    public class BoardComment :BaseModel
    {
        private string _body;
        private bool _isMine;

        public long BBS_ID { get; set; }
        public string COMPANY_ID { get; set; }
        public long ID { get; set; }
        public string BODY {
            get
            {
                // Strips <p> and </p> tags before the same quote and backslash replacement Board
                // applies, so <p>x</p> reads as x.
                return _body.Replace("<p>", "").Replace("</p>", "").Replace("\"", "''").Replace(@"\", "/");
            }
            set
            {
                _body = value;
            }
        }
        public long WRITER { get; set; }
        public string NAME { get; set; }
        public string CDATE { get; set; }
        public string PASSWD { get; set; }

        [JsonIgnore]
        public bool IsMine
        {
            get { return _isMine; }
            set { _isMine = value; OnPropertyChanged("IsMine");}
        }
        [JsonIgnore]
        public DateTime Date
        {
            // Parsed again on each read by DateTime.Parse under the current culture.
            get { return DateTime.Parse(CDATE); }
        }

        public BoardComment()
        {

        }

    }
}
