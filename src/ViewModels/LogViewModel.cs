/*
 * Loads, once in the constructor, today's log lines whose third '|'-separated field equals the
 * task name and joins them for display. When no line matches, it shows the localized no-logs text
 * instead.
 */
using DBSync.Language;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DBSync.ViewModels
{
    /// <summary>
    /// 任务今天的日志（NLog 按天写 Logs/yyyy-MM-dd.log，每行 时间|级别|任务名|内容）
    /// </summary>
    public class LogViewModel : BindableBase
    {
        public LogViewModel(string taskName)
        {
            Title = taskName;
            var file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", $"{DateTime.Now:yyyy-MM-dd}.log");
            var lines = new List<string>();
            if (File.Exists(file))
            {
                // Sharing ReadWrite and Delete lets the file open while the logger still holds it
                // for writing.
                using (var reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)))
                {
                    lines = reader.ReadToEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)
                        .Where(l => l.Split('|').ElementAtOrDefault(2) == taskName).ToList();
                }
            }
            Content = lines.Count > 0 ? string.Join(Environment.NewLine, lines) : LanguageService.Instance.lang.The_task_has_not_generated_any_logs_today;
        }

        public string Title { get; }

        public string Content { get; }
    }
}
