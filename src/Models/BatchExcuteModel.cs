/*
 * Bundles a SQL text with a DataRow and separate where-clause texts for source and target.
 */
using System.Data;

namespace DBSync.Models
{
   public class BatchExcuteModel
    {
        public string sql { get; set; }
        public DataRow dr { get; set; }
        public string sourceWheresql { get; set; }
        public string targetWheresql { get; set; }

    }
}
