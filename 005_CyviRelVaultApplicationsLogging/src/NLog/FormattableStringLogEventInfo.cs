using CyviRel.VaultApplications.Logging;
using System;

namespace NLogLogger
{
    /// <summary>
    /// A log event whose message is still a formattable string, so that its values are formatted
    /// only when a target knows the sensitivity to filter them with.
    /// </summary>
    public class FormattableStringLogEventInfo : global::NLog.LogEventInfo
    {
        /// <summary>
        /// The message starts as the composite format with no parameters, so NLog never formats
        /// it; the sensitivity-aware wrapper replaces it with the filtered text.
        /// </summary>
        public FormattableStringLogEventInfo(global::NLog.LogLevel level, string loggerName, FormattableString message, ILoggingContext loggingContext, Exception exception)
            : base(level, loggerName, null, message?.Format, null, exception)
        {
            FormattableStringMessage = message;
            LoggingContext = loggingContext;
        }

        /// <summary>
        /// The message with its values.
        /// </summary>
        public FormattableString FormattableStringMessage { get; }

        /// <summary>
        /// The innermost logging context the message was logged in, if any.
        /// </summary>
        public ILoggingContext LoggingContext { get; }
    }
}
