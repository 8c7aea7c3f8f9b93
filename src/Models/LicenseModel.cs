/*
 * Holds license data: a hardware identifier, a level, a signature string and a subtask count.
 */
using Prism.Mvvm;

namespace DBSync.Models
{
    public class LicenseModel
    {
        public string LicenseHardwareID { get; set; }

        public LevelEnum Level { get; set; }

        public string Sign { get; set; }

        /// <summary>
        /// 子任务数量
        /// </summary>
        public int SubTaskNum { get; set; }
    }
}
