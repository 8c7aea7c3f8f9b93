/// <summary>
/// 语言
/// </summary>
public enum LanguageEnum
{
    /// <summary>
    /// Chinese is 0, the default value; English is 1, so order matters.
    /// </summary>
    Chinese,
    English,
}
