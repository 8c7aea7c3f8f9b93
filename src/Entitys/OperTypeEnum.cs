namespace DBSync.Entitys
{
    /// <summary>
    /// 任务表单的操作类型
    /// </summary>
    public enum OperTypeEnum
    {
        Add,
        Edit,
    }
}
