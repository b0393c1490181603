namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    /// <summary>The quick settings' usage log (KPI): a tile selected is logged with its entity id.</summary>
    internal class KPIHelper
    {
        private static readonly KPIHelper instance = new KPIHelper();
        public static KPIHelper Instance => instance;

        public void OnSelectSettingBtn(EntityData data)
        {
            CommLogger.Info($"[KPI] select setting: {data?.entity?.ID}, {data?.currentData?.title}");
        }
    }
}
