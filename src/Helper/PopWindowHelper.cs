/*
 * Shows a modal confirmation window owned by the window that holds entity.MainContent. Once the
 * window is closed, it runs entity.Callback only if ConfirmationWindow reports Yes.
 */
using DbSync;
using DBSync.Entitys;
using System.Windows;

namespace DBSync.Helper
{
    /// <summary>
    /// 确认弹窗
    /// </summary>
    public static class PopWindowHelper
    {
        /// <summary>
        /// 打开确认窗口，确认后执行回调
        /// </summary>
        public static void OpenNotifyPopWindow(PopWindowEntity entity)
        {
            var window = new ConfirmationWindow(entity.PopTitle, entity.PopContent)
            {
                Owner = Window.GetWindow(entity.MainContent)
            };
            if (!string.IsNullOrEmpty(entity.BtnName))
                window.ConfirmButton.Content = entity.BtnName;
            window.ShowDialog();
            // The choice is read only after ShowDialog returns, that is, after the user has closed
            // the window.
            if (ConfirmationWindow.IsConfirm() == MessageBoxResult.Yes)
                entity.Callback?.Invoke();
        }
    }
}
