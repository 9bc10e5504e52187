namespace CyviRel.VaultApplications.Logging.Resources.NLog.Targets.MailTarget {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CyviRel.VaultApplications.Logging.Resources.NLog.Targets.MailTarget.Configuration" +
                            "", typeof(Configuration).Assembly);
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
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_AddNewLinesBetweenMessages_HelpText {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_AddNewLinesBetweenMessages_HelpText" +
                        "", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_AddNewLinesBetweenMessages_Label {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_AddNewLinesBetweenMessages_Label" +
                        "", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_BCC_HelpText {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_BCC_HelpText", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_BCC_Label {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_BCC_Label", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_CC_HelpText {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_CC_HelpText", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_CC_Label {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_CC_Label", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_Credentials_AccountName_HelpText {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_Credentials_AccountName_HelpText", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_Credentials_AccountName_Label {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_Credentials_AccountName_Label", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_Credentials_Password_HelpText {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_Credentials_Password_HelpText", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_Credentials_Password_Label {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_Credentials_Password_Label", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_EmailAddress_Address_HelpText {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_EmailAddress_Address_HelpText", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_EmailAddress_Address_Label {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_EmailAddress_Address_Label", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_EmailAddress_ChildName {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_EmailAddress_ChildName", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_EmailAddress_DisplayName_HelpText {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_EmailAddress_DisplayName_HelpText", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_EmailAddress_DisplayName_Label {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_EmailAddress_DisplayName_Label", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_Encoding_HelpText {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_Encoding_HelpText", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_Encoding_Label {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_Encoding_Label", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_Footer_HelpText {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_Footer_HelpText", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_Footer_Label {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_Footer_Label", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_From_HelpText {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_From_HelpText", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_From_Label {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_From_Label", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_Header_HelpText {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_Header_HelpText", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_Header_Label {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_Header_Label", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_Html_HelpText {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_Html_HelpText", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_Html_Label {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_Html_Label", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_ReplaceNewlineWithBrTagInHtml_HelpText {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_ReplaceNewlineWithBrTagInHtml_HelpT" +
                        "ext", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_ReplaceNewlineWithBrTagInHtml_Label {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_ReplaceNewlineWithBrTagInHtml_Label" +
                        "", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_Smtp_HelpText {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_Smtp_HelpText", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_Smtp_Label {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_Smtp_Label", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_AuthenticationMode_HelpText {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_AuthenticationMode" +
                        "_HelpText", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_AuthenticationMode_Label {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_AuthenticationMode" +
                        "_Label", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_Credentials_HelpText {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_Credentials_HelpTe" +
                        "xt", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_Credentials_Label {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_Credentials_Label" +
                        "", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_LocalPickupFolder_HelpText {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_LocalPickupFolder_" +
                        "HelpText", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_LocalPickupFolder_Label {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_LocalPickupFolder_" +
                        "Label", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_Port_HelpText {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_Port_HelpText", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_Port_Label {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_Port_Label", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_ServerAddress_HelpText {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_ServerAddress_Help" +
                        "Text", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_ServerAddress_Label {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_ServerAddress_Labe" +
                        "l", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_UseEncryptedConnection_HelpText {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_UseEncryptedConnec" +
                        "tion_HelpText", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_UseEncryptedConnection_Label {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_UseEncryptedConnec" +
                        "tion_Label", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_UseLocalPickupFolder_HelpText {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_UseLocalPickupFolde" +
                        "r_HelpText", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_UseLocalPickupFolder_Label {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_UseLocalPickupFolde" +
                        "r_Label", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_Subject_Label {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_Subject_Label", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_To_HelpText {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_To_HelpText", resourceCulture);
            }
        }
        
        internal static string CyviRel_VaultApplication_Logging_NLog_Targets_To_Label {
            get {
                return ResourceManager.GetString("CyviRel_VaultApplication_Logging_NLog_Targets_To_Label", resourceCulture);
            }
        }
    }
}
