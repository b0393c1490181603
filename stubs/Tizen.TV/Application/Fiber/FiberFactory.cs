// Stand-in for the TV's fiber library (Tizen.TV.Application.Fiber.FiberFactory): makes a fiber of an async function.
using System;
using System.Threading.Tasks;

namespace Tizen.TV.Application.Fiber
{
    public static class FiberFactory
    {
        public static Fiber Create(Func<Fiber, Task> work) => new Fiber(work);
    }
}
