using HandyControl.Data;
using Newtonsoft.Json;
using Prism.Ioc;
using Prism.Unity;
using System.Threading;
using System.Windows;
using DBSync.Views;

namespace DBSync
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : PrismApplication
    {
        private static Mutex IMutex;

        private Language.ILanguage lang { get; } = Language.Factory.Instance();

        protected override Window CreateShell()
        {
            return Container.Resolve<MainWindow>();
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            IMutex = new Mutex(true, "DBSync", out bool createdNew);
            if (!createdNew)
            {
                Shutdown();
                return;
            }
            base.OnStartup(e);
        }
    }
}
