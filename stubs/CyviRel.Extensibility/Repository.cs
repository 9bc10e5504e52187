// Stand-in for the platform's external-repository framework: identities, folders, objects,
// responses and the interfaces a connector implements. Written from the callers in part 006.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CyviRel.Extensibility.ExternalRepositories
{
    public class ObjectIdentity
    {
        public ObjectIdentity(string type, string id)
        {
            Type = type;
            Id = id;
        }

        public string Type { get; }

        public string Id { get; }
    }

    /// <summary>An object version; Latest has no version number and means the newest one.</summary>
    public class ObjectVersionIdentity
    {
        private ObjectVersionIdentity(ObjectIdentity objectIdentity)
        {
            ObjectIdentity = objectIdentity;
        }

        public static ObjectVersionIdentity Latest(ObjectIdentity objectIdentity) => new ObjectVersionIdentity(objectIdentity);

        public static ObjectVersionIdentity Latest(string type, string id) => Latest(new ObjectIdentity(type, id));

        public ObjectIdentity ObjectIdentity { get; }

        /// <summary>The object id, without the type.</summary>
        public string Id => ObjectIdentity.Id;
    }

    public class FileVersionIdentity
    {
        private FileVersionIdentity(string id)
        {
            Id = id;
        }

        public static FileVersionIdentity Latest(string fileId) => new FileVersionIdentity(fileId);

        public string Id { get; }
    }

    public class ObjectFileVersionIdentity
    {
        public ObjectFileVersionIdentity(ObjectVersionIdentity objectVersion, FileVersionIdentity file)
        {
            ObjectVersion = objectVersion;
            File = file;
        }

        public ObjectVersionIdentity ObjectVersion { get; }

        public FileVersionIdentity File { get; }
    }

    public class FolderIdentity
    {
        public FolderIdentity(string id)
        {
            Id = id;
        }

        public string Id { get; }
    }

    /// <summary>The identities from the root down to a folder, and the folder's name.</summary>
    public class RepositoryPath
    {
        private RepositoryPath(string name, IEnumerable<FolderIdentity> folders)
        {
            Name = name;
            Folders = folders.ToList();
        }

        public static RepositoryPath ToFolder(string name, IEnumerable<FolderIdentity> folders) => new RepositoryPath(name, folders);

        public string Name { get; }

        public IEnumerable<FolderIdentity> Folders { get; }
    }

    public class FolderInfo
    {
        private FolderInfo(FolderIdentity identity, RepositoryPath path, string name)
        {
            Identity = identity;
            Path = path;
            Name = name;
        }

        public static FolderInfo CreateRootFolder(FolderIdentity id, string name) =>
            new FolderInfo(id, RepositoryPath.ToFolder(name, new[] { id }), name);

        /// <summary>A folder whose identity is the last identity of its path.</summary>
        public static FolderInfo CreatePlainFolder(RepositoryPath path, string name, string description = null) =>
            new FolderInfo(path.Folders.Last(), path, name);

        public FolderIdentity Identity { get; }

        public RepositoryPath Path { get; }

        public string Name { get; }
    }

    /// <summary>Explicit permissions of a folder; empty means none.</summary>
    public class FolderPermissionsCollection : List<string>
    {
    }

    public class FolderData
    {
        public FolderData(FolderIdentity identity)
        {
            Identity = identity;
        }

        public FolderIdentity Identity { get; }

        public FolderInfo FolderInfo { get; set; }

        public FolderPermissionsCollection Permissions { get; set; }
    }

    public class FolderDataResponse
    {
        public FolderDataResponse(FolderIdentity identity, FolderData folderData)
        {
            Identity = identity;
            FolderData = folderData;
        }

        public FolderIdentity Identity { get; }

        public FolderData FolderData { get; }
    }

    public class FolderContents
    {
        public List<ObjectVersionData> Objects { get; } = new List<ObjectVersionData>();

        public List<FolderData> Folders { get; } = new List<FolderData>();
    }

    public class Location
    {
        public Location(RepositoryPath path, string name, string description)
        {
            Path = path;
            Name = name;
        }

        public RepositoryPath Path { get; }

        public string Name { get; }
    }

    public class ObjectFileInfo
    {
        public ObjectFileInfo(FileVersionIdentity identity)
        {
            Identity = identity;
        }

        public FileVersionIdentity Identity { get; }
    }

    public class ObjectVersionInfo
    {
        public ObjectVersionInfo(ObjectVersionIdentity identity, string name, IEnumerable<ObjectFileInfo> files, bool isCheckedOut)
        {
            Identity = identity;
            Name = name;
            Files = files.ToList();
            IsCheckedOut = isCheckedOut;
        }

        public ObjectVersionIdentity Identity { get; }

        public string Name { get; }

        public IEnumerable<ObjectFileInfo> Files { get; }

        public bool IsCheckedOut { get; }
    }

    /// <summary>What a connector returns about one object version.</summary>
    public class ObjectVersionData
    {
        public ObjectVersionData(ObjectVersionIdentity identity)
        {
            Identity = identity;
        }

        public ObjectVersionIdentity Identity { get; }

        public ObjectVersionInfo ObjectVersionInfo { get; set; }

        public FolderInfo Location { get; set; }

        public Dictionary<string, object> Properties { get; } = new Dictionary<string, object>();
    }

    public enum ErrorType
    {
        Generic,
        ItemNotFound
    }

    public class ErrorInfo
    {
        public ErrorInfo(ErrorType errorType, string message, Exception exception)
        {
            ErrorType = errorType;
            Message = message;
            Exception = exception;
        }

        public ErrorInfo(ErrorType errorType, Exception exception)
            : this(errorType, exception?.Message, exception)
        {
        }

        public ErrorType ErrorType { get; }

        public string Message { get; }

        public Exception Exception { get; }
    }

    /// <summary>Either the data of an object version or the error that kept it back.</summary>
    public class ObjectVersionDataResponse
    {
        public ObjectVersionDataResponse(ObjectVersionIdentity identity, ObjectVersionData result)
        {
            Identity = identity;
            Result = result;
        }

        public ObjectVersionDataResponse(ObjectVersionIdentity identity, ErrorInfo error)
        {
            Identity = identity;
            Error = error;
        }

        public ObjectVersionIdentity Identity { get; }

        public ObjectVersionData Result { get; }

        public ErrorInfo Error { get; }
    }

    public class UpdatedObjectVersionDataResponse
    {
        public UpdatedObjectVersionDataResponse(ObjectVersionIdentity identity, ObjectVersionData result)
        {
            Identity = identity;
            Result = result;
        }

        public ObjectVersionIdentity Identity { get; }

        public ObjectVersionData Result { get; }
    }

    public class ObjectOperationResult
    {
        public ObjectOperationResult(IEnumerable<UpdatedObjectVersionDataResponse> results)
        {
            Results = results.ToList();
        }

        public IReadOnlyList<UpdatedObjectVersionDataResponse> Results { get; }
    }

    public class VersionVisibilityCheckResponse
    {
        private VersionVisibilityCheckResponse(ObjectVersionIdentity requested, ObjectVersionIdentity visible)
        {
            Requested = requested;
            Visible = visible;
        }

        public static VersionVisibilityCheckResponse CreateVisible(ObjectVersionIdentity requested, ObjectVersionIdentity visible) =>
            new VersionVisibilityCheckResponse(requested, visible);

        public ObjectVersionIdentity Requested { get; }

        /// <summary>The version the user may see; null when none.</summary>
        public ObjectVersionIdentity Visible { get; }
    }

    public class FileAccessCheckResponse
    {
        private FileAccessCheckResponse(ObjectFileVersionIdentity file, bool readAllowed)
        {
            File = file;
            ReadAllowed = readAllowed;
        }

        public static FileAccessCheckResponse CreateReadAllowed(ObjectFileVersionIdentity file) => new FileAccessCheckResponse(file, true);

        public ObjectFileVersionIdentity File { get; }

        public bool ReadAllowed { get; }
    }

    public class FileContent
    {
        public FileContent(ObjectVersionInfo objectVersionInfo, FileVersionIdentity fileIdentity, Stream content)
        {
            ObjectVersionInfo = objectVersionInfo;
            FileIdentity = fileIdentity;
            Content = content;
        }

        public ObjectVersionInfo ObjectVersionInfo { get; }

        public FileVersionIdentity FileIdentity { get; }

        public Stream Content { get; }
    }

    public class IndexingCapabilities
    {
        public bool SupportsIndexingInfo { get; set; }
    }

    public class ConnectionInfo
    {
        public ConnectionInfo(string externalRepositoryClass, string iconId)
        {
            ExternalRepositoryClass = externalRepositoryClass;
            IconId = iconId;
        }

        public string ExternalRepositoryClass { get; }

        public string IconId { get; }

        public IndexingCapabilities IndexingCapabilities { get; } = new IndexingCapabilities();
    }

    public class RepositoryIcon
    {
        public RepositoryIcon(string iconId, byte[] icon)
        {
            IconId = iconId;
            Icon = icon;
        }

        public string IconId { get; }

        public byte[] Icon { get; }
    }

    public class CrawlerResponse
    {
        public ObjectVersionIdentity[] NewAndModifiedObjects { get; set; }
    }
}

namespace CyviRel.Extensibility.ExternalRepositories.Exceptions
{
    /// <summary>An item that the repository does not hold.</summary>
    public class NotFoundException : Exception
    {
        public NotFoundException(string message)
            : base(message)
        {
        }
    }
}
