/*
 * Gives the program one shared FreeSql handle to the SQLite file DBSync.db under Config.BaseDir.
 * The handle is built lazily on the first read of DBSync, and the private constructor blocks
 * instances.
 */
using System;

namespace DBSync
{
    /// <summary>
    /// 本地数据库访问
    /// </summary>
    public class DB
    {
        private static readonly string ConStr = "Data Source=" + Common.Config.BaseDir + "DBSync.db;Version=3;";

        private static Lazy<IFreeSql> _DBSync = new Lazy<IFreeSql>(() => new FreeSql.FreeSqlBuilder()
            .UseConnectionString(FreeSql.DataType.Sqlite, ConStr)
            .Build());

        private DB()
        {
        }

        public static IFreeSql DBSync
        {
            get { return _DBSync.Value; }
        }
    }
}
