using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.ViewPlugin.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{
  public class MenuItemData
  {
    public String Title { get; set; }

    public String TitleImage { get; set; }

    /// <summary>
    /// Depth starts at 1 for a top-level item.
    /// </summary>
    public int MenuDepth { get; set; } = 1;

    /// <summary>
    /// True by default, so selecting an item opens the next depth unless this is cleared.
    /// </summary>
    public bool LaunchNextDepth { get; set; } = true;

    public MenuItemState State { get; set; } = MenuItemState.None;
    public enum MenuItemState
    {
      None = 0,
      Disconnected = 1,
      Connected = 2,
      Connecting = 3,
    }

    /// <summary>
    /// Items start disabled and hidden and must be set on explicitly.
    /// </summary>
    public bool Enable { get; set; } = false;

    public bool Visible { get; set; } = false;

    public bool IsShowLoading { get; set; } = false;

    public int SelectLoadingTime { get; set; } = 0;

    /// <summary>
    /// Property names follow snake_case, matching the keys of the JSON they map.
    /// </summary>
    private class MenuItemExtension
    {
      public string focused_icon { get; set; }
      public int menu_state { get; set; }
    }

    public delegate void DelegateMenuNoParam();
    public DelegateMenuNoParam Selected;
    public DelegateMenuNoParam Show;
    public DelegateMenuNoParam Hide;

    /// <summary>
    /// A menu item of an entity in this process: selecting it selects the item.
    /// </summary>
    public MenuItemData(MenuItem item)
    {
      Title = item.Title;
      TitleImage = item.TitleImage;
      Enable = item.Enable;
      Visible = item.Visible;
      SelectLoadingTime = item.SelectLoadingTime;
      Selected = item.OnSelected;
    }

    /// <summary>
    /// A menu item of an entity of a business process (its UID and BPID): selecting it sends the component's menu
    /// index to that process.
    /// </summary>
    public MenuItemData(MenuItem item, string componentID, string UID, string BPID, int itemTag) : this(item)
    {
      Selected = () => Singleton<IPCManager>.GetInstance().SendOnMenuSelected(UID, BPID, componentID, itemTag.ToString());
    }
  }
}
