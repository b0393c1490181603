// Stand-in for the TV's fiber library (Tizen.TV.Application.Fiber.Fiber): a unit of work run on the thread pool.
using System;
using System.Threading.Tasks;

namespace Tizen.TV.Application.Fiber
{
    public class Fiber
    {
        private readonly Func<Fiber, Task> work;

        internal Fiber(Func<Fiber, Task> work)
        {
            this.work = work;
        }

        public void Run()
        {
            Task.Run(() => work(this));
        }
    }
}
