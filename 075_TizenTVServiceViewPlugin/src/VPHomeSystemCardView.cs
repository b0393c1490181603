/*
 * Shows a system menu card of a fixed 35x19 size: a background box holding a top-right linear
 * layout with a 10x10 icon and a 31x5 single-line title. Create runs the base Create, builds the
 * children and then fills them through UpdateView. Update calls only UpdateView. Focus changes
 * swap the icon overlay chip and move text focus to or from the title. OnFocused and OnUnfocused
 * use icon and title without null checks, so they rely on Create having run. Destroy releases the
 * children before the base is destroyed.
 */
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.FLUX;
using Tizen.TV.Service.ViewPlugin;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.FLUX.Component;
using Tizen.NUI;

namespace Tizen.TV.Service.ViewPlugin
{
    /// <summary>
    /// @brief VPHomeSystemCardView (inherited from ViewPluginBase)
    /// </summary>
    class VPHomeSystemCardView : VPHomeImageView
    {
#region VP methods


        public static readonly string CLASS_ID = "HomeMenuView";
        public static readonly string DOXYGEN = @"This ViewPlugin is used to display system card in .
@Required Item : focused_icon, title";

        public VPHomeSystemCardView(ViewPluginBase parent, string classId, string instanceId) : base(parent, classId, instanceId)
        {
            FSLogger.DebugC();
        }

        public static ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
        {
            FSLogger.DebugC("Alloc : %s1 %s2", instanceId, CLASS_ID);
            return new VPHomeSystemCardView(parent, CLASS_ID, instanceId);
        }

        /// <summary>
        /// Does nothing while icon is null. A null or empty value hides the icon and keeps its old
        /// URL. Any other value is assigned only when it differs, and then the icon is shown.
        /// </summary>
        string IconResourceUrl
        {
            get => icon?.ResourceUrl;
            set
            {
                if (icon != null)
                {
                    if (string.IsNullOrEmpty(value))
                    {
                        icon.Hide();
                    }
                    else
                    {
                        if (icon.ResourceUrl != value)
                        {
                            icon.ResourceUrl = value;
                        }
                        icon.Show();
                    }
                }
            }
        }

        /// <summary>
        /// Uses IsNullOrWhiteSpace, so a title made only of spaces hides the text box instead of
        /// showing it blank.
        /// </summary>
        string TitleText
        {
            get => title?.Text;
            set
            {
                if (title != null)
                {
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        title.Hide();
                    }
                    else
                    {
                        if (title.Text != value)
                        {
                            title.Text = value;
                        }
                        title.Show();
                    }
                }
            }
        }

        public override void Create(FluxView myView, Entity entity)
        {
            FSLogger.DebugC("Create: %s1 - %s2", ClassID, InstanceID);
            base.Create(myView, entity);
            // Set after base.Create, so the card size replaces whatever the base chose; UpdateView
            // applies viewSize to the view, the box and the layout.
            viewSize = cardSize;
            mainImageBox.ThemeBackgroundColorPreset = "CP_Plane110";

            // The layout fills the whole card and stacks its items from the top-right corner, with
            // no gap and 2 units of top padding.
            iconTextLayout = new Layout(LayoutTypes.Linear)
            {
                UnitSize = cardSize,
            };
            iconTextLayout.LayoutParam.Align = Aligns.TopRight;
            iconTextLayout.LayoutParam.ItemGap = 0;
            iconTextLayout.LayoutParam.Padding.Top = 2;
            mainImageBox.Add(iconTextLayout);

            icon = new ImageBox
            {
                UnitSize = new UnitSize(10,10),
            };
            // Touch and tap input are turned off on the icon and, below, on the title.
            icon.InputEnabler["Touch"] = false;
            icon.InputEnabler["Tap"] = false;
            iconTextLayout.Add(icon);

            title = new TextBox("C_TextBoxSingleLine_01")
            {
                UnitSize = new UnitSize(31, 5),
                ThemeTextColorPreset = "CP_Info1100",
                TextWeight = "QuavilorOneUI_600",
                PointSize = Constant.T24,
                OverflowOption = TextOverflowMode.Ellipsis,
                HorizontalAlign = HorizontalAlignment.Center,
                VerticalAlign = VerticalAlignment.Center,
            };
            title.InputEnabler["Touch"] = false;
            title.InputEnabler["Tap"] = false;
            iconTextLayout.Add(title);

            // Called last because it writes to the icon, the title and the layout created above.
            UpdateView(entity);
        }

        public override void Destroy()
        {
            FSLogger.DebugC("Destroy %s1 - %s2", ClassID, InstanceID);

            // The children are disposed first, and then the base teardown runs.
            EraseUtil.DisposeAndErase(ref title);
            EraseUtil.DisposeAndErase(ref icon);
            EraseUtil.DisposeAndErase(ref iconTextLayout);

            base.Destroy();
        }

        public override void OnFocused(bool notifyEvent = true)
        {
            FSLogger.DebugC("OnFocused %s1 - %s2", ClassID, InstanceID);

            // Focus uses the CC_Basic2100 chip and clears title.Selected; unfocus uses
            // CC_Basic1100 and copies the selected argument into the title.
            icon.ThemeOverlayColorChip = "CC_Basic2100";
            title.Selected = false;
            title.SetFocus();

            base.OnFocused(notifyEvent);
        }

        public override void OnUnfocused(bool selected = false, bool notifyEvent = true)
        {
            FSLogger.DebugC("OnUnfocused %s1 - %s2", ClassID, InstanceID);

            icon.ThemeOverlayColorChip = "CC_Basic1100";
            title.Selected = selected;
            title.KillFocus();

            base.OnUnfocused(selected, notifyEvent);
        }

        /// <summary>
        /// base.Update is not called; only this view's own contents are refreshed.
        /// </summary>
        public override void Update(Entity entity)
        {
            FSLogger.DebugC("Update %s1 - %s2", ClassID, InstanceID);
            UpdateView(entity);
        }

        /// <summary>
        /// The image path is ignored; the size is always the 35x19 card.
        /// </summary>
        public override UnitSize CalculateImageSize(string imagePath)
        {
            return cardSize;
        }
        private void UpdateView(Entity entity)
        {
            UIData uiData = GetUIData(entity);
            // Resolves both images to local paths, but only focusedBGURL is used below, as the
            // icon.
            rmInstance.GetLocalPath(entity, uiData.focused_icon, uiData.unfocused_icon, out focusedBGURL, out unfocusedBGURL);

            MyFluxView.UnitSize = viewSize;
            mainImageBox.UnitSize = viewSize;
            // Skips the assignment only when the new URL is null or empty and equal to the current
            // one. For example, current "a" and new "" still assign, which hides the icon.
            if (IconResourceUrl != focusedBGURL || !string.IsNullOrEmpty(focusedBGURL))
            {
                IconResourceUrl = focusedBGURL;
            }

            TitleText = uiData.title;
            iconTextLayout.UnitSize = viewSize;

            // The inner layout is updated before the box that contains it.
            iconTextLayout.UpdateLayout();
            mainImageBox.UpdateLayout();
        }
        /// <summary>
        /// Returns the view's current UnitSize, which UpdateView has set to viewSize.
        /// </summary>
        public override UnitSize UnfocusedUnitSize()
        {
            return MyFluxView.UnitSize;
        }

        public override string Doxygen()
        {
            return DOXYGEN;
        }
#endregion

#region Member variables

        Layout iconTextLayout = null;
        TextBox title = null;
        ImageBox icon = null;
        /// <summary>
        /// The card size in units, used as the view, box and layout size.
        /// </summary>
        UnitSize cardSize = new UnitSize(35,19);
#endregion
    }

}
