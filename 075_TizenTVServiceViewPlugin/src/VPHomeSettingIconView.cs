/*
 * Shows a settings icon inside the base image tile, either as a static image or as a
 * frame-by-frame JSON vector animation drawn by a FrameImageBox overlay. Create builds the
 * overlay, two one-shot timers and two bounce animations, then binds data from the UIJson of the
 * entity's current element; Update binds it again later. On focus, a chosen frame segment loops a
 * computed number of times and any leftover frames play once at the end; on unfocus, the icon
 * jumps to a fixed frame. Selecting while the entity has more than one element shrinks the tile
 * with a hide bounce. Any entity update that arrives during that bounce is held and applied when
 * the bounce finishes or the bounce timer ticks, and then a show bounce restores the tile. The
 * element's position and the total element count drive both the pagination dots and the spoken TTS
 * text.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;


namespace Tizen.TV.Service.ViewPlugin
{
    /// <summary>
    /// Settings tile built on VPHomeIconPreviewBase; it adds the frame-animation overlay and the
    /// select bounce on top of the base tile.
    /// </summary>
    class VPHomeSettingIconView : VPHomeIconPreviewBase
    {
        /// <summary>
        /// Identifier passed to the constructor by Alloc.
        /// </summary>
        public static readonly string CLASS_ID = "SettingPreview";
        /// <summary>
        /// Text returned by Doxygen(); it lists the UIJson items and extension keys the tile
        /// expects.
        /// </summary>
        public static readonly string DOXYGEN = @"This ViewPlugin is used to display settingIcon in EdenView. SettingPreview is the Subclass of IconPreview.
@Required Item : focused_icon, unfocused_icon, title, subtitle
@Extension : dim, animation_support, focused_icon_animation_count, focused_icon_animation_start_index, focused_icon_animation_end_index, unfocused_icon_index
@UpdateAttribute : title_bindstyle, subtitle_bindstyle";
        /// <summary>
        /// A 325 ms window, started on each accepted select; OnSelected ignores selects while it
        /// runs.
        /// </summary>
        Timer blockSelectTimer = null;
        /// <summary>
        /// Value of extension.animation_support; when false the vector icon shows one still frame
        /// instead of playing.
        /// </summary>
        bool supportFocusAnimation = false;
        FluxAnimation hideBounceAni = null;
        FluxAnimation showBounceAni = null;
        /// <summary>
        /// Pair of (zero-based position of the current element, total element count). It is set by
        /// SetIndexInAllElements during SetPagination and read by OnSelected and PlayTTS.
        /// </summary>
        public Tuple<int, int> IndexInAllElements { get; set; } = null;
        private string startAniImagePath = null;
        private string unfocusedstartAniImagePath = null;
        /// <summary>
        /// Frame the vector icon jumps to when the tile is unfocused.
        /// </summary>
        private int unfocusedCurrentFrame = 0;
        /// <summary>
        /// Total number of frames to play on focus, from extension.focused_icon_animation_count.
        /// </summary>
        private int frameCounts = 0 ;
        private int endPlayIndex = 0;
        private int startPlayIndex = 0;
        /// <summary>
        /// How many times the start..end segment loops; remainFrame holds the leftover frames
        /// played once afterwards.
        /// </summary>
        private int repeatCount = 0;
        private int remainFrame = 0;
        /// <summary>
        /// Set to true after each binding and cleared by PreSelected, so PostSelected can tell
        /// whether a rebind happened after a select.
        /// </summary>
        private bool isUpdated = false;
        private bool supportJsonAnimation = false;
        private FrameImageBox settingIcon = null;
        /// <summary>
        /// True from the moment the hide bounce is built until the show bounce is built, meaning
        /// the tile is currently shrunk or shrinking.
        /// </summary>
        bool preSelectedAnimation = false;
        bool postSelectedAnimation = false;
        /// <summary>
        /// One-shot timer that brings the tile back if the hide bounce's Finished event does not
        /// restore it.
        /// </summary>
        Timer bounceAnimationTimer = null;
        /// <summary>
        /// Deferred update: UpdateView stores the entity here while the hide bounce is playing, and
        /// UpdateViewAfterHideAni applies it.
        /// </summary>
        bool needToUpdate = false;
        Entity updateEntity = null;
        /// <summary>
        /// Scale targets: 0.3 for the plate and 0.2 for the subtitle during the hide bounce, and
        /// 1.0 for both on the show bounce.
        /// </summary>
        static readonly Vector3 ScaleRate_02 = new Vector3(0.2f, 0.2f, 1.0f);
        static readonly Vector3 ScaleRate_03 = new Vector3(0.3f, 0.3f, 1.0f);
        static readonly Vector3 ScaleRate_1 = new Vector3(1.0f, 1.0f, 1.0f);

        /// <summary>
        /// Sets bBGPlateRound so the base tile draws a rounded background plate.
        /// </summary>
        public VPHomeSettingIconView(ViewPluginBase parent, string classId, string instanceId)
            : base(parent, classId, instanceId)
        {
            FSLogger.DebugC("");
            bBGPlateRound = true;
        }

        /// <summary>
        /// Order matters here: the timers, animations and settingIcon must exist before UpdateView,
        /// because binding reads hideBounceAni.State and drives settingIcon and
        /// bounceAnimationTimer.
        /// </summary>
        public override void Create(FluxView myView, Entity entity)
        {
            base.Create(myView, entity);

            // The tick comes after 2000 ms on Tizen Lite and after 1000 ms elsewhere.
            var intervalTime = (uint)((FSSystemProperty.IsTizenLite) ? 2000 : 1000);
            bounceAnimationTimer = new Timer(intervalTime);
            // Returning false stops the timer after one tick. The tick applies a held update and
            // shows the tile again if it is still shrunk.
            bounceAnimationTimer.Tick += (source, e) =>
            {
                FSLogger.InfoC("");
                UpdateViewAfterHideAni();
                if (preSelectedAnimation)
                {
                    ShowBounceAnimation();
                }
                return false;
            };
            settingIcon = new FrameImageBox()
            {
                Name = "Indicator",
                UnitSize = iconSize,
                PositionUsesPivotPoint = true,
                ParentOrigin = ParentOrigin.Center,
                PivotPoint = PivotPoint.Center,
                Focusable = false,
                SynchronousLoading = false,
            };
            // Touch and tap are turned off on the overlay so pointer input reaches the tile
            // underneath it.
            settingIcon.InputEnabler["Touch"] = false;
            settingIcon.InputEnabler["Tap"] = false;

            blockSelectTimer = new Timer(325);
            // The tick does nothing and stops the timer; the timer exists only so IsRunning() can
            // mark the block window.
            blockSelectTimer.Tick += (source, args) => { return false; };

            hideBounceAni = new FluxAnimation(200)
            {
                EndAction = Animation.EndActions.StopFinal
            };
            hideBounceAni.Finished += HideBounceAniFinished;

            showBounceAni = new FluxAnimation(300)
            {
                EndAction = Animation.EndActions.StopFinal,
            };
            showBounceAni.Finished += ShowBounceAniFinished;
            // The overlay is added to the tile's plate only if the base tile has one.
            imageTile.GetUIPlate()?.Add(settingIcon);
            UpdateView(entity);
        }

        void ShowBounceAniFinished(object sender, EventArgs e)
        {
            // When the show bounce ends, an off tile is dimmed to 0.4 on projectors and 0.5
            // elsewhere; an on tile gets full opacity.
            settingIcon.Opacity = isOff ? (FSSystemProperty.IsProjector ? 0.4f : 0.5f ): 1.0f;
        }
        void HideBounceAniFinished(object sender, EventArgs e)
        {
            UpdateViewAfterHideAni();
        }

        /// <summary>
        /// Applies a held entity only while the tile is still pre-selected; the held entity is
        /// cleared so it is bound once. BindFocusAnimationData then runs the show bounce.
        /// </summary>
        void UpdateViewAfterHideAni()
        {
            if (preSelectedAnimation && needToUpdate == true && updateEntity != null)
            {
                BindFocusAnimationData(updateEntity);
                updateEntity = null;
                needToUpdate = false;
                isUpdated = true;
            }
        }

        public static ViewPluginBase Alloc(ViewPluginBase parent, string instanceId) {
            FSLogger.DebugC("Alloc : %s1 %s2", instanceId, CLASS_ID);
            return new VPHomeSettingIconView(parent, CLASS_ID, instanceId);
        }

        /// <summary>
        /// Finds the current element by reference in the element list; for example, the third of
        /// five elements gives (2, 5).
        /// </summary>
        void SetIndexInAllElements(Element element, IReadOnlyList<Element> entityElements)
        {
            // An empty or null list is logged, and any earlier value is kept.
            if (entityElements == null || entityElements.Count == 0)
            {
                FSLogger.ErrorC("The entity has no elements, but has current element! element UIJson is %s1", element?.UIJson);
            }
            else
            {
                int count = entityElements.Count;
                int i = 0;
                for (; i < count; i++)
                {
                    // Get IndexInAllElements
                    if (element == entityElements[i])
                    {
                        this.IndexInAllElements = Tuple.Create(i, count);
                        break;
                    }
                }

                // The loop reaching count means the element was not found; IndexInAllElements
                // keeps its earlier value.
                if (i == count)
                {
                    FSLogger.ErrorC("CurrentElement of Entity is not in Elements!");
                }
            }

            // The fallback (1, 1) applies only when no value was ever set; a count of 1 turns
            // pagination off and skips the select bounce.
            if (this.IndexInAllElements == null)
            {
                this.IndexInAllElements = Tuple.Create(1, 1);
            }
        }

        /// <summary>
        /// Pointer down or motion counts as focus; leave or interrupt counts as unfocus. Other
        /// hover states only reach the base handler.
        /// </summary>
        public override void OnHovered(object source, View.HoverEventArgs e)
        {
            FSLogger.DebugC("OnHovered %s1 - %s2", ClassID, InstanceID);
            PointStateType hoverState = e.Hover.GetState(0);
            base.OnHovered(source, e);

            switch (hoverState)
            {
                case PointStateType.Down:
                case PointStateType.Motion:
                    OnFocused();
                    break;
                case PointStateType.Leave:
                case PointStateType.Interrupted:
                    OnUnfocused();
                    break;
                default:
                    break;
            }
        }

        public override void OnFocused(bool notifyEvent = true)
        {
            FSLogger.DebugC("OnFocused %s1 - %s2", ClassID, InstanceID);
            // With pointer input active and the tile not hovered, focus is ignored entirely and
            // the base is not called either.
            if (!(Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey()) && (!bHovered))
            {
                FSLogger.DebugC("Mouse activated but not hovered.");
                return;
            }

            // The frame animation starts before base.OnFocused runs.
            if (supportJsonAnimation)
            {
                VectorAnimationPlay();
            }

            base.OnFocused(notifyEvent);
        }

        public override void OnUnfocused(bool selected = false, bool notifyEvent = true)
        {
            FSLogger.DebugC("OnUnfocused %s1 - %s2", ClassID, InstanceID);
            // This mirrors OnFocused: with pointer input active, a tile that is still hovered
            // stays focused.
            if (!(Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey()) && (bHovered))
            {
                FSLogger.DebugC("Mouse activated and hovered.");
                return;
            }
            if (supportJsonAnimation)
            {

                UnFocusedVectorAnimationPlay();
            }
            base.OnUnfocused(selected,notifyEvent);
        }

        public override void Destroy()
        {
            FSLogger.DebugC("Destroy %s1 - %s2", ClassID, InstanceID);
            // Cleanup is handed to FSEventManager.Send and base.Destroy is called right after.
            // Event handlers are detached before each object is disposed so no callback reaches a
            // disposed object.
            FSEventManager.Send((FSEventManager.Object obj) =>
            {
                using (new CheckTime("Dispose:VPSettingIconView"))
                {
                    blockSelectTimer.Stop();
                    blockSelectTimer.Dispose();
                    blockSelectTimer = null;

                    if (settingIcon != null)
                    {
                        settingIcon.Finished -= FrameImageBoxFinished;
                    }
                    EraseUtil.DisposeAndErase(ref settingIcon);

                    if (hideBounceAni != null)
                    {
                        hideBounceAni.Finished -= HideBounceAniFinished;
                    }

                    if (showBounceAni != null)
                    {
                        showBounceAni.Finished -= ShowBounceAniFinished;
                    }
                    EraseUtil.DisposeAndEraseAni(ref hideBounceAni);
                    EraseUtil.DisposeAndEraseAni(ref showBounceAni);
                    EraseUtil.DisposeAndEraseTimer(ref bounceAnimationTimer);
                }
            });

            base.Destroy();
        }

        /// <summary>
        /// While the tile is pre-selected and the hide bounce is playing, the entity is only
        /// stored, and a later update replaces an earlier one. Otherwise it is bound at once and
        /// any held entity is dropped.
        /// </summary>
        private void UpdateView(Entity entity)
        {
            if (preSelectedAnimation == true && hideBounceAni.State == Animation.States.Playing)
            {
                updateEntity = entity;
                needToUpdate = true;
            }
            else
            {
                updateEntity = null;
                needToUpdate = false;
                BindFocusAnimationData(entity);
                isUpdated = true;
            }

            FSLogger.DebugC("Exit");
        }

        /// <summary>
        /// Refreshes the pagination dots from the entity's element position; a null entity changes
        /// nothing after the base call.
        /// </summary>
        public override void SetPagination(Entity entity)
        {
            base.SetPagination(entity);

            if (entity == null)
            {
            }
            else
            {
                SetIndexInAllElements(entity.CurrentElement, entity.Elements);
                int count = IndexInAllElements.Item2;
                int index = IndexInAllElements.Item1;
                using (new CheckTime($"Dot count = {count} dot index = {index}"))
                {
                    // A single element needs no dots, so pagination is turned off.
                    if (count == 1)
                    {
                        if (imageTile != null)
                            imageTile.StatePaginatioEnabled = false;
                    }
                    else
                    {
                        if (imageTile != null && !imageTile.StatePaginatioEnabled)
                            imageTile.StatePaginatioEnabled = true;

                        var pagination = imageTile?.GetPagination();
                        if (pagination != null)
                        {
                            // When the total changes, the current step is set again as well, so it
                            // matches the new total.
                            if (pagination.TotalStep != count)
                            {
                                pagination.TotalStep = count;
                                pagination.CurrentStep = index;
                            }
                            else if (pagination.CurrentStep != index)
                            {
                                pagination.CurrentStep = index;
                            }
                            pagination.UpdateLayout();
                        }
                    }
                }
            }
            
        }

        public override void Update(Entity entity)
        {
            FSLogger.DebugC("Update %s1 - %s2", ClassID, InstanceID);
            base.Update(entity);
            UpdateView(entity);
        }

        /// <summary>
        /// Clears isUpdated before shrinking, so PostSelected can tell whether a rebind happened
        /// afterwards.
        /// </summary>
        void PreSelected()
        {
            isUpdated = false;
            HideBounceAnimation();
        }

        /// <summary>
        /// Does nothing visible when animation is unsupported. Otherwise it stops the bounce timer
        /// and both animations, then over 200 ms shrinks the plate to 0.3 scale and 0.2 opacity and
        /// the subtitle to 0.2 scale. It starts the bounce timer as a fallback that restores the
        /// tile.
        /// </summary>
        void HideBounceAnimation()
        {
            FSLogger.InfoC("Start - preSelectedAnimation[%s1]", preSelectedAnimation ? "T" : "F");
            if (FSSystemProperty.IsAnimationSupport)
            {
                bounceAnimationTimer.Stop();
                showBounceAni.Stop();
                hideBounceAni.Stop();
                hideBounceAni.Clear();

                UIPlate mainPlate = imageTile.GetUIPlate();
                if (mainPlate != null)
                {
                    hideBounceAni.AnimateTo(mainPlate, "Scale", ScaleRate_03, 0, 200, VPGUIDef.ALPHAFUNCTION_FLUX_BASIC);
                    hideBounceAni.AnimateTo(mainPlate, "Opacity", 0.2f, 0, 200, VPGUIDef.ALPHAFUNCTION_FLUX_BASIC);
                    if (supportFocusAnimation)
                    {
                        hideBounceAni.AnimateTo(settingIcon, "Opacity", 0.2f, 0, 200, VPGUIDef.ALPHAFUNCTION_FLUX_BASIC);
                    }

                    TextBox subText = imageTile.GetSubText();
                    if (subText != null)
                    {
                        hideBounceAni.AnimateTo(subText, "Scale", ScaleRate_02, 0, 200, VPGUIDef.ALPHAFUNCTION_FLUX_BASIC);
                    }

                    // preSelectedAnimation is set only when a plate exists, so without one neither
                    // the timer nor binding triggers a show bounce.
                    preSelectedAnimation = true;
                    FSLogger.InfoC("End", preSelectedAnimation ? "T" : "F");
                }
                hideBounceAni.Play();
                bounceAnimationTimer.Start();
            }
            // postSelectedAnimation is cleared even when animation is unsupported.
            postSelectedAnimation = false;
        }

        void ShowBounceAnimation(bool forced = false)
        {
            FSLogger.InfoC("Start - preSelectedAnimation[%s1]", preSelectedAnimation ? "T" : "F");
            // Runs only after a hide bounce, unless forced; forced runs ignore both the animation
            // support flag and the pre-selected state.
            if ((FSSystemProperty.IsAnimationSupport && preSelectedAnimation) || forced)
            {
                hideBounceAni.Stop();
                showBounceAni.Stop();
                showBounceAni.Clear();

                UIPlate mainPlate = imageTile.GetUIPlate();
                if (mainPlate != null)
                {
                    // Scale returns to 1.0 over 300 ms, while opacity returns to full over 217 ms.
                    showBounceAni.AnimateTo(mainPlate, "Scale", ScaleRate_1, 0, 300, VPGUIDef.ALPHAFUNCTION_FLUX_APPEAR_02);
                    showBounceAni.AnimateTo(mainPlate, "Opacity", 1.0f, 0, 217, VPGUIDef.ALPHAFUNCTION_FLUX_BASIC);
                    if (supportFocusAnimation)
                    {
                        // This targets 0.5 for an off icon; ShowBounceAniFinished then sets the
                        // final opacity, which is 0.4 on projectors.
                        showBounceAni.AnimateTo(settingIcon, "Opacity", (isOff ? 0.5f : 1.0f), 0, 217, VPGUIDef.ALPHAFUNCTION_FLUX_BASIC);
                    }

                    TextBox subText = imageTile.GetSubText();
                    if (subText != null)
                    {
                        showBounceAni.AnimateTo(subText, "Scale", ScaleRate_1, 0, 300, VPGUIDef.ALPHAFUNCTION_FLUX_APPEAR_02);
                    }

                    preSelectedAnimation = false;
                    FSLogger.InfoC("End", preSelectedAnimation ? "T" : "F");
                }
                showBounceAni.Play();
            }
            postSelectedAnimation = true;
        }

        /// <summary>
        /// If no rebind happened since the select, the icon is reset to its start frame.
        /// </summary>
        void PostSelected()
        {
            if (FSSystemProperty.IsAnimationSupport)
            {
                if (!isUpdated)
                    SyncUIData();
            }
        }

        /// <summary>
        /// Only matters when focus animation is on; a still-frame icon keeps its frame.
        /// </summary>
        void SyncUIData(){
            if (supportFocusAnimation)
            {
                settingIcon.CurrentFrameIndex = startPlayIndex;
            }
        }

        /// <summary>
        /// Property names mirror the extension keys that BindFocusAnimationData reads through
        /// JsonMap.
        /// </summary>
        public class SettingExtension
        {
            public bool animation_support { get; set; }
            public int focused_icon_animation_count { get; set; }
            public int focused_icon_animation_start_index { get; set; }
            public int focused_icon_animation_end_index { get; set; }
            public int unfocused_icon_index { get; set; }
        }

        /// <summary>
        /// Runs once after the looped segment ends and detaches itself before playing the leftover
        /// frames. For example, start 10 with 5 leftover frames plays frames 10..14 once.
        /// </summary>
        private void FrameImageBoxFinished(object sender, EventArgs args)
        {
            FrameImageBox earth = (FrameImageBox)sender;
            earth.Finished -= FrameImageBoxFinished;
            if (remainFrame > 0)
            {
                FSLogger.DebugC("Finished callback(remainFrame : %d1)", remainFrame);
                earth.SetMinandMaxFrame(startPlayIndex, startPlayIndex + remainFrame - 1);
                earth.LoopCount = 1;
                earth.Play();
            }
        }

        public override void OnSelected()
        {
            FSLogger.DebugC("OnSelected %s1 - %s2", ClassID, InstanceID);
            // A select within 325 ms of the last accepted one does nothing, not even the base
            // handler.
            if (blockSelectTimer.IsRunning())
            {
            }
            else
            {
                // Stops the focus animation and drops any pending leftover-frame playback before
                // the bounce.
                if (supportFocusAnimation)
                {
                    if (settingIcon != null)
                    {
                        settingIcon.Finished -= FrameImageBoxFinished;
                        settingIcon.Stop();
                    }
                }

                blockSelectTimer.Start();

                int count = IndexInAllElements.Item2;

                // The bounce only runs when there is more than one element to move between.
                if (count > 1)
                {
                    PreSelected();
                }

                base.OnSelected();
            }
        }

        /// <summary>
        /// Parses the current element's UIJson, resolves the focused and unfocused icon paths to
        /// local files, and picks vector or image mode depending on whether the focused path
        /// contains ".json". It then restores the tile's bounce state and may speak TTS.
        /// </summary>
        void BindFocusAnimationData(Entity entity)
        {
            using (new CheckTime("BindFocusAnimationData"))
            {
                FSLogger.InfoC("preSelected: %s1, postSelected: %s2 , isSubtitleUpdated: %s3", preSelectedAnimation ? "T" : "F", postSelectedAnimation ? "T" : "F", isSubtitleUpdated ? "T" : "F");
                // Stops a pending bounce-timer tick so it cannot apply an older held entity after
                // this binding.
                bounceAnimationTimer.Stop();

                var settingExtension = new JsonMap();
                settingExtension.Parse(entity?.CurrentElement?.UIJson);
                supportFocusAnimation = settingExtension.GetValueBool(settingExtension.GetNode("extension.animation_support")) ?? false;
                frameCounts = settingExtension.GetValueInt(settingExtension.GetNode("extension.focused_icon_animation_count")) ?? 0;

                FSLogger.DebugC("settingExtension.animation_support: %s1", supportFocusAnimation ? "T" : "F");
                FSLogger.DebugC("settingExtension.focused_icon_animation_count: %d1", frameCounts);

                // The two out parameters receive the local paths used below as the focused and
                // unfocused sources.
                rmInstance.GetLocalPath(entity,
                    settingExtension.GetValueStr(settingExtension.GetNode("focused_icon")),
                    settingExtension.GetValueStr(settingExtension.GetNode("unfocused_icon")),
                    out startAniImagePath,
                    out unfocusedstartAniImagePath);

                FSLogger.DebugC("startAniImagePath : %s1", startAniImagePath);
                if (startAniImagePath.Contains(".json")) // animation
                {
                    settingIcon.Show();
                    supportJsonAnimation = true;
                    startPlayIndex = settingExtension.GetValueInt(settingExtension.GetNode("extension.focused_icon_animation_start_index")) ?? 0;
                    unfocusedCurrentFrame = settingExtension.GetValueInt(settingExtension.GetNode("extension.unfocused_icon_index")) ?? 0;
                    // The animation file is reloaded, and its opacity reset, only when the path
                    // changes.
                    if (settingIcon.JsonFilePath != startAniImagePath)
                    {
                        settingIcon.JsonFilePath = startAniImagePath;
                        settingIcon.Opacity = isOff ? 0.5f : 1.0f;
                    }
                    int endPlayIndex_temp = settingExtension.GetValueInt(settingExtension.GetNode("extension.focused_icon_animation_end_index")) ?? 0;
                    // Plays the segment from start to end index repeatedly; for example a count of
                    // 25 with indices 10..19 gives a segment of 10 frames, so repeatCount 2 and
                    // remainFrame 5. If the end index is below the start index there is no
                    // segment, and repeatCount is 0.
                    int segmentLength = endPlayIndex_temp - startPlayIndex + 1;
                    repeatCount = segmentLength > 0 ? frameCounts / segmentLength : 0;

                    // With at least one full segment, the loop plays start..end. Otherwise one
                    // pass plays frameCounts frames from the start with no leftover frames; for
                    // example, start 10 and count 4 give frames 10..13.
                    if (repeatCount > 0)
                    {
                        endPlayIndex = endPlayIndex_temp;
                        remainFrame = frameCounts % (endPlayIndex - startPlayIndex + 1);
                    }
                    else
                    {
                        endPlayIndex = startPlayIndex + frameCounts - 1;  // count can be zero
                        remainFrame = 0;
                    }
                    // Without focus animation, the range collapses to one still frame. For
                    // example, count 25 with indices 10..19 leaves 5 extra frames, so the end
                    // becomes 14 and startPlayIndex becomes 14 as well.
                    if (!supportFocusAnimation)
                    {
                        if (remainFrame > 0)
                        {
                            endPlayIndex = startPlayIndex + remainFrame - 1;
                        }
                        startPlayIndex = endPlayIndex;
                        remainFrame = 0;
                        repeatCount = 0;
                    }
                    FSLogger.DebugC("startPlayIndex:%d1, endPlayIndex:%d2, frameCounts:%d3,  unfocusedCurrentFrame:%d4 Focused %s1", startPlayIndex, endPlayIndex, frameCounts, unfocusedCurrentFrame, Focused ? "T" : "F");
                    // The new data takes effect at once: a focused tile plays the focus animation
                    // and an unfocused one jumps to its rest frame.
                    if (Focused)
                    {
                        FSLogger.DebugC("Play FocusedVectorAnimation in BindData");
                        VectorAnimationPlay();
                    }
                    else
                    {
                        FSLogger.DebugC("Play UnfocusedVectorAnimation in BindData ");
                        UnFocusedVectorAnimationPlay();
                    }
                }
                else  // image
                {
                    // Image mode hides the overlay and sets the base tile's image to the path that
                    // matches the current focus.
                    settingIcon.Hide();
                    supportJsonAnimation = false;
                    SetMainImageResourceURL(Focused ? startAniImagePath : unfocusedstartAniImagePath);
                }

                // A rebind while pre-selected also brings the tile back from the hide bounce.
                if (preSelectedAnimation)
                {
                    ShowBounceAnimation();
                }

                // If the plate is left at a scale other than 1.0 with no show bounce playing, a
                // forced show bounce brings it back to 1.0.
                if (showBounceAni.State != Animation.States.Playing &&
                    imageTile.GetUIPlate() is UIPlate mainPlate &&
                    mainPlate.Scale?.X != 1.0f)
                {
                    FSLogger.ErrorC("Scale Error");
                    ShowBounceAnimation(true);
                }

                // TTS is spoken once per subtitle change, and only while focused on a device that
                // is not a signage model.
                if (isSubtitleUpdated && Focused && !FSSystemProperty.IsSignage)
                {
                    isSubtitleUpdated = false;
                    PlayTTS();
                }
                settingExtension.Dispose();
            }
        }

        /// <summary>
        /// Loads the frame range and loop count, then starts playback only if it is not already
        /// playing, so focusing again does not restart it. Without focus animation it just shows
        /// startPlayIndex.
        /// </summary>
        void VectorAnimationPlay()
        {
            if (settingIcon == null)
            {
                return;
            }
            if (supportFocusAnimation)
            {
                settingIcon.SetMinandMaxFrame(startPlayIndex, endPlayIndex);

                if (repeatCount > 0)
                {
                    settingIcon.LoopCount = repeatCount;
                }
                else
                {
                    settingIcon.LoopCount = 1;
                }
                if (remainFrame > 0)
                {
                    // The handler is removed before it is added so repeated focus calls never
                    // register it twice.
                    settingIcon.Finished -= FrameImageBoxFinished;
                    settingIcon.Finished += FrameImageBoxFinished;
                }
                if (settingIcon.AnimationState != FrameImageBox.AnimationStates.Playing)
                {
                    FSLogger.DebugC("startPlayIndex %d1 endPlayIndex %d2 repeatCount %d3", startPlayIndex, endPlayIndex, repeatCount);
                    settingIcon.Play();
                }
            }
            else
            {
                settingIcon.CurrentFrameIndex = startPlayIndex;
            }
        }

        void UnFocusedVectorAnimationPlay()
        {
            FSLogger.DebugC("%d1 %d2", startPlayIndex, endPlayIndex);
            if (settingIcon == null)
            {
                return;
            }
            // In JSON mode the icon stops and rests on the unfocused frame; in image mode it does
            // nothing.
            if (supportJsonAnimation)
            {
                settingIcon.Stop();
                settingIcon.CurrentFrameIndex = unfocusedCurrentFrame;
            }
        }

        protected override void UpdateTitle(string titleText, string subtitleText, bool supportMarker)
        {
            // With an empty title, the subtitle text is passed as the title and the empty title is
            // passed as the subtitle.
            if (string.IsNullOrEmpty(titleText))
            {
                base.UpdateTitle(subtitleText, titleText, supportMarker);
            }
            else
            {
                base.UpdateTitle(titleText, subtitleText, supportMarker);
            }

            if (supportMarker)
            {
                imageTile.EnableMarkup();
            }
        }

        public override string Doxygen()
        {
            return DOXYGEN;
        }

        void PlayTTS()
        {
            // Nothing is spoken while the tile is dimmed, when there is no subtitle, or before the
            // element position is known.
            if ((isDim || string.IsNullOrEmpty(imageTile.SubText)) || IndexInAllElements == null) return;
            // get focus index
            int count = IndexInAllElements.Item2;
            // The spoken position is one-based; for example, (2, 5) passes "3" and "5" into the
            // page-number format text.
            int index = IndexInAllElements.Item1 + 1;

            string result = "";
            // Page information is added only when there is more than one element.
            if (count > 1)
            {
                result += imageTile.MainText;
                result += ", " + imageTile.SubText;
                result += ", " + Tizen.Tv.App.CoBA.Edenview.ResourceGUI.ResourceTts.Text(Tizen.Tv.App.CoBA.Edenview.ResourceGUI.ResourceTts.TextType.DST_LIST_PAGE);
                result += " " + string.Format(Tizen.Tv.App.CoBA.Edenview.ResourceGUI.ResourceTts.Text(Tizen.Tv.App.CoBA.Edenview.ResourceGUI.ResourceTts.TextType.DST_LIST_PAGE_NO), index.ToString(), count.ToString());
            }
            else
            {
                result += imageTile.MainText;
                result += ", " + imageTile.SubText;
            }

            TtsPlayer.Play(result);
        }
    }

}
