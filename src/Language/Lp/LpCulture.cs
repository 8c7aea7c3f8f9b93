/*
 * Keeps each interface text key with its wording in a two-item array, Chinese first and English
 * second. Translate picks the wording by language name. GetKey goes the other way, from wording in
 * either language back to its key.
 */
using System.Collections.Generic;
using System.Linq;

namespace DBSync.Language.Lp
{
    /// <summary>
    /// 按键取界面文字（中文/英文在同一处）
    /// </summary>
    public static class LpCulture
    {
        /// <summary>
        /// 当前语言：Chinese 或 English
        /// </summary>
        public static string Language { get; set; }

        private static readonly Dictionary<string, string[]> Texts = new Dictionary<string, string[]>
        {
            { "all", new[] { "全部", "All" } },
            { "success", new[] { "成功", "Success" } },
            { "offline", new[] { "离线", "Offline" } },
            { "error", new[] { "异常", "Error" } },
            { "empty", new[] { "暂无数据", "No data" } },
            { "hint", new[] { "提示", "Tip" } },
            { "languageRestartHint", new[] { "语言已保存，重启后全部生效", "The language is saved and takes full effect after a restart" } },
            { "enableOpenHint", new[] { "任务已禁用，不能启动", "The task is disabled and can't be started" } },
            { "enableCloseHint", new[] { "任务已禁用，不能停止", "The task is disabled and can't be stopped" } },
            { "enabledEditHint", new[] { "任务已禁用，不能编辑", "The task is disabled and can't be edited" } },
            { "prepareStartText", new[] { "准备启动", "Preparing to start" } },
            { "prepareCloseText", new[] { "准备停止", "Preparing to stop" } },
            { "sameTranHint", new[] { "事务设置已更新，下一周期起生效", "The transaction setting is updated and applies from the next period" } },
        };

        /// <summary>
        /// 取键在该语言下的文字，找不到时返回键
        /// </summary>
        public static string Translate(string language, string key)
        {
            // Only the exact name "English" selects index 1, and any other name, null included,
            // gives the Chinese text. A null or unknown key comes back unchanged. For example,
            // ("English", "hint") gives "Tip", while ("English", "foo") gives "foo".
            return key != null && Texts.TryGetValue(key, out var texts) ? texts[language == nameof(English) ? 1 : 0] : key;
        }

        /// <summary>
        /// 由任一语言的文字找回键
        /// </summary>
        public static string GetKey(string text)
        {
            // With no match, FirstOrDefault yields a default pair, so the result is null. If two
            // keys shared a wording, the first one in enumeration order would be returned.
            return Texts.FirstOrDefault(p => p.Value.Contains(text)).Key;
        }
    }
}
