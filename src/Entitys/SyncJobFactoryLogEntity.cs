/*
 * One record of a task operation: its message, whether it succeeded, and when.
 */
using System;

namespace DBSync.Entitys
{
    /// <summary>
    /// 任务操作记录
    /// </summary>
    public class SyncJobFactoryLogEntity
    {
        public string Msg { get; set; }
        public bool Result { get; set; }
        public DateTime CallTime { get; set; }
    }
}
