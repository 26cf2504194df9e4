// Stand-in for Prism's Prism.Commands (not served by NuGet here): only the members this project calls.
using System;
using System.Windows.Input;

namespace Prism.Commands
{
    public class DelegateCommand : ICommand
    {
        private readonly Action executeMethod;

        public DelegateCommand(Action executeMethod)
        {
            this.executeMethod = executeMethod;
        }

        /// <summary>
        /// No handler is kept, so this stub never signals CanExecuteChanged, unlike Prism, which
        /// raises it from RaiseCanExecuteChanged.
        /// </summary>
        event EventHandler ICommand.CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute() => executeMethod();

        void ICommand.Execute(object parameter) => executeMethod();
    }

    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> executeMethod;

        public DelegateCommand(Action<T> executeMethod)
        {
            this.executeMethod = executeMethod;
        }

        event EventHandler ICommand.CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(T parameter) => executeMethod(parameter);

        void ICommand.Execute(object parameter) => executeMethod((T)parameter);
    }
}
