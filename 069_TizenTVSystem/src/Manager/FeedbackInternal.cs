/*
 * Wraps three native feedback library functions as unsafe internal methods: playing feedback by
 * type and pattern names, and reading or setting the resource path for a type and pattern. Each
 * wrapper passes its raw pointers straight to the native call and returns the integer result
 * unchanged, with no privilege check of its own.
 */
using System.Runtime.InteropServices;
using Tizen.TV.Security.Privilege;

namespace Tizen.TV.System.Manager
{
    internal class FeedbackInternal
    {
        internal struct Internal
        {
            /// <summary>
            /// The absolute path makes the loader open this exact library file rather than search
            /// the library directories.
            /// </summary>
            private const string LibName = "/usr/lib/libfeedback.so.0";

            [DllImport(LibName, CallingConvention = CallingConvention.Cdecl)]
            internal static extern unsafe int feedback_play_type_by_name(sbyte* type, sbyte* pattern);

            [DllImport(LibName, CallingConvention = CallingConvention.Cdecl)]
            internal static extern unsafe int feedback_get_resource_path(FeedbackType type, FeedbackPattern pattern, sbyte** path);

            [DllImport(LibName, CallingConvention = CallingConvention.Cdecl)]
            internal static extern unsafe int feedback_set_resource_path(FeedbackType type, FeedbackPattern pattern, sbyte* path);
        }

        internal static unsafe int FeedbackPlayTypeByName(sbyte* type, sbyte* pattern)
        {
            return FeedbackInternal.Internal.feedback_play_type_by_name(type, pattern);
        }

        /// <summary>
        /// The native call writes a pointer into the location that path points to, so the caller
        /// must supply that storage.
        /// </summary>
        internal static unsafe int FeedbackGetResourcePath(FeedbackType type, FeedbackPattern pattern, sbyte** path)
        {
            return FeedbackInternal.Internal.feedback_get_resource_path(type, pattern, path);
        }

        internal static unsafe int FeedbackSetResourcePath(FeedbackType type, FeedbackPattern pattern, sbyte* path)
        {
            return FeedbackInternal.Internal.feedback_set_resource_path(type, pattern, path);
        }

    }


}
