/*
 * Code-behind for the licence window; it loads its XAML, and App registers it as a dialog paired
 * with EntitlementViewModel.
 */
using DBSync.ViewModels;
using HandyControl.Controls;
using System.Windows;
using System.Windows.Threading;
using DBSync.Language;

namespace DBSync.Views
{
    /// <summary>
    /// Entitlement.xaml 的交互逻辑
    /// </summary>
    public partial class Entitlement : HandyControl.Controls.Window
    {
        public Entitlement()
        {
            InitializeComponent();
        }
    }
}
