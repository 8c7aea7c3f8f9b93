/*
 * Describes one column; the nullable flags let primary-key and auto-increment status stay unknown
 * as null.
 */
namespace DBSync.Models
{
    public class Field
    {
        public string Name { get; set; }

        public bool? IsPrimary { get; set; }

        public bool? IsAutoIncrement { get; set; }

        public string DataType { get; set; }
    }
}
