using CyviRel.VAF.Configuration.JsonEditor;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CyviRel.VaultApplications.Logging.Sensitivity
{
    /// <summary>
    /// Base of sensitivity filters: knows its factories and finds the filters of other types
    /// through them.
    /// </summary>
    public abstract class LogSensitivityFilterBase : ILogSensitivityFilter
    {
        /// <summary>
        /// Filters are created by the factory's assembly scan, which needs this constructor.
        /// </summary>
        public LogSensitivityFilterBase()
        {
            Logger = LogManager.GetLogger(GetType(), null);
        }

        /// <summary>
        /// The logger of the filter.
        /// </summary>
        protected ILogger Logger { get; }

        /// <inheritdoc />
        public List<LogSensitivityFilterFactory> FactoryRegistrations { get; } = new List<LogSensitivityFilterFactory>();

        /// <summary>
        /// Every type T of the <see cref="ILogSensitivityFilter{T}"/> interfaces that this filter implements.
        /// </summary>
        public virtual IEnumerable<Type> GetSupportedTypes()
            => GetType().GetInterfaces()
                .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ILogSensitivityFilter<>))
                .Select(i => i.GetGenericArguments()[0]);

        /// <inheritdoc />
        public virtual IEnumerable<ValueOption> GetSupportedCustomFlags()
            => new List<ValueOption>();

        /// <summary>
        /// Looks in the factories this filter is registered with, then in the default factory,
        /// then at this filter itself.
        /// </summary>
        public virtual bool TryGetFilter<T>(out ILogSensitivityFilter<T> filter)
        {
            foreach (var factory in FactoryRegistrations)
            {
                if (factory.TryGetFilter(out filter))
                    return true;
            }

            var defaultFactory = LogSensitivityFilterFactory.Default;
            if (defaultFactory != null && !FactoryRegistrations.Contains(defaultFactory) && defaultFactory.TryGetFilter(out filter))
                return true;

            filter = this as ILogSensitivityFilter<T>;
            return filter != null;
        }

        /// <inheritdoc />
        public abstract string FilterValueForLogging(object value, Sensitivity level, IEnumerable<string> customFlags, string format);

        /// <inheritdoc />
        public abstract string FilterValueForLogging(object value, Sensitivity level, IEnumerable<string> customFlags, string format, IFormatProvider formatProvider);
    }

    /// <summary>
    /// Base of sensitivity filters for one type.
    /// </summary>
    public abstract class LogSensitivityFilterBase<T> : LogSensitivityFilterBase, ILogSensitivityFilter<T>
    {
        /// <inheritdoc />
        public abstract string FilterValueForLogging(T value, Sensitivity level, IEnumerable<string> customFlags, string format, IFormatProvider formatProvider);

        /// <inheritdoc />
        public virtual string FilterValueForLogging(T value, Sensitivity level, IEnumerable<string> customFlags, string format)
            => FilterValueForLogging(value, level, customFlags, format, null);

        /// <inheritdoc />
        public override string FilterValueForLogging(object value, Sensitivity level, IEnumerable<string> customFlags, string format)
            => FilterValueForLogging(value, level, customFlags, format, null);

        /// <summary>
        /// Null and values of type T are filtered; any other value is refused.
        /// </summary>
        public override string FilterValueForLogging(object value, Sensitivity level, IEnumerable<string> customFlags, string format, IFormatProvider formatProvider)
        {
            if (value is null)
                return FilterValueForLogging(default(T), level, customFlags, format, formatProvider);
            if (value is T typed)
                return FilterValueForLogging(typed, level, customFlags, format, formatProvider);
            throw new ArgumentException($"{GetType().FullName} cannot filter values of type {value.GetType().FullName}.", nameof(value));
        }

        /// <inheritdoc />
        public override IEnumerable<Type> GetSupportedTypes()
        {
            yield return typeof(T);
        }
    }

    /// <summary>
    /// Keeps a filter out of the factory's automatic registration.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DoNotAutomaticallyRegisterAttribute : Attribute
    {
    }
}
