namespace CALSAFEN.Client.UI.ViewModels.Popup.Alarm
{
    /// <summary>
    /// 알림 팝업의 뷰모델 (버튼 명령은 PopupViewModel 과 같다)
    /// </summary>
    public class AlarmPopupViewModel : PopupViewModel
    {
    }
}
