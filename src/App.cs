/*
 * Starts the Prism application with MainWindow as the shell and registers three windows as named
 * dialogs. A named mutex is claimed before Prism's own startup runs, so only one copy per Windows
 * session gets as far as creating its window.
 */
using Newtonsoft.Json;
using Prism.Ioc;
using Prism.Unity;
using System.Threading;
using System.Windows;
using DBSync.ViewModels;
using DBSync.Views;

namespace DBSync
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : PrismApplication
    {
        /// <summary>
        /// Static so the mutex stays referenced, and so stays owned, for the whole life of the
        /// process.
        /// </summary>
        private static Mutex SingleInstanceMutex;

        private Language.ILanguage lang { get; } = Language.LanguageService.Instance.lang;

        protected override Window CreateShell()
        {
            return Container.Resolve<MainWindow>();
        }

        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // These names are the keys callers pass to the Prism dialog service, so renaming one
            // here breaks those calls.
            containerRegistry.RegisterDialog<SyncJobForm, SyncJobFormViewModel>("SyncJobFormView");
            containerRegistry.RegisterDialog<Entitlement, EntitlementViewModel>("EntitlementView");
            containerRegistry.RegisterDialog<GlobalParam, GlobalParamViewModel>(nameof(GlobalParam));
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            SingleInstanceMutex = new Mutex(true, "DBSync", out bool createdNew);
            // A second copy shuts down without calling base.OnStartup, so Prism never builds the
            // container or shows the shell in it.
            if (!createdNew)
            {
                Shutdown();
                return;
            }
            base.OnStartup(e);
        }
    }
}
