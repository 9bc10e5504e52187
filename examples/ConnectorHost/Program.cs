/*
 * Acts as the platform's server for the SQL connector and prints what each step returns. The JSON
 * file supplies a display name and a Configuration section, and from them the entry point creates
 * a connection. That connection is opened as a session with the command-line credentials. The
 * session then serves as a folder source and an object source: a recursive walk from the root
 * collects object identities, which are fetched as data, downloaded as files and checked for
 * visibility and read access. Last, the full crawler and the delta crawler run on the same
 * connection.
 */
using System;
using System.IO;
using System.Linq;
using CyviRel.Extensibility.Authentication;
using CyviRel.Extensibility.ExternalRepositories;
using CyviRel.Extensibility.Framework.ExternalRepositories;
using CyviRel.Extensibility.Hosting.ExternalRepositories;
using DalmeTro.ExternalConnector.Config;
using DalmeTro.ExternalConnector.SQLDatabase;
using Newtonsoft.Json.Linq;

namespace ConnectorHost
{
    /// <summary>
    /// Plays the platform's server for the SQL connector: creates the connection from a JSON
    /// configuration, opens a session with the credentials given, browses, fetches data and
    /// files, answers access questions and runs the full crawl.
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            // Exit codes: 2 for wrong usage, 1 when the session can't be opened, 0 when every step
            // ran.
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: ConnectorHost <configuration.json> <username> <password>");
                return 2;
            }

            var file = JObject.Parse(File.ReadAllText(args[0]));
            var entryPoint = new SQLRepositoryConnectorEntryPoint();
            // The display name comes from the JSON file, but the ACL options are taken from the
            // connector's own declaration.
            var declaration = new RepositoryConnectorDeclaration((string)file["DisplayName"], entryPoint.GetDeclaration().AclOptions);
            // The Configuration section is deserialized with Newtonsoft.Json, so its properties
            // map by name onto the Configuration class, such as DataBaseConnection, FileDataTable
            // and HierarchyFolderMapping.
            var configuration = new RepositoryConnectorConfiguration<Configuration>(declaration, file["Configuration"].ToObject<Configuration>());
            var connection = entryPoint.CreateConnection(new RepositoryConnectionParameters<RepositoryConnectorConfiguration<Configuration>>(configuration));

            var info = connection.GetConnectionInfo();
            Console.WriteLine($"connection: class {info.ExternalRepositoryClass}, icon {info.IconId} ({connection.GetConnectionIcon().Icon.Length} bytes), indexing info {info.IndexingCapabilities.SupportsIndexingInfo}");
            foreach (var authentication in connection.GetSupportedAuthentications(AuthenticationReason.UserLogin))
                Console.WriteLine($"authentication: {authentication.ProviderId} / {authentication.Id}");
            Console.WriteLine($"terminology: {connection.GetTerminology(null).GetType().Name}");

            // The credentials travel in the authentication data under the keys "username" and
            // "password"; any exception from Open is printed and ends the program with exit code
            // 1.
            var authData = new AuthenticationData();
            authData.Data["username"] = args[1];
            authData.Data["password"] = args[2];
            var sessionInformation = new HostRepositorySessionInformation(authData, AuthenticationReason.UserLogin, null, new HostCyviRelUserInfo(CyviRelUserType.Internal, 1));
            IRepositorySession session;
            try
            {
                session = connection.Open(sessionInformation);
            }
            catch (Exception e)
            {
                Console.WriteLine("open failed: " + e.Message);
                return 1;
            }
            // Both casts throw InvalidCastException unless the session object implements both
            // interfaces.
            var folders = (IFolderSource)session;
            var objects = (IObjectSource)session;
            Console.WriteLine($"current user: {session.GetCurrentUserData(new HostUserDataRequest().SetUserInfo(RequestPartUsage.Requested)).UserInfo.DisplayName}");

            // Objects are asked only for their object info, and folders for folder info and
            // permissions; the same two requests serve the walk, the object fetch and the
            // download.
            var objectRequest = new HostObjectVersionDataRequest(declaration, null, null).SetObjectInfoRequest(RequestPartUsage.Requested);
            var folderRequest = new HostFolderDataRequest(declaration).SetFolderInfoRequest(RequestPartUsage.Requested).SetPermissionsRequest(RequestPartUsage.Requested);
            var found = new System.Collections.Generic.List<ObjectVersionIdentity>();
            // Walk fills found in depth-first order, starting at the repository root.
            Walk(folders, new FolderIdentity(SqlRepository.RootId), 0, objectRequest, folderRequest, found);

            // One fixed identity is appended to those found. Each response is printed either as
            // its error or as its name, folder path and properties, so both kinds of response can
            // appear in the output.
            var ids = found.Concat(new[] { ObjectVersionIdentity.Latest(SqlRow.ObjectType, "999999") }).ToList();
            foreach (var response in objects.GetObjectData(ids, objectRequest))
            {
                if (response.Error != null)
                    Console.WriteLine($"object {response.Identity.Id}: {response.Error.ErrorType} ({response.Error.Message})");
                else
                    Console.WriteLine($"object {response.Identity.Id}: '{response.Result.ObjectVersionInfo.Name}' in {string.Join(" > ", response.Result.Location.Path.Folders.Select(f => f.Id))}, " +
                                      string.Join(", ", response.Result.Properties.Select(p => $"{p.Key}={p.Value}")));
            }

            foreach (var id in found)
            {
                // The file identity is built from the object id, matching SqlRow, which gives each
                // object one file with the same id. Take(8) keeps the hex preview short and also
                // works for files under 8 bytes.
                var content = objects.DownloadFile(id.ObjectIdentity, FileVersionIdentity.Latest(id.Id), objectRequest.ObjectVersionInfo);
                var bytes = new MemoryStream();
                content.Content.CopyTo(bytes);
                Console.WriteLine($"file {id.Id}: {bytes.Length} bytes, starts {BitConverter.ToString(bytes.ToArray().Take(8).ToArray())}");
            }

            // An object counts as visible when its Visible value is not null, and as readable when
            // ReadAllowed is true for its latest file version.
            var visible = objects.GetVersionVisibilityToUser(found).Count(v => v.Visible != null);
            var readable = objects.GetFileReadAccessForUser(found.Select(id => new ObjectFileVersionIdentity(id, FileVersionIdentity.Latest(id.Id))).ToList()).Count(r => r.ReadAllowed);
            Console.WriteLine($"visible: {visible} of {found.Count}, readable: {readable} of {found.Count}");
            // Folder identities are backslash-joined paths under the root id, as SqlGrouping
            // builds them, so this asks for the folder of the values North, then Oslo, in the
            // first two hierarchy levels.
            foreach (var location in folders.GetFoldersAsLocations(new[] { new FolderIdentity(SqlRepository.RootId + @"\North\Oslo") }))
                Console.WriteLine($"location: {location.Name} at {string.Join(" > ", location.Path.Folders.Select(f => f.Id))}");

            // The using block disposes the crawler. MoveToFirstPosition comes before the first
            // batch, and batches of at most 100 objects are read until HasMoreObjects is false.
            using (var crawler = entryPoint.CreateFullCrawler(connection, sessionInformation))
            {
                crawler.MoveToFirstPosition();
                while (crawler.HasMoreObjects)
                    Console.WriteLine("crawl batch: " + string.Join(", ", crawler.GetNextBatch(100).NewAndModifiedObjects.Select(o => o.Id)));
            }
            // Reading HasMoreObjects is only a probe: the delta crawler throws
            // NotSupportedException, which is reported, while any other exception is not caught.
            var delta = entryPoint.CreateDeltaCrawler(connection, sessionInformation);
            try { var unused = delta.HasMoreObjects; }
            catch (NotSupportedException) { Console.WriteLine("delta crawl: not supported"); }
            return 0;
        }

        /// <summary>
        /// Prints the folder's name indented by two spaces per level and then its objects one level
        /// deeper, adding their identities to found. It then recurses into each subfolder.
        /// </summary>
        private static void Walk(IFolderSource folders, FolderIdentity folder, int depth, HostObjectVersionDataRequest objectRequest, HostFolderDataRequest folderRequest, System.Collections.Generic.List<ObjectVersionIdentity> found)
        {
            // Single throws unless exactly one response comes back for the one folder asked for.
            var data = folders.GetFolderData(new[] { folder }, folderRequest).Single().FolderData;
            Console.WriteLine($"{new string(' ', depth * 2)}[{data.FolderInfo.Name}] {folder.Id}");
            var contents = folders.GetFolderContents(folder, new HostFolderContentsRequest(null), objectRequest, folderRequest);
            foreach (var item in contents.Objects)
            {
                Console.WriteLine($"{new string(' ', depth * 2 + 2)}{item.ObjectVersionInfo.Name} (id {item.Identity.Id})");
                found.Add(item.Identity);
            }
            foreach (var child in contents.Folders)
                Walk(folders, child.Identity, depth + 1, objectRequest, folderRequest, found);
        }
    }
}
