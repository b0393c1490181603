/*
 * Sends JSON events over Unix domain stream sockets to another app's endpoint file and, for a
 * focus query, reads back a candidate id. Both public methods check the app id, poll for the
 * endpoint file, serialize a RequestSocketData to ASCII JSON and pass it to Send, which connects,
 * retries on refused or unavailable addresses and closes the socket. SendOnSelected requests a CPU
 * boost for the target app after a successful send, while the focus path requests it before
 * sending. Focus queries are serialized by a lock, but selection events are not.
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Common.Socket;
using Tizen.System;
using System;
using System.Net.Sockets;
using System.Threading;
using System.Text.Json;
using Tizen.TV.Service.ViewPlugin.Common.KeySystem;
using static Tizen.System.Resource;

namespace Tizen.TV.Service.ViewPlugin.Common
{
    public class SocketClient : Singleton<SocketClient>
    {
        /// <summary>
        /// Lets only one wantToFocus round trip run at a time through GetWantToFocusID.
        /// </summary>
        private readonly object wantToFocusLock = new object();
        /// <summary>
        /// Returns true only when the target replied with a non-blank candidate id, which is then
        /// in compID. On failure compID is "" if the check failed before sending, or null once Send
        /// was reached.
        /// </summary>
        public bool GetWantToFocusID(string bpAppID, out string compID)
        {
            FSLogger.DebugC($"Event: {FSLogger.GetEnumName(SocketEvent.wantToFocus)} bpAppID: {bpAppID}");
            lock (wantToFocusLock)
            {
                return SocketWantToFocus(bpAppID, out compID);
            }
        }
        public bool SendOnSelected(string UID, string bpAppID, string componentID)
        {
            FSLogger.DebugC($"SendOnSelected UID: {UID} bpAppID: {bpAppID}, componentID : {componentID}");

            // UID is rejected when it is whitespace only, but bpAppID is rejected only when null
            // or empty.
            if (string.IsNullOrWhiteSpace(UID))
            {
                FSLogger.ErrorC("UID is null or empty.");
                return false;
            } 
            else if (string.IsNullOrEmpty(bpAppID))
            {
                FSLogger.ErrorC("bpAppID is null or empty.");
                return false;
            }

            try
            {
                // May block for about five seconds (50 polls, 100 ms apart) while waiting for the
                // endpoint file to appear.
                string endPointPath = GetSocketEndPointPath(bpAppID);
                if (string.IsNullOrEmpty(endPointPath))
                {
                    FSLogger.ErrorC($"{bpAppID}. No endPontPath");
                    return false;
                }

                // remoteType is the numeric value of the last input remote type, written as a
                // string and read from KeyChecker at send time.
                RequestSocketData requestSocketData = new RequestSocketData()
                {
                    eventType = SocketEvent.OnSelected.ToString(),
                    uid = UID,
                    componentId = componentID,
                    remoteType = ((int)KeyChecker.GetInstance().LastInputRemoteType).ToString()
                };

                string requestData = JsonSerializer.Serialize(requestSocketData);
                // ASCII encoding turns any non-ASCII character in the ids into '?'.
                byte[] message = global::System.Text.Encoding.ASCII.GetBytes(requestData);
                // OnSelected gets up to 100 connect attempts, and no reply is read.
                var isSent = Send(SocketEvent.OnSelected, message, endPointPath, bpAppID);

                if (isSent)
                {
                    using (new CheckTime($"ResourceSetCpuInheritance: {bpAppID}"))
                    {
                        // The boost is requested only after the event was delivered, inside a
                        // CheckTime scope.
                        ResourceSetCpuInheritance(HighPerfomanceType.BOOST_POLICY_DYNAMIC_FREQ_SCALING, bpAppID, 500);
                    }

                    return true;
                }
            }
            catch (PlatformNotSupportedException pe)
            {
                // Raised by CreateUnixDomainSocketEndPoint when no UnixDomainSocketEndPoint type
                // can be found.
                FSLogger.ErrorC($"{bpAppID} - {pe.Message}");
            }
            catch (SocketException se)
            {
                FSLogger.ErrorC($"[SocketException] Message:: {se.Message}");
                FSLogger.ErrorC($"[SocketException] ErrorCode: {se.ErrorCode}, SocketErrorCode: {FSLogger.GetEnumName(se.SocketErrorCode)}");
            }
            catch (Exception ex)
            {
                FSLogger.Error(ex);
            }

            // Reached when Send returned false or an exception was caught and logged.
            return false;
        }


        private bool SocketWantToFocus(string bpAppID, out string compID)
        {
            compID = "";
            if (string.IsNullOrEmpty(bpAppID))
            {
                FSLogger.ErrorC("bpAppID is null or empty.");
                return false;
            }

            FSLogger.DebugC($"ResourceSetCpuInheritance: {bpAppID}");
            // Requested before the endpoint lookup, so the boost happens even if no endpoint
            // appears or the send fails.
            ResourceSetCpuInheritance(HighPerfomanceType.BOOST_POLICY_DYNAMIC_FREQ_SCALING, bpAppID, 500);

            try
            {
                string endPointPath = GetSocketEndPointPath(bpAppID);
                if (string.IsNullOrEmpty(endPointPath))
                {
                    FSLogger.ErrorC($"{bpAppID}. No endPontPath");
                    return false;
                }

                RequestSocketData requestSocketData = new RequestSocketData()
                {
                    eventType = SocketEvent.wantToFocus.ToString()
                };
                string requestData = JsonSerializer.Serialize(requestSocketData);
                byte[] message = global::System.Text.Encoding.ASCII.GetBytes(requestData);
                // For this event Send makes a single connect attempt, because its maxRetryCount is
                // 1.
                return Send(SocketEvent.wantToFocus, message, endPointPath, bpAppID, out compID);

            }
            catch (PlatformNotSupportedException pe)
            {
                FSLogger.ErrorC($"{bpAppID} - {pe.Message}");
            }
            catch (SocketException se)
            {
                FSLogger.ErrorC($"[SocketException] Message:: {se.Message}");
                FSLogger.ErrorC($"[SocketException] ErrorCode: {se.ErrorCode}, SocketErrorCode: {FSLogger.GetEnumName(se.SocketErrorCode)}");
            }
            catch (Exception ex)
            {
                FSLogger.Error(ex);
            }

            return false;
        }

        private bool Send(SocketEvent socketEvent, byte[] message, string endPointPath, string bpAppID)
        {
            return Send(socketEvent, message, endPointPath, bpAppID, out _);
        }

        /// <summary>
        /// Uses one socket at a time for each call. Returns true once a send writes at least one
        /// byte; wantToFocus also needs a parsed reply whose candidateId is not blank, and that id
        /// goes to result.
        /// </summary>
        private bool Send(SocketEvent socketEvent, byte[] message, string endPointPath, string bpAppID, out string result)
        {
            result = null;
            bool retVal = false;
            using (new CheckTime($"[{socketEvent}] {bpAppID}"))
            {
                Socket socket = new Socket(AddressFamily.Unix, SocketType.Stream, ProtocolType.IP);
                try
                {
                    int retryCount = 0;
                    // Example: if the listener refuses an OnSelected connect every time, there are
                    // 100 attempts 100 ms apart, about ten seconds, and the method returns false.
                    int maxRetryCount = socketEvent == SocketEvent.wantToFocus ? 1 : 100;

                    while (retryCount < maxRetryCount)
                    {
                        try
                        {
                            var endPoint = CreateUnixDomainSocketEndPoint(endPointPath);
                            socket.Connect(endPoint);
                            // Connect throws when it fails, so this branch only covers a socket
                            // that reports not connected after Connect returned.
                            if (!socket.Connected)
                            {
                                FSLogger.ErrorC($"{endPointPath} is not connected");
                                return false;
                            }

                            if (socket.Send(message, message.Length, SocketFlags.None) > 0)
                            {
                                retVal = true;
                                if (socketEvent == SocketEvent.wantToFocus)
                                {
                                    // The reply is read on the same connected socket right after
                                    // the send.
                                    if (OnReceivedData(socket, out var returnSocketData) &&
                                        returnSocketData != null &&
                                        !string.IsNullOrWhiteSpace(returnSocketData.candidateId))
                                    {
                                        result = returnSocketData.candidateId;
                                        FSLogger.ErrorC($"result(candidateId) : {result}");
                                    }
                                    else
                                    {
                                        retVal = false;
                                    }
                                }
                                // Leaves the loop after the first send that writes bytes, whether
                                // or not the reply parsed.
                                break;
                            }

                        }
                        catch (SocketException se)
                        {
                            if (se.SocketErrorCode == SocketError.ConnectionRefused ||
                               se.SocketErrorCode == SocketError.AddressNotAvailable)
                            {
                                FSLogger.DebugC($"[{retryCount}/{maxRetryCount}] Retry. {FSLogger.GetEnumName(se.SocketErrorCode)}");
                                // The failed socket cannot be reused after Close, so a new one is
                                // made for the next attempt, 100 ms later.
                                Thread.Sleep(100);
                                socket.Close();
                                socket = new Socket(AddressFamily.Unix, SocketType.Stream, ProtocolType.IP);
                                // Do retry send 
                            }
                            else
                            {
                                socket.Close();
                                // Any other socket error ends the retries and reaches the caller's
                                // SocketException handler.
                                throw se;
                            }
                        }

                        // Counts every pass through the loop, including one whose send wrote no
                        // bytes.
                        retryCount++;
                    }
                    // The socket is also closed by the finally block; the loop can finish with
                    // retVal false once retries run out.
                    socket.Close();
                }
                finally
                {
                    socket.Close();
                }
            }

            return retVal;
        }

        /// <summary>
        /// Parses what a single Receive call puts into a 1024-byte buffer. It returns false on any
        /// exception, including a JSON parse error. JSON "null" gives true with a null result,
        /// which Send rejects.
        /// </summary>
        private bool OnReceivedData(Socket socket, out ReturnSocketData returnSocketData)
        {
            returnSocketData = null;
            try
            {
                byte[] readData = new byte[1024];
                socket.Receive(readData);
                string ConvertStr = global::System.Text.Encoding.ASCII.GetString(readData);
                // Unused buffer bytes stay zero, so they are trimmed first, then whitespace,
                // before deserializing.
                ConvertStr = ConvertStr.Trim('\0').Trim();
                returnSocketData = JsonSerializer.Deserialize<ReturnSocketData>(ConvertStr);
            }
            catch (Exception e)
            {
                FSLogger.Error(e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Get endpoint path
        /// </summary>
        private string GetSocketEndPointPath(string bpAppID)
        {
            // Polls up to 50 times, sleeping 100 ms after each miss. Returns "" if the file never
            // appears, which both callers treat as failure.
            string endPointPath = "";
            int retryCount = 1;
            int maxRetryCount = 50;
            while (retryCount <= maxRetryCount)
            {
                endPointPath = CheckSocketEndPointPath(bpAppID);
                if (string.IsNullOrEmpty(endPointPath))
                {
                    FSLogger.DebugC($"[{retryCount}/{maxRetryCount}] {bpAppID} No socket endpoint path");
                    Thread.Sleep(100);
                    retryCount++;
                }
                else
                {
                    break;
                }
            }
            return endPointPath;
        }

        private string CheckSocketEndPointPath(string bpAppID)
        {
            // The path is built from the app id. This only checks that the file exists, not that
            // anything is listening on it.
            string endPointPath = "/home/owner/apps_rw/" + bpAppID + "/shared/trusted/home.sock";
            if (!global::System.IO.File.Exists(endPointPath))
            {
                FSLogger.InfoC($"{bpAppID} has no socket endpoint path");
                return "";
            }

            return endPointPath;
        }

        private static global::System.Net.EndPoint CreateUnixDomainSocketEndPoint(String endPoint)
        {
            // Looks up the endpoint type by reflection, first in the assembly that defines Socket
            // and then in System.Core.
            var unixDomainSocketEndPointType = typeof(Socket).Assembly.GetType("System.Net.Sockets.UnixDomainSocketEndPoint") ?? Type.GetType("System.Net.Sockets.UnixDomainSocketEndPoint, System.Core");
            if (unixDomainSocketEndPointType == null)
                throw new PlatformNotSupportedException("Current process is not running a compatible .NET runtime.");

            // Calls the string constructor with the path to build the endpoint passed to Connect.
            var handle = unixDomainSocketEndPointType.GetConstructor(new[] { typeof(string) });
            return (global::System.Net.EndPoint)handle.Invoke(new[] { endPoint });
        }
    }
}
