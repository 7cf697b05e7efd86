/*
 * Backs the header bar of the main window. The close command logs out through the main window. The
 * toggle command flips the right panel visibility, which lives in the shared Variables class, then
 * raises RightVisibilityChanged. SetLogoImage picks the logo path: a local logo file when one
 * exists and is not empty, otherwise an image built into the application.
 */
using CALSAFEN.Client.Libs.Common;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using CALSAFEN.Client.UI.Command;
using CALSAFEN.Client.UI.Common;
using static CALSAFEN.Client.Libs.Common.EnumVars;
using System.IO;

namespace CALSAFEN.Client.UI.ViewModels.Menu
{
    public class HeaderMenuViewModel : ViewModelBase
    {
        public event EventHandler RightVisibilityChanged;

        #region Variables

        private ICommand _rightVisibilityCommand;
        private ICommand _closeCommand;

        private Visibility _toggleVisiblilty;
        private string _logoPath; //20180611 로고 변경
    

        #endregion

        #region Constructor

        public HeaderMenuViewModel()
        {

        }

        #endregion

        #region Property

        public Visibility ToggleVisiblilty
        {
            get
            {
                return _toggleVisiblilty;
            }
            set
            {
                _toggleVisiblilty = value;
                OnPropertyChanged("ToggleVisiblilty");
            }
        }

        /// <summary>
        /// The value lives in the shared Variables class, so other code reading it sees the same
        /// state, but only this instance raises the change notification.
        /// </summary>
        public Visibility PanelRightVisibility
        {
            get { return Variables.PanelRightVisibility; }
            set
            {
                Variables.PanelRightVisibility = value;
                OnPropertyChanged("PanelRightVisibility");
            }
        }

        /// <summary>
        /// 로고 경로
        /// </summary>
        public string LogoPath
        {
            get
            {
                return _logoPath;
            }
            set
            {
                _logoPath = value;
                OnPropertyChanged("LogoPath");
            }
        }

        #region Commands

        /// <summary>
        /// 종료 버튼을 누를 때
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                if (_closeCommand == null)
                {
                    _closeCommand = new RelayCommand(CloseCmd);
                }
                return _closeCommand;
            }
        }

        /// <summary>
        /// [Panel Right Visibility]이 toggle되었을 때
        /// </summary>
        public ICommand PanelRightVisibilityCommand
        {
            get
            {
                if (_rightVisibilityCommand == null)
                {
                    _rightVisibilityCommand = new RelayCommand(RightVisibilityCmd);
                }
                return _rightVisibilityCommand;
            }
        }

        #endregion

        #endregion

        #region Command Methods

        private void CloseCmd(object parameter)
        {
            // Closing from the header ends the session as a logout through the main window rather
            // than closing the window directly.
            Variables.MainWindow.TryShutDown(this, LOGIN_STEP.LOGOUT);
        }

        private void RightVisibilityCmd(object parameter)
        {
            // Collapsed becomes Visible; any other value, including Hidden, becomes Collapsed.
            PanelRightVisibility = Variables.PanelRightVisibility.Equals(Visibility.Collapsed) ?
                Visibility.Visible : Visibility.Collapsed;

            // Raised after the shared value and the notification are updated, so listeners read
            // the new visibility.
            if (RightVisibilityChanged != null)
            {
                RightVisibilityChanged(this, null);
            }
        }

        //20180611 로고 변경
        public void SetLogoImage()
        {
            // This local hides the field, so the field changes only through the LogoPath setter at
            // the end; a relative file name is resolved against the current working directory.
            string _logoPath = MessageConstant.LOGO_IMAGENAME;
            // A pack-style resource path to an image built into the UI assembly, used when no
            // usable file exists.
            string _DefaultLogoPath = "/CALSAFEN.Client.UI;component/Images/biz_LOGO.png";

            //로고경로에 파일 유무 확인
            if (!System.IO.File.Exists(_logoPath))

            //파일이 없으면 기본이미지를 표시하도록 변경
            {
                _logoPath = _DefaultLogoPath;
            }
            else
            {
                System.IO.FileInfo _fi = new System.IO.FileInfo(_logoPath);

                // A zero-length file counts as missing, so the default image is shown instead of
                // an empty one.
                if (_fi.Length == 0)
                {
                    _logoPath = _DefaultLogoPath;
                }
                else
                {
                    // The absolute path is used so the image binding does not depend on the
                    // working directory.
                    _logoPath = _fi.FullName;
                }
            }

                LogoPath = _logoPath;
        }
        #endregion
    }

}
