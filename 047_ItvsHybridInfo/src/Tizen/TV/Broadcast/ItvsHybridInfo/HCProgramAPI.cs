/*
 * Gives callers managed access to broadcast program information held by a native library.
 * Constructing HCProgramAPI first runs the privilege check. On the first construction in the
 * process it also registers a callback that lets native code turn a GCHandle pointer back into the
 * native program handle of an HCProgram. GetPresentProgram and GetProgramList fetch native program
 * handles through ItvsHybridInfoConnection and wrap each one in an HCProgram. The IHCProgram
 * members of that wrapper read their fields by passing the handle back to the connection. Each
 * HCProgram owns its handle and releases it in its finalizer.
 */
using System;
using System.Collections.Generic;

namespace Tizen.TV.Broadcast.ItvsHybridInfo
{
    /// <summary>
    /// This namespace provides APIs to get HybridCast program information.
    /// </summary>
    using global::System.Runtime.InteropServices;
    public class HCProgramAPI
    {
        ItvsHybridInfoConnection connection;
        /// <summary>
        /// Static so the delegate stays reachable for the life of the process once native code has
        /// been given it; null means no instance has registered it yet.
        /// </summary>
        private static ItvsHybridInfoConnection.GetNativePTR m_CB;
        public HCProgramAPI()
        {
            Privilege pri = new Privilege();
            // The check throws if the privilege is missing or Cynara fails, so no connection is
            // created in that case.
            pri.Check();
            if (m_CB == null)
            {
                // Native code calls this with p, which is read as a GCHandle pointer whose target
                // is an HCProgram, and the program's native handle is returned; the cast throws if
                // the target is some other type.
                m_CB = new ItvsHybridInfoConnection.GetNativePTR((p) =>
                {
                    Interop.Logger.Info(String.Format("callback:{0}", p));
                    GCHandle handle = GCHandle.FromIntPtr(p);
                    HCProgram program = (HCProgram)(handle.Target);
                    Interop.Logger.Info(String.Format("callback:{0}", program.HCProgramNative));
                    return program.HCProgramNative;
                });
                // Only this branch registers the callback with native code through
                // SetFunForNativePTR; later instances take the else branch and build a connection
                // that makes no native call.
                connection = new ItvsHybridInfoConnection(m_CB);
            }
            else
            {
                connection = new ItvsHybridInfoConnection();
            }
        }
        /// <summary>
        /// Get program information being broadcasted.
        /// </summary>
        /// <param name="serviceID"> [in] 16-bit service identifier. </param>
        /// <returns>
        /// Tuple (
        /// item1 : bool, IsSuccess bool is to tell the information is available or not . 
        /// item2 : IHCProgram, IHCProgram contains program information being broadcasted.
        /// )
        /// </returns>
        public (bool, IHCProgram) GetPresentProgram(UInt64 serviceID)
        {
            // The wrapper is built whatever Item1 says, so callers must check Item1 before reading
            // fields. On failure Item2 holds whatever the native call left, which is IntPtr.Zero
            // if it wrote nothing.
            var HcProgramNative = connection.GetPresentProgram(serviceID);
            HCProgram hc = new HCProgram(HcProgramNative.Item2);
            return (HcProgramNative.Item1, hc);
        }
        /// <summary>
        /// Get program information.
        /// </summary>
        public List<IHCProgram> GetProgramList(UInt64 serviceID, UInt64 startTime, UInt64 duration)
        {
            // The connection has already released the native list container by this point; only
            // the element handles come back, and each one becomes owned by a new HCProgram.
            List<IntPtr> HcProgramListNative = connection.GetProgramList(serviceID, startTime, duration);
            List<IHCProgram> HCprogramList = new List<IHCProgram>();
            foreach (var HcProgramNative in HcProgramListNative)
            {
                HCprogramList.Add(new HCProgram(HcProgramNative));
            }
            return HCprogramList;
        }

        /// <summary>
        /// Wraps one native program handle and holds its own connection made with the parameterless
        /// constructor, which makes no native call when created.
        /// </summary>
        class HCProgram : IHCProgram
        {
            internal IntPtr HCProgramNative { get { return m_hcProgram; } }

            ItvsHybridInfoConnection connection = new ItvsHybridInfoConnection();
            private IntPtr m_hcProgram = IntPtr.Zero;

            internal HCProgram(IntPtr ptr)
            {
                Interop.Logger.Debug("HCProgram");
                m_hcProgram = ptr;
            }

            /// <summary>
            /// Releases the native program when the garbage collector finalizes the wrapper, so the
            /// wrapper has to stay reachable for as long as a caller or native code still uses its
            /// handle.
            /// </summary>
            ~HCProgram()
            {
                connection.ProgramDispose(m_hcProgram);
            }

            /// <summary>
            /// Each member below forwards m_hcProgram to the matching connection method, so every
            /// call reads the native program again rather than a cached value.
            /// </summary>
            string IHCProgram.Title()
            {
                return connection.ProgramTitle(m_hcProgram);
            }

            string IHCProgram.ThumbnailUrl(int imageType)
            {
                return connection.ProgramThumbnailUrl(m_hcProgram, imageType);
            }

            ulong IHCProgram.StartTime()
            {
                return connection.ProgramStartTime(m_hcProgram);
            }

            long IHCProgram.Duration()
            {
                return connection.ProgramDuration(m_hcProgram);
            }

            long IHCProgram.UtcDuration()
            {
                return connection.ProgramUtcDuration(m_hcProgram);
            }

            string IHCProgram.Detail()
            {
                return connection.ProgramDetail(m_hcProgram);
            }

            bool IHCProgram.IsSignLanguage()
            {
                return connection.ProgramIsSignLanguage(m_hcProgram);
            }

            bool IHCProgram.IsSubtitleAvailable()
            {
                return connection.ProgramIsSubtitleAvailable(m_hcProgram);
            }

            bool IHCProgram.IsDataServiceAvailable()
            {
                return connection.ProgramIsDataServiceAvailable(m_hcProgram);
            }

            bool IHCProgram.IsAudioDescription()
            {
                return connection.ProgramIsAudioDescription(m_hcProgram);
            }

            List<Tuple<byte, byte>> IHCProgram.GetContentsInfo()
            {
                return connection.ProgramGetContentsInfo(m_hcProgram);
            }

            string IHCProgram.GetGuidance()
            {
                return connection.ProgramGetGuidance(m_hcProgram);
            }

            uint IHCProgram.GetPDSD()
            {
                return connection.ProgramGetPDSD(m_hcProgram);
            }
        }
    }
}
