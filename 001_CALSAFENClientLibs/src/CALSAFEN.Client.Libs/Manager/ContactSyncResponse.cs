using CALSAFEN.Client.Libs.Common;

namespace CALSAFEN.Client.Libs.Manager
{
    /// <summary>
    /// 동기화 결과값
    /// </summary>
    public class ContactSyncResponse
    {
        /// <summary>
        /// 동기화 결과 리스트
        /// </summary>
        public EnumVars.CONTACT_SYNC_RESULT Result { get; set; }

        /// <summary>
        /// 메세지
        /// </summary>
        public string Message { get; set; }
    }
}
