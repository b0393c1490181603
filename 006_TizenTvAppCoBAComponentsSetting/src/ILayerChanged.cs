namespace Tizen.Tv.App.CoBA.Components.Setting
{
    /// <summary>Hears the setting layer's order change (CompSettingListManager).</summary>
    public interface ILayerChanged
    {
        void OnOrderChanged();
    }
}
