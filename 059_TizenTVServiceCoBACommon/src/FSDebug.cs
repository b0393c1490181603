/*
 * Provides debug-time startup and shutdown of the common diagnostics services, plus a process-wide
 * hook for unhandled exceptions. GlobalExceptionHandler subscribes a proxy to
 * AppDomain.UnhandledException. The proxy logs the exception chain and then passes the exception
 * to every handler added through Register, in registration order. Register sets up the hook on
 * first use when it has not been initialized yet.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using Tizen.Applications;

using Tizen.TV.Service.CoBA.Common;
namespace Tizen.TV.Service.CoBA.Common
{
  public class FSDebug
  {
    /// <summary>
    /// Conditional("DEBUG") removes calls to Initialize from callers compiled without the DEBUG
    /// symbol, while Finish can always be called.
    /// </summary>
    [global::System.Diagnostics.Conditional("DEBUG")]
    public static void Initialize()
    {
      FSPrivilegeUtil.Initialize(); //사용자 체크
      FSPrivilegeUtil.PrivilegeChecker();// for checking caller api's privilege
      Singleton<TraceMemory>.GetInstance();
      GlobalExceptionHandler.Initialize();
    }

    public static void Finish()
    {
      FSThreadWatchdog.GetInstance().Finish();
      Singleton<TraceMemory>.GetInstance().Finish();
      FSLogger.Finish();
      FSLazyThread.Finish();
    }
    #region Libdebuggerd function

    /// <summary>
    /// Both callstack helpers return an empty string, whatever thread id or full flag is passed.
    /// </summary>
    public static string CallstackByManagedTid(int managedTid, bool full = false)
    {
      return "";
    }

    public static string Callstack(int tid, bool full = false)
    {
        return "";
    }

    #endregion

  }

    /// <summary>
    /// 전역 Exception Handler
    /// Initialize() 함수가 실제 초기화를 진행하며 패키지 내 모든 Assembly(dll)에서 실행하도록 등록된 Handler를 실행시켜줌.
    /// 등록은 Register(등록handler) 함수를 통해 가능.
    /// </summary>
    public sealed class GlobalExceptionHandler
    {
        public delegate void ExceptionHandler(object sender, Exception ex);

        /// <summary>
        /// eventList starts as null and is created by the first Register. appdomain becomes
        /// non-null only after the subscription in Initialize succeeds, and Register uses it as the
        /// initialized flag.
        /// </summary>
        static List<ExceptionHandler> eventList = null;
        static object appdomain = null;
        /// <summary>
        /// Initialize GlobalException Handler
        /// </summary>
        public static void Initialize()
        {
            FSPrivilegeUtil.PrivilegeChecker();// for checking caller api's privilege
            // Initialize does not check appdomain, so each direct call adds Proxy once more, and
            // registered handlers then run once per subscription.
            using(new CheckTime("Initialize", nameof(Initialize)))
            {
              try
              {
                  AppDomain.CurrentDomain.UnhandledException += Proxy;
                  appdomain = AppDomain.CurrentDomain;
              }
              catch(Exception e)
              {
                  // Failures here are logged through Tizen.Log directly, walking the
                  // InnerException chain.
                  for(Exception ex = e; ex != null; ex = ex.InnerException )
                  {
                      Tizen.Log.Debug("CSFS", ex.ToString());
                  }
              }
            }

            // Somtimes UnhandledException cannot be reached to this handler with TizenSynchronizationContext.
            // So we should set the UnhandledException handler with this code.
            Tizen.Applications.TizenSynchronizationContext.Initialize();
        }

        /// <summary>
        /// Register Event Handler
        /// </summary>
        /// <param name="handler">Event handler function</param>
        public static void Register(ExceptionHandler handler)
        {
            if(appdomain == null)
            {
                Initialize();
            }

            if(eventList == null)
            {
                eventList = new List<ExceptionHandler>();
            }

            eventList.Add(handler);
            Tizen.Log.Debug("CSFS", "Register Exception Handler!");
        }

        /// <summary>
        /// Print Exception function
        /// </summary>
        /// <param name="ex">Exception</param>
        static void PrintException(Exception ex)
        {
            // Logs the outermost exception first, then each inner exception in turn.
            for(; ex != null; ex = ex.InnerException )
            {
                Tizen.Log.Error("CSFS", ex.ToString());
            }
        }

        /// <summary>
        /// Exception Proxy function
        /// </summary>
        /// <param name="args">UnhandledExceptionEventArgs</param>
        static void Proxy(object sender, UnhandledExceptionEventArgs args)
        {
            Console.WriteLine("CSFS: UnhandledExceptionHandler Called");
            FSLogger.DebugC("CSFS: UnhandledExceptionHandler Called");

            Tizen.Log.Error("CSFS", "UnhandledExceptionHandler Called");
            Exception e = null;
            try
            {
                // If neither type name resolves, the exception thrown below is caught and e stays
                // null.
                Type t = Type.GetType("System.UnhandledExceptionEventArgs");
                if(t == null)
                {
                   t = Type.GetType("UnhandledExceptionEventArgs");
                }

                if(t == null)
                {
                    Tizen.Log.Error("CSFS", "ExceptionArgs is null");
                    throw new Exception("Error!!!");
                }

                // e is also null when the thrown object is not an Exception, and handlers then
                // receive null.
                e = args.ExceptionObject as Exception;

                Tizen.Log.Error(FSLogger.TAG, "Exception = " + e);
                FSLogger.Exception(e);

                PrintException(e);
            }
            catch(Exception ex)
            {
                PrintException(ex);
            }

            if(eventList != null)
            {
                foreach(var handler in eventList)
                {
                    if(handler != null)
                    {
                        // Each handler runs on its own: its exception is logged and the remaining
                        // handlers still run.
                        try{
                            handler(sender, e);
                        }
                        catch(Exception ex)
                        {
                            PrintException(ex);
                        }
                    }
                }
            }
        }
    }
}
