/*
 * Exposes the program defaults stored in the project resources as typed static properties. Nothing
 * is cached: each access reads the resource again and the int properties run int.Parse each time,
 * so a missing or non-numeric value throws where it is used, not at startup. Variables copies
 * PageSize and PageGroupSize from here when it is initialized.
 */
using CALSAFEN.Client.UI.Properties;

namespace CALSAFEN.Client.UI.Common
{
    /// <summary>
    /// 프로그램 기본값 (Properties/Resources.resx)
    /// </summary>
    public static class GlobalResourceVars
    {
        public static int Port { get { return int.Parse(Resources.Port); } }
        public static int PageSize { get { return int.Parse(Resources.PageSize); } }
        public static int PageGroupSize { get { return int.Parse(Resources.PageGroupSize); } }
        public static int LoginLimitedSecond { get { return int.Parse(Resources.LoginLimitedSecond); } }
        public static int KeepPeriodDay { get { return int.Parse(Resources.KeepPeriodDay); } }
        public static int CfaDelaySecond { get { return int.Parse(Resources.CfaDelaySecond); } }
        public static int PickUpSessionID { get { return int.Parse(Resources.PickUpSessionID); } }
        public static int SMSSize { get { return int.Parse(Resources.SMSSize); } }
        public static string PickUpNumber { get { return Resources.PickUpNumber; } }
        public static string LogPath { get { return Resources.LogPath; } }
        public static string RecordingPath { get { return Resources.RecordingPath; } }
        public static string SchedulerExpression { get { return Resources.SchedulerExpression; } }
        /// <summary>
        /// Property and resource names differ here: GlobalLanguage reads Default_Language and
        /// cfaMode reads Default_CFA.
        /// </summary>
        public static string GlobalLanguage { get { return Resources.Default_Language; } }
        public static string MainPanelType { get { return Resources.MainPanelType; } }
        public static string HeadSetStatus { get { return Resources.HeadSetStatus; } }
        public static string LogStatus { get { return Resources.LogStatus; } }
        public static string cfaMode { get { return Resources.Default_CFA; } }
        public static string Default_SizeMode { get { return Resources.Default_SizeMode; } }
    }
}
