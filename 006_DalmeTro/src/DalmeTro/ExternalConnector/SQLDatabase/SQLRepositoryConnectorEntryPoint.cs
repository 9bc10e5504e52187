using CyviRel.Extensibility.ExternalRepositories;
using CyviRel.Extensibility.Framework.ExternalRepositories;
using DalmeTro.ExternalConnector.Config;

namespace DalmeTro.ExternalConnector.SQLDatabase
{
    /// <summary>
    /// The class the server creates when it loads the connector: it declares the connector and
    /// creates its connections and crawlers.
    /// </summary>
    public class SQLRepositoryConnectorEntryPoint : IRepositoryConnectorEntryPoint<Configuration>
    {
        public RepositoryConnectorDeclaration GetDeclaration() =>
            new RepositoryConnectorDeclaration("SQL Database", new AclOptions(NamedAclUsage.NotUsed));

        public IRepositoryConnection CreateConnection(RepositoryConnectionParameters<RepositoryConnectorConfiguration<Configuration>> parameters) =>
            new SQLRepositoryConnection(parameters);

        public IFullCrawler CreateFullCrawler(IRepositoryConnection connection, RepositorySessionInformation sessionInformation) =>
            new FullCrawler((SQLRepositoryConnection)connection, sessionInformation);

        /// <summary>Delta crawling is not supported: every member of the crawler says so.</summary>
        public IDeltaCrawler CreateDeltaCrawler(IRepositoryConnection connection, RepositorySessionInformation sessionInformation) =>
            new UpdatedConnector.DeltaCrawler(sessionInformation);
    }
}
