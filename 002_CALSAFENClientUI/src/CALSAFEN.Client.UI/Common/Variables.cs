/*
 * Keeps the UI's process-wide state in static properties: one shared instance of each data
 * service, the current window and header menu view model, and login, panel, call and SMS status.
 * Static initialization creates the services and reads PageSize and PageGroupSize from
 * GlobalResourceVars, so an unparsable resource fails the first use of Variables. PageInit returns
 * the session part of this state to its start values and reloads Owner from SettingService.
 */
using CALSAFEN.Client.Libs.Common;
using CALSAFEN.Client.Libs.CRMService;
using CALSAFEN.Client.Libs.Models;
using CALSAFEN.Client.Libs.Service;
using CALSAFEN.Client.UI.ViewModels.Menu;
using System.Collections.Generic;
using System.Windows;

namespace CALSAFEN.Client.UI.Common
{
    /// <summary>
    /// 프로그램 전역 상태와 공용 서비스
    /// </summary>
    public static class Variables
    {
        public static Settings Owner { get; set; } = new Settings();

        public static SettingService SettingService { get; } = new SettingService();
        public static CallLogService CallLogService { get; } = new CallLogService();
        public static CallLogRegService CallLogRegService { get; } = new CallLogRegService();
        public static ReservationService ReservationService { get; } = new ReservationService();
        public static EventLogService EventLogService { get; } = new EventLogService();
        public static ContactService ContactService { get; } = new ContactService();

        public static MainWindow MainWindow { get; set; }
        public static HeaderMenuViewModel HeaderMenuViewModel { get; set; } = new HeaderMenuViewModel();

        public static EnumVars.LOGIN_STEP LoginStep { get; set; }
        public static EnumVars.LOGIN_PHASE LoginPhase { get; set; }
        public static EnumVars.PANEL_TYPE MainPanelType { get; set; }
        public static EnumVars.PANEL_TYPE PreMainPanelType { get; set; }
        public static EnumVars.MENU_TYPE MainMenuType { get; set; }
        public static EnumVars.WINDOW_SIZE_MODE SizeMode { get; set; }
        public static EnumVars.HEADSET HeadSetStatus { get; set; }
        public static EnumVars.CFA_MODE CfaMode { get; set; }
        public static EnumVars.LOG_STATUS LogStatus { get; set; }
        public static EnumVars.SMS_SENDING_STATUS SMSSendingStatus { get; set; }

        public static int CfaDelaySecond { get; set; }
        public static string LogPath { get; set; }
        public static int KeepPeriodDay { get; set; }
        public static int Port { get; set; }
        /// <summary>
        /// Unlike Port, LogPath and the other settings, which stay at their defaults until
        /// assigned, these two start from the resource defaults.
        /// </summary>
        public static int PageSize { get; set; } = GlobalResourceVars.PageSize;
        public static int PageGroupSize { get; set; } = GlobalResourceVars.PageGroupSize;
        public static string SchedulerExpression { get; set; }
        public static int ScheduleCount { get; set; }

        /// <summary>
        /// 보낼 SMS 대기열
        /// </summary>
        public static List<CallLog> SMSTargetList { get; } = new List<CallLog>();

        public static bool IsTalk { get; set; }
        public static bool IsMute { get; set; }
        public static bool IsDefaultMucPassword { get; set; }
        public static bool ckDownload { get; set; }
        public static bool SettingApplyClicked { get; set; }
        public static Visibility PanelRightVisibility { get; set; } = Visibility.Visible;

        /// <summary>
        /// 로그아웃/재로그인 때 상태를 처음으로 되돌린다.
        /// </summary>
        public static void PageInit()
        {
            // Only session state is reset: panel and menu types, size, headset, CFA and log modes,
            // paths, port, paging values, SchedulerExpression and IsDefaultMucPassword keep their
            // values.
            LoginStep = EnumVars.LOGIN_STEP.READY;
            LoginPhase = EnumVars.LOGIN_PHASE.NONE;
            SMSSendingStatus = EnumVars.SMS_SENDING_STATUS.READY;
            // Cleared in place, so code holding the list sees it empty.
            SMSTargetList.Clear();
            ScheduleCount = 0;
            IsTalk = false;
            IsMute = false;
            ckDownload = false;
            SettingApplyClicked = false;
            PanelRightVisibility = Visibility.Visible;
            MainWindow = null;
            // A fresh view model replaces the old one, so anything still holding the previous
            // instance no longer sees the shared one.
            HeaderMenuViewModel = new HeaderMenuViewModel();
            // Owner is reloaded last from the settings store, replacing the empty Settings it
            // starts with.
            Owner = SettingService.GetSetting();
        }
    }
}
