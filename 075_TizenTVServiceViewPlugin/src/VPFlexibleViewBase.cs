using System;

using Tizen.NUI;
using Tizen.NUI.Text;
using Tizen.NUI.BaseComponents;

using Tizen.TV.Service.ViewPlugin.Common;
using Tizen.TV.Service.ViewPlugin.Page;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.FLUX;

namespace Tizen.TV.Service.ViewPlugin
{
  /// <summary>
  /// This class is container class of ViewPlugin
  /// </summary>
  internal class VPFlexibleViewBase : VPViewBase
  {
    /// <summary>
    /// Value is "VPFlexibleViewBase"
    /// </summary>
    public static readonly string CLASS_ID = "VPFlexibleViewBase";
    /// <summary>
    /// Value is "Base"
    /// </summary>
    public static readonly string DOXYGEN = "Base";

    /// <summary>
    /// Starts at 26 by 26 and is overwritten by CalculateImageSize; the fallback branch scales from
    /// whatever height was kept last.
    /// </summary>
    protected UnitSize viewSize = new UnitSize(26, 26);

    /// <summary>
    /// Constructor
    /// </summary>
    public VPFlexibleViewBase(ViewPluginBase parent, string classId, string instanceId): base(parent, classId, instanceId)
    {
      FSLogger.DebugC("");
    }

      /// <summary>
      /// Get description about this view plugin
      /// </summary>
      /// <returns>Doxygen string</returns>
    public override string Doxygen()
    {
      return DOXYGEN;
    }

    /// <summary>
    /// Update Size about image size
    /// </summary>
    public virtual UnitSize CalculateImageSize(string imagePath)
    {
      // A zero height means the image size is unknown, and it takes the square or keep-last branch
      // below.
      SizeManager.GetInstance().GetImageSize(imagePath, out int width, out int height);
      if(height != 0)
      {
        if(ParentHeight > 0)
        {
          // The width is rounded up so the tile never cuts off the image: a 1920 by 1080 image at
          // parent height 9 gives 1920 × 9 / 1080 = 16, and 1000 by 1080 gives 8.33, which becomes
          // 9.
          viewSize = new UnitSize((int)Math.Ceiling((double)width * ParentHeight / height), ParentHeight);
        }
        else
        {
          // Integer division here rounds down, unlike the parent-height path: 1920 by 1080 at
          // height 26 gives 46.
          viewSize = new UnitSize(width * viewSize.Height / height, viewSize.Height);
        }
      }
      else
      {
        // With no known image size, the tile is square at the parent height; with no parent height
        // either, the last size is kept.
        if(ParentHeight > 0)
        {
          viewSize = new UnitSize(ParentHeight, ParentHeight);
        }
      }

      return viewSize;
    }

    internal bool IsVisible()
    {
      return this.isVisible;
    }

    internal bool IsAutoPlayTabTile(Tile tile)
    {
      // A null tile, missing UI data or missing home extension all give false.
      return GetHomeExtension(this.GetUIData(tile?.ViewPluginEntity))?.auto_play_tab ?? false;
    }
  }
}
