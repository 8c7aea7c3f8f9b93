using DBSync.Common;

namespace DBSync.Models
{
    /// <summary>
    /// 同步用的系统列名与表名
    /// </summary>
    public static class SystemVariable
    {
        /// <summary>
        /// 源表更新时间列
        /// </summary>
        public static readonly string sourceTime = Config.SourceTimeColumn;
        /// <summary>
        /// 目标表更新时间列
        /// </summary>
        public static readonly string targetTime = Config.TargetTimeColumn;
        /// <summary>
        /// 源表同步主键列
        /// </summary>
        public static readonly string sourcepri = "dbsync_oldprimary";
        /// <summary>
        /// 目标表同步主键列
        /// </summary>
        public static readonly string targetpri = "dbsync_oldprimary";
        /// <summary>
        /// 删除记录的来源标识
        /// </summary>
        public static readonly string Key = Config.DBPrefix;
        /// <summary>
        /// 删除记录表
        /// </summary>
        public static readonly string ToDeleteTable = Config.DeleteRecordPrefix;
    }
}
