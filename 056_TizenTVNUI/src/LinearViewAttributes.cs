/*
 * Default layout, timing, resource and feature-switch settings for LinearView, held as public
 * fields that callers overwrite after construction. The constructor ties ClipOffset to ItemTopPad.
 */
using System;
using Tizen.NUI;
using System.Runtime.CompilerServices;

using static Tizen.TV.NUI.LinearView;

namespace Tizen.TV.NUI
{
    public partial class LinearView : Control
    {
        public partial class Attributes : Control.Attributes
        {
            /// <summary>
            /// Horizontal padding at the list ends and spacing between groups and between items.
            /// </summary>
            public Int32 ListLeftPadding = 40;
            public Int32 ListRightPadding = 40;
            public Int32 GroupSpacing = 40;
            public Int32 ItemSpacing = 2;
            public Int32 ItemTopPad = 70;

            /// <summary>
            /// Divider size and image paths default to null.
            /// </summary>
            public Size GroupDividerSize = null;
            public string GroupDividerURL = null;
            public string HighContrastGroupDividerURL = null;
            public float GroupDividerPosY = 0.0f;

            public Size ItemDividerSize = null;
            public string ItemDividerURL = null;
            public string HighContrastItemDividerURL = null;
            public float ItemDividerPosY = 0.0f;
            public bool StateLastItemDividerEnable = false;

            /// <summary>
            /// Number of items preloaded ahead of and behind the visible range.
            /// </summary>
            public Int32 PreloadFrontItemSize = 3;
            public Int32 PreloadBackItemSize = 3;
            public Int32 ScrollAniDuration = 500;
            public UInt32 RemindTimerInterval = 5000;
            public Int32 RemindBreathOutDuration = 500;
            public Int32 RemindBreathInDuration = 668;
            public Int32 RemindIntervalDuration = 83;
            public Int32 ItemPosXAniDuration = 200;
            public Int32 BounceBackAniDelay = 50;
            public Int32 BounceBackAniDuration = 1000;
            public Int32 FloatingAniDuration = 2500;

            /// <summary>
            /// Distances used by the bounce, move, floating and focus effects.
            /// </summary>
            public float BounceBackOffset = 1.0f;
            public float MoveOffset = 50.0f;
            public float FloatingOffset = 30.0f;
            public float FocusOffset = 0.0f;

            public Int32 ScrollBarOpacityAniDuration = 200;
            public UInt32 ScrollBarTimerInterval = 1000;
            public Int32 JumpFocusAniDuration = 300;
            public Int32 CancelMovingAniDuration = 200;

            public bool HasFixArea = false;
            public Int32 FixAreaItemSpace = 10;

            /// <summary>
            /// Feature switches; all default to on except the fixed area and fake focus.
            /// </summary>
            public bool FlagShoveItemEnable = true;

            public Int32 ClipOffset = 0;

            public bool FlagFocusInScrollBarEnable = true;

            public bool BreathAniEnable = true;
            public bool BounceAniEnable = true;
            public bool AnimationEnable = true;

            public string LeftArrowURL = "";
            public string RightArrowURL = "";
            public string HighContrastLeftArrowURL = "";
            public string HighContrastRightArrowURL = "";

            public bool FakeFocusEnable = false;
            public TitleAnimationType TitleAnimationType = TitleAnimationType.None;

            public float AppearOffset = 40;

            public FocusAnimationType FocusAnimationType = FocusAnimationType.Elastic;

            /// <summary>
            /// Field initializers run before this body, so ClipOffset becomes ItemTopPad (70)
            /// rather than 0. A later change to ItemTopPad does not update ClipOffset.
            /// </summary>
            public Attributes() : base()
            {
                ClipOffset = ItemTopPad;
            }
        }
    }
}
