using System.ComponentModel;

namespace CALSAFEN.Client.Libs.Models
{
    /// <summary>
    /// 바인딩 모델의 기본 클래스 (속성 변경 알림)
    /// </summary>
    public class BaseModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
