namespace CyviRel.VaultApplications.Logging
{
    /// <summary>
    /// Names shared by the logger and the NLog parts.
    /// </summary>
    internal static class Constants
    {
        internal static class PropertyNames
        {
            /// <summary>
            /// The log event property that holds the logging context stack, outermost first.
            /// </summary>
            internal const string Context = "CyviRel.VaultApplications.Logging.Context";
        }
    }
}
