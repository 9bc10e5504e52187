// Stand-in for the platform's external-repository framework: the interfaces a connector
// implements, the connection base class and the entry point a host loads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using CyviRel.Extensibility.Authentication;
using CyviRel.Extensibility.Framework.ExternalRepositories;
using CyviRel.Extensibility.Terminologies;

namespace CyviRel.Extensibility.ExternalRepositories
{
    public interface IRepositorySession
    {
        void Ping();

        UserData GetCurrentUserData(UserDataRequest request);
    }

    public interface IObjectSource
    {
        IEnumerable<ObjectVersionDataResponse> GetObjectData(IReadOnlyList<ObjectVersionIdentity> itemIds, ObjectVersionDataRequest details);

        IEnumerable<VersionVisibilityCheckResponse> GetVersionVisibilityToUser(IReadOnlyList<ObjectVersionIdentity> versions);

        IEnumerable<FileAccessCheckResponse> GetFileReadAccessForUser(IReadOnlyList<ObjectFileVersionIdentity> fileVersions);

        FileContent DownloadFile(ObjectIdentity objectId, FileVersionIdentity fileId, ObjectVersionInfoRequest request);
    }

    public interface IFolderSource
    {
        IEnumerable<Location> GetFoldersAsLocations(IReadOnlyList<FolderIdentity> folderIDs);

        FolderContents GetFolderContents(FolderIdentity folderId, FolderContentsRequest folderContentsRequest, ObjectVersionDataRequest objectVersionRequest, FolderDataRequest folderRequest);

        IEnumerable<FolderDataResponse> GetFolderData(IReadOnlyList<FolderIdentity> folderIds, FolderDataRequest request);
    }

    public interface IObjectController
    {
        ObjectOperationResult DeleteObjects(IReadOnlyList<ObjectVersionIdentity> objectIdentifiers, bool cancellable, ObjectVersionDataRequest request);
        ObjectOperationResult UndeleteObjects(IReadOnlyList<ObjectVersionIdentity> objectIdentifiers, bool cancellable, ObjectVersionDataRequest request);
        ObjectOperationResult DestroyObjects(IReadOnlyList<ObjectVersionIdentity> objectIdentifiers, bool cancellable, ObjectVersionDataRequest request);
        ObjectOperationResult CheckOut(IReadOnlyList<ObjectVersionIdentity> objectIdentifiers, bool cancellable, ObjectVersionDataRequest request);
        ObjectOperationResult CheckIn(IReadOnlyList<ObjectVersionIdentity> objectIdentifiers, bool cancellable, ObjectVersionDataRequest request);
        ObjectOperationResult UndoCheckout(IReadOnlyList<ObjectVersionIdentity> objectIdentifiers, bool force, bool cancellable, ObjectVersionDataRequest request);
        ObjectVersionData RenameObject(ObjectVersionIdentity identity, string newName, ObjectVersionDataRequest request);
        ObjectVersionData RenameFile(ObjectVersionIdentity identity, FileVersionIdentity fileId, string newName, string newExtension, ObjectVersionDataRequest request);
        bool VerifyCheckedOut(IReadOnlyList<ObjectVersionIdentity> objectsToCheck);
        ObjectVersionIdentity UploadFile(ObjectVersionIdentity objectId, FileVersionIdentity fileId, Stream content);
    }

    public interface ICrawler : IDisposable
    {
        bool CanReturnRemovedObjects { get; }

        bool HasMoreObjects { get; }

        string GetCurrentPositionAsString();

        CrawlerResponse GetNextBatch(int preferredBatchSize);

        bool MoveToPosition(string position);
    }

    public interface IFullCrawler : ICrawler
    {
        void MoveToFirstPosition();
    }

    public interface IDeltaCrawler : ICrawler
    {
        void MoveToLatestPosition();
    }

    /// <summary>What the host calls on a connection.</summary>
    public interface IRepositoryConnection
    {
        RepositoryIcon GetConnectionIcon();

        ConnectionInfo GetConnectionInfo();

        AuthenticationInfoCollection GetSupportedAuthentications(AuthenticationReason reason);

        ITerminology GetTerminology(AuthenticationData authenticationData);

        IRepositorySession Open(RepositorySessionInformation sessionInformation);
    }

    /// <summary>The class a host creates when it loads a connector.</summary>
    public interface IRepositoryConnectorEntryPoint
    {
        RepositoryConnectorDeclaration GetDeclaration();

        IFullCrawler CreateFullCrawler(IRepositoryConnection connection, RepositorySessionInformation sessionInformation);

        IDeltaCrawler CreateDeltaCrawler(IRepositoryConnection connection, RepositorySessionInformation sessionInformation);
    }

    public interface IRepositoryConnectorEntryPoint<TConfiguration> : IRepositoryConnectorEntryPoint
    {
        IRepositoryConnection CreateConnection(RepositoryConnectionParameters<RepositoryConnectorConfiguration<TConfiguration>> parameters);
    }
}

namespace CyviRel.Extensibility.Framework.ExternalRepositories
{
    using CyviRel.Extensibility.ExternalRepositories;

    public class RepositoryConnectionParameters<TConfiguration>
    {
        public RepositoryConnectionParameters(TConfiguration configuration)
        {
            Configuration = configuration;
        }

        public TConfiguration Configuration { get; }
    }

    /// <summary>The declaration and the administrator's configuration of a connector.</summary>
    public class RepositoryConnectorConfiguration<TCustomConfiguration>
    {
        public RepositoryConnectorConfiguration(RepositoryConnectorDeclaration declaration, TCustomConfiguration customConfiguration)
        {
            Declaration = declaration;
            CustomConfiguration = customConfiguration;
        }

        public RepositoryConnectorDeclaration Declaration { get; }

        public TCustomConfiguration CustomConfiguration { get; }
    }

    public abstract class RepositoryConnection<TConfiguration> : MarshalByRefObject, IRepositoryConnection
    {
        protected RepositoryConnection(RepositoryConnectionParameters<TConfiguration> parameters)
        {
            Configuration = parameters.Configuration;
        }

        public TConfiguration Configuration { get; }

        public abstract RepositoryIcon GetConnectionIcon();

        public abstract ConnectionInfo GetConnectionInfo();

        public abstract AuthenticationInfoCollection GetSupportedAuthentications(AuthenticationReason reason);

        public abstract ITerminology GetTerminology(AuthenticationData authenticationData);

        public abstract IRepositorySession Open(RepositorySessionInformation sessionInformation);
    }
}

namespace CyviRel.Extensibility.Terminologies
{
    /// <summary>The words a connector uses for its items.</summary>
    public interface ITerminology
    {
    }
}

namespace CyviRel.Extensibility.Framework.Terminologies
{
    /// <summary>A terminology given as is; no cultures means no terminology.</summary>
    public class TerminologyRaw : CyviRel.Extensibility.Terminologies.ITerminology
    {
        public TerminologyRaw(IEnumerable<CultureInfo> enabledCultures)
        {
            EnabledCultures = enabledCultures;
        }

        public IEnumerable<CultureInfo> EnabledCultures { get; }
    }
}

// Namespaces that the connector imports without using a type from them.
namespace CyviRel.Extensibility.ExternalRepositories.KeyPath { internal static class NamespaceMarker { } }
namespace CyviRel.Extensibility.Framework.Index.Data { internal static class NamespaceMarker { } }
namespace CyviRel.Extensibility.Framework.Index.Data.Values { internal static class NamespaceMarker { } }
namespace CyviRel.Extensibility.Search.Handling { internal static class NamespaceMarker { } }
namespace CyviRel.Extensibility.Tasks { internal static class NamespaceMarker { } }
