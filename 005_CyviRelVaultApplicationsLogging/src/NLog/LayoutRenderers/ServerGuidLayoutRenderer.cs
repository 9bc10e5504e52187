/*
 * Renders the GUID of the vault's current server attachment as server-guid. Initialize must run
 * first; it stores the parsed GUID in a static property that every instance shares.
 */
using CyviRelAPI;
using NLog;
using NLog.LayoutRenderers;
using System;
using System.Text;

namespace CyviRel.VaultApplications.Logging.NLog.LayoutRenderers
{
    /// <summary>
    /// A log renderer for the server Guid (if any).
    /// </summary>
    [LayoutRenderer("server-guid")]
    public class ServerGuidLayoutRenderer : VaultLayoutRendererBase
    {
        protected static Guid? ServerGuid { get; set; }

        protected override void Append(StringBuilder builder, LogEventInfo logEvent)
        {
            if (!ServerGuid.HasValue)
            {
                return;
            }

            builder.Append(ServerGuid.Value.ToString("D")); // store in canonical form
        }

        public override void Initialize(Vault vault)
        {
            // Cleared first so that a null vault, no current attachment or an unparsable server ID
            // leaves no GUID from an earlier call, and Append writes nothing.
            ServerGuid = null;

            if (vault?.GetVaultServerAttachments() is VaultServerAttachments attachments && attachments.GetCurrent() is VaultServerAttachment attachment &&
                (Guid.TryParse(attachment.ServerID, out Guid serverGuid))
                )
            {
                ServerGuid = serverGuid;
            }
        }
    }
}
