using System.Collections.Generic;
using Tizen.Tv.App.CoBA.Components.Setting;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.Tv.App.CoBA.Components.Setting;

/// <summary>
/// Creates a layout classLayouts
/// </summary>
public sealed class LayerListCreatorCn : LayerListCreator
{
    /// <summary>
    /// Gets layer creator component list.
    /// </summary>
    /// <returns> component list </returns>
    public override List<string> ComponentList()
    {
        FSLogger.DebugC("LayerListCreatorCn start");
        var lRetList = new List<string>();

        // The shared block comes first; AddBTNetwork(false) must follow so the back half of the
        // pair is placed after it.
        AddPrefixComponent(lRetList);

        // Network
        AddBTNetwork(lRetList, false);
        // Unlike other regions, PIP, subtitle and caption items are not added here.
        lRetList.Add(LayerListCreator.MULTIVIEW_CLASS_ID);
        // Picture
        lRetList.Add(CompSettingSleepTimer.CLASS_ID);
        AddGameMode(lRetList);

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
