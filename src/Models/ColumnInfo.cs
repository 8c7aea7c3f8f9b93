/*
 * One column's name and type name, with identity and primary-key flags held as integers.
 */
namespace DBSync.Models
{
    public class ColumnInfo
    {
        public string Name { get; set; }
        public int IsIdentity { get; set; }
        public int IsPrimary { get; set; }
        public string DataType { get; set; }
    }
}
