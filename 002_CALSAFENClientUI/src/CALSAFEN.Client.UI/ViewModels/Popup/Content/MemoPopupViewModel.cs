using System.ComponentModel;

namespace CALSAFEN.Client.UI.ViewModels.Popup.Content
{
    /// <summary>
    /// 메모 창: 메모 내용과 저장 구분(0 내 PC 에 저장, 1 서버에 공유). 버튼은 "save" 와 "close".
    /// </summary>
    public class MemoPopupViewModel : PopupViewModel
    {
        private string _memoContent = string.Empty;
        private int _contactTypeIndex;

        public event PropertyChangedEventHandler SelectionPropertyChanged;

        public string MemoContent
        {
            get { return _memoContent; }
            set { _memoContent = value; OnPropertyChanged("MemoContent"); }
        }

        public int ContactTypeIndex
        {
            get { return _contactTypeIndex; }
            set
            {
                _contactTypeIndex = value;
                OnPropertyChanged("ContactTypeIndex");
                SelectionPropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ContactTypeIndex"));
            }
        }
    }
}
