using System;
using System.Collections.Generic;
using System.Linq;

namespace CyviRel.VaultApplications.Logging.Sensitivity.Filters
{
    /// <summary>
    /// Provides filtering of <see cref="CyviRelAPI.ITypedValue"/> for output.
    /// </summary>
    public class TypedValueLogSensitivityFilter : LogSensitivityFilterBase<CyviRelAPI.ITypedValue>
    {
        /// <returns><inheritdoc/></returns>
        /// <inheritdoc cref="FilterValueForLogging(object, Sensitivity)" />
        public override string FilterValueForLogging(CyviRelAPI.ITypedValue input, Sensitivity level, IEnumerable<string> customFlags, string format, IFormatProvider formatProvider)
        {
            // Missing, NULL and uninitialized values are all written as "(empty)", so a value is
            // never read from them.
            if (null == input || null == input.Value || input.IsNULL() || input.IsUninitialized()) return "(empty)";
            
            /* The output depends on the MFDataType */

            switch(input.DataType)
            {
                /* Depends on the ILookup / ILookups filter instance, but as these are at a high sensitivity and critical to the output, just get those instances to determine whether their values may need to be hidden. */
                /* Need to get the sub-filter, and apply it to the input. */
                case CyviRelAPI.MFDataType.MFDatatypeLookup:
                    if (!TryGetFilter<CyviRelAPI.ILookup>(out var lookupFilter) || null == lookupFilter)
                    {
                        Logger?.Error($"Could not load required sensitivity filter for {typeof(CyviRelAPI.ILookup).FullName}.  {typeof(LookupLogSensitivityFilter).FullName} will be used.");
                        lookupFilter = new LookupLogSensitivityFilter();
                    }

                    // Single lookups go through the ILookup filter so that the hide-display-values
                    // flag applies here too.
                    return lookupFilter.FilterValueForLogging(input.GetValueAsLookup(), level, customFlags, format, formatProvider);

                case CyviRelAPI.MFDataType.MFDatatypeMultiSelectLookup:
                    if (!TryGetFilter<CyviRelAPI.ILookups>(out var lookupsFilter) || null == lookupsFilter)
                    {
                        Logger?.Error($"Could not load required sensitivity filter for {typeof(CyviRelAPI.ILookups).FullName}.  {typeof(LookupsLogSensitivityFilter).FullName} will be used.");
                        lookupsFilter = new LookupsLogSensitivityFilter();
                    }

                    // Uses the ILookups filter, which itself uses the ILookup filter for each
                    // item.
                    return lookupsFilter.FilterValueForLogging(input.GetValueAsLookups(), level, customFlags, format, formatProvider);

                /* For all other data types the ITypedValue.GetValueAsLocalizedText appears to be sufficiently sensitive. */
                default:
                    // Text, number and date values are written in full as localized text at every
                    // sensitivity level.
                    return input.GetValueAsLocalizedText();
            }
            
        }
    }
}
