/*
 * Small app-wide helpers. They give the product name with the entry assembly's version, open a
 * registered Prism dialog with parameters and report whether it was confirmed, and restart the
 * program.
 */
using DBSync.Util;
using Prism.Ioc;
using Prism.Services.Dialogs;
using System.Collections;
using System.Diagnostics;
using System.Reflection;
using System.Windows;

namespace DBSync.Helper
{
    /// <summary>
    /// 通用操作
    /// </summary>
    public static class CommonHelper
    {
        /// <summary>
        /// 产品名与版本
        /// </summary>
        public static string GetProductVersionName()
        {
            return $"DBSync v{typeof(CommonHelper).Assembly.GetName().Version}";
        }

        /// <summary>
        /// 以对话框打开按名称注册的窗口，参数为字典时传给其视图模型；确认（OK）时返回 true
        /// </summary>
        public static bool? ShowView(string viewName, object parameter)
        {
            var parameters = new DialogParameters();
            if (parameter is IDictionary dictionary)
                foreach (DictionaryEntry item in dictionary)
                    parameters.Add((string)item.Key, item.Value);
            bool? result = null;
            // ShowDialog is modal, so the callback has set result by the time it is returned. If
            // the callback never runs, null is returned.
            UnityHelper.ContainerInstance.Resolve<IDialogService>().ShowDialog(viewName, parameters, r => result = r.Result == ButtonResult.OK);
            return result;
        }

        /// <summary>
        /// 重启程序
        /// </summary>
        public static void RestartApp()
        {
            Universal.allowClose = true;
            // The new copy is started from the Exit handler, so it launches only once this one is
            // shutting down.
            Application.Current.Exit += (s, e) => Process.Start(Assembly.GetEntryAssembly().Location);
            Application.Current.Shutdown();
        }
    }
}
