// Stand-in for System.Data.SqlServerCe (SQL Server Compact, Windows-only and not served by any
// registry). Only the members QuaraVik calls are here; the work is handed on to SQLite through
// Mono.Data.Sqlite. SqlCeDialect translates the SQL CE statements SQLite reads differently.
using System.Collections;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public enum RepairOption { DeleteCorruptedRows, RecoverCorruptedRows }

    public class SqlCeException : Exception
    {
        public SqlCeException(string message, Exception inner) : base(message, inner) { }
    }

    public class SqlCeConnection : IDisposable
    {
        internal SqliteConnection Inner;
        public SqlCeConnection() { }
        public SqlCeConnection(string connectionString) { ConnectionString = connectionString; }
        public string ConnectionString { get; set; }
        public ConnectionState State { get { return Inner == null ? ConnectionState.Closed : Inner.State; } }

        public void Open()
        {
            try
            {
                Inner = SqlCeDialect.OpenFile(SqlCeDialect.DataSource(ConnectionString), false);
            }
            catch (Exception e) { throw new SqlCeException(e.Message, e); }
        }

        public void Close()
        {
            if (Inner != null) { Inner.Close(); Inner.Dispose(); Inner = null; }
        }

        public SqlCeTransaction BeginTransaction() { return new SqlCeTransaction(Inner.BeginTransaction()); }
        public void Dispose() { Close(); }
    }

    public class SqlCeTransaction : IDisposable
    {
        internal SqliteTransaction Inner;
        internal SqlCeTransaction(SqliteTransaction inner) { Inner = inner; }
        public void Commit() { Inner.Commit(); }
        public void Rollback() { Inner.Rollback(); }
        public void Dispose() { Inner.Dispose(); }
    }

    public class SqlCeParameter
    {
        public SqlCeParameter() { }
        public SqlCeParameter(string name, object value) { ParameterName = name; Value = value; }
        public string ParameterName { get; set; }
        public object Value { get; set; }
    }

    public class SqlCeParameterCollection : IEnumerable
    {
        readonly ArrayList _List = new ArrayList();
        public SqlCeParameter Add(SqlCeParameter parameter) { _List.Add(parameter); return parameter; }
        public SqlCeParameter AddWithValue(string name, object value) { return Add(new SqlCeParameter(name, value)); }
        public void Clear() { _List.Clear(); }
        public int Count { get { return _List.Count; } }
        public SqlCeParameter this[int index] { get { return (SqlCeParameter)_List[index]; } }
        public IEnumerator GetEnumerator() { return _List.GetEnumerator(); }
    }

    public class SqlCeCommand : IDisposable
    {
        public SqlCeCommand() { CommandType = CommandType.Text; }
        public SqlCeCommand(string commandText, SqlCeConnection connection) : this() { CommandText = commandText; Connection = connection; }
        public SqlCeConnection Connection { get; set; }
        public string CommandText { get; set; }
        public CommandType CommandType { get; set; }
        public int CommandTimeout { get; set; }
        public SqlCeTransaction Transaction { get; set; }
        public SqlCeParameterCollection Parameters { get; } = new SqlCeParameterCollection();

        internal SqliteCommand Prepare()
        {
            SqliteCommand cmd = Connection.Inner.CreateCommand();
            cmd.CommandText = SqlCeDialect.Translate(CommandText);
            if (Transaction != null) cmd.Transaction = Transaction.Inner;
            SqlCeDialect.BindParameters(cmd, Parameters);
            return cmd;
        }

        public int ExecuteNonQuery()
        {
            try { using (SqliteCommand cmd = Prepare()) return cmd.ExecuteNonQuery(); }
            catch (SqliteException e) { throw new SqlCeException(e.Message, e); }
        }

        public object ExecuteScalar()
        {
            try
            {
                using (SqlCeDataReader reader = ExecuteReader())
                    return reader.Read() && reader.FieldCount > 0 ? reader.GetValue(0) : null;
            }
            catch (SqliteException e) { throw new SqlCeException(e.Message, e); }
        }

        public SqlCeDataReader ExecuteReader()
        {
            try { return new SqlCeDataReader(Prepare()); }
            catch (SqliteException e) { throw new SqlCeException(e.Message, e); }
        }

        public void Dispose() { }
    }

    public class SqlCeDataReader : IDisposable
    {
        readonly SqliteCommand _Command;
        readonly SqliteDataReader _Reader;

        internal SqlCeDataReader(SqliteCommand command)
        {
            _Command = command;
            _Reader = command.ExecuteReader();
        }

        public bool Read() { return _Reader.Read(); }
        public int FieldCount { get { return _Reader.FieldCount; } }
        public bool IsClosed { get { return _Reader.IsClosed; } }
        public string GetName(int ordinal) { return _Reader.GetName(ordinal); }
        public int GetOrdinal(string name) { return _Reader.GetOrdinal(name); }
        public Type GetFieldType(int ordinal) { return SqlCeDialect.FieldType(_Reader, ordinal); }
        public object GetValue(int ordinal) { return SqlCeDialect.ReadValue(_Reader, ordinal); }
        public object this[int ordinal] { get { return GetValue(ordinal); } }
        public object this[string name] { get { return GetValue(_Reader.GetOrdinal(name)); } }

        public void Close()
        {
            if (!_Reader.IsClosed) _Reader.Close();
            _Command.Dispose();
        }

        public void Dispose() { Close(); }
    }

    public class SqlCeDataAdapter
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
                    for (int i = 0; i < values.Length; i++) values[i] = reader.GetValue(i);
                    table.Rows.Add(values);
                }
                dataSet.Tables.Add(table);
                return table.Rows.Count;
            }
        }
    }

    public class SqlCeEngine : IDisposable
    {
        public SqlCeEngine() { }
        public SqlCeEngine(string connectionString) { LocalConnectionString = connectionString; }
        public string LocalConnectionString { get; set; }

        public void CreateDatabase()
        {
            string file = SqlCeDialect.DataSource(LocalConnectionString);
            if (IO.File.Exists(file)) throw new SqlCeException("The database file already exists. " + file, null);
            SqlCeDialect.OpenFile(file, true).Dispose();
        }

        public void Compact(string destConnectionString) { SqlCeDialect.CopyTo(LocalConnectionString, destConnectionString); }
        public void Shrink() { SqlCeDialect.Vacuum(LocalConnectionString); }
        public bool Verify() { return SqlCeDialect.Check(LocalConnectionString); }
        public void Repair(string destConnectionString, RepairOption option) { SqlCeDialect.CopyTo(LocalConnectionString, destConnectionString); }
        public void Dispose() { }
    }
}
