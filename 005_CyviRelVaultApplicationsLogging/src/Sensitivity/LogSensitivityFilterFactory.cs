using CyviRel.VAF.Configuration.JsonEditor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace CyviRel.VaultApplications.Logging.Sensitivity
{
    /// <summary>
    /// Holds the registered log sensitivity filters, keyed by the type that they filter.
    /// </summary>
    public class LogSensitivityFilterFactory
    {
        /// <summary>
        /// The logger for this factory.
        /// </summary>
        private ILogger Logger { get; } = LogManager.GetLogger(typeof(LogSensitivityFilterFactory), null);

        /// <summary>
        /// The registered filters, keyed by the type that they filter.
        /// </summary>
        protected Dictionary<Type, ILogSensitivityFilter> Filters { get; } = new Dictionary<Type, ILogSensitivityFilter>();

        /// <summary>
        /// Guards Filters during Register, Remove and lookups by TryGetFilter; Clear and HasFilter
        /// read the dictionary without taking this lock.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// The factory used by default.
        /// </summary>
        public static LogSensitivityFilterFactory Default { get; set; } = DefaultLogSensitivityFilterFactory.Instance;

        /// <summary>
        /// The types that currently have a registered filter.
        /// </summary>
        public IEnumerable<Type> RegisteredTypes => Filters.Keys;

        /// <summary>
        /// The distinct filters that are currently registered.
        /// </summary>
        public IEnumerable<ILogSensitivityFilter> RegisteredFilters => Filters.Values.Distinct();

        /// <summary>
        /// Registers <paramref name="filter"/> for every type that it supports.
        /// </summary>
        /// <param name="filter">The filter to register.</param>
        /// <param name="overwriteExistingRegistrations">Whether an existing registration for a type is replaced.</param>
        public void Register(ILogSensitivityFilter filter, bool overwriteExistingRegistrations = true)
        {
            if (null == filter)
                throw new ArgumentNullException(nameof(filter));

            // A filter can support several types, so every entry for one filter is added under a
            // single lock and readers of this factory's lock see all of them or none.
            lock (_lock)
            {
                foreach (var type in filter.GetSupportedTypes())
                {
                    if (Filters.ContainsKey(type))
                    {
                        if (!overwriteExistingRegistrations)
                        {
                            // With overwrite disabled, only this type is skipped; the filter is
                            // still registered for any other supported type that is free.
                            Logger?.Warn($"Attempted to register {filter.GetType().FullName} for type {type.FullName}, but a filter already exists and overwriteExistingRegistrations is set to false.  Skipping registration.");
                            continue;
                        }
                        // Only this type's entry is replaced; the old filter stays registered for
                        // any other type it supports.
                        Filters[type].FactoryRegistrations.Remove(this);
                        Filters.Remove(type);
                    }
                    Logger.Debug($"Registering {filter.GetType().FullName} as sensitivity filter for {type.FullName}");
                    // Add rather than the indexer: the slot is known to be free here, so a
                    // duplicate key would point to a broken remove step.
                    Filters.Add(type, filter);
                    // Records this factory on the filter so the filter can find its sibling
                    // filters, such as the ILookup filter used by the ILookups filter.
                    filter.FactoryRegistrations.Add(this);
                }
            }
        }

        /// <summary>
        /// Registers <paramref name="filter"/> for <typeparamref name="TType"/>.
        /// </summary>
        /// <param name="filter">The filter to register.</param>
        /// <param name="overwriteExistingRegistrations">Whether an existing registration for the type is replaced.</param>
        public void Register<TType>(ILogSensitivityFilter<TType> filter, bool overwriteExistingRegistrations = true)
        {
            if (null == filter)
                throw new ArgumentNullException(nameof(filter));

            lock (_lock)
            {
                if (Filters.ContainsKey(typeof(TType)))
                {
                    if (!overwriteExistingRegistrations)
                    {
                        Logger?.Warn($"Attempted to register {filter.GetType().FullName} for type {typeof(TType).FullName}, but a filter already exists and overwriteExistingRegistrations is set to false.  Skipping registration.");
                        return;
                    }
                    // Same as the non-generic overload: the previous filter keeps its other types.
                    Filters[typeof(TType)].FactoryRegistrations.Remove(this);
                    Filters.Remove(typeof(TType));
                }
                Logger.Debug($"Registering {filter.GetType().FullName} as sensitivity filter for {typeof(TType).FullName}");
                // The cast assumes the generic filter also implements the non-generic interface;
                // if it does not, this throws InvalidCastException after the old registration has
                // already been removed.
                Filters.Add(typeof(TType), (ILogSensitivityFilter)filter);
                filter.FactoryRegistrations.Add(this);
            }
        }

        /// <summary>
        /// Returns the custom flags supported by all registered filters.
        /// </summary>
        public IEnumerable<ValueOption> GetSupportedCustomFlags()
        {
            // Each distinct filter is asked once, but two filters that offer the same flag value
            // will both appear in the result.
            return RegisteredFilters.SelectMany(f => f.GetSupportedCustomFlags());
        }

        /// <summary>
        /// Removes <paramref name="filter"/> from every type that it supports.
        /// </summary>
        /// <param name="filter">The filter to remove.</param>
        public void Remove(ILogSensitivityFilter filter)
        {
            if (null == filter)
                throw new ArgumentNullException(nameof(filter));

            lock (_lock)
            {
                // The back-reference is dropped before the entries, so the filter stops resolving
                // siblings through this factory even if it is still reached through an interface
                // registration.
                filter.FactoryRegistrations.Remove(this);
                foreach (var type in filter.GetSupportedTypes())
                {
                    Logger.Debug($"Removing {filter.GetType().FullName} as sensitivity filter for {type.FullName}");
                    // Only an entry that still holds this filter is removed, so a different filter
                    // that later took one of these types stays registered.
                    if (Filters.TryGetValue(type, out var registered) && registered == filter)
                        Filters.Remove(type);
                }
            }
        }

        /// <summary>
        /// Removes the filter registered for <paramref name="type"/>.
        /// </summary>
        /// <param name="type">The type whose filter is removed.</param>
        public void Remove(Type type)
        {
            if (null == type)
                throw new ArgumentNullException(nameof(type));

            // Lookup may match through an interface, so removing a concrete type can unregister a
            // filter that was registered only for one of its interfaces.
            if (TryGetFilter(type, out var filter, true))
            {
                Remove(filter);
                return;
            }
            Logger.Trace($"Attempted to remove filter for type {type.FullName}, but none was found");
        }

        /// <summary>
        /// Removes the filter registered for <typeparamref name="TType"/>.
        /// </summary>
        public void Remove<TType>()
        {
            Remove(typeof(TType));
        }

        /// <summary>
        /// Removes all registered filters.
        /// </summary>
        public virtual void Clear()
        {
            // Not locked, so a Register running at the same time can change the dictionary while
            // it is being enumerated.
            foreach (var filter in Filters.Values)
            {
                // Null-conditional because Filters is a plain dictionary that a derived class
                // could fill with a null value.
                filter?.FactoryRegistrations.Remove(this);
            }
            Filters.Clear();
        }

        /// <summary>
        /// Returns the filter for <paramref name="type"/>.
        /// </summary>
        /// <exception cref="KeyNotFoundException">No filter is registered for the type.</exception>
        public ILogSensitivityFilter GetFilter(Type type, bool allowRegistrationsByInterface = true)
        {
            if (!TryGetFilter(type, out var filter, allowRegistrationsByInterface))
                throw new KeyNotFoundException();
            return filter;
        }

        /// <summary>
        /// Returns the filter for <typeparamref name="TType"/>.
        /// </summary>
        /// <exception cref="KeyNotFoundException">No filter is registered for the type.</exception>
        public ILogSensitivityFilter<TType> GetFilter<TType>(bool allowRegistrationsByInterface = true)
        {
            // A filter found through an interface registration may not implement
            // ILogSensitivityFilter<TType>; that case also ends in KeyNotFoundException.
            if (TryGetFilter(typeof(TType), out var filter, allowRegistrationsByInterface)
                && filter is ILogSensitivityFilter<TType> typedFilter)
            {
                return typedFilter;
            }
            throw new KeyNotFoundException();
        }

        /// <summary>
        /// Attempts to find the filter for <paramref name="type"/>.
        /// </summary>
        /// <param name="type">The type to find a filter for.</param>
        /// <param name="filter">The filter, if found.</param>
        /// <param name="allowRegistrationsByInterface">Whether filters registered for the type's interfaces are used.</param>
        /// <returns>True if a filter was found.</returns>
        public bool TryGetFilter(Type type, out ILogSensitivityFilter filter, bool allowRegistrationsByInterface = true)
        {
            filter = null;
            if (null == type)
                return false;

            // An exact registration always wins over any interface registration.
            lock (_lock)
                filter = Filters.ContainsKey(type) ? Filters[type] : null;
            if (null != filter)
                return true;

            if (allowRegistrationsByInterface)
            {
                // GetInterfaces already returns inherited interfaces, so the recursion only
                // repeats work; the first match in array order wins, and that order is not
                // guaranteed, so a type with two registered interfaces may resolve to either
                // filter.
                foreach (var interfaceType in type.GetInterfaces())
                {
                    if (TryGetFilter(interfaceType, out filter, true))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Attempts to find the filter for <typeparamref name="TType"/>.
        /// </summary>
        /// <param name="filter">The filter, if found.</param>
        /// <returns>True if a filter was found.</returns>
        public bool TryGetFilter<TType>(out ILogSensitivityFilter<TType> filter)
        {
            filter = null;
            // Always allows interface matching, unlike GetFilter<TType>, which lets the caller
            // turn it off.
            if (TryGetFilter(typeof(TType), out var untypedFilter, true)
                && untypedFilter is ILogSensitivityFilter<TType> typedFilter)
            {
                filter = typedFilter;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns whether a filter is registered for <paramref name="type"/>.
        /// </summary>
        public bool HasFilter(Type type, bool allowRegistrationsByInterface = true)
        {
            if (null == type)
                return false;

            if (Filters.ContainsKey(type))
                return true;

            if (allowRegistrationsByInterface)
            {
                foreach (var interfaceType in type.GetInterfaces())
                {
                    // Follows the same rules as TryGetFilter, so HasFilter is true exactly when
                    // TryGetFilter would find a filter.
                    if (HasFilter(interfaceType, allowRegistrationsByInterface))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns whether a filter is registered for <typeparamref name="TType"/>.
        /// </summary>
        public bool HasFilter<TType>(bool allowRegistrationsByInterface = true)
        {
            return HasFilter(typeof(TType), allowRegistrationsByInterface);
        }

        /// <summary>
        /// Factory that registers the filters found in this assembly and the assemblies it references.
        /// </summary>
        public class DefaultLogSensitivityFilterFactory : LogSensitivityFilterFactory
        {
            /// <summary>
            /// The single instance of this factory.
            /// </summary>
            public static readonly DefaultLogSensitivityFilterFactory Instance = new DefaultLogSensitivityFilterFactory();

            /// <summary>
            /// The logger for this factory.
            /// </summary>
            private ILogger Logger { get; } = LogManager.GetLogger(typeof(DefaultLogSensitivityFilterFactory), null);

            /// <summary>
            /// Holds assembly full names rather than Assembly objects, so the same assembly loaded
            /// twice, for example through LoadFile, is scanned only once; the set also stops
            /// endless recursion through cyclic references.
            /// </summary>
            private readonly List<string> scannedAssemblies = new List<string>();

            private DefaultLogSensitivityFilterFactory()
            {
                // Runs while the static Instance is being created, so filters in this library and
                // the assemblies it references are registered before Default can be read.
                RegisterFiltersInAssembly(GetType().Assembly);
            }

            /// <inheritdoc />
            public override void Clear()
            {
                base.Clear();
                // Also forgets the scanned assemblies so that a later scan registers their filters
                // again.
                scannedAssemblies.Clear();
            }

            /// <summary>
            /// Loads the assembly at <paramref name="assemblyLocation"/> and registers the filters within it.
            /// </summary>
            /// <param name="assemblyLocation">The path to the assembly.</param>
            public void RegisterFiltersInAssembly(string assemblyLocation)
            {
                try
                {
                    // LoadFile loads into its own context, so types there can differ from those of
                    // the same assembly loaded normally and may fail the ILogSensitivityFilter
                    // checks.
                    RegisterFiltersInAssembly(Assembly.LoadFile(assemblyLocation));
                }
                catch (Exception e)
                {
                    Logger?.Error(e, $"Could not load {assemblyLocation} to scan for custom log sensitivities.");
                }
            }

            /// <summary>
            /// Registers the filters within <paramref name="assembly"/> and the assemblies it references.
            /// </summary>
            /// <param name="assembly">The assembly to scan.</param>
            public void RegisterFiltersInAssembly(Assembly assembly)
            {
                if (null == assembly)
                    throw new ArgumentNullException(nameof(assembly));

                foreach (var filterType in GetLogSensitivityFilters(assembly, true))
                {
                    Logger.Trace($"Registering {filterType.FullName} as a log sensitivity filter.");
                    ILogSensitivityFilter instance = null;
                    try
                    {
                        // CreateInstance needs a public parameterless constructor; if there is
                        // none it returns null or throws, and both cases are handled below.
                        instance = filterType.Assembly.CreateInstance(filterType.FullName) as ILogSensitivityFilter;
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e, $"\tCould not instantiate {filterType.FullName}");
                        continue;
                    }

                    if (null == instance)
                    {
                        Logger.Warn($"\tInstance of {filterType.FullName} could not be created.");
                    }
                    else
                    {
                        Logger.Trace($"\t{filterType.FullName} supports the following types: {string.Join(", ", instance.GetSupportedTypes().Select(t => t.FullName))}");
                        // Overwrite is false, so a filter that was already registered, including
                        // one registered by hand before the scan, is kept, and among scanned
                        // filters the first one found wins.
                        Register(instance, false);
                    }
                }
            }

            /// <summary>
            /// Returns the concrete filter types within <paramref name="assembly"/> that may be registered automatically.
            /// </summary>
            /// <param name="assembly">The assembly to scan.</param>
            /// <param name="includeReferencedAssemblies">Whether referenced assemblies are scanned too.</param>
            public virtual IEnumerable<Type> GetLogSensitivityFilters(Assembly assembly, bool includeReferencedAssemblies = true)
            {
                if (null == assembly)
                    yield break;
                // This is an iterator, so the name is recorded only when enumeration reaches here,
                // not when the method is called.
                if (scannedAssemblies.Contains(assembly.FullName))
                    yield break;
                scannedAssemblies.Add(assembly.FullName);

                Logger.Trace($"Searching {assembly.FullName} for log sensitivity filters.");
                var baseType = typeof(ILogSensitivityFilter);
                // GetTypes throws ReflectionTypeLoadException if any type fails to load; for a
                // referenced assembly the catch below logs it, but for the root assembly the
                // exception reaches the caller.
                var filterTypes = assembly.GetTypes()
                    .Where(t => t.IsClass && !t.IsAbstract)
                    .Where(t => baseType.IsAssignableFrom(t))
                    .Where(t => !t.GetCustomAttributes(true).Any(a => a is DoNotAutomaticallyRegisterAttribute));
                foreach (var type in filterTypes)
                {
                    yield return type;
                }

                if (includeReferencedAssemblies)
                {
                    foreach (var referencedName in assembly.GetReferencedAssemblies())
                    {
                        // Results are buffered because yield return is not allowed inside a try
                        // block that has a catch clause; this also means one failing reference
                        // does not stop the others.
                        var found = new List<Type>();
                        try
                        {
                            var referenced = Assembly.Load(referencedName.FullName);
                            foreach (var type in GetLogSensitivityFilters(referenced, true))
                            {
                                found.Add(type);
                            }
                        }
                        catch (Exception e)
                        {
                            Logger.Error(e, $"\tCould not retrieve sensitivity filters from {referencedName.FullName}");
                        }

                        foreach (var type in found)
                        {
                            yield return type;
                        }
                    }
                }
            }
        }
    }
}
