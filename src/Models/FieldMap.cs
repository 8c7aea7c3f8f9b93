/*
 * Pairs a source column's name, type and key flags with a target Field to form one column mapping.
 * Only TargetField raises change notifications, so bound views update when it is replaced, while
 * the other properties change silently.
 */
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
            // SetProperty stores the value and raises PropertyChanged only when it differs from
            // the stored one.
            set { SetProperty(ref mTargetField, value); }
        }

        /// <summary>
        /// 源字段是否唯一索引列
        /// </summary>
        public bool SourceIsUnique { get; set; }

        /// <summary>
        /// 目标字段是否唯一索引列
        /// </summary>
        public bool TargetIsUnique { get; set; }

        /// <summary>
        /// 唯一键所在端：1 源端，2 目标端
        /// </summary>
        public int Key { get; set; }

        /// <summary>
        /// 字段检测结果（启用/禁用）
        /// </summary>
        public string IsColumnCorrect { get; set; }
    }
}
