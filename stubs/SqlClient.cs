// Stand-in for SQL Server's System.Data.SqlClient: the program was written for SQL Server, which
// cannot run here. These types carry only the members the code calls and hand every call on to
// SQLite through Mono.Data.Sqlite. The T-SQL forms the code uses are mapped on the way:
// isnull(a,b), charindex('x',col), SELECT TOP n; an integer scalar (count(*)) comes back as int.
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlClient
{
    public class SqlConnection : IDisposable
    {
        internal readonly SqliteConnection inner;

        public SqlConnection(string connectionString) { inner = new SqliteConnection(connectionString); }

        public ConnectionState State { get { return inner.State; } }
        public void Open() { inner.Open(); }
        public void Close() { inner.Close(); }
        public void Dispose() { inner.Dispose(); }
        public SqlTransaction BeginTransaction() { return new SqlTransaction(inner.BeginTransaction()); }
    }

    public class SqlTransaction
    {
        internal readonly SqliteTransaction inner;

        internal SqlTransaction(SqliteTransaction transaction) { inner = transaction; }

        public void Commit() { inner.Commit(); }
        public void Rollback() { inner.Rollback(); }
    }

    public class SqlParameter
    {
        internal readonly SqliteParameter inner;

        public SqlParameter(string parameterName, object value) { inner = new SqliteParameter(parameterName, value); }

        public object Value { get { return inner.Value; } set { inner.Value = value; } }
    }

    public class SqlParameterCollection
    {
        private readonly SqliteParameterCollection inner;

        internal SqlParameterCollection(SqliteParameterCollection parameters) { inner = parameters; }

        public SqlParameter AddWithValue(string parameterName, object value)
        {
            return Add(new SqlParameter(parameterName, value));
        }

        public SqlParameter Add(SqlParameter parameter)
        {
            inner.Add(parameter.inner);
            return parameter;
        }

        public void AddRange(SqlParameter[] values)
        {
            foreach (SqlParameter p in values) Add(p);
        }

        public void Clear() { inner.Clear(); }
    }

    public class SqlCommand : IDisposable
    {
        internal readonly SqliteCommand inner;
        private SqlConnection connection;
        private SqlTransaction transaction;

        public SqlCommand() : this(new SqliteCommand()) { }
        public SqlCommand(string cmdText, SqlConnection connection) : this() { CommandText = cmdText; Connection = connection; }
        public SqlCommand(string cmdText, SqlConnection connection, SqlTransaction transaction) : this(cmdText, connection) { Transaction = transaction; }

        internal SqlCommand(SqliteCommand command)
        {
            inner = command;
            Parameters = new SqlParameterCollection(command.Parameters);
        }

        public SqlParameterCollection Parameters { get; private set; }

        public string CommandText
        {
            get { return inner.CommandText; }
            // Reading CommandText back returns the rewritten SQLite text, whereas SqlClient
            // returns exactly the text that was set.
            set { inner.CommandText = 转换(value); }
        }

        public SqlConnection Connection
        {
            get { return connection; }
            set { connection = value; inner.Connection = value == null ? null : value.inner; }
        }

        public SqlTransaction Transaction
        {
            get { return transaction; }
            set { transaction = value; inner.Transaction = value == null ? null : value.inner; }
        }

        public int ExecuteNonQuery() { return inner.ExecuteNonQuery(); }

        public object ExecuteScalar()
        {
            object value = inner.ExecuteScalar();
            // Any long within int range is narrowed, including values from 64-bit columns, which
            // SqlClient returns as long.
            if (value is long && (long)value >= int.MinValue && (long)value <= int.MaxValue) return (int)(long)value;
            return value;
        }

        public void Dispose() { inner.Dispose(); }

        // T-SQL -> SQLite, for the forms the program uses
        internal static string 转换(string sql)
        {
            if (sql == null) return null;
            sql = Regex.Replace(sql, @"\bisnull\s*\(", "ifnull(", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bcharindex\s*\(\s*('(?:[^']|'')*')\s*,\s*([^)]+)\)", "instr($2,$1)", RegexOptions.IgnoreCase);
            Match top = Regex.Match(sql, @"^\s*select\s+top\s+(\d+)\s", RegexOptions.IgnoreCase);
            if (top.Success)
            {
                sql = "SELECT " + sql.Substring(top.Length) + " LIMIT " + top.Groups[1].Value;
            }
            return sql;
        }
    }

    public class SqlDataAdapter
    {
        internal readonly SqliteDataAdapter inner = new SqliteDataAdapter();
        private SqlCommand selectCommand, insertCommand, updateCommand, deleteCommand;

        public SqlDataAdapter() { }
        public SqlDataAdapter(string selectCommandText, SqlConnection selectConnection)
        {
            SelectCommand = new SqlCommand(selectCommandText, selectConnection);
        }

        public SqlCommand SelectCommand
        {
            get { return selectCommand; }
            set { selectCommand = value; inner.SelectCommand = value == null ? null : value.inner; }
        }

        public SqlCommand InsertCommand
        {
            get { return insertCommand; }
            set { insertCommand = value; inner.InsertCommand = value == null ? null : value.inner; }
        }

        public SqlCommand UpdateCommand
        {
            get { return updateCommand; }
            set { updateCommand = value; inner.UpdateCommand = value == null ? null : value.inner; }
        }

        public SqlCommand DeleteCommand
        {
            get { return deleteCommand; }
            set { deleteCommand = value; inner.DeleteCommand = value == null ? null : value.inner; }
        }

        public int Fill(DataTable dataTable) { return inner.Fill(dataTable); }
        public int Fill(int startRecord, int maxRecords, params DataTable[] dataTables) { return inner.Fill(startRecord, maxRecords, dataTables); }
        public DataTable FillSchema(DataTable dataTable, SchemaType schemaType) { return inner.FillSchema(dataTable, schemaType); }
        public int Update(DataTable dataTable) { return inner.Update(dataTable); }
    }

    public class SqlCommandBuilder
    {
        private readonly SqliteCommandBuilder inner;

        public SqlCommandBuilder() { inner = new SqliteCommandBuilder(); }
        // rows are found by their key alone: SQLite compares dates as text, so matching every
        // original value (SQL Server's way) would miss rows whose dates were written in another form
        public SqlCommandBuilder(SqlDataAdapter adapter) { inner = new SqliteCommandBuilder(adapter.inner) { ConflictOption = ConflictOption.OverwriteChanges }; }

        public string QuoteIdentifier(string unquotedIdentifier) { return inner.QuoteIdentifier(unquotedIdentifier); }
        public SqlCommand GetInsertCommand() { return new SqlCommand(inner.GetInsertCommand()); }
        public SqlCommand GetUpdateCommand() { return new SqlCommand(inner.GetUpdateCommand()); }
        public SqlCommand GetDeleteCommand() { return new SqlCommand(inner.GetDeleteCommand()); }
    }
}
