// Stand-in for System.Data.SqlServerCe (SQL Server Compact, Windows-only and not served by any
// registry). Only the members QuaraVik calls are here; the work is handed on to SQLite through
// Mono.Data.Sqlite. SqlCeDialect translates the SQL CE statements SQLite reads differently.
using System.Collections.Generic;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Imitates the SQL Server Compact classes over an SQLite file: command text is translated,
    /// parameters are bound in order, and the whole result is copied into a reader before the
    /// command returns. A schema cache on the connection is dropped after statements that change
    /// tables. Unlike SQL CE, a command's Transaction and CommandTimeout are stored but never read
    /// here, so they have no effect on how it runs.
    /// </summary>
    public enum RepairOption { DeleteCorruptedRows, RecoverCorruptedRows }

    public class SqlCeException : Exception
    {
        public SqlCeException(string message, Exception inner) : base(message, inner) { }
    }

    public class SqlCeConnection : IDisposable
    {
        internal SqliteConnection Inner;
        SqlCeDialect.Schema _Schema;

        public string ConnectionString { get; set; }
        public ConnectionState State { get { return Inner == null ? ConnectionState.Closed : Inner.State; } }

        public void Open()
        {
            try
            {
                Inner = SqlCeDialect.OpenFile(SqlCeDialect.DataSource(ConnectionString), false);
                _Schema = null;
            }
            catch (SqliteException e) { throw new SqlCeException(e.Message, e); }
        }

        public void Close()
        {
            if (Inner != null) { Inner.Close(); Inner.Dispose(); Inner = null; }
        }

        public SqlCeTransaction BeginTransaction() { return new SqlCeTransaction(Inner.BeginTransaction()); }
        public void Dispose() { Close(); }

        /// <summary>Column types of the open file, read once and again after the schema changes.</summary>
        internal SqlCeDialect.Schema Schema
        {
            get { return _Schema ?? (_Schema = SqlCeDialect.ReadSchema(Inner)); }
            set { _Schema = value; }
        }
    }

    /// <summary>
    /// SQLite keeps one transaction per connection, so every command on the connection runs in it
    /// while it is open, whether or not the command names it.
    /// </summary>
    public class SqlCeTransaction : IDisposable
    {
        readonly SqliteTransaction _Inner;
        internal SqlCeTransaction(SqliteTransaction inner) { _Inner = inner; }
        public void Commit() { _Inner.Commit(); }
        public void Rollback() { _Inner.Rollback(); }
        public void Dispose() { _Inner.Dispose(); }
    }

    public class SqlCeParameter
    {
        internal readonly object Value;
        /// <summary>
        /// The name argument is dropped, unlike SQL CE, where a parameter keeps its ParameterName.
        /// </summary>
        public SqlCeParameter(string name, object value) { Value = value; }
    }

    /// <summary>Parameters are bound by position, whatever their names.</summary>
    public class SqlCeParameterCollection
    {
        internal readonly List<SqlCeParameter> Items = new List<SqlCeParameter>();
        public SqlCeParameter Add(SqlCeParameter parameter) { Items.Add(parameter); return parameter; }
        public SqlCeParameter AddWithValue(string name, object value) { return Add(new SqlCeParameter(name, value)); }
        public void Clear() { Items.Clear(); }
    }

    public class SqlCeCommand : IDisposable
    {
        public SqlCeCommand() { CommandType = CommandType.Text; Parameters = new SqlCeParameterCollection(); }
        public SqlCeCommand(string commandText, SqlCeConnection connection) : this() { CommandText = commandText; Connection = connection; }
        public SqlCeConnection Connection { get; set; }
        public string CommandText { get; set; }
        public CommandType CommandType { get; set; }
        public int CommandTimeout { get; set; }
        public SqlCeTransaction Transaction { get; set; }
        public SqlCeParameterCollection Parameters { get; private set; }

        SqlCeDialect.Statement Translate()
        {
            if (Connection == null || Connection.Inner == null)
                throw new InvalidOperationException("The command needs an open connection.");
            return SqlCeDialect.Translate(CommandText, Connection.Schema);
        }

        SqliteCommand Prepare(SqlCeDialect.Statement statement)
        {
            SqliteCommand cmd = Connection.Inner.CreateCommand();
            cmd.CommandText = statement.Sql;
            List<SqlCeParameter> items = Parameters.Items;
            for (int i = 0; i < items.Count; i++)
                cmd.Parameters.Add(new SqliteParameter { Value = SqlCeDialect.BindValue(items[i].Value, statement.IsDateParameter(i)) });
            return cmd;
        }

        public int ExecuteNonQuery()
        {
            try
            {
                SqlCeDialect.Statement statement = Translate();
                int rows;
                using (SqliteCommand cmd = Prepare(statement)) rows = cmd.ExecuteNonQuery();
                if (statement.Followup != null)
                    using (SqliteCommand cmd = Connection.Inner.CreateCommand())
                    {
                        cmd.CommandText = statement.Followup;
                        cmd.ExecuteNonQuery();
                    }
                if (statement.ChangesSchema) Connection.Schema = null;
                return rows;
            }
            catch (SqliteException e) { throw new SqlCeException(e.Message, e); }
        }

        /// <summary>Null when the query gives no row, as in SQL CE.</summary>
        public object ExecuteScalar()
        {
            using (SqlCeDataReader reader = ExecuteReader())
                return reader.Read() ? reader[0] : null;
        }

        public SqlCeDataReader ExecuteReader()
        {
            try
            {
                SqlCeDialect.Statement statement = Translate();
                using (SqliteCommand cmd = Prepare(statement))
                using (SqliteDataReader reader = cmd.ExecuteReader())
                    return new SqlCeDataReader(reader, statement);
            }
            catch (SqliteException e) { throw new SqlCeException(e.Message, e); }
        }

        public void Dispose() { }
    }

    /// <summary>
    /// Holds the whole result, read when the command runs, so an open reader keeps no lock on the
    /// file and other connections can write meanwhile.
    /// </summary>
    public class SqlCeDataReader : IDisposable
    {
        readonly string[] _Names;
        readonly Type[] _Types;
        readonly List<object[]> _Rows = new List<object[]>();
        int _Row = -1;

        internal SqlCeDataReader(SqliteDataReader reader, SqlCeDialect.Statement statement)
        {
            _Names = new string[reader.FieldCount];
            _Types = new Type[reader.FieldCount];
            for (int i = 0; i < _Names.Length; i++)
            {
                _Names[i] = reader.GetName(i);
                _Types[i] = SqlCeDialect.TypeOf(reader.GetDataTypeName(i)) ?? statement.ColumnType(i);
            }
            while (reader.Read())
            {
                object[] values = new object[_Names.Length];
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = SqlCeDialect.ReadValue(reader.GetValue(i), _Types[i]);
                    if (_Types[i] == null && values[i] != DBNull.Value) _Types[i] = values[i].GetType();
                }
                _Rows.Add(values);
            }
        }

        public bool Read() { return !IsClosed && ++_Row < _Rows.Count; }
        public bool IsClosed { get; private set; }
        public int FieldCount { get { return _Names.Length; } }
        public string GetName(int ordinal) { return _Names[ordinal]; }
        public Type GetFieldType(int ordinal) { return _Types[ordinal] ?? typeof(object); }
        public object this[int ordinal] { get { return _Rows[_Row][ordinal]; } }

        public object this[string name]
        {
            get
            {
                for (int i = 0; i < _Names.Length; i++)
                    if (string.Equals(_Names[i], name, StringComparison.OrdinalIgnoreCase)) return this[i];
                throw new IndexOutOfRangeException(name);
            }
        }

        public void Close() { IsClosed = true; }
        public void Dispose() { Close(); }
    }

    public class SqlCeDataAdapter : IDisposable
    {
        readonly SqlCeCommand _Command;
        public SqlCeDataAdapter(SqlCeCommand command) { _Command = command; }

        public int Fill(DataSet dataSet)
        {
            using (SqlCeDataReader reader = _Command.ExecuteReader())
            {
                DataTable table = new DataTable("Table");
                for (int i = 0; i < reader.FieldCount; i++)
                    table.Columns.Add(reader.GetName(i), reader.GetFieldType(i));
                object[] values = new object[reader.FieldCount];
                while (reader.Read())
                {
                    for (int i = 0; i < values.Length; i++) values[i] = reader[i];
                    table.Rows.Add(values);
                }
                dataSet.Tables.Add(table);
                return table.Rows.Count;
            }
        }

        public void Dispose() { }
    }

    /// <summary>
    /// The file operations of SQL CE done the SQLite way: VACUUM INTO for Compact, VACUUM for
    /// Shrink, integrity_check for Verify, and a copy of every readable row for Repair.
    /// </summary>
    public class SqlCeEngine : IDisposable
    {
        public SqlCeEngine() { }
        public SqlCeEngine(string connectionString) { LocalConnectionString = connectionString; }
        public string LocalConnectionString { get; set; }

        public void CreateDatabase()
        {
            string file = SqlCeDialect.DataSource(LocalConnectionString);
            if (File.Exists(file)) throw new SqlCeException("The database file already exists. " + file, null);
            SqlCeDialect.OpenFile(file, true).Dispose();
        }

        public void Compact(string destConnectionString)
        {
            // SQL CE compacts the source file in place when the destination string is null or
            // empty. This stub has no such case: it always passes the string to NewFile and writes
            // a new file with VACUUM INTO.
            string dest = NewFile(destConnectionString);
            Run(connection => SqlCeDialect.Execute(connection, "VACUUM INTO " + SqlCeDialect.Quote(dest)));
        }

        public void Shrink() { Run(connection => SqlCeDialect.Execute(connection, "VACUUM")); }

        public bool Verify()
        {
            using (SqliteConnection connection = SqlCeDialect.OpenFile(SqlCeDialect.DataSource(LocalConnectionString), false))
            using (SqliteCommand cmd = new SqliteCommand("PRAGMA integrity_check", connection))
            {
                try { return "ok".Equals(cmd.ExecuteScalar()); }
                catch (SqliteException) { return false; }
            }
        }

        /// <summary>Both options keep every row that can still be read and leave out the rest.</summary>
        public void Repair(string destConnectionString, RepairOption option)
        {
            string dest = NewFile(destConnectionString);
            Run(connection => SqlCeDialect.CopyReadableRows(connection, dest));
        }

        public void Dispose() { }

        string NewFile(string connectionString)
        {
            string file = SqlCeDialect.DataSource(connectionString);
            if (File.Exists(file)) throw new SqlCeException("The destination database file already exists. " + file, null);
            return file;
        }

        void Run(Action<SqliteConnection> work)
        {
            using (SqliteConnection connection = SqlCeDialect.OpenFile(SqlCeDialect.DataSource(LocalConnectionString), false))
            {
                try { work(connection); }
                catch (SqliteException e) { throw new SqlCeException(e.Message, e); }
            }
        }
    }
}
