/*
 * Lays a double-line text tile over the image of the base image view and keeps its title, subtitle
 * and progress bar in step with the entity data and the focus state. Create builds the tile inside
 * mainImageBox and sets up two fade animations, then calls UpdateView, which Update also calls.
 * UpdateView reads the text and display modes, then fills the tile through UpdateText and the bar
 * through UpdateProgress. OnFocused fades text in and shows the bar, OnUnfocused fades out lines
 * that are not "AlwaysOn", and both use TextTileVisibility to show or hide the tile as a whole.
 */
using System;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.FLUX.Windows;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Widget = Tizen.TV.FLUX.Component.Component;

namespace Tizen.TV.Service.ViewPlugin
{
    /// <summary>
    /// @brief This ViewPlugin is base of ImageTilePreview
    /// </summary>
    internal class VPHomeImageTextView : VPHomeImageView
    {
        ///@privatesection @{
        public static readonly string CLASS_ID = "ImageTextPreview";
        /// <summary>
        /// Fade animations for the main text and the sub text; OnFocused and OnUnfocused clear each
        /// one before giving it a new target.
        /// </summary>
        protected FluxAnimation titleAni;
        protected FluxAnimation subtitleAni;
        public static readonly string DOXYGEN = "This ViewPlugin is base of ImageTilePreview";
        ///@}

        ///@publicsection @{
        protected TextTileDoubleLine textTile = null;
        protected Layout textTileLayout = null;
        /// <summary>
        /// Set by UpdateProgress when a valid percentage was found; the bar follows it only while
        /// the view is focused.
        /// </summary>
        private bool showProgress = false;
        protected string imageTitle = null;
        protected string imageSubtitle = null;
        /// <summary>
        /// Parsed range values kept between updates, so a value that is not reached or fails to
        /// parse keeps its previous one (0 at first).
        /// </summary>
        private uint displayFrom = 0;
        private uint displayCurrent = 0;
        private uint displayUntil = 0;
        /// <summary>
        /// The code compares these modes with "HighlightedOnly" (the default when the extension
        /// gives none), "AlwaysOn" and "AccessibilityOnly"; any other string behaves like
        /// "HighlightedOnly".
        /// </summary>
        private string titleShowAttribute = "HighlightedOnly";
        private string subtitleShowAttribute = "HighlightedOnly";
        ///@}
        public VPHomeImageTextView(ViewPluginBase parent, string classId, string instanceId) : base(parent, classId, instanceId)
        {
            FSLogger.DebugC("");
        }

        ///@brief Create new ViewPlugin
        public static ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
        {
            FSLogger.DebugC("Alloc : %s1 %s2", instanceId, CLASS_ID);
            return new VPHomeImageTextView(parent, CLASS_ID, instanceId);
        }

        public override void Create(FluxView myView, Entity entity)
        {
            using CheckTime c = new CheckTime("Create");
            // The base view is created before the text layout is attached to its mainImageBox.
            base.Create(myView, entity);

            c.Check("textTile creation start");

            textTileLayout = new Layout(LayoutTypes.Frame)
            {
                UnitSize = viewSize
            };
            textTileLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
            textTileLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
            textTileLayout.LayoutParam.Align = Aligns.BottomLeft;
            mainImageBox.Add(textTileLayout);

            {
                // Built as a local and then stored in the field; the tile is 12 units high and
                // takes no focus itself, since OnFocused and OnUnfocused set focus on its text
                // elements instead.
                TextTileDoubleLine textTile = new TextTileDoubleLine("C_TextTileDoubleLine_01", true)
                {
                    UnitSizeHeight = 12,
                    UnitSizeWidth = viewSize.Width,
                    CheckBoxVisibility = false,
                    Focusable = false,
                    ThemeBackgroundColorChip = "CC_BG260",
                };
                this.textTile = textTile;
            }
            textTile.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;

            {
                // Elements are found by name and styled only when present with the expected type,
                // so a missing element is skipped. Of the tile's 12 units, the main text gets 5
                // and the sub text layout 4.
                if (textTile.GetElement("MainText") is TextBox t)
                {
                    t.ThemeTextColorChip = "CC_Basic1100";
                    t.AutoScrollLoopDelay = 1.0f;
                    t.PointSize = Constant.T24;
                    t.ThemeTextColorPreset = "CP_Info1100A";
                    t.UnitSizeHeight = 5;
                    t.OverflowOption = TextBox.OverFlowOption5;
                }

                if (textTile.GetElement("SubText1") is TextBox a)
                {
                    a.ThemeTextColorPreset = "CP_Info1100A";
                    a.ThemeTextColorChip = "CC_Basic1100";
                    a.AutoScrollLoopDelay = 1.0f;
                    a.PointSize = Constant.T20;
                    a.OverflowOption = TextOverflowMode.Ellipsis;
                }

                if (textTile.GetElement("SubTextLayout") is Layout l)
                {
                    l.UnitSizeHeight = 4;
                }
            }
            textTileLayout.Add(textTile);
            textTile.UpdateLayout();
            textTileLayout.UpdateLayout();
            c.Check("textTile creation end");

            // Both fades use the same duration and easing curve; StopFinal makes a stopped fade
            // jump to its end opacity.
            titleAni = new FluxAnimation(333)
            {
                EndAction = Tizen.NUI.Animation.EndActions.StopFinal,
                DefaultAlphaFunction = new Tizen.NUI.AlphaFunction(new Tizen.NUI.Vector2(0.3f, 0.0f), new Tizen.NUI.Vector2(0f, 1f))
            };

            subtitleAni = new FluxAnimation(333)
            {
                EndAction = Tizen.NUI.Animation.EndActions.StopFinal,
                DefaultAlphaFunction = new Tizen.NUI.AlphaFunction(new Tizen.NUI.Vector2(0.3f, 0.0f), new Tizen.NUI.Vector2(0f, 1f))
            };

            c.Check("UpdateView start");
            // UpdateView dereferences textTile and textTileLayout, so it can only run once they
            // exist.
            UpdateView(entity);
        }

        public override void Destroy()
        {
            FSLogger.DebugC("Destroy %s1 - %s2", ClassID, InstanceID);

            using (new CheckTime("Dispose:VPHomeImageTextView"))
            {
                // The animations, tile and layout are disposed inside a callback handed to
                // FSEventManager.Send, with each field passed by ref to EraseUtil; base.Destroy is
                // called after the callback is handed over.
                FSEventManager.Send<FSEventManager.Object>(o =>
                {
                    using (new CheckTime("DisposeItem(EM)"))
                    {
                        EraseUtil.DisposeAndEraseAni(ref titleAni);
                        EraseUtil.DisposeAndEraseAni(ref subtitleAni);
                        EraseUtil.DisposeAndEraseComponent(ref textTile);
                        EraseUtil.DisposeAndEraseLayout(ref textTileLayout);
                    }
                });
                base.Destroy();
            }
        }

        public override void OnFocused(bool notifyEvent = true)
        {
            FSLogger.DebugC("OnFocused %s1 - %s2", ClassID, InstanceID);
            base.OnFocused(notifyEvent);
            // These animation fields exist only after Create, so focus must not arrive before it.
            titleAni.Clear();
            subtitleAni.Clear();
            //title
            if (NeedDealWithTitle())
            {
                TextTileVisibility();
                if (titleShowAttribute != "AccessibilityOnly")
                {
                    if (textTile?.GetElement("MainText") is TextBox t)
                    {
                        // The main text sits at the bottom when no sub text will show and is
                        // centred otherwise. For example, a title alone gives Bottom, while a
                        // title and subtitle both in "HighlightedOnly" give Center.
                        if (subtitleShowAttribute == "AccessibilityOnly" || string.IsNullOrWhiteSpace(textTile.SubText1))
                        {
                            t.VerticalAlign = Tizen.NUI.VerticalAlignment.Bottom;
                        }
                        else
                        {
                            t.VerticalAlign = Tizen.NUI.VerticalAlignment.Center;
                        }

                        t.SetFocus();
                        titleAni.AnimateTo(t, "Opacity", 1);
                        titleAni.Play();
                    }
                }

                //subTitle
                if (subtitleShowAttribute != "AccessibilityOnly")
                {
                    if (textTile?.GetElement("SubText1") is TextBox t)
                    {
                        t.SetFocus();
                        subtitleAni.AnimateTo(t, "Opacity", 1);
                        subtitleAni.Play();
                    }
                }
            }


            if (textTile != null)
            {
                textTile.ProgressBarVisibility = showProgress;
                textTile.UpdateLayout();
            }
        }

        /// <summary>
        /// While focused, the tile is shown when there is text and at least one line is not
        /// "AccessibilityOnly"; otherwise it is left as it is. While unfocused, the tile is shown
        /// only when there is text and either line is "AlwaysOn", and it is hidden in every other
        /// case.
        /// </summary>
        private void TextTileVisibility()
        {
            if (Focused)
            {
                //title
                if (NeedDealWithTitle())
                {
                    if (titleShowAttribute != "AccessibilityOnly" || subtitleShowAttribute != "AccessibilityOnly")
                    {
                        textTile?.Show();
                    }
                }
            }
            else
            {
                //title
                if (NeedDealWithTitle() && (titleShowAttribute == "AlwaysOn" || subtitleShowAttribute == "AlwaysOn"))
                {
                    textTile?.Show();
                }
                else
                {
                    textTile?.Hide();
                }
            }
        }

        public override void OnUnfocused(bool selected = false, bool notifyEvent = true)
        {
            FSLogger.DebugC("OnUnfocused %s1 - %s2", ClassID, InstanceID);
            base.OnUnfocused(selected, notifyEvent);
            TextTileVisibility();
            // An unfocus with selected set keeps the bar and the text as they were; only a plain
            // unfocus hides the bar and fades the text.
            if (!selected)
            {
                if (textTile != null)
                {
                    textTile.ProgressBarVisibility = false;
                }

                //title
                if (NeedDealWithTitle())
                {
                    titleAni.Clear();
                    subtitleAni.Clear();
                    // A line in "AlwaysOn" keeps its opacity, while any other mode drops focus and
                    // fades to 0, so "HighlightedOnly" text is invisible while unfocused.
                    if (titleShowAttribute != "AlwaysOn")
                    {
                        if (textTile?.GetElement("MainText") is TextBox t)
                        {
                            t.KillFocus();
                            titleAni.AnimateTo(t, "Opacity", 0);
                            titleAni.Play();
                        }
                    }

                    if (subtitleShowAttribute != "AlwaysOn")
                    {
                        if (textTile?.GetElement("SubText1") is TextBox t)
                        {
                            t.KillFocus();
                            subtitleAni.AnimateTo(t, "Opacity", 0);
                            subtitleAni.Play();
                        }
                    }
                }
            }

            textTile?.UpdateLayout();
        }

        public override void Update(Entity entity)
        {
            FSLogger.DebugC("Update %s1 - %s2", ClassID, InstanceID);
            base.Update(entity);
            UpdateView(entity);
        }

        public override string Doxygen()
        {
            return DOXYGEN;
        }

        private void UpdateView(Entity entity)
        {
            UIData uiData = GetUIData(entity);
            HomeExtension ext = GetHomeExtension(uiData);

            // A null title or subtitle becomes empty, and a missing extension or a blank mode
            // falls back to "HighlightedOnly".
            imageTitle = uiData.title ?? string.Empty;
            imageSubtitle = uiData.subtitle ?? string.Empty;
            titleShowAttribute = string.IsNullOrWhiteSpace(ext?.title_display_mode) ? "HighlightedOnly" : ext.title_display_mode;
            subtitleShowAttribute = string.IsNullOrWhiteSpace(ext?.subtitle_display_mode) ? "HighlightedOnly" : ext.subtitle_display_mode;
            // UpdateText runs after the modes are read because it blanks any line whose mode is
            // "AccessibilityOnly".
            UpdateText();
            UpdateProgress(ext);

            if (textTileLayout.UnitSize != viewSize)
            {
                textTileLayout.UnitSize = viewSize;
                textTile.UnitSizeWidth = viewSize.Width;
            }

            textTile.UpdateLayout();
            textTileLayout.UpdateLayout();
        }

        /// <summary>
        /// A line is blanked when it is null, whitespace or "AccessibilityOnly". NeedDealWithTitle
        /// tests only for empty, so whitespace-only text still counts as present there.
        /// </summary>
        private void UpdateText()
        {
            if (!string.IsNullOrWhiteSpace(imageTitle) && titleShowAttribute != "AccessibilityOnly")
            {
                textTile.MainText = imageTitle;
            }
            else
            {
                textTile.MainText = "";
            }

            if (!string.IsNullOrWhiteSpace(imageSubtitle) && subtitleShowAttribute != "AccessibilityOnly")
            {
                textTile.SubText1 = imageSubtitle;
            }
            else
            {
                textTile.SubText1 = "";
            }

            TextTileVisibility();
        }

        private void UpdateProgress(HomeExtension extension)
        {
            uint progress = 0;
            // The bar needs is_progress equal to "1" and both display_from and display_until to be
            // present; display_current is optional.
            if (extension?.is_progress == "1" &&
                !string.IsNullOrEmpty(extension?.display_from) &&
                !string.IsNullOrEmpty(extension?.display_until))
            {

                try
                {
                    // Parse needs to receive number in en-US numeric format regardless of system language setting
                    displayFrom = uint.Parse(extension.display_from, global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture);
                    displayUntil = uint.Parse(extension.display_until, global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture);

                    if (!string.IsNullOrEmpty(extension?.display_current))
                    {
                        displayCurrent = uint.Parse(extension.display_current, global::System.Globalization.NumberStyles.Any, global::System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Error(e);
                    FSLogger.ErrorC("from-current-until = %s1-%s2-%s3", extension?.display_from, extension?.display_current, extension?.display_until);
                }

                // Gives the percentage of the way from displayFrom to displayUntil: from 100,
                // current 150 and until 200 give 50. A result outside 0..100, such as 150 for
                // current 250, becomes uint.MaxValue and hides the bar. If from equals until, the
                // result is infinity or NaN, which fails the same test.
                double ratio = ((double)displayCurrent - displayFrom) / ((double)displayUntil - displayFrom) * 100;
                progress = (ratio >= 0 && ratio <= 100) ? (uint)ratio : uint.MaxValue;
                if (progress >= 0 && progress <= 100)
                {
                    showProgress = true;
                    FSLogger.DebugC("Show progress for from-current-until = %d1-%d2-%d3, %d4%", displayFrom, displayCurrent, displayUntil, progress);
                }
                else
                {
                    showProgress = false;
                    FSLogger.ErrorC("Hide progress for from-current-until = %d1-%d2-%d3, %d4%", displayFrom, displayCurrent, displayUntil, progress);
                }
            }
            else
            {
                showProgress = false;
                FSLogger.DebugC("Hide progress 'is_progress' is NOT TRUE.");
            }

            if (showProgress)
            {
                textTile.ProgressBarVisibility = true;
                textTile.ProgressBarMinValue = 0;
                textTile.ProgressBarMaxValue = 100;
                textTile.ProgressBarCurrentValue = (int)progress;
            }

            // The range is set only when there is progress to show. The bar stays hidden unless
            // the view is focused, and OnFocused later applies showProgress to it.
            textTile.ProgressBarVisibility = showProgress && Focused;
        }

        /// <summary>
        /// Returns false only when the title and the subtitle are both null or empty; it is
        /// virtual, so a subclass can change this.
        /// </summary>
        protected virtual bool NeedDealWithTitle()
        {
            if (string.IsNullOrEmpty(imageTitle) && string.IsNullOrEmpty(imageSubtitle))
            {
                return false;
            }

            return true;
        }
    }
}
