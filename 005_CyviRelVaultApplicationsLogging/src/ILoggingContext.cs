using System;

namespace CyviRel.VaultApplications.Logging
{
    /// <summary>
    /// Represents a logging context that can be used within a using block to execute code with added context.
    /// </summary>
    /// <remarks>The context application context is guaranteed to be on the top of the logging stack during initialization and disposal.</remarks>
    public interface ILoggingContext
        : ILogger, IDisposable
    {
        /// <summary>
        /// Gets the logger instance associated with this context.
        /// </summary>
        ILogger Logger { get; }

        /// <summary>
        /// Gets or sets the message associated with this context.
        /// </summary>
        FormattableString Message { get; set; }

        /// <summary>
        /// Clones the context to a different logger instance.
        /// </summary>
        /// <param name="logger">The instance to clone the logging stack to.</param>
        /// <returns></returns>
        /// <remarks>This function is intended to be used when re-using code that has been logged to this logger but needs to be associated with another logger instance.</remarks>
        ILoggingContext CloneTo(ILogger logger);
    }
}
