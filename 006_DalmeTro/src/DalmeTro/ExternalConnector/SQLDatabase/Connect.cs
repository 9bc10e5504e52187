using System.Data.Odbc;
using System.Data.SqlClient;

namespace DalmeTro.ExternalConnector.SQLDatabase.SqlHelpers
{
    /// <summary>Checks the login and the connection to SQL Server by opening a connection.</summary>
    public class SqlConnect
    {
        public void Connect(string connectionString)
        {
            using (var connection = new SqlConnection(connectionString))
                connection.Open();
        }
    }
}

namespace DalmeTro.ExternalConnector.SQLDatabase.OracleHelper
{
    /// <summary>Checks the login and the connection through ODBC by opening a connection.</summary>
    public class OraConnect
    {
        public void Connect(string connectionString)
        {
            using (var connection = new OdbcConnection(connectionString))
                connection.Open();
        }
    }
}
