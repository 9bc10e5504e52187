using CyviRel.Extensibility.Common;
using CyviRel.Extensibility.IntelligenceServices;
using System;
using CyviRelAPI;


/// <summary>
/// This namespace contains all types that offers access to components related to the host only, and not the framework between the host and the connector (CyviRel.Extensibility.Common)
/// </summary>
namespace CyviRel.ExternalConnectorHost.IntelligenceServiceHosting
{
    /// <summary>
    /// Represents a request for metadata for the indexing process
    /// Contains information about properties proposals and provides a way to send suggestions back to the host
    /// </summary>
    [Serializable]
    public class HostMetadataRequest : CyviRel.Extensibility.IntelligenceServices.MetadataRequest
    {
        /// <summary>
        /// Passes the existing metadata, file contents and custom data straight to the base
        /// request, with no target object given.
        /// </summary>
        public HostMetadataRequest(CyviRelAPI.PropertyValues existingMetadata, FileContentSourceCollection fileContents, string customData)
            : base(existingMetadata, fileContents, customData)
        {

        }
        /// <summary>
        /// Same as the shorter constructor, but also names the object type and the object version
        /// the suggestions are for.
        /// </summary>
        public HostMetadataRequest(CyviRelAPI.PropertyValues existingMetadata, FileContentSourceCollection fileContents, int objectType, CyviRelAPI.ObjVer targetObject, string customData)
          : base(existingMetadata, fileContents, objectType, targetObject, customData)
        {
        }

    }
}
