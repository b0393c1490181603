using Tizen.TV.Service.CoBA.BPI.Library;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    /// <summary>The other half of CoBAImpl (Event.Listener.cs): its timers are the presentation's.</summary>
    public partial class CoBAImpl
    {
        public override CSTimer GetTimer(uint ms)
        {
            return new CSTimerImpl(ms);
        }
    }
}
