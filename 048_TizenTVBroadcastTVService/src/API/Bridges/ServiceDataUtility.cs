/*
 * Reads a service's display name through direct native calls into libtvs-api.so, with no service
 * connection involved. GetServiceName passes the service id straight through.
 * GetMultilanguageServiceName first serializes a ServiceData object into a MessageBuffer and
 * passes that buffer's handle. Both fill a 1024-byte buffer, decode it as big-endian UTF-16 and
 * cut the text to the size the native call reports.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using Tizen.TV.Broadcast.TVService.Core;
using Tizen.TV.Broadcast.TVService.Types;
using Tizen.TV.Broadcast.TVService.API.Interface;

namespace Tizen.TV.Broadcast.TVService.API.Bridges
{
    internal class ServiceDataUtility : TVSDisposable, IServiceDataUtility
    {
        internal ServiceDataUtility()
        {
        }

        #region External C API

        [DllImport("libtvs-api.so", EntryPoint = "TCServiceDataUtility_GetServiceName")]
        public static extern bool
        TCServiceDataUtility_GetServiceName(
            ulong /* in */ serviceId,
            ref uint /* in/out */ sizeOfData,
            byte[] /* out */ pData,
            bool /* in */ remebered);

        [DllImport("libtvs-api.so", EntryPoint = "TCServiceDataUtility_GetMultilanguageServiceName")]
        public static extern bool
        TCServiceDataUtility_GetMultilanguageServiceName(IntPtr serviceDataHandle, ref uint sizeOfData, 
            byte[] pData,
            int preferLang);

        #endregion

        public bool GetServiceName(ulong serviceId, ref string serviceName, bool remembered = true)
        {
            Logger.Debug($"serviceId={serviceId} remembered={remembered}");
            uint bufSize = 1024;
            byte[] pData = new byte[bufSize];

            // bufSize goes in as the buffer length in bytes and comes back holding the size the
            // native side reports. That returned value is then compared against a character count.
            bool rtn = TCServiceDataUtility_GetServiceName(serviceId, ref bufSize, pData, remembered);
            Logger.Debug($"ret={rtn}");

            // The buffer is decoded as big-endian UTF-16, so 1024 bytes give at most 512
            // characters. The returned size is capped at those characters and is used only on
            // success; NUL padding is cut off.
            string tempData = Encoding.BigEndianUnicode.GetString(pData);
            // For example, a reported size of 12 keeps the first 12 of the 512 decoded characters.
            // A failed call yields an empty string whatever the buffer holds.
            serviceName = tempData.Substring(0, rtn ? (int)Math.Min(bufSize, (uint)tempData.Length) : 0).TrimEnd('\0');
            Logger.Debug("serviceName=" + serviceName);
            return rtn;
        }

        public bool GetMultilanguageServiceName(ServiceData serviceData, ref string serviceName, LanguageCode preferLang)
        {
            Logger.Debug($"preferLang={preferLang}");
            bool rtn = false;
            using (Formatter formatter = new Formatter())
            {
                uint bufSize = 1024;
                byte[] pData = new byte[bufSize];

                MessageBuffer msgBuffer = new MessageBuffer();
                // The ServiceData is tagged as a raw pointer and serialized on its own, then
                // copied into msgBuffer, whose handle is what the native function receives.
                TagAttribute tagAttribute = new TagAttribute { Tag = (int)TagValue.RawPointer };
                formatter.Serialize(tagAttribute, new global::System.Collections.Generic.List<object> { serviceData });
                msgBuffer.PushConcatenated(formatter.GetInputStream());

                // preferLang is passed as the integer value of the enum member.
                rtn = TCServiceDataUtility_GetMultilanguageServiceName(msgBuffer.Handle, ref bufSize, pData, (int)preferLang);
                Logger.Info($"ret={rtn}");

                string tempData = Encoding.BigEndianUnicode.GetString(pData);
                // Same decoding and trimming as GetServiceName. It runs inside the using block,
                // before the Formatter is disposed.
                serviceName = tempData.Substring(0, rtn ? (int)Math.Min(bufSize, (uint)tempData.Length) : 0).TrimEnd('\0');
                Logger.Debug("serviceName=" + serviceName);
            }

            return rtn;
        }

    }
}
