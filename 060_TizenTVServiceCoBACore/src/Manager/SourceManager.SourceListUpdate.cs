/*
 * Refreshes the source manager's list of input sources and decides when to announce changes to it.
 * Update requests come from _TryToUpdateSourceList, the static native callback
 * DelegateSourceListChanged and UsbListChanged, and each queues OnSourceChangeEvent on a parallel
 * task. OnSourceChangeEvent drops requests once the manager is finished or power is off, and
 * serializes work on the shared lockForOnSourceChangeEvent. It builds change arguments for the
 * event type, and only when something was added, removed, modified or MBR-changed does it save the
 * cache, send the event, update the current source and preload contents. A request that cannot get
 * the lock sets retryOnSourceChangeEvent, so the thread holding the lock queues one more update
 * when it finishes.
 */
using Tizen.TV.Service.CoBA.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Tizen.TV.Service.CoBA.Core.Manager
{
    public sealed partial class SourceManager : FSPowerManager.IListener
    {
        /// <summary>
        /// Queues a SourceList refresh on a parallel task and returns at once, so callers never
        /// wait for the lock or the diff. The null payload and force travel inside the event
        /// object. OnSourceChangeEvent reads the last entry of a three-entry param array as its
        /// preload flag.
        /// </summary>
        private void _TryToUpdateSourceList(bool force = false)
        {
            FSLogger.DebugC();
            // Exits before queuing, so a finished manager spawns no task; OnSourceChangeEvent
            // repeats the check because the task runs later.
            if (CheckSourceManagerIsFinished())
            {
                FSLogger.ErrorC("Finished => Do Not Start Update Source List");
                return;
            }

            FSParallelThread.Task(o =>
            {
                try
                {
                    OnSourceChangeEvent(new FSEventManager.Object(this, SourceChangeEventType.SourceList, null, force));
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }

                return null;
            });
        }

        /// <summary>
        /// Maps a source category to a device type; for example CABLE_BOX becomes CableSTB. None
        /// and any category not listed fall to Undefined.
        /// </summary>
        private DeviceType ConvertSourceCategoryToDeviceType(SourceCategory sourceCategory)
        {
            DeviceType type;
            switch (sourceCategory)
            {
                case Manager.SourceCategory.CABLE_BOX: type = DeviceType.CableSTB; break;
                case Manager.SourceCategory.GAME_CONSOLE: type = DeviceType.Game; break;
                case Manager.SourceCategory.PC: type = DeviceType.PC; break;
                case Manager.SourceCategory.DISC_PLAYER: type = DeviceType.DVD; break;
                case Manager.SourceCategory.HOME_THEATER: type = DeviceType.HTS; break;
                case Manager.SourceCategory.None:
                default: type = DeviceType.Undefined; break;
            }

            FSLogger.DebugC("SourceCategory:[%s1] ----> DeviceType:[%s2]", FSLogger.GetEnumName(sourceCategory), FSLogger.GetEnumName(type));
            return type;
        }

        /// <summary>
        /// Builds one USBTest change per mount path in usbList and queues each on its own task, so
        /// an empty list produces no events.
        /// </summary>
        private void UsbListChanged(bool connected, List<string> usbList)
        {
            FSLogger.DebugC("UsbListChanged called!!!");
            foreach (var useMount in usbList)
            {
                FSLogger.DebugC("%s1[%d1] mount path: %s2", usbList.IndexOf(useMount), connected ? "Connected" : "Disconnected", useMount);
                // Every field except UsbDevicePath is a constant, so the source ID is the same for
                // each mount path in the loop.
                var getInfo = new SourceInfo
                {
                    SourceType = Manager.SourceType.USB,
                    EditName = "Mass Storage Device",
                    DetectedName = "",
                    IconPath = "",
                    LauncherFocusedIconPath = "",
                    LauncherUnfocusedIconPath = "",                    
                    UniqueKey = "/opt/media/USBDriveAMass Storage Device",
                    ConnectionState = false,
                    PowerState = SourcePowerState.Unknown,
                    MbrActivityIndex = SourceMbrActivityIndex.Invalid,
                    UsbCalledApp = "Source",
                    UsbDeviceType = "USB",
                    UsbDeviceName = "Mass Storage Device",
                    UsbVendorName = "USB",
                    UsbVolumeName = "Test",
                    UsbDevicePath = useMount
                };


                // The null-conditional adds skip any list the args object leaves null, instead of
                // throwing.
                var args = new SourceListChangedEventArgs();
                args.sourceInfoList?.Add("USB//opt/media/USBDriveAMass Storage Device", getInfo);
                // connected decides whether the ID goes to addedList or removedList. A USBTest
                // event with either list non-empty passes the change check in OnSourceChangeEvent.
                if (connected)
                {
                    args.addedList?.Add("USB//opt/media/USBDriveAMass Storage Device");
                }
                else
                {
                    args.removedList?.Add("USB//opt/media/USBDriveAMass Storage Device");
                }

                FSParallelThread.Task(o =>
                {
                    try
                    {
                        OnSourceChangeEvent(new FSEventManager.Object(this, SourceChangeEventType.USBTest, args));
                    }
                    catch (Exception e)
                    {
                        FSLogger.Exception(e);
                    }

                    return null;
                });
            }
        }

        /// <summary>
        /// Writes one source's fields to the debug log as several PSI lines. A null argument throws
        /// rather than logging nothing.
        /// </summary>
        private static void _PrintSourceInfo(SourceInfo sourceInfo, bool internalCall = false)
        {
            if (sourceInfo == null)
            {
                throw new NullReferenceException("sourceInfo is null");
            }

            var log = new List<string>();

            // Shows "-" when EditName is empty or has no entry in EditIconPath, so the dictionary
            // lookup cannot miss.
            string editIconFile = string.IsNullOrEmpty(sourceInfo.EditName) == false && sourceInfo.EditIconPath.ContainsKey(sourceInfo.EditName) ? sourceInfo.EditIconPath[sourceInfo.EditName] : "-";

            // USB details are logged only for USB sources; for others the last PSI line is empty.
            string usbStr = sourceInfo.SourceType == Manager.SourceType.USB
                ? $"usb => [{sourceInfo.UsbCalledApp} | D:{sourceInfo.UsbDeviceType} | D:{sourceInfo.UsbDeviceName} | Ven:{sourceInfo.UsbVendorName} | Vol:{sourceInfo.UsbVolumeName} | M:{sourceInfo.UsbDevicePath}]"
                : "";

            log.Add($"PSI - Internal:[{internalCall}]");
            log.Add($"PSI  [S:{sourceInfo.SourceType} | I:{sourceInfo.MbrActivityIndex}], [E:{sourceInfo.EditName} | D:{sourceInfo.DetectedName}]");
            log.Add($"PSI      [CI:{sourceInfo.IconPath} | OI:{sourceInfo.OrgIconPath}]");
            log.Add($"PSI        [EI:{editIconFile}]");
            log.Add($"PSI      [LFI:{sourceInfo.LauncherFocusedIconPath} | LUFI:{sourceInfo.LauncherUnfocusedIconPath}]");
            log.Add($"PSI      [U:{sourceInfo.UniqueKey}], [C:{sourceInfo.ConnectionState} | P:{sourceInfo.PowerState}], [{sourceInfo.Conditions}], [SC:{sourceInfo.SourceCategory}], [EDT:{sourceInfo.EditDeviceType}], [AM:{sourceInfo.MbrActivityMode}], [SM:{sourceInfo.SettingMethod}]");
            log.Add($"PSI      {usbStr}");
            foreach (var l in log)
            {
                FSLogger.DebugC(l);
            }
        }

        /// <summary>
        /// A null dictionary throws before the try, so that exception reaches the caller. A failure
        /// while printing an entry is caught and logged by message, and the remaining entries are
        /// skipped.
        /// </summary>
        private static void _PrintSourceInfoList(Dictionary<string, SourceInfo> sourceInfoList, bool internalCall = false)
        {
            if (sourceInfoList == null)
            {
                throw new NullReferenceException("sourceInfoList is null");
            }

            FSLogger.DebugC("SourceInfoList Count : %d1", sourceInfoList.Count);
            try
            {
                foreach (var sourceInfo in sourceInfoList)
                {
                    FSLogger.DebugC("SourceID : %s1", sourceInfo.Key);
                    _PrintSourceInfo(sourceInfo.Value, internalCall);
                }
            }
            catch (Exception e)
            {
                FSLogger.DebugC("Exception: %s1", e.Message);
            }
        }

        /// <summary>
        /// Logs the whole change set: the source list with internalCall true, then the added,
        /// removed and modified IDs. The mbrChangedList is counted in OnSourceChangeEvent but not
        /// listed here.
        /// </summary>
        private void PrintSourceListChangedEventArgs(SourceListChangedEventArgs args)
        {
            FSLogger.DebugC("PrintSourceListChangedEventArgs");

            // This call sits outside the try below, so a null sourceInfoList propagates to
            // OnSourceChangeEvent's catch.
            _PrintSourceInfoList(args.sourceInfoList, true);

            try
            {
                FSLogger.DebugC("  AddedList : %d1", args.addedList.Count);
                foreach (var a in args.addedList)
                {
                    FSLogger.DebugC("    SourceID : %s1", a);
                }
                FSLogger.DebugC("  RemovedList : %d1", args.removedList.Count);
                foreach (var r in args.removedList)
                {
                    FSLogger.DebugC("    SourceID : %s1", r);
                }
                FSLogger.DebugC("  ModifiedList : %d1", args.modifiedList.Count);
                foreach (var m in args.modifiedList)
                {
                    FSLogger.DebugC("    SourceID : %s1", m);
                }
            }
            catch (Exception e)
            {
                FSLogger.DebugC("Exception: %s1", e.Message);
            }
        }

        /// <summary>
        /// Static callback for native source-list changes. It ignores userData and reaches the
        /// manager through GetInstance().
        /// </summary>
        private static void DelegateSourceListChanged(SourceList.SourceChangedEventType eventType, IntPtr userData)
        {
            try
            {
                FSLogger.DebugC("SourceChangedEventType : %s1", FSLogger.GetEnumName(eventType));

                // A pending notification triggers no refresh; only later event types queue an
                // update.
                if (eventType == SourceList.SourceChangedEventType.Pendding)
                {
                    return;
                }

                // These checks avoid queuing a task that OnSourceChangeEvent would reject anyway.
                // They are repeated there because state can change before the task runs.
                if (CheckSourceManagerIsFinished())
                {
                    FSLogger.ErrorC("Finshed ==> Do not update SourceList!!!");
                }
                else if (GetInstance().IsPowerOn() == false)
                {
                    FSLogger.ErrorC("POWER OFF ==> Cannot update SourceList!!!");
                }
                else
                {
                    FSParallelThread.Task(o =>
                    {
                        OnSourceChangeEvent(new FSEventManager.Object(GetInstance(),
                            SourceChangeEventType.SourceList));

                        return null;
                    });

                }
            }
            catch (global::System.Threading.ThreadInterruptedException e)
            {
                FSLogger.DebugC(e.Message);
            }
            catch (Exception e)
            {
                FSLogger.Exception(e);
            }
        }

        /// <summary>
        /// Central handler for every update request. It runs on parallel tasks, and only one caller
        /// at a time gets past the lock.
        /// </summary>
        private static void OnSourceChangeEvent(FSEventManager.Object context, FSEventManager.Priority priority = FSEventManager.Priority.Mid)
        {
            if (CheckSourceManagerIsFinished())
            {
                FSLogger.ErrorC("Finished ==> Do not update SourceList!!!");
                return;
            }

            if (GetInstance().IsPowerOn() == false)
            {
                FSLogger.ErrorC("POWER OFF ==> Cannot update SourceList!!!");
                return;
            }

            // Waits up to 500 ms for the lock. If another event holds it longer, this request is
            // dropped and turned into a single retry flag.
            if (global::System.Threading.Monitor.TryEnter(lockForOnSourceChangeEvent, TimeSpan.FromMilliseconds(500)))
            {
                try
                {
                    using (new CheckTime("OnSourceChangeEvent"))
                    {
                        // param is read as an object array: the event type at index 0, a payload
                        // at index 1, and a preload flag at index 2 only when the array has
                        // exactly three entries.
                        var etype = (SourceChangeEventType)((object[])context.param!)[0];
                        bool preload = ((object[])context.param!).Count() == 3 ? (bool)((object[])context.param!)[2] : false;
                        FSLogger.InfoC("ESourceChangeEvent from : %s1 [%s2]", FSLogger.GetEnumName(etype), (preload) ? "T" : "F");
                        SourceManager mgr = (SourceManager)context.userdata!;

                        SourceListChangedEventArgs args = null;
                        bool sendEvent = false;
                        bool updateCurrentSource = false;
                        switch (etype)
                        {
                            // Cache events diff a stored list but set neither sendEvent nor
                            // updateCurrentSource. A change therefore only saves the cache and
                            // preloads contents.
                            case SourceChangeEventType.Cache:
                                {
                                    var cachedSourceInfoList = (Dictionary<string, SourceInfo>)((object[])context.param!)[1];

                                    foreach (var cached in cachedSourceInfoList)
                                    {
                                        // Clears IconPath on DLNA entries in the passed dictionary
                                        // itself, before the diff compares it.
                                        if (cached.Value.SourceType == Manager.SourceType.DLNA)
                                        {
                                            cached.Value.IconPath = null;
                                        }
                                    }

                                    mgr.MakeSourceListChangedEventArgs(cachedSourceInfoList, out args);

                                    SourceListHelper.BuildCachedMountedList(args != null ? args.sourceInfoList : null);
                                }
                                break;
                            case SourceChangeEventType.SourceList:
                                {
                                    mgr.GetLatestSourceInfoList(out var latestSourceInfoList, preload);

                                    // With no latest list, args stays null, so needToSendEvent is
                                    // false and nothing is saved or sent.
                                    if (latestSourceInfoList == null)
                                    {
                                        break;
                                    }

                                    mgr.MakeSourceListChangedEventArgs(latestSourceInfoList, out args);
                                    sendEvent = true;
                                    updateCurrentSource = true;
                                }
                                break;
                            // The USB payload is used as-is, without a diff. sendEvent is set, but
                            // the current source is not updated.
                            case SourceChangeEventType.USBTest:
                                args = (SourceListChangedEventArgs)((object[])context.param!)[1];
                                sendEvent = true;
                                break;
                        }

                        bool needToSendEvent = false;
                        if (args != null)
                        {
                            mgr.PrintSourceListChangedEventArgs(args);

                            // An event goes out only when at least one of the four change lists is
                            // non-empty. Unchanged refreshes end here and send nothing.
                            needToSendEvent = (args.modifiedList.Count > 0 || args.addedList.Count > 0 || args.removedList.Count > 0 || args.mbrChangedList.Count > 0);
                        }

                        if (needToSendEvent)
                        {
                            FSLogger.ErrorC("Need to Send [A:%d1|R:%d2|M:%d3|MC:%d4]", args.addedList.Count, args.removedList.Count, args.modifiedList.Count, args.mbrChangedList.Count);

                            // The cache is saved before the event is sent, so listeners that react
                            // to the event see the saved state.
                            mgr.SaveSourceCache(etype);

                            if (sendEvent)
                            {
                                mgr.SendSourceListChangedEvent(args, priority);
                            }

                            if (updateCurrentSource)
                            {
                                mgr.TryToUpdateCurrentSource();
                            }

                            mgr.TryToPreloadMyContents(etype, (args != null) ? args.sourceInfoList : null);
                        }
                        else
                        {
                            FSLogger.ErrorC("No Change - Do NOT Send");
                        }

                        // This is checked only when the body completes. If an exception is thrown
                        // earlier, the flag stays set until a later event finishes. The retry is
                        // queued as a new task while the lock is still held, so that task waits on
                        // the lock until this one releases it.
                        if (retryOnSourceChangeEvent)
                        {
                            mgr._TryToUpdateSourceList(false);
                            retryOnSourceChangeEvent = false;
                        }
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                }
                finally
                {
                    global::System.Threading.Monitor.Exit(lockForOnSourceChangeEvent);
                }
            }
            else
            {
                FSLogger.ErrorC("Already processing... SKIP");
                // Example: event A holds the lock and event B times out, so B sets this flag. When
                // A finishes, it queues one fresh SourceList refresh and clears the flag, so any
                // number of skipped requests collapse into one retry.
                retryOnSourceChangeEvent = true;
            }
        }
    }
}
