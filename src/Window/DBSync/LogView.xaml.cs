/*
 * Code-behind for the log window; the constructor only loads its XAML layout.
 */
using System.Windows;

namespace DBSync.Views
{
    /// <summary>
    /// LogView.xaml 的交互逻辑
    /// </summary>
    public partial class LogView : Window
    {
        public LogView()
        {
            InitializeComponent();
        }
    }
}
