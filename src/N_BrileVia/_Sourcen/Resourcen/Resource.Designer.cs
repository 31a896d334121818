namespace N_BrileVia._Sourcen.Resourcen {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resource {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resource() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("N_BrileVia._Sourcen.Resourcen.Resource", typeof(Resource).Assembly);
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

        public static string __CultureName {
            get {
                return ResourceManager.GetString("__CultureName", resourceCulture);
            }
        }

        public static string _Action {
            get {
                return ResourceManager.GetString("_Action", resourceCulture);
            }
        }

        public static string _Batch_File {
            get {
                return ResourceManager.GetString("_Batch_File", resourceCulture);
            }
        }

        public static string _Clear_all_Values {
            get {
                return ResourceManager.GetString("_Clear_all_Values", resourceCulture);
            }
        }

        public static string _Clear_Report_Counter {
            get {
                return ResourceManager.GetString("_Clear_Report_Counter", resourceCulture);
            }
        }

        public static string _Clear_View {
            get {
                return ResourceManager.GetString("_Clear_View", resourceCulture);
            }
        }

        public static string _closed {
            get {
                return ResourceManager.GetString("_closed", resourceCulture);
            }
        }

        public static string _connect {
            get {
                return ResourceManager.GetString("_connect", resourceCulture);
            }
        }

        public static string _Copy_Date {
            get {
                return ResourceManager.GetString("_Copy_Date", resourceCulture);
            }
        }

        public static string _Copy_Date_Time {
            get {
                return ResourceManager.GetString("_Copy_Date_Time", resourceCulture);
            }
        }

        public static string _Copy_Time {
            get {
                return ResourceManager.GetString("_Copy_Time", resourceCulture);
            }
        }

        public static string _Date {
            get {
                return ResourceManager.GetString("_Date", resourceCulture);
            }
        }

        public static string _DeviceType {
            get {
                return ResourceManager.GetString("_DeviceType", resourceCulture);
            }
        }

        public static string _disconnect {
            get {
                return ResourceManager.GetString("_disconnect", resourceCulture);
            }
        }

        public static string _Interface {
            get {
                return ResourceManager.GetString("_Interface", resourceCulture);
            }
        }

        public static string _Load_Batch_File {
            get {
                return ResourceManager.GetString("_Load_Batch_File", resourceCulture);
            }
        }

        public static string _Load_Batch_Job {
            get {
                return ResourceManager.GetString("_Load_Batch_Job", resourceCulture);
            }
        }

        public static string _New_Current_Culture {
            get {
                return ResourceManager.GetString("_New_Current_Culture", resourceCulture);
            }
        }

        public static string _NOT_initialized {
            get {
                return ResourceManager.GetString("_NOT_initialized", resourceCulture);
            }
        }

        public static string _opened {
            get {
                return ResourceManager.GetString("_opened", resourceCulture);
            }
        }

        public static string _Page {
            get {
                return ResourceManager.GetString("_Page", resourceCulture);
            }
        }

        public static string _Print {
            get {
                return ResourceManager.GetString("_Print", resourceCulture);
            }
        }

        public static string _Protocol {
            get {
                return ResourceManager.GetString("_Protocol", resourceCulture);
            }
        }

        public static string _Protocol_Filter {
            get {
                return ResourceManager.GetString("_Protocol_Filter", resourceCulture);
            }
        }

        public static string _Protocoldata {
            get {
                return ResourceManager.GetString("_Protocoldata", resourceCulture);
            }
        }

        public static string _Protocols {
            get {
                return ResourceManager.GetString("_Protocols", resourceCulture);
            }
        }

        public static string _Report_Counter_OFF {
            get {
                return ResourceManager.GetString("_Report_Counter_OFF", resourceCulture);
            }
        }

        public static string _Report_Counter_ON {
            get {
                return ResourceManager.GetString("_Report_Counter_ON", resourceCulture);
            }
        }

        public static string _ReportCounter {
            get {
                return ResourceManager.GetString("_ReportCounter", resourceCulture);
            }
        }

        public static string _SendCancel {
            get {
                return ResourceManager.GetString("_SendCancel", resourceCulture);
            }
        }

        public static string _Set_View_Filter {
            get {
                return ResourceManager.GetString("_Set_View_Filter", resourceCulture);
            }
        }

        public static string _Special_ACKs {
            get {
                return ResourceManager.GetString("_Special_ACKs", resourceCulture);
            }
        }

        public static string _Store {
            get {
                return ResourceManager.GetString("_Store", resourceCulture);
            }
        }

        public static string _Store_at {
            get {
                return ResourceManager.GetString("_Store_at", resourceCulture);
            }
        }

        public static string _Time {
            get {
                return ResourceManager.GetString("_Time", resourceCulture);
            }
        }

        public static string _transmit {
            get {
                return ResourceManager.GetString("_transmit", resourceCulture);
            }
        }

        public static string _Unknown_Protocol {
            get {
                return ResourceManager.GetString("_Unknown_Protocol", resourceCulture);
            }
        }
    }
}
