// Stand-in for the OS RPC parcel (Tizen.Applications.RPCPort.Parcel): values written in order, read back in the same order.
using System;
using System.IO;
using System.Text;

namespace Tizen.Applications.RPCPort
{
    public class Parcel : IDisposable
    {
        private readonly MemoryStream stream;
        private readonly BinaryWriter writer;
        private readonly BinaryReader reader;

        public Parcel()
        {
            stream = new MemoryStream();
            writer = new BinaryWriter(stream, Encoding.UTF8, true);
            reader = new BinaryReader(stream, Encoding.UTF8, true);
        }

        /// <summary>The next parcel sent to the port (from another process: once it has come); InvalidIOException when none is
        /// waiting.</summary>
        public Parcel(Port port) : this()
        {
            if (port == null)
            {
                throw new InvalidIOException();
            }
            byte[] data;
            port.Await?.Invoke();
            lock (port.Parcels)
            {
                if (port.Parcels.Count == 0)
                {
                    throw new InvalidIOException();
                }
                data = port.Parcels.Dequeue();
            }
            stream.Write(data, 0, data.Length);
            stream.Position = 0;
        }

        public void WriteInt(int b) => writer.Write(b);

        public void WriteBool(bool b) => writer.Write(b);

        public void WriteString(string b) => writer.Write(b ?? "");

        public void WriteBundle(Bundle b) => writer.Write((b ?? new Bundle()).Encode());

        public int ReadInt() => reader.ReadInt32();

        public bool ReadBool() => reader.ReadBoolean();

        public string ReadString() => reader.ReadString();

        public Bundle ReadBundle() => Bundle.Decode(reader.ReadString());

        /// <summary>Queues what was written on the port.</summary>
        public void Send(Port p)
        {
            if (p == null)
            {
                throw new InvalidIOException();
            }
            // Unlike the OS class, which sends the parcel out through the port's connection, this
            // stub queues a copy of the bytes written so far on the port in memory, then runs the
            // port's Arrived callback on the calling thread.
            writer.Flush();
            lock (p.Parcels)
            {
                p.Parcels.Enqueue(stream.ToArray());
            }
            p.Arrived?.Invoke();
        }

        public void Dispose()
        {
            writer.Dispose();
            reader.Dispose();
            stream.Dispose();
        }
    }
}
