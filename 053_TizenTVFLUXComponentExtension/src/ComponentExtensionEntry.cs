namespace Tizen.TV.FLUX.Component.Extension
{
    /// <summary>
    /// Start of the component extension: registers its presets (the scroll views' and the basic banner's) with
    /// the component presets, so the lists made by those keys get their element trees.
    /// </summary>
    public static class ComponentExtensionEntry
    {
        public static void Initialize()
        {
            FluxExLogger.InfoP("RegisterPreset");
            PresetManager.RegisterPreset("C_NScrollViewH_01", typeof(CNScrollViewH01));
            PresetManager.RegisterPreset("C_NScrollViewV_01", typeof(CNScrollViewV01));
            PresetManager.RegisterPreset("P_NBasicBanner_01", typeof(PNBasicBanner01));
        }
    }
}
