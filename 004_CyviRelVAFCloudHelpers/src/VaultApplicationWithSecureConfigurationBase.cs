/*
 * Secure storage holds this vault application's configuration, and the application appears as a
 * root node in the admin configuration tree. The constructor fills in defaults and builds a
 * SecureConfigurationManager keyed by a namespace and key. CreateConfigurationStorage hands that
 * manager's storage to the framework, and PopulateConfigurationObjects loads into a property named
 * "Configuration" found by reflection. The domain-node methods return the stored id, name,
 * description and priority, and route editor reads and saves through the manager's redacted text.
 * Validate checks both the configuration and the assembly's top-level types, and GetCommands
 * supplies a refresh command and the handler behind the dashboard button.
 */
using CyviRel.VAF.AdminConfigurations;
using CyviRel.VAF.Common;
using CyviRelAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using CyviRel.VAF.Configuration.AdminConfigurations;
using CyviRel.VAF.Configuration.Domain.Dashboards;
using CyviRel.VAF.Configuration;
using CyviRel.VAF.Configuration.Domain;
using CyviRel.VAF.Configuration.JsonEditor;

namespace CyviRel.VAF.CloudHelpers
{
    /// <summary>
    /// A base implementation of a vault application
    /// </summary>
    /// <typeparam name="TSecureConfiguration">The configuration type.</typeparam>
    public partial class VaultApplicationWithSecureConfigurationBase<TSecureConfiguration>
        : VaultApplicationBase, IUsesAdminConfigurations, IConfigurationDomainNode
        where TSecureConfiguration : class, new()
    {
        /// <summary>
        /// Only the node name is required; the node id defaults to the runtime type's full name
        /// with dots replaced by hyphens, so a type "A.B.App" gets the id "A-B-App".
        /// </summary>
        protected VaultApplicationWithSecureConfigurationBase(
            string configurationNodeName,
            string configurationNodeDescription = null,
            string configurationNodeId = null,
            int configurationNodeSortPriority = 10,
            string confNamespace = null,
            string confKey = null,
            string DashBoradString=null)
        {
            // Set defaults
            if (string.IsNullOrWhiteSpace(configurationNodeId))
                configurationNodeId = this.GetType().FullName.Replace(".", "-");

            if (string.IsNullOrWhiteSpace(configurationNodeName))
                throw new ArgumentException("The configuration node name cannot be null/whitespace.", nameof(configurationNodeName));

            // A blank description becomes an empty string, so GetDescription returns empty rather
            // than null.
            if (string.IsNullOrWhiteSpace(configurationNodeDescription))
                configurationNodeDescription = string.Empty;

            // Store or default the configuration information:
            this.ConfNamespace = string.IsNullOrWhiteSpace(confNamespace) ? this.GetType().FullName : confNamespace;
            // Unlike the node id, the default namespace keeps the dots of the full type name; the
            // key defaults to "configuration", and together they choose where the secure manager
            // stores the data.
            this.ConfKey = string.IsNullOrWhiteSpace(confKey) ? "configuration" : confKey;

            // Create the configuration:
            this.ConfManager =
                new SecureConfigurationManager<TSecureConfiguration>(
                    this.ConfNamespace,
                    this.ConfKey,
                    CyviRel.VAF.Configuration.SecurityAttribute.UserLevel.ConfigurationFull);

            // Store the variables:
            this.ConfigurationNodeId = configurationNodeId;
            this.ConfigurationNodeName = configurationNodeName;
            this.ConfigurationNodeDescription = configurationNodeDescription;
            this.ConfigurationNodeSortPriority = configurationNodeSortPriority;
        }

        /// <summary>
        /// Populates the configuration values from the configuration stored in the vault.
        /// </summary>
        /// <param name="vault">The vault.</param>
        protected override void PopulateConfigurationObjects(CyviRelAPI.Vault vault)
        {
            // Load the configuration
            base.PopulateConfigurationObjects(vault);
            // The lookup runs against the runtime type, and FlattenHierarchy with both public and
            // non-public flags lets a "Configuration" property declared anywhere in the hierarchy
            // be found; such a property must exist, since its type and value are read just below.
            var configurationProperty = this.GetType().GetProperty(
                "Configuration",
                BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy);

            // And load it.
            var configurationAttribute = new MFConfigurationAttribute(ConfNamespace, ConfKey);
            // Load is generic, so it is closed over the property's declared type at run time and
            // called with the vault, the property's current value and the configuration storage;
            // the result is written back into the same property. The base population runs first.
            var loadedConfiguration =
                typeof(MFConfigurationAttribute)
                    .GetMethod(nameof(MFConfigurationAttribute.Load))
                    .MakeGenericMethod(configurationProperty.PropertyType)
                    .Invoke(configurationAttribute,
                        new object[] { vault, configurationProperty.GetValue(this), this.ConfigurationStorage });
            configurationProperty.SetValue(this, loadedConfiguration);
        }

        /// <summary>
        /// Returning the manager's storage ties the framework's configuration storage to the
        /// namespace and key chosen in the constructor.
        /// </summary>
        protected override IConfigurationStorage CreateConfigurationStorage() => ConfManager.Storage;

        /// <summary>
        /// Called when the extension initializes.
        /// </summary>
        /// <param name="adminConfigurations">Administration configuration</param>
        public virtual void InitializeAdminConfigurations(IAdminConfigurations adminConfigurations)
        {
            // Initialize this node as a root node.
            adminConfigurations.AddRootNode(this);
        }

        /// <summary>
        /// The capability flags are combined with bitwise OR; a derived class can override this to
        /// offer a different set of editor actions.
        /// </summary>
        public virtual CyviRel.VAF.Configuration.Domain.ConfigurationDomain.Capabilities GetCapabilities()
        {
            return
                ConfigurationDomain.Capabilities.MoveFolder |
                ConfigurationDomain.Capabilities.DeleteFolder |
                ConfigurationDomain.Capabilities.Help |
                ConfigurationDomain.Capabilities.Save |
                ConfigurationDomain.Capabilities.SaveVault |
                ConfigurationDomain.Capabilities.ConfigurationFolders;
        }

        public virtual string GetID() => this.ConfigurationNodeId;

        public virtual string GetName(IConfigurationRequestContext context) => this.ConfigurationNodeName;

        public virtual string GetDescription(IConfigurationRequestContext context) => this.ConfigurationNodeDescription;

        public virtual int GetSortPriority(IConfigurationRequestContext context) => this.ConfigurationNodeSortPriority;

        public virtual IEnumerable<IConfigurationDomainNode> GetSubDomainNodes(IConfigurationRequestContext context) =>
            throw new NotImplementedException(nameof(GetSubDomainNodes));


        /// <summary>
        /// The button's DomainCommandID "ExecuteOnClick" must match the command ID defined in
        /// GetCommands; renaming either one breaks the link between the button and its handler.
        /// </summary>
        public virtual string GetDashboardContent(IConfigurationRequestContext context)
        {
            var dashboard = new StatusDashboard();

            dashboard.Contents.Add(new DashboardDomainCommand()
            {
                Style = DashboardCommandStyle.Primary,
                Title = "my button",
                DomainCommandID = "ExecuteOnClick"
            });

            return dashboard.ToString();
        }

        /// <summary>
        /// The editor receives redacted text for the given request context, not the raw stored
        /// configuration.
        /// </summary>
        public virtual string GetConfiguration(IConfigurationRequestContext context) =>
            ConfManager.LoadRedactedText(context);

        public virtual void SaveConfiguration(
            IConfigurationRequestContext context,
            string configuration,
            ClientOperations clientOps)
        {
            // The object returned by SaveRedactedText replaces the in-memory Configuration, so the
            // running application uses the saved values without a reload.
            this.Configuration = ConfManager.SaveRedactedText(context, configuration);
        }

        public virtual Schema GetConfigurationSchema(IConfigurationRequestContext context) =>
            ConfManager.GetSchema(context);

        public virtual IEnumerable<ValidationFinding> Validate(IConfigurationRequestContext context, string configuration = null)
        {
            try
            {
                // Validate the configuration.
                var result = new ValidationResultForValidation();

                // Get the configuration to validate.
                TSecureConfiguration config;
                // Blank text means the stored configuration in the vault is validated; otherwise
                // the editor's unsaved text is deserialized and checked.
                if (string.IsNullOrWhiteSpace(configuration))
                    config = ConfManager.Load(context.Vault);
                else
                    config = ConfManager.Deserialize(configuration);

                // Validate the configuration itself.
                MetadataStructureValidator.ValidateItem(
                    context.Vault,
                    this.GetID(),
                    config,
                    result);

                // Then validate the classes in the assembly
                foreach (var type in MFUtils.GetLoadableTypes(GetType().Assembly))
                {
                    // Compiler-generated types are skipped, and nested types are skipped below, so
                    // only top-level types are validated, each under its full name, into the same
                    // result object.
                    if (type.IsDefined(typeof(CompilerGeneratedAttribute), false))
                        continue;

                    if (type.IsNested)
                        continue;

                    MetadataStructureValidator.ValidateItem(
                        context.Vault,
                        type.FullName,
                        type,
                        result);
                }
                // Findings from the configuration check and from every type check come back
                // together as one sequence.
                return result.GetAsValidationFindings();
            }
            catch (Exception ex)
            {
                // Any exception raised while loading, deserializing or validating becomes a single
                // Fatal finding carrying its message and stack trace, so the editor shows the
                // error instead of the call failing.
                var finding = new CyviRel.VAF.Configuration.ValidationFinding(ValidationFindingType.Fatal,
                    "Configuration", $"{ex.Message}\n\n{ex.StackTrace}");
                return new[] { finding };
            }
        }

        public virtual DomainStatusSummary GetStatusSummary(IConfigurationRequestContext context) {
            return new DomainStatusSummary { Description = "Description", Label = "Test", Status = DomainStatus.Warning };
        }

        public virtual IEnumerable<CustomDomainCommand> GetCommands(IConfigurationRequestContext context) {
            var commands = new List<CustomDomainCommand>();
            // The confirmation message is shown before Execute runs; ReloadDomain then reloads the
            // domain in the client, discarding unsaved edits. The command is placed in the domain
            // menu.
            var refreshCommand = new CustomDomainCommand {
                ID = "RefreshCommand",
                DisplayName = "Refresh",
                ConfirmMessage= "Are you sure you want to refresh? You will lose any unsaved changes.",
                Execute = (ctx, clientOps) => {
                    clientOps.ReloadDomain();
                },
                Locations = new List<Configuration.Domain.ICommandLocation>() {
                    new Configuration.Domain.DomainMenuCommandLocation(90, "refresh")
                }
            };
            commands.Add(refreshCommand);
            // This command has no Locations of its own; the dashboard button built in
            // GetDashboardContent invokes it through the matching ID and shows a message in the
            // client.
            var executeOnClickCommand = new CustomDomainCommand
            {
                ID = "ExecuteOnClick",
                Execute = (ctx, clientOps) => {
                    clientOps.ShowMessage("hello world");
                }
            };
            commands.Add(executeOnClickCommand);

            return commands;
        }
    }
}
