/*
 * Renders one tab of a tab bar and keeps its look in step with the page. Create builds the view
 * tree: a centered background layout holding a frame, which holds a hidden rounded highlight and a
 * title row with a text box and an optional icon. UpdateView then fills the tab from entity data.
 * The page's TabChanged and FocusChanged events and the device manager's InputDeviceChanged event
 * feed the shared isCurrentTab flag, Focused and the input device type into the title's Selected
 * flag and the background image. Destroy unsubscribes from all three events before disposing the
 * controls.
 */
using System;
using Tizen.NUI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.UIFW.UIConfig;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Helper;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Application.Utility;

namespace Tizen.TV.Service.ViewPlugin
{
    /// @ingroup ViewPlugin_FullHomeTiles
    /// @addtogroup ViewPlugin_FullHomeTiles
    /// @{

    /// @defgroup TileViewPlugin_PortalList TileViewPlugin_PortalList
    /// @{
    /// @details This ViewPlugin is used to display tabview. @n
    /// <b> classId </b> : MultiTab@n
    /// ![](@ref VPTabview.png)@n@n
    /// <b> Entity Template: </b> @n
    /// {@n
    /// @tab "id": string @n
    ///     It is required and is used as an identifier of entity object. @n
    ///     @which must be unique@n
    /// @tab "class_id": string @n
    ///     It should be "MultiTab". @n
    ///     @which is required @n
    /// @tab "title": string @n
    ///     It is string to be displayed on the tab. @n
    ///     @which is required @n
    /// }@n@n
    /// @see @ref json_ViewPluginFullHomeTiles_Template, @ref TileViewPlugin_MultiDepthListDetailDefault
    /// @}
    internal class VPTabview : VPViewBase
    {
#region Variables
        /// <summary>
        /// Alloc uses this value as the class id it passes to the constructor.
        /// </summary>
        public static readonly string CLASS_ID = "MultiTab";
        public static readonly string DOXYGEN = "This ViewPlugin is used to display tabview.";

        /// <summary>
        /// The whole tile is 25x13 units, and the tab frame inside it is 25x8. A 20-wide title plus
        /// the 1-unit item gap plus the 4-unit icon adds up to the 25-unit tab width.
        /// </summary>
        private static readonly UnitSize unfocusedSize = new UnitSize(25, 13);
        private static readonly UnitSize unfocusedTabSize = new UnitSize(25, 8);
        private static readonly UnitSize iconImageSize = new UnitSize(4, 4);
        private static readonly UnitSize titleSizeWithoutIcon = new UnitSize(21, 7);
        private static readonly UnitSize titleSizeWithIcon = new UnitSize(8, 8);
        private static readonly UnitSize titleMaxSizeWithIcon = new UnitSize(20, 8);

        private Layout bgLayout = null;
        private Layout roundedBGLayout = null;
        private Layout bgFrame = null;
        private Layout titleLayout = null;
        private TextBox title = null;
        private ImageBox iconImage = null;

        /// <summary>
        /// Comes from the entity's unfocused_bg_icon. It stays null until UpdateView first runs.
        /// </summary>
        private string selectedBG = null;
        /// <summary>
        /// Set only by UpdateCurrentTabState. It keeps its previous value when the page has no
        /// current tab tile or there is no entity.
        /// </summary>
        private bool isCurrentTab = false;

        /// <summary>
        /// Holds the title's Selected value from the last hover Motion or Down event, so that Leave
        /// or Interrupted can restore it.
        /// </summary>
        private bool bPrevSelected = false;

#endregion
#region Constructor
        public VPTabview(ViewPluginBase parent, string classId, string instanceId) : base(parent, classId, instanceId)
        {
            FSLogger.DebugC($"");
            // This subscription is made before Create builds any controls, which is why
            // InputDeviceChanged returns early while title or bgLayout is null.
            Singleton<FSInputDeviceManager>.GetInstance().InputDeviceChanged += InputDeviceChanged;
        }
        /// <summary>
        /// Factory that hides the base Alloc and creates the plugin with CLASS_ID.
        /// </summary>
        public static new ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
        {
            FSLogger.DebugC($"Alloc : {instanceId} {CLASS_ID}");
            return new VPTabview(parent, CLASS_ID, instanceId);
        }
#endregion

#region Override ViewPluginBase VirtualFunction
        public override void Create(FluxView myView, Entity entity)
        {
            FSLogger.DebugC($"Create: {ClassID} - {InstanceID}");

            base.Create(myView, entity);

            // Both handlers are removed in Destroy.
            Page.CurrentState.TabChanged += TabChanged;
            Page.CurrentState.FocusChanged += FocusChanged;

            NoScale = true;

            // bg layout
            bgLayout = new Layout(LayoutTypes.Linear) { UnitSize = unfocusedSize };
            bgLayout.LayoutParam.Align = Aligns.Center;
            myView.Add(bgLayout);

            // bg Frame Layout
            bgFrame = new Layout(LayoutTypes.Absolute) { UnitSize = unfocusedTabSize };
            bgFrame.LayoutParam.Align = Aligns.Center;
            bgLayout.Add(bgFrame);

            // bg Layout
            roundedBGLayout = new(LayoutTypes.Linear)
            {
                UnitSize = unfocusedTabSize,
                UnitCornerRadius = 4,
                ThemeBackgroundColorChip = "CC_BG1100",
            };

            bgFrame.Add(roundedBGLayout);
            // The rounded highlight starts hidden. It is shown only on remote-key focus or on
            // hover.
            roundedBGLayout.Hide();

            // title layout
            titleLayout = new Layout(LayoutTypes.Linear) { UnitSize = unfocusedTabSize };
            titleLayout.LayoutParam.Align = Aligns.LeftCenter;
            titleLayout.LayoutParam.ItemGap = 1;
            bgFrame.Add(titleLayout);

            // title
            title = new("C_TextBoxSingleLine_01")
            {
                PointSize = Constant.T32,
                HorizontalAlign = HorizontalAlignment.Center,
                VerticalAlign = VerticalAlignment.Center,
                UnitSize = titleSizeWithoutIcon,
                TextWeight = "QuavilorOneUI_600",
                OverflowOption = 4,
            };
            title.ThemeColor["TextColor"].ColorPreset = "CP_Info1100";

            titleLayout.Add(title);

            // icon
            iconImage = new ImageBox() { UnitSize = iconImageSize };
            titleLayout.Add(iconImage);
            iconImage.Hide();

            // The tree is laid out once here, before UpdateView sets the text, icon and sizes.
            bgLayout.UpdateLayout();

            UpdateView(entity);
        }
        /// <summary>
        /// Acts only when input is not a remote key, such as a touch or Enter click. With a remote,
        /// the FocusChanged path updates the tab state instead.
        /// </summary>
        private void TabChanged()
        {
            //Tap,Enter로 clicked 된 상황에 대하여 대비
            if (!Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey())
            {
                UpdateCurrentTabState();
            }
        }
        private void FocusChanged()
        {
            FSLogger.DebugC($"FocusChanged - START");
            UpdateCurrentTabState();
            FSLogger.DebugC($"FocusChanged - END");
        }
        /// <summary>
        /// Compares the page's current tab tile ID with this entity's ID, then reapplies the visual
        /// state even when the flag could not be refreshed.
        /// </summary>
        private void UpdateCurrentTabState()
        {
            if (null != Page.CurrentState.CurrentTabTile && null != MyEntity)
            {
                isCurrentTab = (Page.CurrentState.CurrentTabTile.ID == MyEntity.ID);
            }
            UpdateSelectState();
        }
        /// <summary>
        /// Chooses one of three states. A current tab that is unfocused is selected with the
        /// background. A current tab that is focused is selected with the background for non-remote
        /// input, or unselected with no background for a remote. Any other tab is unselected with
        /// no background.
        /// </summary>
        private void UpdateSelectState()
        {
            if (isCurrentTab && false == Focused)
            {
                if (title.Selected == false)
                {
                    FSLogger.DebugC($"[{MyEntity?.ID}]Update title.Selected[T]");
                    title.Selected = true;
                }
                if (bgLayout.BackgroundImage != selectedBG)
                {
                    bgLayout.BackgroundImage = selectedBG;
                }
            }
            else if (isCurrentTab && Focused)
            {
                //Tap,Enter로 clicked 된 상황인지 판단 (키는 없긴한데 있다가정)
                if (!Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey())
                {
                    title.Selected = true;

                    if (bgLayout.BackgroundImage != selectedBG)
                    {
                        bgLayout.BackgroundImage = selectedBG;
                    }
                }
                else
                {
                    title.Selected = false;

                    if (bgLayout.BackgroundImage != null)
                    {
                        bgLayout.BackgroundImage = null;
                    }
                }
            }
            else
            {
                if (title.Selected == true)
                {
                    FSLogger.DebugC($"[{MyEntity?.ID}]Update title.Selected[F]");
                    title.Selected = false;
                }
                if (bgLayout.BackgroundImage != null)
                {
                    bgLayout.BackgroundImage = null;
                }
            }
        }
        /// <summary>
        /// For non-remote input, only a current tab is changed, and it becomes selected with its
        /// background. For a remote, only a non-current tab is changed, and it is cleared. Any
        /// other combination keeps its present look.
        /// </summary>
        private void InputDeviceChanged()
        {
            if (null == title || null == bgLayout)
            {
                return;
            }
            FSLogger.InfoC($"Input Device Change to {FSLogger.GetEnumName(Singleton<FSInputDeviceManager>.GetInstance().CurrentInputDevice)}" +
                $" , IsSelected[{(title.Selected ? 'T' : 'F')}]" +
                $", Focused[{(Focused ? 'T' : 'F')}]" +
                $",  {ClassID} - {InstanceID}");

            //DeviceFunctionCompliance :  Touch, Enter
            if (!Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey()) //Touch, Enter
            {
                if (isCurrentTab)
                {
                    title.Selected = true;

                    if (bgLayout.BackgroundImage != selectedBG)
                    {
                        bgLayout.BackgroundImage = selectedBG;
                    }
                }
            }
            //DeviceFunctionCompliance :  Remote
            else
            {
                if (!isCurrentTab)
                {
                    title.Selected = false;
                    if (bgLayout.BackgroundImage != null)
                    {
                        bgLayout.BackgroundImage = null;
                    }
                }
            }
        }
        public override void Destroy()
        {
            FSLogger.DebugC($"Destroy {ClassID} - {InstanceID}");

            // Unsubscribing comes before disposal, so no event handler runs against disposed
            // controls.
            Page.CurrentState.TabChanged -= TabChanged;
            Page.CurrentState.FocusChanged -= FocusChanged;
            Singleton<FSInputDeviceManager>.GetInstance().InputDeviceChanged -= InputDeviceChanged;

            EraseUtil.DisposeAndErase(ref bgLayout);
            EraseUtil.DisposeAndErase(ref roundedBGLayout);
            EraseUtil.DisposeAndErase(ref bgFrame);
            EraseUtil.DisposeAndErase(ref titleLayout);
            EraseUtil.DisposeAndErase(ref title);
            EraseUtil.DisposeAndErase(ref iconImage);

            base.Destroy();
        }

        /// <summary>
        /// With a remote, a focused tab drops its selected look and background and shows the
        /// rounded highlight with focus on the title. With other input, only the base focus
        /// handling runs.
        /// </summary>
        public override void OnFocused(bool notifyEvent = true)
        {
            FSLogger.DebugC($"OnFocused {ClassID} - {InstanceID}");
            base.OnFocused(notifyEvent);
            
            //DeviceFunctionCompliance :  Remote
            if (Singleton<FSInputDeviceManager>.GetInstance().CheckInputDeviceRemoteKey())
            {
                title.Selected = false;
                if(bgLayout.BackgroundImage != null)
                {
                    bgLayout.BackgroundImage = null;
                }
                roundedBGLayout.Show();
                title.SetFocus();
            }
        }
        /// <summary>
        /// Hides the highlight and removes title focus for every input type. Selected state and
        /// background are not changed here.
        /// </summary>
        public override void OnUnfocused(bool selected = false, bool notifyEvent = true)
        {
            FSLogger.DebugC($"OnUnfocused {ClassID} - {InstanceID}");
            base.OnUnfocused(selected, notifyEvent);
            roundedBGLayout.Hide();
            title.KillFocus();
        }

        public override void OnHovered(object source, Tizen.NUI.BaseComponents.View.HoverEventArgs e)
        {
            // Only the state of the first touch point is read. States other than the four listed
            // are ignored.
            switch (e.Hover.GetState(0))
            {
                case PointStateType.Motion:
                case PointStateType.Down:
                    title.ThemeColor["TextColor"].ColorChip = "CC_Basic2100";
                    roundedBGLayout.ThemeBackgroundColorChip = "CC_Hover300";
                    roundedBGLayout.Show();
                    // Motion repeats while hovering, so this is written again on each event.
                    // Hovering does not change Selected, so the saved value stays the same.
                    bPrevSelected = title.Selected;

                    break;
                case PointStateType.Leave:
                case PointStateType.Interrupted:
                    // The chip is cleared so that the preset text color applies again.
                    title.ThemeColor["TextColor"].ColorChip = null;
                    title.ThemeColor["TextColor"].ColorPreset = "CP_Info1100";
                    roundedBGLayout.ThemeBackgroundColorChip = "CC_BG1100";
                    roundedBGLayout.Hide();

                    title.Selected = bPrevSelected;
                    break;

            }
        }

        /// <summary>
        /// Updates the title, the selected background and the icon from the entity. The title text
        /// is set first because GetTitleSizeWidth measures it when an icon is present.
        /// </summary>
        public void UpdateView(Entity entity)
        {
            var _uiData = GetUIData(entity);
            var ext = GetHomeExtension(_uiData);

            // Text is set and laid out only when it changes, which avoids extra relayouts on
            // repeated updates.
            if (title.Text != _uiData.title)
            {
                title.Text = _uiData.title;
                title.UpdateLayout();
            }

            selectedBG = _uiData.unfocused_bg_icon;

            // Takes this branch when there is no home extension or its tab_icon is null or
            // whitespace. The icon is hidden and the title gets the wider 21x7 size.
            if (string.IsNullOrWhiteSpace(ext?.tab_icon))
            {
                iconImage.Hide();
                if (title.UnitSize != titleSizeWithoutIcon)
                {
                    title.UnitSize = titleSizeWithoutIcon;
                }
                titleLayout.UpdateLayout();
            }
            else
            {
                if (iconImage.ResourceUrl != ext.tab_icon)
                {
                    iconImage.ResourceUrl = ext.tab_icon;
                }
                iconImage.Show();
                // Gives the title only the width its text needs, so the icon sits directly after
                // it.
                var titleSizeWidth = GetTitleSizeWidth();
                if (title.UnitSize != titleSizeWidth)
                {
                    title.UnitSize = titleSizeWidth;
                }
                titleLayout.UpdateLayout();
            }

            // Reapplies the selected look because selectedBG may have changed above.
            UpdateSelectState();
        }

        /// <summary>
        /// Measures the title text in a temporary text box with the same style and returns a width
        /// between 1 and 20 units at height 8. Empty text returns the 8x8 default without
        /// measuring.
        /// </summary>
        private UnitSize GetTitleSizeWidth()
        {
            if (String.IsNullOrEmpty(title.Text))
            {
                return titleSizeWithIcon;
            }

            // A separate box is used so that measuring does not resize or relayout the visible
            // title. It starts at 8 units wide and uses a different overflow option from the real
            // title.
            TextBox measuringTitle = new("C_TextBoxSingleLine_01")
            {
                PointSize = Constant.T32,
                HorizontalAlign = HorizontalAlignment.Center,
                VerticalAlign = VerticalAlignment.Center,
                UnitSize = titleSizeWithIcon,
                TextWeight = "QuavilorOneUI_600",
                OverflowOption = 3,
                Text = this.title.Text,
            };
            measuringTitle.UpdateLayout();

            int titleWidth = measuringTitle.UnitSizeWidth;

            // The temporary box is disposed right after its width is read.
            EraseUtil.DisposeAndErase(ref measuringTitle);
            FSLogger.InfoC($"{titleWidth}");

            // The width is capped at 20. For example, a measured width of 12 gives 12x8, and a
            // measured width of 23 gives the 20x8 maximum.
            return titleWidth > 19 ? titleMaxSizeWithIcon : new UnitSize(titleWidth, titleMaxSizeWithIcon.Height);
        }

        public override void Update(Entity entity)
        {
            FSLogger.DebugC($"Update {ClassID} - {InstanceID}");
            base.Update(entity);

            // The entity is passed to the base class first, then UpdateView refreshes the content
            // and the selection state.
            UpdateView(entity);
        }
        /// <summary>
        /// Reports the full 25x13 tile size, not the 25x8 tab frame.
        /// </summary>
        public override UnitSize UnfocusedUnitSize()
        {
            return unfocusedSize;
        }
        public override Size2D FocusedSize()
        {
            return base.FocusedSize();
        }

        public override string Doxygen() => DOXYGEN;
#endregion
    }
    /// @}
    /// @}
}
