/*
 * Turns PIP off by writing 0 to PIP_ONOFF when it reads 1, except when the show state is
 * "partial_menu".
 */
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Page;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal static class FSVconfSetting
    {
        internal static void TurnOffPIP()
        {
            if(CurrentState.CurrentShowState != "partial_menu"){
                int pipOnOff;
                FSConfigAdapter.GetInstance().GetConfigInt(FSConfigAdapter.IntKey.PIP_ONOFF, out pipOnOff);
                FSLogger.DebugC("PipOnOff %d1", pipOnOff);
                // Only a value of 1 is overwritten; any other value is left as it is.
                if( pipOnOff == 1)
                {
                    FSConfigAdapter.GetInstance().SetConfigInt(FSConfigAdapter.IntKey.PIP_ONOFF, 0);
                }
            }
        }
    }
}
