/*
 * Backs the main window with two swappable content slots, several visibility flags and commands
 * for the window buttons. Most commands only raise an event for the window to act on. MinimizeCmd
 * and SideCmd first update Common.Variables.MainMenuType, so subscribers already see the new menu
 * type. TaskIconACmd acts directly on Common.Variables.MainWindow to bring it back from the task
 * bar.
 */
using System;
using CALSAFEN.Client.UI.Command;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CALSAFEN.Client.Libs.Common;
using CALSAFEN.Client.UI.Common;

namespace CALSAFEN.Client.UI.ViewModels
{
    public class MainWindowViewModel : ViewModelBase
    {

        #region properties
        /// <summary>
        /// Other code assigns the controls for the menu and panel slots, and the setter
        /// notification lets a bound content host show the new control.
        /// </summary>
        private UserControl _mainMenu;
        public UserControl MainMenu
        {
            get
            {
                return _mainMenu;
            }
            set
            {
                _mainMenu = value;
                OnPropertyChanged("MainMenu");
            }
        }


        private UserControl _mainPanel;
        public UserControl MainPanel
        {
            get
            {
                return _mainPanel;
            }
            set
            {
                _mainPanel = value;
                OnPropertyChanged("MainPanel");
            }
        }

        /// <summary>
        /// The value starts collapsed, and TaskIconACmd collapses it again when the window is
        /// restored.
        /// </summary>
        private Visibility _taskBarVisibility = Visibility.Collapsed;

        public Visibility TaskBarVisibility
        {
            get
            {
                return _taskBarVisibility;
            }
            set
            {
                _taskBarVisibility = value;
                OnPropertyChanged("TaskBarVisibility");
            }
        }

        private Visibility _windowLeftVisiblityRight = Visibility.Visible;
        public Visibility WindowLeftVisiblityRight
        {
            get { return _windowLeftVisiblityRight; }
            set { _windowLeftVisiblityRight = value; OnPropertyChanged("WindowLeftVisiblityRight"); }
        }

        private Visibility _windowRightVisibility = Visibility.Visible;
        public Visibility WindowRightVisibility
        {
            get { return _windowRightVisibility; }
            set { _windowRightVisibility = value; OnPropertyChanged("WindowRightVisibility"); }
        }

        #endregion
        #region commands

        private ICommand _closeCommand;
        /// <summary>
        /// Each command on this view model is built on its first read and then cached in its field.
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                if (_closeCommand == null)
                    _closeCommand = new RelayCommand(CloseCmd);

                return _closeCommand;
            }
        }

        private ICommand _minimizeCommand;
        public ICommand MinimizeCommand
        {
            get
            {
                if (_minimizeCommand == null)
                    _minimizeCommand = new RelayCommand(MinimizeCmd);

                return _minimizeCommand;
            }
        }

        private ICommand _maximizeCommand;
        public ICommand MaximizeCommand
        {
            get
            {
                if (_maximizeCommand == null)
                    _maximizeCommand = new RelayCommand(MaximizeCmd);

                return _maximizeCommand;
            }
        }



        private ICommand _taskBarCommand;
        public ICommand TaskBarCommand
        {
            get
            {
                if (_taskBarCommand == null)
                    _taskBarCommand = new RelayCommand(TaskBarCmd);

                return _taskBarCommand;
            }
        }

        private ICommand _sideCommand;
        public ICommand SideCommand
        {
            get
            {
                if (_sideCommand == null)
                    _sideCommand = new RelayCommand(SideCmd);

                return _sideCommand;
            }
        }



        private ICommand _taskIconCommand;
        public ICommand TaskIconCommand
        {
            get
            {
                if (_taskIconCommand == null)
                    _taskIconCommand = new RelayCommand(TaskIconACmd);

                return _taskIconCommand;
            }
        }
        #endregion

        #region EventHandlers
        /// <summary>
        /// This reuses PropertyChangedEventHandler to pass along the command parameter, which
        /// arrives as the PropertyName of the event args.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler TaskBarButtonClick;
        /// <summary>
        /// CloseCmd always passes LOGIN_STEP.SHUTDOWN with this event.
        /// </summary>
        public event EventHandler<EnumVars.LOGIN_STEP> CloseButtonClick;
        public event RoutedEventHandler MinimizeButtonClick;
        public event RoutedEventHandler MaximizeButtonClick;
        public event RoutedEventHandler SideButtonClick;

        #endregion
        #region CommandExecutes
        private void CloseCmd(object parameter)
        {
            if (CloseButtonClick != null)
            {
                CloseButtonClick(this, EnumVars.LOGIN_STEP.SHUTDOWN);
            }
        }
        private void MinimizeCmd(object parameter)
        {
            // The menu type is set to MINE before the event is raised, and it is set even when
            // nobody subscribes.
            Common.Variables.MainMenuType = EnumVars.MENU_TYPE.MINE;
            if (MinimizeButtonClick != null)
            {
                MinimizeButtonClick(this, new RoutedEventArgs());
            }
        }
        private void MaximizeCmd(object parameter)
        {
            if (MaximizeButtonClick != null)
            {
                MaximizeButtonClick(this, new RoutedEventArgs());
            }
        }
     

        private void TaskBarCmd(object parameter)
        {
            if (TaskBarButtonClick != null)
            {
                // The parameter is cast to string, so a parameter of any other type throws
                // InvalidCastException, while null gives a null PropertyName.
                TaskBarButtonClick(this, new System.ComponentModel.PropertyChangedEventArgs((string)parameter));
            }
        }

        /// <summary>
        /// The parameter text selects the menu type: "LEFT" sets MENU_TYPE.LEFT. Null or unknown
        /// text leaves MainMenuType unchanged, but SideButtonClick is still raised.
        /// </summary>
        private void SideCmd(object parameter)
        {
            switch ((string)parameter)
            {
                case "TOP":
                    Common.Variables.MainMenuType = EnumVars.MENU_TYPE.TOP;
                    break;
                case "LEFT":
                    Common.Variables.MainMenuType = EnumVars.MENU_TYPE.LEFT;
                    break;
                case "RIGHT":
                    Common.Variables.MainMenuType = EnumVars.MENU_TYPE.RIGHT;
                    break;
                case "BOTTOM":
                    Common.Variables.MainMenuType = EnumVars.MENU_TYPE.BOTTOM;
                    break;
                case "MINE":
                    Common.Variables.MainMenuType = EnumVars.MENU_TYPE.MINE;
                    break;
                default:
                    break;
            }
            if (SideButtonClick != null) {
                SideButtonClick(this, new RoutedEventArgs());
            } 

        }


        /// <summary>
        /// Unlike the other handlers, this one is public and raises no event. It shows the window,
        /// hides the task bar indicator and then calls MaximizeWindow with this view model as
        /// sender and null args.
        /// </summary>
        public void TaskIconACmd(object parameter)
        {
            Common.Variables.MainWindow.Visibility = Visibility.Visible;
            TaskBarVisibility = Visibility.Collapsed;
            Common.Variables.MainWindow.MaximizeWindow(this, null);
        }
        #endregion
    }
}
