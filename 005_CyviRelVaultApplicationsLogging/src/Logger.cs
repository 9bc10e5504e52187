using CyviRel.VaultApplications.Logging.NLog.ExtensionMethods;
using NLogLogger;
using System;

namespace CyviRel.VaultApplications.Logging
{
    /// <summary>
    /// Hands out loggers over NLog; works before any log manager is initialized, and the loggers
    /// pick up the configuration once it is applied.
    /// </summary>
    public static class LogManager
    {
        /// <summary>
        /// Returns a new logger named after <paramref name="type"/>; with a context, that context
        /// cloned onto the new logger.
        /// </summary>
        public static ILogger GetLogger(Type type, ILoggingContext context)
        {
            var logger = new VaultApplicationLogger(global::NLog.LogManager.GetLogger(type.FullName));
            return context is null ? logger : context.CloneTo(logger);
        }
    }

    /// <summary>
    /// A logger that writes formattable-string events to an NLog logger.
    /// </summary>
    internal class VaultApplicationLogger : ILogger
    {
        public VaultApplicationLogger(global::NLog.Logger nlogLogger)
        {
            NLogLogger = nlogLogger;
        }

        /// <summary>
        /// The NLog logger that events are written to.
        /// </summary>
        internal global::NLog.Logger NLogLogger { get; }

        /// <summary>
        /// The context the events of this logger are logged in; none for a plain logger.
        /// </summary>
        protected virtual ILoggingContext EventContext => null;

        public void Log(Exception exception, LogLevel logLevel, FormattableString message)
        {
            var level = logLevel.ToNLogLevel();
            if (!NLogLogger.IsEnabled(level))
                return;
            // The wrapper type lets NLog find the real caller for ${callsite}.
            NLogLogger.Log(typeof(VaultApplicationLogger), new FormattableStringLogEventInfo(level, NLogLogger.Name, message, EventContext, exception));
        }

        public void Log(LogLevel logLevel, FormattableString message) => Log(null, logLevel, message);

        public ILoggingContext BeginLoggingContext(FormattableString value) => new LoggingContext(this, value);

        public ILoggingContext BeginLoggingContext(ILoggingContext contextToClone, FormattableString value = null)
        {
            var context = contextToClone?.CloneTo(this) ?? new LoggingContext(this, null);
            return value is null ? context : context.BeginLoggingContext(value);
        }

        public void Trace(FormattableString message) => Log(null, LogLevel.Trace, message);
        public void Debug(FormattableString message) => Log(null, LogLevel.Debug, message);
        public void Info(FormattableString message) => Log(null, LogLevel.Info, message);
        public void Warn(FormattableString message) => Log(null, LogLevel.Warn, message);
        public void Error(FormattableString message) => Log(null, LogLevel.Error, message);
        public void Fatal(FormattableString message) => Log(null, LogLevel.Fatal, message);
        public void Trace(Exception exception, FormattableString message) => Log(exception, LogLevel.Trace, message);
        public void Debug(Exception exception, FormattableString message) => Log(exception, LogLevel.Debug, message);
        public void Info(Exception exception, FormattableString message) => Log(exception, LogLevel.Info, message);
        public void Warn(Exception exception, FormattableString message) => Log(exception, LogLevel.Warn, message);
        public void Error(Exception exception, FormattableString message) => Log(exception, LogLevel.Error, message);
        public void Fatal(Exception exception, FormattableString message) => Log(exception, LogLevel.Fatal, message);
    }

    /// <summary>
    /// A logging context: logs through the NLog logger of the logger it was begun on, carrying
    /// itself so that its message and those of its parents are rendered with each event.
    /// </summary>
    internal class LoggingContext : VaultApplicationLogger, ILoggingContext
    {
        public LoggingContext(ILogger logger, FormattableString message)
            : base(((VaultApplicationLogger)logger).NLogLogger)
        {
            Logger = logger;
            Message = message;
        }

        public ILogger Logger { get; }

        public FormattableString Message { get; set; }

        protected override ILoggingContext EventContext => this;

        /// <summary>
        /// Clones the chain of parent contexts onto <paramref name="logger"/>, keeping each message.
        /// </summary>
        public ILoggingContext CloneTo(ILogger logger)
            => new LoggingContext(Logger is ILoggingContext parent ? parent.CloneTo(logger) : logger, Message);

        /// <summary>
        /// A context holds nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
