/*
 * Renders the vault's GUID as vault-guid in hyphenated form without braces. Initialize parses it
 * into a static property shared by all instances.
 */
using CyviRelAPI;
using NLog;
using NLog.LayoutRenderers;
using System;
using System.Text;

namespace CyviRel.VaultApplications.Logging.NLog.LayoutRenderers
{
    /// <summary>
    /// A log renderer for M-Files vault guid.
    /// </summary>
    [LayoutRenderer("vault-guid")]
    public class VaultGuidLayoutRenderer : VaultLayoutRendererBase
    {
        protected static Guid? VaultGuid { get; set; }

        protected override void Append(StringBuilder builder, LogEventInfo logEvent)
        {
            if (!VaultGuid.HasValue)
            {
                return;
            }

            builder.Append(VaultGuid.Value.ToString("D")); // store in canonical form
        }

        public override void Initialize(Vault vault)
        {
            // Reset first so that a null vault or a GUID string that fails to parse clears any
            // earlier value; Append then writes nothing.
            VaultGuid = null;

            if (System.Guid.TryParse(vault?.GetGUID(), out Guid vaultGuid))
            {
                VaultGuid = vaultGuid;
            }
        }
    }
}
