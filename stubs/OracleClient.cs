// Stand-in for System.Data.OracleClient (Oracle's ADO.NET client).
// No Oracle server can be had here: every call is handed on to Npgsql against PostgreSQL,
// which stands in for the Oracle server. Only the members the project calls are here, and they
// behave as Oracle's client does where the project relies on it:
//  - column and parameter names come back in upper case;
//  - the reader's Get* methods convert NUMBER-like values (int, long, float, decimal from numeric);
//  - a stored procedure X_PKG.Proc is the PostgreSQL function x_pkg.proc, called in named notation;
//    Output and InputOutput values are read back from the function's result row (column of the same name);
//  - a Cursor output parameter gives the rows of the refcursor the function returns
//    (FETCH ALL inside the caller's transaction, or inside one opened just for the call);
//  - `ALTER SESSION SET name = value` is kept as a setting of the connection, not sent.
// The rows a reader gives are buffered, so the underlying Npgsql reader is closed at once.

using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;

namespace System.Data.OracleClient
{
    public enum OracleType
    {
        Char = 3,
        Cursor = 5,
        DateTime = 6,
        Number = 13,
        Timestamp = 18,
        VarChar = 22,
        Int32 = 28,
        Float = 29,
        Double = 30
    }

    public sealed class OracleConnection : IDisposable
    {
        private readonly NpgsqlConnection m_oConn;
        private readonly Hashtable m_htSession = new Hashtable(StringComparer.OrdinalIgnoreCase);
        internal OracleTransaction m_oTransaction;

        public OracleConnection(string connectionString)
        {
            m_oConn = new NpgsqlConnection(connectionString);
        }

        public string ConnectionString
        {
            get { return m_oConn.ConnectionString; }
            set { m_oConn.ConnectionString = value; }
        }

        public ConnectionState State
        {
            get { return m_oConn.State; }
        }

        /// <summary>Settings made by ALTER SESSION SET name = value (name in upper case).</summary>
        internal Hashtable SessionSettings
        {
            get { return m_htSession; }
        }

        internal NpgsqlConnection NpgsqlConnection
        {
            get { return m_oConn; }
        }

        public void Open()
        {
            m_oConn.Open();
        }

        public void Close()
        {
            // as with Oracle, a transaction still pending is rolled back
            m_oTransaction = null;
            m_oConn.Close();
        }

        public void Dispose()
        {
            Close();
            m_oConn.Dispose();
        }

        public OracleTransaction BeginTransaction()
        {
            if (m_oConn.State != ConnectionState.Open)
                throw new InvalidOperationException("Connection must be open.");
            if (m_oTransaction != null)
                throw new InvalidOperationException("OracleConnection does not support parallel transactions.");
            m_oTransaction = new OracleTransaction(this, m_oConn.BeginTransaction());
            return m_oTransaction;
        }
    }

    public sealed class OracleTransaction : IDisposable
    {
        private readonly OracleConnection m_oConn;
        private NpgsqlTransaction m_oTran;

        internal OracleTransaction(OracleConnection conn, NpgsqlTransaction tran)
        {
            m_oConn = conn;
            m_oTran = tran;
        }

        public OracleConnection Connection
        {
            get { return m_oConn; }
        }

        internal NpgsqlTransaction NpgsqlTransaction
        {
            get { return m_oTran; }
        }

        public void Commit()
        {
            if (m_oTran == null)
                throw new InvalidOperationException("The transaction has already been committed or rolled back.");
            m_oTran.Commit();
            Finish();
        }

        public void Rollback()
        {
            if (m_oTran == null)
                throw new InvalidOperationException("The transaction has already been committed or rolled back.");
            m_oTran.Rollback();
            Finish();
        }

        public void Dispose()
        {
            if (m_oTran != null && m_oConn.State == ConnectionState.Open)
                Rollback();
        }

        private void Finish()
        {
            m_oTran.Dispose();
            m_oTran = null;
            if (m_oConn.m_oTransaction == this)
                m_oConn.m_oTransaction = null;
        }
    }

    public sealed class OracleParameter
    {
        private string m_strName = string.Empty;
        private object m_oValue;
        private ParameterDirection m_eDirection = ParameterDirection.Input;
        private DbType m_eDbType = DbType.AnsiString;
        private OracleType m_eOracleType = OracleType.VarChar;
        private bool m_bTypeSet;
        // PostgreSQL type of the argument, as DeriveParameters found it (null when unknown)
        internal string m_strPgType;

        public OracleParameter()
        {
        }

        public OracleParameter(string name, object value)
        {
            m_strName = name;
            m_oValue = value;
        }

        public string ParameterName
        {
            get { return m_strName; }
            set { m_strName = value; }
        }

        public object Value
        {
            get { return m_oValue; }
            set { m_oValue = value; }
        }

        public ParameterDirection Direction
        {
            get { return m_eDirection; }
            set { m_eDirection = value; }
        }

        public OracleType OracleType
        {
            get { return m_eOracleType; }
            set { m_eOracleType = value; m_bTypeSet = true; }
        }

        public DbType DbType
        {
            get { return m_eDbType; }
            set { m_eDbType = value; }
        }

        /// <summary>Lower-case name without a ':' or '@' prefix: the PostgreSQL argument/column name.</summary>
        internal string PgName
        {
            get { return (m_strName ?? string.Empty).TrimStart(':', '@').ToLowerInvariant(); }
        }

        internal bool IsInput
        {
            get { return m_eDirection == ParameterDirection.Input || m_eDirection == ParameterDirection.InputOutput; }
        }

        internal bool IsOutput
        {
            get { return m_eDirection != ParameterDirection.Input; }
        }

        internal bool IsCursor
        {
            get { return m_bTypeSet && m_eOracleType == OracleType.Cursor; }
        }

        /// <summary>The value converted to the declared type, as Oracle's client binds it.</summary>
        internal object BindValue()
        {
            object val = m_oValue;
            if (val == null || val is DBNull)
                return DBNull.Value;
            if (val is Enum)
                val = Convert.ToInt32(val, CultureInfo.InvariantCulture);
            else if (val is bool)
                val = (bool)val ? 1 : 0;
            else if (val is char)
                val = val.ToString();
            if (!m_bTypeSet)
                return val;
            switch (m_eOracleType)
            {
                case OracleType.Number:
                    if (val is float || val is double)
                        return Convert.ToDecimal(val, CultureInfo.InvariantCulture);
                    if (val is string)
                        return decimal.Parse((string)val, CultureInfo.InvariantCulture);
                    return val;
                case OracleType.Int32:
                    return Convert.ToInt32(val, CultureInfo.InvariantCulture);
                case OracleType.Float:
                case OracleType.Double:
                    return Convert.ToDouble(val, CultureInfo.InvariantCulture);
                case OracleType.VarChar:
                case OracleType.Char:
                    return Convert.ToString(val, CultureInfo.InvariantCulture);
                case OracleType.DateTime:
                case OracleType.Timestamp:
                    return Convert.ToDateTime(val, CultureInfo.InvariantCulture);
                default:
                    return val;
            }
        }
    }

    public sealed class OracleParameterCollection : IEnumerable
    {
        private readonly ArrayList m_lstItems = new ArrayList();

        public int Count
        {
            get { return m_lstItems.Count; }
        }

        public OracleParameter this[int index]
        {
            get { return (OracleParameter)m_lstItems[index]; }
        }

        public OracleParameter this[string name]
        {
            get
            {
                foreach (OracleParameter p in m_lstItems)
                    if (string.Equals(p.ParameterName, name, StringComparison.OrdinalIgnoreCase))
                        return p;
                throw new IndexOutOfRangeException("No parameter named " + name);
            }
        }

        public OracleParameter Add(OracleParameter value)
        {
            m_lstItems.Add(value);
            return value;
        }

        public void Clear()
        {
            m_lstItems.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return m_lstItems.GetEnumerator();
        }
    }

    public sealed class OracleCommand : IDisposable
    {
        private static readonly Regex s_reAlterSession = new Regex(
            @"^\s*ALTER\s+SESSION\s+SET\s+(\w+)\s*=\s*(.*?)\s*;?\s*$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);

        private readonly OracleParameterCollection m_oParams = new OracleParameterCollection();

        public OracleCommand()
        {
            CommandType = CommandType.Text;
        }

        public OracleCommand(string commandText) : this()
        {
            CommandText = commandText;
        }

        public OracleCommand(string commandText, OracleConnection connection) : this(commandText)
        {
            Connection = connection;
        }

        public OracleConnection Connection { get; set; }

        public OracleTransaction Transaction { get; set; }

        public string CommandText { get; set; }

        public CommandType CommandType { get; set; }

        public OracleParameterCollection Parameters
        {
            get { return m_oParams; }
        }

        /// <summary>
        /// Dispose does nothing in this stub, unlike the real OracleCommand, a Component whose
        /// Dispose releases the command's resources.
        /// </summary>
        public void Dispose()
        {
        }

        public int ExecuteNonQuery()
        {
            if (CommandType == CommandType.StoredProcedure)
                return CallProcedure(null);

            Match m = s_reAlterSession.Match(CommandText ?? string.Empty);
            if (m.Success)
            {
                CheckConnection();
                Connection.SessionSettings[m.Groups[1].Value.ToUpperInvariant()] = m.Groups[2].Value.Trim('\'');
                return 0;
            }
            using (NpgsqlCommand cmd = CreateTextCommand())
                return cmd.ExecuteNonQuery();
        }

        public OracleDataReader ExecuteReader()
        {
            if (CommandType == CommandType.StoredProcedure)
            {
                OracleDataReader[] reader = new OracleDataReader[1];
                CallProcedure(reader);
                return reader[0];
            }
            using (NpgsqlCommand cmd = CreateTextCommand())
                return OracleDataReader.Load(cmd);
        }

        private void CheckConnection()
        {
            if (Connection == null || Connection.State != ConnectionState.Open)
                throw new InvalidOperationException("Invalid operation. The connection is closed.");
        }

        private NpgsqlTransaction CurrentTransaction()
        {
            OracleTransaction tran = Transaction;
            if (tran == null || tran.NpgsqlTransaction == null)
                tran = Connection.m_oTransaction; // Oracle: commands take part in the connection's transaction
            return tran == null ? null : tran.NpgsqlTransaction;
        }

        private NpgsqlCommand CreateTextCommand()
        {
            CheckConnection();
            NpgsqlCommand cmd = new NpgsqlCommand(CommandText, Connection.NpgsqlConnection, CurrentTransaction());
            foreach (OracleParameter p in m_oParams)
                cmd.Parameters.AddWithValue(p.PgName, p.BindValue());
            return cmd;
        }

        /// <summary>Calls the function; fills the output parameters; optionally gives a reader
        /// (over the first cursor output, else over the result row).</summary>
        private int CallProcedure(OracleDataReader[] reader)
        {
            CheckConnection();
            string[] name = SplitName(CommandText);

            StringBuilder sql = new StringBuilder("SELECT * FROM ");
            if (name[0] != null)
                sql.Append(name[0]).Append('.');
            sql.Append(name[1]).Append('(');
            NpgsqlTransaction ownTran = null;
            NpgsqlTransaction tran = CurrentTransaction();
            bool hasCursor = false;
            using (NpgsqlCommand cmd = new NpgsqlCommand())
            {
                int i = 0;
                foreach (OracleParameter p in m_oParams)
                {
                    if (p.IsCursor && p.IsOutput)
                        hasCursor = true;
                    if (!p.IsInput)
                        continue;
                    if (i > 0)
                        sql.Append(", ");
                    sql.Append(p.PgName).Append(" => @p").Append(i);
                    if (p.m_strPgType != null)
                        sql.Append("::").Append(p.m_strPgType);
                    cmd.Parameters.AddWithValue("p" + i, p.BindValue());
                    i++;
                }
                sql.Append(')');
                cmd.CommandText = sql.ToString();
                cmd.Connection = Connection.NpgsqlConnection;
                if (hasCursor && tran == null)
                    tran = ownTran = Connection.NpgsqlConnection.BeginTransaction();
                cmd.Transaction = tran;

                try
                {
                    OracleDataReader result = OracleDataReader.Load(cmd);
                    OracleDataReader firstCursor = null;
                    bool hasRow = result.Read();
                    foreach (OracleParameter p in m_oParams)
                    {
                        if (!p.IsOutput)
                            continue;
                        int ord = result.FindOrdinal(p.PgName);
                        if (ord < 0 && result.FieldCount == 1 && CountOutputs() == 1)
                            ord = 0;
                        object val = (hasRow && ord >= 0) ? result.GetValue(ord) : DBNull.Value;
                        if (p.IsCursor && !(val is DBNull))
                        {
                            string cursorName = Convert.ToString(val, CultureInfo.InvariantCulture);
                            using (NpgsqlCommand fetch = new NpgsqlCommand(
                                "FETCH ALL IN \"" + cursorName.Replace("\"", "\"\"") + "\"", Connection.NpgsqlConnection, tran))
                            {
                                OracleDataReader cursorReader = OracleDataReader.Load(fetch);
                                val = cursorReader;
                                if (firstCursor == null)
                                    firstCursor = cursorReader;
                            }
                        }
                        p.Value = val;
                    }
                    if (ownTran != null)
                        ownTran.Commit();
                    if (reader != null)
                    {
                        result.Rewind();
                        reader[0] = firstCursor ?? result;
                    }
                    return result.RowCount;
                }
                catch
                {
                    if (ownTran != null && !ownTran.IsCompleted)
                        ownTran.Rollback();
                    throw;
                }
                finally
                {
                    if (ownTran != null)
                        ownTran.Dispose();
                }
            }
        }

        private int CountOutputs()
        {
            int n = 0;
            foreach (OracleParameter p in m_oParams)
                if (p.IsOutput)
                    n++;
            return n;
        }

        /// <summary>"X_PKG.Proc" -> { "x_pkg", "proc" }; "Proc" -> { null, "proc" }.</summary>
        internal static string[] SplitName(string text)
        {
            string s = (text ?? string.Empty).Trim().ToLowerInvariant();
            if (!Regex.IsMatch(s, @"^[a-z_][a-z0-9_$]*(\.[a-z_][a-z0-9_$]*)?$"))
                throw new ArgumentException("Invalid procedure name: " + text);
            int dot = s.IndexOf('.');
            return dot < 0 ? new string[] { null, s } : new string[] { s.Substring(0, dot), s.Substring(dot + 1) };
        }
    }

    public sealed class OracleCommandBuilder
    {
        /// <summary>Fills cmd.Parameters with the arguments of the function named by CommandText,
        /// in declaration order (OUT arguments included).</summary>
        public static void DeriveParameters(OracleCommand command)
        {
            if (command == null)
                throw new ArgumentNullException("command");
            if (command.Connection == null || command.Connection.State != ConnectionState.Open)
                throw new InvalidOperationException("DeriveParameters requires an open connection.");
            string[] name = OracleCommand.SplitName(command.CommandText);
            ArrayList args = ReadArguments(command.Connection,
                command.Transaction == null ? null : command.Transaction.NpgsqlTransaction, name[0], name[1]);
            if (args == null)
                throw new InvalidOperationException("Procedure " + command.CommandText + " does not exist.");

            command.Parameters.Clear();
            foreach (object[] arg in args)
            {
                OracleParameter p = new OracleParameter();
                p.ParameterName = ((string)arg[0]).ToUpperInvariant();
                switch ((string)arg[1])
                {
                    case "o":
                    case "t": p.Direction = ParameterDirection.Output; break;
                    case "b": p.Direction = ParameterDirection.InputOutput; break;
                    default: p.Direction = ParameterDirection.Input; break;
                }
                p.m_strPgType = (string)arg[2];
                switch ((string)arg[3])
                {
                    case "int2":
                    case "int4":
                    case "bool": p.OracleType = OracleType.Int32; break;
                    case "int8":
                    case "numeric": p.OracleType = OracleType.Number; break;
                    case "float4": p.OracleType = OracleType.Float; break;
                    case "float8": p.OracleType = OracleType.Double; break;
                    case "text":
                    case "varchar": p.OracleType = OracleType.VarChar; break;
                    case "bpchar":
                    case "char": p.OracleType = OracleType.Char; break;
                    case "date":
                    case "timestamp":
                    case "timestamptz": p.OracleType = OracleType.DateTime; break;
                    case "refcursor": p.OracleType = OracleType.Cursor; break;
                }
                command.Parameters.Add(p);
            }
        }

        /// <summary>Arguments of the function (first one of that name): { name, mode i/o/b/v/t, type, typname };
        /// null when there is no such function.</summary>
        internal static ArrayList ReadArguments(OracleConnection conn, NpgsqlTransaction tran, string schema, string proc)
        {
            const string sql =
                "SELECT p.oid::int8, a.nm, a.md::text, format_type(a.tp, NULL), t.typname::text " +
                "FROM pg_proc p JOIN pg_namespace n ON n.oid = p.pronamespace " +
                "LEFT JOIN LATERAL unnest(coalesce(p.proallargtypes, p.proargtypes::oid[]), p.proargnames, " +
                "  coalesce(p.proargmodes, array_fill('i'::\"char\", ARRAY[p.pronargs::int]))) WITH ORDINALITY AS a(tp, nm, md, ord) ON true " +
                "LEFT JOIN pg_type t ON t.oid = a.tp " +
                "WHERE p.proname = @proc AND (CASE WHEN @schema IS NULL THEN pg_function_is_visible(p.oid) ELSE n.nspname = @schema END) " +
                "ORDER BY p.oid, a.ord";
            ArrayList args = null;
            long oid = -1;
            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn.NpgsqlConnection, tran))
            {
                cmd.Parameters.AddWithValue("proc", proc);
                cmd.Parameters.AddWithValue("schema", NpgsqlTypes.NpgsqlDbType.Text, (object)schema ?? DBNull.Value);
                using (NpgsqlDataReader r = cmd.ExecuteReader())
                {
                    while (r.Read())
                    {
                        if (args != null && r.GetInt64(0) != oid)
                            break; // an overload: only the first function counts
                        oid = r.GetInt64(0);
                        if (args == null)
                            args = new ArrayList();
                        if (r.IsDBNull(2))
                            continue; // no arguments at all
                        args.Add(new object[] { r.IsDBNull(1) ? string.Empty : r.GetString(1), r.GetString(2), r.GetString(3), r.GetString(4) });
                    }
                }
            }
            return args;
        }
    }

    /// <summary>Reader over rows buffered in memory (column names in upper case).</summary>
    public sealed class OracleDataReader : IDisposable
    {
        private readonly string[] m_arrNames;
        private readonly ArrayList m_lstRows;
        private int m_nRow = -1;
        private bool m_bClosed;

        private OracleDataReader(string[] names, ArrayList rows)
        {
            m_arrNames = names;
            m_lstRows = rows;
        }

        internal static OracleDataReader Load(NpgsqlCommand cmd)
        {
            using (NpgsqlDataReader r = cmd.ExecuteReader())
            {
                string[] names = new string[r.FieldCount];
                for (int i = 0; i < names.Length; i++)
                    names[i] = r.GetName(i).ToUpperInvariant();
                ArrayList rows = new ArrayList();
                while (r.Read())
                {
                    object[] row = new object[names.Length];
                    for (int i = 0; i < names.Length; i++)
                        row[i] = r.IsDBNull(i) ? DBNull.Value : r.GetValue(i);
                    rows.Add(row);
                }
                return new OracleDataReader(names, rows);
            }
        }

        internal int RowCount
        {
            get { return m_lstRows.Count; }
        }

        internal void Rewind()
        {
            m_nRow = -1;
        }

        internal int FindOrdinal(string name)
        {
            for (int i = 0; i < m_arrNames.Length; i++)
                if (string.Equals(m_arrNames[i], name, StringComparison.OrdinalIgnoreCase))
                    return i;
            return -1;
        }

        public bool HasRows
        {
            get { return m_lstRows.Count > 0; }
        }

        public bool IsClosed
        {
            get { return m_bClosed; }
        }

        public int FieldCount
        {
            get { return m_arrNames.Length; }
        }

        public object this[int i]
        {
            get { return GetValue(i); }
        }

        public object this[string name]
        {
            get { return GetValue(GetOrdinal(name)); }
        }

        public bool Read()
        {
            if (m_bClosed)
                throw new InvalidOperationException("Invalid attempt to read when the reader is closed.");
            if (m_nRow < m_lstRows.Count)
                m_nRow++;
            return m_nRow < m_lstRows.Count;
        }

        public void Close()
        {
            m_bClosed = true;
        }

        public void Dispose()
        {
            Close();
        }

        public string GetName(int i)
        {
            return m_arrNames[i];
        }

        public int GetOrdinal(string name)
        {
            int i = FindOrdinal(name);
            if (i < 0)
                throw new IndexOutOfRangeException(name);
            return i;
        }

        public object GetValue(int i)
        {
            if (m_bClosed || m_nRow < 0 || m_nRow >= m_lstRows.Count)
                throw new InvalidOperationException("No data exists for the row/column.");
            return ((object[])m_lstRows[m_nRow])[i];
        }

        public bool IsDBNull(int i)
        {
            return GetValue(i) is DBNull;
        }

        public int GetInt32(int i) { return Convert.ToInt32(GetValue(i), CultureInfo.InvariantCulture); }

        public long GetInt64(int i) { return Convert.ToInt64(GetValue(i), CultureInfo.InvariantCulture); }

        public float GetFloat(int i) { return Convert.ToSingle(GetValue(i), CultureInfo.InvariantCulture); }

        public double GetDouble(int i) { return Convert.ToDouble(GetValue(i), CultureInfo.InvariantCulture); }

        public decimal GetDecimal(int i) { return Convert.ToDecimal(GetValue(i), CultureInfo.InvariantCulture); }

        public string GetString(int i)
        {
            object val = GetValue(i);
            if (val is DBNull)
                throw new InvalidCastException("Column " + m_arrNames[i] + " is null.");
            return Convert.ToString(val, CultureInfo.InvariantCulture);
        }

        public DateTime GetDateTime(int i) { return Convert.ToDateTime(GetValue(i), CultureInfo.InvariantCulture); }
    }
}
