using NLog;
using NLog.LayoutRenderers;
using System;
using System.Text;

namespace CyviRel.VaultApplications.Logging.NLog.LayoutRenderers.Application
{
    /// <summary>
    /// A log renderer for the current application's GUID.
    /// </summary>
    [LayoutRenderer("application-guid")]
    public class ApplicationGuidLayoutRenderer : LayoutRenderer
    {
        protected override void Append(StringBuilder builder, LogEventInfo logEvent)
        {
            // Renders the empty GUID rather than nothing when no definition is loaded, so the
            // field always has a value.
            builder.Append((ApplicationDefinition.Guid ?? Guid.Empty).ToString("D")); // ensure we have a guid in canonical form
        }
    }
}
