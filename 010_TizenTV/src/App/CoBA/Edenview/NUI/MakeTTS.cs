/*
 * Builds the text spoken when a sidebar tile gains focus. It returns null when TTS is off, power
 * is not On or the list is moving. Otherwise it gives an optional menu-and-count prefix on first
 * play, followed by the title, subtitle and position joined by commas.
 */
using Tizen.Tv.App.CoBA.Edenview.ResourceGUI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.ViewPlugin.Page;

namespace Tizen.Tv.App.CoBA.Edenview.NUI
{
    internal static class MakeTTS
    {
        public static string MakeTtsString(TileViewModel tile, TtsPlayer.Mode mode, int itemCount = 0, int itemIndex = 0)
        {
            FSPowerManager powerManager = new FSPowerManager();
            if (!TtsPlayer.FlagEnable() || powerManager.PowerState() != FSPowerManager.State.On)
            {
                return null;
            }

            if (CurrentState.MovingState)
            {
                return null;
            }

            string tts_string = "";
            if (mode == TtsPlayer.Mode.FirstPlay)
            {
                tts_string += ResourceTts.Text(ResourceTts.TextType.TXT_UD_01_MENU);
                if (itemCount > 0)
                {
                    tts_string = tts_string + ", " + ResourceTts.Text(ResourceTts.TextType.TXT_CATEGORIES_D);
                    // The count fills the placeholder in the categories text; with itemCount 0, no
                    // count is added.
                    tts_string = string.Format(tts_string, itemCount.ToString());
                }
            }

            tts_string += GetTextTitle(tts_string, tile?.CurrentElement?.Title);
            tts_string += GetTextTitle(tts_string, tile?.CurrentElement?.Subtitle);
            tts_string += GetTextOrder(itemIndex, itemCount);
            FSLogger.DebugC("make tts : %s1", tts_string);
            return tts_string;
        }

        /// <summary>
        /// A negative index yields just a space. Otherwise the index becomes 1-based, so itemIndex
        /// 2 of 5 is read as position 3 of 5.
        /// </summary>
        private static string GetTextOrder(int itemIndex, int itemCount)
        {
            string tts_string = " ";
            if (itemIndex < 0)
            {
                return tts_string;
            }
            else
            {
                tts_string = tts_string + ", " + ResourceTts.Text(ResourceTts.TextType.TXT_UD_090);
                tts_string = tts_string + " " + string.Format(ResourceTts.Text(ResourceTts.TextType.TXT_POSITION_D_D), (itemIndex + 1).ToString(), itemCount.ToString());
                return tts_string;
            }
        }

        private static string GetTextTitle(string tts, string title)
        {
            // No leading comma is added when nothing comes before, and an empty or null title adds
            // nothing.
            string separator = string.IsNullOrEmpty(tts) ? "" : ", ";
            return string.IsNullOrEmpty(title) ? "" : separator + title;
        }
    }
}
