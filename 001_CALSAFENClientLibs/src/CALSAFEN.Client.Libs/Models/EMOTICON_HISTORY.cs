/*
 * One emoticon usage record; the emoticon popup inserts one per pick and deletes duplicates and
 * rows beyond its history count.
 */
using System;

namespace CALSAFEN.Client.Libs.Models
{
    /// <summary>
    /// 이모티콘 사용 기록 (TB_EMOTICON_HISTORY)
    /// </summary>
    public class EMOTICON_HISTORY
    {
        public int _ID { get; set; }
        public string EMOTICON { get; set; }
        public int TYPE { get; set; }
        public DateTime CDATE { get; set; }
    }
}
