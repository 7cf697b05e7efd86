/*
 * User control base whose parameterless constructor binds a new PopupViewModel as its data context
 * and keeps it in _popupVM for subclasses.
 */
namespace CALSAFEN.Client.UI.UC
{
    using CALSAFEN.Client.UI.ViewModels.Popup;

    public class PopupControlBase : UserControlBase
    {
        protected PopupViewModel _popupVM;

        public PopupControlBase()
        {
            this._popupVM = new PopupViewModel();
            base.DataContext = this._popupVM;
        }

        public PopupControlBase(string param)
        {
        }
    }
}
