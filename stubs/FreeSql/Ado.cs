// Small working replacement of the FreeSql ORM, written for this project: a stand-in for the
// FreeSql package, which no package registry here serves. This file: IAdo (plain SQL through the
// provider's DbConnection), the per-thread transaction of IFreeSql.Tran, and value conversion.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace FreeSql
{
    public interface IAdo
    {
        int ExecuteNonQuery(CommandType cmdType, string cmdText, params DbParameter[] cmdParms);
        int ExecuteNonQuery(string cmdText, object parms = null);
        DataTable ExecuteDataTable(string cmdText, object parms = null);
        Task<DataTable> ExecuteDataTableAsync(string cmdText, object parms = null);
        object ExecuteScalar(string cmdText, object parms = null);
        List<T> Query<T>(string cmdText, object parms = null);
        T QuerySingle<T>(string cmdText, object parms = null);
    }

    internal class AdoImpl : IAdo
    {
        internal readonly DataType Type;
        readonly string connectionString;
        readonly ThreadLocal<DbTransaction> current = new ThreadLocal<DbTransaction>();
        static readonly object sqliteInitLock = new object();
        static bool sqliteReady;

        internal AdoImpl(DataType type, string connectionString)
        {
            Type = type;
            this.connectionString = connectionString;
        }

        internal static NotSupportedException OracleUnsupported()
        {
            return new NotSupportedException("DataType.Oracle: no Oracle provider for .NET Framework 4.8 is available in this build "
                + "(the FreeSql replacement covers MySql, PostgreSQL, SqlServer and Sqlite).");
        }

        // A new open connection.
        internal DbConnection Open()
        {
            DbConnection c = Create();
            try { c.Open(); }
            catch { c.Dispose(); throw; }
            return c;
        }

        DbConnection Create()
        {
            switch (Type)
            {
                case DataType.MySql:
                    return new MySqlConnector.MySqlConnection(connectionString);
                case DataType.PostgreSQL:
                    return new Npgsql.NpgsqlConnection(connectionString);
                case DataType.SqlServer:
                    return new System.Data.SqlClient.SqlConnection(connectionString);
                case DataType.Sqlite:
                    lock (sqliteInitLock)
                    {
                        if (!sqliteReady) { SQLitePCL.Batteries_V2.Init(); sqliteReady = true; }
                    }
                    // System.Data.SQLite's "Version=3" is refused by Microsoft.Data.Sqlite: drop it.
                    var sb = new DbConnectionStringBuilder { ConnectionString = connectionString };
                    sb.Remove("Version");
                    // This stub opens SQLite through Microsoft.Data.Sqlite, which rejects
                    // connection-string keywords it does not know. FreeSql's Sqlite provider uses
                    // System.Data.SQLite instead. Only the Version keyword is removed here.
                    return new Microsoft.Data.Sqlite.SqliteConnection(sb.ConnectionString);
                default:
                    // Oracle, and any DataType other than MySql, PostgreSQL, SqlServer and Sqlite,
                    // throws NotSupportedException in this stub. FreeSql itself connects to Oracle
                    // through its Oracle provider.
                    throw OracleUnsupported();
            }
        }

        internal void Tran(Action act)
        {
            using (DbConnection conn = Open())
            using (DbTransaction tr = conn.BeginTransaction())
            {
                current.Value = tr;
                try
                {
                    act();
                    tr.Commit();
                }
                catch
                {
                    try { tr.Rollback(); } catch { }
                    throw;
                }
                finally { current.Value = null; }
            }
        }

        // Runs work on a command: on the thread's transaction if there is one, else on a new connection.
        internal T Run<T>(string sql, object parms, Func<DbCommand, T> work,
            CommandType cmdType = CommandType.Text, DbParameter[] cmdParms = null)
        {
            DbTransaction tr = current.Value;
            DbConnection conn = tr != null ? tr.Connection : Open();
            try
            {
                using (DbCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandType = cmdType;
                    cmd.CommandText = sql;
                    cmd.Transaction = tr;
                    if (cmdParms != null)
                        foreach (DbParameter p in cmdParms) if (p != null) cmd.Parameters.Add(p);
                    AddParameters(cmd, parms);
                    return work(cmd);
                }
            }
            finally { if (tr == null) conn.Dispose(); }
        }

        static void AddParameters(DbCommand cmd, object parms)
        {
            if (parms == null) return;
            var dict = parms as IDictionary;
            if (dict != null)
                foreach (DictionaryEntry e in dict) AddParameter(cmd, Convert.ToString(e.Key), e.Value);
            else
                foreach (PropertyInfo p in parms.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                    if (p.CanRead && p.GetIndexParameters().Length == 0) AddParameter(cmd, p.Name, p.GetValue(parms, null));
        }

        internal static void AddParameter(DbCommand cmd, string name, object value)
        {
            DbParameter p = cmd.CreateParameter();
            p.ParameterName = "@" + name.TrimStart('@', ':', '?');
            p.Value = value ?? DBNull.Value;
            cmd.Parameters.Add(p);
        }

        public int ExecuteNonQuery(CommandType cmdType, string cmdText, params DbParameter[] cmdParms)
        {
            return Run(cmdText, null, c => c.ExecuteNonQuery(), cmdType, cmdParms);
        }

        public int ExecuteNonQuery(string cmdText, object parms = null)
        {
            return Run(cmdText, parms, c => c.ExecuteNonQuery());
        }

        public object ExecuteScalar(string cmdText, object parms = null)
        {
            return Run(cmdText, parms, c => c.ExecuteScalar());
        }

        public Task<DataTable> ExecuteDataTableAsync(string cmdText, object parms = null)
        {
            return Task.Run(() => ExecuteDataTable(cmdText, parms));
        }

        public DataTable ExecuteDataTable(string cmdText, object parms = null)
        {
            return Run(cmdText, parms, cmd =>
            {
                using (DbDataReader r = cmd.ExecuteReader())
                {
                    var dt = new DataTable();
                    for (int i = 0; i < r.FieldCount; i++)
                    {
                        string name = string.IsNullOrEmpty(r.GetName(i)) ? "Column" + (i + 1) : r.GetName(i), unique = name;
                        for (int k = 1; dt.Columns.Contains(unique); k++) unique = name + k;
                        dt.Columns.Add(unique, r.GetFieldType(i) ?? typeof(object));
                    }
                    var values = new object[r.FieldCount];
                    dt.BeginLoadData();
                    while (r.Read())
                    {
                        r.GetValues(values);
                        dt.Rows.Add(values);
                    }
                    dt.EndLoadData();
                    return dt;
                }
            });
        }

        public List<T> Query<T>(string cmdText, object parms = null)
        {
            return Run(cmdText, parms, c => { using (DbDataReader r = c.ExecuteReader()) return Read<T>(r, 0); });
        }

        public T QuerySingle<T>(string cmdText, object parms = null)
        {
            List<T> list = Run(cmdText, parms, c => { using (DbDataReader r = c.ExecuteReader()) return Read<T>(r, 1); });
            return list.Count > 0 ? list[0] : default(T);
        }

        // Rows to T: a simple T takes the first column; otherwise columns fill the settable properties of the same name.
        internal static List<T> Read<T>(DbDataReader r, int max)
        {
            var list = new List<T>();
            Type t = typeof(T);
            bool simple = IsSimple(t) || t == typeof(object);
            var props = new PropertyInfo[r.FieldCount];
            if (!simple)
                foreach (PropertyInfo p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (p.GetSetMethod() == null || p.GetIndexParameters().Length > 0) continue;
                    for (int i = 0; i < r.FieldCount; i++)
                        if (props[i] == null && string.Equals(p.Name, r.GetName(i), StringComparison.OrdinalIgnoreCase)) props[i] = p;
                }
            while ((max <= 0 || list.Count < max) && r.Read())
            {
                if (simple)
                {
                    list.Add((T)ConvertTo(r.FieldCount > 0 ? r.GetValue(0) : null, t));
                    continue;
                }
                T item = Activator.CreateInstance<T>();
                for (int i = 0; i < props.Length; i++)
                    if (props[i] != null) props[i].SetValue(item, ConvertTo(r.GetValue(i), props[i].PropertyType), null);
                list.Add(item);
            }
            return list;
        }

        internal static bool IsSimple(Type t)
        {
            Type u = Nullable.GetUnderlyingType(t) ?? t;
            return u.IsPrimitive || u == typeof(string) || u == typeof(decimal) || u == typeof(DateTime) || u == typeof(byte[]);
        }

        internal static object ConvertTo(object value, Type t)
        {
            if (value == null || value is DBNull)
                return t.IsValueType && Nullable.GetUnderlyingType(t) == null ? Activator.CreateInstance(t) : null;
            Type u = Nullable.GetUnderlyingType(t) ?? t;
            if (u.IsInstanceOfType(value)) return value;
            CultureInfo inv = CultureInfo.InvariantCulture;
            if (u == typeof(string))
                return value is byte[] ? Convert.ToBase64String((byte[])value) : Convert.ToString(value, inv);
            return Convert.ChangeType(value, u, inv);
        }
    }
}
