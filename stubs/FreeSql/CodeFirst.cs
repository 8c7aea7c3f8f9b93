// Small working replacement of the FreeSql ORM, written for this project: a stand-in for the
// FreeSql package, which no package registry here serves. This file: ICodeFirst.SyncStructure
// (SQLite tables from classes) and the entity Select / Insert / Update / Delete.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using FreeSql.DataAnnotations;

namespace FreeSql
{
    public interface ICodeFirst
    {
        void SyncStructure<T>();
    }

    // The columns of an entity class: public read/write properties of simple types, not [Column(IsIgnore = true)].
    internal class EntityMap
    {
        internal string Table;
        internal List<PropertyInfo> Props = new List<PropertyInfo>();
        internal PropertyInfo Key, Identity;
        static readonly Dictionary<Type, EntityMap> cache = new Dictionary<Type, EntityMap>();

        internal static EntityMap Of(Type t)
        {
            lock (cache)
            {
                EntityMap m;
                if (cache.TryGetValue(t, out m)) return m;
                m = new EntityMap { Table = t.Name };
                foreach (PropertyInfo p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (p.GetGetMethod() == null || p.GetSetMethod() == null || p.GetIndexParameters().Length > 0 || !AdoImpl.IsSimple(p.PropertyType)) continue;
                    ColumnAttribute a = Attr(p);
                    if (a != null && a.IsIgnore) continue;
                    m.Props.Add(p);
                    if (a != null && a.IsPrimary && m.Key == null) m.Key = p;
                    if (a != null && a.IsIdentity && m.Identity == null) m.Identity = p;
                }
                cache[t] = m;
                return m;
            }
        }

        internal static ColumnAttribute Attr(PropertyInfo p)
        {
            return (ColumnAttribute)Attribute.GetCustomAttribute(p, typeof(ColumnAttribute));
        }

        internal PropertyInfo RequireKey()
        {
            if (Key == null) throw new InvalidOperationException(Table + " has no [Column(IsPrimary = true)] property.");
            return Key;
        }

        internal static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }
    }

    internal class CodeFirstImpl : ICodeFirst
    {
        readonly AdoImpl ado;
        internal CodeFirstImpl(AdoImpl ado) { this.ado = ado; }

        public void SyncStructure<T>()
        {
            // Only SQLite is handled in this stub. FreeSql's SyncStructure also creates and alters
            // tables for its other providers, such as MySql, SqlServer and PostgreSQL.
            if (ado.Type != DataType.Sqlite)
                throw new NotSupportedException("SyncStructure is implemented for DataType.Sqlite only (the program's local store).");
            EntityMap m = EntityMap.Of(typeof(T));
            string table = EntityMap.Quote(m.Table);
            List<string> existing = ado.Query<string>("select name from pragma_table_info(@t)", new { t = m.Table });
            if (existing.Count == 0)
            {
                string cols = string.Join(", ", m.Props.Select(p => EntityMap.Quote(p.Name) + " " + ColumnType(m, p)));
                ado.ExecuteNonQuery("CREATE TABLE IF NOT EXISTS " + table + " (" + cols + ")");
                return;
            }
            foreach (PropertyInfo p in m.Props)
                if (!existing.Any(n => string.Equals(n, p.Name, StringComparison.OrdinalIgnoreCase)))
                    ado.ExecuteNonQuery("ALTER TABLE " + table + " ADD COLUMN " + EntityMap.Quote(p.Name) + " " + SqliteType(p));
        }

        // The key is the identity; every other column names its type in [Column(DbType = ...)].
        static string ColumnType(EntityMap m, PropertyInfo p)
        {
            return p == m.Key ? "INTEGER PRIMARY KEY AUTOINCREMENT" : SqliteType(p);
        }

        static string SqliteType(PropertyInfo p)
        {
            // Column types come only from [Column(DbType = ...)] here, so a property without that
            // attribute throws NullReferenceException. FreeSql derives the type from the property
            // type when DbType is not given.
            return EntityMap.Attr(p).DbType;
        }
    }

    // One class for the four entity operations: they share the mapping and differ only in their SQL.
    internal class Crud<T> : ISelect<T>, IInsert<T>, IUpdate<T>, IDelete<T> where T : class
    {
        readonly AdoImpl ado;
        readonly EntityMap map = EntityMap.Of(typeof(T));
        readonly char mode; // 'S'elect, 'I'nsert, 'U'pdate, 'D'elete
        internal T Source;
        internal object Key;

        internal Crud(AdoImpl ado, char mode) { this.ado = ado; this.mode = mode; }

        string Q(string name) { return EntityMap.Quote(name); }

        public List<T> ToList()
        {
            string sql = "select " + string.Join(", ", map.Props.Select(p => Q(p.Name))) + " from " + Q(map.Table);
            return ado.Run(sql, null, c => { using (DbDataReader r = c.ExecuteReader()) return AdoImpl.Read<T>(r, 0); });
        }

        string InsertSql(DbCommand cmd)
        {
            List<PropertyInfo> cols = map.Props.Where(p => p != map.Identity).ToList();
            for (int i = 0; i < cols.Count; i++) AdoImpl.AddParameter(cmd, "p" + i, cols[i].GetValue(Source, null));
            return "insert into " + Q(map.Table) + " (" + string.Join(", ", cols.Select(p => Q(p.Name))) + ") values ("
                + string.Join(", ", cols.Select((p, i) => "@p" + i)) + ")";
        }

        public int ExecuteAffrows()
        {
            if (mode == 'U')
            {
                if (Source == null) return 0;
                PropertyInfo key = map.RequireKey();
                List<PropertyInfo> cols = map.Props.Where(p => p != key && p != map.Identity).ToList();
                if (cols.Count == 0) return 0;
                return ado.Run("", null, c =>
                {
                    for (int i = 0; i < cols.Count; i++) AdoImpl.AddParameter(c, "p" + i, cols[i].GetValue(Source, null));
                    AdoImpl.AddParameter(c, "pk", key.GetValue(Source, null));
                    c.CommandText = "update " + Q(map.Table) + " set " + string.Join(", ", cols.Select((p, i) => Q(p.Name) + " = @p" + i))
                        + " where " + Q(key.Name) + " = @pk";
                    return c.ExecuteNonQuery();
                });
            }
            // Delete: Key is the primary key value
            PropertyInfo pk = map.RequireKey();
            object value = Key;
            return ado.Run("delete from " + Q(map.Table) + " where " + Q(pk.Name) + " = @pk", null,
                c => { AdoImpl.AddParameter(c, "pk", value); return c.ExecuteNonQuery(); });
        }

        public long ExecuteIdentity()
        {
            object id = ado.Run("", null, c =>
            {
                // last_insert_rowid() is a SQLite function, so ExecuteIdentity in this stub works
                // only with SQLite. FreeSql issues each provider's own identity query.
                c.CommandText = InsertSql(c) + "; select last_insert_rowid()";
                return c.ExecuteScalar();
            });
            long result = id == null || id is DBNull ? 0 : Convert.ToInt64(id);
            if (map.Identity != null && result != 0) map.Identity.SetValue(Source, AdoImpl.ConvertTo(result, map.Identity.PropertyType), null);
            return result;
        }

        public IUpdate<T> SetSource(T source)
        {
            Source = source;
            return this;
        }
    }
}
