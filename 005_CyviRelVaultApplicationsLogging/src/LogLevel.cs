using CyviRel.VAF.Configuration;
using System.Diagnostics;

namespace CyviRel.VaultApplications.Logging
{
    /// <summary>
    /// Represents the log level for logged messages.
    /// </summary>
    public enum LogLevel
    {
        ///<summary>
        ///Maximum verbosity logging level, with all tracing levels included.
        ///</summary>
        ///<remarks>
        ///<para>This is the trace log level and conforms to the trace level of NLog 4.5 and .NET Standard log levels.</para>
        /// <para>See also: https://github.com/NLog/NLog/wiki/Trace-method</para>
        /// <para>See also: https://msdn.microsoft.com/en-us/library/microsoft.extensions.logging.loglevel(v=vs.110).aspx</para>
        ///</remarks>
        [JsonConfEditor(
            Label = "$$CyviRel_VaultApplications_Logging_LogLevel_Trace_Label",
            HelpText = "$$CyviRel_VaultApplications_Logging_LogLevel_Trace_HelpText"
        )]
        Trace,

        ///<summary>
        ///Verbose logging level, a lot of logging information.
        ///</summary>
        ///<remarks>
        ///<para>This is the debug log level and conforms to the debug level of NLog 4.5 and .NET Standard log levels.</para>
        /// <para>See also: https://github.com/NLog/NLog/wiki/Debug-method</para>
        /// <para>See also: https://msdn.microsoft.com/en-us/library/microsoft.extensions.logging.loglevel(v=vs.110).aspx</para>
        ///</remarks>
        [JsonConfEditor(
            Label = "$$CyviRel_VaultApplications_Logging_LogLevel_Debug_Label",
            HelpText = "$$CyviRel_VaultApplications_Logging_LogLevel_Debug_HelpText"
        )]
        Debug,

        ///<summary>
        ///Informational logging messages.
        ///</summary>
        ///<remarks>
        ///<para>This is the info log level and conforms to the info level of NLog 4.5 and .NET Standard log levels.</para>
        /// <para>See also: https://github.com/NLog/NLog/wiki/Info-method</para>
        /// <para>See also: https://msdn.microsoft.com/en-us/library/microsoft.extensions.logging.loglevel(v=vs.110).aspx</para>
        ///</remarks>
        [JsonConfEditor(
            Label = "$$CyviRel_VaultApplications_Logging_LogLevel_Info_Label",
            HelpText = "$$CyviRel_VaultApplications_Logging_LogLevel_Info_HelpText"
        )]
        Info,

        ///<summary>
        ///Warnings, e.g. i/o errors or such that can be handled/ignored.
        ///</summary>
        ///<remarks>
        ///<para>This is the warn log level and conforms to the warn level of NLog 4.5 and .NET Standard log levels.</para>
        ///<para>See also: https://github.com/NLog/NLog/wiki/Warn-method</para>
        /// <para>See also: https://msdn.microsoft.com/en-us/library/microsoft.extensions.logging.loglevel(v=vs.110).aspx</para>
        ///</remarks>
        [JsonConfEditor(
            Label = "$$CyviRel_VaultApplications_Logging_LogLevel_Warn_Label",
            HelpText = "$$CyviRel_VaultApplications_Logging_LogLevel_Warn_HelpText"
        )]
        Warn,

        ///<summary>
        ///Error: application failures.
        ///</summary>
        ///<remarks>
        ///<para>This is the error log level and conforms to the error level of NLog 4.5 and .NET Standard log levels.</para>
        /// <para>See also: https://github.com/NLog/NLog/wiki/Error-method</para>
        /// <para>See also: https://msdn.microsoft.com/en-us/library/microsoft.extensions.logging.loglevel(v=vs.110).aspx</para>
        ///</remarks>
        [JsonConfEditor(
            Label = "$$CyviRel_VaultApplications_Logging_LogLevel_Error_Label",
            HelpText = "$$CyviRel_VaultApplications_Logging_LogLevel_Error_HelpText"
        )]
        Error,

        ///<summary>
        ///Fatal: very serioius errors.
        ///</summary>
        ///<remarks>
        ///<para>This is the fatal log level and conforms to the fatal level of NLog 4.5 and .NET Standard log levels.</para>
        /// <para>See also: https://github.com/NLog/NLog/wiki/Fatal-method</para>
        /// <para>See also: https://msdn.microsoft.com/en-us/library/microsoft.extensions.logging.loglevel(v=vs.110).aspx</para>
        ///</remarks>
        [JsonConfEditor(
            Label = "$$CyviRel_VaultApplications_Logging_LogLevel_Fatal_Label",
            HelpText = "$$CyviRel_VaultApplications_Logging_LogLevel_Fatal_HelpText"
        )]
        Fatal
    }
}
