using System.Globalization;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.Service.ViewPlugin
{
    /// <summary>The TV service's signals with their data: the preview's source checked again, or its lock.</summary>
    partial class HomeVideoController
    {
        public void OnTvsSignalReceivedWithSignalData(SignalType signal, Profile profile, ushort screenid, SignalData signaldata)
        {
            FSLogger.DebugC("[%s1] %s2 (focus:%s3)", FSLogger.GetEnumName(signal), tileName, isFocused ? "T" : "F");
            switch (signal)
            {
                case SignalType.Source:
                    // The signal's data carries the source the TV changed to.
                    if (GetSourceTypeFromSignalData(signal, ((int)signaldata.ll).ToString(CultureInfo.InvariantCulture), out Source source))
                    {
                        CheckSourceState(source);
                    }
                    break;
                case SignalType.LockState:
                    CheckChannelIsLocked();
                    break;
                case SignalType.PowerOn:
                case SignalType.ResolutionChanged:
                case SignalType.Autotune:
                    CheckSourceState();
                    break;
            }
        }
    }
}
