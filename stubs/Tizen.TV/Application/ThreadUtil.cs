// Stand-in for the TV platform's thread helper (Tizen.TV.Application.ThreadUtil): names the calling thread.
using System.Threading;

namespace Tizen.TV.Application
{
    public static class ThreadUtil
    {
        public static void SetName(string name)
        {
            if (Thread.CurrentThread.Name == null)
            {
                Thread.CurrentThread.Name = name;
            }
        }
    }
}
