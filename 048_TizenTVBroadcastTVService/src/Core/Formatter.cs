using System;
using System.IO;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Broadcast.TVService.Core
{
    /// <summary>
    /// Owns the outgoing buffer (inputStream) and the incoming buffer (outputStream) for one
    /// message exchange.
    /// </summary>
    internal class Formatter : IDisposable
    {
        internal enum TreeNodeType : short
        {
            LeafFixed = 0,
            LeafVariable = 1,
            BranchList = 2,
            BranchMap = 3,
        };

        private MemoryStream inputStream;
        private MemoryStream outputStream;

       #region IDisposable member variable definition
        bool disposed = false;
        #endregion

        internal Formatter()
        {
            inputStream = new MemoryStream();
            outputStream = new MemoryStream();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this); //Not doing this, GC calls the destructor and sends Dispose(false) to release resources
        }

        /// <summary>
        /// Releases the managed resources used by the Serializer if it's want to do.<br />
        /// Releases the unmanaged resources used by the Serializer. 
        /// </summary>
        /// <param name="disposing">Setting that want to release The managed resources or not.<br />
        /// If its Valued is True, wants to release the managed resources.<br />
        /// If its Valued is False, do not want to release the managed resources.<br />
        /// </param>
        internal virtual void Dispose(bool disposing)
        {
            if (disposed == true)
            {
                return;
            }

            if (disposing == true )
            {
                //Dispose Managed Resources.
            }

            if (inputStream != null)
            {
                Logger.Debug("inputStream", "Dispose");

                //---------------------------
                // Resource close codes
                inputStream.Dispose();
                inputStream = null;
            }

            if (outputStream != null)
            {
                Logger.Debug("outputStream", "Dispose");

                //---------------------------
                // Resource close codes
                outputStream.Dispose();
                outputStream = null;
            }

            disposed = true;
        }

        ~Formatter()
        {
            Dispose(false);
        }

        internal byte[] GetInputStream()
        {
            return inputStream.ToArray();
        }


        /// <summary>
        /// Rewinds after the write so Deserialize reads from the first byte.
        /// </summary>
        internal void SerOutputStream(byte[] buffer, int offset, int count)
        {
            outputStream.Write(buffer, offset, count);
            outputStream.Position = 0;
        }

        internal byte[] GetOutputStream()
        {
            return outputStream.ToArray();
        }

        internal void Serialize(TagAttribute attr, Object obj)
        {
            // Disposing the Serializer also disposes inputStream. ToArray on a closed MemoryStream
            // still returns its bytes.
            using (Serializer slzer = new Serializer(inputStream))
            {
                slzer.Serialize(attr, obj);
            }
        }

        internal void Deserialize(Object obj)
        {
            using (Deserializer dslzer = new Deserializer(outputStream))
            {
                dslzer.Deserialize(obj);
            }
        }


        /// <summary>
        /// Appends the serialized bytes to the incoming buffer and rewinds it, so a message can be
        /// read back without the service.
        /// </summary>
        internal void CopyStreamFromInputToOutput()
        {
            for (int i = 0 ; i < inputStream.Length ; ++i)
            {
                outputStream.WriteByte(inputStream.ToArray()[i]);
            }
            outputStream.Position = 0;
        }
    }
}
