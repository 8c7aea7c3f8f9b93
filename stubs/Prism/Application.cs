// Small working replacement of Prism's application, container and dialog service (Prism.Wpf / Prism.Unity),
// written for DBSync: no registry here serves Prism. Only the members the program calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using Prism.Ioc;
using Prism.Services.Dialogs;

[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Unity")]

namespace Prism.Ioc
{
    public interface IContainerProvider
    {
        object Resolve(Type type);
    }

    public interface IContainerRegistry
    {
        void RegisterDialog<TView, TViewModel>(string name) where TView : Window;
    }

    public static class ContainerLocator
    {
        public static IContainerProvider Container { get; set; }
    }

    public static class ContainerExtensions
    {
        public static T Resolve<T>(this IContainerProvider provider) => (T)provider.Resolve(typeof(T));
    }

    /// <summary>Registers types and builds them through their widest public constructor.</summary>
    public class Container : IContainerProvider, IContainerRegistry
    {
        readonly Dictionary<Type, Type> singletonTypes = new Dictionary<Type, Type>();
        readonly Dictionary<Type, object> singletons = new Dictionary<Type, object>();
        internal readonly Dictionary<string, Tuple<Type, Type>> Dialogs = new Dictionary<string, Tuple<Type, Type>>();

        public void RegisterSingleton<TFrom, TTo>() where TTo : TFrom => singletonTypes[typeof(TFrom)] = typeof(TTo);

        /// <summary>
        /// The registered view must itself be a Window and is shown as the dialog, whereas Prism
        /// registers a UserControl view and hosts it in a dialog window of its own.
        /// </summary>
        public void RegisterDialog<TView, TViewModel>(string name) where TView : Window
            => Dialogs[name] = Tuple.Create(typeof(TView), typeof(TViewModel));

        public object Resolve(Type type)
        {
            if (type == typeof(Container)) return this;
            if (singletons.TryGetValue(type, out var done)) return done;
            if (singletonTypes.TryGetValue(type, out var to)) return singletons[type] = Build(to);
            return Build(type);
        }

        object Build(Type type)
        {
            if (type.IsAbstract) throw new InvalidOperationException($"No registration for {type.FullName}");
            var ctor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            return ctor.Invoke(ctor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
        }
    }
}

namespace Prism.Services.Dialogs
{
    public enum ButtonResult { Cancel = 2, OK = 1 }

    public interface IDialogParameters
    {
        bool ContainsKey(string key);
        T GetValue<T>(string key);
    }

    public class DialogParameters : Dictionary<string, object>, IDialogParameters
    {
        public T GetValue<T>(string key) => TryGetValue(key, out var v) && v is T t ? t : default(T);
    }

    public interface IDialogResult
    {
        ButtonResult Result { get; }
        IDialogParameters Parameters { get; }
    }

    public class DialogResult : IDialogResult
    {
        public DialogResult(ButtonResult result, IDialogParameters parameters = null)
        {
            Result = result;
            Parameters = parameters ?? new DialogParameters();
        }
        public ButtonResult Result { get; }
        public IDialogParameters Parameters { get; }
    }

    /// <summary>A view model that a dialog window is given: it receives the parameters and may close the dialog with a result.</summary>
    public interface IDialogAware
    {
        void OnDialogOpened(IDialogParameters parameters);
        event Action<IDialogResult> RequestClose;
    }

    public interface IDialogService
    {
        void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback);
    }

    /// <summary>Shows the window registered under a name, modal, with its view model, and reports its result.</summary>
    public class DialogService : IDialogService
    {
        readonly Container container;
        public DialogService(Container container) { this.container = container; }

        public void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback)
        {
            var pair = container.Dialogs[name];
            var window = (Window)container.Resolve(pair.Item1);
            var viewModel = container.Resolve(pair.Item2);
            window.DataContext = viewModel;
            window.Owner = Application.Current?.MainWindow != window ? Application.Current?.MainWindow : null;
            IDialogResult result = null;
            if (viewModel is IDialogAware aware)
            {
                aware.RequestClose += r => { result = r; window.Close(); };
                aware.OnDialogOpened(parameters ?? new DialogParameters());
            }
            var shown = window.ShowDialog();
            // A window closed without RequestClose reports OK or Cancel, taken from
            // Window.ShowDialog, where Prism reports ButtonResult.None, a value this enum lacks.
            callback?.Invoke(result ?? new DialogResult(shown == true ? ButtonResult.OK : ButtonResult.Cancel));
        }
    }
}

namespace Prism.Unity
{
    /// <summary>Builds the container, lets the program register its types, then creates and shows the shell.</summary>
    public abstract class PrismApplication : Application
    {
        protected IContainerProvider Container { get; private set; }

        protected abstract Window CreateShell();

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            var container = new Container();
            Container = ContainerLocator.Container = container;
            container.RegisterSingleton<IDialogService, DialogService>();
            RegisterTypes(container);
            var shell = CreateShell();
            MainWindow = shell;
            shell.Show();
        }
    }
}
