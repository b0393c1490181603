/*
 * Keeps a process-wide table that maps event names to multicast _EventHandler delegates: On
 * registers handlers, Remove unregisters them and Trigger fires them. Every public call first
 * builds its table key through concatEventName. By default that key is the base name prefixed with
 * the namespace of the method that called On, Remove or Trigger, so a registration and a trigger
 * match only when both come from the same namespace. SetEventScopeInCurNS(false) makes later calls
 * use the bare base name instead.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Tizen.TV.Service.Flux.SAF;

public static class EventMediator
{
    private static char separator = '_';
    /// <summary>
    /// This flag is read each time a key is built, so changing it after handlers are registered
    /// makes their stored keys unreachable from calls that use the other mode.
    /// </summary>
    private static bool isScopeInCurNamespace = true;
    private static Dictionary<string, _EventHandler> eventTable = new Dictionary<string, _EventHandler>();

    public static void SetEventScopeInCurNS(bool isOnlyInCurNS = true)
    {
        SAFLogger.Log("event name only used in current namespace : " + isOnlyInCurNS);
        isScopeInCurNamespace = isOnlyInCurNS;
    }

    public static void On(string eventBaseName, _EventHandler eh)
    {
        string eventName = concatEventName(eventBaseName);

        if(eventTable.ContainsKey(eventName))
        {
            // Repeated On calls with the same name chain handlers; registering the same handler
            // twice makes it run twice per Trigger.
            eventTable[eventName] += eh;
        }else{
            eventTable.Add(eventName, eh);
        }
    }

    public static void Remove(string eventBaseName, _EventHandler eh = null)
    {
        string eventName = concatEventName(eventBaseName);

        if(eventTable.ContainsKey(eventName) && eventTable[eventName] != null)
        {
            if(eh == null)
            {
                SAFLogger.Log("CB is null, remove all of CBS for event = " + eventName);
                // With no handler given, every delegate in the chain is subtracted, which leaves
                // null so the entry is dropped below.
                var dgts = eventTable[eventName].GetInvocationList();
                SAFLogger.Log( eventName + "'s dgts.count=" + dgts.Length);
                foreach(var dgt in dgts)
                {
                    _EventHandler thisCB = (_EventHandler)dgt;
                    eventTable[eventName] -= thisCB;
                }
            }else{
                eventTable[eventName] -= eh;
            }
            if(eventTable[eventName] == null)
            {
                SAFLogger.Log( eventName + " not any Hander, remove the reigster event ");
                eventTable.Remove(eventName);
            }
        }else{
            SAFLogger.Log("Can not find event: " + eventName);
        }
    }

    public static void Trigger(string  eventBaseName, object para = null)
    {
        string eventName = concatEventName(eventBaseName);

        if(eventTable.ContainsKey(eventName) && eventTable[eventName] != null)
        {
            // Each delegate is invoked on its own, so an exception from one handler is logged and
            // the rest still run. The list is taken before the loop, so handlers added or removed
            // during the call do not change this round.
            var dgts = eventTable[eventName].GetInvocationList();
            SAFLogger.Log(eventName + "'s dgts.count = " + dgts.Length);
            foreach(var dgt in dgts)
            {
                _EventHandler thisCB = (_EventHandler)dgt;
                try
                {
                    SAFLogger.Log( "Exe Event:" + eventName + "'s callback = " + thisCB.Method.Name + "()");
                    thisCB(para);
                }catch(global::System.Exception e)
                {
                    SAFLogger.Log("Fatal!!! event:" + eventName + "'s callback[" + thisCB.Method.Name + "()] throw exception = " + e.Message);
                }
            }
        }else{
            SAFLogger.Log("can not find event:" + eventName);
        }
    }

    //Get the caller's Space Name
    private static string getEventCallerNamespace(int depth = 1)
    {
        string nameSpace = string.Empty;
        StackTrace st = new StackTrace(true);
        // Frame 0 is this method. With depth 2 from concatEventName, frame 1 is concatEventName,
        // frame 2 is On, Remove or Trigger, and frame 3, read here, is the method that called
        // them. A call routed through an extra wrapper therefore picks up the wrapper's namespace.
        var callerMethodName = st.GetFrame(depth + 1).GetMethod();
        
        nameSpace = callerMethodName.DeclaringType.Namespace;
        return nameSpace;
    }

    private static string concatEventName(string eventBaseName)
    {
        if(!isScopeInCurNamespace)
        {
            return eventBaseName;
        }
        string nameSpace = getEventCallerNamespace(2);

        return (nameSpace + separator + eventBaseName);
    }

    private static string[] splitEventName(string newEventName)
    {
        return newEventName.Split(separator);
    }

}
