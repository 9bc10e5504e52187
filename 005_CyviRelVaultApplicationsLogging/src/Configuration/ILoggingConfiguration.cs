using CyviRel.VaultApplications.Logging.Configuration;
using CyviRel.VaultApplications.Logging.Sensitivity;
using CyviRel.VAF.Configuration;
using System.Collections.Generic;

namespace CyviRel.VaultApplications.Logging.Configuration
{
    /// <summary>
    /// Represents the logging configuration in a vault application.
    /// </summary>
    public interface ILoggingConfiguration
    {
        /// <summary>
        /// Gets a fully-qualified name of this type.
        /// </summary>
        /// <para>This instance must be able to create a new implementation of <see cref="LoggingConfigurationManager{TLoggingConfiguration}"/> by first validating this property and then using <see cref="LoggingConfigurationManager{TLoggingConfiguration}.AddLogTargetConfiguration(ILogTargetConfiguration)"/>.</para>
        /// <para>See also: <seealso cref="LoggingConfigurationManager{TLoggingConfiguration}.ValidateConfiguration(TLoggingConfiguration)"/></para>
        string TypeName { get; }

        /// <summary>
        /// Gets whether logging is enabled.
        /// </summary>
        bool Enabled { get; }

        /// <summary>
        /// Gets whether internal NLog logs should be rendered.
        /// </summary>
        bool RenderInternalLogs { get; }

        /// <summary>
        /// Gets the sensitivity to use when logging.
        /// </summary>
        Sensitivity.Sensitivity Sensitivity { get; }

        /// <summary>
        /// Gets custom flags that may be used when determining which fields should be hidden when logging <see cref="Sensitivity.Sensitivity.Custom"/>.
        /// </summary>
        IEnumerable<string> CustomSensitivityFlags { get; }

        /// <summary>
        /// Gets all log target implementations.
        /// </summary>
        /// <returns>A collection of log targets.</returns>
        IEnumerable<ILogTargetConfiguration> GetAllLogTargetConfigurations();

        /// <summary>
        /// Gets the enabled log target implementations.
        /// </summary>
        /// <returns>A collection of enabled log targets.</returns>
        IEnumerable<ILogTargetConfiguration> GetEnabledLoggingTargets();

        /// <summary>
        /// Returns a list of validation results for this configuration.
        /// </summary>
        /// <returns>A collection of validation findings.</returns>
        IEnumerable<ValidationFinding> GetValidationFindings();
    }
}
