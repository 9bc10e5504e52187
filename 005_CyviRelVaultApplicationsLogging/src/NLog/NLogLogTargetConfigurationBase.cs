using CyviRel.VAF.Configuration;
using System.Runtime.Serialization;

namespace CyviRel.VaultApplications.Logging.NLog
{
    /// <summary>
    /// Base of the log targets that are written by NLog: adds the layout of the log lines.
    /// </summary>
    [DataContract]
    public abstract class NLogLogTargetConfigurationBase
        : Configuration.LogTargetConfigurationBase
    {
        /// <summary>
        /// The layout used when a target sets none: time, level, logger, logging context, message
        /// and any exception.
        /// </summary>
        internal const string DefaultLayout =
            "${longdate} ${level:uppercase=true} ${logger} [${log-context}] ${message}${onexception:${newline}${exception:format=ToString}}";

        /// <summary>
        /// Advanced configuration of NLog targets.
        /// </summary>
        [DataContract]
        public new abstract class AdvancedConfiguration
            : Configuration.LogTargetConfigurationBase.AdvancedConfiguration
        {
            /// <summary>
            /// Gets or sets the NLog layout of the log lines.
            /// </summary>
            [DataMember(Order = 0)]
            [JsonConfEditor(
                DefaultValue = DefaultLayout,
                Label = "$$CyviRel_VaultApplication_Logging_NLog_Layout_Label",
                HelpText = "$$CyviRel_VaultApplication_Logging_NLog_LayoutRenderers_HelpText")]
            public string Layout { get; set; } = DefaultLayout;

            /// <summary>
            /// The layout is written only when it differs from the default.
            /// </summary>
            public virtual bool ShouldSerializeLayout()
                => Layout != DefaultLayout;
        }
    }
}
