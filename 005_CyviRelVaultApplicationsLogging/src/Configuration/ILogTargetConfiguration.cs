using CyviRel.VAF.Configuration;
using System.Collections.Generic;

namespace CyviRel.VaultApplications.Logging.Configuration
{
    /// <summary>
    /// Represents the configuration for a single log target.
    /// </summary>
    public interface ILogTargetConfiguration
    {
        /// <summary>
        /// Gets or sets the logging target name.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets whether the logging target is enabled.
        /// </summary>
        bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets the minimum level that will be logged.
        /// </summary>
        /// <see cref="Logging.LogLevel"/>
        LogLevel MinimumLogLevel { get; set; }

        /// <summary>
        /// Gets or sets the maximum level that will be logged.
        /// </summary>
        /// <see cref="Logging.LogLevel"/>
        LogLevel MaximumLogLevel { get; set; }

        /// <summary>
        /// Gets the name of this type's class.
        /// </summary>
        string TypeName { get; }

        /// <summary>
        /// Returns all validation findings relevant to the target.
        /// </summary>
        /// <returns>A collection of validation findings; may return an empty collection, but may not return null.</returns>
        IEnumerable<ValidationFinding> GetValidationFindings();
    }
}
