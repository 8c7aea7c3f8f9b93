/*
 * Code-behind for a user control defined in XAML; construction just loads the markup.
 */
using DBSync.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace DBSync.Views.Components
{
    /// <summary>
    /// Signal.xaml 的交互逻辑
    /// </summary>
    public partial class Signal : UserControl
    {
        public Signal()
        {
            InitializeComponent();
        }
    }
}
