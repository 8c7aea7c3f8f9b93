/*
 * Code-behind for an error window that loads its XAML and closes only itself when its button click
 * handler runs, leaving the rest of the program open.
 */
using DBSync.Views;
using HandyControl.Controls;
using System.Security.Policy;
using System.Windows;
using System.Windows.Threading;

namespace DBSync.Views
{
    /// <summary>
    /// Error.xaml 的交互逻辑
    /// </summary>
    public partial class Error : HandyControl.Controls.Window
    {
        private DBSync.Language.ILanguage lang { get; } = DBSync.Language.LanguageService.Instance.lang;

        public Error()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
