using System;

namespace CyviRel.VaultApplications.Logging
{
    /// <summary>
    /// Provides the functionality to log messages.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// Begins logging context with an optional context value. If the log is not enabled, the state and scope data can still be used as a structured logger.
        /// </summary>
        /// <example>
        /// <code>
        /// using(var scope=logger.BeginLoggingContext($"{nameof(ObtainDocument)} {documentKey}"))
        /// {
        ///     using(scope.BeginLoggingContext($"{nameof(ObtainFile)} {displayName} (File: {fileKey}, Version: {version})"))
        /// //...
        /// }
        /// </code>
        /// </example>
        /// <param name="value">The context value to build into the logging context. Optional.</param>
        /// <returns>An instance of <see cref="ILoggingContext"/>, never null.</returns>
        ILoggingContext BeginLoggingContext(FormattableString value);

        /// <summary>
        /// Begins a context from an existing one, for example one created on a different ILogger,
        /// as ILoggingContext.CloneTo describes. Because value defaults to null, a caller can carry
        /// an existing context into this logger without adding a new message. Calling
        /// BeginLoggingContext(null) with an untyped null binds to the single-argument
        /// FormattableString overload, not this one, because C# prefers the candidate that needs no
        /// default arguments. To clone with no message, pass a variable typed as ILoggingContext.
        /// Any interpolated string argument converts to FormattableString and can only fill value,
        /// never contextToClone. The returned context is an ILogger and IDisposable, so it can be
        /// nested and should be disposed in a using block like the one in the example above.
        /// </summary>
        ILoggingContext BeginLoggingContext(ILoggingContext contextToClone, FormattableString value = null);

        /// <summary>
        /// Writes a log message to the log.
        /// </summary>
        /// <param name="logLevel">The log level with which to log the message.</param>
        /// <param name="message">The message to log.</param>
        void Log(LogLevel logLevel, FormattableString message);

        /// <summary>
        /// Writes a log message and the associated exception to the log.
        /// </summary>
        /// <param name="exception">The exception to log.</param>
        /// <param name="logLevel">The log level with which to log the message.</param>
        /// <param name="message">The message to log.</param>
        void Log(
            Exception exception,
            LogLevel logLevel,
            FormattableString message);

        #region Without exception
        /// <summary>
        /// Writes the diagnostic message at the Trace level.
        /// </summary>
        /// <param name="message">The message to log.</param>
        void Trace(FormattableString message);

        /// <summary>
        /// Writes the diagnostic message at the Debug level.
        /// </summary>
        /// <param name="message">The message to log.</param>
        void Debug(FormattableString message);

        /// <summary>
        /// Writes the diagnostic message at the Info level.
        /// </summary>
        /// <param name="message">The message to log.</param>
        void Info(FormattableString message);

        /// <summary>
        /// Writes the diagnostic message at the Warn level.
        /// </summary>
        /// <param name="message">The message to log.</param>
        void Warn(FormattableString message);

        /// <summary>
        /// Writes the diagnostic message at the Error level.
        /// </summary>
        /// <param name="message">The message to log.</param>
        void Error(FormattableString message);

        /// <summary>
        /// Writes the diagnostic message at the Fatal level.
        /// </summary>
        /// <param name="message">The message to log.</param>
        void Fatal(FormattableString message);
        #endregion

        #region With exception
        /// <summary>
        /// Writes the diagnostic message with an exception at the Trace level.
        /// </summary>
        /// <param name="exception">The exception to log.</param>
        /// <param name="message">The message to log.</param>
        void Trace(Exception exception, FormattableString message);

        /// <summary>
        /// Writes the diagnostic message with an exception at the Debug level.
        /// </summary>
        /// <param name="exception">The exception to log.</param>
        /// <param name="message">The message to log.</param>
        void Debug(Exception exception, FormattableString message);

        /// <summary>
        /// Writes the diagnostic message with an exception at the Info level.
        /// </summary>
        /// <param name="exception">The exception to log.</param>
        /// <param name="message">The message to log.</param>
        void Info(Exception exception, FormattableString message);

        /// <summary>
        /// Writes the diagnostic message with an exception at the Warn level.
        /// </summary>
        /// <param name="exception">The exception to log.</param>
        /// <param name="message">The message to log.</param>
        void Warn(Exception exception, FormattableString message);

        /// <summary>
        /// Writes the diagnostic message with an exception at the Error level.
        /// </summary>
        /// <param name="exception">The exception to log.</param>
        /// <param name="message">The message to log.</param>
        void Error(Exception exception, FormattableString message);

        /// <summary>
        /// Writes the diagnostic message with an exception at the Fatal level.
        /// </summary>
        /// <param name="exception">The exception to log.</param>
        /// <param name="message">The message to log.</param>
        void Fatal(Exception exception, FormattableString message);
        #endregion
    }
}
