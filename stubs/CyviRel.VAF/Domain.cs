// Stand-in for the platform's vault application framework: the admin console's configuration
// domain (nodes, commands, status, dashboards), its request context and client operations, and the
// editor's schema and options. Written from the callers in parts 004 and 005.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using CyviRel.VAF.Configuration.AdminConfigurations;
using CyviRel.VAF.Configuration.Domain.Dashboards;
using CyviRel.VAF.Configuration.JsonEditor;
using CyviRelAPI;
using Newtonsoft.Json;

namespace CyviRel.VAF.Configuration.AdminConfigurations
{
    public interface IConfigurationRequestContext
    {
        Vault Vault { get; }
    }

    /// <summary>A request from the admin console on a vault.</summary>
    public class ConfigurationRequestContext : IConfigurationRequestContext
    {
        public ConfigurationRequestContext(Vault vault)
        {
            Vault = vault;
        }

        public Vault Vault { get; }
    }

    /// <summary>What a command asks the admin console to do.</summary>
    public class ClientOperations
    {
        private readonly List<string> messages = new List<string>();

        public bool ReloadRequested { get; private set; }

        public IReadOnlyList<string> Messages => messages;

        public void ReloadDomain() => ReloadRequested = true;

        public void ShowMessage(string message) => messages.Add(message);
    }
}

namespace CyviRel.VAF.Configuration.Domain
{
    /// <summary>A node of the admin console's configuration tree.</summary>
    public interface IConfigurationDomainNode
    {
        ConfigurationDomain.Capabilities GetCapabilities();
        string GetID();
        string GetName(IConfigurationRequestContext context);
        string GetDescription(IConfigurationRequestContext context);
        int GetSortPriority(IConfigurationRequestContext context);
        IEnumerable<IConfigurationDomainNode> GetSubDomainNodes(IConfigurationRequestContext context);
        string GetDashboardContent(IConfigurationRequestContext context);
        string GetConfiguration(IConfigurationRequestContext context);
        void SaveConfiguration(IConfigurationRequestContext context, string configuration, ClientOperations clientOps);
        Schema GetConfigurationSchema(IConfigurationRequestContext context);
        IEnumerable<ValidationFinding> Validate(IConfigurationRequestContext context, string configuration = null);
        DomainStatusSummary GetStatusSummary(IConfigurationRequestContext context);
        IEnumerable<CustomDomainCommand> GetCommands(IConfigurationRequestContext context);
    }

    public static class ConfigurationDomain
    {
        [Flags]
        public enum Capabilities
        {
            None = 0,
            MoveFolder = 1,
            DeleteFolder = 2,
            Help = 4,
            Save = 8,
            SaveVault = 16,
            ConfigurationFolders = 32
        }
    }

    /// <summary>Where the console shows a command.</summary>
    public interface ICommandLocation
    {
    }

    public class DomainMenuCommandLocation : ICommandLocation
    {
        public DomainMenuCommandLocation(int priority, string icon)
        {
            Priority = priority;
            Icon = icon;
        }

        public int Priority { get; }

        public string Icon { get; }
    }

    public class CustomDomainCommand
    {
        public string ID { get; set; }
        public string DisplayName { get; set; }
        public string ConfirmMessage { get; set; }
        public Action<IConfigurationRequestContext, ClientOperations> Execute { get; set; }
        public List<ICommandLocation> Locations { get; set; } = new List<ICommandLocation>();
    }

    public enum DomainStatus
    {
        Undefined,
        Ok,
        Warning,
        Error
    }

    public class DomainStatusSummary
    {
        public string Label { get; set; }
        public string Description { get; set; }
        public DomainStatus Status { get; set; }
    }
}

namespace CyviRel.VAF.Configuration.Domain.Dashboards
{
    public interface IDashboardContent
    {
        string ToHtml();
    }

    public enum DashboardCommandStyle
    {
        Default,
        Primary
    }

    /// <summary>A button that runs the domain command with the given id.</summary>
    public class DashboardDomainCommand : IDashboardContent
    {
        public DashboardCommandStyle Style { get; set; }
        public string Title { get; set; }
        public string DomainCommandID { get; set; }

        public string ToHtml() =>
            $"<button class=\"{Style.ToString().ToLowerInvariant()}\" data-domain-command-id=\"{WebUtility.HtmlEncode(DomainCommandID)}\">{WebUtility.HtmlEncode(Title)}</button>";
    }

    /// <summary>The dashboard the console shows for a node, rendered to HTML.</summary>
    public class StatusDashboard
    {
        public List<IDashboardContent> Contents { get; } = new List<IDashboardContent>();

        public override string ToString() =>
            "<div class=\"dashboard\">" + string.Concat(Contents.Select(c => c.ToHtml())) + "</div>";
    }
}

namespace CyviRel.VAF.Configuration.JsonEditor
{
    /// <summary>One option the editor offers for a member.</summary>
    public class ValueOption
    {
        public string Label { get; set; }
        public string HelpText { get; set; }
        public object Value { get; set; }
    }

    public interface IStableValueOptionsProvider
    {
        IEnumerable<ValueOption> GetOptions(IConfigurationRequestContext context);
    }

    /// <summary>The editor's view of a configuration type: one entry per data member.</summary>
    public class Schema
    {
        public List<SchemaEntry> Entries { get; } = new List<SchemaEntry>();

        public static Schema For(Type type)
        {
            var schema = new Schema();
            schema.Add(type, "", new HashSet<Type>());
            return schema;
        }

        private void Add(Type type, string prefix, HashSet<Type> seen)
        {
            if (!seen.Add(type))
                return;
            var isContract = type.IsDefined(typeof(DataContractAttribute), true);
            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (isContract && !property.IsDefined(typeof(DataMemberAttribute), true))
                    continue;
                var editor = property.GetCustomAttribute<JsonConfEditorAttribute>();
                Entries.Add(new SchemaEntry
                {
                    Name = prefix + property.Name,
                    Type = property.PropertyType.Name,
                    Label = editor?.Label ?? property.Name,
                    IsRequired = editor?.IsRequired == true,
                    IsPassword = property.GetCustomAttribute<SecurityAttribute>()?.IsPassword == true
                });
                if (property.PropertyType.IsClass && property.PropertyType.Namespace?.StartsWith("System") != true)
                    Add(property.PropertyType, prefix + property.Name + ".", seen);
            }
            seen.Remove(type);
        }

        public override string ToString() => JsonConvert.SerializeObject(Entries, Formatting.Indented);
    }

    public class SchemaEntry
    {
        public string Name { get; set; }
        public string Type { get; set; }
        public string Label { get; set; }
        public bool IsRequired { get; set; }
        public bool IsPassword { get; set; }
    }
}
