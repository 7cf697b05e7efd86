using CALSAFEN.Client.UI.Command;
using System.ComponentModel;
using System.Windows.Input;

namespace CALSAFEN.Client.UI.ViewModels.Popup
{
    /// <summary>
    /// 팝업 내용의 뷰모델: 버튼은 PopupButtonCommand 에 자신의 단어("OK", "Dial", ...)를 넘기고,
    /// 팝업은 그 단어를 PopupButtonClick 으로 받는다.
    /// </summary>
    public class PopupViewModel : ViewModelBase
    {
        private string _message;

        public event PropertyChangedEventHandler PopupButtonClick;

        public string Message
        {
            get { return _message; }
            set { _message = value; OnPropertyChanged("Message"); }
        }

        public ICommand PopupButtonCommand
        {
            get { return new RelayCommand(param => PopupButtonClick?.Invoke(this, new PropertyChangedEventArgs((string)param))); }
        }
    }
}
