using System;
using System.Windows.Input;

namespace DBSync
{
    /// <summary>
    /// Command to handle the single click event on the Tray Icon
    /// </summary>
    public class ShowWindowCommand : ICommand
    {
        /// <summary>
        /// Executes the action when a single left-click is made on the tray icon
        /// </summary>
        public void Execute(object parameter)
        {
            Views.MainWindow mw = Views.MainWindow.Instance;
            mw.Show();
            // Show alone does not restore a minimized window, so the state is set back to Normal
            // after showing it.
            mw.WindowState = System.Windows.WindowState.Normal;
        }

        /// <summary>
        /// Always return true for this action
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// CanExecuteChanged Event
        /// </summary>
        public event EventHandler CanExecuteChanged;
    }
}
