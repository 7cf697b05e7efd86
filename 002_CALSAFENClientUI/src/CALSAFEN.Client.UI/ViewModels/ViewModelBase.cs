using CALSAFEN.Client.Libs.Models;

namespace CALSAFEN.Client.UI.ViewModels
{
    /// <summary>
    /// 뷰모델 기본 클래스: 속성 변경 알림을 밖에서도 올릴 수 있다.
    /// </summary>
    public class ViewModelBase : BaseModel
    {
        public new void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
        }
    }
}
