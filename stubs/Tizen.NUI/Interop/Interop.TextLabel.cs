// Stand-in for the OS UI toolkit (Tizen.NUI): the native calls of the TextLabel layer: a new native text label, its property
// indices (numbers of this stand-in's own) and its text-fit signal.
using System;
using System.Runtime.InteropServices;

namespace Tizen.NUI
{
    internal static partial class Interop
    {
        internal static partial class TextLabel
        {
            public static IntPtr New() => NativeStore.Create();

            public static void DeleteTextLabel(HandleRef textLabel) => NativeStore.Delete(textLabel);

            public static IntPtr TextFitChangedSignal(HandleRef textLabel) => NativeSignal.Of(textLabel, "TextFitChanged");

            /// <summary>
            /// Each index is a fixed number here, whereas the toolkit asks the native library for
            /// every property index, so these values match no native index.
            /// </summary>
            public static int TextGet() => 1001;
            public static int FontFamilyGet() => 1002;
            public static int FontStyleGet() => 1003;
            public static int PointSizeGet() => 1004;
            public static int MultiLineGet() => 1005;
            public static int HorizontalAlignmentGet() => 1006;
            public static int VerticalAlignmentGet() => 1007;
            public static int TextColorGet() => 1008;
            public static int EnableMarkupGet() => 1009;
            public static int EnableAutoScrollGet() => 1010;
            public static int AutoScrollSpeedGet() => 1011;
            public static int AutoScrollLoopCountGet() => 1012;
            public static int AutoScrollGapGet() => 1013;
            public static int LineSpacingGet() => 1014;
            public static int UnderlineGet() => 1015;
            public static int ShadowGet() => 1016;
            public static int EmbossGet() => 1017;
            public static int OutlineGet() => 1018;
            public static int PixelSizeGet() => 1019;
            public static int EllipsisGet() => 1020;
            public static int AutoScrollStopModeGet() => 1021;
            public static int AutoScrollLoopDelayGet() => 1022;
            public static int LineCountGet() => 1023;
            public static int LineWrapModeGet() => 1024;
            public static int TextDirectionGet() => 1025;
            public static int VerticalLineAlignmentGet() => 1026;
            public static int MatchSystemLanguageDirectionGet() => 1027;
            public static int TextFitGet() => 1028;
            public static int MinLineSizeGet() => 1029;
            public static int FontSizeScaleGet() => 1030;
            public static int EllipsisPositionGet() => 1031;
        }
    }
}
