/*
 * Static helpers shared by the channel list screens. The AV helpers share one held control:
 * ControlTvsAVSession(true) stores it and opens an exclusive session, MuteVideo and
 * SetTvsVideoInvisible act only while it is stored, and ControlTvsAVSession(false) first undoes a
 * mute recorded in avMuted, then ends the session and clears the control. GetTVYear and
 * NotifyChannelListUpdateByApp keep static results so that later calls skip the service. The
 * remaining helpers look up text with a key fallback, format event times, search lists within
 * bounds, place list options and time pickers beside a parent inside the window, and log view
 * trees or call stacks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Application.Utility;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Logger;
using Tizen.TV.Broadcast.TVService.API.Interface;
using Tizen.TV.App.ChannelList;

namespace Tizen.TV.App.ChannelList.Common
{
    public class Utils
    {
        /// <summary>
        /// Non-null exactly while this class holds an exclusive AV session; MuteVideo and
        /// SetTvsVideoInvisible use it as their guard.
        /// </summary>
        private static IAVControl maintainedAVControl = null;
        /// <summary>
        /// True only after a mute requested with unmuteOnExit set; ending the session reads it to
        /// unmute first.
        /// </summary>
        private static bool avMuted = false;
        /// <summary>
        /// Cache for GetTVYear, where -1 means the year has not been read yet.
        /// </summary>
        private static int TVYear = -1;
        /// <summary>
        /// Set once the service reports success with 1; the class never clears it, so after that
        /// the notification is never sent again.
        /// </summary>
        private static bool nofiticationOfListUpdateSend = false;

        /// <summary>
        /// Matches with "is T", so a subclass of T also counts; the first match is returned, and a
        /// fresh child is created only when none exists.
        /// </summary>
        public static T GetChildOrCreate<T>(Tizen.TV.FLUX.Component.Layout antennaContainer) where T : View, new()
        {
            T child = antennaContainer.Children.FirstOrDefault(c => c is T) as T;
            if (child == null)  /* when the number of antenna in container is different */
            {
                Logger.Debug("Adding");
                // Inserted at index 0, so this child becomes the first one and the next call finds
                // and reuses it.
                child = new();
                antennaContainer.Insert(0, child);
            }
            else
            {
                Logger.Debug("proper child is present in container");
            }
            return child;
        }

        /// <summary>
        /// Start or end Exclusive AV session depending parameter value.
        /// </summary>
        /// <param name="startStop">Controls the requested operation: true - is use to start session AV session, false - to end</param>
        public static void ControlTvsAVSession(bool startStop)
        {
            bool sessionControlled = maintainedAVControl != null; //is exclusive AV session controlled by CL
            Logger.Debug($"TVS AV session change:{sessionControlled}->{startStop}"); 
            // When the requested state already holds, nothing happens, so repeated start or stop
            // calls have no effect.
            if (sessionControlled == startStop)
            {
                //requested change has already been done, do nothing
            }
            else if (startStop)
            {
                // to start session, create session control and call StartExclusiveAVSession()
                maintainedAVControl = TVServiceAPI.Instance().CreateAVControl(Tizen.TV.Broadcast.TVService.Types.Profile.Main);
                // The return code is only logged; the control stays stored whatever the result.
                int ret = maintainedAVControl.StartExclusiveAVSession();
                Logger.Debug($"StartExclusiveAVSession, ret={ret}");
            }
            else
            {
                // to end session, unmute if muted and call EndExclusiveAVSession()
                if (avMuted)
                {
                    // The unmute must come before the control is cleared, because MuteVideo
                    // returns early once maintainedAVControl is null; passing unmuteOnExit true
                    // with mute false also resets avMuted to false.
                    Logger.Error("AV session end but video muted -> unmute");
                    MuteVideo(false, true);
                }
                int ret = maintainedAVControl.EndExclusiveAVSession();
                Logger.Debug($"EndExclusiveAVSession, ret={ret}");
                // Clearing the control marks the session as ended, so the next start request
                // creates a new control.
                maintainedAVControl = null;
            }
        }


        /// <summary>
        /// Mute or unmute video display if exclusive AVsession is active
        /// </summary>
        /// <param name="mute"></param>
        /// <param name="unmuteOnExit">Shall the video be unmuted when the exclusive AV session is ended</param>
        public static void MuteVideo(bool mute, bool unmuteOnExit=true)
        {
            Logger.Debug($"mute={mute}, avMuted={avMuted}, unmuteOnExit={unmuteOnExit}"); 

            // Without a held session the call does nothing and avMuted keeps its old value.
            bool sessionStarted = maintainedAVControl != null; 
            if (!sessionStarted)
            {
                Logger.Debug("Session is not started");
                return;
            }

            // For example, mute=true with unmuteOnExit=false gives false, so ending the session
            // leaves the video muted; any unmute gives false. The flag is set before the call and
            // does not depend on its result.
            avMuted = mute & unmuteOnExit;

            using IAVControl avControl = TVServiceAPI.Instance().CreateAVControl(Tizen.TV.Broadcast.TVService.Types.Profile.Main);
            // A separate AV control is created for this call and disposed when the method returns;
            // the service receives 1 to mute and 0 to unmute.
            int ret = avControl.MuteVideo(mute ? 1 : 0);
            Logger.Debug($"ret={ret}");
        }

        /// <summary>
        /// Set video display invisible 
        /// </summary>
        public static void SetTvsVideoInvisible()
        {
            // Same guard as MuteVideo: nothing changes unless an exclusive session is held.
            bool sessionStarted = maintainedAVControl != null; 
            if (!sessionStarted)
            {
                Logger.Debug("Session is not started");
                return;
            }
            using var videoControl = TVServiceAPI.Instance().CreateVideoControl(Tizen.TV.Broadcast.TVService.Types.Profile.Main);
            int ret = videoControl.SetXWindow(0); // 0 sets the video invisible
            Logger.Debug($"ret={ret}");
        }

        public static bool IsTempUnlockedChildLock()
        {
            // A rating utility is created per call and disposed on return; the return code is only
            // logged.
            using var ratingUtil = TVServiceAPI.Instance().CreateRatingUtil(Tizen.TV.Broadcast.TVService.Types.Profile.Main);
            bool isUnlocked = false;
            // isUnlocked starts false, so the method returns false unless the call writes true
            // into it.
            int ret = ratingUtil.FlagTempUnblockedValsalinChildLock(ref isUnlocked); /* asks TVS whether the child lock is temporarily unblocked */
            Logger.Debug($"ret={ret}, isUnlocked={isUnlocked}");

            return isUnlocked;
        }

        public static string GetTextFromSIDOrEnterSID(string SID)
        {
            // GetString returns null when no resource has this key; the key itself is then shown,
            // so "Foo" without a resource displays as "Foo".
            string data = ChannelListTextResources.TextResources.Resources.ResourceManager.GetString(SID, ChannelListTextResources.TextResources.Resources.Culture);
            if (data == null)
            {
                data = SID;
            }
            return data;
        }
        public static string GetStartAndEndTimeString(DateTime utc_startTime, DateTime utc_endTime) /* method returns formated string from 2 DateTime values - start and end of present event */
        {
            Logger.Debug("[UTC] startTime=" + utc_startTime + ", enditme=" + utc_endTime);

            // Both times are converted to local time and formatted with a 24-hour clock, so local
            // 09:05 and 10:30 give "09:05 - 10:30".
            DateTime startTime = TimeUtil.ConvertToLocalTime(utc_startTime);
            DateTime endTime = TimeUtil.ConvertToLocalTime(utc_endTime);

            Logger.Debug("[LOCAL] startTime=" + startTime + ", enditme=" + endTime);

            string timeString = startTime.ToString("HH:mm") + " - " + endTime.ToString("HH:mm");

            Logger.Debug("[ProgramTimeInfo] " + timeString);

            return timeString;
        }
        /// <summary>
        /// count acts as an exclusive end index, not a number of items; for 10 items, startIndex 3
        /// and count 5 test only indexes 3 and 4. A negative start becomes 0, count is capped at
        /// ts.Count, and -1 comes back when nothing matches or startIndex is not below count.
        /// </summary>
        public static int FindIndex<T>(IList<T> ts, int startIndex, int count, Predicate<T> match)
        {
            if (startIndex < 0)
            {
                startIndex = 0;
            }

            if (count > ts.Count)
            {
                count = ts.Count;
            }

            for (int i = startIndex; i < count; i++)
            {
                if (match(ts[i]))
                {
                    return i;
                }
            }

            Logger.Debug("not found");
            return -1;
        }
        /// <summary>
        /// Walks the tree depth first and logs every descendant with its depth; the view passed in
        /// is not logged itself.
        /// </summary>
        public static void printChildren(View v, int depth = 0)
        {
            foreach (View c in v.Children)
            {
                Logger.Debug(depth + ": " + "c = " + c + ", c.name = " + c.Name);
                printChildren(c, depth + 1);
            }
        }

        /// <summary>
        /// print the call stack for purpose of debugging
        /// </summary>
        public static void PrintCallStack()
        {
            // Frames begin with the current method and go outward toward the callers.
            global::System.Diagnostics.StackTrace st = new global::System.Diagnostics.StackTrace();
            Logger.Debug("Call stack:");
            for (int i = 0; i < st.FrameCount; i++)
            {
                global::System.Diagnostics.StackFrame sf = st.GetFrame(i);
                Logger.Debug($"{sf.GetMethod().DeclaringType}.{sf.GetMethod().Name}");
            }
            Logger.Debug("Call stack end.");
        }

        /// <summary>
        /// Only calls before a success reach the service; a result other than 1 leaves the flag
        /// false so that the next call tries again, and after a success the method returns 0.
        /// </summary>
        public static int NotifyChannelListUpdateByApp()
        {
            if (!nofiticationOfListUpdateSend)
            {
                int ret = TVSUtil.NotifyServiceListUpdateByApp();
                nofiticationOfListUpdateSend = ret == 1;
                Logger.Debug("nofiticationOfListUpdateSend = " + nofiticationOfListUpdateSend);
                return ret;
            }

            return 0;
        }
        /// <summary>
        /// Treats listOption's unit position as an offset from the parent; because it uses +=, each
        /// call shifts again, so call it once per fresh offset.
        /// </summary>
        public static void UpdateListOptionPosition(ComponentBase parent, ComponentBase listOption)
        {
            Logger.Debug("parent.ScreenPosition=[" + parent.ScreenPosition.X + ", " + parent.ScreenPosition.Y + "]");
            Logger.Debug("parent.UnitSize=[" + parent.UnitSize.Width + ", " + parent.UnitSize.Height + "]");
            Logger.Debug("before: listOption.ScreenPosition=[" + listOption.ScreenPosition.X + ", " + listOption.ScreenPosition.Y + "]");
            Logger.Debug("before: listOption.UnitPosition=[" + listOption.UnitPositionX + ", " + listOption.UnitPositionY + "]");

            listOption.UnitPositionX += DisplayMetrics.Instance.PixelToUnit((int) parent.ScreenPosition.X);
            // Adds the parent's height, so the option opens just below the parent.
            listOption.UnitPositionY += DisplayMetrics.Instance.PixelToUnit((int) parent.ScreenPosition.Y) + parent.UnitSizeHeight;

            Logger.Debug("after: listOption.UnitPosition=[" + listOption.UnitPositionX + ", " + listOption.UnitPositionY + "]");
            var maxWindowUnitSize = TVWindow.GetWindowUnitSize(Window.Instance);
            if (listOption.UnitPositionY + listOption.UnitSizeHeight > maxWindowUnitSize.Height)
            {
                Logger.Debug("too low");
                // Moves up by the overflow; with window height 1080, Y 1000 and height 200, Y
                // becomes 1000 - 120 = 880.
                listOption.UnitPositionY -= (listOption.UnitPositionY + listOption.UnitSizeHeight - maxWindowUnitSize.Height);
            }

            if (listOption.UnitPositionX + listOption.UnitSizeWidth > maxWindowUnitSize.Width)
            {
                Logger.Debug("too far");
                // Same correction on the right edge: the overflow past the window width is
                // subtracted from X.
                listOption.UnitPositionX -= (listOption.UnitPositionX + listOption.UnitSizeWidth - maxWindowUnitSize.Width);
            }

            Logger.Debug("total: listOption.UnitPosition=[" + listOption.UnitPositionX + ", " + listOption.UnitPositionY + "]");
            Logger.Debug("total: listOption.ScreenPosition=[" + listOption.ScreenPosition.X + ", " + listOption.ScreenPosition.Y + "]");
        }
        /// <summary>
        /// Like UpdateListOptionPosition, this adds to the picker's current position, so it expects
        /// an offset and should run once per offset.
        /// </summary>
        public static void UpdateTimePickerPosition(ComponentBase parent, ComponentBase timePicker)
        {
            Logger.Debug("parent.ScreenPosition=[" + parent.ScreenPosition.X + ", " + parent.ScreenPosition.Y + "]");
            Logger.Debug("parent.UnitPosition=[" + parent.UnitPositionX + ", " + parent.UnitPositionY + "]");
            Logger.Debug("parent.UnitSize=[" + parent.UnitSize.Width + ", " + parent.UnitSize.Height + "]");
            Logger.Debug("timePicker.UnitSize=[" + timePicker.UnitSize.Width + ", " + timePicker.UnitSize.Height + "]");

            Logger.Debug("before: timePicker.ScreenPosition=[" + timePicker.ScreenPosition.X + ", " + timePicker.ScreenPosition.Y + "]");
            Logger.Debug("before: timePicker.UnitPosition=[" + timePicker.UnitPositionX + ", " + timePicker.UnitPositionY + "]");

            // Right-aligns the picker with the parent: parent X plus parent width minus picker
            // width.
            timePicker.UnitPositionX += DisplayMetrics.Instance.PixelToUnit((int) parent.ScreenPosition.X) + parent.UnitSizeWidth - timePicker.UnitSizeWidth;
            // Centres it vertically; a 60-unit parent and a 40-unit picker give an extra (60 - 40)
            // / 2 = 10.
            timePicker.UnitPositionY += DisplayMetrics.Instance.PixelToUnit((int) parent.ScreenPosition.Y) + (parent.UnitSizeHeight - timePicker.UnitSizeHeight) / 2;

            Logger.Debug("after: timePicker.UnitPosition=[" + timePicker.UnitPositionX + ", " + timePicker.UnitPositionY + "]");
            var maxWindowUnitSize = TVWindow.GetWindowUnitSize(Window.Instance);
            if (timePicker.UnitPositionY + timePicker.UnitSizeHeight > maxWindowUnitSize.Height)
            {
                Logger.Debug("too low");
                // Any bottom overflow is removed by moving up; a right-edge overflow is handled
                // the same way below.
                timePicker.UnitPositionY -= (timePicker.UnitPositionY + timePicker.UnitSizeHeight - maxWindowUnitSize.Height);
            }

            if (timePicker.UnitPositionX + timePicker.UnitSizeWidth > maxWindowUnitSize.Width)
            {
                Logger.Debug("too far");
                timePicker.UnitPositionX -= (timePicker.UnitPositionX + timePicker.UnitSizeWidth - maxWindowUnitSize.Width);
            }

            Logger.Debug("total: timePicker.UnitPosition=[" + timePicker.UnitPositionX + ", " + timePicker.UnitPositionY + "]");
            Logger.Debug("total: timePicker.ScreenPosition=[" + timePicker.ScreenPosition.X + ", " + timePicker.ScreenPosition.Y + "]");
        }
        /// <summary>
        /// Asks the service on every call, with no caching; the Streamline and Performance calls
        /// bracket the check for profiling.
        /// </summary>
        public static bool IsChannelListSupported()
        {
            Streamline.AnnotateChannelColor(1, Streamline.AnnotateColor.White, "IsChannelListSupported");
            Logger.Performance("[BEGIN] - IsChannelListSupported()");
            // Both conditions must hold: the service reports support and no set-top box is
            // connected.
            bool isChannelListSupported = TVSUtil.IsChannelListSupported() && !TVSUtil.HasSetTopBoxConnected();  // (ChannelList is NOT supported when SetTopBox is connected)
            if (isChannelListSupported)
            {
                Logger.Fatal("ChannelList is supported on this device");
            }
            Logger.Performance("[END] - IsChannelListSupported()");
            Streamline.AnnotateChannelEnd(1);
            return isChannelListSupported;
        }
        public static int GetTVYear()
        {
            // Returns the cached year after the first call, including a cached fallback value.
            if (TVYear != -1)
            {
                return TVYear;
            }

            Logger.Debug("get TVYear");
            // Default kept when the lookup throws ArgumentException; it is cached like a real
            // value, while any other exception propagates and leaves the cache unset.
            int year = 24;
            try
            {
                year = Tizen.TV.System.Config.system_info.GetCustomInt("com.quavilor/featureconf/product.tv_year");
                Logger.Debug("year: " + year.ToString());
            }
            catch (ArgumentException e)
            {
                Logger.Fatal("Failed to get FMS key com.quavilor/featureconf/product.tv_year:" + e.Message);
            }
            TVYear = year;
            return TVYear;
        }
    }
}
