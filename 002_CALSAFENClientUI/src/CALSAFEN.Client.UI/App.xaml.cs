using System.Windows;
using CALSAFEN.Client.UI.Common;
using CALSAFEN.Client.UI.ViewModels;

namespace CALSAFEN.Client.UI
{
    public partial class App : Application
    {
        // NOTE : boot point service : 앱 실행
        public App()
        {
            //초기 환경설정
            log4net.Config.XmlConfigurator.Configure();

            //초기 정보 read from repo
            Variables.Owner = Variables.SettingService.GetSetting();
            // A stored language that is null, empty or only whitespace counts as unset.
            if (string.IsNullOrWhiteSpace(Variables.Owner.LANG_SETTING))
            {
                // Only the in-memory owner setting gets the global default here.
                Variables.Owner.LANG_SETTING = GlobalResourceVars.GlobalLanguage;
            }

            //로그아웃 처리
            this.ShutdownMode = ShutdownMode.OnExplicitShutdown;
        }
    }
}
