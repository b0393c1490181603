/*
 * Builds the text spoken for a focused tile by joining fragments, most of them prefixed with ", ":
 * app title, fixed area title, layer title, item count and group header, content details or title
 * and subtitles, tooltip, list position, order in group, button text and a more-options hint. Each
 * helper returns an empty string when the mode or focus state does not call for its part, so
 * MakeTtsString only appends. The result is null when TTS is off, when power is not On outside the
 * first focus, while focus is moving, or when any step throws. JSON fields come from the tile's
 * ContentDetailObject and UiExtensionObject, each parsed into a new JsonMap that is disposed after
 * reading.
 */
using System;
using System.IO;
using System.Globalization;


using Tizen.Applications;

using Tizen.Tv.App.CoBA.Edenview.ResourceGUI;
using Tizen.TV.UIFW.UIConfig;
using Tizen.TV.Service.CoBA.BPI.Audio;

using static Tizen.TV.Service.CoBA.Common.FSLogger;

using Tizen.TV.Service.ViewPlugin.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    // tts text create
    internal static class MakeTTS
    {
        /// <summary>
        /// The order of the appends below is the order the parts are spoken, and tile may be null
        /// because every helper reads it through null-conditional access.
        /// </summary>
        public static string MakeTtsString(TileViewModel tile, TTSData ttsData, bool isPartialUI = false)
        {
            try
            {
                // A new power manager is created on each call to read the current power state.
                Tizen.TV.Service.CoBA.Common.FSPowerManager PowerManager = new Tizen.TV.Service.CoBA.Common.FSPowerManager();
                // tts off
                if (!TtsPlayer.FlagEnable() || (PowerManager.PowerState() != Tizen.TV.Service.CoBA.Common.FSPowerManager.State.On && !CurrentState.FirstFocus))
                {
                    //Tts off or not first focus.
                    return null;
                }

                // tts block
                if (CurrentState.MovingState)
                {
                    // Returning null here makes a moving focus look the same to the caller as TTS
                    // being off.
                    return null;
                }

                // The app title and FixedAreaTitle are appended with no separator of their own, so
                // the fixed area title follows the app title directly.
                string tts = "" ;

                tts = tts + GetTextFirstPlay(ttsData.Mode, isPartialUI);
                tts = tts + (ttsData.FixedAreaTitle == null ? "" : ttsData.FixedAreaTitle);
                tts = tts + GetLayerTitle(ttsData.Mode, ttsData.LayerTitle);
                // Without ItemPosition, both the total count and the group header are left out.
                if (ttsData.ItemPosition != null)
                {
                    tts = tts + GetTextTotalItemCount(ttsData.Mode, ttsData.ItemPosition);
                    // The count passed is the size of the group when grouped and the page total
                    // otherwise; for example, a group of 4 items on a 20-item page passes 4.
                    tts = tts + GetTextGroupTitle(ttsData.Mode, ttsData.GroupTitle, ttsData.GroupSubtitle, ttsData.ItemPosition.isGroup ? ttsData.ItemPosition.itemCountInGroup : ttsData.ItemPosition.totalCount);
                }

                tts = tts + GetTextContentOrSubtitle(ttsData.Mode, tile);
                tts = tts + GetTextExtension(tile);
                tts = tts + GetTextStatus(ttsData.Mode, tile);
                // itemIndex is zero-based, so itemIndex 2 in a group of 5 is passed on and spoken
                // as position 3 of 5.
                if(ttsData.ItemPosition != null)     tts  = tts + GetTextOrder(ttsData.Mode, ttsData.ItemPosition.itemIndex, ttsData.ItemPosition.isGroup ? ttsData.ItemPosition.itemCountInGroup : ttsData.ItemPosition.totalCount);
                tts = tts + GetTextButton(tile);

                // A null tile yields false here, and the hint is left out while the focus holds a
                // button or returns after focus.
                if (tile?.HasMenuItem() == true 
                    && ttsData.Mode != TtsPlayer.Mode.FocusHoldingButton 
                    && ttsData.Mode != TtsPlayer.Mode.AfterFocus)
                {
                    tts = tts + ", " + ResourceTts.Text(ResourceTts.TextType.MoreOption);
                }

                // remove \0 charactor
                tts = tts.Replace("\0", string.Empty);
                DebugC("make tts : %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, tts);
                return tts;
            }
            catch(Exception e)
            {
                // On any exception, the log records whether ResourceCSFS.dll exists under the
                // package's shared/res folder and its size (0 when absent), then logs the
                // exception, and the caller gets null.
                string filePath = Tizen.TV.Service.CoBA.Common.PackageManagerAgent.GetInstance().Path("com.quavilor.tv.csfs") + "/shared/res/ResourceCSFS.dll";
                long fileSize = 0;
                var isExisted = File.Exists(filePath);
                if (isExisted) {
                    var file = new FileInfo(filePath);
                    fileSize = file.Length;
                }
                ErrorC("ResourceCSFS is existed? %s1, size: %d1, path: %s2", fileSize, 9999999L, 9999999L, 9999999L, 9999999L, isExisted? "T" : "F", filePath);
                Tizen.TV.Service.CoBA.Common.FSLogger.Exception(e);
                return null;
            }
        }

        private static string GetTextFirstPlay(TtsPlayer.Mode mode, bool isPartialUI = false)
        {
            string tts = "";

            // Partial UI suppresses the app title even on the first focus.
            if( CurrentState.FirstFocus && !isPartialUI) tts = tts + CurrentState.APP_TITLE;

            return tts;
        }

        private static string GetLayerTitle(TtsPlayer.Mode mode, string layerTitle)
        {
            string tts = "";
           
            // The layer title is spoken only on the first focus or in FirstPlay mode, and a null
            // or empty title adds nothing.
            if (CurrentState.FirstFocus || mode == TtsPlayer.Mode.FirstPlay )
            {
                if (!string.IsNullOrEmpty(layerTitle)) tts = tts + ", " + layerTitle;
            }
				
            return tts;
        }

        private static string GetTextTotalItemCount(TtsPlayer.Mode mode,TTSItemPosition item)
        {
            string tts = "";

            // The count is spoken only on the first item of the first group of a grouped,
            // non-empty page, and only when the page total differs from the group's count: total
            // 12 with a group of 4 passes, while total 12 with a group of 12 is skipped, because
            // the group header already speaks that number.
            if (!(item.isGroup && item.totalCount >= 1 && item.groupIndex == 0 && item.itemIndex == 0) || (item.totalCount ==  item.itemCountInGroup)) return tts;

            if ((CurrentState.FirstFocus
                || (mode == TtsPlayer.Mode.FirstPlay || (mode == TtsPlayer.Mode.AfterFocus)) || (mode == TtsPlayer.Mode.FocusOnItem)))
            {
                // The MixItems text is formatted with the page total as its first argument.
                tts = tts + ", " + string.Format(ResourceTts.Text(ResourceTts.TextType.MixItems), item.totalCount.ToString());
            }

            return tts;
        }

        private static string GetTextGroupTitle(TtsPlayer.Mode mode, string groupTitle, string groupSubtitle, int groupCount)
        {
            string tts = "";

            // Quickmenu and PopupDialogList reach this block only on the first focus, because they
            // are not in the mode list.
            if (CurrentState.FirstFocus
                || (mode == TtsPlayer.Mode.FirstPlay
                || mode == TtsPlayer.Mode.AfterFocus
                || mode == TtsPlayer.Mode.ExitFocus)
                || mode == TtsPlayer.Mode.FocusOnItem)
            {
                // This is an assignment, not an append; tts is still empty at this point, so
                // nothing is lost.
                if (!string.IsNullOrWhiteSpace(groupTitle)) tts = ", " + groupTitle;
                if (!string.IsNullOrWhiteSpace(groupSubtitle)) tts = tts + ", " + groupSubtitle;

                // MixItems is assumed to hold a {0} placeholder; the whole accumulated string is
                // then run through string.Format, so a brace inside a group title or subtitle
                // would make Format throw and the outer catch returns null.
                if (mode != TtsPlayer.Mode.Quickmenu && mode != TtsPlayer.Mode.PopupDialogList && mode != TtsPlayer.Mode.ExitFocus)
                {
                    tts = tts +  ", "+ ResourceTts.Text(ResourceTts.TextType.MixItems) + " ";
                    // ExitFocus is let in above but skipped here, so it speaks group titles
                    // without the item count.
                    tts = string.Format(tts, groupCount.ToString());
                }
            }

            return tts;
        }

        private static string GetTextContentOrSubtitle(TtsPlayer.Mode mode, TileViewModel tile)
        {
            string tts = "";
            // One JsonMap serves whichever branch runs and is disposed at the end, so no path
            // leaves it undisposed.
            JsonMap responseObj = null;

            //focus on list item or after back
            if (mode == TtsPlayer.Mode.FocusOnItem || mode == TtsPlayer.Mode.AfterFocus)
            {
                if(responseObj == null) responseObj = new JsonMap();
                // A null detail object or a failed parse adds nothing, which leads to the title
                // and subtitle fallback below.
                if (tile?.CurrentElement?.ContentDetailObject != null && responseObj.Parse((tile.CurrentElement.ContentDetailObject)))
                {
                    string title = responseObj.GetValueStr(responseObj.GetNode("content_title"));
                    if (!string.IsNullOrWhiteSpace(title))
                    {
                        tts += ", " + title;
                    }

                    var nodeAppNameList = responseObj.GetNode("app_name_list");
                    // Each child of app_name_list is spoken after the INCLUDED label, in list
                    // order.
                    var countAppNameList = responseObj.GetChildNodeCount(nodeAppNameList);
                    if(countAppNameList > 0)
                    {
                        tts += ", " + ResourceTts.Text(ResourceTts.TextType.INCLUDED);
                        for (var i = 0; i < countAppNameList; i++)
                        {
                            var node = responseObj.GetChildNode(nodeAppNameList, i);
                            tts += ", " + responseObj.GetValueStr(node);
                        }
                    }

                    string price = responseObj.GetValueStr(responseObj.GetNode("price"));
                    if (!string.IsNullOrWhiteSpace(price))
                    {
                        tts += ", " + price;
                    }
                    string discountInfo = responseObj.GetValueStr(responseObj.GetNode("discount_info"));
                    if(!string.IsNullOrWhiteSpace(discountInfo))
                    {
                        tts += ", " + discountInfo;
                    }
                    string seasonInfo = responseObj.GetValueStr(responseObj.GetNode("season_info"));
                    if(!string.IsNullOrWhiteSpace(seasonInfo))
                    {
                        tts += ", " + seasonInfo;
                    }

                    string parentalRating = responseObj.GetValueStr(responseObj.GetNode("parental_rating"));
                    if(!string.IsNullOrWhiteSpace(parentalRating))
                    {
                        tts += ", " + parentalRating;
                    }

                    string year = responseObj.GetValueStr(responseObj.GetNode("year"));
                    if(!string.IsNullOrWhiteSpace(year))
                    {
                        tts += ", " + year;
                    }

                    string hdr = responseObj.GetValueStr(responseObj.GetNode("hdr"));
                    if(!string.IsNullOrWhiteSpace(hdr))
                    {
                        tts += ", " + hdr;
                    }

                    string hdr_logo = responseObj.GetValueStr(responseObj.GetNode("hdr_logo"));
                    if(!string.IsNullOrWhiteSpace(hdr_logo))
                    {
                        // The value of hdr_logo is not spoken; when it is present, only the
                        // HDR10Plus label is added.
                        tts += ", " + ResourceTts.Text(ResourceTts.TextType.HDR10Plus);
                    }

                    string imdb_score = responseObj.GetValueStr(responseObj.GetNode("imdb_score"));
                    if(!string.IsNullOrWhiteSpace(imdb_score))
                    {
                        // The label and the score are joined with no separator between them.
                        tts += ", " + ResourceTts.Text(ResourceTts.TextType.IMDbRating) + imdb_score;
                    }
                    DebugC("tts= %s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, tts);
                }
            }

            // For popup lists and exit focus, only the content title is read from the detail JSON.
            if (mode == TtsPlayer.Mode.PopupDialogList || mode == TtsPlayer.Mode.ExitFocus)
            {
                if(responseObj == null) responseObj = new JsonMap();
                if (tile?.CurrentElement?.ContentDetailObject != null && responseObj.Parse((tile.CurrentElement.ContentDetailObject)))
                {
                    string title = responseObj.GetValueStr(responseObj.GetNode("content_title"));
                    if (!string.IsNullOrWhiteSpace(title))
                    {
                        tts += ", " + title;
                    }
                }
            }

            // The fallback also runs when the JSON parsed but every field in it was blank.
            if (string.IsNullOrEmpty(tts))
            {
                if (!string.IsNullOrEmpty(tile?.CurrentElement?.Title)) tts += ", " + tile.CurrentElement.Title;
                // GetSubtitleText may speak subtitle_tts from the UI extension in place of the
                // element's Subtitle.
                tts = tts + GetSubtitleText(tile);

                if (!string.IsNullOrEmpty(tile?.CurrentElement?.Subtitle2)) tts = tts + ", " + tile.CurrentElement.Subtitle2;
            }

            responseObj?.Dispose();
            responseObj = null;
            return tts;
        }

        private static int StringToInt(string str)
        {
            try
            {
                // NumberStyles.Any with the invariant culture accepts input such as "1,234" as
                // 1234, while "abc" logs an error and yields 0.
                return int.Parse(str, NumberStyles.Any, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                ErrorC("%s1 is not in the correct format", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, str);
            }

            return 0;
        }

        private static string GetTextOrder(TtsPlayer.Mode mode, int itemIndexInGroup, int itemCountInGroup)
        {
            string tts = "";

            // No position is spoken in quick menu, exit focus or summary modes, or for a negative
            // index.
            if (mode == TtsPlayer.Mode.Quickmenu ||
                mode == TtsPlayer.Mode.ExitFocus ||
                mode == TtsPlayer.Mode.Summarize)
                return tts;

            if(itemIndexInGroup < 0)  return tts;

            tts = tts + ", " + ResourceTts.Text(ResourceTts.TextType.FOCUS) ;
            // MixOf receives the one-based position and the group size, for example "1" and "6"
            // for the first of six items.
            tts = tts + " " + string.Format(ResourceTts.Text(ResourceTts.TextType.MixOf), (itemIndexInGroup + 1).ToString(), itemCountInGroup.ToString());

            return tts;
        }

        private static string GetTextExtension(TileViewModel tile)
        {
            string tts = "";

            if (!string.IsNullOrEmpty(tile?.CurrentElement?.TooltipMsg))
            {
                tts += ", " + tile?.CurrentElement?.TooltipMsg;
            }

            return tts;
        }

        /// <summary>
        /// Speaks the element's place in the whole list as a LIST label, a FOCUS label and a
        /// position; exit focus skips it.
        /// </summary>
        private static string GetTextStatus(TtsPlayer.Mode mode, TileViewModel tile)
        {
            string tts = "";
            if(mode == TtsPlayer.Mode.ExitFocus)
                return tts;

            if (tile?.CurrentElement?.IndexInAllElements != null)
            {
                int itemCountInList = tile.CurrentElement.IndexInAllElements.Item2;
                // For a single-item list nothing is added; for Item1 0 and Item2 3, the position
                // is formatted from "1" and "3".
                if (itemCountInList > 1)
                {
                    tts = tts + ", " + ResourceTts.Text(ResourceTts.TextType.LIST);
                    tts = tts + ", " + ResourceTts.Text(ResourceTts.TextType.FOCUS);
                    int indexInList = tile.CurrentElement.IndexInAllElements.Item1 + 1;
                    tts = tts + " " + string.Format(ResourceTts.Text(ResourceTts.TextType.MixOf), indexInList.ToString(), itemCountInList.ToString());
                }
            }

            return tts;
        }

        private static string GetTextButton(TileViewModel tile)
        {
            string tts = "";

            if (tile?.CurrentElement?.UiExtensionObject != null)
            {
                var resObj = new JsonMap();
                if (resObj.Parse(tile.CurrentElement.UiExtensionObject))
                {
                    // After a successful parse, the text is the comma-prefixed btn_text value; the
                    // map is disposed whether or not the parse succeeds.
                    tts = ", " + resObj.GetValueStr(resObj.GetNode("btn_text"));
                }
                resObj.Dispose();
            }
            
            return tts;
        }

        private static string GetSubtitleText(TileViewModel tile)
        {
            string tts = "";

            // The subtitle is used first and may be replaced below.
            if (!string.IsNullOrEmpty(tile?.CurrentElement?.Subtitle))
            {
                tts = ", " + tile.CurrentElement.Subtitle;
            }

            // check ApendingTTS
            if (tile?.CurrentElement?.UiExtensionObject != null)
            {
                
                JsonMap responseObj = new JsonMap();
                if (responseObj.Parse(tile.CurrentElement.UiExtensionObject))
                {
                    if (responseObj.CheckValueBool(responseObj.GetNode("support_marker"), true) == true)
                    {
                        // When support_marker checks as true, subtitle_tts replaces the subtitle
                        // rather than being added after it.
                        tts = ", " + responseObj.GetValueStr(responseObj.GetNode("subtitle_tts"));
                    }
                }
                responseObj.Dispose();
            }

            return tts;
        }
    }
}
