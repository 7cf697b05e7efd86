using System.ComponentModel;

namespace CALSAFEN.Client.UI.ViewModels
{
    /// <summary>
    /// 뷰모델 기본 클래스
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
