// Stand-in for the platform's external-repository framework: the request types that a host
// builds and a connector reads. Written from the callers in parts 001 and 006.
using System;
using System.Collections.ObjectModel;

namespace CyviRel.Extensibility.ExternalRepositories
{
    /// <summary>How a part of a request is wanted; a new part is not present.</summary>
    public enum RequestPartUsage
    {
        NotPresent = 0,
        Requested,
        Optional
    }

    /// <summary>One part of a request.</summary>
    [Serializable]
    public class RequestPart
    {
        public RequestPartUsage Usage { get; set; }
    }

    [Serializable]
    public class ObjectVersionInfoRequest : RequestPart
    {
        public ReadOnlyCollection<string> MappedTypes { get; set; }
    }

    [Serializable]
    public class PropertiesRequest : RequestPart
    {
        public ReadOnlyCollection<string> MappedProperties { get; set; }

        public ReadOnlyCollection<string> RequestedProperties { get; set; }
    }

    [Serializable]
    public class ObjectDataRequestPart : RequestPart
    {
        public ObjectVersionDataRequest Request { get; set; }
    }

    /// <summary>Which parts of an object version are wanted.</summary>
    [Serializable]
    public class ObjectVersionDataRequest
    {
        public ObjectVersionInfoRequest ObjectVersionInfo { get; } = new ObjectVersionInfoRequest();
        public RequestPart Location { get; } = new RequestPart();
        public PropertiesRequest Properties { get; } = new PropertiesRequest();
        public RequestPart Permissions { get; } = new RequestPart();
        public RequestPart IndexingInfo { get; } = new RequestPart();
    }

    /// <summary>Which parts of a folder are wanted.</summary>
    [Serializable]
    public class FolderDataRequest
    {
        public RequestPart FolderInfo { get; } = new RequestPart();
        public RequestPart Permissions { get; } = new RequestPart();
        public ObjectDataRequestPart ObjectData { get; } = new ObjectDataRequestPart();
    }

    /// <summary>Limits of a folder listing; 0 or negative means no limit.</summary>
    [Serializable]
    public class FolderContentsRequest
    {
        public int MaxFolderResultsCount { get; set; }
        public int MaxObjectResultsCount { get; set; }
    }

    [Serializable]
    public class UserDataRequest
    {
        public RequestPart UserInfo { get; } = new RequestPart();
        public RequestPart Memberships { get; } = new RequestPart();
        public RequestPart AssociationProperties { get; } = new RequestPart();
    }

    [Serializable]
    public class UserGroupDataRequest
    {
        public RequestPart UserGroupInfo { get; } = new RequestPart();
        public RequestPart Members { get; } = new RequestPart();
        public RequestPart AssociationProperties { get; } = new RequestPart();
    }

    public enum NamedAclUsage
    {
        NotUsed,
        Possible
    }

    [Serializable]
    public class AclOptions
    {
        public AclOptions(NamedAclUsage namedAclUsage)
        {
            NamedAclUsage = namedAclUsage;
        }

        public NamedAclUsage NamedAclUsage { get; }
    }

    /// <summary>What a connector tells the host about itself.</summary>
    [Serializable]
    public class RepositoryConnectorDeclaration
    {
        public RepositoryConnectorDeclaration(string displayName, AclOptions aclOptions)
        {
            DisplayName = displayName;
            AclOptions = aclOptions;
        }

        public string DisplayName { get; }

        public AclOptions AclOptions { get; }
    }
}
