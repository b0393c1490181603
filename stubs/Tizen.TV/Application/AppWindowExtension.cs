// Stand-in for the TV app library's window events (Tizen.TV.Application.AppWindowExtension): no other app's window appears here.
using System;

namespace Tizen.TV.Application
{
    public static class AppWindowExtension
    {
        public static event EventHandler<AppWindowEventArgs> WindowAppeared;
    }
}
