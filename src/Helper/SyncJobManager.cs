/*
 * Holds one process-wide concurrent dictionary of SyncJob objects. Instance returns that same
 * dictionary on every call, so all callers share it.
 */
using DBSync.Models;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace DBSync.Helper
{
    /// <summary>
    /// 批量启动的任务（按任务ID）
    /// </summary>
    public static class SyncJobManager
    {
        private static readonly IDictionary<string, SyncJob> mJobs = new ConcurrentDictionary<string, SyncJob>();

        public static IDictionary<string, SyncJob> Instance()
        {
            return mJobs;
        }
    }
}
