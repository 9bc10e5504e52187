namespace DalmeTro.ExternalConnector.SQLDatabase
{
    /// <summary>A column name, written as a bracket-quoted identifier.</summary>
    public class SqlColumn
    {
        public SqlColumn(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public static implicit operator SqlColumn(string name) => new SqlColumn(name);

        public string GetEncodedName() => ToString();

        public override string ToString() => "[" + Name.Replace("]", "]]") + "]";
    }

    /// <summary>A table name without schema, written as a bracket-quoted identifier.</summary>
    public class SqlTable
    {
        public SqlTable(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public static implicit operator SqlTable(string name) => new SqlTable(name);

        public override string ToString() => "[" + Name.Replace("]", "]]") + "]";
    }
}
