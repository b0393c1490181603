// Stand-in for the OS UI toolkit (Tizen.NUI): the base of every toolkit object; disposing it once calls Dispose(DisposeTypes).
using System;
using Tizen.NUI.Binding;

namespace Tizen.NUI
{
    public class BaseHandle : Element, IDisposable
    {
        /// <summary>True once the handle was disposed.</summary>
        protected bool disposed;

        public BaseHandle() { }

        public bool Disposed => disposed;

        /// <summary>A handle tests true while it is there and not disposed (if (handle) ...).</summary>
        public static bool operator true(BaseHandle handle) => handle is not null && !handle.disposed;
        public static bool operator false(BaseHandle handle) => handle is null || handle.disposed;

        public void Dispose()
        {
            if (disposed) return;
            Dispose(DisposeTypes.Explicit);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(DisposeTypes type)
        {
            disposed = true;
        }
    }
}
