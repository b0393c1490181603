/*
 * Animates a scroll position frame by frame and writes the result directly onto a container's
 * position, with helpers that bake position, size, scale and colour of components by ID.
 * UpdateDestination or SetCurrent set the source, destination and current values in the shared
 * scrollPosition. Each OnUpdate reads curve progress, interpolates the current value, passes it to
 * ProcessScroll and bakes it onto the container's X or Y, depending on orientation. The bUpdate
 * flag holds a pending change until a container is available, and moveStart makes FinishDelegator
 * run once per started move.
 */
using System;
using Tizen.Applications;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
namespace Tizen.TV.FLUX.Component.Extension
{
    internal class FrameRenderCallbackRT : FrameUpdateCallbackInterface
    {
        /// <summary>
        /// Public so its ratio can be passed by reference to CurveFunction; holds the source,
        /// destination and current scroll values.
        /// </summary>
        public SPosition scrollPosition;

        public bool PauseRender { get; set; } = false;

        /// <summary>
        /// Set by UpdateDestination and cleared when the move ends, so FinishDelegator runs once
        /// per destination rather than on every idle frame.
        /// </summary>
        private bool moveStart = false;
        internal string Name { get; set; } = null;
        internal readonly LayoutOrientation orientation;

        /// <summary>
        /// While null, OnUpdate writes no position and any pending change stays queued.
        /// </summary>
        private uint? containerID = null;

        /// <summary>
        /// Reference offset that SetPositionBaseline keeps the current position relative to.
        /// </summary>
        private int posBaseline = 0;

        /// <summary>
        /// Scratch vectors reused instead of allocating on each call; every method overwrites them,
        /// so their contents hold only within one call.
        /// </summary>
        private readonly Vector3 vUpdateScale = new Vector3();
        private readonly Vector4 vUpdateColor = new Vector4(1f, 1f, 1f, 1f);
        private readonly Vector3 vUpdateComponentDiffPrePos = new Vector3();
        private readonly Vector3 vUpdateComponentDiffPreSize = new Vector3();
        private readonly Vector3 vUpdateComponentRectPos = new Vector3();
        private readonly Vector3 vUpdateComponentRectSize = new Vector3();
        private readonly Vector3 vUpdateComponentRectScale = new Vector3(1f, 1f, 1f);

        /// <summary>
        /// ProcessScroll receives the current value on every unpaused frame. A null ProcessRenderer
        /// lets the frame run, while one returning false skips it. FinishDelegator runs when a
        /// started move completes.
        /// </summary>
        public Action<float> ProcessScroll = null;
        public Func<bool> ProcessRenderer = null;
        public Action FinishDelegator = null;

        private readonly Vector3 vOnUpdatePrePos = new Vector3();

        /// <summary>
        /// Marks that the current value changed and must be written to the container; cleared only
        /// after a container write.
        /// </summary>
        private bool bUpdate = false;

        public FrameRenderCallbackRT(LayoutOrientation orientation)
        {
            this.orientation = orientation;
            scrollPosition = NewPosition;
        }

        public uint? ContainerID { get => containerID; set => containerID = value; }

        public int GetPositionBaseline()
        {
            return posBaseline;
        }

        /// <summary>
        /// Example: current 150 with baseline 100 gives an offset of 50. A new baseline of 300 puts
        /// current at 350, or at 250 when the UI direction changed, mirroring the offset around the
        /// baseline.
        /// </summary>
        public void SetPositionBaseline(int value, bool isUIDirectionChanged)
        {
            int diffFromBaseLine = (int)scrollPosition.curr - posBaseline;
            posBaseline = value;
            if (isUIDirectionChanged)
                SetCurrent(posBaseline - diffFromBaseLine);
            else
                SetCurrent(posBaseline + diffFromBaseLine);
        }

        /// <summary>
        /// Jumps without animation by collapsing source, destination and current into one value;
        /// moveStart is untouched, so no finish callback follows.
        /// </summary>
        public void SetCurrent(float pos)
        {
            scrollPosition.curr = scrollPosition.sour = scrollPosition.dest = pos;
            FluxExLogger.DebugP("[%d1] Set new Position to [%f1]", containerID.GetValueOrDefault(), f1: scrollPosition.curr);
            bUpdate = true;
        }

        public void UpdateDestination(float from, float to, uint moveDuration = 1000, CurveType type = CurveType.Normal)
        {
            // A repeat request for the same destination and curve returns early, so a move already
            // under way is not restarted; a new move starts from the given from value, not from
            // the current one.
            if (scrollPosition.dest == to && scrollPosition.ratio.curveType == type) return;

            FluxExLogger.DebugP("[%d1] Set new Destination from [%f1] to [%f2], type: [%d2] => [%d3]",
                containerID.GetValueOrDefault(), (int)scrollPosition.ratio.curveType, (int)type, f1: scrollPosition.dest, f2: to);
            scrollPosition.sour = from;
            scrollPosition.dest = to;
            scrollPosition.ratio.SetDuration(moveDuration, type);

            moveStart = true;
        }

        public override void OnUpdate(float elapsedSeconds)
        {
            // A paused frame skips everything, including ProcessScroll, and leaves any pending
            // change in place.
            if (PauseRender)
                return;
            if (ProcessRenderer?.Invoke() == false) 
                return;
            float progress = CurveFunction.CurrentProgress(ref scrollPosition.ratio);
            // Progress below 0.999999 interpolates between source and destination; reaching that
            // point, or negative progress, snaps exactly onto the destination and marks the curve
            // done.
            if (progress >= 0.0f && progress < 0.999999f)
            {
                scrollPosition.curr = CurveFunction.CalculateCurrentFloatFixed(
                    scrollPosition.sour, scrollPosition.dest, progress, scrollPosition.ratio.curveType);
                bUpdate = true;
            }
            else
            {

                // Destination
                scrollPosition.curr = scrollPosition.dest;
                scrollPosition.ratio.SetDone();
                if (moveStart)
                {
                    moveStart = false;
                    FinishDelegator?.Invoke();
                    bUpdate = true;
                }
            }

            // Called on every unpaused frame, even when nothing is moving.
            ProcessScroll?.Invoke(scrollPosition.curr);

            if (ContainerID != null && bUpdate)
            {

                // The container's live position is read so only the scrolled axis changes; the
                // write is skipped when that axis already holds the value.
                GetPosition(ContainerID.Value, vOnUpdatePrePos);

                if (orientation == LayoutOrientation.Horizontal)
                {
                    float delta = global::System.Math.Abs(scrollPosition.curr - vOnUpdatePrePos.X);
                    if (delta != 0)
                    {
                        FluxExLogger.DebugP("[%s1] Apply position to [%f2] delta [%f1]", s1: Name, f1: delta, f2: scrollPosition.curr);
                        vOnUpdatePrePos.X = scrollPosition.curr;
                        UpdatePosition(ContainerID.Value, vOnUpdatePrePos);
                    }
                }
                else
                {
                    float delta = global::System.Math.Abs(scrollPosition.curr - vOnUpdatePrePos.Y);
                    FluxExLogger.InfoP("[%d1] Apply position to [%f2] delta [%f1] progress: [%f3] elapsedSeconds:[%f4]",
                         (int)ContainerID.Value,
                       f1: delta,
                       f2: scrollPosition.curr,
                       f3: progress,
                       f4: elapsedSeconds
                       );
                    if (delta != 0)
                    {
                        FluxExLogger.DebugP("[%s1] Apply position to [%f2] delta [%f1]", s1: Name, f1: delta, f2: scrollPosition.curr);
                        vOnUpdatePrePos.Y = scrollPosition.curr;
                        UpdatePosition(ContainerID.Value, vOnUpdatePrePos);
                    }
                }
                bUpdate = false;
            }
        }

        /// <summary>
        /// X, Y, width and height are compared with the component's current values, and position
        /// and size are baked only when one differs; the Z values read are kept. The default scale
        /// of 0 leaves scale alone, otherwise X and Y scale are set to it.
        /// </summary>
        public void UpdateComponentRect(uint componentID, NListItemRect newRect, float scale = 0f)
        {
            GetPositionAndSize(componentID, vUpdateComponentRectPos, vUpdateComponentRectSize);

            if (vUpdateComponentRectPos.X == newRect.X && vUpdateComponentRectPos.Y == newRect.Y
                && vUpdateComponentRectSize.Width == newRect.Width && vUpdateComponentRectSize.Height == newRect.Height)
            {
                // Do Nothing.
                return;
            }

            vUpdateComponentRectPos.X = newRect.X;
            vUpdateComponentRectPos.Y = newRect.Y;
            vUpdateComponentRectSize.X = newRect.Width;
            vUpdateComponentRectSize.Y = newRect.Height;

            UpdatePosition(componentID, vUpdateComponentRectPos);
            UpdateSize(componentID, vUpdateComponentRectSize);
            if (scale != 0)
            {
                vUpdateComponentRectScale.X = vUpdateComponentRectScale.Y = scale;
                vUpdateComponentRectScale.Z = 1f;
                UpdateScale(componentID, vUpdateComponentRectScale);
            }
        }

        private bool CompareVector(Vector3 v1, Vector3 v2)
        {
            return v1.X == v2.X && v1.Y == v2.Y && v1.Z == v2.Z;
        }

        /// <summary>
        /// Returns false when the component's position and size can't be read. Otherwise returns
        /// the result of the last bake performed, or true when nothing differed. A null size skips
        /// size and a scale of 0 skips scale, but the default 1 resets a scaled component to 1.
        /// </summary>
        public bool UpdateComponentProperty(uint componentID, Vector3 pos, Vector3 size = null, float scale = 1f)
        {
            bool ret = true;
            if (GetPositionAndSize(componentID, vUpdateComponentRectPos, vUpdateComponentRectSize) == false)
            {
                return false;
            }

            if (!CompareVector(vUpdateComponentRectPos, pos))
            {
                ret = UpdatePosition(componentID, pos);
            }

            if (size != null)
            {
                if (!CompareVector(vUpdateComponentRectSize, size))
                {
                    ret = UpdateSize(componentID, size);
                }
            }

            GetScale(componentID, vUpdateComponentRectScale);
            if (scale != 0)
            {
                vUpdateScale.X = vUpdateScale.Y = scale;
                vUpdateScale.Z = 1f;
                if (!CompareVector(vUpdateComponentRectScale, vUpdateScale))
                {
                    ret = UpdateScale(componentID, vUpdateScale);
                }
            }

            return ret;
        }

        /// <summary>
        /// After the same steps as the overload above, colour is always baked as white with alpha
        /// set to opacity, with no comparison; that result is not part of the return value.
        /// </summary>
        public bool UpdateComponentProperty(uint componentID, Vector3 pos, Vector3 size, float scale, float opacity)
        {
            bool ret = true;
            if (GetPositionAndSize(componentID, vUpdateComponentRectPos, vUpdateComponentRectSize) == false)
            {
                return false;
            }

            if (!CompareVector(vUpdateComponentRectPos, pos))
            {
                ret = UpdatePosition(componentID, pos);
            }

            if (size != null)
            {
                if (!CompareVector(vUpdateComponentRectSize, size))
                {
                    ret = UpdateSize(componentID, size);
                }
            }

            GetScale(componentID, vUpdateComponentRectScale);
            if (scale != 0)
            {
                vUpdateScale.X = vUpdateScale.Y = scale;
                vUpdateScale.Z = 1f;
                if (!CompareVector(vUpdateComponentRectScale, vUpdateScale))
                {
                    ret = UpdateScale(componentID, vUpdateScale);
                }
            }

            vUpdateColor.W = opacity;
            UpdateColor(componentID, vUpdateColor);

            return ret;
        }
        public bool UpdateSize(uint componentID, Vector3 size)
        {
            return BakeSize(componentID, size);
        }

        public bool UpdatePosition(uint componentID, Vector3 pos)
        {
            bool ret = true;
            ret = BakePosition(componentID, pos);

            return ret;
        }

        public bool UpdateScale(uint componentID, Vector3 scale)
        {
            bool ret = true;
            ret = BakeScale(componentID, scale);
            return ret;
        }

        public bool UpdateColor(uint componentID, Vector4 col)
        {
            bool ret = true;
            ret = BakeColor(componentID, col);
            return ret;
        }

        /// <summary>
        /// Shares vUpdateColor with the overload above, so red, green and blue stay at 1 and only
        /// alpha changes.
        /// </summary>
        public bool UpdateOpacity(uint componentID, float opacity)
        {
            vUpdateColor.W = opacity;
            return BakeColor(componentID, vUpdateColor);
        }


        /// <summary>
        /// Example: position (10, 20) and size (100, 50) with diff X 5, Y -3, Width 10, Height 0
        /// give position (15, 17) and size (110, 50); Z of both is set to 0.
        /// </summary>
        public void UpdateComponentDiff(uint componentID, NListItemRect diff)
        {
            GetPositionAndSize(componentID, vUpdateComponentDiffPrePos, vUpdateComponentDiffPreSize);

            vUpdateComponentDiffPrePos.X += diff.X;
            vUpdateComponentDiffPrePos.Y += diff.Y;
            vUpdateComponentDiffPrePos.Z = 0f;
            UpdatePosition(componentID, vUpdateComponentDiffPrePos);

            // Update size 
            vUpdateComponentDiffPreSize.X += diff.Width;
            vUpdateComponentDiffPreSize.Y += diff.Height;
            vUpdateComponentDiffPreSize.Z = 0f;
            UpdateSize(componentID, vUpdateComponentDiffPreSize);
        }
        /// <summary>
        /// A fresh zero position with a zero-duration Normal curve, used as the state before any
        /// destination is set.
        /// </summary>
        private SPosition NewPosition
        {
            get
            {
                SPosition p = new SPosition();
                p.Set(0, 0);
                p.curr = 0;
                p.ratio.SetDuration(0, CurveType.Normal);
                return p;
            }
        }
    }
}
