using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CyviRel.Extensibility.Common.Exceptions;
using CyviRel.Extensibility.ExternalRepositories;

namespace CyviRel.Extensibility.Hosting.ExternalRepositories
{
    /// <summary>
    /// Host-side object version request that keeps the mapped types and properties and tracks
    /// whether any part is requested.
    /// </summary>
    [Serializable]
    public class HostObjectVersionDataRequest : ObjectVersionDataRequest
    {
        /// <summary>
        /// This sets if the request contains requests for object or property data that is meant for the external repository to retrieve.
        /// </summary>
        public bool HasRequestedData { get; private set; }

        /// <summary>
        /// The repository connector declaration of this connector.
        /// </summary>
        private RepositoryConnectorDeclaration Declaration { get; }

        public static HostObjectVersionDataRequest CreateEmpty(HostObjectVersionDataRequest source)
        {
            if (source == null)
                return null;

            // An empty copy keeps only the declaration and the mapped types and properties; every
            // usage stays at its default.
            return new HostObjectVersionDataRequest(source.Declaration, source.ObjectVersionInfo.MappedTypes, source.Properties.MappedProperties);
        }

        public static HostObjectVersionDataRequest CreateClone(HostObjectVersionDataRequest source)
        {
            if (source == null)
                return null;

            // Each part is then set through its setter so HasRequestedData and the NamedAcl rule
            // are applied again.
            var newInstance = new HostObjectVersionDataRequest(source.Declaration, source.ObjectVersionInfo.MappedTypes, source.Properties.MappedProperties);

            newInstance.SetIndexingInfoRequest(source.IndexingInfo.Usage);
            newInstance.SetLocationRequest(source.Location.Usage);
            newInstance.SetObjectInfoRequest(source.ObjectVersionInfo.Usage);
            newInstance.SetPermissionsRequest(source.Permissions.Usage);
            // ToList gives the clone its own list of requested names; a null list makes the clone
            // fall back to the mapped properties.
            newInstance.SetPropertiesRequest(source.Properties.Usage, source.Properties.RequestedProperties?.ToList());
            
            return newInstance;
        }

        /// <summary>
        /// Flag that indicates whether this request contains a request for permissions data. True if request contains a request for Permissions.
        /// </summary>
        public bool PermissionsRequired
        {
            get { return Permissions.Usage == RequestPartUsage.Requested; }
        }

        /// <summary>
        /// This constructor will construct an empty HostObjectVersionDataRequest.
        /// </summary>
        /// <param name="declaration">Repository connector declaration of the repository connector that constructs this request.</param>
        /// <param name="mappedTypes">Property Types.</param>
        /// <param name="mappedProperties">MappedProperties.</param>
        public HostObjectVersionDataRequest(RepositoryConnectorDeclaration declaration, ReadOnlyCollection<string> mappedTypes, ReadOnlyCollection<string> mappedProperties)
        {
            Declaration = declaration;
            HasRequestedData = false;

            // The mapped lists are set at construction because SetPropertiesRequest falls back to
            // MappedProperties when no names are given.
            ObjectVersionInfo.MappedTypes = mappedTypes;
            Properties.MappedProperties = mappedProperties;
        }

        /// <summary>
        /// This will set the object or object version info request and specify its usage.
        /// By default the usage is not found.
        /// </summary>
        /// <param name="usage">The usage part (found, requested, but not found or not requested)</param>
        /// <returns>Expanded <see cref="HostObjectVersionDataRequest"/></returns>
        public HostObjectVersionDataRequest SetObjectInfoRequest(RequestPartUsage usage)
        {
            ObjectVersionInfo.Usage = usage;
            UpdateHasRequestedData(usage);
            return this;
        }

        /// <summary>
        /// This will set the location request and specify its usage.
        /// By default the usage is not found.
        /// </summary>
        /// <param name="usage">The usage part (found, requested, but not found or not requested)</param>
        /// <returns>Expanded <see cref="HostObjectVersionDataRequest"/></returns>
        public HostObjectVersionDataRequest SetLocationRequest(RequestPartUsage usage)
        {
            Location.Usage = usage;
            UpdateHasRequestedData(usage);
            return this;
        }

        /// <summary>
        /// This will set the properties request and specify its usage.
        /// By default the usage is not found.
        /// </summary>
        /// <param name="usage">The usage part (found, requested, but not found or not requested)</param>
        /// <param name="requestedProperties">Provide a list of the property names that are needed. If left empty all properties will be requested.</param>
        /// <returns>Expanded <see cref="HostObjectVersionDataRequest"/></returns>
        public HostObjectVersionDataRequest SetPropertiesRequest(RequestPartUsage usage, IEnumerable<string> requestedProperties = null)
        {
            Properties.Usage = usage;
            if (requestedProperties != null)
            {
                // The names are copied into a new read-only collection, so later changes to the
                // caller's sequence don't reach the request.
                Properties.RequestedProperties = new ReadOnlyCollection<string>(requestedProperties.ToList());
            }
            else
            {
                // No names means every mapped property is requested; an empty but non-null
                // sequence is stored as empty, not as all.
                Properties.RequestedProperties = Properties.MappedProperties;
            }
            UpdateHasRequestedData(usage);
            return this;
        }

        /// <summary>
        /// This will set the properties request and specify its usage.
        /// If the NamedAclUsage is Possible, then the usage will be set to <see cref="RequestPartUsage.NotPresent"/>
        /// By default the usage is not found.
        /// </summary>
        /// <param name="usage">The usage part (found, requested, but not found or not requested)</param>
        /// <returns>Expanded <see cref="HostObjectVersionDataRequest"/></returns>
        public HostObjectVersionDataRequest SetPermissionsRequest(RequestPartUsage usage)
        {
            // When named ACLs are Possible, permissions are always forced to NotPresent, whatever
            // usage the caller asks for.
            if (Declaration.AclOptions.NamedAclUsage == NamedAclUsage.Possible)
                Permissions.Usage = RequestPartUsage.NotPresent;
            else
            {
                Permissions.Usage = usage;
            }

            // Uses the stored usage, so a forced NotPresent doesn't set HasRequestedData.
            UpdateHasRequestedData(Permissions.Usage);
            return this;
        }
        /// <summary>
        /// This will set the indexing info request and specify its usage.
        /// By default the usage is not found.
        /// </summary>
        /// <param name="usage">The usage part (found, requested, but not found or not requested)</param>
        /// <returns>Expanded <see cref="HostObjectVersionDataRequest"/></returns>
        public HostObjectVersionDataRequest SetIndexingInfoRequest(RequestPartUsage usage)
        {
            IndexingInfo.Usage = usage;
            UpdateHasRequestedData(usage);
            return this;
        }

        /// <summary>
        /// Update the HasRequestedData boolean.
        /// </summary>
        /// <param name="usage"> Usage of data . If true, there is some data requested and exists in the request.</param>
        private void UpdateHasRequestedData(RequestPartUsage usage)
        {
            // Any non-NotPresent usage sets the flag immediately.
            if (usage != RequestPartUsage.NotPresent)
            {
                HasRequestedData = true;
            }
            else
            {
                //no same data as what was requested, go through all parts and check if any is requested.
                var requested = false;
                //check for indexing info:
                if (IndexingInfo.Usage != RequestPartUsage.NotPresent)
                    requested = true;
                //check for location:
                if (Location.Usage != RequestPartUsage.NotPresent)
                    requested = true;
                //check for object info:
                if (ObjectVersionInfo.Usage != RequestPartUsage.NotPresent)
                    requested = true;
                //check for permissons:
                if (Permissions.Usage != RequestPartUsage.NotPresent)
                    requested = true;
                //check for properties:
                if (Properties.Usage != RequestPartUsage.NotPresent)
                    requested = true;

                //set the value
                HasRequestedData = requested;
            }
        }
    }
}
