// Stand-in for the platform's vault application framework: the base of vault applications, what
// the server calls to start one, and the admin configurations it registers its nodes with.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CyviRel.VAF.Configuration;
using CyviRel.VAF.Configuration.Domain;
using CyviRelAPI;

namespace CyviRel.VAF
{
    public abstract class VaultApplicationBase
    {
        private IConfigurationStorage configurationStorage;

        /// <summary>Created on first use, so a subclass may build it from its own fields.</summary>
        protected IConfigurationStorage ConfigurationStorage =>
            configurationStorage ?? (configurationStorage = CreateConfigurationStorage());

        protected virtual IConfigurationStorage CreateConfigurationStorage() => new VaultConfigurationStorage();

        /// <summary>Loads the configuration objects of the application from the vault.</summary>
        protected virtual void PopulateConfigurationObjects(Vault vault)
        {
        }

        /// <summary>What the server calls when it starts the application on a vault.</summary>
        public void Start(Vault vault)
        {
            PopulateConfigurationObjects(vault);
        }
    }
}

namespace CyviRel.VAF.Common
{
    public static class MFUtils
    {
        /// <summary>The types of the assembly that could be loaded.</summary>
        public static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }
    }
}

namespace CyviRel.VAF.AdminConfigurations
{
    public interface IAdminConfigurations
    {
        void AddRootNode(IConfigurationDomainNode node);
    }

    public interface IUsesAdminConfigurations
    {
        void InitializeAdminConfigurations(IAdminConfigurations adminConfigurations);
    }

    /// <summary>The admin console's list of root nodes, in the order they were added.</summary>
    public class AdminConfigurations : IAdminConfigurations
    {
        private readonly List<IConfigurationDomainNode> rootNodes = new List<IConfigurationDomainNode>();

        public IReadOnlyList<IConfigurationDomainNode> RootNodes => rootNodes;

        public void AddRootNode(IConfigurationDomainNode node) => rootNodes.Add(node);
    }
}
