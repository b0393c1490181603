/*
 * Delays speech requests by 300 ms through one shared NUI timer, so a burst of calls ends in one
 * TtsWrapper.Play with the text and position of the last call. Requests are dropped when
 * CurrentState.TtsEnabled is false or the wrapper's flag is off. All state is static, so every
 * caller shares the pending text.
 */
using System;
using Tizen.Uix.Tts;
using Tizen.Applications;
using Tizen.NUI;
using static Tizen.TV.Service.ViewPlugin.Page.TtsWrapper;
using FSLoggerAPI = Tizen.TV.Service.CoBA.Common.FSLogger;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    public class TtsPlayer
    {
        public enum ContentPosition
        {
            Front,
            Back,
            Total
        }

        public enum Mode
        {
            FirstPlay,
            ContentInfo,
            ContentInfoWithIndex,
            SideBar,
            SideBarWithIndex,
            Launcher,
            LauncherWithIndex,
            TopBanner,
            Description,
            Bottom,
            MoveModeByAddToHome,
            MoveModeByEditOption,
            Recent,
            ContentInfoOnlyTitle,
            ContentInfoOnlyTitleWithIndex,
            Normal,
            Button,
            ExtraFocus,
            Focus,
            Settings,
            Default,
            AfterFocus,
            FocusOnItem,
            ExitFocus,
            Quickmenu,
            PopupDialogList,
            Summarize,
            FocusHoldingButton,
            Notification,
            POSITION_ONLY,
            POSITION_WITH_TILE_COUNT,
            PAPER_BANNER,
            SOURCE_E,
            Full,
            Simple,
        }
        /// <summary>
        /// Created on the first accepted Play and reused after that. ttsString and contentPosition
        /// hold the text and position it speaks on its next tick.
        /// </summary>
        static Timer ttsTimer = null;
        static string ttsString = null;
        static ContentPosition contentPosition = ContentPosition.Total;

        public static void Play(string tts, ContentPosition position = ContentPosition.Total)
        {
            FSLoggerAPI.InfoC("try to play %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, tts);
            if (!CurrentState.TtsEnabled)
            {
                FSLoggerAPI.DebugC("csfs isn't focused, no need play tts");
                return;
            }
            if (!FlagEnable())
            {
                FSLoggerAPI.DebugC("ttsOn is false do nothing");
                return;
            }

            // Tizen.Uix.Tts.Tts has a bug so we should make a delay time.
            if (ttsTimer != null)
            {
                // Stopping the pending timer before the text is overwritten means that a request
                // made within 300 ms of the previous one replaces it, instead of both being
                // spoken.
                ttsTimer.Stop();
            }
            ttsString = tts;
            contentPosition = position;

            if (ttsTimer == null)
            {
                ttsTimer = new Timer(300);
                // The handler reads the static fields when it fires rather than the first call's
                // values. Returning false stops the timer after one tick until Start is called
                // again.
                ttsTimer.Tick += (source, args) =>
                {
                    TtsWrapper.GetInstance().Play(ttsString, contentPosition);
                    return false;
                };
            }
            ttsTimer.Start();
        }

        public static Boolean FlagEnable()
        {
            return TtsWrapper.GetInstance().FlagEnable();
        }
    }
}
