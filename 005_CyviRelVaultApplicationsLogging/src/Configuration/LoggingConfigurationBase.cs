using CyviRel.VAF.Configuration;
using CyviRel.VaultApplications.Logging.Sensitivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace CyviRel.VaultApplications.Logging.Configuration
{
    /// <summary>
    ///  Represents the configuration for a vault application logging.
    /// </summary>
    [DataContract]
    public abstract class LoggingConfigurationBase : ILoggingConfiguration
    {
        /// <summary>
        /// Condition to show an element only when logging is enabled.
        /// </summary>
        public const string ShowOnlyWhenEnabled = ".parent._children{.key == 'Enabled' && .value == true }";

        #region Data members

        /// <summary>
        /// Name of the logging type (if not a specific class).
        /// </summary>
        [IgnoreDataMember]
        [JsonConfEditor(Hidden = true)]
        string ILoggingConfiguration.TypeName => GetType().FullName;

        /// <summary>
        /// EmitDefaultValue false means a disabled setting is left out of the serialised
        /// configuration.
        /// </summary>
        [DataMember(Order = 0, EmitDefaultValue = false)]
        [JsonConfEditor(Label = "$$MFiles_VaultApplications_Logging_Enabled_Label", HelpText = "$$MFiles_VaultApplications_Logging_Enabled_HelpText", DefaultValue = false)]
        [Security(ViewBy = SecurityAttribute.UserLevel.VaultAdmin, ChangeBy = SecurityAttribute.UserLevel.VaultAdmin)]
        public bool Enabled { get; set; }

        /// <summary>
        /// Advanced configuration (hidden by default).
        /// </summary>
        [DataMember(Order = int.MaxValue, EmitDefaultValue = false)]
        [JsonConfEditor(Label = "$$MFiles_VaultApplications_Logging_Advanced_Label", HelpText = "$$MFiles_VaultApplications_Logging_Advanced_HelpText", Hidden = true, ShowWhen = ShowOnlyWhenEnabled)]
        [Security(ViewBy = SecurityAttribute.UserLevel.VaultAdmin, ChangeBy = SecurityAttribute.UserLevel.VaultAdmin)]
        public AdvancedConfiguration Advanced { get; set; }

        /// <summary>
        /// Whether internal diagnostics should be logged.
        /// </summary>
        bool ILoggingConfiguration.RenderInternalLogs => Advanced?.RenderInternalLogMessages ?? false;

        /// <summary>
        /// Resolves all log targets that are configured to be enabled.
        /// </summary>
        /// <remarks>
        /// This method retrieves the log target configurations from the current configuration object, 
        /// filters out any null values, and only returns those log targets that are marked as enabled 
        /// and do not have any validation errors. If the configuration object lacks any sub-configurations, 
        /// this method returns <see cref="Enumerable.Empty{TResult}"/>.
        /// </remarks>
        /// <returns>All enabled logging targets as defined in the current configuration.</returns>
        public virtual IEnumerable<ILogTargetConfiguration> GetEnabledLoggingTargets()
        {
            // When logging is disabled no target is returned, whatever each target's own setting.
            if (!Enabled)
            {
                yield break;
            }

            // Targets are returned only if they are non-null, enabled, and have no Error or
            // Critical findings; Warning findings do not exclude them.
            IEnumerable<ILogTargetConfiguration> validatedLogTargetConfigurations = GetAllLogTargetConfigurations()
                .Where(t => t != null)
                .Where(t => t.Enabled) ?? Enumerable.Empty<ILogTargetConfiguration>();

            // Include only valid (no errors) log targets.
            validatedLogTargetConfigurations = validatedLogTargetConfigurations
                .Where(t => !t.GetValidationFindings().Any(f => f.Type == ValidationFindingType.Error || f.Type == ValidationFindingType.Critical));

            // Evaluated lazily, so findings are checked again on each enumeration.
            foreach (var vlt in validatedLogTargetConfigurations)
            {
                yield return vlt;
            }
        }

        /// <summary>
        /// Returns all logging target configurations available.
        /// </summary>
        public abstract IEnumerable<ILogTargetConfiguration> GetAllLogTargetConfigurations();

        /// <summary>
        /// Gets validation finding for this configuration object by checking the configurations of all child
        /// log targets.
        /// </summary>
        /// <returns>Validation findings for the configurations.</returns>
        public virtual IEnumerable<ValidationFinding> GetValidationFindings()
        {
            // Alert on all iinvalid log target configurations.
            IEnumerable<ILogTargetConfiguration> logTargets = GetAllLogTargetConfigurations();

            // Findings come from every target, including disabled ones; a null target here throws.
            return logTargets.SelectMany(t => t.GetValidationFindings());
        }

        #region Advanced properties

        /// <summary>
        /// Current log sensitivity level.
        /// </summary>
        public Sensitivity.Sensitivity Sensitivity => Advanced?.Sensitivity ?? CyviRel.VaultApplications.Logging.Sensitivity.Sensitivity.MaximumSensitivity;

        /// <summary>
        /// Current custom sensitivity flags.
        /// </summary>
        public IEnumerable<string> CustomSensitivityFlags => (Advanced?.CustomSensitivityFlags ?? new List<CustomSensitivityOption>()).Select(f => f.Name);

        /// <summary>
        /// Advanced configuration for logging.
        /// </summary>
        [DataContract]
        public class AdvancedConfiguration
        {
            /// <summary>
            /// Shows the custom flags list only while the sensitivity value is "Custom".
            /// </summary>
            internal const string ShowOnlyWhenCustomSensitivityLevel = ".parent._children{.key == 'Sensitivity' && .value == 'Custom'}";

            /// <summary>
            /// Whether render internal log messages.
            /// </summary>
            [DataMember]
            [JsonConfEditor(Label = "$$MFiles_VaultApplications_Logging_RenderInternalLogMessages_Label", HelpText = "$$MFiles_VaultApplications_Logging_RenderInternalLogMessages_HelpText", DefaultValue = false)]
            [Security(ViewBy = SecurityAttribute.UserLevel.VaultAdmin, ChangeBy = SecurityAttribute.UserLevel.VaultAdmin)]
            public bool RenderInternalLogMessages { get; set; }

            /// <summary>
            /// Configuration property for sensitivity level.
            /// </summary>
            [DataMember(Order = int.MaxValue - 10)]
            [JsonConfEditor(DefaultValue = CyviRel.VaultApplications.Logging.Sensitivity.Sensitivity.MaximumSensitivity, Label = "$$MFiles_VaultApplication_Logging_Sensitivity_Label", HelpText = "$$MFiles_VaultApplication_Logging_Sensitivity_HelpText")]
            public Sensitivity.Sensitivity Sensitivity { get; set; }

            /// <summary>
            /// Configuration property for custom sensitivity flags.
            /// </summary>
            [DataMember(Order = int.MaxValue - 9)]
            [JsonConfEditor(Label = "$$MFiles_VaultApplication_Logging_CustomSensitivity_Label", HelpText = "$$MFiles_VaultApplication_Logging_CustomSensitivity_HelpText", ChildName = "$$MFiles_VaultApplication_Logging_CustomSensitivity_ChildName", Hidden = true, ShowWhen = ShowOnlyWhenCustomSensitivityLevel)]
            public List<CustomSensitivityOption> CustomSensitivityFlags { get; set; }

            /// <summary>
            /// Configuration property for context separator.
            /// </summary>
            [DataMember(Order = int.MaxValue - 11)]
            [JsonConfEditor(DefaultValue = NLog.LayoutRenderers.ContextLayoutRenderer.DefaultSeparator, Label = "$$MFiles_VaultApplication_Logging_Context_Separator_Label", HelpText = "$$MFiles_VaultApplication_Logging_Context_Separator_HelpText")]
            public string ContextSeparator { get; set; } = NLog.LayoutRenderers.ContextLayoutRenderer.DefaultSeparator;
        }

        /// <summary>
        /// Configuration object for custom sensitivity.
        /// </summary>
        [DataContract]
        public class CustomSensitivityOption
        {
            /// <summary>
            /// <see cref="LogSensitivityCustomFormatter"/>-compliant name of the custom sensitivity flag.
            /// </summary>
            [DataMember]
            [JsonConfEditor(TypeEditor = "options")]
            [ValueOptions(typeof(CustomSensitivityFlagsOptionsProvider))]
            public string Name { get; set; }
        }

        #endregion

        #endregion
    }
}
