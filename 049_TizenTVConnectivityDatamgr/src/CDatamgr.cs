/*
 * Wraps a native key-value data manager: typed Set and Get calls for bool, int and string keys,
 * plus per-key change notifications. Creating an instance requires a platform privilege check, but
 * all registration state lives in static dictionaries that every instance shares. A registration
 * stores the managed handler by key in the dictionary for its type and, if the key has no native
 * callback yet, installs one delegate per key. When the native library calls that delegate, it
 * reads the key's name from the node and uses it to look up the handler for that type.
 * Deregistration removes both entries by key alone.
 */
using Tizen.TV.Connectivity.Datamgr;
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace Tizen.TV.Connectivity.Datamgr
{
    public class CDatamgr {

        private const string LogTag = "CS_DATAMGR_LOG";
        public const string BROADCAST_STATUS = "db/vd-connectivity-data-mgr/BroadcastStatus";

        /// <summary>
        /// Static handler tables shared by every instance, holding at most one handler per key for
        /// each value type.
        /// </summary>
        private static Dictionary<string, OnBoolChanged> OnBoolChangedCb = new Dictionary<string, OnBoolChanged>();
        private static Dictionary<string, OnIntChanged>  OnIntChangedCb  = new Dictionary<string, OnIntChanged>();
        private static Dictionary<string, OnStringChanged> OnStringChangedCb  = new Dictionary<string, OnStringChanged>();
        /// <summary>
        /// One native delegate per key, shared across all three value types; holding it here keeps
        /// the delegate reachable for as long as native code holds its function pointer, and the
        /// same instance is handed back when unsetting.
        /// </summary>
        private static Dictionary<string, Interop_LIB.CDatamgr.key_callback> datamgrCb =
            new Dictionary<string, Interop_LIB.CDatamgr.key_callback> ();

        /// <summary>
        /// Throws unless the calling process holds the platform privilege, using the privilege name
        /// as the exception message.
        /// </summary>
        public CDatamgr ()
        {
            if (!DatamgrPrivilege.IsAllowed("http://tizen.org/privilege/internal/default/platform"))
            {
                throw new Exception("http://tizen.org/privilege/internal/default/platform");
            }
        }

        public delegate void OnBoolChanged(bool newVal);
        /// <summary>
        /// Stores the handler, then installs a native change callback for the key unless one
        /// already exists from a registration of any type.
        /// </summary>
        public void RegisterDataChangedNofication (string in_key, OnBoolChanged callback) {
            try {
                Log.Info (LogTag, "RegisterDataChangedNofication For Bool key : " + in_key);

                // The first handler registered for a key is kept; a later call with a different
                // handler for the same key leaves the stored one in place.
                if (!OnBoolChangedCb.ContainsKey(in_key)) {
                    OnBoolChangedCb.Add(in_key, callback);
                }

                var isPresent = datamgrCb.ContainsKey (in_key);
                Log.Info (LogTag, "Val : " + isPresent);
                // If the key already has a native delegate, even one created by the int or string
                // overload, nothing new is installed, and that existing delegate decides which
                // handler table is used.
                if (!isPresent) {
                    datamgrCb [in_key] = delegate (ref DataNode node, IntPtr user_data)
                    {
                        Log.Info (LogTag, "SUCCESS\nKey: " 
                            + DataNodeHelper.KeynodeGetName (node) + "\nType : "
                            + DataNodeHelper.KeynodeGetType(node) + "\nValue : " +
                            DataNodeHelper.KeynodeGetBool(node));

                        if ((DataNodeHelper.KeynodeGetType(node) == DataType.Bool))
                        {
                            // Only a stored value of exactly 1 becomes true; 0, 2 or any other
                            // value becomes false.
                            bool val = ((DataNodeHelper.KeynodeGetBool(node)==1)? true : false);

                            Log.Info (LogTag, "Invoke OnBoolChanged delegate!");
                            // The handler is looked up by the name carried in the node rather than
                            // by the captured key, so it reaches whichever handler is stored at
                            // call time.
                            OnBoolChangedCb[DataNodeHelper.KeynodeGetName(node)]?.Invoke(val);
                        } else {
                            Log.Info (LogTag, "Invalid key : " + DataNodeHelper.KeynodeGetName(node) + " Type : "
                                    + DataNodeHelper.KeynodeGetType(node));
                            return;
                        }
                    };
                    // User data is passed as zero because the delegate's closure does not read it.
                    Interop_LIB.CDatamgr.setKeyStatusChangedCallback(in_key, datamgrCb[in_key], IntPtr.Zero);
                    Log.Info (LogTag, "RegisterDataChangedNofication for bool key : " + in_key + " successful");
                }
                return;
            } catch (Exception ex){
                    throw new Exception ("Exception in bool key case" + ex.ToString());
            }
        }

        public delegate void OnIntChanged(int newVal);
        /// <summary>
        /// Works the same way as the bool overload, but its native delegate accepts only nodes of
        /// type Int and passes the raw integer.
        /// </summary>
        public void RegisterDataChangedNofication (string in_key, OnIntChanged callback) {
            try {
                Log.Info (LogTag, "RegisterDataChangedNofication For Int key : " + in_key);

                if (!OnIntChangedCb.ContainsKey(in_key)) {
                    OnIntChangedCb.Add(in_key, callback);
                }

                var isPresent = datamgrCb.ContainsKey (in_key);
                Log.Info (LogTag, "Val : " + isPresent);

                if (!isPresent) {
                    datamgrCb [in_key] = delegate (ref DataNode node, IntPtr user_data)
                    {
                        Log.Info (LogTag, "SUCCESS\nKey: " 
                            + DataNodeHelper.KeynodeGetName (node) + "\nType : "
                            + DataNodeHelper.KeynodeGetType(node) + "\nValue : " +
                            DataNodeHelper.KeynodeGetInt(node));

                        if ((DataNodeHelper.KeynodeGetType(node) == DataType.Int))
                        {
                            int val = DataNodeHelper.KeynodeGetInt(node);

                            Log.Info (LogTag, "Invoke OnIntChanged delegate!");
                            OnIntChangedCb[DataNodeHelper.KeynodeGetName(node)]?.Invoke(val);
                        } else {
                            Log.Info (LogTag, "Invalid key : " + DataNodeHelper.KeynodeGetName(node) + " Type : "
                                    + DataNodeHelper.KeynodeGetType(node));
                            return;
                        }
                    };
                    Interop_LIB.CDatamgr.setKeyStatusChangedCallback(in_key, datamgrCb[in_key], IntPtr.Zero);
                    Log.Info (LogTag, "RegisterDataChangedNofication for int key : " + in_key + " successful");
                }
                return;
            } catch (Exception ex){
                    throw new Exception ("Exception in int key case" + ex.ToString());
            }
        }

        public delegate void OnStringChanged(string newVal);
        /// <summary>
        /// Works the same way as the bool overload for String nodes, and logs when the key already
        /// has a native delegate.
        /// </summary>
        public void RegisterDataChangedNofication (string in_key, OnStringChanged callback) {
            try {
                Log.Info (LogTag, "RegisterDataChangedNofication For String key : " + in_key);

                if (!OnStringChangedCb.ContainsKey(in_key)) {
                    OnStringChangedCb.Add(in_key, callback);
                }

                var isPresent = datamgrCb.ContainsKey (in_key);
                Log.Info (LogTag, "Val : " + isPresent);
                if (!isPresent) {
                    datamgrCb [in_key] = delegate (ref DataNode node, IntPtr user_data)
                    {
                        Log.Info (LogTag, "SUCCESS\nKey: " 
                            + DataNodeHelper.KeynodeGetName (node) + "\nType : "
                            + DataNodeHelper.KeynodeGetType(node) + "\nValue : " +
                            DataNodeHelper.KeynodeGetStr(node));

                        if ((DataNodeHelper.KeynodeGetType(node) == DataType.String))
                        {
                            string val = DataNodeHelper.KeynodeGetStr(node);

                            Log.Info (LogTag, "Invoke OnStringChanged delegate!");
                            OnStringChangedCb[DataNodeHelper.KeynodeGetName(node)]?.Invoke(val);
                        } else {
                            Log.Info (LogTag, "Invalid key : " + DataNodeHelper.KeynodeGetName(node) + " Type : "
                                    + DataNodeHelper.KeynodeGetType(node));
                            return;
                        }
                    };
                    Interop_LIB.CDatamgr.setKeyStatusChangedCallback(in_key, datamgrCb[in_key], IntPtr.Zero);
                    Log.Info (LogTag, "RegisterDataChangedNofication for string key : " + in_key + " successful");
                } else {
                    Log.Info (LogTag, "Key for string key : "+ in_key + " successful");
                }
                return;
            } catch (Exception ex){
                    throw new Exception ("Exception in string key case" + ex.ToString());
            }
        }

        /// <summary>
        /// Removes entries by key only; the callback argument selects the overload but is never
        /// compared with the stored handler.
        /// </summary>
        public void DeregisterDataChangedNofication (string in_key, OnBoolChanged callback) {
            try {
                Log.Info (LogTag, "DeregisterDataChangedNofication for Bool key : " + in_key);

                if(OnBoolChangedCb.ContainsKey(in_key)) {
                    OnBoolChangedCb.Remove(in_key);
                }

                // Because the native delegate is shared per key, unsetting it here also stops
                // notifications for int or string handlers registered on the same key, while their
                // table entries remain.
                if (datamgrCb.ContainsKey (in_key)) {
                    Log.Info (LogTag, "Deregistering key callback! ->" + in_key);
                    // The stored delegate instance is passed to the native unset call before the
                    // dictionary releases it.
                    Interop_LIB.CDatamgr.unsetKeyStatusChangedCallback(in_key, datamgrCb[in_key]);
                    datamgrCb.Remove(in_key);
                }
                Log.Info (LogTag, "DeregisterDataChangedNofication for bool key : " + in_key + " successful");
                return;
            } catch (Exception ex) {
                    throw new Exception ("Exception in deregister bool key case" + ex.ToString());
            }
        }

        public void DeregisterDataChangedNofication (string in_key, OnIntChanged callback) {
            try {
                Log.Info (LogTag, "DeregisterDataChangedNofication for Int key : " + in_key);

                if(OnIntChangedCb.ContainsKey(in_key)) {
                    OnIntChangedCb.Remove(in_key);
                }

                if (datamgrCb.ContainsKey (in_key)) {
                    Log.Info (LogTag, "Deregistering key callback! ->" + in_key);
                    Interop_LIB.CDatamgr.unsetKeyStatusChangedCallback(in_key, datamgrCb[in_key]);
                    datamgrCb.Remove(in_key);
                }
                Log.Info (LogTag, "DeregisterDataChangedNofication for int key : " + in_key + " successful");
                return;
            } catch (Exception ex) {
                    throw new Exception ("Exception in deregister int key case" + ex.ToString());
            }
        }

        public void DeregisterDataChangedNofication (string in_key, OnStringChanged callback) {
            try {
                Log.Info (LogTag, "DeregisterDataChangedNofication for String key : " + in_key);
                if(OnStringChangedCb.ContainsKey(in_key)) {
                    OnStringChangedCb.Remove(in_key);
                }
                if (datamgrCb.ContainsKey (in_key)) {
                    Log.Info (LogTag, "Deregistering key callback! ->" + in_key);
                    Interop_LIB.CDatamgr.unsetKeyStatusChangedCallback(in_key, datamgrCb[in_key]);
                    datamgrCb.Remove(in_key);
                }
                Log.Info (LogTag, "DeregisterDataChangedNofication for string key : " + in_key + " successful");
                return;
            } catch (Exception ex) {
                    throw new Exception ("Exception in deregister string key case" + ex.ToString());
            }
        }

        /// <summary>
        /// The native setter returns 0 on success; any other value is turned into an exception.
        /// </summary>
        public void Set (string in_key, int val) {
            Log.Info (LogTag, "Set vconf int key : " + in_key);
            if (in_key == null) {
                throw new Exception ("key is null ");
            }
            int ret = Interop_LIB.CDatamgr.setInt(in_key, val);
            if (ret != 0) {
                Log.Info (LogTag, "Failed to set key value");
                throw new Exception("Set int failed");
            }
            return;
        }

        public void Set (string in_key, bool boolval) {
            Log.Info (LogTag, "Set vconf bool key : " + in_key);
            if (in_key == null) {
                throw new Exception ("key is null ");
            }
            int ret = Interop_LIB.CDatamgr.setBool(in_key, boolval);
            if (ret != 0) {
                Log.Info (LogTag, "Failed to set key value");
                throw new Exception("Set bool failed");
            }
            return;
        }

        /// <summary>
        /// The value must not be null, because its Length is read for the native call and, before
        /// that, it is concatenated into a log line.
        /// </summary>
        public void Set (string in_key, String val) {
            Log.Info (LogTag, "Set vconf string key : " + in_key);
            Log.Info (LogTag, "Set vconf string val  : " + val);
            if (in_key == null) {
                throw new Exception ("key is null");
            }
            // The length passed is the count of UTF-16 characters in the managed string.
            int ret = Interop_LIB.CDatamgr.setString(in_key, val, val.Length);
            if (ret != 0) {
                Log.Info (LogTag, "Failed to set key value");
                throw new Exception("Set string failed");
            }
            return;
        }

        /// <summary>
        /// The native getter writes a 4-byte int into an unmanaged buffer, which is read back
        /// afterwards; on failure the exception is raised before val is assigned, so the caller's
        /// value stays unchanged.
        /// </summary>
        public void Get(string in_key, ref bool val) {
            Log.Info (LogTag, "Get vconf bool key : " + in_key);
            if (in_key == null) {
                throw new Exception ("key is null");
            }
            var ValPtr = global::System.IntPtr.Zero;
            ValPtr = Marshal.AllocHGlobal (4);
            try {
                int ret = Interop_LIB.CDatamgr.getBool(in_key, ValPtr);
                if (ret != 0) {
                    Log.Info (LogTag, "Failed to get key value");
                    throw new Exception("Get Bool failed");
                }
                // As in the change callback, only 1 maps to true.
                val = ((Marshal.ReadInt32(ValPtr)==1) ? true : false );
            } finally {
                // The buffer is freed in the finally block, so it is released on both the success
                // and failure paths.
                Marshal.FreeHGlobal (ValPtr);
            }
            Log.Info(LogTag, "Value : " + val);
            return;
        }

        public void Get(string in_key, ref int val) {
            Log.Info (LogTag, "Get vconf int key : " + in_key);
            if (in_key == null) {
                throw new Exception ("key is null");
            }
            var ValPtr = global::System.IntPtr.Zero;
            ValPtr = Marshal.AllocHGlobal (4);
            try {
                int ret = Interop_LIB.CDatamgr.getInt(in_key, ValPtr);
                if (ret != 0) {
                    Log.Info (LogTag, "Failed to get key value");
                    throw new Exception("Get int failed");
                }
                val = Marshal.ReadInt32(ValPtr);
            } finally {
                Marshal.FreeHGlobal (ValPtr);
            }
            Log.Info(LogTag, "Value : " + val);
            return;
        }

        public void Get(string in_key, ref string val) {
            Log.Info (LogTag, "Get vconf string key : " + in_key);
            if (in_key == null) {
                throw new Exception ("key is null");
            }

            // A null result from the native getter is the only failure signal here, since no
            // status code is returned.
            val = Interop_LIB.CDatamgr.getString(in_key);
            if (val == null) {
                Log.Info (LogTag, "Failed to get key value");
                throw new Exception("Get String failed");
            }
            return;
        }
    }
}
