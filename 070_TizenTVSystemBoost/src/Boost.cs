using System;
using Tizen.TV.System.Boost.Privilege;

namespace Tizen.TV.System.Boost
{
    /// <summary>
    /// @brief
    /// API set for Boost Module in Tizen
    /// </summary>
    public class Boost
    {

        /// <summary>
        /// This is the log tag for this class; PrivileageCheck logs under its own "Boost" tag
        /// instead.
        /// </summary>
        private const string Tag = "BOOST_CSAPI";

        /// <summary>
        /// Constructor to verify privilege
        /// </summary>
        static Boost()
        {
            // This runs once per process, before the first instance is created, so the privilege
            // check below happens once and not on every request.
            InternalLog.Info(Tag,"Boost Constructor");
            // If this throws, the runtime wraps it in TypeInitializationException, and every later
            // use of Boost in the process rethrows that without checking again.
            PrivileageCheck.IsAllowed();
        }

        /// <summary>
        /// Configuring boost for an application using appinfo
        /// </summary>
        /// <param name="pid">pid of application that will be boosted</param>
        /// <param name="appInfo">structure for application info</param>
        /// <privilege>http://tizen.org/privilege/system.cpu</privilege>
        /// <exception cref="InvalidOperationException">System call failed</exception>
        public void BoostRequestByPid(int pid, out BoostAppInfo appInfo)
        {
            InternalLog.Info(Tag, "BoostRequestByPid app");
            // Only a negative native result counts as failure, and zero or any positive value is
            // success. Every request below follows the same rule.
            if(0 > global::Interop.Boost.BoostRequestByPid(pid, out appInfo))
            {
               // Every overload throws this same message, so only the Info line logged before the
               // call shows which overload failed.
               throw new InvalidOperationException("Operation Fail");
            }
        }

        /// <summary>
        /// Configuring boost for an application using genericinfo 
        /// </summary>
        /// <param name="pid">pid of application that will be boosted</param>
        /// <param name="genericInfo">structure for generic feature</param>
        /// <privilege>http://tizen.org/privilege/system.cpu</privilege>
        /// <exception cref="InvalidOperationException">System call failed</exception>
        public void BoostRequestByPid(int pid, out BoostGenericInfo genericInfo)
        {
            InternalLog.Info(Tag, "BoostRequestByPid generic");
            // The overloads differ only by the out type, and that type alone picks the Interop
            // binding and so the struct layout handed to the native entry point.
            if(0 > global::Interop.Boost.BoostRequestByPid(pid, out genericInfo))
            {
               throw new InvalidOperationException("Operation Fail");
            }
        }

        /// <summary>
        /// Configuring boost for an application using csfsinfo
        /// </summary>
        /// <param name="pid">pid of application that will be boosted</param>
        /// <param name="csfsInfo">structure for critical service feature</param>
        /// <privilege>http://tizen.org/privilege/system.cpu</privilege>
        /// <exception cref="InvalidOperationException">System call failed</exception>
        public void BoostRequestByPid(int pid, out BoostCsfsInfo csfsInfo)
        {
            InternalLog.Info(Tag, "BoostRequestByPid csfs");
            if(0 > global::Interop.Boost.BoostRequestByPid(pid, out csfsInfo))
            {
               throw new InvalidOperationException("Operation Fail");
            }
        }

        /// <summary>
        /// Configuring boost for an application using appid
        /// </summary>
        /// <param name="appId">Application Id</param>
        /// <param name="pid">pid of application that will be boosted</param>
        /// <param name="csfsInfo">structure for critical service feature</param>
        /// <privilege>http://tizen.org/privilege/system.cpu</privilege>
        /// <exception cref="InvalidOperationException">System call failed</exception>
        public void BoostRequestByAppId(string appId, int pid, out BoostCsfsInfo csfsInfo)
        {
            InternalLog.Info(Tag, "BoostRequestByAppId csfs");
            // No validation of appId or pid happens here; both are forwarded exactly as given.
            if(0 > global::Interop.Boost.BoostRequestByAppId(appId, pid, out csfsInfo))
            {
               throw new InvalidOperationException("Operation Fail");
            }
        }

        /// <summary>
        /// Configuring boost for an application using multiviewinfo
        /// </summary>
        /// <param name="pid">pid of application that will be boosted</param>
        /// <param name="multiviewInfo">structure for multiview</param>
        /// <privilege>http://tizen.org/privilege/system.cpu</privilege>
        /// <exception cref="InvalidOperationException">System call failed</exception>
        public void BoostRequestByPid(int pid, out BoostMultiviewInfo multiviewInfo)
        {
            InternalLog.Info(Tag, "BoostRequestByPid multiview");
            if(0 > global::Interop.Boost.BoostRequestByPid(pid, out multiviewInfo))
            {
               throw new InvalidOperationException("Operation Fail");
            }
        }

        /// <summary>
        /// Configuring boost for an application using multiviewinfo
        /// </summary>
        /// <param name="appId">Application Id</param>
        /// <param name="pid">pid of application that will be boosted</param>
        /// <param name="multiviewInfo">structure for multiview</param>
        /// <privilege>http://tizen.org/privilege/system.cpu</privilege>
        /// <exception cref="InvalidOperationException">System call failed</exception>
        public void BoostRequestByAppId(string appId, int pid, out BoostMultiviewInfo multiviewInfo)
        {
            InternalLog.Info(Tag, "BoostRequestByAppId multiview");
            if(0 > global::Interop.Boost.BoostRequestByAppId(appId, pid, out multiviewInfo))
            {
               throw new InvalidOperationException("Operation Fail");
            }
        }

        /// <summary>
        /// Configuring boost for an application using keyinfo
        /// </summary>
        /// <param name="appId">Application Id</param>
        /// <param name="pid">pid of application that will be boosted</param>
        /// <param name="keyInfo">structure for key info</param>
        /// <privilege>http://tizen.org/privilege/system.cpu</privilege>
        /// <exception cref="InvalidOperationException">System call failed</exception>
        public void BoostRequestByAppId(string appId, int pid, out BoostKeyInfo keyInfo)
        {
            InternalLog.Info(Tag, "BoostRequestByAppId key");
            if(0 > global::Interop.Boost.BoostRequestByAppId(appId, pid, out keyInfo))
            {
               throw new InvalidOperationException("Operation Fail");
            }
        }

        /// <summary>
        /// Configuring boost for thread using genericinfo
        /// </summary>
        /// <param name="tid">thread id that will be boosted</param>
        /// <param name="genericInfo">structure for generic feature</param>
        /// <privilege>http://tizen.org/privilege/system.cpu</privilege>
        /// <exception cref="InvalidOperationException">System call failed</exception>
        public void BoostRequestByTid(int tid, out BoostGenericInfo genericInfo)
        {
            InternalLog.Info(Tag, "BoostRequestByTid generic");
            // A thread id, not a process id, goes to the separate boost_request_by_tid entry
            // point.
            if(0 > global::Interop.Boost.BoostRequestByTid(tid, out genericInfo))
            {
               throw new InvalidOperationException("Operation Fail");
            }
        }



    } /* Boost */
} /* Tizen.TV.System.Boost */
