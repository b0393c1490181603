/*
 * Command contract: callers ask CanExecute with the sender and CommandEventArgs, then call
 * Execute; CanExecuteChanged signals that the answer may differ.
 */
using System;

namespace Tizen.TV.Service.Flux.SAF
{
    public interface ICommand
    {
        bool CanExecute(object sender, CommandEventArgs args);

        event EventHandler CanExecuteChanged;

        void Execute(object sender, CommandEventArgs args);
    }
}
