/*
 * Opens sessions against an external SQL Server or Oracle database for the host's
 * external-repository framework. The connection describes itself to the host through an icon,
 * connection info, one basic authentication option and an empty terminology. Open reads the user
 * name and password from the authentication data and builds a connection string from the
 * configured database type. For SQL Server and Oracle it then makes a test connection with that
 * string before handing the configuration and credentials to a new SQLRepositorySession. Any
 * exception raised while connecting leaves Open without a session.
 */
using CyviRel.Extensibility.Authentication;
using CyviRel.Extensibility.ExternalRepositories;
using CyviRel.Extensibility.ExternalRepositories.Exceptions;
using CyviRel.Extensibility.Framework.ExternalRepositories;
using CyviRel.Extensibility.Search.Handling;
using CyviRel.Extensibility.Terminologies;
using System;
using CyviRel.Extensibility.Tasks;
using DalmeTro.ExternalConnector.SQLDatabase.SqlHelpers;
using CyviRel.Extensibility.Framework.Terminologies;
using DalmeTro.ExternalConnector.Config;
using DalmeTro.ExternalConnector.SQLDatabase.OracleHelper;

namespace DalmeTro.ExternalConnector.SQLDatabase
{
    class SQLRepositoryConnection : RepositoryConnection<RepositoryConnectorConfiguration<Configuration>>
    {
        /// <summary>
        /// Shared by GetConnectionIcon and GetConnectionInfo, so the icon registered with the host
        /// and the icon the connection info refers to stay linked; both must use the same value.
        /// </summary>
        private const string ConnectorIconId = "SQLDatabaseConnector";
        private bool hasConfigurationErrors = false;
        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="parameters">The connection parameters.</param>
        public SQLRepositoryConnection(RepositoryConnectionParameters<RepositoryConnectorConfiguration<Configuration>> parameters)
            : base(parameters)
        {
        }


        /// <inheritdoc/>
        public override RepositoryIcon GetConnectionIcon()
        {
            var icon = Properties.Resources.DummyIcon;
            return new RepositoryIcon(ConnectorIconId, icon);
        }

        /// <inheritdoc/>
        public override ConnectionInfo GetConnectionInfo()
        {
            var connectionInfo = new ConnectionInfo(
                externalRepositoryClass: "r",
                iconId: ConnectorIconId);
            // Tells the host that this connector can supply indexing information for its items.
            connectionInfo.IndexingCapabilities.SupportsIndexingInfo = true;
            return connectionInfo;
        }

        /// <inheritdoc/>
        public override AuthenticationInfoCollection GetSupportedAuthentications(AuthenticationReason reason)
        {
            // The same single option is returned whatever authentication reason is passed in.
            var authenticationCollection = new AuthenticationInfoCollection();

            // Dummy authentication.
            authenticationCollection.Add(
                new AuthenticationInfo(
                    "MFiles.AuthenticationProviders.Basic",
                    "BasicFakeConnectorAuthentication"));

            return authenticationCollection;

        }

        /// <inheritdoc/>
        public override ITerminology GetTerminology(AuthenticationData authenticationData)
        {
            // Use no terminology for this connector.
            return new TerminologyRaw(enabledCultures: null);
        }


        /// <inheritdoc/>
        public override IRepositorySession Open(RepositorySessionInformation sessionInformation)
        {
            // Both values are read by key, so the authentication data must carry entries named
            // username and password before a session can be opened.
            var UserName = sessionInformation.AuthenticationData.Data["username"];
            var Password = sessionInformation.AuthenticationData.Data["password"];
            string DatabaseConnectionString = string.Empty;

            // The type is upper-cased before comparison, so "oracle" and "Oracle" both match; any
            // other value leaves the connection string empty.
            switch (Configuration.CustomConfiguration.DataBaseConnection.DatabaseType.ToUpper())
            {
                case "SQLSERVER":
                    // When the SQL Server authentication type is "SQLSERVER", the user's
                    // credentials go into the connection string; any other value uses the overload
                    // that takes no credentials.
                    DatabaseConnectionString = Configuration.CustomConfiguration.DataBaseConnection.SqlserverAuthenticationType.ToUpper() == "SQLSERVER" ? Configuration.CustomConfiguration.GetConnectionString(UserName, Password) : Configuration.CustomConfiguration.GetConnectionString();
                    break;
                case "ORACLE":
                    // Oracle connection strings are always built with the supplied user name and
                    // password.
                    DatabaseConnectionString = Configuration.CustomConfiguration.GetConnectionString(UserName, Password);
                    break;
            }


            try
            {
                if (Configuration.CustomConfiguration.DataBaseConnection.DatabaseType.ToUpper() == "SQLSERVER")
                {
                    // The test connection runs before any session exists, so if Connect throws,
                    // the exception leaves Open and no session is created.
                    SqlConnect sqlServerConnection = new SqlConnect();
                   sqlServerConnection.Connect(DatabaseConnectionString);
                    return new SQLRepositorySession(Configuration, sessionInformation, UserName, Password);
                }
                else if (Configuration.CustomConfiguration.DataBaseConnection.DatabaseType.ToUpper() == "ORACLE")
                {
                    OraConnect oracleConnection = new OraConnect();
                    oracleConnection.Connect(DatabaseConnectionString);
                    return new SQLRepositorySession(Configuration, sessionInformation, UserName, Password);
                }
                else
                {
                    // For any other database type no test connection is attempted, yet a session
                    // is still returned.
                    return new SQLRepositorySession(Configuration, sessionInformation, UserName, Password);
                }
            }
            catch (Exception)
            {
                throw;
            }
            }
    }
}
