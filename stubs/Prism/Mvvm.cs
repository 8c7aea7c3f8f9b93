// Small working replacement of Prism's MVVM and command types (Prism.Core), written for DBSync:
// no registry here serves Prism. Only the members the program calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace Prism.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value)) return false;
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

namespace Prism.Commands
{
    public class DelegateCommand : ICommand
    {
        readonly Action execute;
        public DelegateCommand(Action executeMethod) { execute = executeMethod; }
        /// <summary>
        /// Handlers are dropped and CanExecute is always true here, while Prism's DelegateCommand
        /// takes a canExecute delegate and raises this event through RaiseCanExecuteChanged.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }
        public bool CanExecute(object parameter) => true;
        public void Execute(object parameter) => execute();
        public void Execute() => execute();
    }

    public class DelegateCommand<T> : ICommand
    {
        readonly Action<T> execute;
        public DelegateCommand(Action<T> executeMethod) { execute = executeMethod; }
        public event EventHandler CanExecuteChanged { add { } remove { } }
        public bool CanExecute(object parameter) => true;
        public void Execute(object parameter) => execute((T)parameter);
    }
}
