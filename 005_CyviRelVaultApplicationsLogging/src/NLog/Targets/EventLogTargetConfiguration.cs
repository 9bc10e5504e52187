using CyviRel.VaultApplications.Logging.NLog.ExtensionMethods;
using CyviRel.VAF.Configuration;
using NLog;
using NLog.Targets;
using System.Runtime.Serialization;

namespace CyviRel.VaultApplications.Logging.NLog.Targets
{
    /// <summary>
    /// Logs to the Windows Event Log.
    /// </summary>
    [DataContract]
    public class EventLogTargetConfiguration
        : NLogLogTargetConfigurationBase
    {
        /// <summary>
        /// "." is passed to NLog as the machine name, denoting the local machine.
        /// </summary>
        internal const string DefaultMachineName
            = ".";
        /// <summary>
        /// The source is rendered per application name and version. Each version therefore appears
        /// as its own event source.
        /// </summary>
        internal const string DefaultSource
            = "${application-name} ${application-version}";
        internal const string DefaultLog
            = "Application";
        /// <summary>
        /// If the log event has no EventID property, the event ID renders as 0.
        /// </summary>
        internal const string DefaultEventId
            = "${event-properties:EventID:whenEmpty=0}";
        /// <summary>
        /// The layout writes the vault name with its GUID uppercased in braces, the application and
        /// process, then logger, call site, logging context and message. Each section is separated
        /// by CRLF, and the exception's ToString output is appended directly after the message.
        /// </summary>
        internal const string DefaultLayout
            = "${vault-name} {${uppercase:${vault-guid}}}\r\n" +
            "${application-name} ${application-version} (Process ID: ${processid})\r\n" +
            "----\r\n" +
            "${logger}\r\n" +
            "${callsite}\r\n" +
            "\r\n" +
            "${log-context}\r\n" +
            "\r\n" +
            "${message}${exception:format=ToString}";

        /// <summary>
        /// The machine whose event log is written to.
        /// </summary>
        [DataMember(Order = 1000)]
        [JsonConfEditor(
            DefaultValue
                = DefaultMachineName,
            Label
                = "$$MFiles_VaultApplication_Logging_NLog_Targets_EventLog_MachineName_Label",
            HelpText
                = "$$MFiles_VaultApplication_Logging_NLog_LayoutRenderers_HelpText",
            Hidden
                = true,
            ShowWhen
                = ".parent._children{.key == 'Enabled' && .value == true }")]
        public string MachineName { get; set; } = DefaultMachineName;

        /// <summary>
        /// The event log source (e.g. MFiles.VaultApplications.Logging.TestApplication).
        /// </summary>
        [DataMember(Order = 1000)]
        [JsonConfEditor(
            DefaultValue
                = DefaultSource,
            Label
                = "$$MFiles_VaultApplication_Logging_NLog_Targets_EventLog_Source_Label",
            HelpText
                = "$$MFiles_VaultApplication_Logging_NLog_LayoutRenderers_HelpText",
            Hidden
                = true,
            ShowWhen
                = ".parent._children{.key == 'Enabled' && .value == true }")]
        public string Source { get; set; } = DefaultSource;

        /// <summary>
        /// The event log (e.g. Application) to write to.
        /// </summary>
        [DataMember(Order = 1000)]
        [JsonConfEditor(
            DefaultValue
                = DefaultLog,
            Label
                = "$$MFiles_VaultApplication_Logging_NLog_Targets_EventLog_Log_Label",
            HelpText
                = "$$MFiles_VaultApplication_Logging_NLog_LayoutRenderers_HelpText",
            Hidden
                = true,
            ShowWhen
                = ".parent._children{.key == 'Enabled' && .value == true }")]
        public string Log { get; set; } = DefaultLog;

        /// <summary>
        /// The event id to be used when the writing to the event log.
        /// </summary>
        [DataMember(Order = 1000)]
        [JsonConfEditor(
            DefaultValue
                = DefaultEventId,
            Label
                = "$$MFiles_VaultApplication_Logging_NLog_Targets_EventLog_EventId_Label",
            HelpText
                = "$$MFiles_VaultApplication_Logging_NLog_LayoutRenderers_HelpText",
            Hidden
                = true,
            ShowWhen
                = ".parent._children{.key == 'Enabled' && .value == true }")]
        public string EventId { get; set; } = DefaultEventId;

        /// <summary>
        /// Creates a new event log target configuration.
        /// </summary>
        public EventLogTargetConfiguration()
        {
        }

        /// <inheritdoc />
        public override string TypeName
            => "Windows Event Log";

        /// <summary>
        /// Determines whether <see cref="MachineName" /> should be serialized.
        /// </summary>
        /// <returns>True of <see cref="MachineName" /> should be serialized.</returns>
        public virtual bool ShouldSerializeMachineName()
            => MachineName != DefaultMachineName;

        /// <summary>
        /// Determines whether <see cref="Source" /> should be serialized.
        /// </summary>
        /// <returns>True of <see cref="Source" /> should be serialized.</returns>
        public virtual bool ShouldSerializeSource()
            => Source != DefaultSource;

        /// <summary>
        /// Determines whether <see cref="Log" /> should be serialized.
        /// </summary>
        /// <returns>True of <see cref="Log" /> should be serialized.</returns>
        public virtual bool ShouldSerializeLog()
            => Log != DefaultLog;

        /// <summary>
        /// Determines whether <see cref="EventId" /> should be serialized.
        /// </summary>
        /// <returns>True of <see cref="EventId" /> should be serialized.</returns>
        public virtual bool ShouldSerializeEventId()
            => EventId != DefaultEventId;

        /// <inheritdoc />
        [DataMember(Order = int.MaxValue, EmitDefaultValue = false)]
        [JsonConfEditor(
            Label = "$$MFiles_VaultApplications_Logging_Advanced_Label",
            HelpText = "$$MFiles_VaultApplications_Logging_Advanced_HelpText",
            Hidden = true,
            ShowWhen = ".parent._children{.key == 'Enabled' && .value == true }")]
        [Security(ChangeBy = SecurityAttribute.UserLevel.Administrator, ViewBy = SecurityAttribute.UserLevel.Administrator)]
        public new AdvancedConfiguration Advanced
        {
            // The base may hold an AdvancedConfiguration of another type. In that case the cast
            // yields null, and AsNLogTarget falls back to the default layout.
            get => base.Advanced as AdvancedConfiguration;
            set => base.Advanced = value;
        }

        /// <inheritdoc />
        public override global::NLog.Targets.Target AsNLogTarget()
        {
            // Each call builds a fresh EventLogTarget from the current values. MachineName,
            // Source, Log and EventId are passed through unchanged, even when blank; without an
            // Advanced section the maximum length and overflow action keep their defaults.
            return new EventLogTarget
            {
                Name
                    = Name,
                Layout
                    = !string.IsNullOrWhiteSpace(Advanced?.Layout)
                        ? Advanced?.Layout
                        : DefaultLayout,
                MachineName 
                    = MachineName,
                Source 
                    = Source,
                Log 
                    = Log,
                EventId 
                    = EventId,
                MaxMessageLength
                    = (int)(Advanced?.MaxMessageLength ?? AdvancedConfiguration.DefaultMaxMessageLength),
                OnOverflow
                    = (EventLogTargetOverflowAction)(Advanced?.OverflowAction ?? AdvancedConfiguration.DefaultOverflowAction)
            };
        }

        [DataContract]
        public class AdvancedConfiguration
            : NLogLogTargetConfigurationBase.AdvancedConfiguration
        {
            /// <summary>
            /// This value is also the editor's Max, so the default is the largest length the editor
            /// allows. Min is 1.
            /// </summary>
            internal const long DefaultMaxMessageLength
                = 16384;
            /// <summary>
            /// Truncate is the enum value 0, so it is also what an uninitialised field would hold.
            /// </summary>
            internal const EventLogOverflowAction DefaultOverflowAction
                = EventLogOverflowAction.Truncate;

            /// <inheritdoc />
            [DataMember(Order = 0)]
            [JsonConfEditor(
                DefaultValue = DefaultLayout,
                Label = "$$MFiles_VaultApplication_Logging_NLog_Layout_Label",
                HelpText = "$$MFiles_VaultApplication_Logging_NLog_LayoutRenderers_HelpText")]
            public new string Layout { get; set; } = DefaultLayout;

            /// <inheritdoc />
            public override bool ShouldSerializeLayout()
                => Layout != DefaultLayout;

            /// <summary>
            /// The maximum length of a message before it is truncated.
            /// </summary>
            [DataMember(Order = 1)]
            [JsonConfIntegerEditor(
                DefaultValue
                    = DefaultMaxMessageLength,
                Label
                    = "$$MFiles_VaultApplication_Logging_NLog_Targets_EventLog_MaxMessageLength_Label",
                HelpText
                    = "$$MFiles_VaultApplication_Logging_NLog_Targets_EventLog_MaxMessageLength_HelpText",
                Min
                    = 1,
                Max
                    = DefaultMaxMessageLength)]
            public long MaxMessageLength { get; set; } = DefaultMaxMessageLength;

            /// <summary>
            /// Determines whether <see cref="MaxMessageLength" /> should be serialized.
            /// </summary>
            /// <returns>True of <see cref="MaxMessageLength" /> should be serialized.</returns>
            public virtual bool ShouldSerializeMaxMessageLength()
                => MaxMessageLength != DefaultMaxMessageLength;

            /// <summary>
            /// What to do should the message exceed the overflow length.
            /// </summary>
            [DataMember(Order = 2)]
            [JsonConfEditor(
                DefaultValue
                    = DefaultOverflowAction,
                Label
                    = "$$MFiles_VaultApplication_Logging_NLog_Targets_EventLog_OverflowAction_Label",
                HelpText
                    = "$$MFiles_VaultApplication_Logging_NLog_Targets_EventLog_OverflowAction_HelpText")]
            public EventLogOverflowAction OverflowAction { get; set; } = DefaultOverflowAction;

            /// <summary>
            /// Determines whether <see cref="OverflowAction" /> should be serialized.
            /// </summary>
            /// <returns>True of <see cref="OverflowAction" /> should be serialized.</returns>
            public virtual bool ShouldSerializeOverflowAction()
                => OverflowAction != DefaultOverflowAction;
        }

        /// <summary>
        /// Specifies the action to be taken when the message is larger than the maximum allowed.
        /// </summary>
        public enum EventLogOverflowAction
        {
            /// <summary>
            /// Cuts the message off.
            /// </summary>
            [JsonConfEditor(
                Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_EventLog_EventLogOverflowAction_Truncate_Label",
                HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_EventLog_EventLogOverflowAction_Truncate_HelpText")]
            Truncate = 0,

            /// <summary>
            /// Splits the entries into smaller chunks that are allowed by the operating system.
            /// </summary>
            [JsonConfEditor(
                Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_EventLog_EventLogOverflowAction_Split_Label",
                HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_EventLog_EventLogOverflowAction_Split_HelpText")]
            Split = 1,

            /// <summary>
            /// Will not log the item at all.
            /// </summary>
            [JsonConfEditor(
                Label = "$$MFiles_VaultApplication_Logging_NLog_Targets_EventLog_EventLogOverflowAction_Discard_Label",
                HelpText = "$$MFiles_VaultApplication_Logging_NLog_Targets_EventLog_EventLogOverflowAction_Discard_HelpText")]
            Discard = 2
        }
    }
}
