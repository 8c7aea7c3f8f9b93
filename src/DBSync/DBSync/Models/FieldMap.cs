using Prism.Mvvm;

namespace DBSync.Models
{
    public class FieldMap : BindableBase
    {
        private Field mTargetField;

        public string SourceColumn { get; set; }

        /// <summary>
        /// 源字段是否主键
        /// </summary>
        public bool SourceIsPrimary { get; set; } = true;

        /// <summary>
        /// 源字段是否自增，不保存到数据库
        /// </summary>
        public bool SourceIsAutoIncrement { get; set; } = true;
        public string SourceDataType { get; set; }

        public Field TargetField
        {
            get { return mTargetField; }
            set { SetProperty(ref mTargetField, value); }
        }
    }
}
