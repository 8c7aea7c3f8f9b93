/// <summary>
/// 数据库类型
/// </summary>
public enum DbTypeEnum
{
    /// <summary>
    /// Values are implicit, Mysql 0 and Sqlserver 1; reordering changes them.
    /// </summary>
    Mysql,
    Sqlserver,
}
