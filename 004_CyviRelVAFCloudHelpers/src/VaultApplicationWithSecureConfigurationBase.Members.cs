using CyviRel.VAF.Configuration;

namespace CyviRel.VAF.CloudHelpers
{
    /// <summary>
    /// The state of the base class: where the configuration is stored, the manager that keeps its
    /// secrets out of the admin console, the node that shows it there and the live configuration.
    /// </summary>
    public partial class VaultApplicationWithSecureConfigurationBase<TSecureConfiguration>
    {
        /// <summary>The namespace under which the configuration is stored.</summary>
        protected string ConfNamespace { get; }

        /// <summary>The key under which the configuration is stored.</summary>
        protected string ConfKey { get; }

        /// <summary>Loads and saves the configuration with its secrets masked.</summary>
        protected SecureConfigurationManager<TSecureConfiguration> ConfManager { get; }

        protected string ConfigurationNodeId { get; }

        protected string ConfigurationNodeName { get; }

        protected string ConfigurationNodeDescription { get; }

        protected int ConfigurationNodeSortPriority { get; }

        /// <summary>The live configuration: loaded at start, replaced when the console saves.</summary>
        public TSecureConfiguration Configuration { get; protected set; } = new TSecureConfiguration();
    }
}
