/*
 * Tests the logging stack end to end. Before each test, an appdef written to a per-test temp
 * folder loads the static application definition. A TestLoggingConfiguration lists targets, which
 * NLogManager turns into NLog file, event-log and mail targets, and the output is read back from
 * disk. Other tests check target validation and conversion to NLog targets, the sensitivity
 * filters that format values for logs, and the filter factory's registration rules. NLog's global
 * configuration and the static definition are shared, so all tests run one at a time in the
 * "Logging" collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using CyviRel.VAF.Configuration;
using CyviRel.VaultApplications.Logging;
using CyviRel.VaultApplications.Logging.Configuration;
using CyviRel.VaultApplications.Logging.NLog.ExtensionMethods;
using CyviRel.VaultApplications.Logging.NLog.LayoutRenderers.Application;
using CyviRel.VaultApplications.Logging.NLog.Targets;
using CyviRel.VaultApplications.Logging.Sensitivity;
using CyviRel.VaultApplications.Logging.Sensitivity.Filters;
using CyviRelAPI;
using Newtonsoft.Json;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A minimal concrete configuration: the target list carries DataMember so it serializes with
    /// the rest.
    /// </summary>
    [DataContract]
    public class TestLoggingConfiguration : LoggingConfigurationBase
    {
        [DataMember]
        public List<LogTargetConfigurationBase> Targets { get; set; } = new List<LogTargetConfigurationBase>();

        /// <summary>
        /// Returns every target as it was added, including disabled, unnamed or invalid ones.
        /// GetEnabledLoggingTargets on the base drops those, as
        /// OnlyValidEnabledTargetsOfAnEnabledConfigurationAreUsed shows.
        /// </summary>
        public override IEnumerable<ILogTargetConfiguration> GetAllLogTargetConfigurations() => Targets;
    }

    /// <summary>
    /// DoNotAutomaticallyRegister keeps this filter out of the factory's assembly scan, so it is
    /// used only after an explicit Register. The constant "hidden" makes any output from it easy to
    /// spot.
    /// </summary>
    [DoNotAutomaticallyRegister]
    public class UnregisteredLookupFilter : LogSensitivityFilterBase<ILookup>
    {
        public override string FilterValueForLogging(ILookup value, Sensitivity level, IEnumerable<string> customFlags, string format, IFormatProvider formatProvider) => "hidden";
    }

    /// <summary>
    /// Has no DoNotAutomaticallyRegister attribute, so it is the only type the factory's scan of
    /// this assembly returns.
    /// </summary>
    public class RegisteredLookupFilter : LogSensitivityFilterBase<ILookup>
    {
        public override string FilterValueForLogging(ILookup value, Sensitivity level, IEnumerable<string> customFlags, string format, IFormatProvider formatProvider) => "shown";
    }

    /// <summary>
    /// Registered explicitly, it takes over IObjectVersion while ObjectVersionLogSensitivityFilter
    /// keeps serving IObjectVersionAndProperties.
    /// </summary>
    [DoNotAutomaticallyRegister]
    public class ObjectTitleFilter : LogSensitivityFilterBase<IObjectVersion>
    {
        public override string FilterValueForLogging(IObjectVersion value, Sensitivity level, IEnumerable<string> customFlags, string format, IFormatProvider formatProvider) => "title";
    }

    /// <summary>Everything here shares NLog's global configuration, so it runs one test at a time.</summary>
    [CollectionDefinition("Logging", DisableParallelization = true)]
    public class LoggingCollection
    {
    }

    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own folder, and Dispose
    /// removes it afterwards.
    /// </summary>
    [Collection("Logging")]
    public class LoggingTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives a hyphen-free GUID, making the folder name unique per test
        /// instance.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "logging-tests-" + Guid.NewGuid().ToString("N"));

        public LoggingTests()
        {
            Directory.CreateDirectory(folder);
            // These values are what later assertions expect: the name, version and GUID show up in
            // log layouts, the event-log source, the mail subject and
            // TheApplicationDefinitionIsReadFromAppdef.
            File.WriteAllText(Path.Combine(folder, "appdef.xml"),
                "<application><guid>11111111-2222-3333-4444-555555555555</guid><name>Test app</name><version>2.5.1</version>" +
                "<extension-objects><extension-object><name>Test.Handler</name></extension-object></extension-objects>" +
                "<multi-server-compatible>true</multi-server-compatible></application>");
            // Reloaded before every test because layout renderers and the event-log source read
            // this static definition, and one test deliberately loads a missing file.
            ApplicationDefinition.LoadFromAppDef(Path.Combine(folder, "appdef.xml"));
        }

        public void Dispose() => Directory.Delete(folder, true);

        /// <summary>
        /// Opens with ReadWrite and Delete sharing, so the read succeeds while an NLog file target
        /// may still hold the log file open for writing.
        /// </summary>
        private static string Read(string path)
        {
            using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                return new StreamReader(stream).ReadToEnd();
        }

        /// <summary>
        /// Each target writes name.log in the test folder with a pipe-separated layout of level,
        /// vault, server, application, context and message. This lets assertions match exact
        /// substrings. min and max form the level range the target accepts.
        /// </summary>
        private FileTargetConfiguration FileTarget(string name, LogLevel min, LogLevel max) => new FileTargetConfiguration
        {
            Name = name,
            Enabled = true,
            FolderName = folder,
            FileName = name + ".log",
            MinimumLogLevel = min,
            MaximumLogLevel = max,
            Advanced = new FileTargetConfiguration.AdvancedConfiguration { Layout = "${level}|${vault-name}|${vault-guid}|${server-guid}|${application-name}|${application-version}|${application-guid}|${log-context}|${message}" }
        };

        /// <summary>
        /// Only the second attachment is flagged true, and the logs expect its GUID in
        /// ${server-guid}. So the server renderer picks the flagged attachment, not the first one.
        /// </summary>
        private static Vault TestVault()
        {
            var vault = new Vault("Test vault", Guid.Parse("aaaaaaaa-bbbb-cccc-dddd-eeeeeeeeeeee"));
            vault.ServerAttachments.Add(new VaultServerAttachment("not the current server", false));
            vault.ServerAttachments.Add(new VaultServerAttachment("99999999-8888-7777-6666-555555555555", true));
            return vault;
        }

        [Fact]
        public void AManagerWritesEachTargetsLevelRangeWithVaultApplicationAndContext()
        {
            // MinimumSensitivity lets values log in full, which is why the document renders as
            // 'Contract' (0-123-4) and not just its ObjVer. ContextSeparator joins nested
            // contexts.
            var configuration = new TestLoggingConfiguration
            {
                Enabled = true,
                Advanced = new LoggingConfigurationBase.AdvancedConfiguration { ContextSeparator = " / ", Sensitivity = Sensitivity.MinimumSensitivity }
            };
            // low accepts Debug to Info and high accepts Error to Fatal. Trace and Warn fall in
            // neither range, though events (Warn to Error) still takes Warn.
            configuration.Targets.Add(FileTarget("low", LogLevel.Debug, LogLevel.Info));
            configuration.Targets.Add(FileTarget("high", LogLevel.Error, LogLevel.Fatal));
            // Takes the event-log target's default layout text and reuses it on a file target, so
            // its exact format can be checked on disk without writing to the Windows event log.
            var eventLogLayout = ((NLog.Layouts.SimpleLayout)((NLog.Targets.EventLogTarget)new EventLogTargetConfiguration().AsNLogTarget()).Layout).Text;
            var events = FileTarget("events", LogLevel.Warn, LogLevel.Error);
            events.Advanced.Layout = eventLogLayout;
            configuration.Targets.Add(events);
            var manager = new NLogManager();
            // Binds the vault that the vault and server renderers read. Calling Initialize a
            // second time on the same manager throws, as the end of this test checks.
            manager.Initialize(TestVault());
            manager.UpdateConfiguration(configuration);
            Assert.Same(configuration, manager.Configuration);

            var logger = manager.GetLogger<LoggingTests>();
            var document = new ObjectVersion(new ObjVer(0, 123, 4), "Contract");
            // Nested contexts build on each other: inner's context is outer's text, the separator
            // and its own text, giving "Processing 'Contract' (0-123-4) / Step 2".
            using (var outer = logger.BeginLoggingContext($"Processing {document}"))
            using (var inner = outer.BeginLoggingContext($"Step {2}"))
            {
                inner.Info($"info {42}");
                inner.Error(new InvalidOperationException("boom"), $"error on {document}");
                // A context started from another logger copies inner's whole chain, so the clone's
                // entry reads "... / Step 2 / cloned".
                var cloned = manager.GetLogger(typeof(string)).BeginLoggingContext(inner, $"cloned");
                cloned.Debug($"debug from clone");
            }
            // Trace matches no target. Warn reaches only events, so the "nowhere" text must be
            // absent from low but present in events.log.
            logger.Trace($"trace nowhere");
            logger.Warn($"warn nowhere");
            manager.Shutdown();
            // After Shutdown this entry must not appear in low or high.
            logger.Fatal($"fatal after shutdown");

            var low = Read(Path.Combine(folder, "low.log"));
            Assert.Contains("Info|Test vault|aaaaaaaa-bbbb-cccc-dddd-eeeeeeeeeeee|99999999-8888-7777-6666-555555555555|Test app|2.5.1|11111111-2222-3333-4444-555555555555|Processing 'Contract' (0-123-4) / Step 2|info 42", low);
            Assert.Contains("Debug|", low);
            Assert.Contains("|Processing 'Contract' (0-123-4) / Step 2 / cloned|debug from clone", low);
            Assert.DoesNotContain("error on", low);
            Assert.DoesNotContain("nowhere", low);
            var high = Read(Path.Combine(folder, "high.log"));
            Assert.Contains("Error|", high);
            Assert.Contains("|error on 'Contract' (0-123-4)", high);
            Assert.DoesNotContain("info 42", high);
            Assert.DoesNotContain("after shutdown", low + high);
            var eventEntries = Read(Path.Combine(folder, "events.log"));
            // In the event-log layout, blank lines (CRLF pairs) separate the context from the
            // message. The exception type and text follow the message with no separator.
            Assert.Contains("\r\n\r\nProcessing 'Contract' (0-123-4) / Step 2\r\n\r\nerror on 'Contract' (0-123-4)System.InvalidOperationException: boom", eventEntries);
            // The Warn entry was written outside any context, so the empty context leaves four
            // line breaks before the message.
            Assert.Contains("\r\n\r\n\r\n\r\nwarn nowhere", eventEntries);
            Assert.Throws<InvalidOperationException>(() => manager.Initialize(TestVault()));
        }

        [Fact]
        public void UpdatingTheConfigurationMovesLoggingToTheNewTargetsAndTheMailPickupFolder()
        {
            // first holds a single all-level file target; second replaces it with another file
            // target plus a mail target.
            var first = new TestLoggingConfiguration { Enabled = true };
            first.Targets.Add(FileTarget("first", LogLevel.Trace, LogLevel.Fatal));
            // With UseLocalPickupFolder, the mail is written as a file into the pickup folder
            // instead of being sent, so its headers can be read back.
            var mail = new MailTargetConfiguration
            {
                Name = "mail",
                Enabled = true,
                MinimumLogLevel = LogLevel.Error,
                From = new MailTargetConfiguration.EmailAddress("app@example.org"),
                Smtp = new MailTargetConfiguration.SmtpConfiguration { UseLocalPickupFolder = true, LocalPickupFolder = Path.Combine(folder, "pickup") }
            };
            mail.CC.Add(new MailTargetConfiguration.EmailAddress("ops@example.org"));
            Directory.CreateDirectory(mail.Smtp.LocalPickupFolder);
            var second = new TestLoggingConfiguration { Enabled = true, Targets = { FileTarget("second", LogLevel.Trace, LogLevel.Fatal), mail } };

            var manager = new NLogManager();
            manager.Initialize(TestVault());
            manager.UpdateConfiguration(first);
            var logger = manager.GetLogger<LoggingTests>();
            logger.Info($"to first");
            // The logger obtained before the update writes to the new targets afterwards, so "to
            // second" must reach second.log and not first.log.
            manager.UpdateConfiguration(second);
            logger.Error($"to second");
            // Flushes all NLog targets so pending writes, including the mail, are on disk before
            // the files are read.
            NLog.LogManager.Flush();

            Assert.Contains("to first", Read(Path.Combine(folder, "first.log")));
            Assert.DoesNotContain("to second", Read(Path.Combine(folder, "first.log")));
            Assert.Contains("to second", Read(Path.Combine(folder, "second.log")));
            // Exactly one message is expected. "to first" was logged before the mail target
            // existed, and the mail target's minimum level is Error.
            var message = Read(Assert.Single(Directory.GetFiles(mail.Smtp.LocalPickupFolder)));
            // The subject is built from the application name in the appdef.
            Assert.Contains("Subject: Log event from Test app", message);
            Assert.Contains("ops@example.org", message);
            Assert.False(manager.LogToAttachedDebugger);
            // Enabling debugger output is expected to leave the active configuration object
            // unchanged.
            manager.EnableLoggingToAttachedDebugger();
            Assert.Same(second, manager.Configuration);
            Assert.Throws<ArgumentNullException>(() => manager.GetLogger(null));
        }

        [Fact]
        public void OnlyValidEnabledTargetsOfAnEnabledConfigurationAreUsed()
        {
            // Each target except good breaks one rule. unnamed has a whitespace name, inverted has
            // a minimum Error above a maximum Warn, disabled is switched off, and the mail target
            // has no sender or recipient.
            var good = FileTarget("good", LogLevel.Warn, LogLevel.Fatal);
            var unnamed = FileTarget(" ", LogLevel.Warn, LogLevel.Fatal);
            var inverted = FileTarget("inverted", LogLevel.Error, LogLevel.Warn);
            var disabled = FileTarget("disabled", LogLevel.Warn, LogLevel.Fatal);
            disabled.Enabled = false;
            var configuration = new TestLoggingConfiguration { Targets = { good, unnamed, inverted, disabled, new MailTargetConfiguration { Name = "mail", Enabled = true } } };

            // The configuration is not enabled yet, so no target is used, not even good.
            Assert.Empty(configuration.GetEnabledLoggingTargets());
            configuration.Enabled = true;
            Assert.Equal(new[] { good }, configuration.GetEnabledLoggingTargets());

            var findings = configuration.GetValidationFindings().Select(f => f.Text).ToList();
            Assert.Contains("The log target needs a name.", findings);
            Assert.Contains("The minimum log level is above the maximum log level.", findings);
            Assert.Contains("The sender address is not set.", findings);
            Assert.Contains("No recipient is set in To, CC or BCC.", findings);

            // An empty folder yields both the not-set and not-a-valid-path findings. A whitespace
            // file name counts as not set. An archive name without {#} is only a warning.
            var file = new FileTargetConfiguration { Name = "f", FolderName = "", FileName = " ", FileRotation = new FileTargetConfiguration.FileRotationConfiguration { FileName = "archive.log" } };
            var fileFindings = file.GetValidationFindings().ToList();
            Assert.Contains(fileFindings, f => f.Text == "The log folder is not set.");
            Assert.Contains(fileFindings, f => f.Text == "The log folder is not a valid path.");
            Assert.Contains(fileFindings, f => f.Text == "The log file name is not set.");
            Assert.Equal(ValidationFindingType.Warning, fileFindings.Single(f => f.Text == "The archive file name needs a {#} placeholder.").Type);
        }

        [Fact]
        public void TargetsBecomeNLogTargetsWithTheirDefaultsAndRotation()
        {
            // A manager is initialized so vault-dependent layouts have a vault to read.
            new NLogManager().Initialize(TestVault());
            var variable = DefaultTargetConfiguration.LogDirectoryEnvironmentVariable;
            var defaultTarget = new DefaultTargetConfiguration();
            Assert.Equal("Default", defaultTarget.Name);
            Environment.SetEnvironmentVariable(variable, null);
            // The application-specific variable name is the base name, a hyphen and the appdef
            // GUID. With the base variable unset, its value becomes the default directory.
            Environment.SetEnvironmentVariable(variable + "-11111111-2222-3333-4444-555555555555", Path.Combine(folder, "app"));
            Assert.Equal(Path.Combine(folder, "app"), DefaultTargetConfiguration.GetDefaultTargetLoggingDirectory());
            // Both variables are now set, and the file name resolves under folder, not folder/app.
            // So the base variable takes precedence.
            Environment.SetEnvironmentVariable(variable, folder);
            try
            {
                var nlogDefault = (NLog.Targets.FileTarget)defaultTarget.AsNLogTarget();
                Assert.Equal(Path.Combine(folder, "current.log"), nlogDefault.FileName.Render(NLog.LogEventInfo.CreateNullEvent()));
                // Default rotation archives daily with date-and-sequence numbering, keeps 20
                // archives and rolls above 10485760 bytes, which is 10 × 1024 × 1024.
                Assert.Equal(NLog.Targets.FileArchivePeriod.Day, nlogDefault.ArchiveEvery);
                Assert.Equal(NLog.Targets.ArchiveNumberingMode.DateAndSequence, nlogDefault.ArchiveNumbering);
                Assert.Equal(20, nlogDefault.MaxArchiveFiles);
                Assert.Equal(10485760L, nlogDefault.ArchiveAboveSize);
            }
            finally
            {
                // Both variables are cleared even if an assertion fails, so later tests see the
                // fallback directory.
                Environment.SetEnvironmentVariable(variable, null);
                Environment.SetEnvironmentVariable(variable + "-11111111-2222-3333-4444-555555555555", null);
            }
            // With neither variable set, the directory is an unrendered NLog layout under the temp
            // directory, keyed by vault, application and server GUIDs.
            Assert.Equal("${tempdir}/logs/${vault-guid}/${application-guid}/${server-guid}", DefaultTargetConfiguration.GetDefaultTargetLoggingDirectory());

            var file = FileTarget("rotating", LogLevel.Warn, LogLevel.Fatal);
            // Hour maps to NLog's Hour period with a "yyyyMMddHH" date format. The size of 1024 is
            // multiplied by 1024 × 1024, giving 1048576 bytes.
            file.FileRotation = new FileTargetConfiguration.FileRotationConfiguration { ArchiveType = FileTargetConfigurationBase.FileArchiveType.Hour, MaximumArchiveFiles = 3, ArchiveAboveSize = 1024 };
            var nlogFile = (NLog.Targets.FileTarget)file.AsNLogTarget();
            Assert.Equal(NLog.Targets.FileArchivePeriod.Hour, nlogFile.ArchiveEvery);
            Assert.Equal("yyyyMMddHH", nlogFile.ArchiveDateFormat);
            Assert.Equal(3, nlogFile.MaxArchiveFiles);
            Assert.Equal(1024 * 1024L, nlogFile.ArchiveAboveSize);
            // With no archive file name in FileRotation, archives become {#}.log in the log
            // folder.
            Assert.Equal(Path.Combine(folder, "{#}.log"), nlogFile.ArchiveFileName.Render(NLog.LogEventInfo.CreateNullEvent()));

            var eventLog = (NLog.Targets.EventLogTarget)new EventLogTargetConfiguration
            {
                Name = "events",
                Advanced = new EventLogTargetConfiguration.AdvancedConfiguration { MaxMessageLength = 100, OverflowAction = EventLogTargetConfiguration.EventLogOverflowAction.Split }
            }.AsNLogTarget();
            // The target writes to the Application log. The source renders as application name, a
            // space, then the version.
            Assert.Equal("Application", eventLog.Log);
            Assert.Equal(100, eventLog.MaxMessageLength);
            Assert.Equal(NLog.Targets.EventLogTargetOverflowAction.Split, eventLog.OnOverflow);
            Assert.Equal("Test app 2.5.1", eventLog.Source.Render(NLog.LogEventInfo.CreateNullEvent()));

            var mail = new MailTargetConfiguration { Name = "mail", From = new MailTargetConfiguration.EmailAddress("a@example.org") };
            mail.To.Add(new MailTargetConfiguration.EmailAddress("b@example.org"));
            mail.To.Add(new MailTargetConfiguration.EmailAddress("c@example.org"));
            var nlogMail = (NLog.Targets.MailTarget)mail.AsNLogTarget();
            // To addresses are joined with ";". Port 587 with SSL is the default when no SMTP
            // settings are given.
            Assert.Equal("b@example.org;c@example.org", nlogMail.To.Render(NLog.LogEventInfo.CreateNullEvent()));
            Assert.Equal(587, nlogMail.SmtpPort);
            Assert.True(nlogMail.EnableSsl);
            Assert.Equal("Warning", LogLevel.Warn.ToDisplayString());
        }

        [Fact]
        public void TheApplicationDefinitionIsReadFromAppdef()
        {
            Assert.Equal("Test app", ApplicationDefinition.Name);
            Assert.Equal(new Version(2, 5, 1), ApplicationDefinition.Version);
            Assert.Equal(Guid.Parse("11111111-2222-3333-4444-555555555555"), ApplicationDefinition.Guid);
            Assert.Equal("Test.Handler", ApplicationDefinition.EventHandlerExtensionObjectName);
            Assert.True(ApplicationDefinition.MultiServerCompatible);
            // A missing appdef path throws FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => ApplicationDefinition.LoadFromAppDef(Path.Combine(folder, "missing.xml")));
        }

        /// <summary>
        /// Formats a single value the way log messages do, passing no format string or provider.
        /// The formatter picks a filter by the value's type, using the given level and custom
        /// flags.
        /// </summary>
        private static string Filter(object value, Sensitivity level, params string[] flags) =>
            new LogSensitivityCustomFormatter(level, flags.ToList()).Format(null, value, null);

        [Fact]
        public void EachFilterHidesWhatItsSensitivityLevelAndFlagsAsk()
        {
            var lookup = new Lookup { Item = 42, DisplayValue = "ACME", ObjectTypeName = "Customer", ExternalID = "C-1" };
            // MaximumSensitivity shows only the item ID. MinimumSensitivity and Custom without
            // flags show type, display value, external ID and ID.
            Assert.Equal("42", Filter(lookup, Sensitivity.MaximumSensitivity));
            Assert.Equal("'Customer: ACME [C-1]' (42)", Filter(lookup, Sensitivity.MinimumSensitivity));
            Assert.Equal("'Customer: ACME [C-1]' (42)", Filter(lookup, Sensitivity.Custom));
            Assert.Equal("42", Filter(lookup, Sensitivity.Custom, LookupLogSensitivityFilter.HideLoggingOfLookupDisplayValuesSensitivityFlag));
            // A flag that differs from the defined constant, such as this all-lowercase string, is
            // ignored, so the display value stays visible.
            Assert.Equal("'Customer: ACME [C-1]' (42)", Filter(lookup, Sensitivity.Custom, "hideloggingoflookupdisplayvalues"));

            var document = new ObjectVersion(new ObjVer(0, 123, 4), "Contract");
            // ObjectVersionAndProperties goes through the object-version filter, so at maximum
            // sensitivity only the ObjVer is left.
            Assert.Equal("0-123-4", Filter(new ObjectVersionAndProperties(document), Sensitivity.MaximumSensitivity));
            Assert.Equal("'Contract' (0-123-4)", Filter(document, Sensitivity.Custom));
            Assert.Equal("0-123-4", Filter(document, Sensitivity.Custom, ObjectVersionLogSensitivityFilter.HideLoggingOfObjectTitlesSensitivityFlag));

            var names = new NamedValues { ["A"] = 1, ["B"] = 2 };
            // Named values show only their count at maximum sensitivity and their names at
            // minimum. Under Custom, the show-names flag reveals the names.
            Assert.Equal("2 values", Filter(names, Sensitivity.MaximumSensitivity));
            Assert.Equal("values for A,B", Filter(names, Sensitivity.MinimumSensitivity));
            Assert.Equal("values for A,B", Filter(names, Sensitivity.Custom, NamedValuesSensitivityFilter.ShowNamespaceNamesSensitivityFlag));

            var single = new TypedValue();
            single.SetValue(MFDataType.MFDatatypeLookup, lookup);
            var several = new TypedValue();
            several.SetValue(MFDataType.MFDatatypeMultiSelectLookup, new Lookups { lookup, new Lookup { Item = 7, DisplayValue = "Beta" } });
            var empty = new TypedValue();
            // A PropertyValue renders as "Property <id> = " plus its value. A multi-select lookup
            // lists its IDs separated by ", ".
            Assert.Equal("Property 1 = 42", Filter(new PropertyValue(1, single), Sensitivity.MaximumSensitivity));
            Assert.Equal("42, 7", Filter(several, Sensitivity.MaximumSensitivity));
            // An empty TypedValue and an empty Lookups both render "(empty)", while null renders
            // an empty string.
            Assert.Equal("(empty)", Filter(empty, Sensitivity.MinimumSensitivity));
            Assert.Equal("(empty)", Filter(new Lookups(), Sensitivity.MinimumSensitivity));
            Assert.Equal("", Filter(null, Sensitivity.MinimumSensitivity));
            Assert.Equal("plain 5", Filter($"plain {5}", Sensitivity.MaximumSensitivity));
            // Called directly with a value of the wrong type, the filter throws ArgumentException
            // instead of formatting it.
            Assert.Throws<ArgumentException>(() => new LookupLogSensitivityFilter().FilterValueForLogging("not a lookup", Sensitivity.MinimumSensitivity, null, null));
        }

        [Fact]
        public void TheFactoryRegistersFindsAndRemovesFilters()
        {
            var factory = (LogSensitivityFilterFactory.DefaultLogSensitivityFilterFactory)LogSensitivityFilterFactory.Default;
            // GetFilter resolves the concrete Lookup through the ILookup registration. HasFilter
            // with false reports no filter for the same type.
            Assert.IsType<LookupLogSensitivityFilter>(factory.GetFilter(typeof(Lookup)));
            Assert.False(factory.HasFilter(typeof(Lookup), false));
            Assert.IsType<ObjectVersionLogSensitivityFilter>(factory.GetFilter<IObjectVersionAndProperties>());
            Assert.DoesNotContain(factory.RegisteredFilters, f => f is UnregisteredLookupFilter);

            // Of this assembly's filters, only RegisteredLookupFilter is returned; both
            // DoNotAutomaticallyRegister types are skipped.
            Assert.Equal(new[] { typeof(RegisteredLookupFilter) }, factory.GetLogSensitivityFilters(typeof(LoggingTests).Assembly, false));

            var own = new LogSensitivityFilterFactory();
            own.Register(new LookupLogSensitivityFilter());
            // With overwriteExistingRegistrations false, the earlier registration for ILookup
            // stays. The default Register overwrites it, as the replacement shows.
            own.Register(new RegisteredLookupFilter(), overwriteExistingRegistrations: false);
            Assert.IsType<LookupLogSensitivityFilter>(own.GetFilter<ILookup>());
            var replacement = new UnregisteredLookupFilter();
            own.Register(replacement);
            Assert.Same(replacement, own.GetFilter<ILookup>());
            // A filter records the factories that hold it, and Remove clears that record.
            Assert.Contains(own, replacement.FactoryRegistrations);
            own.Remove<ILookup>();
            Assert.False(own.HasFilter<ILookup>());
            Assert.Empty(replacement.FactoryRegistrations);

            var versions = new ObjectVersionLogSensitivityFilter();
            own.Register(versions);
            var titles = new ObjectTitleFilter();
            // Registered through the non-generic interface, titles replaces versions for
            // IObjectVersion only.
            own.Register((ILogSensitivityFilter)titles);
            Assert.Same(titles, own.GetFilter(typeof(IObjectVersion), false));
            Assert.Same(versions, own.GetFilter(typeof(IObjectVersionAndProperties), false));
            // Removing versions by instance drops IObjectVersionAndProperties but leaves titles
            // registered for IObjectVersion.
            own.Remove(versions);
            Assert.Same(titles, own.GetFilter(typeof(IObjectVersion), false));
            Assert.False(own.HasFilter(typeof(IObjectVersionAndProperties), false));

            // The options provider offers exactly three flags in this order, and the last maps to
            // the named-values flag.
            var options = new CustomSensitivityFlagsOptionsProvider().GetOptions(null).ToList();
            Assert.Equal(new[] { "Hide lookup display values", "Hide object titles", "Show named-value names" }, options.Select(o => o.Label));
            Assert.Equal(NamedValuesSensitivityFilter.ShowNamespaceNamesSensitivityFlag, options.Last().Value);
        }
    }
}
