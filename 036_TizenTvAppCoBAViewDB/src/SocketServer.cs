/*
 * Accepts Unix-domain stream connections on a background thread and answers each with at most one
 * reply. Initialize sets the listener field that Accept reads, and the loop runs only while that
 * field is not null. Each connection gets a single read, parsed as JSON. A focus query is answered
 * with the focused entity's ID. A selection sets the shared remote type, then selects by UID,
 * falling back to the not-found handler with the component id.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Common.Socket;

namespace Tizen.Tv.App.CoBA.ViewDB
{
    /// <summary>
    /// The end of the home's SocketClient: listens on home.sock in the app's shared trusted folder and serves
    /// its requests, one JSON request a connection: OnSelected selects the entity of the UID, wantToFocus
    /// answers the focused entity's ID as the candidate.
    /// </summary>
    public class SocketServer : Singleton<SocketServer>
    {
        private Socket listener = null;

        public void Initialize()
        {
            // Repeated calls keep the one listener.
            if (listener != null)
            {
                return;
            }

            try
            {
                string path = DB.PATH_SHARED_TRUSTED + "/home.sock";
                // Deleting the path first clears a file already there, so Bind does not fail on an
                // existing path; File.Delete does not throw when the file is absent.
                File.Delete(path);
                listener = new Socket(AddressFamily.Unix, SocketType.Stream, ProtocolType.IP);
                listener.Bind(new UnixDomainSocketEndPoint(path));
                listener.Listen(10);
                // The accept loop has its own thread: it never ends while the app listens.
                new Thread(Accept) { IsBackground = true, Name = "SocketServer" }.Start();
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("Exception: %s1", e.Message);
                // A null listener after a failure lets a later Initialize try again; no accept
                // thread was started, since Start comes last.
                listener = null;
            }
        }

        private void Accept()
        {
            while (listener != null)
            {
                try
                {
                    using (Socket socket = listener.Accept())
                    {
                        // One Receive of at most 1024 bytes. A longer request, or one sent in
                        // pieces, is read only in part; the JSON parse then throws and the catch
                        // below logs it.
                        byte[] readData = new byte[1024];
                        int length = socket.Receive(readData);
                        RequestSocketData request = JsonSerializer.Deserialize<RequestSocketData>(Encoding.ASCII.GetString(readData, 0, length));
                        FSLogger.InfoC("Receive: %s1", request?.GetDataString());
                        // A body of JSON null gives a null request: neither branch runs and the
                        // connection closes with no reply.
                        if (request?.eventType == "wantToFocus")
                        {
                            ReturnSocketData reply = new ReturnSocketData()
                            {
                                eventType = request.eventType,
                                candidateId = Singleton<EntityCache>.GetInstance().FocusEntity()?.ID
                            };
                            socket.Send(Encoding.ASCII.GetBytes(JsonSerializer.Serialize(reply)));
                        }
                        else if (request?.eventType == "OnSelected")
                        {
                            // For example "2" becomes (RemoteType)2. Text that is not a number
                            // throws, so the selection is skipped.
                            RemoteUtil.remoteType = (RemoteType)int.Parse(request.remoteType, NumberStyles.Any, CultureInfo.InvariantCulture);
                            if (Singleton<EntityCache>.GetInstance().OnSelected(request.uid) == false && !String.IsNullOrEmpty(request.componentId))
                            {
                                Singleton<EntityCache>.GetInstance().NotFoundEntityHandler?.Invoke(request.componentId);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Catching inside the loop keeps one bad connection from ending the accept
                    // thread.
                    FSLogger.ErrorC("Exception: %s1", e.Message);
                }
            }
        }
    }
}
