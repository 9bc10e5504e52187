using System;
using System.Collections.Generic;
using System.Linq;

namespace CyviRel.VaultApplications.Logging.Sensitivity.Filters
{
    /// <summary>
    /// Provides filtering of <see cref="CyviRelAPI.ILookups"/> for output.
    /// </summary>
    public class LookupsLogSensitivityFilter : LogSensitivityFilterBase<CyviRelAPI.ILookups>
    {
        /// <returns><inheritdoc/></returns>
        /// <inheritdoc cref="FilterValueForLogging(object, Sensitivity)" />
        public override string FilterValueForLogging(CyviRelAPI.ILookups input, Sensitivity level, IEnumerable<string> customFlags, string format, IFormatProvider formatProvider)
        {
            // Both a null list and an empty list give "(empty)", which the TypedValue filter also
            // returns for missing values.
            if (null == input || input.Count == 0) return "(empty)";

            /* Need to get the sub-filter, and apply it to each item. */
            if(!TryGetFilter<CyviRelAPI.ILookup>(out var filter) || null == filter)
            {
                Logger?.Error($"Could not load required sensitivity filter for {typeof(CyviRelAPI.ILookup).FullName}.  {typeof(LookupLogSensitivityFilter).FullName} will be used.");
                filter = new LookupLogSensitivityFilter();
            }

            // Each item gets the same level and flags, so HideLoggingOfLookupDisplayValues also
            // applies to every lookup in a multi-select list.
            return string.Join(", ", input.Cast<CyviRelAPI.ILookup>().Select(l => filter.FilterValueForLogging(l, level, customFlags, format, formatProvider)));
        }
    }
}
