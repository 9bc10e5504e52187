/*
 * Formats object versions for logs as either "Type-ID-Version" or a quoted title followed by that
 * triple, and also handles versions that come with their properties. Both typed interfaces are
 * implemented explicitly, and their four-argument methods forward to public virtual overloads with
 * a null format provider. The object overloads route each input by its runtime type. The
 * properties overload passes its VersionData to whichever filter is registered for IObjectVersion,
 * so the title rule lives in one place.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyviRel.VaultApplications.Logging.Sensitivity.Filters
{
    /// <summary>
    /// Provides filtering of <see cref="CyviRelAPI.IObjectVersion"/> and <see cref="CyviRelAPI.IObjectVersionAndProperties"/> for output.
    /// </summary>
    public class ObjectVersionLogSensitivityFilter : LogSensitivityFilterBase, ILogSensitivityFilter<CyviRelAPI.IObjectVersion>, ILogSensitivityFilter<CyviRelAPI.IObjectVersionAndProperties>
    {
        /// <summary>
        /// Custom flag value that, if <see cref="Sensitivity.Custom"/> is used (this flag does nothing otherwise), suppresses the logging of the <see cref="CyviRelAPI.IObjectVersion"/>'s title.
        /// </summary>
        public const string HideLoggingOfObjectTitlesSensitivityFlag = "HideLoggingOfObjectTitles";

        /// <returns><inheritdoc/></returns>
        string ILogSensitivityFilter<CyviRelAPI.IObjectVersion>.FilterValueForLogging(CyviRelAPI.IObjectVersion input, Sensitivity level, IEnumerable<string> customFlags, string format)
        {
            // Callers that go through ILogSensitivityFilter<IObjectVersion> supply no format
            // provider, so null is passed on.
            return FilterValueForLogging(input, level, customFlags, format, null);
        }
        /// <returns><inheritdoc/></returns>
        /// <inheritdoc cref="ILogSensitivityFilter{CyviRelAPI.IObjectVersion}.FilterValueForLogging(CyviRelAPI.IObjectVersion, Sensitivity)" />
        public virtual string FilterValueForLogging(CyviRelAPI.IObjectVersion input, Sensitivity level, IEnumerable<string> customFlags, string format, IFormatProvider formatProvider)
        {
            if (null == input) return string.Empty;


            // Titles are hidden at MaximumSensitivity, or at Custom with the exact flag present,
            // and a null flag list counts as no flags. For example, Custom with
            // ["HideLoggingOfObjectTitles"] for type 0, ID 123, version 4 gives "0-123-4".
            if (level == Sensitivity.MaximumSensitivity || (level == Sensitivity.Custom && null != customFlags && customFlags.Any(f => f == HideLoggingOfObjectTitlesSensitivityFlag)))
            {
                Logger.Trace($"Log sensitivity level ({level}) does not allow object titles, so including only object IDs.");
                return $"{input.ObjVer.Type}-{input.ObjVer.ID}-{input.ObjVer.Version}";
            }
            else
            {
                Logger.Trace($"Log sensitivity level ({level}) allows object titles, so including title and ID.");
                // With the same ObjVer and title "Report", this gives "'Report' (0-123-4)".
                return $"'{input.Title}' ({input.ObjVer.Type}-{input.ObjVer.ID}-{input.ObjVer.Version})";
            }
        }

        /// <returns><inheritdoc/></returns>
        string ILogSensitivityFilter<CyviRelAPI.IObjectVersionAndProperties>.FilterValueForLogging(CyviRelAPI.IObjectVersionAndProperties input, Sensitivity level, IEnumerable<string> customFlags, string format)
        {
            // Same forwarding as the IObjectVersion explicit method, with a null format provider.
            return FilterValueForLogging(input, level, customFlags, format, null);
        }

        /// <returns><inheritdoc/></returns>
        /// <inheritdoc cref="ILogSensitivityFilter{CyviRelAPI.IObjectVersionAndProperties}.FilterValueForLogging(CyviRelAPI.IObjectVersionAndProperties, Sensitivity)" />
        public virtual string FilterValueForLogging(CyviRelAPI.IObjectVersionAndProperties input, Sensitivity level, IEnumerable<string> customFlags, string format, IFormatProvider formatProvider)
        {
            // A null input and a null VersionData both log as an empty string.
            if (null == input?.VersionData) return string.Empty;

            /* Need to get the sub-filter, and apply it to the input. */
            if (!TryGetFilter<CyviRelAPI.IObjectVersion>(out var filter) || null == filter)
            {
                // If no filter is registered for IObjectVersion, the error is logged and a fresh
                // instance of this class is used, so output is still produced.
                Logger?.Error($"Could not load required sensitivity filter for {typeof(CyviRelAPI.IObjectVersion).FullName}.  {typeof(ObjectVersionLogSensitivityFilter).FullName} will be used.");
                // The new instance applies the same title rule as this class.
                filter = new ObjectVersionLogSensitivityFilter();
            }

            // Only VersionData is filtered, so the properties never reach the log, and the same
            // level and flags decide whether the title is shown.
            return filter.FilterValueForLogging(input.VersionData, level, customFlags, format, formatProvider);
        }

        /// <returns><inheritdoc/></returns>
        /// <inheritdoc cref="ILogSensitivityFilter.FilterValueForLogging(object, Sensitivity)" />
        public override string FilterValueForLogging(object input, Sensitivity level, IEnumerable<string> customFlags, string format)
        {
            // The untyped four-argument form forwards with a null format provider.
            return FilterValueForLogging(input, level, customFlags, format, null);
        }

        /// <returns><inheritdoc/></returns>
        /// <inheritdoc cref="ILogSensitivityFilter.FilterValueForLogging(object, Sensitivity)" />
        public override string FilterValueForLogging(object input, Sensitivity level, IEnumerable<string> customFlags, string format, IFormatProvider formatProvider)
        {
            // Cases are tested in order, so an object that implements both interfaces is handled
            // as IObjectVersion.
            switch (input)
            {
                case CyviRelAPI.IObjectVersion objectVersion:
                    return FilterValueForLogging(objectVersion, level, customFlags, format, formatProvider);

                case CyviRelAPI.IObjectVersionAndProperties objectVersionAndProperties:
                    return FilterValueForLogging(objectVersionAndProperties, level, customFlags, format, formatProvider);

                default:
                    // Any other type falls back to ToString, and a null input returns null rather
                    // than an empty string.
                    return input?.ToString();
            }
        }

        /// <inheritdoc />
        public override IEnumerable<VAF.Configuration.JsonEditor.ValueOption> GetSupportedCustomFlags()
        {
            // Only the title flag is listed; no base flags are yielded here, unlike the
            // NamedValues filter.
            yield return
            new VAF.Configuration.JsonEditor.ValueOption()
            {
                Label = Resources.Configuration.CyviRel_VaultApplication_Logging_Sensitivity_CustomFlags_HideLoggingOfObjectTitles_Label,
                HelpText = Resources.Configuration.CyviRel_VaultApplication_Logging_Sensitivity_CustomFlags_HideLoggingOfObjectTitles_HelpText,
                Value = HideLoggingOfObjectTitlesSensitivityFlag
            };
        }
    }
}
