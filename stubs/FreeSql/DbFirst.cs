// Small working replacement of the FreeSql ORM, written for this project: a stand-in for the
// FreeSql package, which no package registry here serves. This file: IDbFirst, reading databases,
// tables and columns from information_schema (MySQL, PostgreSQL) or sys views (SQL Server).
using System;
using System.Collections.Generic;
using FreeSql.DatabaseModel;

namespace FreeSql
{
    public interface IDbFirst
    {
        List<string> GetDatabases();
        /// <summary>
        /// Takes no database names and lists only the connection's own database, unlike FreeSql's
        /// GetTablesByDatabase, which accepts the names of the databases to read.
        /// </summary>
        List<DbTableInfo> GetTablesByDatabase();
        /// <summary>
        /// There is no ignoreCase argument here: the lookup always compares names
        /// case-insensitively and prefers an exact match, unlike FreeSql, where ignoreCase is a
        /// parameter.
        /// </summary>
        DbTableInfo GetTableByName(string name);
    }

    internal class DbFirstImpl : IDbFirst
    {
        // Row shapes of the queries below (column aliases match these names).
        class TableRow { public string S { get; set; } public string T { get; set; } }
        class ColumnRow
        {
            public string CName { get; set; }
            public long Nullable { get; set; }
            public string TName { get; set; }
            public long MaxLen { get; set; }
            public long IsPk { get; set; }
            public long IsIdent { get; set; }
        }

        readonly AdoImpl ado;
        internal DbFirstImpl(AdoImpl ado) { this.ado = ado; }

        public List<string> GetDatabases()
        {
            switch (ado.Type)
            {
                case DataType.MySql:
                    return ado.Query<string>("select schema_name from information_schema.schemata "
                        + "where schema_name not in ('information_schema','mysql','performance_schema','sys') order by schema_name");
                case DataType.PostgreSQL:
                    return ado.Query<string>("select datname from pg_database where not datistemplate and datallowconn order by datname");
                case DataType.SqlServer:
                    return ado.Query<string>("select name from sys.databases where database_id > 4 order by name");
                default:
                    // Every provider but MySQL, PostgreSQL and SQL Server throws here, Sqlite and
                    // Oracle included, whereas FreeSql's DbFirst reads those databases too.
                    throw AdoImpl.OracleUnsupported();
            }
        }

        string CurrentDatabase()
        {
            switch (ado.Type)
            {
                case DataType.MySql: return ado.QuerySingle<string>("select database()");
                case DataType.PostgreSQL: return ado.QuerySingle<string>("select current_database()");
                case DataType.SqlServer: return ado.QuerySingle<string>("select db_name()");
                default: throw AdoImpl.OracleUnsupported();
            }
        }

        string DefaultSchema()
        {
            return ado.Type == DataType.PostgreSQL ? "public" : ado.Type == DataType.SqlServer ? "dbo" : null;
        }

        // The tables and views of the connection's own database.
        public List<DbTableInfo> GetTablesByDatabase()
        {
            List<TableRow> rows;
            switch (ado.Type)
            {
                case DataType.MySql:
                    rows = ado.Query<TableRow>("select table_schema s, table_name t from information_schema.tables "
                        + "where table_schema = database() order by table_name");
                    break;
                case DataType.PostgreSQL:
                    rows = ado.Query<TableRow>("select table_schema s, table_name t from information_schema.tables "
                        + "where table_schema not in ('pg_catalog','information_schema') and table_type in ('BASE TABLE','VIEW') "
                        + "order by table_schema, table_name");
                    break;
                case DataType.SqlServer:
                    rows = ado.Query<TableRow>("select s.name s, o.name t from sys.objects o join sys.schemas s "
                        + "on s.schema_id = o.schema_id where o.type in ('U','V') and o.is_ms_shipped = 0 order by s.name, o.name");
                    break;
                default:
                    throw AdoImpl.OracleUnsupported();
            }
            var result = new List<DbTableInfo>();
            foreach (TableRow r in rows)
                result.Add(new DbTableInfo { Name = ado.Type == DataType.MySql || r.S == DefaultSchema() ? r.T : r.S + "." + r.T });
            return result;
        }

        public DbTableInfo GetTableByName(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            name = name.Replace("[", "").Replace("]", "").Replace("`", "").Replace("\"", "");
            int dot = name.LastIndexOf('.');
            string schema = dot > 0 ? name.Substring(0, dot) : (ado.Type == DataType.MySql ? CurrentDatabase() : DefaultSchema());
            string table = dot > 0 ? name.Substring(dot + 1) : name;
            if (schema == null) return null;

            // find the table itself (case-insensitively; an exact match wins)
            string find;
            switch (ado.Type)
            {
                case DataType.MySql:
                case DataType.PostgreSQL:
                    find = "select table_schema s, table_name t from information_schema.tables where {0}";
                    break;
                case DataType.SqlServer:
                    find = "select s.name s, o.name t from sys.objects o join sys.schemas s on s.schema_id = o.schema_id "
                        + "where o.type in ('U','V') and {0}";
                    break;
                default:
                    throw AdoImpl.OracleUnsupported();
            }
            string sCol = ado.Type == DataType.SqlServer ? "s.name" : "table_schema";
            string tCol = ado.Type == DataType.SqlServer ? "o.name" : "table_name";
            string cond = "lower(" + tCol + ") = lower(@t) and lower(" + sCol + ") = lower(@s)";
            List<TableRow> found = ado.Query<TableRow>(string.Format(find, cond), new { s = schema, t = table });
            if (found.Count == 0) return null;
            TableRow hit = found.Find(x => x.T == table && x.S == schema) ?? found[0];

            List<ColumnRow> cols;
            switch (ado.Type)
            {
                case DataType.MySql:
                    cols = ado.Query<ColumnRow>("select column_name cname, case when is_nullable = 'YES' then 1 else 0 end nullable, "
                        + "data_type tname, coalesce(character_maximum_length, 0) maxlen, case when column_key = 'PRI' then 1 else 0 end ispk, "
                        + "case when extra like '%auto_increment%' then 1 else 0 end isident "
                        + "from information_schema.columns where table_schema = @s and table_name = @t order by ordinal_position",
                        new { s = hit.S, t = hit.T });
                    break;
                case DataType.PostgreSQL:
                    cols = ado.Query<ColumnRow>("select c.column_name cname, case when c.is_nullable = 'YES' then 1 else 0 end nullable, "
                        + "c.udt_name tname, coalesce(c.character_maximum_length, 0) maxlen, "
                        + "case when exists(select 1 from pg_index i join pg_attribute a on a.attrelid = i.indrelid and a.attnum = any(i.indkey) "
                        + "where i.indisprimary and i.indrelid = format('%I.%I', c.table_schema, c.table_name)::regclass "
                        + "and a.attname = c.column_name) then 1 else 0 end ispk, "
                        + "case when c.is_identity = 'YES' or c.column_default like 'nextval(%' then 1 else 0 end isident "
                        + "from information_schema.columns c where c.table_schema = @s and c.table_name = @t order by c.ordinal_position",
                        new { s = hit.S, t = hit.T });
                    break;
                case DataType.SqlServer:
                    cols = ado.Query<ColumnRow>("select c.name cname, cast(c.is_nullable as int) nullable, type_name(c.system_type_id) tname, "
                        + "case when type_name(c.system_type_id) in ('char','varchar','binary','varbinary') then c.max_length "
                        + "when type_name(c.system_type_id) in ('nchar','nvarchar') then case when c.max_length = -1 then -1 else c.max_length / 2 end "
                        + "else 0 end maxlen, case when exists(select 1 from sys.indexes i join sys.index_columns ic on ic.object_id = i.object_id "
                        + "and ic.index_id = i.index_id where i.is_primary_key = 1 and ic.object_id = c.object_id and ic.column_id = c.column_id) "
                        + "then 1 else 0 end ispk, cast(c.is_identity as int) isident "
                        + "from sys.columns c where c.object_id = object_id(@full) order by c.column_id",
                        new { full = "[" + hit.S.Replace("]", "]]") + "].[" + hit.T.Replace("]", "]]") + "]" });
                    break;
                default:
                    throw AdoImpl.OracleUnsupported();
            }

            var info = new DbTableInfo { Name = hit.T };
            foreach (ColumnRow c in cols)
                info.Columns.Add(new DbColumnInfo
                {
                    Name = c.CName,
                    IsNullable = c.Nullable != 0,
                    DbTypeText = c.TName,
                    CsType = CsTypeOf(c.TName),
                    MaxLength = c.MaxLen > int.MaxValue ? -1 : (int)c.MaxLen,
                    IsPrimary = c.IsPk != 0,
                    IsIdentity = c.IsIdent != 0
                });
            return info;
        }

        // One mapping of database type names (all four providers) to CLR types.
        internal static Type CsTypeOf(string dbType)
        {
            string t = (dbType ?? "").ToLowerInvariant();
            int open = t.IndexOf('(');
            if (open >= 0) t = t.Substring(0, open);
            // Unsigned is stripped, so a MySQL int unsigned maps to int and bigint unsigned to
            // long, where FreeSql maps them to uint and ulong.
            t = t.Replace("unsigned", "").Trim();
            if (t.StartsWith("timestamp") || t.StartsWith("time ")) return typeof(DateTime);
            switch (t)
            {
                case "int": case "integer": case "int4": case "mediumint": case "serial": return typeof(int);
                case "bigint": case "int8": case "bigserial": return typeof(long);
                case "smallint": case "int2": case "smallserial": return typeof(short);
                case "tinyint": return typeof(byte);
                case "bit": case "bool": case "boolean": return typeof(bool);
                case "decimal": case "numeric": case "money": case "smallmoney": return typeof(decimal);
                case "double": case "double precision": case "float8": case "float": return typeof(double);
                case "real": case "float4": return typeof(float);
                case "date": case "datetime": case "datetime2": case "smalldatetime": case "datetimeoffset":
                case "time": case "timetz": return typeof(DateTime);
                case "uuid": case "uniqueidentifier": return typeof(Guid);
                case "binary": case "varbinary": case "blob": case "tinyblob": case "mediumblob": case "longblob":
                case "bytea": case "image": case "rowversion": return typeof(byte[]);
                default: return typeof(string);
            }
        }
    }
}
