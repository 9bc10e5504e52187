/*
 * Holds the settings for an email log target and turns them into an NLog MailTarget. The outer
 * class keeps the subject, sender, recipient lists, SMTP section and advanced formatting section,
 * and the nested classes model those sections. AsNLogTarget reads every setting with null-safe
 * fallbacks to the shared default constants. GetValidationFindings adds errors for a missing
 * sender or an empty recipient set after the base findings. The same default constants feed the
 * property initialisers, the editor defaults, the ShouldSerialize checks and the fallbacks, so
 * they stay consistent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Runtime.Serialization;
using CyviRel.VAF.Configuration;
using NLog.Layouts;
using NLog.Targets;

namespace CyviRel.VaultApplications.Logging.NLog.Targets
{
    /// <summary>
    /// Data contract members are written in ascending Order, so From (1001) sits between Subject
    /// and To even though it is declared later, and Advanced (int.MaxValue) always comes last.
    /// </summary>
    [DataContract]
    public class MailTargetConfiguration
        : NLogLogTargetConfigurationBase
    {
        /// <summary>
        /// Shared by the Subject initialiser, its editor default, ShouldSerializeSubject and the
        /// null fallback in AsNLogTarget, so changing it moves all four together.
        /// </summary>
        internal const string DefaultSubject = "Log event from ${application-name}";
        /// <summary>
        /// Message layout used when Advanced is missing or its Layout is null; it is also the
        /// initial value of AdvancedConfiguration.Layout.
        /// </summary>
        internal const string DefaultLayout = "${message}${newline}";

        public override string TypeName => "Mail";

        /// <summary>
        /// Every mail setting carries this ShowWhen expression, which hides the field in the editor
        /// until the sibling Enabled entry is true.
        /// </summary>
        [DataMember( Order = 1000 )]
        [JsonConfEditor( DefaultValue = DefaultSubject, Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_Subject_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_LayoutRenderers_HelpText", Hidden = true, ShowWhen = ".parent._children{.key == 'Enabled' && .value == true }" )]
        public string Subject { get; set; } = DefaultSubject;

        /// <summary>
        /// With EmitDefaultValue false, a null list is not written; an empty list is not null, so
        /// ShouldSerializeTo handles that case.
        /// </summary>
        [DataMember( Order = 1002, EmitDefaultValue = false )]
        [JsonConfEditor( Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_To_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_To_HelpText", ChildName = "$$MFiles_VaultApplication_Logging_NLog_Targets_EmailAddress_ChildName", Hidden = true, ShowWhen = ".parent._children{.key == 'Enabled' && .value == true }" )]
        public List<EmailAddress> To { get; set; } = new List<EmailAddress>();

        [DataMember( Order = 1003 )]
        [JsonConfEditor( Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_CC_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_CC_HelpText", ChildName = "$$MFiles_VaultApplication_Logging_NLog_Targets_EmailAddress_ChildName", Hidden = true, ShowWhen = ".parent._children{.key == 'Enabled' && .value == true }" )]
        public List<EmailAddress> CC { get; set; } = new List<EmailAddress>();

        [DataMember( Order = 1004 )]
        [JsonConfEditor( Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_BCC_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_BCC_HelpText", ChildName = "$$MFiles_VaultApplication_Logging_NLog_Targets_EmailAddress_ChildName", Hidden = true, ShowWhen = ".parent._children{.key == 'Enabled' && .value == true }" )]
        public List<EmailAddress> BCC { get; set; } = new List<EmailAddress>();

        public MailTargetConfiguration()
            : base()
        {
        }

        /// <summary>
        /// Returns true only when the subject differs from the default, so serializers that honour
        /// the ShouldSerialize naming pattern leave an unchanged subject out.
        /// </summary>
        public bool ShouldSerializeSubject()
            => this.Subject != DefaultSubject;

        [DataMember( Order = 1001, EmitDefaultValue = false )]
        [JsonConfEditor( Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_From_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_From_HelpText", Hidden = true, ShowWhen = ".parent._children{.key == 'Enabled' && .value == true }" )]
        public EmailAddress From { get; set; }

        /// <summary>
        /// Null and empty lists both give false; the CC and BCC checks below follow the same rule.
        /// </summary>
        public bool ShouldSerializeTo()
            => null != this.To && this.To.Count > 0;

        public bool ShouldSerializeCC()
            => null != this.CC && this.CC.Count > 0;

        public bool ShouldSerializeBCC()
            => null != this.BCC && this.BCC.Count > 0;

        [DataMember( Order = 1005, EmitDefaultValue = false )]
        [JsonConfEditor( Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_Smtp_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_Smtp_HelpText", Hidden = true, ShowWhen = ".parent._children{.key == 'Enabled' && .value == true }" )]
        public SmtpConfiguration Smtp { get; set; }

        /// <summary>
        /// Only setup-level users can view or change this section.
        /// </summary>
        [DataMember( Order = int.MaxValue, EmitDefaultValue = false )]
        [JsonConfEditor( Label = "$$MFiles_VaultApplications_Logging_Advanced_Label", HelpText = "$$MFiles_VaultApplications_Logging_Advanced_HelpText", Hidden = true, ShowWhen = ".parent._children{.key == 'Enabled' && .value == true }" )]
        [Security( ChangeBy = SecurityAttribute.UserLevel.SETUP, ViewBy = SecurityAttribute.UserLevel.SETUP )]
        public new AdvancedConfiguration Advanced
        { 
            // The cast yields null when the base holds nothing or a different advanced type, which
            // is why AsNLogTarget reads every advanced setting through ?.
            get => base.Advanced as AdvancedConfiguration;
            // Stores into the base property, so the base and this typed view share one instance.
            set => base.Advanced = value;
        }

        /// <summary>
        /// Builds a new NLog MailTarget on each call from the current settings. A missing Smtp
        /// section gives port 587, SSL on, network delivery and no authentication. A missing
        /// Advanced section gives the default layout, plain text, and no header or footer.
        /// </summary>
        public override Target AsNLogTarget()
        {
            var encoding = System.Text.Encoding.UTF8;
            try
            {
                // Any failure here is swallowed and leaves UTF-8 in place, including a null
                // Advanced section or an encoding name the runtime does not know.
                encoding = System.Text.Encoding.GetEncoding( this.Advanced.Encoding );
            }
            catch { }

            return new global::NLog.Targets.MailTarget()
            {
                // Each recipient list becomes a semicolon-separated string: entries with addresses
                // A and B give "A;B", and a null or empty list gives an empty string. Body and
                // Layout both take the same layout. DeliveryMethod parses as (UseLocalPickupFolder
                // ?? false) ? pickup : network, because ?? binds tighter than the conditional, so
                // a missing Smtp section means network delivery.
                AddNewLines = this.Advanced?.AddNewLinesBetweenMessages ?? false,
                Bcc = string.Join( ";", this.BCC?.Select( a => a.Address ) ?? new string[0] ),
                Body = this.Advanced?.Layout ?? DefaultLayout,
                CC = string.Join( ";", this.CC?.Select( a => a.Address ) ?? new string[0] ),
                DeliveryMethod = this.Smtp?.UseLocalPickupFolder ?? false ? SmtpDeliveryMethod.SpecifiedPickupDirectory : SmtpDeliveryMethod.Network,
                EnableSsl = this.Smtp?.UseEncryptedConnection ?? true,
                Encoding = encoding,
                Footer = this.Advanced?.Footer,
                From = this.From?.Address,
                Header = this.Advanced?.Header,
                Html = this.Advanced?.Html ?? false,
                Layout = this.Advanced?.Layout ?? DefaultLayout,
                Name = this.Name,
                PickupDirectoryLocation = this.Smtp?.LocalPickupFolder,
                ReplaceNewlineWithBrTagInHtml = this.Advanced?.ReplaceNewlineWithBrTagInHtml ?? false,
                SmtpAuthentication = this.Smtp?.AuthenticationMode ?? global::NLog.Targets.SmtpAuthenticationMode.None,
                SmtpPassword = this.Smtp?.Credentials?.Password,
                SmtpPort = this.Smtp?.Port ?? SmtpConfiguration.DefaultPort,
                SmtpServer = this.Smtp?.ServerAddress,
                SmtpUserName = this.Smtp?.Credentials?.AccountName,
                Subject = this.Subject ?? DefaultSubject,
                To = string.Join( ";", this.To?.Select( a => a.Address ) ?? new string[0] )
            };
        }

        /// <summary>
        /// Yields the base findings first, treating a null base result as none, then adds this
        /// target's own errors. The iterator is lazy, so none of these checks run until the caller
        /// enumerates.
        /// </summary>
        public override IEnumerable<ValidationFinding> GetValidationFindings()
        {
            foreach( var f in base.GetValidationFindings() ?? new ValidationFinding[0] )
            {
                yield return f;
            }

            // A missing From object, a null address and a whitespace-only address all count as
            // unpopulated.
            if( string.IsNullOrWhiteSpace( this.From?.Address ) )
            {
                yield return new ValidationFinding(
                    ValidationFindingType.Error,
                    this.GetType().FullName + "." + nameof( this.From ),
                    global::CyviRel.VaultApplications.Logging.Resources.NLog.Targets.MailTarget.Exceptions.CyviRel_VaultApplications_Logging_Targets_Mail_FromAddressNotPopulated
                );
            }

            // Raises a single error when none of To, CC or BCC holds a non-blank address. For
            // example, To with one whitespace entry, CC empty and BCC null gives counts of 0, 0
            // and 0, so the error is raised.
            if( ( this.To?.Count( a => !string.IsNullOrWhiteSpace( a.Address ) ) ?? 0 ) == 0 && ( this.CC?.Count( a => !string.IsNullOrWhiteSpace( a.Address ) ) ?? 0 ) == 0 && ( this.BCC?.Count( a => !string.IsNullOrWhiteSpace( a.Address ) ) ?? 0 ) == 0 )
            {
                yield return new ValidationFinding(
                    ValidationFindingType.Error,
                    this.GetType().FullName ?? "",
                    global::CyviRel.VaultApplications.Logging.Resources.NLog.Targets.MailTarget.Exceptions.CyviRel_VaultApplications_Logging_Targets_Mail_NoAddressesSpecified
                );
            }
        }

        /// <summary>
        /// The public constants supply both the property initialisers and the editor defaults, and
        /// AsNLogTarget reuses DefaultPort when the whole section is absent.
        /// </summary>
        [DataContract]
        public class SmtpConfiguration
        {
            public const int DefaultPort = 587;
            public const bool DefaultUseEncryptedConnection = true;
            public const global::NLog.Targets.SmtpAuthenticationMode DefaultAuthenticationMode = SmtpAuthenticationMode.None;
            public const bool DefaultUseLocalPickupFolder = false;

            [DataMember( EmitDefaultValue = false )]
            [JsonConfEditor( Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_ServerAddress_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_ServerAddress_HelpText" )]
            public string ServerAddress { get; set; }

            /// <summary>
            /// The default is true, so this equals comparing against DefaultUseEncryptedConnection:
            /// only a disabled connection is written.
            /// </summary>
            public bool ShouldSerializeUseEncryptedConnection()
                => this.UseEncryptedConnection == false;

            [DataMember]
            [JsonConfIntegerEditor( Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_Port_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_Port_HelpText", DefaultValue = DefaultPort, Min = 1 )]
            public int Port
            {
                get => this.port;
                // Zero and negative ports throw ArgumentOutOfRangeException, which matches the
                // editor minimum of 1.
                set => this.port = ( value > 0 ) ? value : throw new ArgumentOutOfRangeException( nameof( value ) );
            }
            /// <summary>
            /// The backing field starts at 587, so an unset port never passes through the
            /// validating setter.
            /// </summary>
            private int port = DefaultPort;

            public bool ShouldSerializePort()
                => this.Port != DefaultPort;

            [DataMember]
            [JsonConfEditor( Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_AuthenticationMode_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_AuthenticationMode_HelpText", DefaultValue = DefaultAuthenticationMode )]
            public SmtpAuthenticationMode AuthenticationMode { get; set; } = DefaultAuthenticationMode;

            public bool ShouldSerializeAuthenticationMode()
                => this.AuthenticationMode != DefaultAuthenticationMode;

            /// <summary>
            /// Shown in the editor only when AuthenticationMode is Basic, but AsNLogTarget copies
            /// the account name and password into SmtpUserName and SmtpPassword whatever the mode.
            /// </summary>
            [DataMember( EmitDefaultValue =false )]
            [JsonConfEditor( Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_Credentials_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_Credentials_HelpText", Hidden = true, ShowWhen = ".parent._children{.key == 'AuthenticationMode' && .value == 'Basic' }" )]
            public Credentials Credentials { get; set; }

            /// <summary>
            /// Only vault-level users can view or change this. When it is true, AsNLogTarget
            /// selects pickup-directory delivery and passes LocalPickupFolder.
            /// </summary>
            [DataMember]
            [JsonConfEditor( DefaultValue = DefaultUseLocalPickupFolder, Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_UseLocalPickupFolder_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_UseLocalPickupFolder_HelpText" )]
            [Security( ChangeBy = SecurityAttribute.UserLevel.VAULT, ViewBy = SecurityAttribute.UserLevel.VAULT )]
            public bool UseLocalPickupFolder { get; set; } = DefaultUseLocalPickupFolder;

            public bool ShouldSerializeUseLocalPickupFolder()
                => this.UseLocalPickupFolder != DefaultUseLocalPickupFolder;

            /// <summary>
            /// Shown only when UseLocalPickupFolder is true, and it carries the same vault-level
            /// restriction.
            /// </summary>
            [DataMember( EmitDefaultValue =false )]
            [JsonConfEditor( Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_LocalPickupFolder_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_LocalPickupFolder_HelpText", Hidden = true, ShowWhen = ".parent._children{.key == 'UseLocalPickupFolder' && .value == true }" )]
            [Security( ChangeBy = SecurityAttribute.UserLevel.VAULT, ViewBy = SecurityAttribute.UserLevel.VAULT )]
            public string LocalPickupFolder { get; set; }

            [DataMember]
            [JsonConfEditor( Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_UseEncryptedConnection_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_SmtpConfiguration_UseEncryptedConnection_HelpText", DefaultValue = DefaultUseEncryptedConnection )]
            public bool UseEncryptedConnection { get; set; } = DefaultUseEncryptedConnection;
        }

        /// <summary>
        /// The editor labels each list entry by DisplayName, but AsNLogTarget reads only Address,
        /// so DisplayName never reaches the NLog target.
        /// </summary>
        [DataContract]
        [JsonConfEditor( NameMember = "DisplayName" )]
        public class EmailAddress
        {
            [DataMember( EmitDefaultValue = false )]
            [JsonConfEditor( Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_EmailAddress_Address_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_EmailAddress_Address_HelpText" )]
            public string Address { get; set; }

            [DataMember( EmitDefaultValue = false )]
            [JsonConfEditor( Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_EmailAddress_DisplayName_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_EmailAddress_DisplayName_HelpText" )]
            public string DisplayName { get; set; }

            /// <summary>
            /// Leaves both properties null; the outer validation treats such an entry as a blank
            /// address.
            /// </summary>
            public EmailAddress()
                : base()
            {
            }

            /// <summary>
            /// Rejects null, empty and whitespace-only addresses with ArgumentException; nothing
            /// else about the address format is checked.
            /// </summary>
            public EmailAddress( string address )
                : this()
            {
                if( string.IsNullOrWhiteSpace( address ) )
                {
                    throw new ArgumentException( "The email address cannot be null or whitespace", nameof( address ) );
                }

                this.Address = address;
            }

            /// <summary>
            /// The chained constructor checks the address first, so an invalid address throws
            /// before DisplayName is set; a null display name is accepted.
            /// </summary>
            public EmailAddress( string address, string displayName )
                : this( address )
            {
                this.DisplayName = displayName;
            }
        }

        /// <summary>
        /// Both values are left out of output while null, and the Security attribute marks Password
        /// as a password field.
        /// </summary>
        [DataContract]
        public class Credentials
        {
            [DataMember( Order = 0, EmitDefaultValue = false )]
            [JsonConfEditor( Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_Credentials_AccountName_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_Credentials_AccountName_HelpText" )]
            public string AccountName { get; set; }

            [DataMember( Order = 1, EmitDefaultValue = false )]
            [JsonConfEditor( Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_Credentials_Password_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_Credentials_Password_HelpText" )]
            [Security( IsPassword = true )]
            public string Password { get; set; }
        }

        /// <summary>
        /// Hides the base advanced type so that this target's extra formatting options live in the
        /// same base Advanced slot that the outer Advanced property casts back.
        /// </summary>
        [DataContract]
        public new class AdvancedConfiguration
            : NLogLogTargetConfigurationBase.AdvancedConfiguration
        {
            public const bool DefaultHtml = false;
            public const string DefaultEncoding = "UTF-8";
            public const bool DefaultAddNewLinesBetweenMessages = false;
            public const bool DefaultReplaceNewlineWithBrTagInHtml = false;

            /// <summary>
            /// Hides the base Layout with DefaultLayout as its initial value; AsNLogTarget uses
            /// this one value for both Body and Layout.
            /// </summary>
            [DataMember( Order = 0 )]
            [JsonConfEditor( DefaultValue = DefaultLayout, Label = "$$MFiles_VaultApplication_Logging_NLog_Layout_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_LayoutRenderers_HelpText" )]
            [Security( ChangeBy = SecurityAttribute.UserLevel.SETUP, ViewBy = SecurityAttribute.UserLevel.SETUP )]
            public new string Layout { get; set; } = DefaultLayout;

            /// <summary>
            /// Overrides the base check so the comparison uses this class's default rather than the
            /// base one.
            /// </summary>
            public override bool ShouldSerializeLayout()
                => this.Layout != DefaultLayout;

            /// <summary>
            /// EmitDefaultValue false drops a false value from data contract output, so Html is
            /// written only when it is true.
            /// </summary>
            [DataMember( Order = 1, EmitDefaultValue = false )]
            [JsonConfEditor( DefaultValue = DefaultHtml, Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_Html_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_Html_HelpText" )]
            [Security( ChangeBy = SecurityAttribute.UserLevel.SETUP, ViewBy = SecurityAttribute.UserLevel.SETUP )]
            public bool Html { get; set; } = DefaultHtml;

            public bool ShouldSerializeHtml()
                => this.Html != DefaultHtml;

            /// <summary>
            /// AsNLogTarget passes this name to Encoding.GetEncoding; a name that fails to resolve
            /// leaves the target on UTF-8 without any error.
            /// </summary>
            [DataMember( Order = 2 )]
            [JsonConfIntegerEditor( DefaultValue = DefaultEncoding, Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_Encoding_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_Encoding_HelpText" )]
            [Security( ChangeBy = SecurityAttribute.UserLevel.SETUP, ViewBy = SecurityAttribute.UserLevel.SETUP )]
            public string Encoding { get; set; } = DefaultEncoding;

            public bool ShouldSerializeEncoding()
                => this.Encoding != DefaultEncoding;

            /// <summary>
            /// A null header or footer is copied to the NLog target as null.
            /// </summary>
            [DataMember( Order = 3, EmitDefaultValue = false )]
            [JsonConfEditor( Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_Header_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_Header_HelpText" )]
            [Security( ChangeBy = SecurityAttribute.UserLevel.SETUP, ViewBy = SecurityAttribute.UserLevel.SETUP )]
            public string Header { get; set; }

            [DataMember( Order = 4, EmitDefaultValue = false )]
            [JsonConfEditor( Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_Footer_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_Footer_HelpText" )]
            [Security( ChangeBy = SecurityAttribute.UserLevel.SETUP, ViewBy = SecurityAttribute.UserLevel.SETUP )]
            public string Footer { get; set; }

            /// <summary>
            /// Maps to AddNewLines on the NLog target and is left out of output while false.
            /// </summary>
            [DataMember( Order = 5, EmitDefaultValue = false )]
            [JsonConfEditor( DefaultValue = DefaultAddNewLinesBetweenMessages, Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_AddNewLinesBetweenMessages_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_AddNewLinesBetweenMessages_HelpText" )]
            [Security( ChangeBy = SecurityAttribute.UserLevel.SETUP, ViewBy = SecurityAttribute.UserLevel.SETUP )]
            public bool AddNewLinesBetweenMessages { get; set; } = DefaultAddNewLinesBetweenMessages;

            public bool ShouldSerializeAddNewLinesBetweenMessages()
                => this.AddNewLinesBetweenMessages != DefaultAddNewLinesBetweenMessages;

            /// <summary>
            /// Unlike Html, this member has no EmitDefaultValue setting, so the data contract
            /// writes it even when false. The ShouldSerialize method below only affects serializers
            /// that honour that naming pattern.
            /// </summary>
            [DataMember( Order = 6 )]
            [JsonConfEditor( DefaultValue = DefaultReplaceNewlineWithBrTagInHtml, Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_ReplaceNewlineWithBrTagInHtml_Label", HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_ReplaceNewlineWithBrTagInHtml_HelpText" )]
            [Security( ChangeBy = SecurityAttribute.UserLevel.SETUP, ViewBy = SecurityAttribute.UserLevel.SETUP )]
            public bool ReplaceNewlineWithBrTagInHtml { get; set; } = DefaultReplaceNewlineWithBrTagInHtml;

            public bool ShouldSerializeReplaceNewlineWithBrTagInHtml()
                => this.ReplaceNewlineWithBrTagInHtml != DefaultReplaceNewlineWithBrTagInHtml;
        }
    }
}
