using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using DalmeTro.ExternalConnector.SQLDatabase.ExtensionMethods;
using CyviRel.Extensibility.ExternalRepositories;
using CyviRel.Extensibility.ExternalRepositories.Exceptions;
using CyviRel.Extensibility.Framework.ExternalRepositories;
using DalmeTro.ExternalConnector.Config;

namespace DalmeTro.ExternalConnector.SQLDatabase
{
    /// <summary>
    /// Provides access to the SQL database.
    /// </summary>
    public class SqlRepository
    {
        /// <summary>
        /// Group objects are not supported, so this name is used for the root of the hierarchy.
        /// </summary>
        public static readonly SqlGrouping RootFolder = new SqlGrouping()
        {
            Info = FolderInfo.CreateRootFolder(new FolderIdentity(RootId), "Root")
        };


        /// <summary>
        /// Placeholder root value for hierarchy root nodes.
        /// </summary>
        public const string RootId = "r";

        private string ConnectionString { get; set; }

        private SqlTable TableName { get; }

        private SqlColumn IdColumn { get; }

        private SqlColumn FileContentColumn { get; }

        private SqlColumn NameColumn { get; }

        private SqlColumn[] OtherColumns { get; }

        private string Schema { get; set; }

        private string DataBaseType { get; set; }

        private RepositoryConnectorConfiguration<Configuration> RepositoryConfiguration { get; set; }

        private string UserName { get; set; }

        private string Password { get; set; }

        /// <summary>
        /// Instantiates the SQL repository wrapper.
        /// </summary>
        /// <param name="repositoryConfiguration"></param>
        /// <param name="UserName"></param>
        /// <param name="Password"></param>
        public SqlRepository(RepositoryConnectorConfiguration<Configuration> repositoryConfiguration, string UserName, string Password)
        {
            this.RepositoryConfiguration = repositoryConfiguration;
            this.UserName = UserName;
            this.Password = Password;
            // A configured schema is wrapped in brackets with a trailing dot so it can be put
            // straight before the table name, as in "[sales].". Without a configured schema,
            // "[dbo]." is used.
            this.Schema = !string.IsNullOrEmpty(repositoryConfiguration.CustomConfiguration.DataBaseConnection.schema) ? "[" + repositoryConfiguration.CustomConfiguration.DataBaseConnection.schema + "]." : "[dbo].";
            this.TableName = repositoryConfiguration.CustomConfiguration.DataBaseConnection.TableName;
            this.DataBaseType = repositoryConfiguration.CustomConfiguration.DataBaseConnection.DatabaseType;
           
            // The "{username}" and "{password}" placeholders in the configured connection string
            // are replaced with the credentials passed in, quoted as connection-string values.
            this.ConnectionString = repositoryConfiguration.CustomConfiguration.GetConnectionString(UserName, Password);
            this.FileContentColumn = repositoryConfiguration.CustomConfiguration.FileDataTable.FileContentColumn;
            this.IdColumn = repositoryConfiguration.CustomConfiguration.FileDataTable.IdColumn;
            this.NameColumn = repositoryConfiguration.CustomConfiguration.FileDataTable.NameColumn;
            // A missing OtherColumns list is treated as empty, so only the id, name and content
            // columns are selected.
            this.OtherColumns = (repositoryConfiguration.CustomConfiguration.OtherColumns ?? new System.Collections.Generic.List<PropertyMapping>()).Select(c => new SqlColumn(c.ColumnName)).ToArray();

        }

        /// <summary>
        /// Creates a new repository path for a folder.
        /// </summary>
        /// <param name="parent">Parent path.</param>
        /// <param name="name">Folder name.</param>
        /// <param name="id">Folder identifier.</param>
        /// <returns>The repository path.</returns>
        public static RepositoryPath CreateRepositoryPathForFolder(RepositoryPath parent, string name, string id)
        {
            // The new folder identity goes after all of the parent's identities, so the path runs
            // from the root down to this folder.
            IEnumerable<FolderIdentity> identities = parent.Folders.Concat(new FolderIdentity[] { new FolderIdentity(id) });
            return RepositoryPath.ToFolder(name, identities);
        }

        /// <summary>
        /// Identifies the columns that are selected.
        /// </summary>
        /// <returns>The columns to select.</returns>
        protected virtual IEnumerable<SqlColumn> GetSelectColumns()
        {
            // Columns are yielded in a fixed order: id, name, file content, then the extra
            // columns. Queries that append the folder ID expression add it after all of these.
            yield return IdColumn;
            yield return NameColumn;
            yield return FileContentColumn;
            foreach (SqlColumn c in OtherColumns)
                yield return c;
        }

        /// <summary>
        /// Gets the SQL expression that contains a concatenation of hierarchy columns.
        /// </summary>
        /// <returns></returns>
        protected virtual string GetFolderIdColumn()
        {
            // Start off with the "r" string placeholder for the hierarchy root, surrounded with single quotes
            string result = @"'" + RootId.Replace("'", "''") + @"'";

            // Add all hierarchy columns using backlashes as delimiters while replacing nulls with empty strings.
            foreach (var item in RepositoryConfiguration.CustomConfiguration.HierarchyFolderMapping)
            {
                // Builds one string in SQL: the root marker, then each hierarchy column value,
                // separated by backslashes. For hierarchy columns Region and City with the values
                // North and Oslo, the result is "r\North\Oslo". A NULL City gives "r\North\", with
                // an empty last segment.
                result += string.Format(@" + '\' + COALESCE({0}, '')", new SqlColumn(item.ColumnName));
            }

            // With no hierarchy columns configured, the expression is just the quoted root marker,
            // so every row is in the root folder.
            return result;
        }

        /// <summary>
        /// Gets a file.
        /// </summary>
        /// <param name="objectId">ID of the file (not including any folder).</param>
        /// <returns>The file.</returns>
        public SqlRow GetFile(string objectId)
        {
            SqlRow row = null;
            // SQL Server is queried here and ORACLE through GetOraFile (ODBC). For any other
            // database type this method returns null without querying.
            if (this.DataBaseType.ToUpper() == "ORACLE")
                row = GetOraFile(objectId);
            else if (this.DataBaseType.ToUpper() == "SQLSERVER")
            {
                using (var conn = new SqlConnection(this.ConnectionString))
                {
                    conn.Open();

                    // After selecting the standard columns we also select the folder ID,
                    // which always needs to be the last column for the row creation to work.
                    string sql = string.Format
                    (
                        "SELECT {0}, {1} FROM  {2}{3} WHERE {4}=@ObjectId",
                        string.Join(",", GetSelectColumns()),
                        GetFolderIdColumn(),
                        Schema,
                        this.TableName,
                        this.IdColumn
                    );

                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sql;
                        // The id is passed as a parameter and not put into the SQL text.
                        cmd.Parameters.AddWithValue("@ObjectId", objectId);
                        SqlDataReader r = cmd.ExecuteReader();
                        if (r.HasRows)
                        {
                            r.Read();
                            // The folder ID expression is the last selected column, so it is read
                            // at index FieldCount - 1.
                            FolderIdentity folderId = new FolderIdentity(r.GetString(r.FieldCount - 1));
                            string hierarchyDisplay = string.Empty;

                            // Rows whose hierarchy values resolve to just the root marker are
                            // shown under the vault's display name.
                            if (folderId.Id == RootId)
                            {
                                hierarchyDisplay = this.RepositoryConfiguration.Declaration.DisplayName;
                            }
                            else
                            {
                                // Segment 0 is always the root marker. Segment i (i >= 1) belongs
                                // to HierarchyFolderMapping[i - 1], which is why the mapping index
                                // is offset by one below.
                                string[] hierarchy = folderId.Id.Split(@"\".ToCharArray());
                                for (int i = 0; i < hierarchy.Length; i++)
                                {
                                    // An empty segment comes from a NULL column, which COALESCE
                                    // turned into ''. It is shown using that level's configured
                                    // DefaultNull text.
                                    string hierarchyLevel = hierarchy[i];
                                    // Remove any NULLs
                                    if (string.IsNullOrEmpty(hierarchyLevel))
                                        hierarchyLevel = RepositoryConfiguration.CustomConfiguration.HierarchyFolderMapping[i - 1].DefaultNull;

                                    // Attempt to catch a Hierarchy Level called 'r'
                                    if (hierarchyLevel == RootId)
                                        hierarchyLevel = RepositoryConfiguration.Declaration.DisplayName;

                                    // Every segment is followed by a backslash. The last one is
                                    // trimmed after the loop, so "r\North\Oslo" becomes
                                    // "DisplayName\North\Oslo".
                                    hierarchyDisplay += hierarchyLevel + @"\";
                                }

                                hierarchyDisplay = hierarchyDisplay.Remove(hierarchyDisplay.Length - 1);
                            }

                            // Build the folder information from the string id we got from the query.
                            FolderInfo folder = FolderInfo.CreatePlainFolder
                            (
                                RepositoryPath.ToFolder(hierarchyDisplay, folderId.GetFolderIdentities()),
                                hierarchyDisplay,
                                null
                            );
                            row = SqlRow.CreateFromReader(r, folder, RepositoryConfiguration.CustomConfiguration.OtherColumns);
                        }
                        else
                        {
                            // Only the first matching row is read. If no row matches,
                            // NotFoundException is thrown.
                            throw new NotFoundException("The file with ID " + objectId + " was not found.");
                        }
                    }

                    conn.Close();
                }
            }
            return row;
        }


        /// <summary>
        /// Deletes an item
        /// </summary>
        /// <param name="objectIdentifiers">All items to be deleted</param>
        /// <param name="cancellable"></param>
        /// <param name="request"></param>
        /// <returns></returns>
        public ObjectOperationResult DeleteObjects(IReadOnlyList<ObjectVersionIdentity> objectIdentifiers, bool cancellable, ObjectVersionDataRequest request)
        {
            List<UpdatedObjectVersionDataResponse> deletedObjectVersions = new List<UpdatedObjectVersionDataResponse>();

            foreach (ObjectVersionIdentity id in objectIdentifiers)
            {
                // GetFile runs first, so a missing id throws before the history row is written.
                // Items earlier in the list have already been logged by then. The same order is
                // used in each operation below.
                UpdatedObjectVersionDataResponse updatedObjVersion = new UpdatedObjectVersionDataResponse(id, GetFile(id.Id).ObjectVersionData);
                deletedObjectVersions.Add(updatedObjVersion);
                // The database row itself is left in place. Only a "Delete" history entry is
                // recorded.
                this.AddHistorySQL(id.Id, updatedObjVersion.Result.ObjectVersionInfo.Name, "Delete");
            }
            return new ObjectOperationResult(deletedObjectVersions);
        }


        /// <summary>
        /// Undeletes an item
        /// </summary>
        /// <param name="objectIdentifiers">IDs of the items to be restored, including versions.</param>
        /// <param name="cancellable">Whether the item supports asyncronous response.</param>
        /// <param name="request">Describes what information about the item is needed.</param>
        /// <returns>The result, which should have the same identifiers as the restored files, and MFiles will include them in views again.</returns>
        public ObjectOperationResult UndeleteObjects(IReadOnlyList<ObjectVersionIdentity> objectIdentifiers, bool cancellable, ObjectVersionDataRequest request)
        {
            List<UpdatedObjectVersionDataResponse> undeletedObjectVersions = new List<UpdatedObjectVersionDataResponse>();

            foreach (ObjectVersionIdentity id in objectIdentifiers)
            {
                UpdatedObjectVersionDataResponse updatedObjVersion = new UpdatedObjectVersionDataResponse(id, GetFile(id.Id).ObjectVersionData);
                undeletedObjectVersions.Add(updatedObjVersion);
                this.AddHistorySQL(id.Id, updatedObjVersion.Result.ObjectVersionInfo.Name, "UnDelete");
            }
            return new ObjectOperationResult(undeletedObjectVersions);
        }


        /// <summary>
        /// Destroys an item
        /// </summary>
        /// <param name="objectIdentifiers">IDs of the items to be destroyed, including latest version.</param>
        /// <param name="cancellable"></param>
        /// <param name="request"></param>
        /// <returns></returns>
        public ObjectOperationResult DestroyObjects(IReadOnlyList<ObjectVersionIdentity> objectIdentifiers, bool cancellable, ObjectVersionDataRequest request)
        {
            List<UpdatedObjectVersionDataResponse> destroyedObjectVersions = new List<UpdatedObjectVersionDataResponse>();

            foreach (ObjectVersionIdentity id in objectIdentifiers)
            {
                UpdatedObjectVersionDataResponse updatedObjVersion = new UpdatedObjectVersionDataResponse(id, GetFile(id.Id).ObjectVersionData);
                destroyedObjectVersions.Add(updatedObjVersion);
                this.AddHistorySQL(id.Id, updatedObjVersion.Result.ObjectVersionInfo.Name, "Destroy");
            }
            return new ObjectOperationResult(destroyedObjectVersions);
        }

        /// <summary>
        /// Determines whether one of the given objects is checked out.
        /// </summary>
        /// <param name="objectsToCheck">Object IDs.</param>
        /// <returns>Whether is checked out.</returns>
        public bool VerifyCheckedOut(IReadOnlyList<ObjectVersionIdentity> objectsToCheck)
        {
            // Only the first identity in the list is checked. An empty list makes First() throw
            // InvalidOperationException.
            UpdatedObjectVersionDataResponse updatedObjVersion = new UpdatedObjectVersionDataResponse(objectsToCheck.First(), GetFile(objectsToCheck.First().Id).ObjectVersionData);
            return updatedObjVersion.Result.ObjectVersionInfo.IsCheckedOut;
        }

        /// <summary>
        /// Changes the file to "checked out".
        /// </summary>
        /// <param name="itemIds">Item IDs.</param>
        /// <param name="cancellable">Whether the request is cancellable.</param>
        /// <param name="request">A request to include other details about the object in the response.</param>
        /// <returns></returns>
        public ObjectOperationResult CheckOut(IReadOnlyList<ObjectVersionIdentity> itemIds, bool cancellable, ObjectVersionDataRequest request)
        {
            List<UpdatedObjectVersionDataResponse> checkedOutVersions = new List<UpdatedObjectVersionDataResponse>();
            foreach (ObjectVersionIdentity id in itemIds)
            {
                UpdatedObjectVersionDataResponse updatedObjVersion = new UpdatedObjectVersionDataResponse(id, GetFile(id.Id).ObjectVersionData);
                checkedOutVersions.Add(updatedObjVersion);
                this.AddHistorySQL(id.Id, updatedObjVersion.Result.ObjectVersionInfo.Name, "CheckOut");
            }

            return new ObjectOperationResult(checkedOutVersions);
        }

        /// <summary>
        /// Undoes the checkout of an item.
        /// </summary>
        /// <param name="objectIdentifiers">Object identifiers (with version).</param>
        /// <param name="cancellable">Whether the request is cancellable.</param>
        /// <param name="request">A request to include other details about the object in the response.</param>
        /// <returns>
        /// An updated version of the object (if applicable).
        /// M-Files will update its cache after this method.
        /// </returns>
        public ObjectOperationResult UndoCheckout(IReadOnlyList<ObjectVersionIdentity> objectIdentifiers, bool cancellable, ObjectVersionDataRequest request)
        {
            List<UpdatedObjectVersionDataResponse> checkedInVersions = new List<UpdatedObjectVersionDataResponse>();
            foreach (ObjectVersionIdentity id in objectIdentifiers)
            {
                UpdatedObjectVersionDataResponse updatedObjVersion = new UpdatedObjectVersionDataResponse(id, GetFile(id.Id).ObjectVersionData);
                checkedInVersions.Add(updatedObjVersion);
                this.AddHistorySQL(id.Id, updatedObjVersion.Result.ObjectVersionInfo.Name, "UndoCheckOut");
            }
            return new ObjectOperationResult(checkedInVersions);
        }

        /// <summary>
        /// Checks in an item
        /// </summary>
        /// <param name="itemIds">Item ID list</param>
        /// <param name="cancellable">Whether the request is cancellable</param>
        /// <param name="request">A request to include other details about the item in the response.</param>
        /// <returns>An updated version of the objects (if applicable).
        /// M-Files will update its cache after this method.</returns>
        public ObjectOperationResult CheckIn(IReadOnlyList<ObjectVersionIdentity> itemIds, bool cancellable, ObjectVersionDataRequest request)
        {
            List<UpdatedObjectVersionDataResponse> checkedInVersions = new List<UpdatedObjectVersionDataResponse>();

            foreach (ObjectVersionIdentity id in itemIds)
            {
                UpdatedObjectVersionDataResponse updatedObjVersion = new UpdatedObjectVersionDataResponse(id, GetFile(id.Id).ObjectVersionData);
                checkedInVersions.Add(updatedObjVersion);
                this.AddHistorySQL(id.Id, updatedObjVersion.Result.ObjectVersionInfo.Name, "CheckIn");
            }
            return new ObjectOperationResult(checkedInVersions);
        }

        /// <summary>
        /// Gets a file. By default does not handle a file not found exception.
        /// Own code for truncated data type ODBC request
        /// </summary>
        /// <param name="objectId">ID of the file (not including any folder).</param>
        /// <returns>The file.</returns>
        public OraRow GetOraFile(string objectId)
        {
            OraRow row = null;
            using (var conn = new OdbcConnection())
            {
                // The same placeholder-substituted connection string is used for the ODBC
                // connection.
                conn.ConnectionString = ConnectionString;
                conn.Open();

                // After selecting the standard columns we also select the folder ID,
                // which always needs to be the last column for the row creation to work.
                string sql = string.Format
                (
                    "SELECT {0}, {1} FROM  {2} WHERE {3}=?",
                    string.Join(",", GetSelectColumns()),
                    GetFolderIdColumn(),
                    TableName,
                    IdColumn
                );

                // Turns the SQL Server style text into Oracle syntax. It removes the identifier
                // brackets and changes "+" into the "||" concatenation operator. This applies to
                // every "+" in the statement, including any in column names or literals.
                sql = sql.Replace(@"[", "").Replace(@"]", "").Replace(@"+", @"||");

                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandText = sql;
                    // ODBC binds "?" by position, so the parameter name given here is not matched
                    // against the SQL text.
                    cmd.Parameters.AddWithValue("ObjectId", objectId);

                    OdbcDataReader r = cmd.ExecuteReader();
                    if (r.HasRows)
                    {
                        r.Read();
                        // As in GetFile, the folder ID is the last selected column.
                        FolderIdentity folderId = new FolderIdentity(r.GetString(r.FieldCount - 1));
                        string hierarchyDisplay = string.Empty;

                        if (folderId.Id == RootId)
                        {
                            hierarchyDisplay = this.RepositoryConfiguration.Declaration.DisplayName;
                        }
                        else
                        {
                            string[] hierarchy = folderId.Id.Split(@"\".ToCharArray());
                            for (int i = 0; i < hierarchy.Length; i++)
                            {
                                string hierarchyLevel = hierarchy[i];
                                // Remove any NULLs
                                if (string.IsNullOrEmpty(hierarchyLevel))
                                    hierarchyLevel = RepositoryConfiguration.CustomConfiguration.HierarchyFolderMapping[i - 1].DefaultNull;

                                // Attempt to catch a Hierarchy Level called 'r'
                                if (hierarchyLevel == RootId)
                                    hierarchyLevel = RepositoryConfiguration.Declaration.DisplayName;

                                hierarchyDisplay += hierarchyLevel + @"\";
                            }

                            hierarchyDisplay = hierarchyDisplay.Remove(hierarchyDisplay.Length - 1);
                        }

                        // Build the folder information from the string id we got from the query.
                        FolderInfo folder = FolderInfo.CreatePlainFolder
                        (
                            RepositoryPath.ToFolder(hierarchyDisplay, folderId.GetFolderIdentities()),
                            hierarchyDisplay,
                            null
                        );
                        // This builds the row with OraRow rather than SqlRow, using the same
                        // folder built above.
                        row = OraRow.CreateFromReader(r, folder, RepositoryConfiguration.CustomConfiguration.OtherColumns);
                    }
                    else
                    {
                        throw new NotFoundException("The file with ID " + objectId + " was not found.");
                    }
                }

                conn.Close();
            }
            return row;
        }

        /// <summary>
        /// Renames a file.
        /// </summary>
        /// <param name="identity">Object identifier for the file.</param>
        /// <param name="fileId">File identifier for the file to rename.</param>
        /// <param name="newName">New name for the file.</param>
        /// <param name="newExtension">New extension for the file.</param>
        public void RenameFile(ObjectVersionIdentity identity, FileVersionIdentity fileId, string newName, string newExtension)
        {
            UpdatedObjectVersionDataResponse updatedObjVersion = new UpdatedObjectVersionDataResponse(identity, GetFile(identity.Id).ObjectVersionData);
            // The file name is not changed in the table. Only a history entry with the old and new
            // names is written.
            this.AddHistorySQL(identity.Id, "Old Name: " + updatedObjVersion.Result.ObjectVersionInfo.Name + ", New Name: " + newName, "ReName File");
        }


        /// <summary>
        /// Renames an object.
        /// </summary>
        /// <param name="identity">The identity of the object.</param>
        /// <param name="newName">The new name (including any file extension if applicable).</param>
        public void RenameObject(ObjectVersionIdentity identity, string newName)
        {
            UpdatedObjectVersionDataResponse updatedObjVersion = new UpdatedObjectVersionDataResponse(identity, GetFile(identity.Id).ObjectVersionData);
            // As with files, the table is not changed; a history entry records the old and new names.
            this.AddHistorySQL(identity.Id, "Old Name: " + updatedObjVersion.Result.ObjectVersionInfo.Name + ", New Name: " + newName, "ReName Object");
        }


        /// <summary>
        /// Add file History
        /// </summary>
        /// <param name="fID"></param>
        /// <param name="fName"></param>
        /// <returns></returns>
        public bool AddHistorySQL(string fID, string fName, string action)
        {
            try
            {
                // History is only written for SQL Server. For other database types nothing is
                // written, and the method still returns true.
                if (this.DataBaseType.ToUpper() == "SQLSERVER")
                {
                    using (var conn = new SqlConnection(ConnectionString))
                    {
                        conn.Open();

                        // The insert lists no column names, so MFUnmanagedObjectChanges must have
                        // exactly four columns in this order: id, name, action, date.
                        string sql = "INSERT INTO MFUnmanagedObjectChanges VALUES(@FileID,@FileName,@Action,@MDate)";
                        using (var cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = sql;
                            // The file id must be numeric. A non-numeric id makes Convert.ToInt32
                            // throw a FormatException, and an id outside the Int32 range throws an
                            // OverflowException.
                            cmd.Parameters.Add("@FileID", System.Data.SqlDbType.Int).Value = Convert.ToInt32(fID);
                            cmd.Parameters.Add("@FileName", System.Data.SqlDbType.NVarChar).Value = fName;
                            cmd.Parameters.Add("@Action", System.Data.SqlDbType.NVarChar).Value = action;
                            // The time is the server's local time, not UTC.
                            cmd.Parameters.Add("@MDate", System.Data.SqlDbType.DateTime).Value = DateTime.Now;
                            cmd.ExecuteNonQuery();
                        }
                        conn.Close();
                    }
                }
                return true;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Gets a file for download.
        /// </summary>
        /// <param name="objectId">ID of the file to download.</param>
        /// <returns></returns>
        public Stream DownloadFile(string objectId)
        {
            // The whole file content is buffered in memory. If the database type is neither
            // SQLSERVER nor ORACLE, the empty stream is returned.
            MemoryStream ms = new MemoryStream();
            if (this.DataBaseType.ToUpper() == "SQLSERVER")
            {
                using (var conn = new SqlConnection(ConnectionString))
                {
                    conn.Open();

                    string sql = string.Format
                    (
                        "SELECT {0} FROM {1}{2} WHERE {3}=@ObjectId",
                        FileContentColumn,
                        Schema,
                        TableName,
                        IdColumn
                    );

                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sql;
                        cmd.Parameters.AddWithValue("@ObjectId", objectId);
                        SqlDataReader r = cmd.ExecuteReader();
                        // When the id does not exist, NotFoundException is raised, as in GetFile.
                        if (!r.Read())
                            throw new NotFoundException("The file with ID " + objectId + " was not found.");
                        Stream s = r.GetStream(0);
                        s.CopyTo(ms);
                        // The stream is rewound so the caller reads the content from the start.
                        ms.Seek(0, SeekOrigin.Begin);
                    }

                    conn.Close();
                }
            }
            else if (DataBaseType.ToUpper() == "ORACLE")
            {
                using (var conn = new OdbcConnection())
                {
                    conn.ConnectionString = ConnectionString;
                    conn.Open();

                    string sql = string.Format
                    (
                        "SELECT {0} FROM {1} WHERE {2}=?",
                        FileContentColumn,
                        TableName,
                        IdColumn
                    );

                    // Only brackets are stripped here, because this statement has no concatenation
                    // to convert.
                    sql = sql.Replace("[", "").Replace("]", "");

                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sql;
                        cmd.Parameters.AddWithValue("ObjectId", objectId);
                        OdbcDataReader r = cmd.ExecuteReader();
                        if (!r.Read())
                            throw new NotFoundException("The file with ID " + objectId + " was not found.");
                        Stream s = r.GetStream(0);
                        s.CopyTo(ms);
                        ms.Seek(0, SeekOrigin.Begin);
                    }

                    conn.Close();
                }
            }
            return ms;
        }

        /// <summary>
        /// Gets the information for the root folder/hierarchy.
        /// </summary>
        /// <returns>The folder information.</returns>
        public FolderInfo GetRootFolder()
        {
            // The root folder info is static and shared by all repository instances.
            return RootFolder.Info;
        }

        /// <summary>
        /// Gets information about a folder.
        /// </summary>
        /// <param name="folderId">The identity of the folder, or null for the root folder.</param>
        /// <returns>The information.</returns>
        public FolderInfo GetFolderInfo(FolderIdentity folderId = null)
        {
            if (null == folderId)
                return GetFolderInfo(new FolderIdentity(RootId));

            else
            {
                FolderIdentity[] identities = folderId.GetFolderIdentities();
                // The display name is the last backslash-separated segment of the innermost
                // identity. For "r\North\Oslo" this is "Oslo".
                string name = identities.Last().Id.Split(@"\".ToCharArray()).Last();
                return FolderInfo.CreatePlainFolder(RepositoryPath.ToFolder(name, identities), name);
            }
        }

        /// <summary>
        /// Gets the contents of a folder.
        /// </summary>
        /// <param name="folderId">The identity of the folder, or null for the root folder.</param>
        /// <param name="folderContentsRequest">The request for the contents.</param>
        /// <param name="objectVersionRequest">The request for the object versions.</param>
        /// <param name="folderRequest">The request for the sub folders.</param>
        /// <returns>The folder contents.</returns>
        public FolderContents GetFolderContents(
            FolderIdentity folderId = null,
            FolderContentsRequest folderContentsRequest = null,
            ObjectVersionDataRequest objectVersionRequest = null,
            FolderDataRequest folderRequest = null)
        {
            if (null == folderId)
                return GetFolderContents(new FolderIdentity(RootId), folderContentsRequest, objectVersionRequest, folderRequest);

            else
            {
                FolderContents result = new FolderContents();
                // The first segment is the root marker. Each following segment is one hierarchy
                // level value.
                string[] hierarchy = folderId.Id.Split(@"\".ToCharArray());
                List<string> parameterValues = new List<string>();

                // If we are pointing to a file, expand the file properties 
                // We can verify this by checking to see if the hierarchy length is longer than the actual defined hierarchy list
                if (hierarchy.Length > RepositoryConfiguration.CustomConfiguration.HierarchyFolderMapping.Count)
                {
                    string col = string.Empty;
                    string select = this.DataBaseType.ToUpper() == "SQLSERVER" ? string.Format
                    (
                        "SELECT {0} FROM {1}{2}",
                        string.Join(",", GetSelectColumns().Select(c => c.GetEncodedName())),
                        Schema,
                        TableName
                    ) : string.Format
                    (
                        "SELECT {0} FROM {1}",
                        string.Join(",", GetSelectColumns().Select(c => c.GetEncodedName())),
                        TableName
                    );

                    // Starts at 1 to skip the root marker. Segment i filters on
                    // HierarchyFolderMapping[i - 1].
                    for (int i = 1; i < hierarchy.Length; i++)
                    {
                        SqlColumn colHeader = new SqlColumn(RepositoryConfiguration.CustomConfiguration.HierarchyFolderMapping[i - 1].ColumnName);
                        col = RepositoryConfiguration.CustomConfiguration.HierarchyFolderMapping[i - 1].DefaultNull;
                        select += i == 1 ? " WHERE " : " AND ";
                        // A segment equal to the level's DefaultNull text stands for a NULL
                        // column, so it is matched with IS NULL rather than by value.
                        if (col == hierarchy[i])
                            select += string.Format("{0} IS NULL", colHeader);
                        else
                        {
                            // SQL Server parameters are named @p0, @p1, ... using the current
                            // parameter count. ODBC uses positional "?" markers, so values must be
                            // added in the same order as the markers appear.
                            select += string.Format("{0} = {1}", colHeader, this.DataBaseType.ToUpper() == "SQLSERVER" ? "@p" + parameterValues.Count : "?");
                            parameterValues.Add(hierarchy[i]);
                        }
                    }

                    // Oracle does not accept bracketed identifiers, so they are removed for ODBC.
                    select = this.DataBaseType.ToUpper() == "SQLSERVER" ? select : select.Replace("[", "").Replace(@"]", "");

                    string hierarchyDisplay = string.Empty;
                    if (folderId.Id == RootId)
                    {
                        hierarchyDisplay = this.RepositoryConfiguration.Declaration.DisplayName;
                    }
                    else
                    {
                        string[] splitHierarchy = folderId.Id.Split(@"\".ToCharArray());
                        for (int i = 0; i < splitHierarchy.Length; i++)
                        {
                            string hierarchyLevel = splitHierarchy[i];
                            // Remove any NULLs
                            if (string.IsNullOrEmpty(hierarchyLevel))
                                hierarchyLevel = RepositoryConfiguration.CustomConfiguration.HierarchyFolderMapping[i - 1].DefaultNull;

                            // Attempt to catch a Hierarchy Level called 'r'
                            if (hierarchyLevel == RootId)
                                hierarchyLevel = RepositoryConfiguration.Declaration.DisplayName;

                            hierarchyDisplay += hierarchyLevel + @"\";
                        }

                        hierarchyDisplay = hierarchyDisplay.Remove(hierarchyDisplay.Length - 1);
                    }
                    // The folder for the listed objects is built from the same display path that
                    // GetFile builds.
                    FolderInfo folder = FolderInfo.CreatePlainFolder(RepositoryPath.ToFolder(hierarchyDisplay, folderId.GetFolderIdentities()), hierarchyDisplay);

                    if (this.DataBaseType.ToUpper() == "SQLSERVER")
                    {
                        using (var conn = new SqlConnection(this.ConnectionString))
                        {
                            conn.Open();

                            using (var cmd = conn.CreateCommand())
                            {
                                cmd.CommandText = select;
                                for (int p = 0; p < parameterValues.Count; p++)
                                    cmd.Parameters.AddWithValue("@p" + p, parameterValues[p]);
                                SqlDataReader r = cmd.ExecuteReader();
                                // An empty result leaves Objects empty rather than raising an
                                // error.
                                if (r.HasRows)
                                {
                                    while (r.Read())
                                    {
                                        result.Objects.Add(SqlRow.CreateFromReader(r, folder, RepositoryConfiguration.CustomConfiguration.OtherColumns).ObjectVersionData);
                                    }
                                }
                            }
                            conn.Close();
                        }
                    }
                    else if (DataBaseType.ToUpper() == "ORACLE")
                    {
                        using (var conn = new OdbcConnection())
                        {
                            conn.ConnectionString = ConnectionString;
                            conn.Open();

                            using (var cmd = conn.CreateCommand())
                            {
                                cmd.CommandText = select;
                                for (int p = 0; p < parameterValues.Count; p++)
                                    cmd.Parameters.AddWithValue("p" + p, parameterValues[p]);
                                OdbcDataReader r = cmd.ExecuteReader();
                                if (r.HasRows)
                                {
                                    while (r.Read())
                                    {
                                        result.Objects.Add(OraRow.CreateFromReader(r, folder, RepositoryConfiguration.CustomConfiguration.OtherColumns).ObjectVersionData);
                                    }
                                }
                            }
                            conn.Close();
                        }
                    }
                }

                // Else, identify child items of the last known hierarchy level.
                else
                {   // Due to an unidentifiable potential for deep hierarchies there is no guarantee the code coming from this else is proper

                    // Used to get the next level of hierarchy.
                    SqlColumn col = new SqlColumn(RepositoryConfiguration.CustomConfiguration.HierarchyFolderMapping[hierarchy.Length - 1].ColumnName);

                    // The parent's DefaultNull text is passed to the grouping so it can label NULL
                    // values.
                    string parent = string.Empty;
                    // DISTINCT returns one row per value of the next hierarchy column, and each
                    // value becomes a subfolder. A NULL value also gives one row.
                    string select = this.DataBaseType.ToUpper() == "SQLSERVER" ? string.Format("SELECT DISTINCT({0}) FROM {1}{2}", col, Schema, TableName) : string.Format("SELECT DISTINCT({0}) FROM {1}", col, TableName);

                    // At the root ("r", one segment), the next column is
                    // HierarchyFolderMapping[0], which is also where the DefaultNull text comes
                    // from. Deeper paths use the column at index hierarchy.Length - 1.
                    if (hierarchy.Length == 1)
                        parent = RepositoryConfiguration.CustomConfiguration.HierarchyFolderMapping[0].DefaultNull;

                    else
                        parent = RepositoryConfiguration.CustomConfiguration.HierarchyFolderMapping[hierarchy.Length - 1].DefaultNull;

                    // The filters on the levels above are built the same way as in the object
                    // listing.
                    for (int i = 1; i < hierarchy.Length; i++)
                    {
                        SqlColumn colHeader = new SqlColumn(RepositoryConfiguration.CustomConfiguration.HierarchyFolderMapping[i - 1].ColumnName);
                        string defaultNullValue = RepositoryConfiguration.CustomConfiguration.HierarchyFolderMapping[i - 1].DefaultNull;
                        select += i == 1 ? " WHERE " : " AND ";
                        if (defaultNullValue == hierarchy[i])
                            select += string.Format("{0} IS NULL", colHeader);
                        else
                        {
                            select += string.Format("{0} = {1}", colHeader, this.DataBaseType.ToUpper() == "SQLSERVER" ? "@p" + parameterValues.Count : "?");
                            parameterValues.Add(hierarchy[i]);
                        }
                    }

                    // For Oracle, brackets are stripped from the column and table names.
                    select = this.DataBaseType.ToUpper() == "SQLSERVER" ? select : select.Replace("[", "").Replace(@"]", "");

                    if (this.DataBaseType.ToUpper() == "SQLSERVER")
                    {
                        using (var conn = new SqlConnection(this.ConnectionString))
                        {
                            conn.Open();

                            using (var cmd = conn.CreateCommand())
                            {
                                cmd.CommandText = select;
                                for (int p = 0; p < parameterValues.Count; p++)
                                    cmd.Parameters.AddWithValue("@p" + p, parameterValues[p]);
                                SqlDataReader r = cmd.ExecuteReader();
                                if (r.HasRows)
                                {
                                    while (r.Read())
                                    {
                                        // Creates another level of folders depending on whats in the Hierarachy.
                                        result.Folders.Add(SqlGrouping.CreateFromReader(r, folderId, parent).FolderData);
                                    }
                                    r.Close();
                                }
                            }
                            conn.Close();
                        }
                    }
                    else if (DataBaseType.ToUpper() == "ORACLE")
                    {
                        using (var conn = new OdbcConnection())
                        {
                            conn.ConnectionString = ConnectionString;
                            conn.Open();

                            using (var cmd = conn.CreateCommand())
                            {
                                cmd.CommandText = select;
                                for (int p = 0; p < parameterValues.Count; p++)
                                    cmd.Parameters.AddWithValue("p" + p, parameterValues[p]);
                                OdbcDataReader r = cmd.ExecuteReader();
                                if (r.HasRows)
                                {
                                    while (r.Read())
                                    {
                                        // Creates another level of folders depending on whats in the Hierarachy.
                                        result.Folders.Add(OraGrouping.CreateFromReader(r, folderId, parent).FolderData);
                                    }
                                    r.Close();
                                }
                            }
                            conn.Close();
                        }
                    }
                }

                return result;
            }

        }
    }
}
