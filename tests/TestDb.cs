/*
 * Supplies connection details for the MariaDB and PostgreSQL test servers, each read from an
 * environment variable with a loopback default. It opens connections through the program's DBPool.
 * The assembly attribute runs tests one at a time, because they share these servers, the settings
 * file and global Config values.
 */
using System;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DBSync.Tests
{
    /// <summary>
    /// The test servers, from environment variables with loopback defaults (see README).
    /// </summary>
    static class TestDb
    {
        /// <summary>
        /// Only an unset variable falls back; a variable set to an empty string is used as it is.
        /// </summary>
        static string Env(string name, string fallback) => Environment.GetEnvironmentVariable(name) ?? fallback;

        public static string MySqlHost => Env("DBSYNC_MYSQL_HOST", "127.0.0.1");
        /// <summary>
        /// int.Parse throws FormatException when the variable holds anything other than a whole
        /// number.
        /// </summary>
        public static int MySqlPort => int.Parse(Env("DBSYNC_MYSQL_PORT", "3306"));
        public static string MySqlUser => Env("DBSYNC_MYSQL_USER", "dbsync");
        public static string MySqlPassword => Env("DBSYNC_MYSQL_PASSWORD", "dbsync");
        public static string PgHost => Env("DBSYNC_PG_HOST", "127.0.0.1");
        public static int PgPort => int.Parse(Env("DBSYNC_PG_PORT", "5432"));
        public static string PgUser => Env("DBSYNC_PG_USER", "dbsync");
        public static string PgPassword => Env("DBSYNC_PG_PASSWORD", "dbsync");
        public static string PgDatabase => Env("DBSYNC_PG_DATABASE", "dbsync");

        /// <summary>
        /// Both go through DBPool with the same type names the jobs use, "MySql" for the MariaDB
        /// server and "PostgreSQL".
        /// </summary>
        public static IFreeSql MySql(string db) => Common.DBPool.GetDB("MySql", MySqlHost, MySqlPort, db, MySqlUser, MySqlPassword);
        public static IFreeSql Pg() => Common.DBPool.GetDB("PostgreSQL", PgHost, PgPort, PgDatabase, PgUser, PgPassword);

        /// <summary>A fresh MariaDB database of this name.</summary>
        public static void CreateMySqlDatabase(string db)
        {
            // An empty database name connects to the server itself, where the database is dropped
            // and created; the name is placed into the SQL unquoted, so it must be a plain
            // identifier.
            var root = MySql("");
            root.Ado.ExecuteNonQuery($"DROP DATABASE IF EXISTS {db}");
            root.Ado.ExecuteNonQuery($"CREATE DATABASE {db}");
        }
    }
}
