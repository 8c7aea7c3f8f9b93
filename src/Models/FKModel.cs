/*
 * Holds one foreign-key link: referencing table and column, referenced table and column, and the
 * key's name.
 */
namespace DBSync.Models
{
    public class FKModel
    {
        public string FKTable { get; set; }

        public string FKColumn { get; set; }

        public string ReferenceTable { get; set; }

        public string ReferenceColumn { get; set; }

        public string FKName { get; set; }
    }
}
