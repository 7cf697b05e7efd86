namespace CALSAFEN.Client.Libs.Common
{
    /// <summary>
    /// 파일에서 불러온 연락처/그룹의 구분 (개인 연락처 GUBUN)
    /// </summary>
    public enum ContactUploadForWeb
    {
        /// <summary>
        /// Equals CONTACT_TYPE.PRIVATE, which is 3. Reordering CONTACT_TYPE changes this value.
        /// </summary>
        FromOutlook = EnumVars.CONTACT_TYPE.PRIVATE
    }
}
