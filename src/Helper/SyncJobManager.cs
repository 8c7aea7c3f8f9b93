using DBSync.Models;
using System.Collections.Generic;

namespace DBSync.Helper
{
    /// <summary>
    /// 批量启动的任务（按任务ID）
    /// </summary>
    public static class SyncJobManager
    {
        private static readonly Dictionary<string, SyncJob> mJobs = new Dictionary<string, SyncJob>();

        public static Dictionary<string, SyncJob> Instance()
        {
            return mJobs;
        }
    }
}
