using NLog;
using NLog.LayoutRenderers;
using System.Text;

namespace CyviRel.VaultApplications.Logging.NLog.LayoutRenderers.Application
{
    /// <summary>
    /// A log renderer for the current application version.
    /// </summary>
    [LayoutRenderer("application-version")]
    public class ApplicationVersionLayoutRenderer : LayoutRenderer
    {
        protected override void Append(StringBuilder builder, LogEventInfo logEvent)
        {
            // Appends nothing when no version was read, since the version is then null.
            builder.Append(ApplicationDefinition.Version?.ToString());
        }
    }
}
