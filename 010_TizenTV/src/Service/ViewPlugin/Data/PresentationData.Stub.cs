/*
 * Receives messages that companion processes send over IPC as bundles and queues them. It drains
 * the queue at once, or from a 100 ms NUI timer while the window is focused and a key event has
 * not yet arrived, so incoming data waits behind pending input. Each dequeued message is
 * dispatched by its function name to the update, move, menu, page-load, focus, reset or selection
 * handlers in the other half of the class. Serialized entity lists carried in DBChanged messages
 * are rebuilt with BinaryFormatter through a binder that admits only a fixed set of data types.
 * The queue, the timer and retryCount are shared state, used in the order Received, then
 * UnprocessedReceivedData, then ProcessRecivedData.
 */
using System;
using Tizen.Applications;
using Tizen.NUI;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.BusinessData;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Tizen.TV.Service.ViewPlugin.Data
{
    #region IPC-Received Data Operation
    public partial class PresentationData
    {
        /// <summary>
        /// Limits BinaryFormatter to the entity data types and to the primitive, string, date,
        /// list, nullable and array shapes built from them; any other type named in the stream
        /// makes deserialization throw.
        /// </summary>
        private sealed class EntityDataBinder : SerializationBinder
        {
            /// <summary>
            /// Concrete types accepted by name; arrays and generic types pass only when IsAllowed
            /// reduces them to these types or to leaf types.
            /// </summary>
            private static readonly HashSet<Type> AllowedTypes = new HashSet<Type>
            {
                typeof(EntityData),
                typeof(TableEntity),
                typeof(ElementData),
                typeof(TableElement),
                typeof(TableMenuItem)
            };

            public override Type BindToType(string assemblyName, string typeName)
            {
                // Resolves the type from the assembly-qualified name carried in the stream; an
                // unresolvable name gives null and is rejected the same way as a disallowed type.
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (type == null || !IsAllowed(type))
                {
                    throw new SerializationException("Type is not allowed: " + typeName);
                }
                return type;
            }

            /// <summary>
            /// Recursive check: an array passes when its element type passes, and List&lt;&gt; or
            /// Nullable&lt;&gt; passes when every type argument passes. For example
            /// List&lt;EntityData&gt; passes through its argument EntityData, while
            /// Dictionary&lt;string,int&gt; fails at its generic definition before its arguments
            /// are looked at.
            /// </summary>
            private static bool IsAllowed(Type type)
            {
                if (type.IsArray)
                {
                    return IsAllowed(type.GetElementType());
                }

                if (type.IsGenericType)
                {
                    Type definition = type.GetGenericTypeDefinition();
                    if (definition != typeof(List<>) && definition != typeof(Nullable<>))
                    {
                        return false;
                    }
                    return type.GetGenericArguments().All(IsAllowed);
                }

                // Leaf types accepted without being listed: every primitive, every enum, string
                // and DateTime.
                if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(DateTime))
                {
                    return true;
                }

                return AllowedTypes.Contains(type);
            }
        }

        /// <summary>
        /// Returns the deserialized list, or null on a null buffer, a disallowed type, a root
        /// object of another type or any other failure, because every exception is logged and
        /// swallowed here; ProcessRecivedData replaces a null result with an empty list.
        /// </summary>
        public List<EntityData> GetEntityDataList(string process, string UID, byte[] dataArray)
        {
            try
            {
                if(dataArray == null)
                {
                    throw new Exception("Serialized Data is null");
                }

                List<EntityData> entityDataList = null;
                using (new CheckTime($"Deserialize Notified Data, {process}'s Notified UID({UID})"))
                {
                    MemoryStream stream = new MemoryStream(dataArray);
                    IFormatter formatter = new BinaryFormatter() { Binder = new EntityDataBinder() };
                    stream.Seek(0, SeekOrigin.Begin);

                    // The cast throws when the root object is not a List<EntityData>, which also
                    // ends in the null return.
                    entityDataList = (List<EntityData>)formatter.Deserialize(stream);
                }

                if (entityDataList != null && entityDataList.Count > 0)
                {
                    FSLogger.DebugC("[Notified UID(%s1)] Received update data: Update EntityData Count(%d1), %s2", entityDataList.Count, s1: UID, s2: process);

                    foreach (var x in entityDataList)
                    {
                        // A null entityData makes the lifted comparison false, so that row is
                        // logged as invalid instead of throwing.
                        if (x.entityData?.UID >= 0)
                        {
                            FSLogger.DebugC("[Notified UID(%s1)] EntityUID(%d1), ElementCount(%d2)", x.entityData.UID, x.elementDataList?.Count ?? -1, s1: UID);
                        }
                        else
                        {
                            FSLogger.ErrorC("entityData.entityData.UID is not valid");
                        }

                        if (x.elementDataList?.Count > 0)
                        {
                            foreach (ElementData element in x.elementDataList)
                            {
                                FSLogger.DebugC("[Notified UID(%s1)] EntityUID(%d1), ElementCount(%d2), UIJson(%s2)", x.entityData?.UID ?? -1, x.elementDataList?.Count ?? -1, s1: UID, s2: element.elementData.UIJson);
                            }
                        }
                    }
                }

                return entityDataList;
            }
            catch (Exception e)
            {
                FSLogger.ErrorC("[Exception] %s1, %s2", s1: process, s2: UID);
                FSLogger.Exception(e);
                return null;
            }
        }

        /// <summary>
        /// Entry point for IPC messages; a null bundle is dropped before it is queued. The timer is
        /// created on the first call and reused; its Tick returns true to keep ticking while the
        /// drain stops early on a pending key, and false once the queue is empty.
        /// </summary>
        public void Received(string process, string funcName, Bundle data)
        {
            FSLogger.InfoC("[%s1]-[%s2]", s1: process, s2: funcName);
            if (data == null)
                return;

            ReceivedData rdata = new ReceivedData(process, funcName, data);

            ReceivedDataQueue.Enqueue(rdata);

            if (dequeueTimer == null)
            {
                dequeueTimer = new Timer(100);
                dequeueTimer.Tick += (object source, Timer.TickEventArgs e) =>
                {
                    if (UnprocessedReceivedData())
                    {
                        return true;
                    }

                    return false;
                };
            }

            // Stops any running timer and drains synchronously first. Only when that drain stops
            // on a pending key event is the timer restarted, with a fresh retry budget.
            dequeueTimer.Stop();
            if (UnprocessedReceivedData())
            {
                retryCount = 0;
                dequeueTimer.Start();
            }
        }

        /// <summary>
        /// Processes queued messages in arrival order until the queue is empty, returning false, or
        /// until it defers by returning true while the window is focused and a key event has not
        /// yet arrived. Each deferral uses one of 10 retries; after the tenth the message is
        /// processed anyway, so at the 100 ms tick a message waits about one second at most.
        /// </summary>
        private bool UnprocessedReceivedData()
        {
            bool keyEventPending;
            while (true)
            {
                if (ReceivedDataQueue.Count <= 0)
                {
                    FSLogger.InfoC("Success, Count  == 0");
                    return false;
                }

                if (CurrentState.WindowFocused)
                {
                    keyEventPending = KeyChecker.GetInstance().CheckNotArrivedKeyEvent();
                    if (keyEventPending)
                    {
                        if (retryCount < 10)
                        {
                            FSLogger.InfoC("Break CheckNotArrivedKeyEvent. retryCount %d1", retryCount);
                            retryCount++;
                            return true;
                        }
                    }
                }
                // Reached with no window focus, no pending key or an exhausted budget; the budget
                // is reset so the next message gets its own 10 retries.
                retryCount = 0;
                ReceivedData rdata = ReceivedDataQueue.Dequeue();
                ProcessRecivedData(rdata.Process, rdata.FuncName, rdata.Data);
                // The bundle is disposed right after processing, so no handler may keep a
                // reference to it.
                rdata.Data.Dispose();
                rdata = null;
            }
        }

        /// <summary>
        /// Every message must carry a UID item, or nothing is dispatched. Function names that no
        /// case matches fall through the switch and are ignored.
        /// </summary>
        private void ProcessRecivedData(string process, string funcName, Bundle data)
        {
            string strUID;
            data.TryGetItem("UID", out strUID);
            if(string.IsNullOrEmpty(strUID))
            {
                FSLogger.ErrorC("UID is empty");
                return;
            }
            FSLogger.InfoC("[%s1/%s3]-[%s2]", s1: process, s2: funcName, s3: strUID);

            switch (funcName)
            {
                //Data Model Changed from Companion Process
                case "DBChanged":
                    List<EntityData> updatedList = null;
                    byte[] arryUPDATELIST;
                    // UPDATELIST holds a serialized List<EntityData>. A missing item and a failed
                    // deserialization both become an empty list, so UpdateData always receives a
                    // non-null list.
                    data.TryGetItem("UPDATELIST", out arryUPDATELIST);
                    if (arryUPDATELIST != null)
                    {
                        updatedList = GetEntityDataList(process, strUID, arryUPDATELIST);
                        if(updatedList == null)
                        {
                            updatedList = new List<EntityData>();  //null is not expected. To work additional functions when it is null
                        }
                    }
                    else
                    {
                        updatedList = new List<EntityData>();  //null is not expected. To work additional functions when it is null
                    }

                    List<string> childEntityList = null;
                    string strChildEntityList;
                    data.TryGetItem("CHILDLIST", out strChildEntityList);
                    if(!string.IsNullOrEmpty(strChildEntityList))
                    {
                        // CHILDLIST is an underscore-joined id string; for example "12_15_20"
                        // becomes the list "12", "15", "20".
                        childEntityList = strChildEntityList.Split('_').ToList();
                    }
                    else
                    {
                        childEntityList = new List<string>();  //null is not expected. To work additional functions when it is null
                    }

                    FSLogger.InfoC("CHILDLIST[%s1] Count[%d1]", childEntityList.Count, s1: strChildEntityList);
                    
                    UpdateData(process, strUID, updatedList, childEntityList);

                    // Both lists were built here for this single call, so they are emptied once
                    // UpdateData returns.
                    childEntityList.Clear();
                    updatedList.Clear();

                    break;
                case "RequestMove":
                    string strTimeout;
                    // TIMEOUT is passed on as text; RequestMove treats only the exact string
                    // "True" as blocking back.
                    data.TryGetItem("TIMEOUT", out strTimeout);
                    FSLogger.DebugC("RequestMove : %s1, %s2, %s3", s1: process, s2: strUID, s3: strTimeout);
                    RequestMove(process, strUID, strTimeout);
                    break;
                case "RequestMenu":
                    FSLogger.DebugC("RequestMenu : %s1, %s2", s1: process, s2: strUID);
                    RequestMenu(process, strUID);
                    break;
                case "RequestLoadPage":
                    FSLogger.DebugC("RequestLoadPage : %s1, %s2", s1: process, s2: strUID);
                    RequestLoadPage(process, strUID);
                    break;
                case "SetFocus":
                    FSLogger.DebugC("SetFocus : %s1, %s2", s1: process, s2: strUID);
                    SetFocus(process, strUID);
                    break;
                case "UpdateAll":
                    FSLogger.DebugC("UpdateAll : %s1, %s2", s1: process, s2: strUID);
                    // The UID from the message is logged, but UpdateAll is always called with "1".
                    UpdateAll(process, "1");
                    break;
                case "OnSelectedDone":
                    FSLogger.DebugC("OnSelectedDone : %s1, %s2", s1: process, s2: strUID);
                    // Only the sidebar process may complete a selection; other senders are logged
                    // and ignored.
                    if (!process.Equals(DataDef.SIDEBAR_PROCESS))
                    {
                        FSLogger.DebugC("OnSelectedDone can be called from %s1: %s2, %s3", s1: DataDef.SIDEBAR_PROCESS, s2: process, s3: strUID);
                        break;
                    }
                    SelectedDoneItem(process, strUID);
                    break;
            }
        }
        #endregion IPC-Received Data Operation
    }
}
