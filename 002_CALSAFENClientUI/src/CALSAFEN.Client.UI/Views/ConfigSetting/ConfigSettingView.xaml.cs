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
                _vm.SelectedTabIndex = 3;
            }

            _vm.SetControlFocused += OnControlFocus;
        }

        private void OnControlFocus(object sender, string controlName)
        {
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
