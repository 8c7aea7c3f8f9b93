/*
 * Looks up a text key in LpCulture. Any language object that is not Chinese, null included, gets
 * the English wording.
 */
using DBSync.Language;
using DBSync.Language.Lp;

namespace DBSync.Helper
{
    /// <summary>
    /// 按键取当前语言的文字
    /// </summary>
    public static class TranslationHelper
    {
        public static string GetTranslation(string key, ILanguage lang)
        {
            return LpCulture.Translate(lang is Chinese ? nameof(Chinese) : nameof(English), key);
        }
    }
}
