using CyviRel.VAF.Configuration;
using CyviRel.VAF.Configuration.JsonEditor;
using System;
using System.Collections.Generic;

namespace CyviRel.VaultApplications.Logging.Sensitivity
{
    /// <summary>
    /// Represents an instance that knows how to do sensitivity filtering for a number of specific types.
    /// </summary>
    public interface ILogSensitivityFilter
    {
        /// <summary>
        /// Gets the types supported by filters of this instance.
        /// </summary>
        /// <returns>A collection of supported types.</returns>
        IEnumerable<Type> GetSupportedTypes();

        /// <summary>
        /// Gets a list of the factory registrations behind this filterr.
        /// </summary>
        List<LogSensitivityFilterFactory> FactoryRegistrations { get; }

        /// <summary>
        /// Gets the custom flags supported by this filter.
        /// </summary>
        /// <returns>A collection of key-value pairs that represent the flag names and displayable values.</returns>
        IEnumerable<ValueOption> GetSupportedCustomFlags();

        /// <summary>
        /// Attempt to get a strongly typed filter for the specificed type.
        /// </summary>
        /// <typeparam name="TSupportedType"></typeparam>
        /// <param name="filter"></param>
        /// <returns>True of the instance indicated support for the specified type. Otherwise false.</returns>
        bool TryGetFilter<TSupportedType>(out ILogSensitivityFilter<TSupportedType> filter);

        /// <summary>
        /// Filters the value for display in log messages.
        /// </summary>
        /// <param name="value">The value to filter.</param>
        /// <param name="level">The sensitivity level to use.</param>
        /// <param name="customFlags">The custom flags to use. Only used if <see cref="Sensitivity.Custom"/> is used. Otherwise ignored.</param>
        /// <param name="format">The format to use when rendering the value.</param>
        /// <returns>A string that represents the sensitivity-safe value that can be safely used for logging.</returns>
        /// <see cref="string.Format(string, object)"/>
        /// <exception cref="ArgumentException">If the value is not a <see cref="bool"/>.</exception>
        string FilterValueForLogging(object value, Sensitivity level, IEnumerable<string> customFlags, string format);

        /// <summary>
        /// Filters the value for display in log messages.
        /// </summary>
        /// <param name="value">The value to filter.</param>
        /// <param name="level">The sensitivity level to use.</param>
        /// <param name="customFlags">The custom flags to use. Only used if <see cref="Sensitivity.Custom"/> is used. Otherwise ignored.</param>
        /// <param name="format">The format to use when rendering the value.</param>
        /// <param name="formatProvider">The format provider to use when rendering.</param>
        /// <returns>A string that represents the sensitivity-safe value that can be safely used for logging.</returns>
        /// <see cref="string.Format(IFormatProvider, string, object)"/>
        /// <exception cref="ArgumentException">If the value is not a <see cref="bool"/>.</exception>
        string FilterValueForLogging(object value, Sensitivity level, IEnumerable<string> customFlags, string format, IFormatProvider formatProvider);
    }

    /// <summary>
    /// Represents an instance that knows how to do sensitivity filtering for a specific type.
    /// </summary>
    /// <typeparam name="TSupportedType">The type of objects supported by this filter.</typeparam>
    public interface ILogSensitivityFilter<TSupportedType>
        : ILogSensitivityFilter
    {
        /// <summary>
        /// Filters the value for display in log messages.
        /// </summary>
        /// <param name="value">The value to filter.</param>
        /// <param name="level">The sensitivity level to use.</param>
        /// <param name="customFlags">The custom flags to use. Only used if <see cref="Sensitivity.Custom"/> is used. Otherwise ignored.</param>
        /// <param name="format">The format to use when rendering the value.</param>
        /// <returns>A string that represents the sensitivity-safe value that can be safely used for logging.</returns>
        /// <see cref="string.Format(string, object)"/>
        /// <exception cref="ArgumentException">If the value is not a <see cref="bool"/>.</exception>
        string FilterValueForLogging(TSupportedType value, Sensitivity level, IEnumerable<string> customFlags, string format);

        /// <summary>
        /// Filters the value for display in log messages.
        /// </summary>
        /// <param name="value">The value to filter.</param>
        /// <param name="level">The sensitivity level to use.</param>
        /// <param name="customFlags">The custom flags to use. Only used if <see cref="Sensitivity.Custom"/> is used. Otherwise ignored.</param>
        /// <param name="format">The format to use when rendering the value.</param>
        /// <param name="formatProvider">The format provider to use when rendering.</param>
        /// <returns>A string that represents the sensitivity-safe value that can be safely used for logging.</returns>
        /// <see cref="string.Format(IFormatProvider, string, object)"/>
        /// <exception cref="ArgumentException">If the value is not a <see cref="bool"/>.</exception>
        string FilterValueForLogging(TSupportedType value, Sensitivity level, IEnumerable<string> customFlags, string format, IFormatProvider formatProvider);
    }

    /// <summary>
    /// Represents the levels of sensitivity to be used when logging information that could be considered sensitive.
    /// </summary>
    public enum Sensitivity
    {
        /// <summary>
        /// Filter all potentially sensitive information.
        /// </summary>
        [JsonConfEditor(
            Label = "$$CyviRel_VaultApplication_Logging_Sensitivity_MaximumSensitivity_Label",
            HelpText = "$$CyviRel_VaultApplication_Logging_Sensitivity_MaximumSensitivity_HelpText"
        )]
        MaximumSensitivity,

        /// <summary>
        /// Filter minimal potentially sensitive information, e.g. values like metadata values.
        /// </summary>
        [JsonConfEditor(
            Label = "$$CyviRel_VaultApplication_Logging_Sensitivity_MinimumSensitivity_Label",
            HelpText = "$$CyviRel_VaultApplication_Logging_Sensitivity_MinimumSensitivity_HelpText"
        )]
        MinimumSensitivity,

        /// <summary>
        /// Filter all information except the information described by the listed 'flags'.
        /// </summary>
        [JsonConfEditor(
            Label = "$$CyviRel_VaultApplication_Logging_Sensitivity_Custom_Label",
            HelpText = "$$CyviRel_VaultApplication_Logging_Sensitivity_Custom_HelpText"
        )]
        Custom,
    }
}
