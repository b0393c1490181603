using System.Collections.Generic;
using Tizen.Tv.App.CoBA.Components.Setting;

namespace Tizen.Tv.App.CoBA.Components.Setting;

/// <summary>
   /// Creates a layout classLayouts
   /// </summary>
public sealed class LayerListCreatorEmulator : LayerListCreator
{
    /// <summary>
    /// Gets layer creator component list.
    /// </summary>
    /// <returns> component list </returns>
    public override List<string> ComponentList()
    {
        // The emulator list skips AddPrefixComponent and all device checks, so every item here is
        // added unconditionally.
        List<string> retList = new List<string>();

        retList.Add(CompSettingSoundOutput.CLASS_ID);
        retList.Add(CompSettingCaption.CLASS_ID);
        retList.Add(CompSettingSleepTimer.CLASS_ID);
        retList.Add(CompSettingAudioFormat.CLASS_ID);
        retList.Add(CompSettingStoreDemo.CLASS_ID);

        return retList;
    }
}
