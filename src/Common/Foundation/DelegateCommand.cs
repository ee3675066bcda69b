/*
 * Wraps a parameterless Action as an ICommand for view bindings.
 */
using System;
using System.Windows.Input;

namespace Common.Foundation
{
    /// <summary>
    /// A command that runs an action; it can always execute.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action execute;

        public DelegateCommand(Action execute)
        {
            this.execute = execute;
        }

        /// <summary>
        /// CanExecute never changes, so subscribers are dropped and the event is never raised.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// The command parameter is ignored.
        /// </summary>
        public void Execute(object parameter)
        {
            this.execute();
        }
    }
}
