// Stand-in for the TV platform's application manager extension (Tizen.TV.Application.AppStateChangeEventArgs): an app's process and its new state (an AppState number).
using System;

namespace Tizen.TV.Application
{
    public class AppStateChangeEventArgs : EventArgs
    {
        public AppStateChangeEventArgs(int pid, int state)
        {
            Pid = pid;
            State = state;
        }

        public int Pid { get; }

        public int State { get; }
    }
}
