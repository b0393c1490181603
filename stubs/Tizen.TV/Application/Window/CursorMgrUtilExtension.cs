// Stand-in for the TV window library's cursor manager (Tizen.TV.Application.Window.CursorMgrUtilExtension): the last input device, key until the pointer is used.
using System;

namespace Tizen.TV.Application.Window
{
    public class CursorMgrUtilExtension
    {
        public static CursorMgrUtilExtension Instance { get; } = new CursorMgrUtilExtension();
    }
}
