/*
 * Holds one board post as sent by the server, with display helpers computed from its fields. The
 * comment count follows the comment list, and setting the user marks which comments that user
 * wrote.
 */
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.Linq;


namespace CALSAFEN.Client.Libs.Models
{
    public class Board : BaseModel
    {
        private string _body;
        private int _commentCount;
        private ObservableCollection<BoardComment> _commentList;
        private long _userID;

        /// <summary>
        /// JsonIgnore keeps UI-only members such as this out of Json.NET serialization.
        /// </summary>
        [JsonIgnore]
        public bool IsSelected { get; set; }

        public long ID { get; set; }
        public string COMPANY_ID { get; set; }
        public int NUM { get; set; }
        public string TITLE { get; set; }
        public int READ_CNT { get; set; }

        public int COM_CNT
        {
            get { return _commentCount; }
            set { _commentCount = value; }
        }
       
        public string BODY
        {
            get
            {
                if (_body == null)
                {
                    return string.Empty;
                }
                // Double quotes become two single quotes and backslashes become slashes, so a"b\c
                // reads as a''b/c.
                return _body.Replace("\"", "''").Replace(@"\", "/");
            }
            set { _body = value; }
        }

        [JsonIgnore]
        public string BODY_HTML
        {
            get {
                if (string.IsNullOrEmpty(BODY))
                {
                    return "";
                }
                // Works on the already escaped BODY and replaces only Environment.NewLine, so
                // other line endings stay as they are.
                return BODY.Replace(Environment.NewLine, @"<br/>");
            }
        }

        public long WRITER { get; set; }
        public string NAME { get; set; }
        public DateTime CDATE { get; set; }
        public long PRE_ID { get; set; }
        public string PRE_TITLE { get; set; }
        public long NEXT_ID { get; set; }
        public string NEXT_TITLE { get; set; }
        public string PASSWD { get; set; }
        public bool ExistComment
        {
            get
            {
                return COM_CNT > 0;
            }
        }
        public ObservableCollection<BoardComment> CMT_LIST
        {
            get { return _commentList; }
            set
            {
                _commentList = value;
                // COM_CNT is set from the new list, or 0 for null, and that count also drives
                // ExistComment.
                OnPropertyChanged("CMT_LIST");
                if (_commentList == null) {
                    COM_CNT = 0;
                }else
                {
                    COM_CNT = _commentList.Count;
                }
                
            }
        }

        public long UserID {
            get
            {
                return _userID;
            }
            set {
                _userID = value;

                // IsMine is set only here, so a list assigned to CMT_LIST after UserID keeps its
                // comments' earlier flags; set the list first.
                if (_commentList != null)
                {
                    _commentList.ToList().ForEach(x =>
                    {
                        x.IsMine = x.WRITER.Equals(_userID);
                    });
                }
                
            }
        }

        public bool IsNew
        {
            get
            {
                // Compares the local time now with CDATE; a post from 47 hours ago is new, one
                // from 49 hours ago is not.
                return (DateTime.Now - CDATE).TotalHours <= 48;
            }
        }
        public Board()
        {

        }

      
    }
}
