/*
 * Serves one user's session against the configured database, answering the host's requests for
 * object data, file downloads, folder listings and object operations. Nearly every call is
 * forwarded to the SqlRepository built in the constructor from the configuration and the user's
 * credentials. The session's own work is choosing between the SQL Server and Oracle lookups by the
 * configured database type and shaping results into the host's response types. Per-item failures
 * in GetObjectData become error responses instead of exceptions, while the other methods let
 * repository exceptions propagate. Visibility and file-read checks grant access to every item, and
 * the current user is a fixed identity.
 */
using System.IO;

using CyviRel.Extensibility.Authentication;
using CyviRel.Extensibility.ExternalRepositories;
using CyviRel.Extensibility.ExternalRepositories.Exceptions;
using CyviRel.Extensibility.Framework.ExternalRepositories;
using System;
using System.Collections.Generic;
using System.Linq;
using CyviRel.Extensibility.Tasks;
using CyviRel.Extensibility.ExternalRepositories.KeyPath;
using CyviRel.Extensibility.Framework.Index.Data;
using CyviRel.Extensibility.Framework.Index.Data.Values;
using System.Diagnostics.Eventing.Reader;
using DalmeTro.ExternalConnector.Config;

namespace DalmeTro.ExternalConnector.SQLDatabase
{
    /// <summary>
    /// This class represents a session to a given external repository, using a repository configuration.
    /// </summary>
    public class SQLRepositorySession :
        MarshalByRefObject,
        CyviRel.Extensibility.ExternalRepositories.IRepositorySession,
        CyviRel.Extensibility.ExternalRepositories.IObjectSource,
        CyviRel.Extensibility.ExternalRepositories.IFolderSource,
        CyviRel.Extensibility.ExternalRepositories.IObjectController

    {

        /// <summary>
        /// Created once per session with the user name and password given when the session was
        /// opened, and shared by every method below.
        /// </summary>
        internal SqlRepository Repository;
        private readonly CyviRel.Extensibility.ExternalRepositories.RepositorySessionInformation SessionInformation;
        /// <summary>
        /// Read on each lookup to decide whether the SQL Server or the Oracle path of the
        /// repository is used.
        /// </summary>
        private RepositoryConnectorConfiguration<Configuration> RepositoryConfiguration { get; set; }

        public SQLRepositorySession(RepositoryConnectorConfiguration<Configuration> repositoryConfiguration, RepositorySessionInformation sessionInformation, string UserName, string Password)
        {
            this.RepositoryConfiguration = repositoryConfiguration;
            this.SessionInformation = sessionInformation;
            this.Repository = new SqlRepository(repositoryConfiguration, UserName, Password);
        }

        void CyviRel.Extensibility.ExternalRepositories.IRepositorySession.Ping()
        {

        }


        /// <summary>
        /// The same fixed identity and display name are returned whatever the request asks for.
        /// </summary>
        CyviRel.Extensibility.ExternalRepositories.UserData CyviRel.Extensibility.ExternalRepositories.IRepositorySession.GetCurrentUserData(CyviRel.Extensibility.ExternalRepositories.UserDataRequest request)
        {
            // Dummy user.
            var userIdentity = new UserIdentity("dummyuser");
            return new UserData(userIdentity)
            {
                UserInfo = new CyviRel.Extensibility.ExternalRepositories.UserInfo(userIdentity, "Dummy User")
            };

        }

        //----------------------------------------------------------------------------------------------
        //OBJECT SOURCE
        //----------------------------------------------------------------------------------------------
        IEnumerable<ObjectVersionDataResponse> IObjectSource.GetObjectData(IReadOnlyList<ObjectVersionIdentity> itemIds, ObjectVersionDataRequest details)
        {
            // One response is added per requested id, in input order, so the host can pair each
            // response with its id.
            List<ObjectVersionDataResponse> returnItems = new List<ObjectVersionDataResponse>();

            //Get requested files
            foreach (var objectId in itemIds)
            {
                try
                {
                    // If the configured type is neither SQL Server nor Oracle, this stays null and
                    // a response carrying null data is added for the id.
                    dynamic objectVersionData = null;
                    if (RepositoryConfiguration.CustomConfiguration.DataBaseConnection.DatabaseType.ToUpper() == "SQLSERVER") { objectVersionData = Repository.GetFile(objectId.Id).ObjectVersionData; }
                    else if (RepositoryConfiguration.CustomConfiguration.DataBaseConnection.DatabaseType.ToUpper() == "ORACLE") { objectVersionData = Repository.GetOraFile(objectId.Id).ObjectVersionData; }

                    returnItems.Add(new ObjectVersionDataResponse(objectId, objectVersionData));
                }
                catch (NotFoundException notFoundException)
                {
                    // A missing object only produces an ItemNotFound entry for that id; the loop
                    // carries on with the remaining ids.
                    returnItems.Add(new ObjectVersionDataResponse(objectId, new ErrorInfo(CyviRel.Extensibility.ExternalRepositories.ErrorType.ItemNotFound, $"Object not found", notFoundException)));
                }
                catch (Exception ex)
                {
                    // Any other failure is reported as a Generic error for that id, so one bad
                    // item does not abort the whole batch.
                    returnItems.Add(new ObjectVersionDataResponse(objectId, new ErrorInfo(CyviRel.Extensibility.ExternalRepositories.ErrorType.Generic, ex)));
                }
            }
            return returnItems;
        }

        /// <summary>
        /// Every requested version is reported as visible, with the version itself passed as both
        /// arguments of the response.
        /// </summary>
        IEnumerable<VersionVisibilityCheckResponse> IObjectSource.GetVersionVisibilityToUser(IReadOnlyList<ObjectVersionIdentity> versions)
        {
            /*
             * This method checks whether a given user has permission to see an object.
             */
            return versions
                .Select(
                    (version) =>
                        VersionVisibilityCheckResponse.CreateVisible(version, version)).ToList();
        }

        FileContent IObjectSource.DownloadFile(ObjectIdentity objectId, FileVersionIdentity fileId, ObjectVersionInfoRequest request)
        {
            CyviRel.Extensibility.ExternalRepositories.ObjectVersionInfo objectVersionInfo = null;
            if (RepositoryConfiguration.CustomConfiguration.DataBaseConnection.DatabaseType.ToUpper() == "SQLSERVER")
            {
                // The object is looked up again here on every download; its info supplies both the
                // file list and the id used to fetch the stream.
                objectVersionInfo = Repository.GetFile(objectId.Id).ObjectVersionData.ObjectVersionInfo;
            }
            else if (RepositoryConfiguration.CustomConfiguration.DataBaseConnection.DatabaseType.ToUpper() == "ORACLE")
            {
                objectVersionInfo = Repository.GetOraFile(objectId.Id).ObjectVersionData.ObjectVersionInfo;
            }

            // First throws InvalidOperationException when none of the object's files has the
            // requested file id, so the download fails before any stream is opened.
            FileVersionIdentity downloadedFileVersionId =
                objectVersionInfo
                .Files
                .First((objectFileInfo) => objectFileInfo.Identity.Id == fileId.Id)
                .Identity;

            // The stream is fetched by the object's id, not the file id; the matched file identity
            // only labels the returned content.
            Stream fileStream = Repository.DownloadFile(objectVersionInfo.Identity.Id);
            return new FileContent(objectVersionInfo, downloadedFileVersionId, fileStream);
        }

        //----------------------------------------------------------------------------------------------
        //FOLDER SOURCE
        //----------------------------------------------------------------------------------------------

        IEnumerable<CyviRel.Extensibility.ExternalRepositories.Location> IFolderSource.GetFoldersAsLocations(
           IReadOnlyList<FolderIdentity> folderIDs)
        {
            // Folder info is fetched once per id and mapped to a Location built from its path and
            // name; ToList runs every lookup before returning, so repository errors surface in
            // this call.
            return folderIDs.Select((folderId) => Repository.GetFolderInfo(folderId))
                .Select((folderInfo) => new CyviRel.Extensibility.ExternalRepositories.Location(
                    folderInfo.Path,
                    folderInfo.Name, null)).ToList();
        }


        CyviRel.Extensibility.ExternalRepositories.FolderContents IFolderSource.GetFolderContents(FolderIdentity folderId, FolderContentsRequest folderContentsRequest, ObjectVersionDataRequest objectVersionRequest, FolderDataRequest folderRequest)
        {
            // Paging, filtering and the shape of the returned data are all left to the repository;
            // the request objects are passed on unchanged.
            return Repository.GetFolderContents(folderId, folderContentsRequest, objectVersionRequest, folderRequest);
        }


        IEnumerable<FolderDataResponse> IFolderSource.GetFolderData(
           IReadOnlyList<FolderIdentity> folderIds,
           FolderDataRequest request)
        {
            // One response per folder id, in the order given.
            List<FolderDataResponse> returnItems = new List<FolderDataResponse>();

            foreach (var folderId in folderIds)
            {
                var folderData = new FolderData(folderId);
                // Folder info is only fetched from the repository when the host asked for it, so
                // requests without that part cost no lookup.
                if (request.FolderInfo.Usage != RequestPartUsage.NotPresent)
                {
                    folderData.FolderInfo = Repository.GetFolderInfo(folderId);
                }

                if (request.Permissions.Usage != RequestPartUsage.NotPresent)
                {
                    // When permissions are requested, the folder gets a new empty permissions
                    // collection.
                    folderData.Permissions = new CyviRel.Extensibility.ExternalRepositories.FolderPermissionsCollection();
                }

                if (request.ObjectData.Usage != RequestPartUsage.NotPresent)
                {
                }

                var folderInfo = new FolderDataResponse(folderId, folderData);
                returnItems.Add(folderInfo);
            }

            return returnItems;

        }

        /// <summary>
        /// Every file version in the list is granted read access, and one response is returned per
        /// entry.
        /// </summary>
        public IEnumerable<FileAccessCheckResponse> GetFileReadAccessForUser(IReadOnlyList<ObjectFileVersionIdentity> fileVersions)
        {
            /*
             * This method checks whether a given user has permission to download
             * the raw file contents of an object.
             */
            return fileVersions
                .Select(CyviRel.Extensibility.ExternalRepositories.FileAccessCheckResponse.CreateReadAllowed).ToList();

        }

        /// <summary>
        /// Delete, undelete and destroy pass the ids, the cancellable flag and the request straight
        /// to the repository and return its result.
        /// </summary>
        ObjectOperationResult IObjectController.DeleteObjects(IReadOnlyList<ObjectVersionIdentity> objectIdentifiers, bool cancellable, ObjectVersionDataRequest request)
        {
            return Repository.DeleteObjects(objectIdentifiers, cancellable, request);
        }

        ObjectOperationResult IObjectController.UndeleteObjects(IReadOnlyList<ObjectVersionIdentity> objectIdentifiers, bool cancellable, ObjectVersionDataRequest request)
        {
            return Repository.UndeleteObjects(objectIdentifiers, cancellable, request);
        }

        ObjectOperationResult IObjectController.DestroyObjects(IReadOnlyList<ObjectVersionIdentity> objectIdentifiers, bool cancellable, ObjectVersionDataRequest request)
        {
            return Repository.DestroyObjects(objectIdentifiers, cancellable, request);
        }



        public ObjectOperationResult CheckOut(IReadOnlyList<ObjectVersionIdentity> objectIdentifiersToLock, bool cancellable, ObjectVersionDataRequest request)
        {
            // Locking is handled entirely by the repository; the result it builds is returned as
            // is.
            return Repository.CheckOut(objectIdentifiersToLock, cancellable, request);
        }

        ObjectOperationResult IObjectController.CheckIn(IReadOnlyList<ObjectVersionIdentity> objectIdentifiersToRelease, bool cancellable, ObjectVersionDataRequest request)
        {
            // Check-in is forwarded unchanged, like check-out.
            return Repository.CheckIn(objectIdentifiersToRelease, cancellable, request);
        }

        ObjectOperationResult IObjectController.UndoCheckout(IReadOnlyList<ObjectVersionIdentity> objectIdentifiersToDiscard, bool force, bool cancellable, ObjectVersionDataRequest request)
        {
            return Repository.UndoCheckout(objectIdentifiersToDiscard, cancellable, request);
        }

        ObjectVersionData IObjectController.RenameObject(ObjectVersionIdentity identity, string newName, ObjectVersionDataRequest request)
        {
            // After the rename the object is read again with GetFile, so the returned data carries
            // the new name.
            Repository.RenameObject(identity, newName);
            return Repository.GetFile(identity.Id).ObjectVersionData;
        }

        ObjectVersionData IObjectController.RenameFile(ObjectVersionIdentity identity, FileVersionIdentity fileId, string newName, string newExtension, ObjectVersionDataRequest request)
        {
            // As with RenameObject, the object is re-read after the change so the caller sees the
            // renamed file in the returned data.
            Repository.RenameFile(identity, fileId, newName, newExtension);
            return Repository.GetFile(identity.Id).ObjectVersionData;
        }

        bool IObjectController.VerifyCheckedOut(IReadOnlyList<ObjectVersionIdentity> objectsToCheck)
        {
            // The repository decides whether all the given objects count as checked out.
            return Repository.VerifyCheckedOut(objectsToCheck);
        }

        ObjectVersionIdentity IObjectController.UploadFile(ObjectVersionIdentity objectId, FileVersionIdentity fileId, Stream content)
        {
            // Uploading new file content is not supported, so every call fails with
            // NotSupportedException.
            throw new NotSupportedException();
        }

    }
}
