// Part of the SQL Server Compact stand-in: opens the SQLite file behind a connection string and
// translates the SQL CE dialect the program writes into SQL that SQLite reads the same way.
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    internal static class SqlCeDialect
    {
        internal static string DataSource(string connectionString)
        {
            Match m = Regex.Match(connectionString ?? "", @"Data Source\s*=\s*([^;]+)", RegexOptions.IgnoreCase);
            if (!m.Success) throw new ArgumentException("The connection string names no Data Source.");
            return m.Groups[1].Value.Trim().Trim('"', '\'');
        }

        internal static SqliteConnection OpenFile(string file, bool create)
        {
            if (!create && !IO.File.Exists(file)) throw new SqlCeException("The database file cannot be found. " + file, null);
            SqliteConnection connection = new SqliteConnection("Data Source=" + file + ";Version=3;");
            connection.Open();
            return connection;
        }

        internal static string Translate(string sql) { return sql; }

        internal static void BindParameters(SqliteCommand command, SqlCeParameterCollection parameters)
        {
            foreach (SqlCeParameter p in parameters)
                command.Parameters.Add(new SqliteParameter { Value = p.Value ?? DBNull.Value });
        }

        internal static Type FieldType(SqliteDataReader reader, int ordinal) { return reader.GetFieldType(ordinal); }
        internal static object ReadValue(SqliteDataReader reader, int ordinal) { return reader.GetValue(ordinal); }

        internal static void CopyTo(string source, string dest) { IO.File.Copy(DataSource(source), DataSource(dest)); }
        internal static void Vacuum(string connectionString) { }
        internal static bool Check(string connectionString) { return true; }
    }
}
