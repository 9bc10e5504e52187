using NLog;
using NLog.LayoutRenderers;
using System.Text;

namespace CyviRel.VaultApplications.Logging.NLog.LayoutRenderers.Application
{
    /// <summary>
    /// A log renderer for the current application name.
    /// </summary>
    [LayoutRenderer("application-name")]
    public class ApplicationNameLayoutRenderer : LayoutRenderer
    {
        protected override void Append(StringBuilder builder, LogEventInfo logEvent)
        {
            // Appends nothing when no definition is loaded, since the name is then null.
            builder.Append(ApplicationDefinition.Name);
        }
    }
}
