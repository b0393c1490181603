using PanelKeyApp.Core.Infrastructures;

namespace PanelKeyApp.TizenTV.Infrastructures
{
    /// <summary>
    /// The source manager of a signage set. No file shows how its sources differ from a TV's, so it
    /// switches them as the TV's source manager does.
    /// </summary>
    public class TizenEPSourceManager : TizenTVSourceManager
    {
        public TizenEPSourceManager(ILogger logger) : base(logger)
        {
        }
    }
}
