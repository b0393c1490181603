/*
 * Shows the focus stroke image chosen by a corner-radius size type, and reloads the image whenever
 * that type changes.
 */
using System.Text;
using Tizen.TV.UIFW.UIConfig;

namespace Tizen.TV.FLUX.Component;

internal class StrokeView : ImageBox
{
  public StrokeView(UnitCornerRadiusSizeTypes cornerRadiusUnitSizeType)
  {
    ReleasePolicyType = ReleasePolicyTypes.Destroyed;
    cornerRadiusType = cornerRadiusUnitSizeType;
    // Called directly rather than through the setter, whose equality check would skip loading when
    // the argument equals the field's default.
    UpdateResource(cornerRadiusUnitSizeType);
  }

  public UnitCornerRadiusSizeTypes CornerRadiusType
  {
    get => cornerRadiusType;
    set
    {
      if (value == cornerRadiusType) return;
      cornerRadiusType = value;
      UpdateResource(cornerRadiusType);
    }
  }

  private UnitCornerRadiusSizeTypes cornerRadiusType = Constant.CORNER_RADIUS_DEFAULT_TYPE;

  private void UpdateResource(UnitCornerRadiusSizeTypes cornerRadiusUnitSize)
  {
    var resourceStringBuilder = new StringBuilder();
    // If GetUnitCornerRadiusSize returned 2, the file name would be
    // i_focus_stroke_tile_2unit.9.webp before GetCommonResourcePath turns it into a path.
    resourceStringBuilder.AppendFormat("i_focus_stroke_tile_{0}unit.9.webp", Utility.GetUnitCornerRadiusSize(cornerRadiusUnitSize));
    ResourceUrl = ResourceUtility.GetCommonResourcePath(resourceStringBuilder.ToString());
  }
}
