// Stand-in for the platform's vault application framework: configuration storage in the vault,
// the secure configuration manager that keeps passwords out of the admin console, the
// configuration attributes and validation. Written from the callers in parts 004 and 005.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using CyviRel.VAF.Configuration.AdminConfigurations;
using CyviRel.VAF.Configuration.JsonEditor;
using CyviRelAPI;
using Newtonsoft.Json;

namespace CyviRel.VAF.Configuration
{
    /// <summary>Where configuration text is kept.</summary>
    public interface IConfigurationStorage
    {
        bool TryRead(Vault vault, string @namespace, string key, out string json);

        void Write(Vault vault, string @namespace, string key, string json);
    }

    /// <summary>Keeps configuration text in the vault, apart per vault.</summary>
    public class VaultConfigurationStorage : IConfigurationStorage
    {
        public bool TryRead(Vault vault, string @namespace, string key, out string json) =>
            vault.TryGetStoredValue(@namespace, key, out json);

        public void Write(Vault vault, string @namespace, string key, string json) =>
            vault.SetStoredValue(@namespace, key, json);
    }

    /// <summary>The one JSON form of configurations: Newtonsoft with its default settings.</summary>
    internal static class ConfigurationJson
    {
        public static string Serialize(object value) => JsonConvert.SerializeObject(value, Formatting.Indented);

        public static object Deserialize(string text, Type type) =>
            JsonConvert.DeserializeObject(text, type) ?? throw new JsonSerializationException("The configuration text is empty.");
    }

    /// <summary>
    /// Loads and saves a configuration, showing the admin console every non-empty password as one
    /// mask and keeping the stored secret when the mask comes back.
    /// </summary>
    public class SecureConfigurationManager<T> where T : class, new()
    {
        public const string Mask = "********";

        public SecureConfigurationManager(string @namespace, string key, SecurityAttribute.UserLevel level)
        {
            Namespace = @namespace;
            Key = key;
            Level = level;
        }

        public string Namespace { get; }

        public string Key { get; }

        public SecurityAttribute.UserLevel Level { get; }

        public IConfigurationStorage Storage { get; } = new VaultConfigurationStorage();

        public T Load(Vault vault) =>
            Storage.TryRead(vault, Namespace, Key, out var json) ? Deserialize(json) : new T();

        public T Deserialize(string text) => (T)ConfigurationJson.Deserialize(text, typeof(T));

        public string LoadRedactedText(IConfigurationRequestContext context)
        {
            var configuration = Load(context.Vault);
            MapPasswords(configuration, null, (value, stored) => string.IsNullOrEmpty(value) ? value : Mask, new HashSet<object>());
            return ConfigurationJson.Serialize(configuration);
        }

        public T SaveRedactedText(IConfigurationRequestContext context, string text)
        {
            var configuration = Deserialize(text);
            MapPasswords(configuration, Load(context.Vault), (value, stored) => value == Mask ? stored : value, new HashSet<object>());
            Storage.Write(context.Vault, Namespace, Key, ConfigurationJson.Serialize(configuration));
            return configuration;
        }

        public Schema GetSchema(IConfigurationRequestContext context) => Schema.For(typeof(T));

        /// <summary>
        /// Walks the configuration by runtime type, nested objects and list items included, and
        /// replaces each password with what <paramref name="map"/> makes of it and of the password
        /// at the same place in <paramref name="stored"/>.
        /// </summary>
        private static void MapPasswords(object current, object stored, Func<string, string, string> map, HashSet<object> seen)
        {
            if (current == null || current is string || current.GetType().IsValueType || !seen.Add(current))
                return;
            if (current is IList list)
            {
                var storedList = stored as IList;
                for (var i = 0; i < list.Count; i++)
                    MapPasswords(list[i], storedList != null && i < storedList.Count ? storedList[i] : null, map, seen);
                return;
            }
            if (current.GetType().Namespace?.StartsWith("System") == true)
                return;
            foreach (var property in current.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanRead || !property.CanWrite || property.GetIndexParameters().Length > 0)
                    continue;
                var storedValue = stored != null && property.DeclaringType.IsInstanceOfType(stored) ? property.GetValue(stored) : null;
                if (property.PropertyType == typeof(string) && property.GetCustomAttribute<SecurityAttribute>()?.IsPassword == true)
                    property.SetValue(current, map((string)property.GetValue(current), storedValue as string));
                else
                    MapPasswords(property.GetValue(current), storedValue, map, seen);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class MFConfigurationAttribute : Attribute
    {
        public MFConfigurationAttribute(string @namespace, string key)
        {
            Namespace = @namespace;
            Key = key;
        }

        public string Namespace { get; }

        public string Key { get; }

        /// <summary>The stored configuration, else the current value, else a new instance.</summary>
        public T Load<T>(Vault vault, T current, IConfigurationStorage storage) =>
            storage.TryRead(vault, Namespace, Key, out var json)
                ? (T)ConfigurationJson.Deserialize(json, typeof(T))
                : current != null ? current : (T)Activator.CreateInstance(typeof(T));
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class SecurityAttribute : Attribute
    {
        public enum UserLevel
        {
            ConfigurationFull,
            SystemAdmin,
            VaultAdmin,
            Configuration,
            Administrator,
            SETUP,
            VAULT
        }

        public UserLevel ChangeBy { get; set; }

        public UserLevel ViewBy { get; set; }

        public bool IsPassword { get; set; }
    }

    /// <summary>How the admin console's editor shows a member.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Class)]
    public class JsonConfEditorAttribute : Attribute
    {
        public string Label { get; set; }
        public string HelpText { get; set; }
        public bool IsRequired { get; set; }
        public bool Hidden { get; set; }
        public object DefaultValue { get; set; }
        public string ShowWhen { get; set; }
        public string HideWhen { get; set; }
        public string ChildName { get; set; }
        public string TypeEditor { get; set; }
        public string NameMember { get; set; }
    }

    public class JsonConfIntegerEditorAttribute : JsonConfEditorAttribute
    {
        public long Min { get; set; }
        public long Max { get; set; }
    }

    /// <summary>Names the class that offers the editor's options for a member.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class ValueOptionsAttribute : Attribute
    {
        public ValueOptionsAttribute(Type providerType)
        {
            ProviderType = providerType;
        }

        public Type ProviderType { get; }
    }

    public enum ValidationFindingType
    {
        Warning,
        Error,
        Critical,
        Fatal
    }

    public class ValidationFinding
    {
        public ValidationFinding(ValidationFindingType type, string path, string text)
        {
            Type = type;
            Path = path;
            Text = text;
        }

        public ValidationFindingType Type { get; }

        public string Path { get; }

        public string Text { get; }
    }

    public class ValidationResultForValidation
    {
        private readonly List<ValidationFinding> findings = new List<ValidationFinding>();

        public void Add(ValidationFinding finding) => findings.Add(finding);

        public IEnumerable<ValidationFinding> GetAsValidationFindings() => findings.ToList();
    }

    /// <summary>
    /// Checks that every member marked required has a value. The stand-in resolves nothing against
    /// the vault's metadata, since nothing in the parts refers to it.
    /// </summary>
    public static class MetadataStructureValidator
    {
        public static void ValidateItem(Vault vault, string path, object item, ValidationResultForValidation result)
        {
            if (item is Type type)
                CheckMembers(type, null, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static, path, result, new HashSet<object>());
            else if (item != null)
                Validate(item, path, result, new HashSet<object>());
        }

        private static void Validate(object item, string path, ValidationResultForValidation result, HashSet<object> seen)
        {
            if (item == null || item is string || item.GetType().IsValueType || item is Type || !seen.Add(item))
                return;
            if (item is IEnumerable items)
            {
                var i = 0;
                foreach (var child in items)
                    Validate(child, $"{path}[{i++}]", result, seen);
                return;
            }
            if (item.GetType().Namespace?.StartsWith("System") == true)
                return;
            CheckMembers(item.GetType(), item, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, path, result, seen);
        }

        private static void CheckMembers(Type type, object item, BindingFlags flags, string path, ValidationResultForValidation result, HashSet<object> seen)
        {
            var isContract = type.IsDefined(typeof(DataContractAttribute), true);
            foreach (var property in type.GetProperties(flags))
            {
                if (property.GetIndexParameters().Length > 0 || property.GetMethod == null)
                    continue;
                if (isContract ? !property.IsDefined(typeof(DataMemberAttribute), true) : !property.GetMethod.IsPublic)
                    continue;
                var value = property.GetValue(item);
                var memberPath = $"{path}.{property.Name}";
                if (property.GetCustomAttribute<JsonConfEditorAttribute>()?.IsRequired == true &&
                    (value == null || (value is string text && string.IsNullOrWhiteSpace(text))))
                    result.Add(new ValidationFinding(ValidationFindingType.Error, memberPath, $"{property.Name} is required."));
                else
                    Validate(value, memberPath, result, seen);
            }
        }
    }
}
