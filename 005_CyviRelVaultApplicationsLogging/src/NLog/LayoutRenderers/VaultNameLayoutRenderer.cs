/*
 * Renders the vault name as vault-name, using a static property that Initialize sets and that all
 * instances share.
 */
using CyviRelAPI;
using NLog;
using NLog.LayoutRenderers;
using System.Text;

namespace CyviRel.VaultApplications.Logging.NLog.LayoutRenderers
{
    /// <summary>
    /// A log renderer for M-Files vault name.
    /// </summary>
    [LayoutRenderer("vault-name")]
    public class VaultNameLayoutRenderer : VaultLayoutRendererBase
    {
        protected static string VaultName { get; set; }

        protected override void Append(StringBuilder builder, LogEventInfo logEvent)
        {
            string name = VaultName;

            // Null, empty or whitespace-only names write nothing.
            if (string.IsNullOrWhiteSpace(name))
            {
                return;
            }

            builder.Append(name);
        }

        public override void Initialize(Vault vault)
        {
            // A null vault sets the name to null, clearing any earlier one.
            VaultName = vault?.Name;
        }
    }
}
