/*
 * Holds the single, lazily created language choice; lang starts as the English table and can be
 * replaced through its setter.
 */
using System;

namespace DBSync.Language {
    public class LanguageService {
        static Lazy<LanguageService> _Instance = new Lazy<LanguageService>(() => new LanguageService());
        private LanguageService() { }
        public static LanguageService Instance => _Instance.Value;
        public ILanguage lang { get; set; } = English.Instance;
    }
}
