/*
 * Holds process-wide recent-content state: the current RecentType, starting at None, an existence
 * flag, and an event raised when the type changes.
 */
using System;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ViewPlugin
{
    internal class HomeRecent
    {
        internal static RecentType Type
        {
            get => type;
            set
            {
                // Assigning the current value returns early, so subscribers hear only real
                // changes.
                if(type == value)
                {
                    return;
                }
                FSLogger.InfoC($"type change {FSLogger.GetEnumName(type)} -> {FSLogger.GetEnumName(value)}");
                type = value;
                RecentTypeChanged?.Invoke();
            }
        }

        internal static event Action RecentTypeChanged = null;
        internal static bool IsRecentExist = false;
        private static RecentType type = RecentType.None;
    }
}
