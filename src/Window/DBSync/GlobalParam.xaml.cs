/*
 * Code-behind for the global parameters window; App registers it as a dialog paired with
 * GlobalParamViewModel.
 */
using DBSync.ViewModels;
using HandyControl.Controls;
using System.Windows;

namespace DBSync.Views
{
    /// <summary>
    /// GlobalParam.xaml 的交互逻辑
    /// </summary>
    public partial class GlobalParam : HandyControl.Controls.Window
    {
        public GlobalParam()
        {
            InitializeComponent();
        }
    }
}
