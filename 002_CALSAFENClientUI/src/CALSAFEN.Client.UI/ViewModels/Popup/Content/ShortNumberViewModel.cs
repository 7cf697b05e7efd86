/*
 * Lets the user pick a short number for one ContactPhoneNum: the list is read from
 * Variables.ContactService once, at construction; SelectCommand writes the chosen number into
 * SHORTNUM and calls the close callback, while CloseCommand only calls the callback.
 */
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.UI.Command;
using CALSAFEN.Client.UI.Common;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace CALSAFEN.Client.UI.ViewModels.Popup.Content
{
    /// <summary>
    /// 단축번호 고르기: 1~99 중 비어 있는 번호를 전화번호에 준다.
    /// </summary>
    public class ShortNumberViewModel : ViewModelBase
    {
        private readonly ContactPhoneNum _phoneNum;
        private readonly Action _close;

        public ShortNumberViewModel(ContactPhoneNum phoneNum, Action close)
        {
            _phoneNum = phoneNum;
            _close = close;
            ShortNumberList = Variables.ContactService.GetShortNumberList();
        }

        public ObservableCollection<PhoneShortNumber> ShortNumberList { get; private set; }

        /// <summary>
        /// 고른 단축번호(PhoneShortNumber)를 전화번호에 준다. 다른 번호가 쓰는 단축번호는 줄 수 없다.
        /// </summary>
        public ICommand SelectCommand
        {
            get { return new RelayCommand(SelectCmd); }
        }

        public ICommand CloseCommand
        {
            get { return new RelayCommand(p => _close()); }
        }

        private void SelectCmd(object parameter)
        {
            var shortNumber = (PhoneShortNumber)parameter;
            // A selected entry is accepted only when it already belongs to this phone number; one
            // held by another number returns here, leaving SHORTNUM unchanged and the popup open.
            if (shortNumber.IsSelected && shortNumber.PhoneNumber != _phoneNum.PHONENUM) return;
            _phoneNum.SHORTNUM = shortNumber.ShortNumber;
            _close();
        }
    }
}
