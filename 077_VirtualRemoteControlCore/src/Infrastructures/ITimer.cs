/*
 * Timer contract. Create supplies the period in uint milliseconds and the timeout Action, which
 * Start, ReStart and Stop do not take.
 */
using System;

namespace VirtualRemoteControl.Core.Infrastructures
{
    public interface ITimer
    {
        void Create(uint ms, Action timeoutHandler);
        void Destroy();
        void Start();
        void ReStart(uint ms);
        void Stop();
    }
}
