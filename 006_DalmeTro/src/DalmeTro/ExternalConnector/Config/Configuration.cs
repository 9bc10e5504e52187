using System.Collections.Generic;
using System.Data.Common;
using DalmeTro.ExternalConnector.SQLDatabase;

namespace DalmeTro.ExternalConnector.Config
{
    /// <summary>
    /// The administrator's configuration of the connector: the database, the table that holds the
    /// files, the columns shown as properties and the columns that form the folder levels.
    /// Credentials are not part of it; each session brings them.
    /// </summary>
    public class Configuration
    {
        public DataBaseConnectionConfiguration DataBaseConnection { get; set; } = new DataBaseConnectionConfiguration();

        public FileDataTableConfiguration FileDataTable { get; set; } = new FileDataTableConfiguration();

        /// <summary>Further columns, read in this order after the id, name and content columns; null means none.</summary>
        public List<PropertyMapping> OtherColumns { get; set; }

        /// <summary>The columns that form the folder levels, outermost first.</summary>
        public List<HierarchyFolderMapping> HierarchyFolderMapping { get; set; } = new List<HierarchyFolderMapping>();

        /// <summary>
        /// The connection string template: with SQLSERVER a SqlClient string, with ORACLE an ODBC
        /// string; "{username}" and "{password}" stand for the session's credentials.
        /// </summary>
        public string ConnectionString { get; set; }

        public string GetConnectionString() => ConnectionString;

        /// <summary>
        /// The template with the credentials in place of "{username}" and "{password}", each quoted
        /// by the connection-string rules of the database type (ODBC unless SQLSERVER), so that a
        /// ';' or '=' in them stays part of the value.
        /// </summary>
        public string GetConnectionString(string userName, string password)
        {
            var odbcRules = DataBaseConnection.DatabaseType?.ToUpper() != "SQLSERVER";
            return GetConnectionString().Replace("{username}", Quote(userName, odbcRules)).Replace("{password}", Quote(password, odbcRules));
        }

        private static string Quote(string value, bool odbcRules) =>
            new DbConnectionStringBuilder(odbcRules) { ["v"] = value ?? string.Empty }.ConnectionString.Substring("v=".Length);
    }

    public class DataBaseConnectionConfiguration
    {
        /// <summary>"SQLSERVER", or "ORACLE" for any database reached through ODBC.</summary>
        public string DatabaseType { get; set; }

        /// <summary>With SQLSERVER: "SQLSERVER" for a SQL login, anything else for integrated security.</summary>
        public string SqlserverAuthenticationType { get; set; }

        /// <summary>The SQL Server schema; empty means dbo.</summary>
        public string schema { get; set; }

        public SqlTable TableName { get; set; }
    }

    public class FileDataTableConfiguration
    {
        public SqlColumn IdColumn { get; set; }

        public SqlColumn NameColumn { get; set; }

        public SqlColumn FileContentColumn { get; set; }
    }

    /// <summary>A column whose value is shown as a property of the object.</summary>
    public class PropertyMapping
    {
        public string ColumnName { get; set; }
    }

    /// <summary>One folder level: its column, and the folder name that stands for NULL.</summary>
    public class HierarchyFolderMapping
    {
        public string ColumnName { get; set; }

        public string DefaultNull { get; set; }
    }
}
