/*
 * Gives access to Prism's global container. It also reads or replaces the language object on the
 * shared LanguageService instance, which other code reads for its interface texts.
 */
using DBSync.Language;
using Prism.Ioc;

namespace DBSync.Helper
{
    /// <summary>
    /// 容器与当前语言
    /// </summary>
    public static class UnityHelper
    {
        public static IContainerProvider ContainerInstance => ContainerLocator.Container;

        public static ILanguage GetLang()
        {
            return LanguageService.Instance.lang;
        }

        public static void ChangeLanguage(ILanguage language)
        {
            LanguageService.Instance.lang = language;
        }
    }
}
