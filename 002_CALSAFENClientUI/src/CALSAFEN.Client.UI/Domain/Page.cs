namespace CALSAFEN.Client.UI.Domain
{
    /// <summary>
    /// 페이지 이동 버튼
    /// </summary>
    public enum Page
    {
        First = 1,
        Prev,
        Next,
        Last
    }
}
