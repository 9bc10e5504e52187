/*
 * Integration tests of the SQL repository connector against a live database reached through ODBC.
 * xUnit builds the ConnectorDatabase fixture once for the test class, and it recreates a four-row
 * table before any test runs. Each test instance then maps the id, name and content columns, one
 * extra "author" property and two hierarchy columns, and creates a connection from the entry
 * point. Sessions are opened by logging in with the fixture's credentials and are cast to the
 * folder, object and controller interfaces to check browsing, object data, downloads, crawling and
 * access against the seeded rows.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using CyviRel.Extensibility.Authentication;
using CyviRel.Extensibility.ExternalRepositories;
using CyviRel.Extensibility.Framework.ExternalRepositories;
using CyviRel.Extensibility.Hosting.ExternalRepositories;
using DalmeTro.ExternalConnector.Config;
using DalmeTro.ExternalConnector.SQLDatabase;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A table in PostgreSQL, reached through ODBC; the connection string template comes from
    /// DALMETRO_TEST_ODBC and the credentials from DALMETRO_TEST_USER and DALMETRO_TEST_PASSWORD.
    /// </summary>
    public class ConnectorDatabase
    {
        /// <summary>
        /// The template holds {username} and {password} placeholders. The fixture fills them in
        /// itself, but the connector configuration gets the template unfilled, so the credentials
        /// the connector uses come from the login given at Open.
        /// </summary>
        public static readonly string Template = Environment.GetEnvironmentVariable("DALMETRO_TEST_ODBC") ??
            "Driver={PostgreSQL Unicode};Server=localhost;Port=5432;Database=cyvirel_test;Uid={username};Pwd={password};";
        public static readonly string User = Environment.GetEnvironmentVariable("DALMETRO_TEST_USER") ?? "cyvirel";
        public static readonly string Password = Environment.GetEnvironmentVariable("DALMETRO_TEST_PASSWORD") ?? "cyvirel";

        public ConnectorDatabase()
        {
            // The fixture connects directly rather than through the connector, so it must
            // substitute the credentials itself.
            using (var connection = new OdbcConnection(Template.Replace("{username}", User).Replace("{password}", Password)))
            {
                connection.Open();
                // Drop, create and insert run in that order, so every run starts from the same
                // rows whatever a previous run left. Row 3 has a NULL author and city, and row 4
                // has a NULL region and binary content; these NULLs produce the default-null
                // folders tested below.
                foreach (var sql in new[]
                {
                    "DROP TABLE IF EXISTS connector_test",
                    "CREATE TABLE connector_test (id integer PRIMARY KEY, name varchar(200), content bytea, author varchar(100), region varchar(50), city varchar(50))",
                    "INSERT INTO connector_test VALUES (1, 'a.txt', convert_to('alpha', 'UTF8'), 'Ann', 'North', 'Oslo'), " +
                    "(2, 'b.txt', convert_to('beta', 'UTF8'), 'Bob', 'North', 'Oslo'), (3, 'c.txt', convert_to('gamma', 'UTF8'), NULL, 'North', NULL), " +
                    "(4, 'd.bin', decode('00ff10', 'hex'), 'Eve', NULL, 'Bergen')"
                })
                    using (var command = new OdbcCommand(sql, connection))
                        command.ExecuteNonQuery();
            }
        }
    }

    /// <summary>
    /// IClassFixture makes xUnit create ConnectorDatabase before the first test and pass the same
    /// instance to every test's constructor, while this class is built anew for each test.
    /// </summary>
    public class ConnectorTests : IClassFixture<ConnectorDatabase>
    {
        private readonly SQLRepositoryConnectorEntryPoint entryPoint = new SQLRepositoryConnectorEntryPoint();
        private readonly RepositoryConnectorDeclaration declaration = new RepositoryConnectorDeclaration("Test files", new AclOptions(NamedAclUsage.NotUsed));
        private readonly IRepositoryConnection connection;

        public ConnectorTests(ConnectorDatabase database)
        {
            // The hierarchy mappings are listed in order, region then city, so browsing gives two
            // folder levels. DefaultNull names the folder for NULL cells: row 3 (North, NULL city)
            // lands in r\North\(no city), and row 4 (NULL region, Bergen) lands in
            // r\(none)\Bergen.
            var configuration = new Configuration
            {
                ConnectionString = ConnectorDatabase.Template,
                DataBaseConnection = { DatabaseType = "ORACLE", TableName = new SqlTable("connector_test") },
                FileDataTable = { IdColumn = new SqlColumn("id"), NameColumn = new SqlColumn("name"), FileContentColumn = new SqlColumn("content") },
                OtherColumns = new List<PropertyMapping> { new PropertyMapping { ColumnName = "author" } },
                HierarchyFolderMapping =
                {
                    new HierarchyFolderMapping { ColumnName = "region", DefaultNull = "(none)" },
                    new HierarchyFolderMapping { ColumnName = "city", DefaultNull = "(no city)" }
                }
            };
            connection = entryPoint.CreateConnection(new RepositoryConnectionParameters<RepositoryConnectorConfiguration<Configuration>>(
                new RepositoryConnectorConfiguration<Configuration>(declaration, configuration)));
        }

        /// <summary>
        /// Builds login data with the fixture's user name and the given password, for an internal
        /// user with id 1. Open and the crawlers all take this.
        /// </summary>
        private RepositorySessionInformation Login(string password)
        {
            var auth = new AuthenticationData();
            auth.Data["username"] = ConnectorDatabase.User;
            auth.Data["password"] = password;
            return new HostRepositorySessionInformation(auth, AuthenticationReason.UserLogin, null, new HostCyviRelUserInfo(CyviRelUserType.Internal, 1));
        }

        private IRepositorySession Open() => connection.Open(Login(ConnectorDatabase.Password));

        /// <summary>
        /// Assumes the session also implements IFolderSource; the other request arguments are left
        /// null.
        /// </summary>
        private static FolderContents List(IRepositorySession session, string folderId) =>
            ((IFolderSource)session).GetFolderContents(new FolderIdentity(folderId), null, null, null);

        [Fact]
        public void TheConnectionDescribesItselfAndOpensASession()
        {
            Assert.True(connection.GetConnectionInfo().IndexingCapabilities.SupportsIndexingInfo);
            Assert.NotEmpty(connection.GetConnectionIcon().Icon);
            Assert.Equal("BasicFakeConnectorAuthentication", Assert.Single(connection.GetSupportedAuthentications(AuthenticationReason.UserLogin)).Id);
            Assert.NotNull(connection.GetTerminology(null));
            Assert.NotNull(Open());
        }

        [Fact]
        public void AWrongPasswordFailsOpen()
        {
            // A wrong password is not wrapped: the driver's OdbcException reaches the caller, with
            // the database's own authentication message.
            var e = Assert.Throws<OdbcException>(() => connection.Open(Login("wrong-" + ConnectorDatabase.Password)));
            Assert.Contains("password authentication failed for user \"" + ConnectorDatabase.User + "\"", e.Message);
            // A trailing semicolon appended to the right password must also fail to open.
            Assert.Throws<OdbcException>(() => connection.Open(Login(ConnectorDatabase.Password + ";")));
        }

        [Fact]
        public void BrowsingGivesOneFolderLevelPerHierarchyColumnWithNullUnderDefaultNull()
        {
            var session = Open();

            // "r" is the root folder id. It holds only region folders, and child ids append the
            // folder name after a backslash. Results are sorted before comparing because their
            // order is not fixed.
            var regions = List(session, "r");
            Assert.Empty(regions.Objects);
            Assert.Equal(new[] { @"r\(none)", @"r\North" }, regions.Folders.Select(f => f.Identity.Id).OrderBy(i => i));
            Assert.Equal(new[] { "(none)", "North" }, regions.Folders.Select(f => f.FolderInfo.Name).OrderBy(n => n));

            var cities = List(session, @"r\North");
            Assert.Equal(new[] { @"r\North\(no city)", @"r\North\Oslo" }, cities.Folders.Select(f => f.Identity.Id).OrderBy(i => i));

            var oslo = List(session, @"r\North\Oslo");
            Assert.Empty(oslo.Folders);
            Assert.Equal(new[] { "a.txt", "b.txt" }, oslo.Objects.Select(o => o.ObjectVersionInfo.Name).OrderBy(n => n));
            // Row 3's NULL city puts it in the "(no city)" folder beside Oslo.
            Assert.Equal("c.txt", Assert.Single(List(session, @"r\North\(no city)").Objects).ObjectVersionInfo.Name);
            Assert.Equal("d.bin", Assert.Single(List(session, @"r\(none)\Bergen").Objects).ObjectVersionInfo.Name);
            // A folder built from a region/city pair that no row has comes back empty rather than
            // failing; the Oslo rows all have region North.
            Assert.Empty(List(session, @"r\(none)\Oslo").Objects);

            var folders = (IFolderSource)session;
            // Asks for folder info and permissions only. The name is the last path segment, and
            // the permission list comes back empty.
            var data = folders.GetFolderData(new[] { new FolderIdentity(@"r\North\Oslo") },
                new HostFolderDataRequest(declaration).SetFolderInfoRequest(RequestPartUsage.Requested).SetPermissionsRequest(RequestPartUsage.Requested)).Single().FolderData;
            Assert.Equal("Oslo", data.FolderInfo.Name);
            Assert.Empty(data.Permissions);
            // With no part requested, FolderInfo is null rather than filled.
            Assert.Null(folders.GetFolderData(new[] { new FolderIdentity("r") }, new HostFolderDataRequest(declaration)).Single().FolderData.FolderInfo);
            var location = folders.GetFoldersAsLocations(new[] { new FolderIdentity(@"r\North\Oslo") }).Single();
            // The location path lists each ancestor from the root down, ending with the folder
            // itself.
            Assert.Equal(new[] { "r", @"r\North", @"r\North\Oslo" }, location.Path.Folders.Select(f => f.Id));
        }

        [Fact]
        public void ObjectDataComesBackPerIdWithUnknownIdsAsItemNotFound()
        {
            var objects = (IObjectSource)Open();
            // Responses come back in request order, one per id. Id 404 matches no row, so it
            // yields an ItemNotFound error entry instead of an exception.
            var responses = objects.GetObjectData(new[] { ObjectVersionIdentity.Latest(SqlRow.ObjectType, "1"), ObjectVersionIdentity.Latest(SqlRow.ObjectType, "404") }, null).ToList();

            Assert.Equal("a.txt", responses[0].Result.ObjectVersionInfo.Name);
            // Extra properties are keyed by their column name.
            Assert.Equal("Ann", responses[0].Result.Properties["author"]);
            // The object's location is the folder built from its region and city values.
            Assert.Equal(@"r\North\Oslo", responses[0].Result.Location.Identity.Id);
            Assert.Equal(ErrorType.ItemNotFound, responses[1].Error.ErrorType);

            // Row 4's content is bytea 00 ff 10. The download must return exactly those bytes, and
            // its file id equals the row id.
            var file = objects.DownloadFile(new ObjectIdentity(SqlRow.ObjectType, "4"), FileVersionIdentity.Latest("4"), null);
            var bytes = new MemoryStream();
            file.Content.CopyTo(bytes);
            Assert.Equal(new byte[] { 0x00, 0xff, 0x10 }, bytes.ToArray());
            Assert.Equal("4", file.FileIdentity.Id);
        }

        [Fact]
        public void ObjectOperationsAndRenamesGiveTheObjectBack()
        {
            var controller = (IObjectController)Open();
            var ids = new[] { ObjectVersionIdentity.Latest(SqlRow.ObjectType, "2") };

            // CheckOut returns the object, yet VerifyCheckedOut then reports false. The rename
            // returns the object under its old name, so the name in the database stays "b.txt".
            Assert.Equal("b.txt", controller.CheckOut(ids, false, null).Results.Single().Result.ObjectVersionInfo.Name);
            Assert.False(controller.VerifyCheckedOut(ids));
            Assert.Equal("b.txt", controller.RenameObject(ids[0], "renamed.txt", null).ObjectVersionInfo.Name);
        }

        [Fact]
        public void TheFullCrawlReturnsEveryObjectInOneBatch()
        {
            using (var crawler = entryPoint.CreateFullCrawler(connection, Login(ConnectorDatabase.Password)))
            {
                crawler.MoveToFirstPosition();
                Assert.True(crawler.HasMoreObjects);
                // A batch size of 2 is asked for, yet all four ids come back in that one batch and
                // HasMoreObjects turns false.
                Assert.Equal(new[] { "1", "2", "3", "4" }, crawler.GetNextBatch(2).NewAndModifiedObjects.Select(o => o.Id).OrderBy(i => i));
                Assert.False(crawler.HasMoreObjects);
            }
            // The delta crawler is created, but moving it to the latest position throws
            // NotSupportedException.
            Assert.Throws<NotSupportedException>(() => entryPoint.CreateDeltaCrawler(connection, Login(ConnectorDatabase.Password)).MoveToLatestPosition());
        }

        [Fact]
        public void EveryoneMaySeeAndReadEveryObject()
        {
            var session = Open();
            var ids = new[] { ObjectVersionIdentity.Latest(SqlRow.ObjectType, "2") };
            var objects = (IObjectSource)session;

            // The visibility result hands back the very identity instance that was passed in.
            Assert.Same(ids[0], objects.GetVersionVisibilityToUser(ids).Single().Visible);
            Assert.True(objects.GetFileReadAccessForUser(new[] { new ObjectFileVersionIdentity(ids[0], FileVersionIdentity.Latest("2")) }).Single().ReadAllowed);
            // The current user's display name is a fixed value, whatever the login was.
            Assert.Equal("Dummy User", session.GetCurrentUserData(new HostUserDataRequest()).UserInfo.DisplayName);
        }
    }
}
