/*
 * Collects the arguments of one call to the service and performs that call over IPC. PushIn,
 * PushOut and PushInOut record objects in inList, outList or both, storing bools as a byte 1 or 0.
 * Run serializes inList under a tag built from the function code and sends it in a native
 * MessageBuffer; for a synchronous call it then reads the reply buffer and deserializes it into
 * outList. Load performs the same reply step on a buffer received from elsewhere. The push calls
 * must come before Run or Load, in the order the data is laid out, and Destroy ends the instance's
 * use by nulling both lists.
 */
using Tizen.TV.Broadcast.TVService.Types;

/// <summary>
/// Represents the marshalling of calls to the service over IPC.
/// </summary>
namespace Tizen.TV.Broadcast.TVService.Core
{
    using global::System;
    using global::System.Collections.Generic;

    /// <summary>
    /// Represents the methods of MarshalHelperProxy.
    /// </summary>
    internal class MarshalHelperProxy
    {
        /// <summary>
        ///  List of objects used to store the input value
        /// </summary>
        public List<object> inList = new List<object>();

        /// <summary>
        /// List of objects used to store the output value
        /// </summary>
        public List<object> outList = new List<object>();

        /// <summary>
        /// Adds the boolean type objects into the inList list
        /// </summary>
        /// <param name="obj">
        /// The objects that should be added into the inList
        /// </param>
        public void PushIn(bool obj)
        {
            // Bools travel as a single byte, 1 for true and 0 for false, rather than as a boxed
            // bool.
            byte value = 1;
            if (obj == false)
            {
                value = 0;
            }
            inList.Add(value);
            Logger.Debug(string.Format("bool={0}", obj));
        }

        /// <summary>
        /// Add the objects into the inList list
        /// </summary>
        /// <param name="obj">
        /// The objects that should be added
        /// </param>
        public void PushIn(object obj)
        {
            // The object is stored by reference and serialized only when Run is called, so changes
            // made before then are sent.
            inList.Add(obj);
            Logger.Debug(string.Format("object obj={0}", obj));
        }

        /// <summary>
        /// Stores the input and output value
        /// </summary>
        /// <param name="obj">
        /// The objects to store the input and output value
        /// </param>
        public void PushInOut(bool obj)
        {
            byte value = 1;
            if (obj == false)
            {
                value = 0;
            }
            // The same byte is added to both lists, once as request data and once as an entry of
            // the reply list.
            inList.Add(value);
            outList.Add(value);
            Logger.Debug(string.Format("bool obj={0}", value));
        }

        /// <summary>
        /// Stores the input and output value
        /// </summary>
        /// <param name="obj">
        /// The objects to store the input and output value
        /// </param>
        public void PushInOut(object obj)
        {
            // The same reference goes into both lists, so the object is both sent and, after a
            // synchronous Run, handed to deserialization together with the reply.
            inList.Add(obj);
            outList.Add(obj);
            Logger.Debug(string.Format("object obj={0}", obj));
        }

        /// <summary>
        /// Store the output bool value
        /// </summary>
        /// <param name="obj">
        /// The objects whose output value should be obtained
        /// </param>
        public void PushOut(bool obj)
        {
            byte value = 1;
            if (obj == false)
            {
                value = 0;
            }
            // Nothing is sent for this argument; it only takes a place in the reply list.
            outList.Add(value);
            Logger.Debug(string.Format("bool obj={0}", value));
        }

        /// <summary>
        /// Store the output value
        /// </summary>
        /// <param name="obj">
        /// The objects whose output value should be obtained
        /// </param>
        public void PushOut(object obj)
        {
            // Out objects are not sent; they are handed to the deserializer, in push order, when
            // the reply arrives.
            outList.Add(obj);
            Logger.Debug(string.Format("object obj={0}", obj));
        }

        /// <summary>
        /// Run sets, gets and invokes the type of the method function and returns true or false based on the task.
        /// </summary>
        /// <param name="IPCConnection"> 
        /// The IPC connection of the class
        /// </param>
        /// <param name="interfaceName">
        /// The name of the interface
        /// </param>
        /// <param name="methodName">
        /// The name of the method
        /// </param>
        /// <param name="functionCode">
        /// The function code
        /// </param>
        /// <param name="asyncCall">
        /// True for asynccall and false for sync call
        /// </param>
        /// <returns>
        /// A boolean value indicating success or failure
        /// </returns>
        public bool Run(TVServiceAPIConnection IPCConnection, string interfaceName, string methodName, short functionCode, bool asyncCall = false)
        {
            Logger.Debug("Run " + methodName);
            bool bResult = false;
       
            using (Formatter formatter = new Formatter())
            {
                // The function code also serves as the tag under which the argument list is
                // serialized.
                TagAttribute attribute = new TagAttribute(functionCode);

                // Serializing Data
                formatter.Serialize(attribute, inList);
                using (MessageBuffer inBuf = new MessageBuffer())
                {
                    using (MessageBuffer outBuf = new MessageBuffer())
                    {
                        // The whole serialized request is copied into the native buffer in one
                        // piece.
                        inBuf.PushConcatenated(formatter.GetInputStream());
                        Logger.Debug(string.Format("inList size={0}, outList.size={1}", inList.Count, outList.Count));
                        if (asyncCall == true)
                        {
                            // Asynchronous calls return the send result at once; outBuf is never
                            // read and outList stays untouched.
                            bResult = IPCConnection.CallAsync(interfaceName, functionCode, inBuf);
                        }
                        else
                        {
                            if (IPCConnection.Call(interfaceName, functionCode, inBuf, outBuf) == true)
                            {
                                // The reply is copied out whole: its full native size sets the
                                // managed array length, and the array is then loaded into the
                                // formatter and deserialized into outList.
                                int size = (int)MessageBuffer.TCMessageBuffer_GetFullBufferSize(outBuf.Handle);
                                byte[] buf = new byte[size];
                                outBuf.ReadConcatenated(buf, size, 0);
                                formatter.SerOutputStream(buf, 0, size);
                                formatter.Deserialize(outList);
                                bResult = true;
                            }
                            else
                            {
                                // On failure outList keeps the objects as they were pushed.
                                bResult = false;
                                Logger.Error("IPCConnection.Call false");
                            }
                        }
                    }
                }
                // Returning inside the using blocks still disposes both native buffers and the
                // formatter.
                return bResult;
            }
        }

        /// <summary>
        /// Load is used to intialize the class with a meassage buffer which contains the request and response stream
        /// from the service application.
        /// </summary>
        /// <param name="buffer">
        /// The MessageBuffer class object .
        /// </param>
        /// <returns>
        /// A boolean value indicating success or failure
        /// </returns>
        public bool Load(MessageBuffer buffer)
        {
            using (Formatter formatter = new Formatter())
            {
                // Same reply path as a synchronous Run: the whole buffer is copied out, loaded and
                // deserialized into outList.
                int size = (int)MessageBuffer.TCMessageBuffer_GetFullBufferSize(buffer.Handle);
                byte[] buf = new byte[size];
                buffer.ReadConcatenated(buf, size, 0);
                formatter.SerOutputStream(buf, 0, size);
                formatter.Deserialize(outList);
            }
            // The result is always true, so failures surface only as exceptions. The caller keeps
            // ownership of buffer, which is not disposed here.
            return true;
        }

        /// <summary>
        /// Clears inList and outList
        /// </summary>
        public void Destroy()
        {
            inList.Clear();
            outList.Clear();
            inList.TrimExcess();
            outList.TrimExcess();
            // Once the lists are null, any further Push call throws NullReferenceException, so the
            // instance cannot be reused.
            inList = null;
            outList = null;
        }
    }
}
