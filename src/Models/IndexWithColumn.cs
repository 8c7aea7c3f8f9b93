/*
 * Pairs an index name with a single column name.
 */
namespace DBSync.Models
{
    public class IndexWithColumn
    {
        public string IndexName { get; set; }

        public string ColumnName { get; set; }
    }
}
