using CyviRel.VAF.Configuration;

namespace CyviRel.VaultApplications.Logging.NLog.Targets
{
    /// <summary>
    /// Represents the command type used when using the <see cref="DatabaseTarget"/>.
    /// </summary>
    public enum CommandType
    {
        /// <summary>
        /// Use text as command type.
        /// </summary>
        [JsonConfEditor(Label = "$$CyviRel_VaultApplication_Logging_NLog_Targets_DatabaseTarget_CommandType_Text_Label")]
        Text,
        /// <summary>
        /// Use stored procedure as command type.
        /// </summary>
        [JsonConfEditor(Label = "$$CyviRel_VaultApplication_Logging_NLog_Targets_DatabaseTarget_CommandType_StoredProcedure_Label")]
        StoredProcedure
    }
}
