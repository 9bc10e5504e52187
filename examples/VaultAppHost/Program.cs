/*
 * Acts as both host and admin console for ExampleApplication. It starts the application on a
 * vault, takes the single root node that the application adds to a fresh AdminConfigurations, and
 * prints the node's identity and configuration. It then saves the first file's text through the
 * node, prints the live and schema views, and validates the stored text and the second file's
 * text. Finally it runs each of the node's commands with its own ClientOperations. Start comes
 * before InitializeAdminConfigurations, and every later call goes through the same
 * ConfigurationRequestContext.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using CyviRel.VAF.AdminConfigurations;
using CyviRel.VAF.CloudHelpers;
using CyviRel.VAF.Configuration;
using CyviRel.VAF.Configuration.AdminConfigurations;
using CyviRelAPI;

namespace VaultAppHost
{
    /// <summary>The configuration of the example application.</summary>
    [DataContract]
    public class ExampleConfiguration
    {
        [DataMember]
        [JsonConfEditor(Label = "Server", IsRequired = true)]
        public string Server { get; set; }

        /// <summary>
        /// Password and Account.ApiKey carry the same password attribute, one at the top level and
        /// one inside a nested object, so both depths appear in the saved and printed
        /// configuration.
        /// </summary>
        [DataMember]
        [Security(IsPassword = true)]
        public string Password { get; set; }

        [DataMember]
        public ExampleAccount Account { get; set; }
    }

    [DataContract]
    public class ExampleAccount
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        [Security(IsPassword = true)]
        public string ApiKey { get; set; }
    }

    /// <summary>A small vault application built on the base class.</summary>
    public class ExampleApplication : VaultApplicationWithSecureConfigurationBase<ExampleConfiguration>
    {
        /// <summary>
        /// The two strings go to the base constructor as the application's name and description.
        /// </summary>
        public ExampleApplication() : base("Example application", "Shows the secure configuration base.")
        {
        }
    }

    /// <summary>
    /// Plays the server and the admin console: starts the application on a vault, saves and
    /// validates configuration text from files, and runs the node's commands.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // Anything other than exactly two paths prints the usage and exits with 2.
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: VaultAppHost <configuration to save> <configuration to validate>");
                return 2;
            }

            // Guid.NewGuid gives the vault a different identity on every run.
            var vault = new Vault("Sample vault", Guid.NewGuid());
            var context = new ConfigurationRequestContext(vault);
            var application = new ExampleApplication();
            application.Start(vault);
            var admin = new AdminConfigurations();
            application.InitializeAdminConfigurations(admin);
            // Single throws InvalidOperationException unless the application added exactly one
            // root node.
            var node = admin.RootNodes.Single();

            Console.WriteLine($"node {node.GetID()} '{node.GetName(context)}' ({node.GetDescription(context)}), priority {node.GetSortPriority(context)}, capabilities {node.GetCapabilities()}");
            Console.WriteLine("configuration at start:");
            Console.WriteLine(node.GetConfiguration(context));

            // File.ReadAllText throws if the file is missing; the ClientOperations passed here is
            // never read afterwards.
            node.SaveConfiguration(context, File.ReadAllText(args[0]), new ClientOperations());
            // This reads the application's live Configuration object after the save, not the
            // node's text, so it shows whether the saved text reached the running application.
            Console.WriteLine($"saved {args[0]}; live configuration server: {application.Configuration.Server}");
            Console.WriteLine("configuration as the console sees it:");
            Console.WriteLine(node.GetConfiguration(context));
            Console.WriteLine("schema:");
            Console.WriteLine(node.GetConfigurationSchema(context));

            PrintFindings("stored configuration", node.Validate(context));
            // The first call validates what is stored, and the second validates the given file
            // text, so the two finding lists can differ.
            PrintFindings(args[1], node.Validate(context, File.ReadAllText(args[1])));

            Console.WriteLine("dashboard: " + node.GetDashboardContent(context));
            var status = node.GetStatusSummary(context);
            Console.WriteLine($"status: {status.Status} '{status.Label}' {status.Description}");
            foreach (var command in node.GetCommands(context))
            {
                // A fresh ClientOperations for each command keeps each printed reload flag and
                // message list to that one command.
                var operations = new ClientOperations();
                command.Execute(context, operations);
                // A null Locations collection is printed as 0.
                Console.WriteLine($"command {command.ID} '{command.DisplayName}' confirm '{command.ConfirmMessage}' locations {command.Locations?.Count ?? 0}: " +
                                  $"reload={operations.ReloadRequested} messages=[{string.Join(", ", operations.Messages)}]");
            }
            return 0;
        }

        /// <summary>
        /// The findings are materialized once, so the count and the loop see the same items; only
        /// the text before the first '\n' of each finding is printed, so "Bad value\nDetails" shows
        /// as "Bad value".
        /// </summary>
        private static void PrintFindings(string what, System.Collections.Generic.IEnumerable<ValidationFinding> findings)
        {
            var list = findings.ToList();
            Console.WriteLine($"validation of {what}: {list.Count} finding(s)");
            foreach (var finding in list)
                Console.WriteLine($"  {finding.Type} at {finding.Path}: {finding.Text.Split('\n')[0]}");
        }
    }
}
