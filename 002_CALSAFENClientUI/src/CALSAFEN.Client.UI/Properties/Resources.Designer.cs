namespace CALSAFEN.Client.UI.Properties {
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CALSAFEN.Client.UI.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string CfaDelaySecond {
            get {
                return ResourceManager.GetString("CfaDelaySecond", resourceCulture);
            }
        }
        
        public static string CRMCallNotiDomain {
            get {
                return ResourceManager.GetString("CRMCallNotiDomain", resourceCulture);
            }
        }
        
        public static string Default_CFA {
            get {
                return ResourceManager.GetString("Default_CFA", resourceCulture);
            }
        }
        
        public static string Default_Emoticon {
            get {
                return ResourceManager.GetString("Default_Emoticon", resourceCulture);
            }
        }
        
        public static string Default_Language {
            get {
                return ResourceManager.GetString("Default_Language", resourceCulture);
            }
        }
        
        public static string Default_SizeMode {
            get {
                return ResourceManager.GetString("Default_SizeMode", resourceCulture);
            }
        }
        
        public static string DefaultMucPassword {
            get {
                return ResourceManager.GetString("DefaultMucPassword", resourceCulture);
            }
        }
        
        public static string EmoticonHistoryCount {
            get {
                return ResourceManager.GetString("EmoticonHistoryCount", resourceCulture);
            }
        }
        
        public static string HeadSetStatus {
            get {
                return ResourceManager.GetString("HeadSetStatus", resourceCulture);
            }
        }
        
        public static string KeepPeriodDay {
            get {
                return ResourceManager.GetString("KeepPeriodDay", resourceCulture);
            }
        }
        
        public static string LimitedCharacters {
            get {
                return ResourceManager.GetString("LimitedCharacters", resourceCulture);
            }
        }
        
        public static string LoginLimitedSecond {
            get {
                return ResourceManager.GetString("LoginLimitedSecond", resourceCulture);
            }
        }
        
        public static string LogPath {
            get {
                return ResourceManager.GetString("LogPath", resourceCulture);
            }
        }
        
        public static string LogStatus {
            get {
                return ResourceManager.GetString("LogStatus", resourceCulture);
            }
        }
        
        public static string MainPanelType {
            get {
                return ResourceManager.GetString("MainPanelType", resourceCulture);
            }
        }
        
        public static string PageGroupSize {
            get {
                return ResourceManager.GetString("PageGroupSize", resourceCulture);
            }
        }
        
        public static string PageSize {
            get {
                return ResourceManager.GetString("PageSize", resourceCulture);
            }
        }
        
        public static string PickUpNumber {
            get {
                return ResourceManager.GetString("PickUpNumber", resourceCulture);
            }
        }
        
        public static string PickUpSessionID {
            get {
                return ResourceManager.GetString("PickUpSessionID", resourceCulture);
            }
        }
        
        public static string Port {
            get {
                return ResourceManager.GetString("Port", resourceCulture);
            }
        }
        
        public static string RecordingPath {
            get {
                return ResourceManager.GetString("RecordingPath", resourceCulture);
            }
        }
        
        public static string RecordingPort {
            get {
                return ResourceManager.GetString("RecordingPort", resourceCulture);
            }
        }
        
        public static string RecordingPortRange {
            get {
                return ResourceManager.GetString("RecordingPortRange", resourceCulture);
            }
        }
        
        public static string SchedulerExpression {
            get {
                return ResourceManager.GetString("SchedulerExpression", resourceCulture);
            }
        }
        
        public static string SMSSendingTimeGap {
            get {
                return ResourceManager.GetString("SMSSendingTimeGap", resourceCulture);
            }
        }
        
        public static string SMSSize {
            get {
                return ResourceManager.GetString("SMSSize", resourceCulture);
            }
        }
        
        public static string UserDefinedEmoticonPageSize {
            get {
                return ResourceManager.GetString("UserDefinedEmoticonPageSize", resourceCulture);
            }
        }
    }
}
