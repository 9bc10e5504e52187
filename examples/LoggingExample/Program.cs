/*
 * Builds a logging configuration with a default, a file and a mail target from the command line,
 * gives it to an NLogManager, logs messages at several levels inside nested logging contexts, and
 * then prints what each target's output file holds. ExampleLoggingConfiguration holds the three
 * targets and gives them to its base class as one sequence. Main calls Initialize with the vault
 * and then UpdateConfiguration before any logging. It calls Shutdown before reading any output,
 * and logs one more message after that.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using CyviRel.VaultApplications.Logging;
using CyviRel.VaultApplications.Logging.Configuration;
using CyviRel.VaultApplications.Logging.NLog.Targets;
using CyviRel.VaultApplications.Logging.Sensitivity;
using CyviRelAPI;

namespace LoggingExample
{
    /// <summary>The example application's logging configuration: a default, a file and a mail target.</summary>
    [DataContract]
    public class ExampleLoggingConfiguration : LoggingConfigurationBase
    {
        /// <summary>
        /// A new instance starts with a default-constructed target, and Main changes that instance
        /// in place rather than replacing it.
        /// </summary>
        [DataMember]
        public DefaultTargetConfiguration DefaultTarget { get; set; } = new DefaultTargetConfiguration();

        [DataMember]
        public FileTargetConfiguration FileTarget { get; set; } = new FileTargetConfiguration();

        [DataMember]
        public MailTargetConfiguration MailTarget { get; set; } = new MailTargetConfiguration();

        /// <summary>
        /// A new array is built on each call from the current property values, so a target property
        /// that is replaced later is seen by the next call; the order is always default, file,
        /// mail.
        /// </summary>
        public override IEnumerable<ILogTargetConfiguration> GetAllLogTargetConfigurations() =>
            new ILogTargetConfiguration[] { DefaultTarget, FileTarget, MailTarget };
    }

    /// <summary>
    /// Configures the targets at the sensitivity given, initializes a log manager on a vault
    /// stand-in, logs inside nested contexts, shuts down and shows what each target wrote.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // Enum.TryParse without ignoreCase matches member names case-sensitively, and it also
            // accepts any integer text, such as "7", even when no member has that value.
            if (args.Length < 2 || !Enum.TryParse(args[0], out Sensitivity sensitivity))
            {
                Console.Error.WriteLine("usage: LoggingExample <MaximumSensitivity|MinimumSensitivity|Custom> <output folder> [custom flag ...]");
                // Each supported flag is printed by its Value, so the usage text shows exactly the
                // names that can be passed after the output folder.
                Console.Error.WriteLine("       custom flags: " + string.Join(", ", LogSensitivityFilterFactory.Default.GetSupportedCustomFlags().Select(f => f.Value)));
                return 2;
            }
            // A relative argument is resolved against the current directory, so "out" run from
            // C:\work gives C:\work\out; the file and mail folders below are nested under it.
            var output = Path.GetFullPath(args[1]);

            // Every argument after the second becomes one custom sensitivity option by name, so
            // "Custom out A B" gives the options A and B; with only two arguments the list is
            // empty.
            var configuration = new ExampleLoggingConfiguration
            {
                Enabled = true,
                Advanced = new LoggingConfigurationBase.AdvancedConfiguration
                {
                    Sensitivity = sensitivity,
                    CustomSensitivityFlags = args.Skip(2).Select(f => new LoggingConfigurationBase.CustomSensitivityOption { Name = f }).ToList(),
                    ContextSeparator = " > "
                }
            };
            configuration.DefaultTarget.Enabled = true;
            configuration.FileTarget.Name = "Example file";
            configuration.FileTarget.Enabled = true;
            configuration.FileTarget.FolderName = Path.Combine(output, "file");
            configuration.FileTarget.FileName = "example.log";
            // With these bounds, of the levels Main logs, only Info and Debug lie in the
            // Debug..Info range; Warn, Error, Trace and Fatal lie outside it.
            configuration.FileTarget.MinimumLogLevel = LogLevel.Debug;
            configuration.FileTarget.MaximumLogLevel = LogLevel.Info;
            // Assigning a new AdvancedConfiguration replaces the whole advanced block, so any
            // advanced setting other than Layout takes the new object's default.
            configuration.FileTarget.Advanced = new FileTargetConfiguration.AdvancedConfiguration
            {
                Layout = "${level} vault=${vault-name} ${vault-guid} server=${server-guid} app=${application-name} ${application-version} ${application-guid} [${log-context}] ${message}"
            };
            configuration.MailTarget.Name = "Example mail";
            configuration.MailTarget.Enabled = true;
            // Error is the only minimum set here, so of the levels logged below, Error and Fatal
            // reach this bound.
            configuration.MailTarget.MinimumLogLevel = LogLevel.Error;
            configuration.MailTarget.From = new MailTargetConfiguration.EmailAddress("app@example.org");
            configuration.MailTarget.To.Add(new MailTargetConfiguration.EmailAddress("admin@example.org"));
            configuration.MailTarget.Smtp = new MailTargetConfiguration.SmtpConfiguration { UseLocalPickupFolder = true, LocalPickupFolder = Path.Combine(output, "mail") };
            // The pickup folder is created now because the listing at the end uses
            // Directory.GetFiles, which throws DirectoryNotFoundException for a missing folder;
            // the file target's folder is not created here, and Show copes with a missing file
            // instead.
            Directory.CreateDirectory(configuration.MailTarget.Smtp.LocalPickupFolder);

            // Findings are only printed; Main goes on to log even when some are reported.
            foreach (var finding in configuration.GetValidationFindings())
                Console.WriteLine($"finding: {finding.Type} {finding.Path}: {finding.Text}");
            Console.WriteLine("enabled targets: " + string.Join(", ", configuration.GetEnabledLoggingTargets().Select(t => $"{t.Name} ({t.TypeName}, {t.MinimumLogLevel}..{t.MaximumLogLevel})")));

            var vault = new Vault("Sample vault", Guid.Parse("0b7c55d4-2a1f-4e0f-9d6b-3c8e2f1a7b90"));
            vault.ServerAttachments.Add(new VaultServerAttachment("9e8d7c6b-5a49-4382-a1b0-c9d8e7f6a5b4", true));
            var manager = new NLogManager();
            manager.Initialize(vault);
            manager.UpdateConfiguration(configuration);

            // The cast throws InvalidCastException if AsNLogTarget returns anything other than an
            // NLog FileTarget. Rendering the FileName layout against a null event gives a path
            // without any real log message, and that path is read back at the end.
            var defaultFile = ((NLog.Targets.FileTarget)configuration.DefaultTarget.AsNLogTarget()).FileName.Render(NLog.LogEventInfo.CreateNullEvent());

            var customer = new Lookup { Item = 42, DisplayValue = "ACME Ltd", ObjectTypeName = "Customer" };
            var document = new ObjectVersion(new ObjVer(0, 123, 4), "Contract with ACME");
            var city = new TypedValue();
            city.SetValue(MFDataType.MFDatatypeText, "Oslo");
            var projects = new Lookups { new Lookup { Item = 7, DisplayValue = "Alpha" }, new Lookup { Item = 8, DisplayValue = "Beta" } };
            var settings = new NamedValues { ["Endpoint"] = "https://example.org", ["Token"] = "secret" };

            var logger = manager.GetLogger(typeof(Program));
            // Each using block disposes its context at the closing brace, so the messages inside
            // sit in nested contexts and the later Trace is logged outside both.
            using (var context = logger.BeginLoggingContext($"Processing {document}"))
            {
                context.Info($"Customer {customer} owns {document}");
                using (var step = context.BeginLoggingContext($"Step {2}"))
                {
                    step.Debug($"Property {new PropertyValue(1100, city)}, projects {projects}");
                    step.Warn($"Settings: {settings}");
                    // The exception is passed as its own argument alongside the message, not
                    // formatted into the text.
                    step.Error(new InvalidOperationException("The contract could not be signed."), $"Failed on {new ObjectVersionAndProperties(document)}");
                }
            }
            logger.Trace($"Trace is below every target's minimum and written nowhere.");
            manager.Shutdown();
            // This call comes after Shutdown, so whatever it produces is not part of what the
            // manager wrote while it was running.
            logger.Fatal($"Written after shutdown, so dropped.");

            Show("default target", defaultFile);
            Show("file target", Path.Combine(configuration.FileTarget.FolderName, configuration.FileTarget.FileName));
            foreach (var mail in Directory.GetFiles(configuration.MailTarget.Smtp.LocalPickupFolder))
                Show("mail target", mail);
            return 0;
        }

        /// <summary>
        /// Prints a header with the target name and path, then the file's text without trailing
        /// whitespace, or "(nothing written)" when no file exists at that path.
        /// </summary>
        private static void Show(string target, string path)
        {
            Console.WriteLine($"--- {target}: {path}");
            Console.WriteLine(File.Exists(path) ? File.ReadAllText(path).TrimEnd() : "(nothing written)");
        }
    }
}
