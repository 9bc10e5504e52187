using CyviRelAPI;
using NLog.LayoutRenderers;

namespace CyviRel.VaultApplications.Logging.NLog.LayoutRenderers
{
    /// <summary>
    /// Base class for Vault context-aware renderers.
    /// </summary>
    public abstract class VaultLayoutRendererBase : LayoutRenderer
    {
        /// <summary>
        /// Must be called when the context is initialized, to let the NLog renderer know base data on vault.
        /// </summary>
        /// <param name="vault"></param>
        public abstract void Initialize(Vault vault);
    }
}
