// Stand-in for the OS's carriage of message ports and RPC ports between apps: a local (Unix) socket per listening
// port in the ports folder of the run folder that TV_RUN_DIR names (made when missing), named after the port and its
// app. Without TV_RUN_DIR ports stay within their process.
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace Tizen.Applications
{
    /// <summary>
    /// A listening port is the socket file "port@app" in the run folder (made when missing); a sender in another
    /// process connects to it and exchanges frames (a kind byte, a length, the bytes). A port is found by its app id
    /// (its case aside: an app's id here is TV_APP_ID or its program's name), else, where anyApp, the only app that
    /// listens on that port name.
    /// </summary>
    internal static class LocalPorts
    {
        // Null without a run folder.
        private static string Folder()
        {
            string dir = Environment.GetEnvironmentVariable("TV_RUN_DIR");
            if (string.IsNullOrEmpty(dir))
            {
                return null;
            }
            dir = Path.Combine(dir, "ports");
            Directory.CreateDirectory(dir);
            return dir;
        }

        private static string Escape(string name) => name.Replace('/', '_');

        /// <summary>Listens on the port's socket (a file left by an ended process is replaced); each connection is
        /// served on its own background thread. Null (logged when it fails) without a run folder or when the socket
        /// cannot be made: the port then listens in this process only.</summary>
        internal static Socket Listen(string portName, string appId, Action<NetworkStream> serve)
        {
            string folder = Folder();
            if (folder == null)
            {
                return null;
            }
            var server = new Socket(AddressFamily.Unix, SocketType.Stream, ProtocolType.Unspecified);
            try
            {
                string path = Path.Combine(folder, Escape(portName) + "@" + appId);
                File.Delete(path);
                server.Bind(new UnixDomainSocketEndPoint(path));
                server.Listen(16);
            }
            catch (Exception e) when (e is SocketException || e is IOException || e is ArgumentException || e is UnauthorizedAccessException)
            {
                Log.Warn("LocalPorts", "no socket for port " + portName + ": " + e.Message);
                server.Dispose();
                return null;
            }
            var accept = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        Socket client = server.Accept();
                        var serving = new Thread(() =>
                        {
                            using (var stream = new NetworkStream(client, true))
                            {
                                try
                                {
                                    serve(stream);
                                }
                                catch (IOException)
                                {
                                }
                            }
                        }) { IsBackground = true, Name = "port " + portName };
                        serving.Start();
                    }
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
                {
                }
            }) { IsBackground = true, Name = "listen " + portName };
            accept.Start();
            return server;
        }

        /// <summary>Stops listening and removes the socket file.</summary>
        internal static void Close(Socket server, string portName, string appId)
        {
            if (server == null)
            {
                return;
            }
            server.Dispose();
            File.Delete(Path.Combine(Folder(), Escape(portName) + "@" + appId));
        }

        /// <summary>A connection to the port of the app listening in another process; null when none listens.</summary>
        internal static NetworkStream Connect(string portName, string appId, bool anyApp)
        {
            string folder = Folder();
            if (folder == null)
            {
                return null;
            }
            string[] files = Directory.GetFiles(folder, Escape(portName) + "@*");
            string path = Array.Find(files, f => string.Equals(Path.GetFileName(f), Escape(portName) + "@" + appId, StringComparison.OrdinalIgnoreCase));
            if (path == null && anyApp && files.Length == 1)
            {
                path = files[0];
            }
            if (path == null)
            {
                return null;
            }
            var socket = new Socket(AddressFamily.Unix, SocketType.Stream, ProtocolType.Unspecified);
            try
            {
                socket.Connect(new UnixDomainSocketEndPoint(path));
            }
            catch (SocketException)
            {
                socket.Dispose();
                return null;
            }
            return new NetworkStream(socket, true);
        }

        internal static void Write(Stream stream, byte kind, byte[] data)
        {
            var frame = new byte[5 + data.Length];
            frame[0] = kind;
            BitConverter.GetBytes(data.Length).CopyTo(frame, 1);
            data.CopyTo(frame, 5);
            lock (stream)
            {
                stream.Write(frame, 0, frame.Length);
                stream.Flush();
            }
        }

        /// <summary>The next frame; false at the end of the connection.</summary>
        internal static bool Read(Stream stream, out byte kind, out byte[] data)
        {
            kind = 0;
            data = null;
            byte[] head = new byte[5];
            if (!Fill(stream, head))
            {
                return false;
            }
            kind = head[0];
            data = new byte[BitConverter.ToInt32(head, 1)];
            return Fill(stream, data);
        }

        private static bool Fill(Stream stream, byte[] buffer)
        {
            int done = 0;
            while (done < buffer.Length)
            {
                int n;
                try
                {
                    n = stream.Read(buffer, done, buffer.Length - done);
                }
                catch (IOException)
                {
                    return false;
                }
                if (n == 0)
                {
                    return false;
                }
                done += n;
            }
            return true;
        }
    }
}
