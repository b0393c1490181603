namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    internal static class TypeDef
    {
        /// <summary>What a KPI process event asks of the KPI log.</summary>
        public enum KPIEvents
        {
            /// <summary>The pending KPI entries are dropped.</summary>
            REMOVE,
        }
    }
}
