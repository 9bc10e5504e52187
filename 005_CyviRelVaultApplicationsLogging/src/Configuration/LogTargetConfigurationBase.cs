using CyviRel.VAF.Configuration;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using CyviRel.VaultApplications.Logging.Sensitivity;
using CyviRel.VaultApplications.Logging.NLog.Targets;

namespace CyviRel.VaultApplications.Logging.Configuration
{
    /// <summary>
    /// Base implementation for vault application logging configuration.
    /// </summary>
    [DataContract]
    public abstract class LogTargetConfigurationBase
        : ILogTargetConfiguration
    {

        /// <summary>
        /// ShowWhen expression for the settings editor. It shows a field only when a sibling entry
        /// with key 'Enabled' is true. Advanced, MinimumLogLevel and MaximumLogLevel use it, so the
        /// string must be updated if the Enabled member is renamed.
        /// </summary>
        internal const string ShowOnlyWhenEnabled = ".parent._children{.key == 'Enabled' && .value == true }";


        /// <summary>
        /// The default value for if the logging target should be enabled.
        /// See also: <see cref="Enabled"/>
        /// </summary>
        public const bool DefaultEnabled = false;

        /// <summary>
        /// The default value for the minimum log level that should be written to the log.
        /// </summary>
        public const LogLevel DefaultMinimumLogLevel = LogLevel.Warn;

        /// <summary>
        /// The default value for the maxiumum log level that should be written to the log.
        /// </summary>
        public const LogLevel DefaultMaximumLogLevel = LogLevel.Fatal;

        /// <summary>
        /// Returns an NLog target for this configuration.
        /// </summary>
        /// <returns>An NLog target instance based on the configuration.</returns>
        public abstract global::NLog.Targets.Target AsNLogTarget();


        /// <summary>
        /// Gets or sets the log target name.
        /// </summary>
        [DataMember(Order = 0)]
        [JsonConfEditor(
            Label = "$$CyviRel_VaultApplication_Logging_Name_Label",
            HelpText = "$$CyviRel_VaultApplication_Logging_Name_HelpText",
            IsRequired = true
        )]
        [Security(
            ChangeBy = SecurityAttribute.UserLevel.SystemAdmin,
            ViewBy = SecurityAttribute.UserLevel.SystemAdmin
        )]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets whether the target should be enabled.
        /// </summary>
        [DataMember(Order = 1)]
        [JsonConfEditor(
            Label = "$$CyviRel_VaultApplications_Logging_Enabled_Label",
            HelpText = "$$CyviRel_VaultApplications_Logging_Enabled_HelpText",
            DefaultValue = DefaultEnabled
        )]
        [Security(
            ChangeBy = SecurityAttribute.UserLevel.SystemAdmin,
            ViewBy = SecurityAttribute.UserLevel.SystemAdmin
        )]
        public bool Enabled { get; set; }

        /// <summary>
        /// Indicates whether <see cref="Enabled"/> should be serialized.
        /// </summary>
        public bool ShouldSerializeEnabled()
        {
            // Writes Enabled only when true. An omitted value reads back as false, which matches
            // DefaultEnabled, so the two must change together.
            return this.Enabled;
        }

        /// <summary>
        /// Indicates whether <see cref="MinimumLogLevel"/> should be serialized.
        /// </summary>
        public bool ShouldSerializeMinimumLogLevel()
        {
            // An omitted value is restored by the property initializer, so the default
            // round-trips without being written.
            return this.MinimumLogLevel != DefaultMinimumLogLevel;
        }

        /// <summary>
        /// Indicates whether <see cref="MaximumLogLevel"/> should be serialized.
        /// </summary>
        public bool ShouldSerializeMaximumLogLevel()
        {
            // An omitted value is restored by the property initializer, so the default
            // round-trips without being written.
            return this.MaximumLogLevel != DefaultMaximumLogLevel;
        }

        /// <summary>
        /// Gets or sets a placeholder for the advanced configuration of the connection.
        /// </summary>
        [DataMember(Order = int.MaxValue)]
        [JsonConfEditor(
            Label = "$$CyviRel_VaultApplications_Logging_Advanced_Label",
            HelpText = "$$CyviRel_VaultApplications_Logging_Advanced_HelpText",
            Hidden = true,
            ShowWhen = ShowOnlyWhenEnabled
        )]
        [Security(
            ChangeBy = SecurityAttribute.UserLevel.SystemAdmin,
            ViewBy = SecurityAttribute.UserLevel.SystemAdmin
        )]
        public AdvancedConfiguration Advanced { get; set; }

        /// <summary>
        /// Gets the name of this type's class.
        /// </summary>
        /// <para>Used to recreate the type (if possible) for deserialization.</para>
        /// <para>See also: <see cref="LoggingConfigurationManager{TLoggingConfiguration}.AddLogTargetConfiguration(ILogTargetConfiguration)"/></para>
        /// <para>See also: <seealso cref="LoggingConfigurationManager{TLoggingConfiguration}.ValidateConfiguration(TLoggingConfiguration)"/></para>
        public virtual string TypeName => this.GetType().FullName;

        /// <summary>
        /// Returns any validation results for this log target configuration class.
        /// </summary>
        /// <para>Note that this is not the place to return the validation results for the <see cref="Advanced"/> property, use <see cref="AdvancedConfiguration.GetValidationFindings()"/> instead.</para>
        /// <returns>A sequence of <see cref="ValidationFinding">validation findings</see>. May return an empty collection, but may not return null.</returns>
        /// <remarks>The implementation must not return null. Use Enumerable.Empty() instead.</remarks>
        public virtual IEnumerable<ValidationFinding> GetValidationFindings()
        {
            // This is an iterator, so nothing runs until the result is enumerated, and it then
            // reads the properties as they are at that time. Null, empty and whitespace-only names
            // all produce this error.
            if (string.IsNullOrWhiteSpace(this.Name))
            {
                // The path uses the runtime type's full name, so a subclass's finding points at
                // the concrete type rather than this base class.
                yield return
                    new ValidationFinding(
                        ValidationFindingType.Error,
                        this.GetType().FullName + "." + nameof(Name),
                        Resources.ValidationFindings.TargetNameNotConfigured);
            }
            // This compares enum values, so it depends on LogLevel's declaration order (Trace 0 up
            // to Fatal 5). Equal values are allowed, so Warn..Warn logs only warnings, while
            // Min=Error (4) with Max=Warn (3) is rejected. This check and the name check run
            // independently, so one target can yield two errors.
            if (this.MinimumLogLevel > this.MaximumLogLevel)
            {
                yield return
                    new ValidationFinding(
                        ValidationFindingType.Error,
                        this.GetType().FullName + "." + nameof(MinimumLogLevel),
                        Resources.ValidationFindings.MinimumLogLevelGreaterThanMaximum);
            }
        }

        /// <summary>
        /// Gets or sets the minimum level that should be written to the log.
        /// </summary>
        [DataMember(Order = 2)]
        [JsonConfEditor(
            Label = "$$CyviRel_VaultApplication_Logging_NLog_MinimumLogLevel_Label",
            HelpText = "$$CyviRel_VaultApplication_Logging_NLog_MinimumLogLevel_HelpText",
            DefaultValue = DefaultMinimumLogLevel,
            Hidden = true,
            ShowWhen = ShowOnlyWhenEnabled
        )]
        [Security(
            ChangeBy = SecurityAttribute.UserLevel.SystemAdmin,
            ViewBy = SecurityAttribute.UserLevel.SystemAdmin
        )]
        public LogLevel MinimumLogLevel { get; set; } = DefaultMinimumLogLevel;

        /// <summary>
        /// Gets or sets the maximum level that should be written to the log.
        /// </summary>
        [DataMember(Order = 3)]
        [JsonConfEditor(
            Label = "$$CyviRel_VaultApplication_Logging_NLog_MaximumLogLevel_Label",
            HelpText = "$$CyviRel_VaultApplication_Logging_NLog_MaximumLogLevel_HelpText",
            DefaultValue = DefaultMaximumLogLevel,
            Hidden = true,
            ShowWhen = ShowOnlyWhenEnabled
        )]
        [Security(
            ChangeBy = SecurityAttribute.UserLevel.SystemAdmin,
            ViewBy = SecurityAttribute.UserLevel.SystemAdmin
        )]
        public LogLevel MaximumLogLevel { get; set; } = DefaultMaximumLogLevel;


        /// <summary>
        /// Base class for advanced log target configurations.
        /// </summary>
        [DataContract]
        public abstract class AdvancedConfiguration
        {

            /// <summary>
            /// Protected constructor. To be inherited by a concrete implementation.
            /// </summary>
            protected AdvancedConfiguration()
            {
            }

        }
    }
}
