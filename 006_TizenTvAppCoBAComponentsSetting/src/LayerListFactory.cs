using Tizen.Tv.App.CoBA.Components.Setting;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.System.Config;


namespace Tizen.Tv.App.CoBA.Components.Setting;

/// <summary>
/// Factory that creates LayerList instance
/// </summary>
public sealed class LayerListFactory
{
    /// <summary>
    /// Create LayerList instance per layer
    /// </summary>
    /// <returns>Layout objects</returns>
    public LayerListCreator LayerListCreatorInstance()
    {
        // The emulator is checked before the region key, so the region setting is never read on
        // the SDK emulator.
        if (FSSystemProperty.IsSdkEmulator)
        {
            return new LayerListCreatorEmulator();
        }

        return LayerListCreatorTvInstance();
    }

    /// <summary>
    /// LayerListCreator Instance(TV Mode)
    /// </summary>
    /// <returns>LayerListCreator object</returns>
    private LayerListCreator LayerListCreatorTvInstance()
    {
        FSLogger.DebugC("TV Layout");

        switch (GetLayerType())
        {
            case LayerType.Us: return new LayerListCreatorUs();
            case LayerType.Eu: return new LayerListCreatorEu();
            case LayerType.Kr: return new LayerListCreatorKr();
            case LayerType.Emerging: return new LayerListCreatorEmerging();
            case LayerType.Cn: return new LayerListCreatorCn();
            // Any value outside 0–4 falls back to the Us list.
            default: return new LayerListCreatorUs();
        }		
    }

    /// <summary>
    /// Gets the type of layer.
    /// </summary>
    /// <returns>Layer type</returns>
    private LayerType GetLayerType()
    {
        int settingType = system_info.GetCustomInt("com.quavilor/featureconf/eden_quick_setting");
        // The int is cast straight to the enum, so a negative or out-of-range value only lands in
        // the switch's default branch.
        LayerType layerType = (LayerType)settingType;
        FSLogger.ErrorC("settingType: %d1 /layerType: %s1", settingType, FSLogger.GetEnumName(layerType));

        return layerType;
    }

    /// <summary>
    /// Layer type
    /// </summary>
    private enum LayerType : uint
    {
        /// <summary>
        /// The numbering must match the region key: 0 is Us, 1 Eu, 2 Kr, 3 Emerging, 4 Cn.
        /// Inserting a new member in the middle would shift the mapping.
        /// </summary>
        Us = 0,
        Eu,
        Kr,
        Emerging,
        Cn,
    }

}
