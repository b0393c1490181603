// Stand-in for the OS push service client (Tizen.Messaging.Push): no push server reaches this TV, so a message for an
// app is a file put in its push folder on this machine.
using System;
using System.IO;
using Tizen.Applications;

namespace Tizen.Messaging.Push
{
    /// <summary>
    /// While connected, each file in the app's push folder (push/APP_ID in the run folder, TV_RUN_DIR) is one message:
    /// its text is delivered on the main loop to NotificationReceived, oldest first, and the file is deleted (a name
    /// starting with a dot is skipped: a sender writes it so, then renames it).
    /// </summary>
    public static class PushClient
    {
        private const int PollMs = 200;
        private static int timer;
        private static string folder;

        public static event EventHandler<PushMessageEventArgs> NotificationReceived;

        /// <summary>Connects the app to the push service; IOException when its push folder can't be made.</summary>
        public static void PushServiceConnect(string appId)
        {
            folder = RunFolder.PathOf(Path.Combine("push", appId));
            Directory.CreateDirectory(folder);
            PushServiceDisconnect();
            timer = MainLoop.AddTimer(PollMs, Deliver);
            Log.Info("Push", "connected " + appId + ": " + folder);
        }

        public static void PushServiceDisconnect()
        {
            if (timer != 0)
            {
                MainLoop.RemoveTimer(timer);
                timer = 0;
            }
        }

        private static bool Deliver()
        {
            string[] files;
            try
            {
                files = Directory.GetFiles(folder);
            }
            catch (IOException)
            {
                return true;
            }
            Array.Sort(files, (a, b) => File.GetLastWriteTimeUtc(a).CompareTo(File.GetLastWriteTimeUtc(b)));
            foreach (string file in files)
            {
                if (Path.GetFileName(file).StartsWith("."))
                {
                    continue;
                }
                string message;
                try
                {
                    message = File.ReadAllText(file);
                    File.Delete(file);
                }
                catch (IOException)
                {
                    continue;
                }
                Log.Info("Push", "message " + Path.GetFileName(file));
                NotificationReceived?.Invoke(null, new PushMessageEventArgs(message));
            }
            return timer != 0;
        }
    }

    /// <summary>A push message: the data its sender gave.</summary>
    public class PushMessageEventArgs : EventArgs
    {
        internal PushMessageEventArgs(string appData)
        {
            AppData = appData;
        }

        public string AppData { get; }
    }
}
