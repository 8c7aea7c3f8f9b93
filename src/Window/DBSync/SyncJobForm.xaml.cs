/*
 * Code-behind for the sync job dialog that App registers under the name SyncJobFormView. Besides
 * loading its XAML, it relays combo box selection changes to the ICommand held in the box's Tag,
 * and a box with no command there does nothing.
 */
using DBSync.ViewModels;
using HandyControl.Controls;
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;

namespace DBSync.Views
{
    /// <summary>
    /// SyncJobForm.xaml 的交互逻辑
    /// </summary>
    public partial class SyncJobForm : HandyControl.Controls.Window
    {
        public SyncJobForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 下拉选择变化时执行其 Tag 绑定的命令
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ((sender as FrameworkElement)?.Tag as System.Windows.Input.ICommand)?.Execute(null);
        }
    }
}
