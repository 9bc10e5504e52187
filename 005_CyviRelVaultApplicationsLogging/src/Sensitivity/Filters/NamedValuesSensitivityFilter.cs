/*
 * Renders a NamedValues collection for logs as either the list of its names or just how many names
 * it holds; the values themselves are never written. Unlike the lookup filter, disclosure is
 * opt-in: names appear only at MinimumSensitivity, or at Custom with ShowNamespaceNames.
 * GetSupportedCustomFlags passes on every flag the base class offers and then adds this one.
 */
using CyviRel.VAF.Configuration.JsonEditor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyviRel.VaultApplications.Logging.Sensitivity.Filters
{
    /// <summary>
    /// Provides filtering of <see cref="CyviRelAPI.NamedValues"/> for output.
    /// </summary>
    public class NamedValuesSensitivityFilter : LogSensitivityFilterBase<CyviRelAPI.NamedValues>
    {
        /// <inheritdoc />
        public override IEnumerable<CyviRel.VAF.Configuration.JsonEditor.ValueOption> GetSupportedCustomFlags()
        {
            // Base flags are yielded first, so inherited options stay in the list ahead of this
            // filter's own flag.
            foreach(var f in base.GetSupportedCustomFlags())
            {
                yield return f;
            }

            // The flag value offered here is the constant that FilterValueForLogging looks for.
            yield return 
            new VAF.Configuration.JsonEditor.ValueOption()
            {
                Label = Resources.Configuration.CyviRel_VaultApplication_Logging_Sensitivity_CustomFlags_ShowNamespaceNames_Label,
                HelpText = Resources.Configuration.CyviRel_VaultApplication_Logging_Sensitivity_CustomFlags_ShowNamespaceNames_HelpText,
                Value = ShowNamespaceNamesSensitivityFlag
            };
        }

        /// <summary>
        /// Custom flag value that, when used with <see cref="Sensitivity.Custom"/>, will include namespace names in the output.
        /// </summary>
        public const string ShowNamespaceNamesSensitivityFlag = "ShowNamespaceNames";

        /// <returns><inheritdoc/></returns>
        /// <inheritdoc cref="FilterValueForLogging(object, Sensitivity)" />
        public override string FilterValueForLogging(CyviRelAPI.NamedValues input, Sensitivity level, IEnumerable<string> customFlags, string format, IFormatProvider formatProvider)
        {
            // A null collection logs as an empty string.
            if (null == input) return string.Empty;

            // Swaps a null flag list for an empty one, so Contains below needs no null check.
            customFlags = customFlags ?? Enumerable.Empty<string>();
            // For example, Custom with ["ShowNamespaceNames"] lists the names, while Custom with
            // no flags, or MaximumSensitivity, gives only the count.
            if(level == Sensitivity.MinimumSensitivity || (level == Sensitivity.Custom && customFlags.Contains(ShowNamespaceNamesSensitivityFlag)))
            {
                Logger.Trace($"Log sensitivity level ({level}) allows namespace names.");
                // Names are joined with a comma and no space, so names "a" and "b" give "values
                // for a,b".
                return $"values for {string.Join(",", input.Names.Cast<string>())}";
            }
            else
            {
                Logger.Trace($"Log sensitivity level ({level}) does not allow namespace names, so including only the count.");
                // Two names give "2 values", and an empty collection gives "0 values".
                return $"{input.Names.Count} values";
            }
        }
    }
}
