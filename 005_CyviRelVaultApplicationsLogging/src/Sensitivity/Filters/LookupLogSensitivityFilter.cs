/*
 * Turns a lookup into a log string: either its item ID alone, or its formatted display value
 * followed by that ID, chosen from the sensitivity level and the custom flags.
 * GetSupportedCustomFlags advertises the one flag that FilterValueForLogging checks, so the flag
 * offered in configuration and the flag tested are the same constant.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyviRel.VaultApplications.Logging.Sensitivity.Filters
{
    /// <summary>
    /// Provides filtering of <see cref="CyviRelAPI.ILookup"/> for output.
    /// </summary>
    public class LookupLogSensitivityFilter : LogSensitivityFilterBase<CyviRelAPI.ILookup>
    {
        /// <summary>
        /// Custom flag value that, if <see cref="Sensitivity.Custom"/> is used (this flag does nothing otherwise), suppresses the logging of lookup display values.
        /// </summary>
        public const string HideLoggingOfLookupDisplayValuesSensitivityFlag = "HideLoggingOfLookupDisplayValues";

        /// <inheritdoc />
        public override IEnumerable<VAF.Configuration.JsonEditor.ValueOption> GetSupportedCustomFlags()
        {
            // The option's Value is the constant tested in FilterValueForLogging, and its label
            // and help text come from the configuration resources.
            yield return
            new VAF.Configuration.JsonEditor.ValueOption()
            {
                Label = Resources.Configuration.CyviRel_VaultApplication_Logging_Sensitivity_CustomFlags_HideLoggingOfLookupDisplayValues_Label,
                HelpText = Resources.Configuration.CyviRel_VaultApplication_Logging_Sensitivity_CustomFlags_HideLoggingOfLookupDisplayValues_HelpText,
                Value = HideLoggingOfLookupDisplayValuesSensitivityFlag
            };
        }

        /// <returns><inheritdoc/></returns> 
        /// <inheritdoc cref="FilterValueForLogging(object, Sensitivity)" />
        /// <param name="input">An instance of <see cref="CyviRelAPI.ILookup"/>.</param>
        public override string FilterValueForLogging(CyviRelAPI.ILookup input, Sensitivity level, IEnumerable<string> customFlags, string format, IFormatProvider formatProvider)
        {
            // A null lookup logs as an empty string, not as "(empty)".
            if (null == input) return String.Empty;


            // Display values are hidden at MaximumSensitivity, or at Custom when the exact,
            // case-sensitive flag is present. A null flag list counts as no flags, and every other
            // level shows the display value.
            if(level == Sensitivity.MaximumSensitivity || (level == Sensitivity.Custom && null != customFlags && customFlags.Any(f => f == HideLoggingOfLookupDisplayValuesSensitivityFlag)))
            {
                Logger.Trace($"Log sensitivity level ({level}) does not allow lookup display values, so including only IDs.");
                // Interpolating Item gives only the ID, for example "42".
                return $"{input.Item}";
            }
            else
            {
                Logger.Trace($"Log sensitivity level ({level}) allows lookup display values, so including only value and ID.");
                // Builds the display value with its type, path and external ID, then the ID, for
                // example "'Draft' (42)".
                return $"'{input.GetFormattedDisplayValue(showType: true, showPath: true, showExternalID: true)}' ({input.Item})";
            }
        }
    }
}
