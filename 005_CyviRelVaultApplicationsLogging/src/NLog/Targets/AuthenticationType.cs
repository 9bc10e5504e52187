using CyviRel.VAF.Configuration;

namespace CyviRel.VaultApplications.Logging.NLog.Targets
{
    /// <summary>
    /// Represents the authentication type used by connections when using the <see cref="DatabaseTarget"/>.
    /// </summary>
    public enum AuthenticationType
    {
        /// <summary>
        /// Use username and password to authenticate database connections.
        /// </summary>
        [JsonConfEditor(Label = "$$CyviRel_VaultApplication_Logging_NLog_Targets_DatabaseTarget_AuthenticationType_UsernameAndPassword_Label")]
        UsernameAndPassword,

        /// <summary>
        /// Use windows integrated security.
        /// </summary>
        [JsonConfEditor(Label = "$$CyviRel_VaultApplication_Logging_NLog_Targets_DatabaseTarget_AuthenticationType_IntegratedSecurity_Label")]
        IntegratedSecurity,
    }
}
