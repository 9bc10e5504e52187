using System;
using System.Collections.Generic;

namespace CyviRel.VaultApplications.Logging.Sensitivity.Filters
{
    /// <summary>
    /// Provides filtering of <see cref="CyviRelAPI.IPropertyValue"/> for output.
    /// </summary>
    public class PropertyValueLogSensitivityFilter : LogSensitivityFilterBase<CyviRelAPI.IPropertyValue>
    {
        /// <returns><inheritdoc/></returns>
        /// <inheritdoc cref="FilterValueForLogging(object, Sensitivity)" />
        public override string FilterValueForLogging(CyviRelAPI.IPropertyValue input, Sensitivity level, IEnumerable<string> customFlags, string format, IFormatProvider formatProvider)
        {
            if (null == input) return String.Empty;

            /* Need to get the sub-filter, and apply it to the input.Typed, namely the input.Value:ITypedValue.  This filter should not be responsible for property id/dt/title. */
            if (!TryGetFilter<CyviRelAPI.ITypedValue>(out var filter) || null == filter)
            {
                Logger?.Error($"Could not load required sensitivity filter for {typeof(CyviRelAPI.ITypedValue).FullName}.  {typeof(TypedValueLogSensitivityFilter).FullName} will be used.");
                filter = new TypedValueLogSensitivityFilter();
            }

            // The property definition ID is always shown; only the value depends on the
            // sensitivity level.
            return $"Property {input.PropertyDef} = {filter.FilterValueForLogging(input.Value, level, customFlags, format, formatProvider)}";
        }
    }
}
