namespace CyviRel.VaultApplications.Logging.Resources {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Configuration {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Configuration() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CyviRel.VaultApplications.Logging.Resources.Configuration", typeof(Configuration).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string CyviRel_VaultApplications_Logging_LogLevel_Trace_Label {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplications_Logging_LogLevel_Trace_Label", resourceCulture);
            }
        }

        internal static string CyviRel_VaultApplications_Logging_LogLevel_Debug_Label {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplications_Logging_LogLevel_Debug_Label", resourceCulture);
            }
        }

        internal static string CyviRel_VaultApplications_Logging_LogLevel_Info_Label {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplications_Logging_LogLevel_Info_Label", resourceCulture);
            }
        }

        internal static string CyviRel_VaultApplications_Logging_LogLevel_Warn_Label {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplications_Logging_LogLevel_Warn_Label", resourceCulture);
            }
        }

        internal static string CyviRel_VaultApplications_Logging_LogLevel_Error_Label {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplications_Logging_LogLevel_Error_Label", resourceCulture);
            }
        }

        internal static string CyviRel_VaultApplications_Logging_LogLevel_Fatal_Label {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplications_Logging_LogLevel_Fatal_Label", resourceCulture);
            }
        }

        internal static string CyviRel_VaultApplication_Logging_Sensitivity_CustomFlags_HideLoggingOfLookupDisplayValues_Label {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_Sensitivity_CustomFlags_HideLoggingOfLookupDisplayValues_Label", resourceCulture);
            }
        }

        internal static string CyviRel_VaultApplication_Logging_Sensitivity_CustomFlags_HideLoggingOfLookupDisplayValues_HelpText {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_Sensitivity_CustomFlags_HideLoggingOfLookupDisplayValues_HelpText", resourceCulture);
            }
        }

        internal static string CyviRel_VaultApplication_Logging_Sensitivity_CustomFlags_ShowNamespaceNames_Label {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_Sensitivity_CustomFlags_ShowNamespaceNames_Label", resourceCulture);
            }
        }

        internal static string CyviRel_VaultApplication_Logging_Sensitivity_CustomFlags_ShowNamespaceNames_HelpText {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_Sensitivity_CustomFlags_ShowNamespaceNames_HelpText", resourceCulture);
            }
        }

        internal static string CyviRel_VaultApplication_Logging_Sensitivity_CustomFlags_HideLoggingOfObjectTitles_Label {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_Sensitivity_CustomFlags_HideLoggingOfObjectTitles_Label", resourceCulture);
            }
        }

        internal static string CyviRel_VaultApplication_Logging_Sensitivity_CustomFlags_HideLoggingOfObjectTitles_HelpText {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_Sensitivity_CustomFlags_HideLoggingOfObjectTitles_HelpText", resourceCulture);
            }
        }
    }
}
