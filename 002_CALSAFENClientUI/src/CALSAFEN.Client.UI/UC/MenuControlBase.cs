using System.Windows.Controls;

namespace CALSAFEN.Client.UI.UC
{
    /// <summary>
    /// 메뉴/헤더 UserControl 의 기본 클래스
    /// </summary>
    public class MenuControlBase : UserControl
    {
    }
}
