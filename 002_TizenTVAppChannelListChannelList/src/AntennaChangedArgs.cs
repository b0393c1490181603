/*
 * Carries a TV mode value to event handlers; the constructor stores it in a publicly settable
 * property.
 */
using Tizen.TV.UIFW;

namespace Tizen.TV.App.ChannelList.ChannelList
{
  public class AntennaChangedArgs : global::System.EventArgs
  {
    public AntennaChangedArgs(Broadcast.TVService.Types.TvMode _tvmode)
    {
      tvMode = _tvmode;
    }

    public Broadcast.TVService.Types.TvMode tvMode
    {
      get;
      set;
    }
  }
}
