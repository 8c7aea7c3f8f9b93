/*
 * WPF window code-behind whose constructor only loads the layout declared in its markup.
 */
using System.Windows;
using System.Windows.Controls;
namespace DBSync.Views
{
    /// <summary>
    /// SplashWin.xaml 的交互逻辑
    /// </summary>
    public partial class SplashWin : Window
    {
        public SplashWin()
        {
            // Builds the controls declared in the XAML, which do not exist before this call.
            InitializeComponent();
        }
    }
}
