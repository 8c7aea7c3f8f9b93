/*
 * Code-behind for a toggle-button control whose look is defined in its XAML; it only loads that
 * markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace DBSync.Views.Components
{
    /// <summary>
    /// Open_Close_Button.xaml 的交互逻辑
    /// </summary>
    public partial class OpenCloseButton : System.Windows.Controls.Primitives.ToggleButton
    {
        public OpenCloseButton()
        {
            InitializeComponent();
        }
    }
}
