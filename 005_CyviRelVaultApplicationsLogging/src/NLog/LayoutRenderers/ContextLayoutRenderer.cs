using NLog;
using NLog.LayoutRenderers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CyviRel.VaultApplications.Logging.NLog.LayoutRenderers
{
    /// <summary>
    /// A log renderer for the logging context (if any).
    /// </summary>
    [LayoutRenderer("log-context")]
    public class ContextLayoutRenderer : LayoutRenderer
    {
        /// <summary>
        /// Separator to use between context layers
        /// </summary>
        public static string Separator { get; set; } = DefaultSeparator;

        /// <summary>
        /// Default value for separator.
        /// </summary>
        public const string DefaultSeparator = ";";

        /// <summary>
        /// Writes nothing when the event carries no context property.
        /// </summary>
        protected override void Append(StringBuilder builder, LogEventInfo logEvent)
        {
            if (logEvent?.Properties is null || !logEvent.Properties.ContainsKey(Constants.PropertyNames.Context))
            {
                return;
            }

            var prop = logEvent.Properties[Constants.PropertyNames.Context];

            // A plain string is written as is; a string sequence is joined with Separator, so
            // ["A", "B"] gives "A;B" with the default; any other type writes nothing.
            if (prop is string s)
            {
                builder.Append(s);
            }
            else if (prop is IEnumerable<string> e)
            {
                // Separator is static, so changing it affects every instance of this renderer at
                // once.
                builder.Append(String.Join(Separator, e));
            }
        }
    }
}
