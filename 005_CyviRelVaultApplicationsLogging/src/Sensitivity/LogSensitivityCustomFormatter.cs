using System;
using System.Collections.Generic;
using System.Globalization;

namespace CyviRel.VaultApplications.Logging.Sensitivity
{
    /// <summary>
    /// Formats each value of a formattable string through the sensitivity filter registered for
    /// its type, at the given sensitivity level.
    /// </summary>
    public class LogSensitivityCustomFormatter : IFormatProvider, ICustomFormatter
    {
        public LogSensitivityCustomFormatter(Sensitivity sensitivityLevel, List<string> customSensitivityFlags)
        {
            SensitivityLevel = sensitivityLevel;
            CustomSensitivityFlags = customSensitivityFlags;
        }

        /// <summary>
        /// The sensitivity level the values are filtered at.
        /// </summary>
        public Sensitivity SensitivityLevel { get; }

        /// <summary>
        /// The custom flags used with <see cref="Sensitivity.Custom"/>.
        /// </summary>
        public List<string> CustomSensitivityFlags { get; }

        /// <inheritdoc />
        public object GetFormat(Type formatType)
            => formatType == typeof(ICustomFormatter) ? this : CultureInfo.CurrentCulture.GetFormat(formatType);

        /// <summary>
        /// A value with a registered filter is filtered; other formattable values, nested
        /// formattable strings included, are formatted with this formatter; null gives "".
        /// </summary>
        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (arg is null)
                return string.Empty;

            // Default is null while the default factory itself is being built and logs.
            var factory = LogSensitivityFilterFactory.Default;
            if (factory != null && factory.TryGetFilter(arg.GetType(), out var filter))
                return filter.FilterValueForLogging(arg, SensitivityLevel, CustomSensitivityFlags, format, CultureInfo.CurrentCulture);

            if (arg is IFormattable formattable)
                return formattable.ToString(format, this);

            return arg.ToString();
        }
    }
}
