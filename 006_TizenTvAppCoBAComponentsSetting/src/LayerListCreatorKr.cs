using System.Collections.Generic;
using Tizen.Tv.App.CoBA.Components.Setting;
using Tizen.TV.Service.CoBA.Common;


namespace Tizen.Tv.App.CoBA.Components.Setting;

/// <summary>
/// Creates a layout classLayouts
/// </summary>
public sealed class LayerListCreatorKr : LayerListCreator
{
    /// <summary>
    /// Gets layer creator component list.
    /// </summary>
    /// <returns> component list </returns>
    public override List<string> ComponentList()
    {
        FSLogger.DebugC("LayerListCreatorKr start");

        List<string> lRetList = new List<string>();

        AddPrefixComponent(lRetList);

        // Network
        AddBTNetwork(lRetList, false);

        lRetList.Add(LayerListCreator.MULTIVIEW_CLASS_ID);
        // Picture
        lRetList.Add(CompSettingSleepTimer.CLASS_ID);
        AddGameMode(lRetList);
        // PictureSize is specific to this region's list compared with the Us and Cn lists.
        lRetList.Add(CompSettingPictureSize.CLASS_ID);

        // Energy Saving
        lRetList.Add(CompSettingEnergySavingSolution.CLASS_ID);

        // General
        lRetList.Add(CompSettingAuraCast.CLASS_ID);
        AddSupport(lRetList);

        // Home Experience
        lRetList.Add(CompSettingStoreDemo.CLASS_ID);

        return lRetList;
    }
}
