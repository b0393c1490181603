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

        /// <summary>A handle counts as true while it is not disposed (a null one as false).</summary>
        public static bool operator true(BaseHandle handle) => handle is not null && !handle.disposed;
        public static bool operator false(BaseHandle handle) => handle is null || handle.disposed;

        /// <summary>Whether the handle still holds its object (not disposed).</summary>
        public bool HasBody() => !disposed;
    }
}
