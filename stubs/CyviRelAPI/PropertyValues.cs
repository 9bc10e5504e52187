// Stand-in for the platform's vault API: a set of property values.
using System;
using System.Collections.Generic;

namespace CyviRelAPI
{
    /// <summary>Property values keyed by property definition id.</summary>
    [Serializable]
    public class PropertyValues : Dictionary<int, object>
    {
        public PropertyValues()
        {
        }

        protected PropertyValues(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}
