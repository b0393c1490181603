/*
 * Builds and drives one focusable setting tile: a Component holding a flex layout with an
 * ImageTileBottom, whose AdditionalInfo2 slot shows either a static ImageBox or a JSON frame
 * animation in a FrameImageBox, plus an optional Pagination. The constructor lays out the tile
 * once for its type string. Callers then set ItemData, GroupIndex, ItemIndex and IsDisable and
 * call UpdateView. Key focus and pointer hover both go through UpdateFocusGained/UpdateFocusLost,
 * which flip IsFocused, swap the icon through UpdateForFocusChange, manage the edit tooltip and
 * raise EventMgr focus events. GetVoiceGuideText builds the spoken description, and DestroyViews
 * tears down the child views.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using static Tizen.TV.FLUX.Component.FrameImageBox;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using TextResources;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    //setting group1 3bar represent
    class TileButton : Component
    {
        /// <summary>
        /// Button type passed to the constructor. It is compared with "group0" and "group1" to
        /// choose the text layout and the icon size.
        /// </summary>
        private string type;
        /// <summary>
        /// Recomputed on each read: "group1" uses the edit icon size, and every other type uses the
        /// setting icon size. The sub-icon tile and both of its image views are sized from it in
        /// CreateTileButton.
        /// </summary>
        private UnitSize iconUnitSize => type == "group1" ? ResourceDef.EditTileiconSize : ResourceDef.SettingTileiconSize;
        /// <summary>
        /// Entity and its current display data. UpdateView, focus handling, tooltips and voice text
        /// all read it, and most of those paths dereference it without a null check, so it must be
        /// assigned before the tile can take focus or hover.
        /// </summary>
        public EntityData ItemData = null;
        public int GroupIndex { get; set; } = 0;
        public int ItemIndex { get; set; } = 0;
        /// <summary>
        /// When true, UpdateView dims the button to 40% opacity and GetVoiceGuideText adds the
        /// disabled word.
        /// </summary>
        public bool IsDisable { get; set; } = false;
        /// <summary>
        /// UpdateView, UpdateForFocusChange and UpdateSubTextVisibility read this to pick focused
        /// or unfocused visuals. In this class it is set only by UpdateFocusGained and
        /// UpdateFocusLost.
        /// </summary>
        public bool IsFocused { get; set; } = false;

        Layout rootLayout = null;
        public ImageTileBottom Button = null;
        FrameImageBox frameImageBox = null;
        ImageBox imageBox = null;

        /// <summary>
        /// Created on focus and destroyed on focus loss, and only for the edit entity. Null means
        /// no tooltip is shown.
        /// </summary>
        private Tooltip toolTip = null;
        public TileButton(string buttonType)
        {
            // type must be set before CreateTileButton runs, because iconUnitSize reads it while
            // sizing the sub-icon.
            type = buttonType;
            CreateTileButton(buttonType);
        }
        public void CreateTileButton(string buttonType)
        {
            // Only the width is taken from the setting tile size here; UpdateLayout later copies
            // the tile's full UnitSize to rootLayout.
            UnitSizeWidth = ResourceDef.SettingTileViewSize.Width;

            rootLayout = new Layout(LayoutTypes.FlexV)
            {
                LayoutParam =
                {
                    Align = Aligns.Center,
                },
            };
            Attach(rootLayout, true);
            // Registers the focused-state scale so the whole tile enlarges while it has focus.
            base.UpdateStateProperty(StateUtility.Focused, "Scale", ResourceDef.FocusedScale);
            DefaultFocusMotionEnabled= true;
            // The inner button is not focusable; this component owns focus and passes it on with
            // Button.SetFocus and KillFocus.
            Button = new ImageTileBottom("C_ImageTileBottom_06")
            {
                UnitSize = ResourceDef.SettingTileViewSize,
                VisibleMainInfoOnFocusedStateOnly = false,
                Focusable = false,
            };

            // Touch input is switched off on the inner button and switched on for this component,
            // so taps, touches and long presses land on the tile rather than on the button.
            Button.InputEnabler["Tap"] = false;
            Button.InputEnabler["Touch"] = false;
            Button.InputEnabler["TouchLongPress"] = false;

            InputEnabler["Tap"] = true;
            InputEnabler["Touch"] = true;
            InputEnabler["TouchLongPress"] = true;
            // Pointer hover drives the same focus gain and loss path as key focus; see OnHovered.
            HoverEvent += OnHovered;

            // Element lookups can yield null for a given style, so each customization is skipped
            // when its cast fails.
            var area = Button.GetElement("AdditionalArea") as Layout;
            if (area != null)
            {
                area.LayoutParam.Align = Aligns.Center;
                area.LayoutParam.Padding.Top = 0;
                area.LayoutParam.ItemGap = 1;
            }

            // The AdditionalInfo2 slot hosts the icon. A FrameImageBox for JSON animations and an
            // ImageBox for static images are stacked, centered, in it, and the update methods show
            // only one at a time. If the slot is missing, both fields stay null and the icon
            // updates skip their work.
            var subIcon = Button.GetElement("AdditionalInfo2") as ImageTileBasic;
            if (subIcon != null)
            {
                subIcon.Focusable = false;
                subIcon.UnitSize = iconUnitSize;
                subIcon.UnitPositionY = -2;

                subIcon.ThemeBackgroundColorPreset = "CP_Plane110";

                frameImageBox = new FrameImageBox()
                {
                    UnitSize = iconUnitSize,
                    ParentOrigin = Tizen.NUI.ParentOrigin.Center,
                    PivotPoint = Tizen.NUI.PivotPoint.Center,
                    PositionUsesPivotPoint = true,
                };
                frameImageBox.LiteAnimationOff = false;
                subIcon.Attach(frameImageBox);
                imageBox = new ImageBox()
                {
                    UnitSize = iconUnitSize,
                    ParentOrigin = Tizen.NUI.ParentOrigin.Center,
                    PivotPoint = Tizen.NUI.PivotPoint.Center,
                    PositionUsesPivotPoint = true,
                };
                subIcon.Attach(imageBox);
            }

            // Only "group0" tiles keep the text area, reshaped to a centered title and subtitle.
            // Other types hide the MainInfo element entirely.
            if (buttonType == "group0")
            {
                var tile = Button.GetElement("TextTile") as TextTileBase;
                if (tile != null)
                {
                    tile.UnitSizeHeight = 8;
                    var infoArea = tile.GetElement("InfoArea") as Layout;
                    if (infoArea != null)
                    {
                        infoArea.LayoutParam.Padding.Left = 0;
                        infoArea.LayoutParam.Padding.Right = 0;
                    }

                    var titleText = tile.GetElement("MainText") as TextBox;
                    if (titleText != null)
                    {
                        titleText.UnitSizeHeight = 4;
                        // Title and subtitle share the same overflow option and a one-second
                        // auto-scroll loop delay; only the title allows markup.
                        titleText.OverflowOption = 4;
                        titleText.AutoScrollLoopDelay = 1f;
                        titleText.PointSize = Constant.T20;
                        titleText.HorizontalAlign = Tizen.NUI.HorizontalAlignment.Center;
                        titleText.EnableMarkup = true;
                    }

                    var subText1 = tile.GetElement("SubText1") as TextBox;
                    if (subText1 != null)
                    {
                        subText1.UnitSizeHeight = 4;
                        subText1.OverflowOption = 4;
                        subText1.AutoScrollLoopDelay = 1f;
                        subText1.PointSize = Constant.T16;
                        subText1.HorizontalAlign = Tizen.NUI.HorizontalAlignment.Center;
                    }
                }
            }
            else
            {
                Button.GetElement("MainInfo").Hide();
            }
            // The button is added only after all element changes are done.
            rootLayout.Add(Button);
        }

        /// <summary>
        /// Refreshes the icon, the dim state and the pagination. Icon work reads the ItemData
        /// field, not the itemData argument, so ItemData must be set first; the argument feeds only
        /// the pagination. With no currentData the method returns before reaching the pagination.
        /// </summary>
        public void UpdateView(EntityData itemData)
        {
            var subIcon = Button.GetElement("AdditionalInfo2") as ImageTileBasic;
            if (subIcon != null)
            {
                if (ItemData?.currentData == null)
                {
                    return;
                }
                if (IsFocused)
                {
                    // A missing focused icon also ends the whole update, so opacity and pagination
                    // are not applied.
                    if (null == ItemData.currentData.focused_icon)
                    {
                        CommLogger.Error("Null Focus Icon!");

                        return;
                    }
                    if (!IsIconAnimated(ItemData.currentData.focused_icon))
                    {
                        frameImageBox.Hide();
                        // The overlay color is enabled only when a separate unfocused icon is
                        // defined.
                        imageBox.UseOverlayColor = !string.IsNullOrEmpty(ItemData.currentData.unfocused_icon);
                        imageBox.ResourceUrl = ItemData.currentData.focused_icon;
                        imageBox.Show();
                    }
                    else
                    {
                        imageBox.Hide();
                        PlayFrameImage();
                    }
                }
                else
                {
                    // SystemEditPreview items get their own overlay color preset on the image box.
                    if(ItemData.currentData.type == "SystemEditPreview")
                    {
                        imageBox.ThemeOverlayColorPreset = "CP_Info1100";
                    }
                    // Falls back to the focused icon when no unfocused icon is given. For example,
                    // an empty unfocused_icon with focused_icon "a.png" shows "a.png" as a static
                    // image.
                    string resJson = string.IsNullOrEmpty(ItemData.currentData.unfocused_icon)
                        ? ItemData.currentData.focused_icon
                        : ItemData.currentData.unfocused_icon;
                    if (!IsIconAnimated(resJson))
                    {
                        frameImageBox.Hide();
                        imageBox.ResourceUrl = resJson;
                        imageBox.Show();
                    }
                    else
                    {
                        // For an animated unfocused icon, StopFrameImage loads the unfocused JSON
                        // and stops it on its configured frame.
                        imageBox.Hide();
                        StopFrameImage();
                    }
                }
                
                CommLogger.Error($"Disable: {ItemData?.entity?.ID}, {IsDisable}, { ItemData?.currentData?.title}: {ItemData?.currentData?.subtitle} ");
                Button.Opacity = IsDisable ? 0.4f : 1f;
                // Writes this tile's ItemIndex back into the shared data object.
                ItemData.itemIndex = ItemIndex;
                subIcon.UpdateLayout();
                CommLogger.Info($"OnUpdate: {ItemData?.currentData?.title}: {ItemData?.currentData?.subtitle}");
            }
            var pagination = Button.GetElement("AdditionalInfo3") as Pagination;
            // Pagination gets steps only when the entity has more than one element. A null
            // Elements array makes the lifted comparison false, so such entities get TotalStep 0.
            // For example, 3 elements with currentIndex 1 give TotalStep 3 and CurrentStep 1.
            if (pagination != null)
            {
                // 获取Entity信息
                if (itemData.entity.Elements?.Length > 1)
                {
                    pagination.TotalStep = itemData.entity.Elements.Length;
                    pagination.CurrentStep = itemData.currentIndex;
                }
                else
                {
                    pagination.TotalStep = 0;
                }
                pagination.UpdateLayout();
            }
        }

        /// <summary>
        /// Swaps the icon for the current IsFocused value. It has none of UpdateView's null guards,
        /// opacity or pagination work, so ItemData and its currentData must be set. The focused
        /// state plays the focused JSON or shows the focused image; the unfocused state uses the
        /// unfocused icon, falling back to the focused one.
        /// </summary>
        public void UpdateForFocusChange()
        {
            var subIcon = Button.GetElement("AdditionalInfo2") as ImageTileBasic;
            if (subIcon != null)
            {
                if (IsFocused)
                {
                    if (!IsIconAnimated(ItemData.currentData.focused_icon))
                    {
                        frameImageBox.Hide();
                        imageBox.ResourceUrl = ItemData.currentData.focused_icon;
                        imageBox.Show();
                    }
                    else
                    {
                        imageBox.Hide();
                        PlayFrameImage();
                    }

                    // For the network entity, the focused icon path is also passed to
                    // CheckApi.SetWifiStatus on each focus gain.
                    if(ItemData.entity.ID == "s/setting.layer.network")
                    {
                        CheckApi.SetWifiStatus(ItemData.currentData.focused_icon);
                    }
                }
                else
                {
                    string resJson = string.IsNullOrEmpty(ItemData.currentData.unfocused_icon)
                        ? ItemData.currentData.focused_icon
                        : ItemData.currentData.unfocused_icon;
                    if (!IsIconAnimated(resJson))
                    {
                        frameImageBox.Hide();
                        imageBox.ResourceUrl = resJson;
                        imageBox.Show();
                    }
                    else
                    {
                        imageBox.Hide();
                        StopFrameImage();
                    }
                }
                CommLogger.Error($"Disable: {ItemData?.entity?.ID}, {IsDisable}, { ItemData?.currentData?.title}: {ItemData?.currentData?.subtitle} ");
            }
        }
        // 检测是否为动态图标
        private bool IsIconAnimated(string resJson)
        {
            // Classification is by suffix only: a path ending in ".json" is a frame animation, and
            // anything else, including null, is treated as a static image. For example, "x.JSON"
            // counts as static because this EndsWith call is case-sensitive.
            if (resJson == null)
            {
                FSLogger.Error("resJson data is null!");
                return false;
            }
            else if (resJson.EndsWith(".json"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Loads the unfocused JSON into the frame box and jumps to extension.unfocused_icon_index
        /// when an extension exists. It then shows the box and stops it with the Hide end action.
        /// It does nothing if the frame box or the data is missing.
        /// </summary>
        private void StopFrameImage()
        {
            if (frameImageBox != null && ItemData != null && ItemData.currentData != null)
            {
                frameImageBox.JsonFilePath = ItemData.currentData.unfocused_icon;
                if (ItemData.currentData.extension != null)
                {
                    frameImageBox.CurrentFrameIndex = ItemData.currentData.extension.unfocused_icon_index;
                }
                CommLogger.Info($"====>>>>>>> {frameImageBox.CurrentFrameIndex} ");
                frameImageBox.Show();
                frameImageBox.Stop(EndActions.Hide);
            }
        }
        /// <summary>
        /// Plays the focused JSON once. With an extension and valid frame data (start ≥ 0, count ≥
        /// 1, end ≥ start), it narrows playback to a frame range. When animation_support is false,
        /// the range collapses to a single frame. Otherwise the whole file plays.
        /// </summary>
        private void PlayFrameImage()
        {
            if (frameImageBox != null && ItemData != null && ItemData.currentData != null)
            {
                frameImageBox.LoopCount = 1;
                frameImageBox.JsonFilePath = ItemData.currentData.focused_icon;
                if (ItemData.currentData.extension != null)
                {
                    bool animatiom_support = true;
                    animatiom_support = ItemData.currentData.extension.animation_support;
                    int currentFrame = ItemData.currentData.extension.focused_icon_animation_count;
                    int startFrame = ItemData.currentData.extension.focused_icon_animation_start_index;
                    int endFrame = ItemData.currentData.extension.focused_icon_animation_end_index;
                    CommLogger.Info($"====>>>>>>> {startFrame}, {endFrame}, {currentFrame}");
                    if (startFrame >= 0 && currentFrame >= 1 && endFrame >= startFrame)
                    {
                        // The sleep timer file uses a count-based range and loop count, and it may
                        // queue a second pass through SleepTimerJsonPlayFinished.
                        if (frameImageBox.JsonFilePath.Contains("54_sleeptimer_On.json"))
                        {
                            // The last frame is start + count - 1, replaced by end + 1 when that
                            // exceeds end. For example, start 0, count 150 and end 59 give 149 >
                            // 59, so 60.
                            int newEndFrame = startFrame + currentFrame - 1 > endFrame ? endFrame + 1 : startFrame + currentFrame - 1;
                            if (!animatiom_support)
                            {
                                frameImageBox.SetMinandMaxFrame(newEndFrame, newEndFrame, false);
                            }
                            else
                            {
                                frameImageBox.SetMinandMaxFrame(startFrame, newEndFrame, false);
                            }
                            // LoopCount is (count - 1) / 60 with a minimum of 1. Count 150 gives
                            // 149 / 60 = 2, and count 30 gives 0, which is raised to 1.
                            frameImageBox.LoopCount = (currentFrame - 1) / 60 <= 1 ? 1 : (currentFrame - 1) / 60;
                            // If at least one 60-step fits and a remainder is left, a one-shot
                            // Finished handler plays the remainder afterward. For count 150, 149 %
                            // 60 = 29.
                            if ((currentFrame - 1) / 60 >= 1 && (currentFrame - 1) % 60 > 0)
                            {
                                frameImageBox.Finished += SleepTimerJsonPlayFinished;
                            }
                            CommLogger.Info($"====>>>>>>> {frameImageBox.LoopCount}, {newEndFrame}, { (startFrame + (currentFrame - 1) % 60)} ");
                        }
                        else
                        {
                            // Other animations play their start-to-end range once.
                            frameImageBox.LoopCount = 1;
                            if (!animatiom_support)
                            {
                                frameImageBox.SetMinandMaxFrame(endFrame, endFrame, false);
                            }
                            else
                            {
                                frameImageBox.SetMinandMaxFrame(startFrame, endFrame, false);
                            }
                        }
                    }
                }
                // The box is shown and played even without an extension, in which case the whole
                // JSON runs once.
                frameImageBox.Show();
                frameImageBox.Play();
            }
        }
        /// <summary>
        /// Shows SubText1 only while focused by toggling its opacity between 1 and 0, writing it
        /// only when the value changes.
        /// </summary>
        private void UpdateSubTextVisibility()
        {
            TextTileBase tile = Button.GetElement("TextTile") as TextTileBase;
            if (null != tile
                && tile.GetElement("SubText1") is TextBox SubText1
                && SubText1 != null)
            {
                if (IsFocused)
                {
                    if (SubText1.Opacity != 1f)
                        SubText1.Opacity = 1f;
                }
                else
                {
                    if (SubText1.Opacity != 0f)
                    {
                        SubText1.Opacity = 0f;
                    }
                }
            }
        }

        /// <summary>
        /// Unsubscribes first, so it runs once for each subscription PlayFrameImage made. It then
        /// plays one pass ending at start + (count - 1) % 60. For start 0 and count 150 that is
        /// frames 0 to 29, or only frame 29 when animation_support is false.
        /// </summary>
        private void SleepTimerJsonPlayFinished(object sender, FinishedEventArgs e)
        {
            frameImageBox.Finished -= SleepTimerJsonPlayFinished;
            int currentFrame = ItemData.currentData.extension.focused_icon_animation_count;
            int startFrame = ItemData.currentData.extension.focused_icon_animation_start_index;
            CommLogger.Info($"====>>>>>>> {startFrame}, { startFrame + (currentFrame - 1) % 60}");

            bool animatiom_support = true;
            animatiom_support = ItemData.currentData.extension.animation_support;
            if (!animatiom_support)
            {
                frameImageBox.SetMinandMaxFrame(startFrame + (currentFrame - 1) % 60, startFrame + (currentFrame - 1) % 60, false);
            }
            else
            {
                frameImageBox.SetMinandMaxFrame(startFrame, startFrame + (currentFrame - 1) % 60, false);
            }
            frameImageBox.LoopCount = 1;
            frameImageBox.Play();
        }

        /// <summary>
        /// Marks the input mode as pointer, then raises the set-focus event before the click event
        /// for this tile's group and item indices.
        /// </summary>
        private void OnDetected(object sender, TapGestureDetector.DetectedEventArgs e)
        {
            CommLogger.Error($"OnDetected {GroupIndex}, {ItemIndex}");
            CobaExten.remoteType = RemoteType.Pointer;
            EventMgr.Instance.OnSettingSetFocusEventHandler(GroupIndex, ItemIndex);
            EventMgr.Instance.OnMouseClickItemEvent(GroupIndex, ItemIndex);
        }
        /// <summary>
        /// After the base layout, copies the tile's UnitSize to the root layout so the inner
        /// content follows the tile's size.
        /// </summary>
        public override void UpdateLayout()
        {
            base.UpdateLayout();
            rootLayout.UnitSize = UnitSize;
            rootLayout.UpdateLayout();
        }
        /// <summary>
        /// The visual update runs before the base focus handling. Hover shares the same helper, so
        /// key and pointer focus look the same.
        /// </summary>
        public override void OnFocusGained()
        {
            CommLogger.Error("");
            UpdateFocusGained();
            base.OnFocusGained();
        }
        public override void OnFocusLost()
        {
            CommLogger.Error("");
            UpdateFocusLost();
            base.OnFocusLost();
        }
        /// <summary>
        /// Down and Motion count as focus gain, and Leave and Interrupted count as focus loss. Each
        /// Motion event reruns the full gain path, restarting the exit timer and raising the
        /// focused event again. Returns true so the hover event is consumed.
        /// </summary>
        private bool OnHovered(object source, HoverEventArgs e)
        {
            var state = e.Hover.GetState(0);
            if (state == PointStateType.Down || state == PointStateType.Motion)
            {
                UpdateFocusGained();
            }
            else if (state == PointStateType.Leave || state == PointStateType.Interrupted)
            {
                UpdateFocusLost();
            }
            return true;
        }
        /// <summary>
        /// IsFocused is set before UpdateForFocusChange because that method branches on it. This
        /// path also records the entity ID under the settings view type, shows the edit tooltip,
        /// restarts the exit timer, hands focus to the inner button and raises the focused event.
        /// </summary>
        void UpdateFocusGained()
        {
            IsFocused = true;
            KeyMemory.Rember(CheckApi.GetFileType(ViewTypes.ViewType.E_VIEW_SETTING), ItemData.entity.ID, ResourceDef.LayoutSetting);
            UpdateForFocusChange();
            CreateToolTip();

            ExitTimer.Instance.OnStartTimer(ResourceDef.ExitSeconds, ExitTimer.TimerExitType.NORMAL_EXIT);
            Button.SetFocus();
            EventMgr.Instance.OnEntityFocusedEvent(ItemData.entity);
        }
        /// <summary>
        /// Mirrors UpdateFocusGained in reverse and ends with the focus sound.
        /// </summary>
        void UpdateFocusLost()
        {
            IsFocused = false;
            UpdateForFocusChange();
            DestoryToolTip();
            Button.KillFocus();
            EventMgr.Instance.OnEntityUnFocusedEvent(ItemData.entity);
            FeedBack.PlayFocusSound();
        }
        /// <summary>
        /// Clears ItemData and removes focus and the hover handler. It then destroys the two icon
        /// views before the button and the root layout that contain them.
        /// </summary>
        public void DestroyViews()
        {
            if (ItemData != null)
            {
                ItemData = null;
            }
            Button.KillFocus();
            HoverEvent -= OnHovered;
            DestroyUtility.DestroyView(ref imageBox);
            DestroyUtility.DestroyView(ref frameImageBox);
            DestroyUtility.DestroyView(ref Button);
            DestroyUtility.DestroyView(ref rootLayout);
        }

        /// <summary>
        /// Only the edit entity gets a tooltip, and only one at a time. It hangs below the
        /// AdditionalInfo2 icon slot with touch and tap disabled.
        /// </summary>
        private void CreateToolTip()
        {
            if (ItemData.entity.ID == "s/setting.layer.edit" && toolTip == null)
            {
                string text = Resources.ResourceManager.GetString("TV_SID_HOME_CBAUG_LIST_EIDT", Resources.Culture);
                toolTip = new Tooltip("C_TooltipMultiLine_02", text)
                {
                    ParentOrigin = Tizen.NUI.ParentOrigin.BottomCenter,
                    UnitPositionY = 2,
                    PivotPoint = Tizen.NUI.PivotPoint.TopCenter,
                    ArrowPosition = Tooltip.ArrowImagePosition.TopCenter,
                    PositionUsesPivotPoint = true,
                    MultiLineMaxWidth = 32,
                };

                toolTip.InputEnabler["Touch"] = false;
                toolTip.InputEnabler["Tap"] = false;

                Button.GetElement("AdditionalInfo2").Add(toolTip);
            }
        }
        /// <summary>
        /// Unparents the tooltip before disposing it so it leaves the icon slot, then clears the
        /// field so a later focus can create it again.
        /// </summary>
        private void DestoryToolTip()
        {
            if (ItemData.entity.ID == "s/setting.layer.edit" && toolTip != null)
            {
                toolTip.Unparent();
                toolTip.Dispose();
                toolTip = null;
            }
        }

        /// <summary>
        /// Joins the title, the subtitle (or the marker TTS text, or the edit hint for the
        /// list-edit entity), a disabled notice and, for multi-element entities, a position phrase.
        /// For element 2 of 3 with isToggle false, the string ends with the status word, the item
        /// word and COM_TV_SID_MIX_OF formatted with 2 and 3. isToggle leaves out the status word.
        /// </summary>
        public string GetVoiceGuideText(bool isToggle = false)
        {
            string strTTS = "";
            strTTS += ItemData.currentData.title == null ? "" : ItemData.currentData.title;
            strTTS += ", ";
            // subtitle excludes one for edit authorization
            if (ItemData.entity.ID != ResourceDef.ListEditEntityId)
            {
                // A null subtitle adds nothing, not even the comma, because ", " sits inside the
                // non-null branch. With support_marker, subtitle_tts is used and the comma is
                // always added.
                if (!ItemData.currentData.extension.support_marker)
                {
                    strTTS += ItemData.currentData.subtitle == null ? "" : ItemData.currentData.subtitle + ", ";
                }
                else
                {
                    string subtitle_tts = ItemData.currentData.extension.subtitle_tts;
                    strTTS += (subtitle_tts == null ? "" : subtitle_tts) + ", ";
                }
            }
            else
            {
                strTTS += TextResources.Resources.TV_SID_HOME_CBAUG_LIST_EIDT;
            }

            if (IsDisable)
            {
                strTTS += ", ";
                strTTS += TextResources.Resources.TV_SID_DISABLED + ", ";
            }

            // The position is 1-based. A CurrentElement not found in Elements gives IndexOf -1, so
            // the position is 0.
            int currentTitleIndex = Array.IndexOf(ItemData.entity.Elements, ItemData.entity.CurrentElement) + 1;
            int totalLength = ItemData.entity.Elements.Length;
            if (totalLength > 1)
            {
                if (!isToggle)
                {
                    strTTS += ", ";
                    strTTS += Resources.COM_SID_STATUS + ", ";
                }
                strTTS += Resources.COM_ITEM + " ";
                strTTS += String.Format(Resources.COM_TV_SID_MIX_OF, currentTitleIndex, totalLength) + ". ";
            }

            return strTTS;
        }
    }
}
