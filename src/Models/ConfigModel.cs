/*
 * Plain settings holder with integer tuning values, a language choice and a transaction flag;
 * unlike FieldMap it raises no change notifications.
 */
using Prism.Mvvm;

namespace DBSync.Models
{
    public class ConfigModel
    {
        public int ColumnCheckSteps { get; set; }

        public int SleepTime { get; set; }

        public int PageSize { get; set; }

        public int InitTimeout { get; set; }

        public int QueryTimeout { get; set; }

        public int TimeOptimizationCount { get; set; }

        public LanguageEnum Language { get; set; }

        /// <summary>
        /// Starts enabled, while the integer settings stay zero until assigned.
        /// </summary>
        public bool EnableTran { get; set; } = true;
    }
}
