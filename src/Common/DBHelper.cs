/*
 * Caches one FreeSql instance for each distinct set of connection settings, so repeated requests
 * reuse it. GetDB builds a connection string in the MySQL, PostgreSQL or Oracle format, and any
 * other type string gets the SQL Server format, which matches the default in GetDataType.
 */
using FreeSql;
using FreeSql.DataAnnotations;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace DBSync.Common {
    public static class DBPool {
        static Dictionary<string, IFreeSql> FS = new Dictionary<string, IFreeSql>();
        public static IFreeSql GetDB(
            string dbtype,
            string ip,
            int port,
            string db,
            string username,
            string password) {
            // The key is the six values joined with no separators; when the same set comes in
            // again, the stored instance is returned and nothing new is built.
            string key = $"{dbtype}{ip}{port}{db}{username}{password}";
            if (FS.ContainsKey(key)) {
                return FS[key];
            } else {
                var orm = new FreeSqlBuilder()
                    .UseConnectionString(GetDataType(dbtype), dbtype == "MySql" ? $"Server={ip};Port={port};Database={db};User ID={username};Password={password};"
                        : dbtype == "PostgreSQL" ? $"Host={ip};Port={port};Database={db};Username={username};Password={password};"
                        : dbtype == "Oracle" ? $"Data Source={ip}:{port}/{db};User ID={username};Password={password};"
                        : $"Data Source={ip},{port};Initial Catalog={db};User ID={username};Password={password};"
                    )
                    .Build();
                FS.Add(key, orm);
                return orm;
            }
        }
        /// <summary>
        /// Matching is exact and case-sensitive, so "mysql" falls through to the SqlServer default.
        /// </summary>
        static DataType GetDataType(string dbtype) {
            switch (dbtype) {
                case "MySql":
                    return DataType.MySql;
                case "SqlServer":
                    return DataType.SqlServer;
                case "PostgreSQL":
                    return DataType.PostgreSQL;
                case "Oracle":
                    return DataType.Oracle;
                default:
                    return DataType.SqlServer;
            }
        }
    }
}
