using CyviRel.VaultApplications.Logging.Sensitivity;
using NLog.Common;
using NLog.Targets;
using NLog.Targets.Wrappers;
using NLogLogger;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyviRel.VaultApplications.Logging.NLog.Targets
{
    /// <summary>
    /// Sensitivity-aware async target wrapper.
    /// </summary>
    public class SensitivityAwareAsyncTargetWrapper : AsyncTargetWrapper
    {
        /// <summary>
        /// The current sensitivity set.
        /// </summary>
        public Sensitivity.Sensitivity Sensitivity => LogSensitivityCustomFormatter?.SensitivityLevel ?? CyviRel.VaultApplications.Logging.Sensitivity.Sensitivity.MaximumSensitivity;
        /// <summary>
        /// The custom sensitivity flags in use (if any).
        /// </summary>
        public List<string> CustomSensitivityFlags => LogSensitivityCustomFormatter?.CustomSensitivityFlags;

        /// <summary>
        /// The custom log sensitivity formatter.
        /// </summary>
        public LogSensitivityCustomFormatter LogSensitivityCustomFormatter { get; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="wrappedTarget"></param>
        /// <param name="sensitivity"></param>
        /// <param name="customSensitivityFlags"></param>
        public SensitivityAwareAsyncTargetWrapper(Target wrappedTarget, Sensitivity.Sensitivity sensitivity, IEnumerable<string> customSensitivityFlags)
          : base()
        {
            // Every event is queued and then written to this target on the wrapper's own thread,
            // so it must exist before any write.
            WrappedTarget = wrappedTarget ?? throw new ArgumentNullException(nameof(wrappedTarget));

            // The flags are copied into a new list, so later changes to the caller's sequence do
            // not alter the formatter; a null sequence becomes an empty list.
            LogSensitivityCustomFormatter = new LogSensitivityCustomFormatter(sensitivity, new List<string>(customSensitivityFlags ?? new string[0]));

            // The name is derived from the wrapped target, so two wrappers around targets with the
            // same name also share a name.
            Name = wrappedTarget.Name + " (wrapped by sensitivity-aware async wrapper)";
        }

        /// <summary>
        /// Handles the actual logging.
        /// </summary>
        /// <param name="logEvent"></param>
        protected override void Write(AsyncLogEventInfo logEvent)
        {
            // Events with no payload are dropped without reaching the wrapped target.
            if (logEvent.LogEvent is null)
            {
                return;
            }

            // Only events built from a formattable string get their message and context rendered
            // through the sensitivity formatter; all others pass through unchanged.
            if (logEvent.LogEvent is FormattableStringLogEventInfo info)
            {
                // Override the message, since we to postpone the 'formatting' in order to get sensitivity into play.

                logEvent.LogEvent.Message = info.FormattableStringMessage?.ToString(LogSensitivityCustomFormatter);

                // If there is a logging context, refactor it for sensitivity and add it to properties

                if (info.LoggingContext is object && !logEvent.LogEvent.Properties.ContainsKey(Constants.PropertyNames.Context))
                {
                    // Make array of each logging context
                    List<System.FormattableString> contextStack = new List<System.FormattableString>();

                    // The walk follows each context's Logger while it is itself a context, so the
                    // list runs from innermost to outermost; a null Message is skipped without
                    // ending the walk.
                    for (var c = info.LoggingContext; c is object; c = c.Logger as ILoggingContext)
                    {
                        if (c.Message is object)
                        {
                            contextStack.Add(c.Message);
                        }
                    }

                    // Reversing puts the outermost context first, so a stack A wrapping B gives
                    // ["A", "B"]; the key is added only when absent, so a value set earlier is
                    // kept.
                    logEvent.LogEvent.Properties.Add(Constants.PropertyNames.Context,
                                                     contextStack
                                                        .AsEnumerable()
                                                        .Reverse()
                                                        .Select(s => s.ToString(LogSensitivityCustomFormatter))
                                                        .ToArray()
                                                     );
                }
            }

            // Every non-null event, whether or not it was reformatted, goes to the async queue,
            // which writes it to the wrapped target.
            base.Write(logEvent);
        }
    }
}
