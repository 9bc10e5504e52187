/*
 * NLogManager rebuilds the whole NLog setup each time its state changes: Initialize,
 * UpdateConfiguration and both debugger switches end in Apply. Apply reads Configuration and wraps
 * each enabled target of type LogTargetConfigurationBase in a sensitivity-aware async wrapper with
 * the target's level range. It then sets the context separator and internal logging, and swaps in
 * the new global NLog configuration. While debugger settings are set and a debugger is attached,
 * Configuration appends a debugger target. Shutdown closes NLog once; afterwards Apply does
 * nothing and Initialize throws.
 */
using CyviRel.VAF.Configuration;
using CyviRel.VaultApplications.Logging.Configuration;
using CyviRel.VaultApplications.Logging.NLog;
using CyviRel.VaultApplications.Logging.NLog.ExtensionMethods;
using CyviRel.VaultApplications.Logging.NLog.LayoutRenderers;
using CyviRel.VaultApplications.Logging.NLog.Targets;
using NLog.Common;
using NLog.Config;
using NLog.Targets;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace CyviRel.VaultApplications.Logging
{
    /// <summary>
    /// Sets NLog up from a logging configuration: every enabled target, wrapped so that logged
    /// values are filtered by sensitivity, receives its range of levels.
    /// </summary>
    public class NLogManager : ILogManager
    {
        /// <summary>
        /// This library's assembly: its items are registered with NLog, its layout renderers are
        /// found in it, and it is hidden from NLog's call-site lookup.
        /// </summary>
        private static readonly Assembly Library = typeof(NLogManager).Assembly;

        /// <summary>
        /// The configuration last given to UpdateConfiguration, or null before that; with null,
        /// Apply sets up only the debugger target, if there is one.
        /// </summary>
        private ILoggingConfiguration configuration;

        /// <summary>
        /// Null while debugger logging is off; the settings are kept even with no debugger
        /// attached, so one attached later is picked up at the next Apply.
        /// </summary>
        private AttachedDebuggerLoggingSettings debuggerSettings;

        /// <summary>
        /// Set by Shutdown and never cleared.
        /// </summary>
        private bool isShutDown;

        /// <inheritdoc />
        public ILoggingConfiguration Configuration
            => LogToAttachedDebugger ? new ConfigurationWithAttachedDebugger(configuration, debuggerSettings) : configuration;

        /// <inheritdoc />
        public bool LogToAttachedDebugger => debuggerSettings != null && Debugger.IsAttached;

        /// <summary>
        /// Registers the library's layout renderers, sets the vault renderers from the vault and
        /// applies the current configuration.
        /// </summary>
        public void Initialize(CyviRelAPI.Vault vault)
        {
            // Unlike Apply, which returns quietly after shutdown, Initialize throws.
            if (isShutDown)
                throw new InvalidOperationException("The log manager has been shut down and cannot be initialized again.");

            ConfigurationItemFactory.Default.RegisterItemsFromAssembly(Library);
            // Each instance of a concrete VaultLayoutRendererBase subclass is made only to receive
            // the vault through Initialize, then dropped.
            foreach (var type in Library.GetTypes().Where(t => !t.IsAbstract && typeof(VaultLayoutRendererBase).IsAssignableFrom(t)))
                ((VaultLayoutRendererBase)Activator.CreateInstance(type)).Initialize(vault);
            global::NLog.LogManager.AddHiddenAssembly(Library);
            // Apply comes after registration, so layouts naming the library's renderers, such as
            // ${log-context} in the default layout, can be resolved.
            Apply();
        }

        /// <summary>
        /// Applies the configuration; it is not persisted here.
        /// </summary>
        public void UpdateConfiguration(ILoggingConfiguration configuration)
        {
            // The value is stored even after shutdown, though Apply then does nothing with it.
            this.configuration = configuration;
            Apply();
        }

        /// <inheritdoc />
        public ILogger GetLogger<T>() => GetLogger(typeof(T));

        /// <inheritdoc />
        public ILogger GetLogger(Type t) => LogManager.GetLogger(t ?? throw new ArgumentNullException(nameof(t)), null);

        /// <inheritdoc />
        public void EnableLoggingToAttachedDebugger(AttachedDebuggerLoggingSettings settings = null)
        {
            // Null means defaults: every level from Trace to Fatal, with the default layout.
            debuggerSettings = settings ?? new AttachedDebuggerLoggingSettings();
            Apply();
        }

        /// <inheritdoc />
        public void DisableLoggingToAttachedDebugger()
        {
            debuggerSettings = null;
            Apply();
        }

        /// <summary>
        /// Writes what is pending and closes every target; nothing is logged afterwards.
        /// </summary>
        public void Shutdown()
        {
            if (isShutDown)
                return;
            global::NLog.LogManager.Flush();
            global::NLog.LogManager.Shutdown();
            isShutDown = true;
        }

        private void Apply()
        {
            if (isShutDown)
                return;

            // Read once per Apply; with a debugger attached, this is a wrapper whose target list
            // ends with the debugger target.
            var current = Configuration;
            var nlogConfiguration = new LoggingConfiguration();
            // A null configuration yields no targets, so NLog gets an empty configuration and logs
            // nothing.
            foreach (var target in current?.GetEnabledLoggingTargets().OfType<LogTargetConfigurationBase>() ?? Enumerable.Empty<LogTargetConfigurationBase>())
            {
                // The configuration-wide sensitivity and custom flags apply to every target alike.
                var wrapper = new SensitivityAwareAsyncTargetWrapper(target.AsNLogTarget(), current.Sensitivity, current.CustomSensitivityFlags);
                // For example, a target with minimum Info and maximum Error receives Info, Warn
                // and Error events from every logger.
                nlogConfiguration.AddRule(target.MinimumLogLevel.ToNLogLevel(), target.MaximumLogLevel.ToNLogLevel(), wrapper, "*");
            }

            // This reads the stored configuration, not current, because the debugger wrapper is
            // not a LoggingConfigurationBase. The default separator is used when the configuration
            // or its Advanced part is missing.
            ContextLayoutRenderer.Separator = (configuration as LoggingConfigurationBase)?.Advanced?.ContextSeparator ?? ContextLayoutRenderer.DefaultSeparator;

            // A null configuration counts as false, which turns NLog's internal logging off.
            var renderInternalLogs = current?.RenderInternalLogs == true;
            InternalLogger.LogLevel = renderInternalLogs ? global::NLog.LogLevel.Info : global::NLog.LogLevel.Off;
            InternalLogger.LogToConsoleError = renderInternalLogs;

            // Assigning replaces the whole NLog configuration at once; loggers already handed out
            // by LogManager.GetLogger follow the new rules.
            global::NLog.LogManager.Configuration = nlogConfiguration;
        }

        /// <summary>
        /// The configuration as it is in force while a debugger is attached: with its target.
        /// </summary>
        private class ConfigurationWithAttachedDebugger : ILoggingConfiguration
        {
            private readonly ILoggingConfiguration inner;
            private readonly AttachedDebuggerTargetConfiguration debuggerTarget;

            public ConfigurationWithAttachedDebugger(ILoggingConfiguration inner, AttachedDebuggerLoggingSettings settings)
            {
                this.inner = inner;
                debuggerTarget = new AttachedDebuggerTargetConfiguration(settings);
            }

            public string TypeName => inner?.TypeName;
            /// <summary>
            /// With no inner configuration the defaults are: disabled, no internal logs, maximum
            /// sensitivity and no custom flags.
            /// </summary>
            public bool Enabled => inner?.Enabled ?? false;
            public bool RenderInternalLogs => inner?.RenderInternalLogs ?? false;
            public Sensitivity.Sensitivity Sensitivity => inner?.Sensitivity ?? Logging.Sensitivity.Sensitivity.MaximumSensitivity;
            public IEnumerable<string> CustomSensitivityFlags => inner?.CustomSensitivityFlags ?? Enumerable.Empty<string>();

            public IEnumerable<ILogTargetConfiguration> GetAllLogTargetConfigurations()
                => (inner?.GetAllLogTargetConfigurations() ?? Enumerable.Empty<ILogTargetConfiguration>()).Concat(new[] { debuggerTarget });

            /// <summary>
            /// The debugger target is appended even when the inner configuration is null or
            /// disabled.
            /// </summary>
            public IEnumerable<ILogTargetConfiguration> GetEnabledLoggingTargets()
                => (inner?.GetEnabledLoggingTargets() ?? Enumerable.Empty<ILogTargetConfiguration>()).Concat(new[] { debuggerTarget });

            /// <summary>
            /// The debugger target adds no validation findings.
            /// </summary>
            public IEnumerable<ValidationFinding> GetValidationFindings()
                => inner?.GetValidationFindings() ?? Enumerable.Empty<ValidationFinding>();
        }

        /// <summary>
        /// The target that writes to an attached debugger.
        /// </summary>
        private class AttachedDebuggerTargetConfiguration : NLogLogTargetConfigurationBase
        {
            private readonly string layout;

            public AttachedDebuggerTargetConfiguration(AttachedDebuggerLoggingSettings settings)
            {
                Name = "Attached debugger";
                Enabled = true;
                MinimumLogLevel = settings.MinimumLogLevel;
                MaximumLogLevel = settings.MaximumLogLevel;
                // A null layout in the settings falls back to DefaultLayout.
                layout = settings.Layout ?? DefaultLayout;
            }

            public override Target AsNLogTarget() => new DebuggerTarget { Name = Name, Layout = layout };
        }
    }
}
