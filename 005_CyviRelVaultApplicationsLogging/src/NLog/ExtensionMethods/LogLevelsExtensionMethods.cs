using NLog;
using System;
using System.Resources;

namespace CyviRel.VaultApplications.Logging.NLog.ExtensionMethods
{
    /// <summary>
    /// Extension methods for <see cref="LogLevel"/> for the logger itself.
    /// </summary>
    public static class LogLevelsExtensionMethods
    {
        /// <summary>
        /// Converts a given <paramref name="logLevel"/> into an <see cref="global::NLog.LogLevel"/> instance.
        /// </summary>
        /// <param name="logLevel">Log level ot use.</param>
        /// <exception cref="NotImplementedException"><paramref name="logLevel"/> is not implemented.</exception>
        /// <returns></returns>
        internal static global::NLog.LogLevel ToNLogLevel(this LogLevel logLevel)
        {
            switch (logLevel)
            {
                case LogLevel.Trace: return global::NLog.LogLevel.Trace;
                case LogLevel.Debug: return global::NLog.LogLevel.Debug;
                case LogLevel.Info: return global::NLog.LogLevel.Info;
                case LogLevel.Warn: return global::NLog.LogLevel.Warn;
                case LogLevel.Error: return global::NLog.LogLevel.Error;
                case LogLevel.Fatal: return global::NLog.LogLevel.Fatal;
                // Any value without a case throws, so a new level must be added to both switches.
                default: throw new NotImplementedException(string.Format(Resources.NLog.Exceptions.LogLevelNotHandled, logLevel));
            }
        }

        /// <summary>
        /// Returns the localized display name for log level <paramref name="logLevel"/>.
        /// </summary>
        public static string ToDisplayString(this LogLevel logLevel)
        {
            switch (logLevel)
            {
                case LogLevel.Trace: return Resources.Configuration.CyviRel_VaultApplications_Logging_LogLevel_Trace_Label;
                case LogLevel.Debug: return Resources.Configuration.CyviRel_VaultApplications_Logging_LogLevel_Debug_Label;
                case LogLevel.Info: return Resources.Configuration.CyviRel_VaultApplications_Logging_LogLevel_Info_Label;
                case LogLevel.Warn: return Resources.Configuration.CyviRel_VaultApplications_Logging_LogLevel_Warn_Label;
                case LogLevel.Error: return Resources.Configuration.CyviRel_VaultApplications_Logging_LogLevel_Error_Label;
                case LogLevel.Fatal: return Resources.Configuration.CyviRel_VaultApplications_Logging_LogLevel_Fatal_Label;
                // Labels come from localized resources, so the text depends on the current UI
                // culture.
                default: throw new NotImplementedException(string.Format(Resources.NLog.Exceptions.LogLevelNotHandled, logLevel));
            }
        }

    }
}
