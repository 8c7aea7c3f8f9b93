/*
 * Lists, saves and deletes SyncJob records with the calls on DB.DBSync. InitDB creates
 * Config.BaseDir and has CodeFirst sync the SyncJob structure, and SaveSyncJob chooses insert or
 * update by Id.
 */
using DBSync.Common;
using DBSync.Models;
using System.Collections.Generic;
using System.IO;

namespace DBSync.DBOper
{
    /// <summary>
    /// 任务的本地存储（Config/DBSync.db 的 SyncJob 表）
    /// </summary>
    public static class DatabaseHelper
    {
        /// <summary>
        /// 首次启动时建库建表
        /// </summary>
        public static void InitDB()
        {
            Directory.CreateDirectory(Config.BaseDir);
            DB.DBSync.CodeFirst.SyncStructure<SyncJob>();
        }

        public static List<SyncJob> GetSyncJobList()
        {
            return DB.DBSync.Select<SyncJob>().ToList();
        }

        /// <summary>
        /// 新任务插入，已有任务更新
        /// </summary>
        public static void SaveSyncJob(SyncJob job)
        {
            // Id 0 marks a job not stored yet. The identity returned by the insert is written back
            // to job.Id, so saving the same object again updates the row instead of inserting a
            // second one.
            if (job.Id == 0)
                job.Id = DB.DBSync.Insert(job).ExecuteIdentity();
            else
                DB.DBSync.Update<SyncJob>().SetSource(job).ExecuteAffrows();
        }

        public static void DeleteSyncJob(long id)
        {
            DB.DBSync.Delete<SyncJob>(id).ExecuteAffrows();
        }
    }
}
