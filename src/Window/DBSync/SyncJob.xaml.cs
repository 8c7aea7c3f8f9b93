using DBSync.ViewModels;
using HandyControl.Controls;
using HandyControl.Data;
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;

namespace DBSync.Views
{
    /// <summary>
    /// SyncJob.xaml 的交互逻辑
    /// </summary>
    public partial class SyncJobForm : HandyControl.Controls.Window
    {
        public SyncJobForm()
        {
            InitializeComponent();
        }
    }
}
