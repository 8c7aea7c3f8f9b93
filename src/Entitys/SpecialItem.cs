/*
 * Holds a language name that WriteSpecialSetting parses into LanguageEnum.
 */
namespace DBSync.Entitys
{
    /// <summary>
    /// 单项设置（语言）
    /// </summary>
    public class SpecialItem
    {
        public string Language { get; set; }
    }
}
