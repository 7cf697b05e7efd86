/*
 * Maps the phone relation kinds of shared contacts onto EnumVars.REL_TYPE members, so each
 * RELATIONS_TYPE member carries the same value as its REL_TYPE counterpart.
 */
using CALSAFEN.Client.Libs.Common;

namespace CALSAFEN.Client.Libs.Constant
{
    /// <summary>
    /// 공용 연락처 전화번호의 관계 (TB_RELATIONS.REL_ID)
    /// </summary>
    public class CONTACT_REL
    {
        public enum RELATIONS_TYPE
        {
            DEFAULT = EnumVars.REL_TYPE.HOME,
            COMPANY = EnumVars.REL_TYPE.WORK,
            CELL = EnumVars.REL_TYPE.MOBILE,
            FAX = EnumVars.REL_TYPE.WORK_FAX
        }
    }
}
