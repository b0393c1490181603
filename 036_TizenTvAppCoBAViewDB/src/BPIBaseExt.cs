/*
 * Implements BPIBaseExtension by passing each request to shared singletons: entity requests,
 * child-list and transaction calls go to ImplViewDB, while service readiness, service commands and
 * full updates go to IPCProxy. Handlers are stored in CallbackManager or EntityCache, and position
 * lookups go through EntityCache. Most methods wrap their work in a CheckTime named after the
 * method, created in a using block so it is disposed on return or on a throw. The class holds no
 * state itself, so every instance works on the same singleton data.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.ViewDB
{
    public class BPIBaseExt : BPIBaseExtension
    {
        /// <summary>
        /// Factory that logs and returns a new instance on each call; since nothing is kept per
        /// instance, separate instances behave identically.
        /// </summary>
        public static BPIBaseExt Alloc()
        {
            FSLogger.DebugC("%s1");
            return new BPIBaseExt();
        }

        public override bool RequestMenu(object obj)
        {
            // The instance is named so Check("STEP") can run after the send and before the using
            // block disposes it on return.
            using (var _ = new CheckTime(nameof(RequestMenu)))
            {
                var ret = Singleton<ImplViewDB>.GetInstance().SendWithUID(nameof(RequestMenu), obj);
                _.Check("STEP");
                return ret;
            }
        }

        public override void RequestLoadPage(object obj)
        {
            using (new CheckTime(nameof(RequestLoadPage)))
            {
                Singleton<ImplViewDB>.GetInstance().SendWithUID(nameof(RequestLoadPage), obj);
            }
        }

        public override bool IsServiceReady(string command)
        {
            using (new CheckTime(nameof(IsServiceReady)))
            {
                return Singleton<IPCProxy>.GetInstance().IsServiceReady(command);
            }
        }

        /// <summary>
        /// Packs the command under "SERVICE_COMMAND" plus each pair of values into one Bundle and
        /// sends it under the name "InvokeService". Returns true once Send returns; any exception
        /// from AddItem or Send is logged and turns into false. With null values only the command
        /// is sent.
        /// </summary>
        public override bool InvokeService(string command, Dictionary<string, string> values)
        {
            using (new CheckTime(nameof(InvokeService)))
            {
                // The bundle is disposed after the send, whether it succeeded or threw.
                using (var bundle = new Tizen.Applications.Bundle())
                {
                    try
                    {
                        bundle.AddItem("SERVICE_COMMAND", command);
                        if (values != null)
                        {
                            foreach (var pair in values)
                            {
                                // Every key and value is written to the debug log before being
                                // added.
                                FSLogger.DebugC($"InvokeService values: {pair.Key}, {pair.Value}");
                                bundle.AddItem(pair.Key, pair.Value);
                            }
                        }

                        Singleton<IPCProxy>.GetInstance().Send(nameof(InvokeService), bundle);

                        return true;
                    }
                    catch (Exception e)
                    {
                        FSLogger.Exception(e);
                    }
                }
                return false;
            }
        }
        public override void SetReplyCallback(InvokeReplyCallback handler)
        {
            using (new CheckTime("SetReplyCallackHandler"))
            {
                // Plain assignment, so a later call replaces the earlier handler; only one is
                // held.
                Singleton<CallbackManager>.GetInstance().InvokeReplyCallback = handler;
            }
        }

        public override void UpdateAll()
        {
            using (new CheckTime(nameof(UpdateAll)))
            {
                Singleton<IPCProxy>.GetInstance().UpdateAll();
            }
        }

        public override void OnSelectedDone(object obj)
        {
            using (new CheckTime(nameof(OnSelectedDone)))
            {
                Singleton<ImplViewDB>.GetInstance().SendWithUID(nameof(OnSelectedDone), obj);
            }
        }

        public override void SetCommonEventCallback(CommonEventCallback handler)
        {
            using (new CheckTime("SetReplyCallackHandler"))
            {
                Singleton<CallbackManager>.GetInstance().SetCommonEventCallBack(handler);
            }
        }

        /// <summary>
        /// Unlike most methods here, this one has no CheckTime wrapper, only a log line; the
        /// handler replaces any earlier one in EntityCache.
        /// </summary>
        public override void SetNotFoundEntityHandler(NotFoundEntityHandler handler)
        {
            FSLogger.DebugC("SetNotFoundEntityHandler");
            Singleton<EntityCache>.GetInstance().NotFoundEntityHandler = handler;
        }

        public override void SetMenuSelectedHandler(MenuSelectedHandler handler)
        {
            FSLogger.DebugC("SetMenuSelectedHandler");
            Singleton<EntityCache>.GetInstance().MenuSelectedHandler = handler;
        }



        public override void ClearChild(object curr)
        {
            using (new CheckTime(nameof(ClearChild)))
            {
                Singleton<ImplViewDB>.GetInstance().ClearChild(curr);
            }
        }

        public override void SyncChildList(object curr)
        {
            using (new CheckTime(nameof(SyncChildList)))
            {
                Singleton<ImplViewDB>.GetInstance().SyncChildList(curr);
            }
        }

        /// <summary>
        /// Forwarded unchanged; this class keeps no record of an open transaction, so pairing
        /// TransactionBegin with TransactionEnd rests with the caller.
        /// </summary>
        public override void TransactionBegin()
        {
            using (new CheckTime(nameof(TransactionBegin)))
            {
                Singleton<ImplViewDB>.GetInstance().TransactionBegin();
            }
        }

        public override void TransactionEnd()
        {
            using (new CheckTime(nameof(TransactionEnd)))
            {
                Singleton<ImplViewDB>.GetInstance().TransactionEnd();
            }
        }


        public override void GetPosition(object curr, out int layerIndex, out int itemIndex)
        {
            using (new CheckTime(nameof(GetPosition)))
            {
                // Any curr that is not an ImplEntity, null included, throws before the out
                // parameters are set, so the caller receives no indices.
                if (!(curr is ImplEntity currentImplEntity))
                {
                    throw new Exception("Failed to GetPosition: currentImplEntity is null");
                }

                // The lookup is keyed only by the entity's UID; the object itself is not passed
                // on.
                Singleton<EntityCache>.GetInstance().GetPosInfo(currentImplEntity.UID, out layerIndex, out itemIndex);
            }
        }


        public override void GetFocusInfo(object curr, out int layerIndex, out int itemIndex)
        {
            using (new CheckTime(nameof(GetFocusInfo)))
            {
                // Same type rule as GetPosition, but the indices come from EntityCache's focus
                // info instead of its position info.
                if (!(curr is ImplEntity currentImplEntity))
                {
                    throw new Exception("Failed to GetFocusInfo: currentImplEntity is null");
                }

                Singleton<EntityCache>.GetInstance().GetFocusInfo(currentImplEntity.UID, out layerIndex, out itemIndex);
            }
        }
    }
}
