namespace CyviRel.VaultApplications.Logging.Resources.NLog.Targets.MailTarget {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Exceptions {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Exceptions() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CyviRel.VaultApplications.Logging.Resources.NLog.Targets.MailTarget.Exceptions" +
                            "", typeof(Exceptions).Assembly);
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
        
        internal static string CyviRel_VaultApplications_Logging_Targets_Mail_FromAddressNotPopulated {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplications_Logging_Targets_Mail_FromAddressNotPopulated", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplications_Logging_Targets_Mail_NoAddressesSpecified {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplications_Logging_Targets_Mail_NoAddressesSpecified", resourceCulture);
            }
        }
    }
}
