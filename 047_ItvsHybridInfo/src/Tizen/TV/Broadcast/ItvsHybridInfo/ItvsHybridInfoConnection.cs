/*
 * Binds the native hybrid-info library through P/Invoke and turns its handles, C strings and
 * counts into managed values. Program handles reach callers through GetPresentProgram and
 * GetProgramList and are passed back unchanged to the Program* accessors until ProgramDispose
 * releases them. String accessors copy the native buffer into a managed string and then free it
 * with CMemoryFree. Separate entry points register a program-change callback and a function that
 * maps a managed pointer to a native program handle. Both delegates are only passed through, so
 * keeping them alive is left to the callers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Tizen.TV.Broadcast.ItvsHybridInfo.Library;

namespace Tizen.TV.Broadcast.ItvsHybridInfo
{
    internal class ItvsHybridInfoConnection
    {
        /// <summary>
        /// Signature of the program-change notification handed to SubscribeProgramChange; it takes
        /// and returns nothing.
        /// </summary>
        internal delegate void CallbackFunction();

        /// <summary>
        /// The native call writes the program handle through the pointer, and GetPresentProgram
        /// treats only a return value of 1 as success.
        /// </summary>
        [DllImportAttribute(Library.Library.ItvsHybridInfoLibFile, EntryPoint = "HCProgramAPIGetPresentProgram")]
        private static extern unsafe Int32 HCProgramAPIGetPresentProgram(UInt64 serviceID, IntPtr* program);

        /// <summary>
        /// Start time and duration are 32-bit here, so GetProgramList narrows its 64-bit arguments
        /// before calling.
        /// </summary>
        [DllImportAttribute(Library.Library.ItvsHybridInfoLibFile, EntryPoint = "HCProgramAPIGetProgramList")]
        private static extern Int32 HCProgramAPIGetProgramList(ulong serviceID, uint StartTime, uint duration, ref IntPtr Handle);

        [DllImportAttribute(Library.Library.ItvsHybridInfoLibFile, EntryPoint = "HCProgramAPIListSize")]
        private static extern Int32 HCProgramAPIListSize(IntPtr inHandleList);

        [DllImportAttribute(Library.Library.ItvsHybridInfoLibFile, EntryPoint = "HCProgramAPIListElement")]
        private static extern IntPtr HCProgramAPIListElement(IntPtr inHandleList, Int32 num);

        [DllImportAttribute(Library.Library.ItvsHybridInfoLibFile, EntryPoint = "HCProgramDispose")]
        private static extern void HCProgramDispose(IntPtr program);

        /// <summary>
        /// Called on the list container once its elements have been read; in the shown code each
        /// element handle is later passed to HCProgramDispose by its HCProgram wrapper.
        /// </summary>
        [DllImportAttribute(Library.Library.ItvsHybridInfoLibFile, EntryPoint = "HCProgramListDispose")]
        private static extern void HCProgramListDispose(IntPtr program);

        /// <summary>
        /// Frees the strings returned by the title, thumbnail, detail and guidance imports once
        /// they have been copied into managed strings.
        /// </summary>
        [DllImportAttribute(Library.Library.ItvsHybridInfoLibFile, EntryPoint = "CMemoryFree")]
        private static extern void CMemoryFree(IntPtr inHandle);

        [DllImportAttribute(Library.Library.ItvsHybridInfoLibFile, EntryPoint = "HCProgramTitle")]
        private static extern IntPtr HCProgramTitle(IntPtr inHandle);

        [DllImportAttribute(Library.Library.ItvsHybridInfoLibFile, EntryPoint = "HCProgramGetThumbnailUrl")]
        private static extern IntPtr HCProgramGetThumbnailUrl(IntPtr inHandle, Int32 imageType);

        [DllImportAttribute(Library.Library.ItvsHybridInfoLibFile, EntryPoint = "HCProgramStartTime")]
        private static extern UInt32 HCProgramStartTime(IntPtr inHandle);

        [DllImportAttribute(Library.Library.ItvsHybridInfoLibFile, EntryPoint = "HCProgramUtcDuration")]
        private static extern UInt32 HCProgramUtcDuration(IntPtr inHandle);

        [DllImportAttribute(Library.Library.ItvsHybridInfoLibFile, EntryPoint = "HCProgramDuration")]
        private static extern UInt32 HCProgramDuration(IntPtr inHandle);

        [DllImportAttribute(Library.Library.ItvsHybridInfoLibFile, EntryPoint = "HCProgramDetail")]
        private static extern IntPtr HCProgramDetail(IntPtr inHandle);

        [DllImportAttribute(Library.Library.ItvsHybridInfoLibFile, EntryPoint = "HCProgramIsSignLanguage")]
        private static extern Boolean HCProgramIsSignLanguage(IntPtr inHandle);

        [DllImportAttribute(Library.Library.ItvsHybridInfoLibFile, EntryPoint = "HCProgramIsAudioDescription")]
        private static extern Boolean HCProgramIsAudioDescription(IntPtr inHandle);

        [DllImportAttribute(Library.Library.ItvsHybridInfoLibFile, EntryPoint = "HCProgramIsSubtitleAvailable")]
        private static extern Boolean HCProgramIsSubtitleAvailable(IntPtr inHandle);

        [DllImportAttribute(Library.Library.ItvsHybridInfoLibFile, EntryPoint = "HCProgramIsDataServiceAvailable")]
        private static extern Boolean HCProgramIsDataServiceAvailable(IntPtr inHandle);

        [DllImportAttribute(Library.Library.ItvsHybridInfoLibFile, EntryPoint = "HCProgramGetNumOfContents")]
        private static extern Int32 HCProgramGetNumOfContents(IntPtr inHandle);

        /// <summary>
        /// The index is the third argument, placed between the two output bytes;
        /// ProgramGetContentsInfo does not read the Boolean result.
        /// </summary>
        [DllImportAttribute(Library.Library.ItvsHybridInfoLibFile, EntryPoint = "HCProgramGetContentInfo")]
        private static extern Boolean HCProgramGetContentInfo(IntPtr inHandle, ref Byte outpContentNibble1, Int32 inLoopIndex, ref Byte outpContentNibble2);

        [DllImportAttribute(Library.Library.ItvsHybridInfoLibFile, EntryPoint = "HCProgramGetGuidance")]
        private static extern IntPtr HCProgramGetGuidance(IntPtr inHandle);

        [DllImportAttribute(Library.Library.ItvsHybridInfoLibFile, EntryPoint = "HCProgramGetPDSD")]
        private static extern UInt32 HCProgramGetPDSD(IntPtr inHandle);

        [DllImportAttribute(Library.Library.ItvsHybridInfoLibFile, EntryPoint = "SubscribeProgramChange")]
        private static extern void SubscribeProgramChange(CallbackFunction cb);

        [DllImportAttribute(Library.Library.ItvsHybridInfoLibFile, EntryPoint = "UnSubscribeProgramChange")]
        private static extern void UnSubscribeProgramChange();

        /// <summary>
        /// Registers the managed function that native code calls to get a program handle from a
        /// GCHandle pointer; only the constructor taking a GetNativePTR calls it.
        /// </summary>
        [DllImportAttribute(Library.Library.ItvsHybridInfoLibFile, EntryPoint = "SetFunForNativePTR")]
        private static extern void SetFunForNativePTR(GetNativePTR p);
        internal delegate IntPtr GetNativePTR(IntPtr p);

        /// <summary>
        /// Makes no native call and is used wherever only the instance methods are needed.
        /// </summary>
        internal ItvsHybridInfoConnection()
        {

        }

        internal ItvsHybridInfoConnection(GetNativePTR p)
        {
            SetFunForNativePTR(p);
        }

        /// <summary>
        /// The local is passed by address so the native call can write the handle into it, and it
        /// comes back as IntPtr.Zero if nothing is written. Any return value other than 1, such as
        /// 0 or -1, gives false.
        /// </summary>
        internal unsafe (bool, IntPtr) GetPresentProgram(UInt64 serviceID)
        {
            IntPtr program = IntPtr.Zero;
            Int32 ret = HCProgramAPIGetPresentProgram(serviceID, &program);
            return (ret == 1, program);
        }

        internal List<IntPtr> GetProgramList(UInt64 serviceID, UInt64 startTime, UInt64 duration)
        {
            IntPtr HcProgramList = IntPtr.Zero;
            List<IntPtr> programList = new List<IntPtr>();
            // In an unchecked context the casts keep only the low 32 bits, so a start time of
            // 4294967301 (2^32 + 5) arrives as 5. The return value is not read; only the size
            // reported for the list decides how many elements are collected.
            HCProgramAPIGetProgramList(serviceID, (UInt32)startTime, (UInt32)duration, ref HcProgramList);
            Int32 size = HCProgramAPIListSize(HcProgramList);

            // A size of zero or less leaves the list empty.
            for (Int32 i = 0; i < size; i++) {
                programList.Add(HCProgramAPIListElement(HcProgramList, i));
            }

            // The container is released before returning, so only the element handles outlive this
            // call.
            HCProgramListDispose(HcProgramList);

            return programList;
        }

        internal void ProgramDispose(IntPtr ptr)
        {
           
            HCProgramDispose(ptr);
        }

        internal string ProgramTitle(IntPtr ptr)
        { 
            // The managed copy has to be made before CMemoryFree runs; PtrToStringAnsi gives null
            // for a zero pointer.
            IntPtr titlePtr = HCProgramTitle(ptr);
            string ret = Marshal.PtrToStringAnsi(titlePtr);
            CMemoryFree(titlePtr);
            return ret;
        }

        internal string ProgramThumbnailUrl(IntPtr ptr, Int32 imageType)
        {
            IntPtr urlPtr = HCProgramGetThumbnailUrl(ptr,imageType);
            string ret = Marshal.PtrToStringAnsi(urlPtr);
            CMemoryFree(urlPtr);
            return ret;
        }

        internal UInt64 ProgramStartTime(IntPtr ptr)
        {
            // Widening from UInt32 to UInt64 keeps the value unchanged, so the result never
            // exceeds 4294967295.
            UInt32 stime = HCProgramStartTime(ptr);
            Interop.Logger.Debug("ProgramStartTime time=" + stime);
            return stime;
        }

        internal Int64 ProgramDuration(IntPtr ptr)
        {
            // The native UInt32 is widened to Int64, so the result is never negative: 4294967295
            // stays 4294967295 instead of becoming -1.
            Int64 dur = HCProgramDuration(ptr);
            Interop.Logger.Debug("ProgramDuration dur=" + dur);
            return dur;
        }

        internal Int64 ProgramUtcDuration(IntPtr ptr)
        {
            Int64 dur = HCProgramUtcDuration(ptr);
            Interop.Logger.Debug("ProgramUtcDuration dur=" + dur);
            return dur;
        }
        internal string ProgramDetail(IntPtr ptr)
        {
            IntPtr detailPtr = HCProgramDetail(ptr);
            string ret = Marshal.PtrToStringAnsi(detailPtr);
            CMemoryFree(detailPtr);

            return ret;
        }

        internal bool ProgramIsSignLanguage(IntPtr ptr)
        {
            return HCProgramIsSignLanguage(ptr);
        }

        internal bool ProgramIsSubtitleAvailable(IntPtr ptr)
        {
            return HCProgramIsSubtitleAvailable(ptr);
        }

        internal bool ProgramIsAudioDescription(IntPtr ptr)
        {
            return HCProgramIsAudioDescription(ptr);
        }

        internal bool ProgramIsDataServiceAvailable(IntPtr ptr)
        {
            return HCProgramIsDataServiceAvailable(ptr);
        }

        internal List<Tuple<Byte, Byte>> ProgramGetContentsInfo(IntPtr ptr)
        {
            List<Tuple<Byte, Byte>> contentInfoList = new List<Tuple<Byte, Byte>>();
            // Each index from 0 to size - 1 yields one pair, and a count of zero or less returns
            // an empty list.
            Int32 size = HCProgramGetNumOfContents(ptr);

            for(Int32 i = 0 ; i < size ; i++)
            {
                // Reset on every pass so that an index the native call does not fill comes back as
                // (0, 0) rather than the previous pair.
                Byte nibble1 = 0, nibble2 = 0;
                HCProgramGetContentInfo(ptr, ref nibble1, i, ref nibble2);
                contentInfoList.Add(Tuple.Create(nibble1, nibble2));
            }

            return contentInfoList;
        }

        internal UInt32 ProgramGetPDSD(IntPtr ptr)
        {
            return HCProgramGetPDSD(ptr);
        }

        internal string ProgramGetGuidance(IntPtr ptr)
        {
            IntPtr guidancePtr = HCProgramGetGuidance(ptr);
            string ret = Marshal.PtrToStringAnsi(guidancePtr);
            CMemoryFree(guidancePtr);
            return ret;
        }

        /// <summary>
        /// Passes the delegate straight through, so the caller's reference is what keeps it from
        /// being collected while native code holds it; HCProgramSubscriber keeps that reference in
        /// a static field.
        /// </summary>
        internal void Subscribe(CallbackFunction cb)
        {
            SubscribeProgramChange(cb);
        }

        internal void Unsubscribe()
        {
            UnSubscribeProgramChange();
        }
    }
}
