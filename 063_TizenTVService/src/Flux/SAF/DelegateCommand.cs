/*
 * Wraps caller-supplied delegates as an ICommand. Execute forwards the sender and args to the
 * stored action, CanExecute consults the optional predicate, and RaiseCanExecuteChanged tells
 * listeners to query it again.
 */
using System;

namespace Tizen.TV.Service.Flux.SAF
{
    public class DelegateCommand : ICommand
    {
        private Func<object, bool> canExecute;
        private Action<object, CommandEventArgs> execute = null;

        public DelegateCommand() { }

        public DelegateCommand(Action<object, CommandEventArgs> _execute)
        {
            execute = _execute;
        }

        public bool CanExecute(object sender, CommandEventArgs args)
        {
            if (CanExecuteFunc == null)
            {
                return true;
            }

            // Only the args are handed to the predicate, so it never sees the sender.
            return CanExecuteFunc(args);
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object sender, CommandEventArgs args)
        {
            // With no action assigned, executing is a silent no-op rather than an error.
            if (execute == null)
            {
                return;
            }

            execute(sender, args);
        }

        public Action<object, CommandEventArgs> ExecuteAction
        {
            get
            {
                return execute;
            }
            set
            {
                execute = value;
            }
        }
        public Func<object, bool> CanExecuteFunc { get; set; }

        /// <summary>
        /// Call this after the predicate's inputs change so subscribers re-check CanExecute; with
        /// no subscribers nothing happens.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, EventArgs.Empty);
            }
        }
    }
}
