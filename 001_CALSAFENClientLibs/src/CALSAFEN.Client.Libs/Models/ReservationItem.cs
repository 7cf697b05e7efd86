/*
 * Flattened reservation row for lists and alarms; DialogUtil picks the SMS or phone alarm by
 * comparing TYPE with EnumVars.CALL_TYPE.SMS. Its setters raise no change notifications.
 */
using System;

namespace CALSAFEN.Client.Libs.Models
{
    /// <summary>
    /// 예약(TB_RESERVE)과 예약 대상(TB_RESERV_TARGET)을 한 행으로 펼친 항목
    /// </summary>
    public class ReservationItem : BaseModel
    {
        public int INDEX { get; set; }
        public int ROW_NUM { get; set; }
        public long RESERV_ID { get; set; }
        public int TYPE { get; set; }
        public DateTime RESERV_DAY { get; set; }
        public DateTime RESERV_TIME { get; set; }
        public string RESERV_TXT { get; set; }
        public string PEER_ID { get; set; }
        public long CONTACT_ID { get; set; }
        public string NAME { get; set; }
        public int FLAG { get; set; }
        public DateTime CDATE { get; set; }
        public bool IsSelected { get; set; }
    }
}
