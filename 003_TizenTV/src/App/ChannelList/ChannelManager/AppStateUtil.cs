/*
 * Answers yes/no questions about the channels a user has selected in a list, where the selection
 * is a sorted set of row positions into the channel collection. The methods keep no state and
 * share one guard order: reject null inputs, handle an empty selection, then treat a selection
 * reaching past the end of the collection as a method-specific default before indexing any row.
 * Only after those guards does each loop read items, so a selection that no longer matches a
 * shorter list cannot cause an out-of-range access.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.App.ChannelList.Common;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.App.ChannelList.ChannelManager
{
    /// <summary>
    /// AppStateUtil
    /// </summary>
    internal class AppStateUtil
    {
        internal static bool CheckAllSelectedChannelsAreRemembered(SortedSet<int> checkedItems, ChannelObservableCollection<ChannelItemData> channelItems)
        {
            // A null input yields false, which callers cannot tell apart from a real "not all
            // remembered" answer.
            if (checkedItems == null || channelItems == null)
            {
                Logger.Error($"checkedItems ({checkedItems}) or channelItems ({channelItems}) is null");
                return false;
            }

            Logger.Debug($"checkedItems.Count={checkedItems.Count}, channelItems = {channelItems.Count}");
            // With nothing selected the condition holds vacuously, so the answer is true.
            if (checkedItems.Count == 0)
            {
                Logger.Debug("no selected items");
                return true;
            }
            else if (checkedItems.Count > channelItems.Count || checkedItems.Max >= channelItems.Count)
            {
                Logger.Debug($"checkedItems.Count={checkedItems.Count}, channelItems = {channelItems.Count}");
                return true;
            }
            else
            {
                foreach (int index in checkedItems)
                {
                    // Stops at the first selected channel that is not remembered; the loop visits
                    // rows in ascending index order.
                    if (!channelItems[index].IsRemembered)
                        return false;
                }
            }

            return true;
        }

        internal static bool CheckOneOrMoreSelectedChannelsAreUnlocked(SortedSet<int> checkedItems, ChannelObservableCollection<ChannelItemData> channelItems)
        {
            if (checkedItems == null || channelItems == null)
            {
                Logger.Error($"checkedItems ({checkedItems}) or channelItems ({channelItems}) is null");
                return false;
            }

            // Empty and out-of-range selections both report true here, as if an unlocked channel
            // existed.
            if (checkedItems.Count == 0)
            {
                Logger.Debug("no selected items");
                return true;
            }
            else if (checkedItems.Count > channelItems.Count || checkedItems.Max >= channelItems.Count)
            {
                Logger.Debug($"checkedItems.Count={checkedItems.Count}, channelItems = {channelItems.Count}");
                return true;
            }
            else
            {
                foreach (int index in checkedItems)
                {
                    // One unlocked channel is enough for true; false is reached only when every
                    // selected row is locked.
                    if (!channelItems[index].IsLocked)
                        return true;
                }
            }

            return false;
        }

        internal static bool CheckIfAllChannelsCanBeCopied(SortedSet<int> checkedItems, ChannelObservableCollection<ChannelItemData> channelItems)
        {
            if (checkedItems == null || channelItems == null)
            {
                Logger.Error($"checkedItems ({checkedItems}) or channelItems ({channelItems}) is null");
                return false;
            }

            // Unlike the first two checks, an empty or out-of-range selection means nothing can be
            // copied, so the answer is false.
            if (checkedItems.Count == 0)
            {
                Logger.Debug("no selected items");
                return false;
            }
            else if (checkedItems.Count > channelItems.Count || checkedItems.Max >= channelItems.Count)
            {
                Logger.Debug($"checkedItems.Count={checkedItems.Count}, channelItems = {channelItems.Count}");
                return false;
            }
            else
            {
                foreach (int index in checkedItems)
                {
                    // Copying needs every selected major number to be at least 99; e.g. majors 120
                    // and 45 return false when the loop reaches 45.
                    if (channelItems[index].Major < 99)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        internal static bool CheckIfAllValidAstraChannels(SortedSet<int> checkedItems, ChannelObservableCollection<ChannelItemData> channelItems)
        {
            if (checkedItems == null || channelItems == null)
            {
                Logger.Error($"checkedItems ({checkedItems}) or channelItems ({channelItems}) is null");
                return false;
            }

            if (checkedItems.Count == 0)
            {
                Logger.Debug("no selected items");
                return false;
            }
            else if (checkedItems.Count > channelItems.Count || checkedItems.Max >= channelItems.Count)
            {
                Logger.Debug($"checkedItems.Count={checkedItems.Count}, channelItems = {channelItems.Count}");
                return false;
            }
            else
            {
                foreach (int index in checkedItems)
                {
                    // Major is cast to int before the validity check, and the first selected
                    // channel that fails makes the whole answer false.
                    if (!ChannelUtils.IsValidAstraChannel((int)channelItems[index].Major))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        internal static (ChannelType, bool) GetChannelTypeOfFirstSelectedChannel(SortedSet<int> checkedItems, ChannelObservableCollection<ChannelItemData> channelItems)
        {
            Logger.Debug("");
            if (checkedItems == null || channelItems == null)
            {
                Logger.Error($"checkedItems ({checkedItems}) or channelItems ({channelItems}) is null");
                // The tuple's second value stays true on null, empty and out-of-range input, so
                // callers should test the type for Invalid rather than rely on the flag.
                return (ChannelType.Invalid, true);
            }

            if (checkedItems.Count == 0)
            {
                Logger.Debug("no selected items");
                return (ChannelType.Invalid, true); // set a default channel type as Invalid
            }
            else if (checkedItems.Count > channelItems.Count || checkedItems.Max >= channelItems.Count)
            {
                // If the value of checkedItems is greater than the value of channelItems it needs to be handled because it crashes while accessing the channelItems values
                Logger.Debug($"checkedItems.Count={checkedItems.Count}, channelItems = {channelItems.Count}");
                return (ChannelType.Invalid, true); // set a default channel type as Invalid
            }
            else
            {
                // Min is the lowest selected row, so "first" means first by position in the list,
                // not by selection order.
                ChannelType channelTypePre = channelItems[checkedItems.Min].ChannelType;
                bool isSameChannelType = true;

                foreach (int index in checkedItems)
                {
                    // Each row is compared with the previous row's type; any change clears the
                    // flag for good. E.g. types A, A, B give false, while the returned type is
                    // still A.
                    if (channelItems[index].ChannelType != channelTypePre)
                        isSameChannelType = false;
                    channelTypePre = channelItems[index].ChannelType;
                }

                // The returned type is read again from the lowest selected row, not from the last
                // row compared in the loop.
                return (channelItems[checkedItems.Min].ChannelType, isSameChannelType);
            }
        }
    }
}
