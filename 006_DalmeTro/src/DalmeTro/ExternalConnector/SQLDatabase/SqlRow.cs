using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Globalization;
using CyviRel.Extensibility.ExternalRepositories;
using DalmeTro.ExternalConnector.Config;

namespace DalmeTro.ExternalConnector.SQLDatabase
{
    /// <summary>
    /// An object built from one row: column 0 is the id, 1 the name, 2 the file content and the
    /// other columns follow from 3 in configuration order.
    /// </summary>
    public class SqlRow
    {
        /// <summary>The object type of every object of the repository.</summary>
        public const string ObjectType = "file";

        protected SqlRow(ObjectVersionData objectVersionData)
        {
            ObjectVersionData = objectVersionData;
        }

        public ObjectVersionData ObjectVersionData { get; }

        public static SqlRow CreateFromReader(SqlDataReader reader, FolderInfo folder, List<PropertyMapping> otherColumns) =>
            new SqlRow(Read(reader, folder, otherColumns));

        /// <summary>Reads by fixed index and type-agnostically, so any id type and long columns work.</summary>
        protected static ObjectVersionData Read(IDataRecord reader, FolderInfo folder, List<PropertyMapping> otherColumns)
        {
            var id = Convert.ToString(reader.GetValue(0), CultureInfo.InvariantCulture);
            var identity = ObjectVersionIdentity.Latest(ObjectType, id);
            var data = new ObjectVersionData(identity)
            {
                ObjectVersionInfo = new ObjectVersionInfo(
                    identity,
                    reader.IsDBNull(1) ? string.Empty : Convert.ToString(reader.GetValue(1), CultureInfo.InvariantCulture),
                    new[] { new ObjectFileInfo(FileVersionIdentity.Latest(id)) },
                    false),
                Location = folder
            };
            for (var j = 0; j < (otherColumns?.Count ?? 0); j++)
                data.Properties[otherColumns[j].ColumnName] = reader.IsDBNull(3 + j) ? null : reader.GetValue(3 + j);
            return data;
        }
    }

    /// <summary>The same as SqlRow over ODBC.</summary>
    public class OraRow : SqlRow
    {
        private OraRow(ObjectVersionData objectVersionData)
            : base(objectVersionData)
        {
        }

        public static OraRow CreateFromReader(OdbcDataReader reader, FolderInfo folder, List<PropertyMapping> otherColumns) =>
            new OraRow(Read(reader, folder, otherColumns));
    }
}
