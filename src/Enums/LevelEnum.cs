/// <summary>
/// 授权版本
/// </summary>
public enum LevelEnum
{
    /// <summary>
    /// Values are explicit and not sequential, and several members are negative.
    /// </summary>
    Trial = 0,
    Play = -1,
    Starter = -2,
    Professional = 1,
    Enterprise = 2,
    Supreme = 3,
    Subscribe = -3,
    Standard = -4,
}
