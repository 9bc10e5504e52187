namespace CyviRel.VaultApplications.Logging
{
    /// <summary>
    /// Settings of the log target that writes to an attached debugger.
    /// </summary>
    public class AttachedDebuggerLoggingSettings
    {
        /// <summary>
        /// Gets or sets the minimum level written to the debugger.
        /// </summary>
        public LogLevel MinimumLogLevel { get; set; } = LogLevel.Trace;

        /// <summary>
        /// Gets or sets the maximum level written to the debugger.
        /// </summary>
        public LogLevel MaximumLogLevel { get; set; } = LogLevel.Fatal;

        /// <summary>
        /// Gets or sets the NLog layout; null uses the default layout.
        /// </summary>
        public string Layout { get; set; }
    }
}
