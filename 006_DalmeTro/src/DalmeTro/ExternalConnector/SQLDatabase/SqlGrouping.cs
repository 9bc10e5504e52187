using System;
using System.Data;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Globalization;
using CyviRel.Extensibility.ExternalRepositories;
using DalmeTro.ExternalConnector.SQLDatabase.ExtensionMethods;

namespace DalmeTro.ExternalConnector.SQLDatabase
{
    /// <summary>
    /// A folder of one hierarchy level, made from a DISTINCT value of the level's column; NULL is
    /// shown as the level's DefaultNull text.
    /// </summary>
    public class SqlGrouping
    {
        public FolderInfo Info { get; set; }

        public FolderData FolderData { get; private set; }

        public static SqlGrouping CreateFromReader(SqlDataReader reader, FolderIdentity parent, string defaultNull) =>
            Fill(new SqlGrouping(), reader, parent, defaultNull);

        protected static T Fill<T>(T grouping, IDataRecord reader, FolderIdentity parent, string defaultNull) where T : SqlGrouping
        {
            var segment = reader.IsDBNull(0) ? defaultNull : Convert.ToString(reader.GetValue(0), CultureInfo.InvariantCulture);
            var id = new FolderIdentity(parent.Id + @"\" + segment);
            grouping.Info = FolderInfo.CreatePlainFolder(RepositoryPath.ToFolder(segment, id.GetFolderIdentities()), segment);
            grouping.FolderData = new FolderData(id) { FolderInfo = grouping.Info };
            return grouping;
        }
    }

    /// <summary>The same as SqlGrouping over ODBC.</summary>
    public class OraGrouping : SqlGrouping
    {
        public static OraGrouping CreateFromReader(OdbcDataReader reader, FolderIdentity parent, string defaultNull) =>
            Fill(new OraGrouping(), reader, parent, defaultNull);
    }
}

namespace DalmeTro.ExternalConnector.SQLDatabase.ExtensionMethods
{
    using System.Linq;

    public static class FolderIdentityExtensionMethods
    {
        /// <summary>The identities from the root to the folder itself: r\North gives r and r\North.</summary>
        public static FolderIdentity[] GetFolderIdentities(this FolderIdentity folderId)
        {
            var segments = folderId.Id.Split('\\');
            return Enumerable.Range(1, segments.Length)
                .Select(n => new FolderIdentity(string.Join(@"\", segments.Take(n))))
                .ToArray();
        }
    }
}
