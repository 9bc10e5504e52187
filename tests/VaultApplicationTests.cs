/*
 * Tests a vault application whose configuration carries password-marked secrets. Started runs
 * Start against a vault, registers the admin configuration and returns its single root node with a
 * request context. Tests then use the node to save, read back, validate and run commands.
 * Persistence is checked by starting a fresh application on the same vault, and Stored reads the
 * raw JSON kept there.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using CyviRel.VAF.AdminConfigurations;
using CyviRel.VAF.CloudHelpers;
using CyviRel.VAF.Configuration;
using CyviRel.VAF.Configuration.AdminConfigurations;
using CyviRel.VAF.Configuration.Domain;
using CyviRelAPI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Server is required: a missing value is a validation error, and the schema marks it
    /// IsRequired. Password and the nested Account.ApiKey are replaced by the mask in console
    /// output.
    /// </summary>
    [DataContract]
    public class SecureTestConfiguration
    {
        [DataMember]
        [JsonConfEditor(IsRequired = true)]
        public string Server { get; set; }

        [DataMember]
        [Security(IsPassword = true)]
        public string Password { get; set; }

        [DataMember]
        public SecureTestAccount Account { get; set; }
    }

    [DataContract]
    public class SecureTestAccount
    {
        [DataMember]
        [Security(IsPassword = true)]
        public string ApiKey { get; set; }
    }

    public class SecureTestApplication : VaultApplicationWithSecureConfigurationBase<SecureTestConfiguration>
    {
        public SecureTestApplication(string name = "Test node") : base(name)
        {
        }
    }

    public class VaultApplicationTests
    {
        /// <summary>
        /// The placeholder that stands in for secret values in JSON returned to the console.
        /// </summary>
        private const string Mask = SecureConfigurationManager<SecureTestConfiguration>.Mask;

        /// <summary>
        /// Each call builds a new application, so a value seen through it comes from the vault's
        /// stored configuration and not from an earlier instance.
        /// </summary>
        private static (IConfigurationDomainNode node, SecureTestApplication app, ConfigurationRequestContext context) Started(Vault vault)
        {
            var app = new SecureTestApplication();
            app.Start(vault);
            var admin = new AdminConfigurations();
            app.InitializeAdminConfigurations(admin);
            return (admin.RootNodes.Single(), app, new ConfigurationRequestContext(vault));
        }

        /// <summary>
        /// Reads the stored JSON keyed by the application's full type name and "configuration".
        /// json is null if nothing is stored.
        /// </summary>
        private static string Stored(Vault vault)
        {
            vault.TryGetStoredValue(typeof(SecureTestApplication).FullName, "configuration", out var json);
            return json;
        }

        [Fact]
        public void ConstructionAppliesDefaultsAndStartLoadsTheStoredConfiguration()
        {
            var vault = new Vault("v", Guid.NewGuid());
            var (node, app, context) = Started(vault);

            // The node ID is the full type name with dots turned into dashes. Description defaults
            // to empty and sort priority to 10.
            Assert.Equal(typeof(SecureTestApplication).FullName.Replace(".", "-"), node.GetID());
            Assert.Equal("Test node", node.GetName(context));
            Assert.Equal("", node.GetDescription(context));
            Assert.Equal(10, node.GetSortPriority(context));
            Assert.Null(app.Configuration.Server);

            node.SaveConfiguration(context, "{\"Server\":\"s1\",\"Password\":\"p\"}", new ClientOperations());
            Assert.Equal("s1", Started(vault).app.Configuration.Server);
            // Stored configuration belongs to one vault; a different vault starts with Server
            // null.
            Assert.Null(Started(new Vault("other", Guid.NewGuid())).app.Configuration.Server);
        }

        [Fact]
        public void ABlankNodeNameIsRefused()
        {
            // A whitespace-only name is refused, and the exception names the configurationNodeName
            // parameter.
            var e = Assert.Throws<ArgumentException>(() => new SecureTestApplication(" "));
            Assert.Equal("configurationNodeName", e.ParamName);
        }

        [Fact]
        public void SecretsAreMaskedForTheConsoleAndKeptWhenTheMaskComesBack()
        {
            var vault = new Vault("v", Guid.NewGuid());
            var (node, app, context) = Started(vault);
            node.SaveConfiguration(context, "{\"Server\":\"s1\",\"Password\":\"p1\",\"Account\":{\"ApiKey\":\"k1\"}}", new ClientOperations());

            // Secrets are replaced by the mask in what the console receives.
            var redacted = node.GetConfiguration(context);
            Assert.DoesNotContain("p1", redacted);
            Assert.DoesNotContain("k1", redacted);
            Assert.Contains(Mask, redacted);

            // Saving text that still holds the mask keeps the previous secrets. Only Server
            // changes, and the stored JSON holds the real values, never the mask.
            node.SaveConfiguration(context, redacted.Replace("s1", "s2"), new ClientOperations());
            Assert.Equal("s2", app.Configuration.Server);
            Assert.Equal("p1", app.Configuration.Password);
            Assert.Equal("k1", app.Configuration.Account.ApiKey);
            Assert.Contains("\"p1\"", Stored(vault));
            Assert.DoesNotContain(Mask, Stored(vault));

            // A new value replaces the secret, and an empty string is saved as empty. An empty
            // secret is not masked on output.
            node.SaveConfiguration(context, "{\"Server\":\"s2\",\"Password\":\"p2\",\"Account\":{\"ApiKey\":\"\"}}", new ClientOperations());
            var reloaded = Started(vault).app.Configuration;
            Assert.Equal("p2", reloaded.Password);
            Assert.Equal("", reloaded.Account.ApiKey);
            Assert.DoesNotContain(Mask, node.GetConfiguration(context).Split('\n').Single(l => l.Contains("ApiKey")));
        }

        [Fact]
        public void ValidationReportsMissingValuesAndMalformedText()
        {
            var vault = new Vault("v", Guid.NewGuid());
            var (node, _, context) = Started(vault);

            var stored = node.Validate(context).ToList();
            // With nothing stored, Server is missing, giving one Error at the node ID plus
            // ".Server". Validating supplied text that has Server gives no findings.
            Assert.Equal(node.GetID() + ".Server", Assert.Single(stored).Path);
            Assert.Equal(ValidationFindingType.Error, stored[0].Type);
            Assert.Empty(node.Validate(context, "{\"Server\":\"s\"}"));

            // Malformed JSON gives a single Fatal finding at path "Configuration" instead of
            // per-field findings.
            var malformed = Assert.Single(node.Validate(context, "{bad"));
            Assert.Equal(ValidationFindingType.Fatal, malformed.Type);
            Assert.Equal("Configuration", malformed.Path);

            var schema = node.GetConfigurationSchema(context).Entries;
            Assert.True(schema.Single(e => e.Name == "Server").IsRequired);
            // Nested members appear in the schema under dotted names, such as "Account.ApiKey".
            Assert.True(schema.Single(e => e.Name == "Account.ApiKey").IsPassword);
        }

        [Fact]
        public void DashboardStatusAndCommandsReachTheConsole()
        {
            var (node, _, context) = Started(new Vault("v", Guid.NewGuid()));

            Assert.Contains("my button", node.GetDashboardContent(context));
            Assert.Contains("ExecuteOnClick", node.GetDashboardContent(context));
            Assert.Equal(DomainStatus.Warning, node.GetStatusSummary(context).Status);
            Assert.True(node.GetCapabilities().HasFlag(ConfigurationDomain.Capabilities.ConfigurationFolders));

            var commands = node.GetCommands(context).ToDictionary(c => c.ID);
            var operations = new ClientOperations();
            commands["RefreshCommand"].Execute(context, operations);
            // The refresh command asks the console to reload and sits in a menu location with
            // priority 90.
            Assert.True(operations.ReloadRequested);
            Assert.Equal(90, ((DomainMenuCommandLocation)commands["RefreshCommand"].Locations.Single()).Priority);
            // The dashboard button's command shows a message through the same client operations
            // object.
            commands["ExecuteOnClick"].Execute(context, operations);
            Assert.Equal(new[] { "hello world" }, operations.Messages);
        }
    }
}
