/*
 * Exposes native device tracker scenario calls and self-diagnosis result reporting as static C#
 * methods. Before any STApi member runs, the static constructor asks Cynara whether this process
 * holds the platform privilege. If that check throws, .NET fails this and every later use of the
 * type. Each public method passes its arguments, plus an SCType cast to int, to the matching
 * native export. It logs a failure code and returns the code unchanged. Overloads without an
 * SCType use SCENARIO_TSI_TEST.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Tizen.TV.Security.Privilege;

internal static class Interop
{
    internal static class Libraries
    {
        /// <summary>
        /// The libraries load on the first call into one of their exports, so a missing file shows
        /// up as DllNotFoundException at that call and not at startup.
        /// </summary>
        public const string STAPI_SO = "/usr/lib/libdt-api.so";

        public const string SelfDiagnosisResultSetAPI_SO = "/usr/lib/libtdm-sditemresultprovider.so";

    }

    internal static class STAPIs
    {
        /// <summary>
        /// The int results are raw native codes; the wrappers treat 0 as success and any other
        /// value as failure.
        /// </summary>
        [DllImport(Libraries.STAPI_SO)]
        internal static extern int CS_ST_START_CALL(string id, int sctype);

        [DllImport(Libraries.STAPI_SO)]
        internal static extern int CS_ST_OPERATION_CALL(string id, int sctype);

        [DllImport(Libraries.STAPI_SO)]
        internal static extern int CS_ST_OPERATION_CALL_INT(string id, int param, int sctype);
        [DllImport(Libraries.STAPI_SO)]
        internal static extern int CS_ST_OPERATION_CALL_STRING(string id, string param, int sctype);
        /* SD item result set func */
        [DllImport(Libraries.SelfDiagnosisResultSetAPI_SO)]
        internal static extern bool CS_SD_ItemResult(string name, bool result);
    }
}

namespace Tizen.TV.System.DeviceTracker
{
    /// <summary>
    /// These numeric values are what the native side receives, so changing them changes the
    /// scenario type that is requested.
    /// </summary>
    public enum SCType
    {
        SCENARIO_TSI_TEST   = 0,
        SCENARIO_NORMAL     = 1,
    }

    public class STApiUtil
    {
        /// <summary>
        /// Every log call in this class uses this tag.
        /// </summary>
        public static string LogTag = "csapi-tv-system-devicetracker";
    }

    /// <summary>
    /// Provides the APIs to run device tracker scenarios and to set self diagnosis results.
    /// </summary>
    public class STApi
    {
        /// <summary>
        /// Runs once, before the first static method call; an exception here leaves STApi unusable
        /// for the rest of the process.
        /// </summary>
        static STApi()
        {
            string label, cred;
            string pkgPath = "";
            string privilege = "http://tizen.org/privilege/internal/default/platform";
            // Initialization happens outside the try, so a failed init throws without calling
            // CynaraFinish.
            if (Cynara.CynaraInitialize(false) != 0)
            {
                throw new Exception("Cynara Initialization Fail");
            }
            try
            {
                // The process's security label is read here and passed to Cynara as the client
                // identity for the check.
                label = File.ReadAllText("/proc/self/attr/current");
                cred = Cynara.GetUid();
                // Only a result of 2 counts as granted; any other value throws
                // MethodAccessException carrying the privilege string.
                if (Cynara.CynaraCheck(label, pkgPath, cred, privilege) != 2)
                {
                    throw new MethodAccessException(privilege);
                }
            }
            finally
            {
                // Cynara is finished whether the check passes or throws.
                Cynara.CynaraFinish();
            }
        }
        ~STApi()
        {
        }

        /// <summary>
        /// Start a scenario by using scenario id.
        /// </summary>
        /// <param name="id"> scenario id</param>
        /// <returns>int return value</returns>
        public static int StartCall(string id)
        {
            // The one-argument form is the same as passing SCENARIO_TSI_TEST explicitly.
            return StartCall(id, SCType.SCENARIO_TSI_TEST);
        }

        public static int StartCall(string id, SCType sctype)
        {
            try
            {
                int ret = Interop.STAPIs.CS_ST_START_CALL(id, (int)sctype);
                // A nonzero code is only logged at Info level, not thrown, so callers must check
                // the returned value themselves.
                if (ret != 0)
                {
                    Log.Info(STApiUtil.LogTag, "CS_ST_START_CALL Failed : " + ret);
                }
                return ret;
            }
            catch (DllNotFoundException ex)
            {
                Log.Info(STApiUtil.LogTag, "Exception caught : " + ex.Message);
                // Only the message of the missing-library error is logged; the
                // NotImplementedException that replaces it has no inner exception.
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Process scenario by using scenario id.
        /// </summary>
        /// <param name="id"> scenario id</param>
        /// <returns>int return value</returns>
        public static int OperationCall(string id)
        {
            return OperationCall(id, SCType.SCENARIO_TSI_TEST);
        }

        public static int OperationCall(string id, SCType sctype)
        {
            try
            {
                int ret = Interop.STAPIs.CS_ST_OPERATION_CALL(id, (int)sctype);
                if (ret != 0)
                {
                    Log.Info(STApiUtil.LogTag, "CS_ST_OPERATION_CALL Failed : " + ret);
                }
                return ret;
            }
            catch (DllNotFoundException ex)
            {
                Log.Info(STApiUtil.LogTag, "Exception caught : " + ex.Message);
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Same pattern as OperationCall, with an extra int argument forwarded unchanged to the
        /// native call.
        /// </summary>
        public static int OperationCallInt(string id, int param)
        {
            return OperationCallInt(id, param, SCType.SCENARIO_TSI_TEST);
        }

        public static int OperationCallInt(string id, int param, SCType sctype)
        {
            try
            {
                int ret = Interop.STAPIs.CS_ST_OPERATION_CALL_INT(id, param, (int)sctype);
                if (ret != 0)
                {
                    Log.Info(STApiUtil.LogTag, "CS_ST_OPERATION_CALL_INT Failed : " + ret);
                }
                return ret;
            }
            catch (DllNotFoundException ex)
            {
                Log.Info(STApiUtil.LogTag, "Exception caught : " + ex.Message);
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// String variant of OperationCall; param is marshalled with the default DllImport string
        /// rules.
        /// </summary>
        public static int OperationCallString(string id, string param)
        {
            return OperationCallString(id, param, SCType.SCENARIO_TSI_TEST);
        }

        public static int OperationCallString(string id, string param, SCType sctype)
        {
            try
            {
                int ret = Interop.STAPIs.CS_ST_OPERATION_CALL_STRING(id, param, (int)sctype);
                if (ret != 0)
                {
                    Log.Info(STApiUtil.LogTag, "CS_ST_OPERATION_CALL_STRING Failed : " + ret);
                }
                return ret;
            }
            catch (DllNotFoundException ex)
            {
                Log.Info(STApiUtil.LogTag, "Exception caught : " + ex.Message);
                throw new NotImplementedException();
            }
        }


        /// <summary>
        /// Set self diagnosis result.
        /// </summary>
        /// <param name="name"> self diagnosis item name</param>
        /// <param name="result"> false: Failed, true: Success</param>
        /// <returns>bool return value</returns>
        public static bool SetSelfDiagnosisResult(string name, bool result)
        {
            try
            {
                // Unlike the scenario calls, this export reports success as a bool rather than an
                // int code.
                bool ret = Interop.STAPIs.CS_SD_ItemResult(name, result);

                // A false result is logged at Error level and still returned to the caller.
                if (ret != true)
                {
                    Log.Error(STApiUtil.LogTag, "CS_SD_ItemResult Failed ");
                }
                return ret;
            }
            catch (DllNotFoundException ex)
            {
                Log.Error(STApiUtil.LogTag, "Exception caught : " + ex.Message);
                throw new NotImplementedException();
            }
        }

    }
}
