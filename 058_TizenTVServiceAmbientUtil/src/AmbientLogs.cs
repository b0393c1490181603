using System;

namespace Tizen.TV.Service.Ambient.Util
{
    /// <summary>Logs of the ambient apps; each is a delegate so callers may pass it on or Invoke it.</summary>
    public static class SerialLog
    {
        public static readonly Action<string> E = message => Tizen.Log.Error("AmbientApp", message);
    }

    public static class HWLog
    {
        public static readonly Action<string> H = message => Tizen.Log.Info("AmbientApp", message);
    }

    public static class StandardLog
    {
        public static readonly Action<string> I = message => Tizen.Log.Info("AmbientApp", message);
    }
}
