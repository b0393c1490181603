/*
 * Builds and maintains a banner view plugin: a background image frame that holds a centered
 * title-and-subtitle column and a bottom gradient strip, sized from one set of landscape constants
 * and one set of portrait constants. Create builds the view tree under the supplied FluxView and
 * ends by calling UpdateView. Update calls UpdateView again for a new entity. UpdateView reads the
 * entity's UI JSON, resizes the views when the orientation changes, resolves a local image path
 * through the ResourceManager and hands it to UpdateImage. UpdateImage shows or clears the images
 * according to the flag that UpdateDummyResource sets.
 */
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.ViewPlugin;
using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;
using FSLog = Tizen.TV.Service.CoBA.Common.FSLogger;
using Tizen.NUI;

namespace Tizen.TV.Service.ViewPlugin
{
  internal class VPTopBannerBase : ViewPluginBase
  {
    /// <summary>
    /// Identifier that Alloc passes to the constructor as the class id.
    /// </summary>
    public static readonly string CLASS_ID = "VPTopBannerBase";
    protected Layout bgFrame = null;
    protected Layout textLayout = null;
    protected Layout bottomGradientLayout = null; // for rotate transition
    protected ImageBox bottomGradient = null;
    protected TextBox title = null;
    protected TextBox subtitle = null;
    /// <summary>
    /// Landscape total size, 228x60. It is virtual so a derived banner can change it, but the
    /// portrait size below is fixed whatever this returns.
    /// </summary>
    protected virtual UnitSize TotalSize { get => new UnitSize(228, 60); }
    /// <summary>
    /// Starts false, so on the first UpdateSize call nothing is resized unless PortraitMode is
    /// already true; until then the landscape sizes set in Create stay in force.
    /// </summary>
    private bool currentPortraitMode = false;
    protected readonly UnitSize titleSize = new UnitSize(182, 22);
    protected readonly UnitSize subtitleSize = new UnitSize(182, 12);
    protected readonly UnitSize bottomGradientSize = new UnitSize(228, 12);
    private readonly int textTopPadding = 12;
    private readonly int titlePointSize = Tizen.TV.FLUX.Component.Constant.T60;
    private readonly int subtitlePointSize = Tizen.TV.FLUX.Component.Constant.T28;
    /// <summary>
    /// Portrait counterparts of the landscape sizes, padding and point sizes, chosen by UpdateSize
    /// when PortraitMode is true.
    /// </summary>
    private readonly UnitSize totalSize_Portrait = new UnitSize(123, 33);
    private readonly UnitSize bottomGradientSize_Portrait = new UnitSize(123, 7);
    private readonly UnitSize titleSize_Portrait = new UnitSize(98, 14);
    private readonly UnitSize subtitleSize_Portrait = new UnitSize(98, 8);
    private readonly int textTopPadding_Portrait = 4;
    private readonly int titlePointSize_Portrait = Tizen.TV.FLUX.Component.Constant.T32;
    private readonly int subtitlePointSize_Portrait = Tizen.TV.FLUX.Component.Constant.T16;
    private ResourceManager rmInstance = null;

    /// <summary>
    /// Starts true, so no background or gradient image is applied until UpdateDummyResource(false)
    /// is called.
    /// </summary>
    private bool isDummy = true;
    /// <summary>
    /// Local background path last resolved by UpdateView; it is applied only while isDummy is
    /// false.
    /// </summary>
    private string imagePath = null;

    public VPTopBannerBase(ViewPluginBase parent, string classId, string instanceId)
        : base(parent, classId, instanceId)
    {
      FSLog.DebugC("");
      rmInstance = ResourceManager.GetInstance();
    }

    /// <summary>
    /// Factory that builds the plugin with CLASS_ID as its class id.
    /// </summary>
    public static ViewPluginBase Alloc(ViewPluginBase parent, string instanceId)
    {
      FSLog.DebugC("Alloc : %s1 %s2", instanceId, CLASS_ID);
      return new VPTopBannerBase(parent, CLASS_ID, instanceId);
    }

    public override void Create(FluxView myView, Tizen.TV.Service.CoBA.BPI.Entity entity)
    {
      FSLog.DebugC("Create: %s1 - %s2", base.ClassID, base.InstanceID);
      base.Create(myView, entity);
      this.UpdateByRotation = true;

      // create item background
      bgFrame = new Layout(LayoutTypes.Absolute)
      {
        UnitSize = TotalSize,
        PositionUsesPivotPoint = true
      };
      // The frame fills its parent, and its UnitSize starts at TotalSize until UpdateSize swaps in
      // the portrait size.
      bgFrame.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
      bgFrame.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
      myView.Add(bgFrame);

      // create text layout
      this.textLayout = new Layout(LayoutTypes.FlexV)
      {
        Name = "bottomGradientLayout",
        UnitSize = TotalSize
      };
      // A top-centered column with zero gap, so the subtitle sits directly under the title,
      // textTopPadding (12 landscape, 4 portrait) below the frame's top.
      this.textLayout.LayoutParam.Align = Aligns.TopCenter;
      this.textLayout.LayoutParam.Padding.Top = textTopPadding;
      this.textLayout.LayoutParam.ItemGap = 0;
      this.textLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
      this.textLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
      bgFrame.Add(this.textLayout);

      // create title textbox
      this.title = new TextBox("C_TextBoxMultiLine_01")
      {
        UnitSize = titleSize,
        ThemeTextColorChip = "CC_Basic1100",
        TextWeight = "QuavilorOneUI_200",
        PointSize = titlePointSize,
        HorizontalAlign = HorizontalAlignment.Center,
        VerticalAlign = VerticalAlignment.Bottom
      };

      this.title.InputEnabler["Touch"] = false;
      this.title.InputEnabler["Tap"] = false;

      this.textLayout.Add(this.title);

      // create sub_title textbox
      this.subtitle = new TextBox("C_TextBoxMultiLine_01")
      {
        UnitSize = subtitleSize,
        ThemeTextColorChip = "CC_Basic1100",
        TextWeight = "QuavilorOneUI_400",
        PointSize = subtitlePointSize,
        HorizontalAlign = HorizontalAlignment.Center
      };

      this.subtitle.InputEnabler["Touch"] = false;
      this.subtitle.InputEnabler["Tap"] = false;

      this.textLayout.Add(this.subtitle);



      // create bottom gradient layout for rotate transition
      this.bottomGradientLayout = new Layout(LayoutTypes.Absolute)
      {
        Name = "bottomGradientLayout",
        UnitSize = TotalSize
      };
      // A separate absolute layout pinned to the bottom-left of the frame carries the gradient, so
      // the strip stays at the bottom whatever the text column does.
      this.bottomGradientLayout.LayoutParam.Align = Aligns.BottomLeft;
      this.bottomGradientLayout.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;
      this.bottomGradientLayout.LayoutParam.HeightResizePolicy = ResizePolicyTypes.FillToParent;
      bgFrame.Add(this.bottomGradientLayout);

      // create bottom gradient
      this.bottomGradient = new ImageBox()
      {
        UnitSize = bottomGradientSize
      };

      this.bottomGradient.InputEnabler["Touch"] = false;
      this.bottomGradient.InputEnabler["Tap"] = false;
      // Only the width is set to fill the parent; the strip keeps the height from
      // bottomGradientSize (12 landscape, 7 portrait).
      this.bottomGradient.LayoutParam.WidthResizePolicy = ResizePolicyTypes.FillToParent;


      this.bottomGradientLayout.Add(this.bottomGradient);
      this.bottomGradientLayout.UpdateLayout();

      // Called last because UpdateView and UpdateImage use bgFrame, title, subtitle and
      // bottomGradient, which must already exist.
      UpdateView(entity);
    }

    /// <summary>
    /// Applies sizes only when PortraitMode differs from the cached mode. For example, if
    /// PortraitMode turns true, the view and frame become 123x33, the title 98x14, the subtitle
    /// 98x8 and the top padding 4. Later calls in the same mode do nothing, and a return to
    /// landscape restores TotalSize, 182x22, 182x12 and 12.
    /// </summary>
    private void UpdateSize()
    {
      if (this.currentPortraitMode != PortraitMode)
      {
        this.currentPortraitMode = PortraitMode;
        this.MyFluxView.UnitSize = this.currentPortraitMode ? this.totalSize_Portrait : TotalSize;
        this.bgFrame.UnitSize = this.currentPortraitMode ? this.totalSize_Portrait : TotalSize;
        this.textLayout.LayoutParam.Padding.Top = this.currentPortraitMode ? this.textTopPadding_Portrait : this.textTopPadding;
        this.title.UnitSize = this.currentPortraitMode ? this.titleSize_Portrait : this.titleSize;
        this.title.PointSize = this.currentPortraitMode ? this.titlePointSize_Portrait : this.titlePointSize; 
        this.subtitle.UnitSize = this.currentPortraitMode ? this.subtitleSize_Portrait : this.subtitleSize;
        this.subtitle.PointSize = this.currentPortraitMode ? this.subtitlePointSize_Portrait : this.subtitlePointSize; 
        this.bottomGradient.UnitSize = this.currentPortraitMode ? this.bottomGradientSize_Portrait : this.bottomGradientSize;
        // The text column is laid out before the frame that contains it, so the frame's layout
        // runs after the new sizes and padding are in place.
        this.textLayout.UpdateLayout();
        this.bgFrame.UpdateLayout();
      }
    }

    public override void Destroy()
    {
      FSLog.DebugC("Destroy %s1 - %s2", base.ClassID, base.InstanceID);
      // Each view is disposed through its field reference before base.Destroy runs the shared
      // teardown.
      EraseUtil.DisposeAndErase<Layout>(ref this.bottomGradientLayout);
      EraseUtil.DisposeAndErase<ImageBox>(ref this.bottomGradient);
      EraseUtil.DisposeAndErase<TextBox>(ref this.title);
      EraseUtil.DisposeAndErase<TextBox>(ref this.subtitle);
      EraseUtil.DisposeAndErase<Layout>(ref this.textLayout);
      EraseUtil.DisposeAndErase<Layout>(ref this.bgFrame);


      base.Destroy();
    }

    public override void OnFocused(bool notifyEvent = true)
    {
      FSLog.DebugC("OnFocused %s1 - %s2", base.ClassID, base.InstanceID);
      base.OnFocused(notifyEvent);
    }

    public override void OnUnfocused(bool selected = false, bool notifyEvent = true)
    {
      FSLog.DebugC("OnUnfocused %s1 - %s2", base.ClassID, base.InstanceID);
      base.OnUnfocused(selected, notifyEvent);
    }

    public override void Update(Tizen.TV.Service.CoBA.BPI.Entity entity)
    {
      FSLog.DebugC("Update %s1 - %s2", base.ClassID, base.InstanceID);
      base.Update(entity);
      UpdateView(entity);
    }

    private void UpdateView(Tizen.TV.Service.CoBA.BPI.Entity entity)
    {
      // The UI JSON supplies four keys: focused_icon, unfocused_icon, title and subtitle.
      JsonMap ui = new JsonMap();
      ui.Parse(entity.CurrentElement.UIJson);

      string focusedImageUrl = ui.GetValueStr(ui.GetNode("focused_icon"));
      string unfocusedImageUrl = ui.GetValueStr(ui.GetNode("unfocused_icon"));

      // Resizing comes before the image and text updates, so they are applied to views that
      // already match the current orientation.
      UpdateSize();
      NoScale = true;

      string sFilePath, fcFilePath;
      // Both icon URLs are resolved to local paths, but only the first output is kept, as the
      // frame's background image.
      this.rmInstance.GetLocalPath(entity, focusedImageUrl, unfocusedImageUrl, out sFilePath, out fcFilePath);
      this.imagePath = sFilePath;
      UpdateImage();

      title.Text = ui.GetValueStr(ui.GetNode("title"));
      // The title is hidden when it is null, empty or whitespace-only; hidden, it still keeps its
      // place above the subtitle.
      if (string.IsNullOrWhiteSpace(title.Text))
        this.title.Hide();
      else
        this.title.Show();
      // Layout is refreshed after each visibility change.
      this.title.UpdateLayout();
      subtitle.Text = ui.GetValueStr(ui.GetNode("subtitle"));
      if (string.IsNullOrWhiteSpace(subtitle.Text))
        this.subtitle.Hide();
      else
        this.subtitle.Show();
      this.subtitle.UpdateLayout();

      // In right-to-left UI the frame is anchored by its top-right corner to the parent's
      // top-right, so it lines up from the right edge; otherwise it is anchored top-left.
      if (SystemProperty.Instance.UIDirection == UIDirection.RTL)
      {
        bgFrame.PivotPoint = Tizen.NUI.PivotPoint.TopRight;
        bgFrame.ParentOrigin = Tizen.NUI.ParentOrigin.TopRight;
      }
      else
      {
        bgFrame.PivotPoint = Tizen.NUI.PivotPoint.TopLeft;
        bgFrame.ParentOrigin = Tizen.NUI.ParentOrigin.TopLeft;
      }

      bgFrame.UpdateLayout();
      ui.Dispose();
    }


    /// <summary>
    /// Stores the flag and reapplies images at once. UpdateImage uses bgFrame and bottomGradient,
    /// so this relies on Create having run first.
    /// </summary>
    public override void UpdateDummyResource(bool isDummy)
    {
      base.UpdateDummyResource(isDummy);
      this.isDummy = isDummy;
      UpdateImage();
    }

    /// <summary>
    /// Each property is compared before it is assigned, so an unchanged value is not set again. In
    /// dummy mode both images are cleared to null; otherwise the frame gets imagePath and the strip
    /// gets the fixed gradient resource.
    /// </summary>
    private void UpdateImage()
    {
      if (this.isDummy)
      {
        if (this.bgFrame.BackgroundImage != null)
        {
          this.bgFrame.BackgroundImage = null;
        }

        if (this.bottomGradient.ResourceUrl != null)
        {
          this.bottomGradient.ResourceUrl = null;
        }
      }
      else
      {
        if (this.bgFrame.BackgroundImage != this.imagePath)
        {
          this.bgFrame.BackgroundImage = this.imagePath;
        }

        if (this.bottomGradient.ResourceUrl != VPGUIDef.TOPBANNER_BOTTOM_GRADIENT)
        {
          this.bottomGradient.ResourceUrl = VPGUIDef.TOPBANNER_BOTTOM_GRADIENT;
        }
      }
    }

    /// <summary>
    /// Reports the view's current size, which UpdateSize sets to 123x33 in portrait and to
    /// TotalSize after a switch back to landscape.
    /// </summary>
    public override UnitSize UnfocusedUnitSize()
    {
      return MyFluxView.UnitSize;
    }

    public override string Doxygen()
    {
      return @"";
    }

  }
}
