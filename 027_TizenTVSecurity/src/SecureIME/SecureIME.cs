/*
 * Wraps the native secure input library. It creates a session from a public key, feeds the session
 * key events, fetches the encrypted key and data the session holds, decrypts such output with an
 * RSA key pair, and closes the session. Each public method first runs a Cynara privilege check
 * through the one shared instance and throws MethodAccessException unless the answer is 2. That
 * instance is built during type initialization, and its constructor fills the static label, uid,
 * session and privilege fields that every check reads. Buffers returned by the native side are
 * copied into managed arrays and then handed back to the native free function.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.Security.SecureIME
{
    /// <summary>
    /// Path of the native library that every import in API loads.
    /// </summary>
    internal class Library
    {
        internal const string Name = "/usr/lib/libsecureime.so";
    }

    /// <summary>
    /// This class defines APIs of Secure IME
    /// </summary>
    public class API
    {
        /// <summary>
        /// Read by every privilege check and set by each run of the instance constructor, so
        /// creating another instance reads them again.
        /// </summary>
        static string privilegeName;
        static string smackLabel;
        static string uid;
        static string clientSession;

        /// <summary>
        /// Created during type initialization, and only this field has an initializer, so the
        /// values its constructor assigns to the string fields are not overwritten. If the
        /// constructor throws, every static method of the type fails.
        /// </summary>
        private static API privChecker = new API();

        /// <summary>
        /// Constructor of SecureIME class
        /// </summary>
        public API()
        {
            privilegeName = "http://tizen.org/privilege/internal/default/platform";
            // Reads the calling process's own security label; an I/O failure propagates out of the
            // constructor.
            smackLabel = File.ReadAllText("/proc/self/attr/current");
            uid = Cynara.GetUid();
            clientSession = "";

            if (Cynara.CynaraInitialize(false) != 0)
            {
                throw new Exception("Cynara Initialization Fail");
            }
        }
        ~API()
        {
            Cynara.CynaraFinish();
        }

        /// <summary>
        /// Asks Cynara using the stored label and uid, an empty client session and the platform
        /// privilege. CynaraCheck caches an allowed answer, so after the first success later checks
        /// make no native calls.
        /// </summary>
        private void SecureIMECheckPrivilege()
        {
            int cynara_check_ret = Cynara.CynaraCheck(smackLabel, clientSession, uid, privilegeName);
            if (cynara_check_ret != 2)
            {
                throw new MethodAccessException("Only allowed for platform level privileged app");
            }
        }

        public static int CreateSIME(int iType,
            int iMethod,
            int uMinLen,
            int uMaxLen,
            Byte[] publicKey,
            Byte[] ge,
            Byte[] privateData)
        {
            int ret = 0;

            privChecker.SecureIMECheckPrivilege();

            // Example: a 256-byte publicKey and a 3-byte ge give a 259-byte array, with the key in
            // bytes 0 to 255 and ge in bytes 256 to 258. The two lengths passed below let the
            // native side split the array again.
            byte[] pubKeyWithGE = new byte[publicKey.Length + ge.Length];

            int k = 0;
            for (; k <= publicKey.Length - 1; k++)
            {
                pubKeyWithGE[k] = publicKey[k];
            }
            for (int j = 0; j <= ge.Length - 1; j++, k++)
            {
                pubKeyWithGE[k] = ge[j];
            }
            Log.Info("SIME", "pubKeyWithGE len = " + pubKeyWithGE.Length);
            // Reads ge[0], ge[1] and ge[2], so a ge with fewer than three bytes throws
            // IndexOutOfRangeException before the native call.
            Log.Info("SIME", "GE0" + ge[0] + "GE1" + ge[1] + "GE2" + ge[2]);

            // privateData is passed with its full length, and the native create call's return code
            // is returned as it is.
            ret = CsapiSIMEcreate(iType, iMethod, uMinLen, uMaxLen, pubKeyWithGE,
                                    publicKey.Length, ge.Length, privateData, privateData.Length);

            return ret;

        }

        /// <summary>
        /// Sends one key name to the native session as an ANSI string and reports the close flag
        /// the native side sets through closeNeeded; the raw input length returned with it is
        /// dropped.
        /// </summary>
        public static int ProcessKeyEvent(string keyname, out int closeNeeded)
        {
            int ret = 0;

            privChecker.SecureIMECheckPrivilege();

            int rawInputLen;
            int iClose;

            ret = CsapiSIMEevent(keyname, out rawInputLen, out iClose);
            closeNeeded = iClose;

            Log.Info("SIME", "closeNeeded: " + closeNeeded);

            return ret;
        }

        /// <summary>
        /// On success, both arrays hold copies of the native buffers and rawInputLen holds the
        /// value the native side reports. On failure, both arrays are empty and the code is
        /// returned as it is.
        /// </summary>
        public static unsafe int GetData(out byte[] bufferOfEncryptedKey, out byte[] bufferOfEncryptedData, out int rawInputLen)
        {
            int ret = 0;

            privChecker.SecureIMECheckPrivilege();

            unsafe
            {
                byte* encryptedKey;
                byte* encryptedData;
                int encryptedKeyLen;
                int encryptedDataLen;

                // The return code is checked before the copies. Each buffer is copied into
                // managed memory and then released with CsapiSIMEfreemem, the native side's own
                // free function.
                ret = CsapiSIMEgetdata(out encryptedKey, out encryptedKeyLen, out encryptedData, out encryptedDataLen, out rawInputLen);
                if (ret != 0)
                {
                    bufferOfEncryptedKey = new Byte[0];
                    bufferOfEncryptedData = new Byte[0];
                    return ret;
                }
                bufferOfEncryptedKey = new Byte[encryptedKeyLen];

                IntPtr ptrEncryptedKey = new IntPtr(encryptedKey);
                // The copy must finish before CsapiSIMEfreemem releases the buffer; the pointer is
                // not read after that call.
                global::System.Runtime.InteropServices.Marshal.Copy(ptrEncryptedKey, bufferOfEncryptedKey, 0, encryptedKeyLen);

                API.CsapiSIMEfreemem(encryptedKey);

                bufferOfEncryptedData = new Byte[encryptedDataLen];

                IntPtr ptrEncryptedData = new IntPtr(encryptedData);
                global::System.Runtime.InteropServices.Marshal.Copy(ptrEncryptedData, bufferOfEncryptedData, 0, encryptedDataLen);

                API.CsapiSIMEfreemem(encryptedData);

                Log.Info("SIME", "encryptedKeyLen" + encryptedKeyLen);
            }

            return ret;
        }

        /// <summary>
        /// Passes each array together with its own length, plus the private data length, and
        /// returns the plain text copied out of the native buffer. The ref arrays are not
        /// reassigned, and on failure plainTxt is an empty array.
        /// </summary>
        public static unsafe int DecryptWithRSAKeyPair(ref Byte[] pubKey,
                                                        ref Byte[] privKey,
                                                        int privDataLen,
                                                        ref Byte[] encryptedKey,
                                                        ref Byte[] encryptedData,
                                                        out Byte[] plainTxt)
        {
            int ret = 0;

            privChecker.SecureIMECheckPrivilege();

            int plainTxtLen;
            unsafe
            {
                byte* plainTxtptr;

                ret = CsapiSIMEdecryptWithRSAKeyPair(pubKey, pubKey.Length,
                                                privKey, privKey.Length,
                                                privDataLen, encryptedKey, encryptedKey.Length,
                                                encryptedData, encryptedData.Length, out plainTxtptr, out plainTxtLen);
                if (ret != 0)
                {
                    plainTxt = new Byte[0];
                    return ret;
                }
                plainTxt = new Byte[plainTxtLen];

                IntPtr ptrPlainTxt = new IntPtr(plainTxtptr);
                global::System.Runtime.InteropServices.Marshal.Copy(ptrPlainTxt, plainTxt, 0, plainTxtLen);

                // Releases the native plain text buffer once its copy is done.
                API.CsapiSIMEfreemem(plainTxtptr);
            }

            return ret;
        }

        /// <summary>
        /// Closes the native session after the privilege check and returns the close result.
        /// </summary>
        public static int DeleteSIME()
        {
            int ret = 0;

            privChecker.SecureIMECheckPrivilege();

            ret = CsapiSIMEclose();

            return ret;
        }

        [DllImport(Library.Name, CallingConvention = CallingConvention.Cdecl)]
        static extern int CsapiSIMEcreate(
            [In] int iType,
            [In] int iMethod,
            [In] int uMinLen,
            [In] int uMaxLen,
            [In] Byte[] publicKey,
            [In] int uNLen,
            [In] int uELen,
            [In] Byte[] privateData,
            [In] int dataLen);

        [DllImport(Library.Name, CallingConvention = CallingConvention.Cdecl)]
        static extern int CsapiSIMEevent([In] [MarshalAs(UnmanagedType.LPStr)]
                                          string keycode,
                                          [Out] out int rawInputLen,
                                          [Out] out int isCloseNeeded);

        /// <summary>
        /// Both buffer pointers are allocated by the native side; GetData releases each one with
        /// CsapiSIMEfreemem.
        /// </summary>
        [DllImport(Library.Name, CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int CsapiSIMEgetdata(
                                                    out byte* encryptedKey,
                                                    out int encryptedKeyLen,
                                                    out byte* encryptedData,
                                                    out int encryptedDataLen,
                                                    out int rawInputLen);

        [DllImport(Library.Name, CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int CsapiSIMEdecryptWithRSAKeyPair([In] Byte[] pubKey,
                                                            [In] int pubKeyLen,
                                                            [In] Byte[] privKey,
                                                            [In] int privKeyLen,
                                                            [In] int privDataLen,
                                                            [In] Byte[] encryptedKey,
                                                            [In] int encryptedKeyLen,
                                                            [In] Byte[] encryptedData,
                                                            [In] int encryptedDataLen,
                                                            out byte* plainTxt,
                                                            [Out] out int plainTxtLen);

        [DllImport(Library.Name, CallingConvention = CallingConvention.Cdecl)]
        static extern int CsapiSIMEclose();

        /// <summary>
        /// Frees a buffer handed out by the native side; it is used for every pointer returned by
        /// the getdata and decrypt imports.
        /// </summary>
        [DllImport(Library.Name, CallingConvention = CallingConvention.Cdecl)]
        static unsafe extern int CsapiSIMEfreemem([In] byte* buffer);
    }
}
