using System;

namespace CyviRel.VaultApplications.Logging
{
    /// <summary>
    /// Represents a log manager that sets up and maintains logging configurations and gives access to getting loggers in all modules.
    /// </summary>
    public interface ILogManager
    {
        /// <summary>
        /// Gets the current logging configuration.
        /// </summary>
        /// <remarks>IF the target configuration for an attached debugger is enabled but the debugger is not attached, then the return value of <see cref="Configuration"/> does not have the enabled target.</remarks>
        Configuration.ILoggingConfiguration Configuration { get; }

        /// <summary>
        /// Initializes the configuration requests from the associated vault application server.
        /// 
        /// This function also sets the custom <see cref="NLogManager.VaultLayoutRenderer"/> for NLog, in case there is a need to refer to vault in the NLog Target configuration.
        /// 
        /// It must be called before requesting any logger instances.
        /// </summary>
        /// <param name="vault">The vault for initializing.</param>
        void Initialize(CyviRelAPI.Vault vault);

        /// <summary>
        /// Updates the log configuration.
        /// </summary>
        /// <param name="configuration">The new log configuration.</param>
        /// <remarks>The vault application with the logging component has to save the <see cref="ApplicationServerPersistentConfigurationStore{T}"/>
        /// to persist the updated configuration.</remarks>
        void UpdateConfiguration(Configuration.ILoggingConfiguration configuration);

        /// <summary>
        /// Asks for a logger instance.
        /// </summary>
        /// <typeparam name="T">The type to get logger for.</typeparam>
        /// <returns>A new instance of <see cref="ILogger"/>, never null.</returns>
        ILogger GetLogger<T>();

        /// <summary>
        /// Asks for a logger instance.
        /// </summary>
        /// <param name="t">The type to get logger for. Must not be null.</param>
        /// <returns>A new instance of <see cref="ILogger"/>, never null.</returns>
        /// <see cref="GetLogger{T}()"/>
        /// <see cref="System.ArgumentNullException"></see>
        ILogger GetLogger(Type t);

        /// <summary>
        /// Gets whether the application is logging to an attached debugger.
        /// </summary>
        bool LogToAttachedDebugger { get; }

        /// <summary>
        /// Enables the app to start logging to an attached debugger
        /// </summary>
        /// <param name="settings">Advanced setting for the debugger.</param>
        /// <remarks>If debugger is not attached, <see cref="Configuration"/> remains unaltered. If debugger is attached, <seealso cref="Configuration"/> contains the logging target for the attached debugger.</remarks>
        void EnableLoggingToAttachedDebugger(AttachedDebuggerLoggingSettings settings = null);

        /// <summary>
        /// Disables logging to an attached debugger.
        /// </summary>
        void DisableLoggingToAttachedDebugger();

        /// <summary>
        /// Shuts the logging subsystem down, releasing all resources allocated and inhibiting logging.
        /// </summary>
        /// <remarks>The logging manager cannot be initalized after this function has been called it has been called once. Logging requests return
        /// a NullLogger after this has been called.</remarks>
        void Shutdown();
    }
}
