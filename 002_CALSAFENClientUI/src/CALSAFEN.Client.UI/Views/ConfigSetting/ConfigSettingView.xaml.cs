/*
 * Hosts the settings screen as a WPF user control that creates its own view model and binds to it.
 * Password boxes are copied into the view model's settings by hand, and the view model can ask the
 * view to focus a control by name.
 */
using CALSAFEN.Client.Libs;
using CALSAFEN.Client.UI.ViewModels;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace CALSAFEN.Client.UI.Views.ConfigSetting
{
    /// <summary>
    /// Interaction logic for ConfigSettingView.xaml
    /// </summary>
    public partial class ConfigSettingView : UserControl
    {
        private ConfigSettingViewModel _vm;

        public ConfigSettingView(bool isChangePassword = false)
        {
            InitializeComponent();
            _vm = new ConfigSettingViewModel();
            DataContext = _vm;

            if (isChangePassword)
            {
                // When the flag is true, tab index 3 is selected before the control is shown.
                _vm.SelectedTabIndex = 3;
            }

            _vm.SetControlFocused += OnControlFocus;
        }

        /// <summary>
        /// 비밀번호 입력란은 바인딩되지 않으므로 입력한 값을 설정에 옮긴다.
        /// </summary>
        private void OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            // All three boxes are copied on every change, so the settings always hold the current
            // values of each box.
            _vm.Settings.INPUT_PASSWORD = txtPass.Password;
            _vm.Settings.NEW_PASSWORD = txtNewPass.Password;
            _vm.Settings.NEW_PASSWORD_CONFIRM = txtNewPassConfirm.Password;
        }

        private void OnControlFocus(object sender, string controlName)
        {
            // Names containing "Pass" are resolved as PasswordBox and all others as TextBox. An
            // unknown name, or a control of another type, is ignored.
            if (controlName.Contains("Pass"))
            {
                if (FindName(controlName) is PasswordBox pass)
                {
                    pass.Focus();
                }
            }
            else
            {
                if (FindName(controlName) is TextBox ctrl)
                {
                    ctrl.Focus();
                }
            }
        }
    }
}
