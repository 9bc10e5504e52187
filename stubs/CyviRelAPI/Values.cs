// Stand-in for the platform's vault API: object versions, lookups, property values, typed values
// and named values, as the logging library's sensitivity filters read them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace CyviRelAPI
{
    /// <summary>
    /// Plain in-memory holders for object versions, lookups, typed values, property values and
    /// named values, each keeping what its constructor or setter is given. TypedValue keeps a data
    /// type beside an untyped value. Its "as" casts give null when the value is of another kind.
    /// Its localized text joins several lookups with "; " and formats IFormattable values in the
    /// current culture.
    /// </summary>
    public enum MFDataType
    {
        MFDatatypeUninitialized,
        MFDatatypeText,
        MFDatatypeInteger,
        MFDatatypeFloating,
        MFDatatypeBoolean,
        MFDatatypeDate,
        MFDatatypeLookup,
        MFDatatypeMultiSelectLookup
    }

    public interface IObjectVersion
    {
        ObjVer ObjVer { get; }

        string Title { get; }
    }

    public class ObjectVersion : IObjectVersion
    {
        public ObjectVersion(ObjVer objVer, string title)
        {
            ObjVer = objVer;
            Title = title;
        }

        public ObjVer ObjVer { get; }

        public string Title { get; }
    }

    public interface IObjectVersionAndProperties
    {
        IObjectVersion VersionData { get; }
    }

    public class ObjectVersionAndProperties : IObjectVersionAndProperties
    {
        public ObjectVersionAndProperties(IObjectVersion versionData)
        {
            VersionData = versionData;
        }

        public IObjectVersion VersionData { get; }
    }

    public interface ILookup
    {
        int Item { get; }

        string GetFormattedDisplayValue(bool showType, bool showPath, bool showExternalID);
    }

    /// <summary>A reference to an item of a value list or an object.</summary>
    public class Lookup : ILookup
    {
        public int Item { get; set; }

        public string DisplayValue { get; set; }

        public string ObjectTypeName { get; set; }

        public string Path { get; set; }

        public string ExternalID { get; set; }

        /// <summary>The display value, with type and path in front and external id after when asked for and known.</summary>
        public string GetFormattedDisplayValue(bool showType, bool showPath, bool showExternalID)
        {
            var text = DisplayValue;
            if (showPath && !string.IsNullOrEmpty(Path))
                text = Path + "\\" + text;
            if (showType && !string.IsNullOrEmpty(ObjectTypeName))
                text = ObjectTypeName + ": " + text;
            if (showExternalID && !string.IsNullOrEmpty(ExternalID))
                text += " [" + ExternalID + "]";
            return text;
        }
    }

    public interface ILookups : IEnumerable
    {
        int Count { get; }
    }

    public class Lookups : List<ILookup>, ILookups
    {
    }

    public interface ITypedValue
    {
        object Value { get; }

        MFDataType DataType { get; }

        bool IsNULL();

        bool IsUninitialized();

        ILookup GetValueAsLookup();

        ILookups GetValueAsLookups();

        string GetValueAsLocalizedText();
    }

    /// <summary>A value with its data type; lookups hold an ILookup, multi-select lookups an ILookups.</summary>
    public class TypedValue : ITypedValue
    {
        public object Value { get; private set; }

        public MFDataType DataType { get; private set; }

        public void SetValue(MFDataType dataType, object value)
        {
            DataType = dataType;
            Value = value;
        }

        public bool IsNULL() => Value == null;

        public bool IsUninitialized() => DataType == MFDataType.MFDatatypeUninitialized;

        public ILookup GetValueAsLookup() => Value as ILookup;

        public ILookups GetValueAsLookups() => Value as ILookups;

        /// <summary>The value as text in the current culture; several lookups are joined with "; ".</summary>
        public string GetValueAsLocalizedText()
        {
            switch (Value)
            {
                case null: return string.Empty;
                case ILookup lookup: return lookup.GetFormattedDisplayValue(false, false, false);
                case ILookups lookups: return string.Join("; ", lookups.Cast<ILookup>().Select(l => l.GetFormattedDisplayValue(false, false, false)));
                case IFormattable formattable: return formattable.ToString(null, CultureInfo.CurrentCulture);
                default: return Value.ToString();
            }
        }
    }

    public interface IPropertyValue
    {
        int PropertyDef { get; }

        ITypedValue Value { get; }
    }

    public class PropertyValue : IPropertyValue
    {
        public PropertyValue(int propertyDef, ITypedValue value)
        {
            PropertyDef = propertyDef;
            Value = value;
        }

        public int PropertyDef { get; }

        public ITypedValue Value { get; }
    }

    /// <summary>Named values, in the order they were first set.</summary>
    public class NamedValues
    {
        private readonly List<string> names = new List<string>();
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public IReadOnlyList<string> Names => names;

        public object this[string name]
        {
            get => values[name];
            set
            {
                if (!values.ContainsKey(name))
                    names.Add(name);
                values[name] = value;
            }
        }
    }
}
