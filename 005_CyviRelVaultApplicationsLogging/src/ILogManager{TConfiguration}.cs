using CyviRel.VaultApplications.Logging.Configuration;

namespace CyviRel.VaultApplications.Logging
{
    /// <summary>
    /// Represents a log manager with an interface to a vertain logging configuration.
    /// </summary>
    /// <typeparam name="TConfiguration">The type of the configuration interface to interface the log manager with.</typeparam>
    public interface ILogManager<TConfiguration>
        : ILogManager
        where TConfiguration : class, ILoggingConfiguration
    {
        /// <summary>
        /// Gets the current logging configuration.
        /// </summary>
        /// <remarks>IF the target configuration for an attached debugger is enabled but the debugger is not attached, then the return value of <see cref="Configuration"/> does not have the enabled target.</remarks>
        new TConfiguration Configuration { get; }

        /// <summary>
        /// Updates the log configuration.
        /// </summary>
        /// <param name="configuration">The new log configuration.</param>
        /// <remarks>The vault application with the logging component has to save the <see cref="ApplicationServerPersistentConfigurationStore{T}"/>
        /// to persist the updated configuration.</remarks>
        void UpdateConfiguration(TConfiguration configuration);
    }
}
