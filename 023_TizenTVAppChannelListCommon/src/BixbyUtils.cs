using Tizen.Bixby;

namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// Reads the parameters of a voice assistant request
    /// </summary>
    public static class BixbyUtils
    {
        public static void PrintArgs(ActionRequestEventArgs e)
        {
            if (e?.Parameters == null)
            {
                Logger.Debug("bixby: no parameters");
                return;
            }
            foreach (string key in e.Parameters.Keys)
            {
                Logger.Debug($"bixby: {key}={GetBixbyParam(e, key)}");
            }
        }

        /// <summary>
        /// The text of a parameter, null when the request has none of that name
        /// </summary>
        public static string GetBixbyParam(ActionRequestEventArgs e, string name)
        {
            if (e?.Parameters != null && e.Parameters.TryGetItem(name, out string value))
            {
                return value;
            }
            return null;
        }
    }

    /// <summary>
    /// One voice assistant action of an app
    /// </summary>
    public abstract class BixbyCommandBase
    {
        public abstract void Execute(ActionRequestEventArgs e);
    }
}
