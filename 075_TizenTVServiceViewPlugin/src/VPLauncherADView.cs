/*
 * Shows a home launcher tile that adds a one-line caption under the inherited main image, using
 * the displayText from the entity's home extension. Create lets the base class build and paint the
 * image first. It then attaches a horizontal flex layout holding one TextBox under mainImageBox
 * and fills it through UpdateView, and Update repeats that refresh for new data. The caption is
 * hidden while the tile is focused and shown when it loses focus. Destroy releases the caption box
 * and its layout before the base teardown.
 */
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.NUI;


namespace Tizen.TV.Service.ViewPlugin
{
    internal class VPLauncherADView : VPLauncherContentView
    {
        public static readonly string CLASS_ID = "AdsLauncher";
        public static readonly string DOXYGEN = "This ViewPlugin is used to display AdsLauncher in home.\n@Required Item : focused_icon. Unfosuced_icon\n@Extension : isLock, dim ";

        private Layout titleLayout = null;
        private TextBox title = null;

        public VPLauncherADView(ViewPluginBase parent, string classId, string instanceId)
            : base(parent, classId, instanceId)
        {
            FSLogger.Debug();
        }

        public override void Create(FluxView myView, Entity entity)
        {
            base.Create(myView, entity);

            // The caption layout hangs below the image: its top-center pivot is placed at the
            // parent's bottom-center, so it sits just under the tile.
            titleLayout = new Layout(LayoutTypes.FlexH)
            {
                PivotPoint = PivotPoint.TopCenter,
                ParentOrigin = ParentOrigin.BottomCenter,
                PositionUsesPivotPoint = true
            };
            titleLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.Reserved;
            titleLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.Reserved;
            titleLayout.LayoutParam.Align = Aligns.BottomLeft;
            titleLayout.LayoutParam.Padding.Right = 1;
            titleLayout.UpdateLayout();
            mainImageBox.Attach(titleLayout);

            // Starts at 20 by 3 units; UpdateView later stretches the width to match the tile.
            title = new TextBox("C_TextBoxSingleLine_01")
            {
                UnitSize = new UnitSize(20, 3),
                TextWeight = "QuavilorOneUI_600",
                PointSize = 12,
                ThemeTextColorChip = "CC_Basic170",
                HorizontalAlign = HorizontalAlignment.End,
                VerticalAlign = VerticalAlignment.Center
            };
            // Touch and tap are turned off on the caption so it handles no input of its own.
            title.InputEnabler["Touch"] = false;
            title.InputEnabler["Tap"] = false;

            titleLayout.Add(title);

            // UpdateView needs both title and titleLayout, so it runs only after both are built.
            UpdateView(entity);
        }

        public static ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
        {
            FSLogger.Debug("Alloc : " + instanceId + " " + CLASS_ID);
            return new VPLauncherADView(parent, CLASS_ID, instanceId);
        }

        public override void Update(Entity entity)
        {
            base.Update(entity);
            UpdateView(entity);
        }

        public override void OnFocused(bool notifyEvent = true)
        {
            base.OnFocused(notifyEvent);
            // The caption is hidden while focused; OnUnfocused shows it again.
            titleLayout.Hide();
        }

        public override void OnUnfocused(bool selected = false, bool notifyEvent = true)
        {
            base.OnUnfocused(selected, notifyEvent);
            titleLayout.Show();
        }

        public override void Destroy()
        {
            // Children are released before base.Destroy, and title before the layout that contains
            // it.
            EraseUtil.DisposeAndEraseComponent(ref title);
            EraseUtil.DisposeAndEraseLayout(ref titleLayout);
            base.Destroy();
        }

        private void UpdateView(Entity entity)
        {
            UIData uiData = GetUIData(entity);
            HomeExtension homeExtension = GetHomeExtension(uiData);

            // A null extension and a blank displayText both take the else branch.
            if (!string.IsNullOrWhiteSpace(homeExtension?.displayText))
            {
                title.Text = homeExtension.displayText;
                title.UpdateLayout();
            }
            else
            {
                // Clearing the text keeps a caption from earlier data from lingering when the new
                // entity has none.
                title.Text = string.Empty;
                titleLayout.Hide();
            }

            // Whatever the branch above did, visibility is finally set by focus: hidden when
            // focused, shown otherwise.
            if (Focused)
                titleLayout.Hide();
            else
                titleLayout.Show();

            // The caption width follows the tile's viewSize, and the layout is recomputed only
            // when the width changed. For example, a 40-unit-wide tile turns the initial width of
            // 20 into 40 with one layout pass; an unchanged width causes none.
            if (title.UnitSizeWidth != viewSize.Width)
            {
                title.UnitSizeWidth = viewSize.Width;
                titleLayout.UpdateLayout();
            }
        }

        public override string Doxygen()
        {
            return DOXYGEN;
        }
    }
}
