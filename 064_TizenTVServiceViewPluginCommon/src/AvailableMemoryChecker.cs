/*
 * Holds one shared memory-pressure state that starts at None. It raises
 * AvailableMemoryStateChanged with the new value only when the state really changes, and logs each
 * old-to-new transition.
 */
using System;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ViewPlugin.Common
{
    public class AvailableMemoryChecker : Singleton<AvailableMemoryChecker>
    {
        public enum AvailableMemoryState
        {
            High, /// 여유 있는 상태
            Mid,///사용하는 시점
            Low, /// 메모리가 부족한 상태
            None
        }

        private AvailableMemoryState memoryState = AvailableMemoryState.None;

        public event Action<AvailableMemoryState> AvailableMemoryStateChanged = null;

        public AvailableMemoryChecker()
        {
        }

        public AvailableMemoryState CurrentAvailableMemoryState
        {
            get => memoryState;
            private set
            {
                // Assigning the current value again is dropped, so subscribers hear each distinct
                // transition once and never a repeat of the current state.
                if (memoryState != value)
                {
                    FSLogger.InfoC("%s1 to %s2", FSLogger.GetEnumName(memoryState), FSLogger.GetEnumName(value));
                    memoryState = value;
                    AvailableMemoryStateChanged?.Invoke(memoryState);
                }
            }
        }
    }
}
