/*
 * Wraps a buffer owned by the native libtvs-api.so library behind an IntPtr handle, with managed
 * methods that copy byte arrays into and out of it. A buffer made by the parameterless constructor
 * is owned and destroyed exactly once, by Dispose, Close or the finalizer. A buffer built around
 * an existing handle is borrowed and is never destroyed here. The static P/Invoke declarations are
 * public, so callers such as the reply readers can query a handle's size directly.
 */
using System;
using System.Runtime.InteropServices;

namespace Tizen.TV.Broadcast.TVService.Core
{
    /// <summary>
    /// Class represents Buffer.
    /// </summary>
    internal class MessageBuffer : IDisposable
    {
        /// <summary>
        /// Returns IntPtr.Zero once an owned buffer has been disposed.
        /// </summary>
        public IntPtr Handle
        {
            get
            {
                return handle;
            }
        }

        private IntPtr handle;
        /// <summary>
        /// Starts true for borrowed handles, so disposal skips the native destroy.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// TCMessageBuffer_Create
        /// </summary>
        /// <returns>
        /// intPtr with handle
        /// </returns>
        [DllImport("libtvs-api.so", EntryPoint = "TCMessageBuffer_Create")]
        private static extern IntPtr TCMessageBuffer_Create();

        /// <summary>
        /// TCMessageBuffer_Destroy
        /// </summary>
        /// <param name="handle">MessageBuffer of handle</param>
        [DllImport("libtvs-api.so", EntryPoint = "TCMessageBuffer_Destroy")]
        private static extern void TCMessageBuffer_Destroy(IntPtr handle);

        /// <summary>
        /// TCMessageBuffer_PushConcatenated
        /// </summary>
        /// <param name="handle">MessageBuffer of handle</param>
        /// <param name="sizeOfData">size of MessageBuffer data</param>
        /// <param name="pData">MessageBuffer of byte[] data</param>
        /// <returns>
        /// bool TCMessageBuffer_PushConcatenated
        /// </returns>
        [DllImport("libtvs-api.so", EntryPoint = "TCMessageBuffer_PushConcatenated")]
        public static extern bool TCMessageBuffer_PushConcatenated(IntPtr handle, uint sizeOfData, byte[] pData);

        /// <summary>
        /// Write Concatenated
        /// </summary>
        /// <param name="handle">handle</param>
        /// <param name="sizeOfData">size of Data</param>
        /// <param name="pData">pData</param>
        /// <param name="offset">offset</param>
        /// <returns>
        /// bool TCMessageBuffer_WriteConcatenated
        /// </returns>
        [DllImport("libtvs-api.so", EntryPoint = "TCMessageBuffer_WriteConcatenated")]
        public static extern bool TCMessageBuffer_WriteConcatenated(IntPtr handle, uint sizeOfData, byte[] pData, int offset);

        /// <summary>
        /// Read Concatenated
        /// </summary>
        /// <param name="handle">handle</param>
        /// <param name="sizeOfData">size of Data</param>
        /// <param name="pData">pData</param>
        /// <param name="offset">offset</param>
        [DllImport("libtvs-api.so", EntryPoint = "TCMessageBuffer_ReadConcatenated")]
        public static extern void TCMessageBuffer_ReadConcatenated(IntPtr handle, uint sizeOfData, byte[] pData, int offset);

        /// <summary>
        /// GetFullBufferSize
        /// </summary>
        /// <param name="handle">MessageBuffer of handle</param>
        /// <returns>
        /// uint TCMessageBuffer_GetFullBufferSize
        /// </returns>
        [DllImport("libtvs-api.so", EntryPoint = "TCMessageBuffer_GetFullBufferSize")]
        public static extern uint TCMessageBuffer_GetFullBufferSize(IntPtr handle);

        /// <summary>
        /// TCMessageBuffer_Print
        /// </summary>
        /// <param name="handle">MessageBuffer of handle</param>
        /// <returns>
        /// uint TCMessageBuffer_Print
        /// </returns>
        [DllImport("libtvs-api.so", EntryPoint = "TCMessageBuffer_Print")]
        public static extern uint TCMessageBuffer_Print(IntPtr handle);

        /// <summary>
        /// Constructor
        /// </summary>
        public MessageBuffer()
        {
            // Creates an owned native buffer, which Dispose, Close or the finalizer will destroy.
            this.handle = TCMessageBuffer_Create();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="InputHandle">MessageBuffer of handle</param>
        public MessageBuffer(IntPtr InputHandle)
        {
            // The handle stays owned by whoever created it and must outlive this wrapper.
            this.handle = InputHandle;

            // avoid deleting the buffer.
            this.disposed = true;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~MessageBuffer()
        {
            // The native buffer is released on this path too, so an owned buffer that was never
            // disposed is still freed when it is collected.
            Dispose(false);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// MessageBuffer Close
        /// </summary>
        public void Close()
        {
            // Close is just another name for Dispose.
            Dispose();
        }

        /// <summary>
        /// MessageBuffer Dispose
        /// </summary>
        /// <param name="disposing">Disposing true or false</param>
        protected virtual void Dispose(bool disposing)
        {
            if (this.disposed == false)
            {
                if (disposing)
                {
                    /* So far, no managed variables exist */
                }

                /* Release any unmanaged data buffer. */
                if (IntPtr.Zero != this.handle)
                {
                    // Zeroing the handle after destroying it makes any later pass skip the native
                    // call.
                    TCMessageBuffer_Destroy(this.handle);
                    this.handle = IntPtr.Zero;
                }

                this.disposed = true;
            }
        }

        /// <summary>
        /// PushConcatenated
        /// </summary>
        /// <param name="buffer">buffer</param>
        public void PushConcatenated(byte[] buffer)
        {
            // Appends the whole array; a null buffer throws NullReferenceException before the
            // native call is made.
            TCMessageBuffer_PushConcatenated(this.handle, (uint)buffer.Length, buffer);
        }

        /// <summary>
        /// ReadConcatenated
        /// </summary>
        /// <param name="buffer">Buffer</param>
        /// <param name="size">Size</param>
        /// <param name="offset">Offset</param>
        public void ReadConcatenated(byte[] buffer, int size, int offset)
        {
            // Copies size bytes into buffer, which must be at least that long; offset is passed to
            // the native call unchanged.
            TCMessageBuffer_ReadConcatenated(this.handle, (uint)size, buffer, offset);
        }

        /// <summary>
        /// WriteConcatenated
        /// </summary>
        /// <param name="buffer">Buffer</param>
        /// <param name="offset">Offset</param>
        public void WriteConcatenated(byte[] buffer, int offset)
        {
            // Uses the array's full length; offset goes to the native call as given.
            TCMessageBuffer_WriteConcatenated(this.Handle, (uint)buffer.Length, buffer, offset);
        }

        /// <summary>
        /// GetFullBufferSize
        /// </summary>
        /// <returns>uint value</returns>
        public uint GetFullBufferSize()
        {
            // Returns the same value that the static TCMessageBuffer_GetFullBufferSize gives for
            // Handle.
            return TCMessageBuffer_GetFullBufferSize(this.handle);
        }
    }
}
