/*
 * Connects the channel and category caches to a ListBase list view in a TV channel list. It builds
 * the observable channelItems collection from the services of the current or a preview category,
 * sets it as the view's ItemsSource, and reacts to the view's focus, click and key events.
 * StartLoadingChannels can begin loading early on a background task, and LoadChannels later waits
 * for that task. Once LoadChannels has run, preloading is skipped. Property changes reach tiles
 * only for items registered through ChannelItemIsVisible. Item reloads are queued as indexes and
 * applied on the UI thread when channelItemUpdateTimer elapses. Those indexes are cleared whenever
 * channelItems is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Broadcast.TVService;
using Tizen.TV.Broadcast.TVService.Types;

namespace Tizen.TV.App.ChannelList.Common{

public class ChannelViewModel
{
    /// <summary>
    /// Selects per-view behaviour. It is passed to the bridge and to SelectIconOnOff. It picks the
    /// Add Channels filtering in LoadCategoryChannels and enables the count-mismatch reload in
    /// SetCategory.
    /// </summary>
    protected CLViewType clViewType;
    protected ListBase channelListView = null;
    /// <summary>
    /// Besides holding the items, this collection is the lock object that guards skipPreloading and
    /// the start of the preload task.
    /// </summary>
    protected ChannelObservableCollection<ChannelItemData> channelItems
                = new ChannelObservableCollection<ChannelItemData>();
    /// <summary>
    /// Holds the full service list of the current category once the preload finishes. LoadChannels
    /// consumes it once and then nulls it.
    /// </summary>
    private Task<List<ulong>> preloadServiceDataTask = null;
    /// <summary>
    /// Set to true by LoadChannels and never reset in this class. As a result, StartLoadingChannels
    /// only has an effect before the first LoadChannels call on an instance.
    /// </summary>
    private bool skipPreloading = false;
    protected SwapItem previousItem;
    protected MoveMode moveMode;
    protected Category previewCategory = null; // Category to be presented in ChannelListView
    private ChannelItemBridge channelItemBridge = null;
    /// <summary>
    /// ulong.MaxValue stands for "no focused service". Invalidate resets it to that value, and a
    /// lookup for it returns -1 unless some service carries that id.
    /// </summary>
    private ulong lastFocusedServiceId = ulong.MaxValue;
    private ulong LastFocusedServiceId
    {
        get
        {
            return lastFocusedServiceId;
        }
        set
        {
            Logger.Debug("set LastFocusedServiceId to " + value);
            lastFocusedServiceId = value;
        }
    }
    //for futhure use (add channels popup)
    public Category AddChannelToFavoriteCategory = null; //reference to Category.ID.Favorite with selected SubID; make sense only for Add Channels popup view
    public bool HandleProgressBarVisibility = true;

    // For setting focused channel ItemType
    private List<int> itemsToUpdate = new List<int>();
    /// <summary>
    /// ChannelItemReload starts this timer without an argument. ChannelListFocusedEvent starts it
    /// with a delay of 250 or 1000 taken from its own constants.
    /// </summary>
    private ChannelItemTypeUpdateTimer channelItemUpdateTimer = new ChannelItemTypeUpdateTimer(1000);

    /// <summary>
    /// The bridge is created here with the view type, so SetCallbacks and SetListView can use it
    /// later. The timer and the AppIsVisible registration made here are undone in Dispose.
    /// </summary>
    public ChannelViewModel(CLViewType channelViewType = CLViewType.MainLayoutChannel)
    {
        Logger.Debug("--- begin");
        clViewType = channelViewType;
        channelItemBridge = new ChannelItemBridge(clViewType);
        Logger.Performance("[BEGIN] Starting fetcher thread");
        // Starts the shared fetcher thread that FetchData feeds from the preload task. Dispose
        // stops it again.
        ChannelDataFetcher.StartDataFetcherThread();
        Logger.Performance("[END] Starting fetcher thread");
        channelItemUpdateTimer.TimerElapsed += ChannelItemUpdateTimerElapsed;
        EventManager.Instance.RegisterEvent(Event.AppIsVisible, AppIsVisibleEvent);
        Logger.Debug("--- end");
    }

    public bool IsEditModeEnabled
    {
        get
        {
            // Casts the view to ListV, so SetListView must have been given a ListV before this
            // property is read.
            return ((ListV)channelListView).EditModeEnabled;
        }
    }

    public bool IsAutoEditModeEnabled
    {
        get
        {
            return ((ListV)channelListView).AutoEditModeEnabled;
        }
    }

    /// <summary>
    /// Stops the fetcher, event and timer sources first, so no callback arrives while the view is
    /// being detached. It then unhooks the three view handlers and disposes the view.
    /// </summary>
    public void Dispose()
    {
        Logger.Debug("");
        ChannelDataFetcher.StopDataFetcherThread();
        EventManager.Instance.UnregisterEvent(Event.AppIsVisible, AppIsVisibleEvent);
        channelItemUpdateTimer.Stop();
        channelItemUpdateTimer.TimerElapsed -= ChannelItemUpdateTimerElapsed;
        if(channelListView != null)
        {
            Logger.Debug("Not null. We need to disconect");
            channelListView.ListEvent -= ChannelListFocusedEvent;
            channelListView.ItemClickEvent -= ChannelListClickEvent;
            channelListView.KeyEvent -= ChannelListKeyEvent;
            channelListView.Dispose();
            channelListView = null;
        }
    }

    /// <summary>
    /// Starts the preload at most once and only before LoadChannels has set skipPreloading. The
    /// lock keeps the check and the start from interleaving with LoadChannels.
    /// </summary>
    public void StartLoadingChannels()
    {
        Logger.Debug("--- begin");
        lock(channelItems)
        {
            if(skipPreloading)
            {
                Logger.Debug("--- end, skipped");
                return;
            }
            preloadServiceDataTask = PreLoadChannelsAsync(visibleOnly: true); // Start only the task, will be waiting for result, when LoadChannels will actually happen
        }
        Logger.Debug("--- end");
    }

    /// <summary>
    /// Stores the parent's callbacks in the bridge. ChannelItemPropertyChanged later calls
    /// SelectIconOnOff through the bridge, so this should run before items start changing.
    /// </summary>
    public void SetCallbacks(ParentOnOffStringHandler channelNumberOnOff, ParentOnOffHandler selectIconOnOff,
        ParentOnOffMainIconShadow mainIconShadowCallback)
    {
        channelItemBridge.ChannelNumberOnOff = channelNumberOnOff;
        channelItemBridge.SelectIconOnOff = selectIconOnOff;
        channelItemBridge.MainIconShadowCallback = mainIconShadowCallback;
    }

    /// <summary>
    /// Swapping views detaches all three handlers from the old view and disposes it. The new view
    /// then receives the shared bridge and the same channelItems collection. Passing the view that
    /// is already set does nothing, so handlers are never attached twice.
    /// </summary>
    public void SetListView(ListBase _channelListView)
    {
        Logger.Debug($"_channelListView={_channelListView}");
        if(channelListView != _channelListView)
        {
            Logger.Debug("different view");
            if(channelListView != null)
            {
                Logger.Debug("Not null. We need to disconect");
                channelListView.ListEvent -= ChannelListFocusedEvent;
                channelListView.ItemClickEvent -= ChannelListClickEvent;
                channelListView.KeyEvent -= ChannelListKeyEvent;
                channelListView.Dispose();
            }
            channelListView = _channelListView;
            channelListView.SetBridge(channelItemBridge);
            channelListView.ItemsSource = channelItems;
            channelListView.ListEvent += ChannelListFocusedEvent;
            channelListView.ItemClickEvent += ChannelListClickEvent;
            channelListView.KeyEvent += ChannelListKeyEvent;
            channelListView.EditModeDnDEnabled = false; //DRM-31709 (lack of Favorite categories)
        }
        else
        {
            Logger.Debug("same view - nothing to do");
        }
    }

    public Category PreviewCategory //Use SetPreviewCategory or SetCategory to set
    {
        get
        {
            return previewCategory;
        }
    }

    /// <summary>
    /// Runs on the thread pool and returns the whole service list of the current category. Only a
    /// window of items around the current service is handed to the fetcher, so the first screen's
    /// data can arrive before the list is shown. When visibleOnly is false, data for every service
    /// is fetched.
    /// </summary>
    private Task<List<ulong>> PreLoadChannelsAsync(bool visibleOnly)
    {
        Logger.Debug("");
        return Task.Run(() =>
        {
            Logger.Debug($"Preload thread started, visibleOnly = {visibleOnly}");
            List<ulong> servicesList = GetCurrentServicesList();
            ulong currentServiceId = TVSUtil.GetCurrentServiceId();
            List<ulong> visibleServices = servicesList;
            int visibleCount = servicesList.Count;
            int numberOfChannelsOutOfViewport = 0; // Load also some of not visible channels
            if(visibleOnly)
            {
                // Worked example in landscape: visibleCount is 9 and the extra margin is 0. With
                // 20 services and the current one at index 3, start is 3 and end is 12, which
                // fetches indexes 3 to 11.
                visibleCount = (!Config.IsPortrait() ? 9 : 11) + //360*1080 = 9; 1080*1920 = 11 - default visible
                    numberOfChannelsOutOfViewport;
                for(int i = 0; i < servicesList.Count; i++)
                {
                    if(servicesList[i] == currentServiceId)
                    {
                        int start = Math.Max(0, i - numberOfChannelsOutOfViewport);
                        int end = Math.Min(servicesList.Count, i + visibleCount + numberOfChannelsOutOfViewport);
                        if(end == servicesList.Count) // if it's &gt; Count
                        {
                            // Continuing the example with the current service at index 15: end is
                            // clamped to 20, which equals the count. start is then pulled back to
                            // 11, so the window still holds 9 services (11 to 19) instead of only
                            // 5.
                            start = Math.Max(0, end - visibleCount - numberOfChannelsOutOfViewport); //DRM-29233
                        }
                        // If the current service is not in the list, the loop never matches and
                        // visibleServices stays as the whole list, so everything is fetched.
                        visibleServices = servicesList.GetRange(start, end - start);
                        break;
                    }
                }
            }
            // Data is only requested here. FetchData queues work on the fetcher thread, and the
            // items' properties are filled in later.
            List<ChannelItemData> channelItemDataToLoad = ChannelCache.GetChannelItemData(visibleServices);
            Logger.Debug("Fetching data...");
            foreach(ChannelItemData itemData in channelItemDataToLoad)
            {
                ChannelDataFetcher.FetchData(itemData);
            }
            Logger.Debug("Preload thread end");
            return servicesList;
        });
    }

    /// <summary>
    /// Reads the current category and its services from CategoryCache. Both the preload task and
    /// LoadChannels use this, so they agree on the same list.
    /// </summary>
    private static List<ulong> GetCurrentServicesList()
    {
        Logger.Performance("[BEGIN] GetCurrentCategory");
        Category category = CategoryCache.CurrentCategory;
        Logger.Performance("[END] GetCurrentCategory");
        Logger.Performance("[BEGIN] GetServices");
        List<ulong> servicesList = CategoryCache.GetServices(category);
        Logger.Performance("[END] GetServices");
        return servicesList;
    }

    /// <summary>
    /// Load channels for currently selected (current) category
    /// </summary>
    /// <param name="notifyCollectionChanged">send notification - update view</param>
    /// <returns>channels count</returns>
    public int LoadChannels(bool notifyCollectionChanged = true)
    {
        // Builds channelItems from the current category. The preload task's result is reused when
        // one exists, otherwise the services are read synchronously. The return value is the
        // number of items added, which can be 0 for an empty category.
        Logger.Performance("[BEGIN] LoadChannels");
        Logger.Debug($"------------- start, notify: {notifyCollectionChanged}");
        Logger.Debug("------------- start GetServices");
        Logger.Performance("[BEGIN] LoadChannels::GetServices");
        List<ulong> servicesList;
        bool hasPreloadTask = false;
        // Setting skipPreloading under the same lock as StartLoadingChannels means that after this
        // point no new preload task can start. The one already running, if any, is the only one to
        // wait for.
        lock(channelItems)
        {
            skipPreloading = true; // We are loading list here, no need for preload.
            hasPreloadTask = preloadServiceDataTask != null;
        }
        if(hasPreloadTask) // We use sync() operation here, wait for task to finish.
        {
            Logger.Debug("Got task");
            // Blocks until the preload finishes. An exception thrown inside the task comes out
            // here wrapped in an AggregateException.
            servicesList = preloadServiceDataTask.Result;
            preloadServiceDataTask = null;
        }
        else
        {
            Logger.Debug("No task");
            servicesList = GetCurrentServicesList();
        }
        // Recording the current category as the preview lets a later SetCategory with the same
        // category reuse the list instead of rebuilding it.
        previewCategory = CategoryCache.CurrentCategory;
        Logger.Debug($"set previewCategory={previewCategory} to prevent reloading it");
        ChannelItemData.EnableDataChangeNotification = true; // Should not be needed at this point, but we want to be sure that we will receive notification about channel state.
        Logger.Performance("[END] LoadChannels::GetServices");
        Logger.Debug("------------- end GetServices");
        // Looks up items for the full list through the same ChannelCache call the preload used for
        // its window.
        List<ChannelItemData> channelItemData = ChannelCache.GetChannelItemData(servicesList);
        Logger.Debug($"chanelItemData.Count={channelItemData.Count}");
        if(channelItems.Count != 0)
        {
            channelItems.Clear();
        }
        // Positions queued for the old list are dropped before the new items are added.
        itemsToUpdate.Clear();
        // When notifyCollectionChanged is false, the view is not told here. A later
        // SendOnCollectionChanged, such as the one in AppIsVisibleEvent, can refresh it.
        channelItems.AddRange(channelItemData, notifyCollectionChanged);
        Logger.Performance("[END] LoadChannels");
        return channelItemData.Count;
    }

    // Class event methods
    private void ChannelListFocusedEvent(object sender, ListBase.ListEventArgs e)
    {
        // Handles three focus event types. ItemFocusGained and ItemFocused record
        // LastFocusedServiceId. ItemFocusCleared flushes pending item updates and reports
        // ChannelListLostFocus. ItemFocused also schedules the timer and moves the progress bar
        // and icon shadow from the old tile to the new one.
        Logger.Debug($"e.EventType={e.EventType}");
        Logger.Debug($"e.param={e.param}");
        foreach(int param in e.param)
        {
            Logger.Debug($"param={param}");
        }
        Logger.Debug($"e.data={(object[]) e.data}");
        foreach(object data in (object[]) e.data)
        {
            Logger.Debug($"data={data}");
        }
        // param[1] is the previously focused index and param[3] the newly focused one. -1 means no
        // item.
        int prevFocused = e.param[1];
        int focusTo = e.param[3];
        if(e.EventType == ListBase.ListEventType.ItemFocusGained)
        {
            Logger.Debug("focus in a list of channels");
            if(focusTo != -1)
            {
                ChannelItemData itemData = GetChannelListItemByIndex(focusTo);
                if(itemData != null)
                {
                    LastFocusedServiceId = itemData.ServiceId;
                }
                else
                {
                    Logger.Fatal($"Fail to get channelItem at index {focusTo}");
                }
            }
        }
        // This is a separate if, so an ItemFocusGained event also reaches the following chain but
        // matches neither of its branches.
        if(e.EventType == ListBase.ListEventType.ItemFocusCleared)
        {
            Logger.Debug("focus out of list of channels");
            if(prevFocused != -1)
            {
                ChannelItemData prevfocusedItemData = GetChannelListItemByIndex(prevFocused);
                if(prevfocusedItemData != null)
                {
                    LastFocusedServiceId = prevfocusedItemData.ServiceId;
                }
            }
            // Forcing the timer before stopping it applies any queued item reloads at once, so
            // they are not lost when focus leaves the list.
            channelItemUpdateTimer.ForceElapsed();
            channelItemUpdateTimer.Stop();
            EventManager.Instance.SendEvent(Event.ChannelListLostFocus, null);
        }
        else if(e.EventType == ListBase.ListEventType.ItemFocused)
        {
            const int ChannelItemChangeDelayShort = 250; //ms, for single page down/up navigation
            const int ChannelItemChangeDelayLong = 1000; //ms, for multiple page down/up navigation
            //set ProgressBar for channelList items, remove for previous focus
            int focusDelayDistane = Math.Abs(focusTo - prevFocused);
            int focusDelayTime = ChannelItemChangeDelayShort;
            if(focusDelayDistane > 1)
            {
                focusDelayTime = ChannelItemChangeDelayLong;
            }
            // The timer is restarted on every focus move, so queued reloads wait until navigation
            // pauses for the chosen delay.
            channelItemUpdateTimer.Start(focusDelayTime);
            if(focusTo != -1)
            {
                ChannelItemData itemData = GetChannelListItemByIndex(focusTo);
                if(itemData != null)
                {
                    LastFocusedServiceId = itemData.ServiceId;
                }
                else
                {
                    Logger.Fatal($"Fail to get channelItem at index {focusTo}");
                }
            }
            // data[0] is the tile losing focus and data[1] the tile gaining it. Either can be
            // null, for example at the first focus.
            var focusFrom = ((object[]) e.data)[0] as TextTileBase;
            if(focusFrom != null)
            {
                if(HandleProgressBarVisibility)
                {
                    focusFrom.ProgressBarVisibility = false;
                }
                channelItemBridge.SetFocusedIconShadow(focusFrom, false);
            }
            var focusToTile = (TextTileBase) ((object[]) e.data)[1];
            if(focusToTile != null)
            {
                ChannelItemData currItem = focusToTile.BindingContext as ChannelItemData;
                // A tile bound to something other than ChannelItemData returns early. Its shadow
                // is then not set and no FocusedChannelChanged event is sent.
                if(currItem == null)
                {
                    Logger.Error("Not ChannelItemData");
                    return;
                }
                if(HandleProgressBarVisibility)
                {
                    // Only double-line tiles show a progress bar. Single-line tiles keep it hidden
                    // even when HandleProgressBarVisibility is true.
                    if(((object[]) e.data)[1] is TextTileDoubleLine)
                    {
                        focusToTile.ProgressBarVisibility = true;
                        focusToTile.ProgressBarCurrentValue = (int) currItem.Progress;
                        Logger.Debug($"focusTo.ProgressBarMinValue={focusToTile.ProgressBarMinValue};" +
                                       $" focusTo.ProgressBarCurrentValue={focusToTile.ProgressBarCurrentValue};" +
                                       $" focusTo.ProgressBarMaxValue={focusToTile.ProgressBarMaxValue}");
                    }
                }
                channelItemBridge.SetFocusedIconShadow(focusToTile, true);
                EventManager.Instance.SendEvent(Event.FocusedChannelChanged, currItem);
            }
        }
    }

    /// <summary>
    /// Returns the position of the tuned service in channelItems, or -1 when the current category
    /// does not contain it.
    /// </summary>
    public int GetIndexOfCurrentChannel()
    {
        ulong currentService = TVSUtil.GetCurrentServiceId();
        Logger.Debug($"currentService={currentService}");
        int index = GetChannelItemIndexByServiceId(currentService);
        if(index == -1)
        {
            Logger.Debug("index for current service not found");
        }
        Logger.Debug($"index={index}");
        return index;
    }

    public int ItemCount()
    {
        Logger.Debug($"channelItems.Count={channelItems.Count}");
        return channelItems.Count;
    }

    /// <summary>
    /// Takes current channel and set full focus on it
    /// </summary>
    /// <returns>focused item index</returns>
    public int SetFocusToCurrentChannel()
    {
        // With no view set, returns -1 without focusing anything. If the current service is
        // missing, index 0 is focused and returned. With an empty list, focus goes to the category
        // column instead, and 0 is still returned.
        Logger.Debug("------------- start");
        if(channelListView == null)
        {
            Logger.Error("No channelListView set.");
            return -1;
        }
        int index = GetIndexOfCurrentChannel();
        if(index == -1)
        {
            Logger.Info("Current channel not found, set focus to first on a list");
            index = 0;
        }
        // SetFocusTo is only called when there is at least one item, so index 0 is never used on
        // an empty list.
        if(channelItems.Count > 0)
        {
            Logger.Debug($"SetFocusTo(0, {index})");
            channelListView.SetFocusTo(0, index);
        }
        else
        {
            EventManager.Instance.SendEvent(Event.SetFocusOnCategory, null);
        }
        Logger.Debug("------------- end");
        return index;
    }

    /// <summary>
    /// Like SetFocusToCurrentChannel, it falls back to index 0 when the current service is missing.
    /// It only scrolls, without moving focus, and does nothing on an empty list.
    /// </summary>
    public void ScrollToCurrentChannel()
    {
        Logger.Debug("------------- start");
        if(channelListView == null)
        {
            Logger.Error("No channelListView set.");
            return;
        }
        int index = GetIndexOfCurrentChannel();
        if(index == -1)
        {
            Logger.Info("Current channel not found, scroll to first on a list");
            index = 0;
        }
        if(channelItems.Count > 0)
        {
            Logger.Info("Scrollig to index " + index);
            channelListView.ScrollTo(0, index);
        }
        Logger.Debug("------------- end");
    }

    // Load category channels
    // category: category for channel view (current for main layout, temporary one for Change Channel popup)
    /// <summary>
    /// Load category channels for temporary preview - Change Channel popup
    /// Current Category is not changed, but preview category is selected
    /// </summary>
    /// <param name="category">Category to be preview bu not selected</param>
    /// <param name="force">True value forces channel view reload</param>
    /// <returns>index of current channel in this category or -1 if not found</returns>
    public virtual int SetPreviewCategory(Category category, bool force = false)
    {
        // Returns 0 when the category is already the preview and force is false. Otherwise it
        // returns the number of services in the new category, not an index. The current service is
        // not changed; the list only scrolls to it when present.
        Logger.Debug($"[BEGIN] SetPreviewCategory: {category}, force: {force}");
        global::System.Diagnostics.Debug.Assert(category != null, "category is null");
        Logger.Debug($"new preview category: {category}, force: {force}");
        Logger.Debug($"current preview category:{previewCategory}, force: {force}");
        // With force set, the same category is rebuilt anyway, for example to pick up changed
        // cache contents.
        if(previewCategory == category && !force)
        {
            Logger.Debug("already preview category");
            return 0; // Nothing to do
        }
        Logger.Debug("Need to show different category");
        previewCategory = category;
        List<ulong> category_channels = LoadCategoryChannels(previewCategory);
        // Scrolling runs after the rebuild so the index is looked up in the new channelItems.
        ScrollToCurrentChannel();
        Logger.Debug($"[END] SetPreviewCategory: {category}, force: {force}"); // this could be done in background
        return category_channels.Count;
    }

    /// <summary>
    /// Load category channels
    /// </summary>
    /// <param name="category">Category to be preview or selected</param>
    /// <returns></returns>
    public virtual int SetCategory(Category category)
    {
        // Makes category the shown one. When the current service is not in it, tunes to the first
        // item and marks it selected. Returns the number of services in the category.
        global::System.Diagnostics.Debug.Assert(category != null, "category is null");
        Logger.Debug($"category {category} previewCategory {previewCategory}");
        List<ulong> categoryChannels;
        // The list is only rebuilt when the category differs from the preview. Otherwise the items
        // built by SetPreviewCategory or LoadChannels are kept.
        if(previewCategory != category)
        {
            Logger.Info($"Load channels for {category}, previewCategory is {previewCategory}");
            categoryChannels = LoadCategoryChannels(category);
            //Category is set, do not need to create SwapItem and current service is not changed

            previewCategory = category;
        }
        else
        {
            // The fresh service list is used for the count check below and for the current-service
            // lookup.
            categoryChannels = GetCurrentServicesList();
            // Channels from EPG could be not installed yet and this is reason of checking ChannelsCount
            if(clViewType == CLViewType.MainLayoutChannel && categoryChannels.Count != channelItems.Count)
            {
                Logger.Info($"Re-Load channels for {category}, previewCategory is {previewCategory}");
                categoryChannels = LoadCategoryChannels(category);
            }
        }
        // The tuned service decides what happens next. If it is in the list, nothing is retuned.
        // If the list is not empty, the first item is tuned. If the list is empty, only the
        // no-channels message is updated.
        ulong currentServiceId = TVSUtil.GetCurrentServiceId();
        if(categoryChannels.Contains(currentServiceId))
        {
            Logger.Info($"current list contains {currentServiceId}"); // Channel number of current service will be shown
        }
        else if(categoryChannels.Count > 0)
        {
            Logger.Info($"current list doesn't contains: {currentServiceId}");
            // The current service is not in categoryChannels. In the main view, channelItems is
            // built from the same list, so this lookup normally gives -1 and the first item is
            // used.
            int index = GetIndexOfCurrentChannel();
            if(index == -1)
            {
                Logger.Debug("Current channel not found, select first on a list if present");
                index = 0;
            }
            // channelItems can still be empty here if the Add Channels filtering removed every
            // item. In that case nothing is tuned.
            if(channelItems.Count > 0)
            {
                Logger.Info($"index: {index} number: {channelItems[index].ChannelNumber} serviceName: {channelItems[index].ChannelName}");
                // Tunes the chosen item and marks it selected in the same step, so the view's
                // selection matches the new current service.
                TVSUtil.SetCurrentServiceId(channelItems[index].ServiceId, channelItems[index].IsVirtualChannel);
                channelItems[index].IsSelected = true;
            }
        }
        else
        {
            // The no-channels message is shown only for the Favorite category. Other empty
            // categories hide it.
            if(category.id == Category.ID.Favorite)
            {
                EventManager.Instance.SendEvent(Event.ShowNoChannels, null);
            }
            else
            {
                EventManager.Instance.SendEvent(Event.HideNoChannels, null);
            }
            return categoryChannels.Count;
        }
        // Reached only with a non-empty category. It hides the message and then moves focus to the
        // current, possibly newly tuned, channel.
        EventManager.Instance.SendEvent(Event.HideNoChannels, null);
        SetFocusToCurrentChannel();
        return categoryChannels.Count;
    }

    /// <summary>
    /// Rebuilds channelItems for category without notifying the view and returns the category's
    /// full service list. Show/HideNoChannels is sent according to whether that list is empty, with
    /// Favorite the only category that shows it.
    /// </summary>
    public List<ulong> LoadCategoryChannels(Category category)
    {
        Logger.Debug("");
        //changing category does not need to invalidade cache (as if service rank become invalid after scan etc.)
        List<ulong> servicesList = CategoryCache.GetServices(category);
        if(servicesList.Count == 0)
        {
            Logger.Debug("No channels view");
            if(category.id == Category.ID.Favorite)
            {
                EventManager.Instance.SendEvent(Event.ShowNoChannels, null);
            }
            else
            {
                EventManager.Instance.SendEvent(Event.HideNoChannels, null);
            }
        }
        else
        {
            Logger.Debug("Channels view");
            EventManager.Instance.SendEvent(Event.HideNoChannels, null);
        }
        // Items are looked up for all services, even in the Add Channels view where some are later
        // filtered out.
        List<ChannelItemData> channels = ChannelCache.GetChannelItemData(servicesList);
        Logger.Debug($"Load {channels.Count} for category {category.id}");
        if(channelItems.Count != 0)
        {
            channelItems.Clear(); // Intentian - just clear single collection instead all tree (groups/items)
        }
        // Positions queued for the old list are dropped because the items at those positions are
        // about to change.
        itemsToUpdate.Clear();
        Logger.Debug($"AddChannelToFavoriteCategory={AddChannelToFavoriteCategory}");
        // Only the Add Channels view with a target favourite set takes this branch. Without
        // AddChannelToFavoriteCategory, it falls back to the normal list.
        if(clViewType == CLViewType.AddChannelsPopupChannel && AddChannelToFavoriteCategory != null)
        {
            // Add Channels view
            Logger.Debug("AddChannelsPopupChannel");
            // Except keeps only items with IsRemembered set. As LINQ Except does, it also yields
            // distinct items under their default equality.
            IEnumerable<ChannelItemData> notRemembered =
                from channelItem in channels where !channelItem.IsRemembered select channelItem;
            Logger.Debug($"channels.Count={channels.Count}");
            // Each kept item is rewrapped with the target favourite's subID. The list therefore
            // holds new ChannelItemDataForAddChannels objects rather than the cached items.
            List<ChannelItemDataForAddChannels> channelItemForAdd =
                (from channelItem in channels.Except(notRemembered)
                 select new ChannelItemDataForAddChannels(channelItem.ServiceData, AddChannelToFavoriteCategory.subID))
                .ToList();
            Logger.Debug($"channelItemForAdd.Count={channelItemForAdd.Count}");
            // Because of the filtering, the number of items here can be smaller than the returned
            // servicesList.
            channelItems.AddRange(channelItemForAdd, false);
        }
        else // Normal | MainLayout
        {
            Logger.Debug("normal");
            channelItems.AddRange(channels, false);
        }
        // Callers such as SetCategory compare and search this unfiltered list, not channelItems.
        return servicesList;
    }

    /// <summary>
    /// Only "Execute" and "Click" activate a channel. Out-of-range indexes are ignored, so a stale
    /// index after a list rebuild sends nothing.
    /// </summary>
    private void ChannelListClickEvent(object sender, ListBase.ItemClickEventArgs arg)
    {
        Logger.Debug($"arg.ItemIndex = {arg.ItemIndex}, arg.Type={arg.Type}");
        if(arg.Type == "Execute" || arg.Type == "Click")
        {
            Logger.Debug("");
            if(arg.ItemIndex >= 0 && arg.ItemIndex < channelItems.Count)
            {
                ChannelItemData selected = channelItems[arg.ItemIndex];
                Logger.Debug($"Tuning channel: {selected.ServiceId}, {selected.ChannelNumber}");
                EventManager.Instance.SendEvent(Event.ChannelActivated, selected.ServiceId);
            }
        }
    }

    /// <summary>
    /// Returns true for keys it consumes so the list does not also act on them. Only key-down
    /// events are handled, and every other key returns false.
    /// </summary>
    protected virtual bool ChannelListKeyEvent(object source, View.KeyEventArgs e)
    {
        Logger.Debug($"source={source}, e.Key.State= {e.Key.State}");
        if (e.Key.State == Key.StateType.Down)
        {
            // In right-to-left layouts the two arrow keys are swapped. The key pointing toward the
            // category column always moves focus there, and the opposite one moves it to the
            // buttons.
            if((!Config.IsRTL() && (e.Key.KeyPressedName == "Left"))
                || (Config.IsRTL() && (e.Key.KeyPressedName == "Right")))
            {
                EventManager.Instance.SendEvent(Event.SetFocusOnCategory, null);
                return true; // Prevent moving up
            }
            if((Config.IsRTL() && (e.Key.KeyPressedName == "Left"))
                || (!Config.IsRTL() && (e.Key.KeyPressedName == "Right")))
            {
                EventManager.Instance.SendEvent(Event.SetFocusOnButtons, null);
                return true; // Prevent moving up
            }
            // Channel-down pages forward. When the list has no next page, focus jumps to the last
            // item instead.
            if(e.Key.KeyPressedName == "XF86LowerChannel")
            {
                Logger.Debug("page down");
                // If the list is empty, MoveNextPage failing leads to SetFocusTo with index -1.
                if(!channelListView.MoveNextPage())
                {
                    // There are less elements than would fit to screen - move last
                    Logger.Debug("Focust to last");
                    channelListView.SetFocusTo(0, channelItems.Count - 1);
                }
                return true;
            }
            if(e.Key.KeyPressedName == "XF86RaiseChannel")
            {
                Logger.Debug("page up");
                if(!channelListView.MovePreviousPage())
                {
                    // There are less elements than would fit to screen - move first
                    Logger.Debug("Focus to first");
                    channelListView.SetFocusTo(0, 0);
                }
                return true;
            }
            // Starts a recording of the focused channel. Virtual channels only get a toast, and
            // the key is still consumed.
            if(e.Key.KeyPressedName == "XF86AudioRecord")
            {
                Logger.Debug("Record");
                int group;
                int item = 0;
                // item starts at 0 and is overwritten by the out parameter, which can be -1 when
                // nothing is focused.
                channelListView.GetFocusedItemIndex(out group, out item);
                Logger.Debug($"groupIndex={group}, itemIndex={item}");
                // The index from GetFocusedItemIndex is range checked by the lookup. With no
                // focused item, the lookup returns null.
                var itemData = GetChannelListItemByIndex(item);
                if(itemData == null)
                {
                    Logger.Error("Invalid channelItemData");
                    return false;
                }
                if(itemData.ChannelType == ChannelType.VirtualChannel)
                {
                    Logger.Debug("Virtual Channel does not support PVR!");
                    string msg = ChannelListTextResources.TextResources.Resources.COM_SID_NOT_AVAILABLE_KR_CHANNEL; //DRM-32213
                    if(msg != null)
                    {
                        // The toast is skipped when the text resource is missing.
                        ToastUtil.BakeToast(msg, 3000);
                    }
                    return true;
                }
                // The app is minimised only when recording actually started. A refused start
                // leaves the list open but still consumes the key.
                if(PVRState.Instance.StartRecording(itemData.ServiceId))
                {
                    EventManager.Instance.SendEvent(Event.AppMinimalize, null);
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Resets the view model fully. Pending reloads and fetch requests are dropped, the items and
    /// the whole cache are cleared, and the preview and last-focus are forgotten, so the next
    /// SetCategory or SetPreviewCategory rebuilds the list.
    /// </summary>
    public void Invalidate()
    {
        // The timer is stopped before itemsToUpdate is cleared, so it cannot fire with positions
        // from the old list.
        channelItemUpdateTimer.Stop();
        Logger.Debug("clearing requests from fetcher thread");
        ChannelDataFetcher.ClearRequestQueue();
        Logger.Debug("clearing channel items");
        channelItems.Clear();
        itemsToUpdate.Clear();
        Logger.Debug("invalidating cache");
        ChannelCache.Invalidate();
        previewCategory = null;
        LastFocusedServiceId = ulong.MaxValue;
    }

    /// <summary>
    /// Drops the cache only for the given services, but still clears every item. The timer,
    /// previewCategory and LastFocusedServiceId are left as they are, so SetPreviewCategory without
    /// force would not rebuild the same category.
    /// </summary>
    public void Invalidate(List<ulong> services)
    {
        Logger.Debug("clearing the channel data cache for specified services");
        ChannelDataFetcher.ClearRequestQueue();
        Logger.Debug("clearing channel items (yes, all)");
        channelItems.Clear();
        itemsToUpdate.Clear();
        Logger.Debug("invalidating cache for specified services");
        ChannelCache.Invalidate(services);
    }

    /// <summary>
    /// Re-sends a change notification for the whole collection, which also covers items added with
    /// notifyCollectionChanged set to false.
    /// </summary>
    public void AppIsVisibleEvent(object eventData, object userData)
    {
        Logger.Debug("");
        channelItems.SendOnCollectionChanged();
    }

    /// <summary>
    /// Returns null without touching focus for an out-of-range index, including any index on an
    /// empty list.
    /// </summary>
    public ChannelItemData SetFocusOnChannelListItemByIndex(int index)
    {
        if(index >= 0 && index < channelItems.Count)
        {
            channelListView.SetFocusTo(0, index);
            return channelItems[index];
        }
        else
            return null;
    }

    // Set focused on the last remembered item
    public void SetFocusOnChannelList()
    {
        // Restores focus to the last focused service if it is still in the list. Otherwise it
        // falls back to the current channel, and from there to the first item or the category
        // column.
        Logger.Debug($"LastFocusedServiceId={LastFocusedServiceId}");
        IEnumerable<ChannelItemData> lastFocused = from i in channelItems where i.ServiceId == LastFocusedServiceId select i;
        if(lastFocused != null)
        {
            // The search by service id decides the outcome. It gives -1 after Invalidate, or when
            // the service is not in the newly loaded category.
            int lastFocusIdx = GetChannelItemIndexByServiceId(LastFocusedServiceId);
            if(lastFocusIdx >= 0)
            {
                //scroll to last focused item
                channelListView.SetFocusTo(0, lastFocusIdx);
                return;
            }
        }
        SetFocusToCurrentChannel();
    }

    /// <summary>
    /// Clears IsSelected on every item that has it, then sets it on newService. Each change raises
    /// PropertyChanged, and ChannelItemPropertyChanged uses that to switch the select icon for
    /// visible tiles.
    /// </summary>
    public void SetSelected(ChannelItemData newService)
    {
        Logger.Debug($"serviceId={newService.ServiceId} {newService.ChannelNumber}");
        try
        {
            // Only IsSelected changes inside this loop, so the collection itself is not modified
            // while the query enumerates it.
            foreach(ChannelItemData oldSelect in from i in channelItems where i.IsSelected select i)
            {
                Logger.Debug($"old selected = {oldSelect.ServiceId} {oldSelect.ChannelNumber}");
                oldSelect.IsSelected = false;
                Logger.Debug("old unselected");
            }
        }
        catch(Exception e)
        {
            Logger.Error("e=" + e.Message);
        }
        Logger.Debug($"selecting {newService.ServiceId} {newService.ChannelNumber}");
        // newService is selected even when it is not one of channelItems.
        newService.IsSelected = true;
        Logger.Debug("new selected");
    }

    /// <summary>
    /// Finds the tile showing a given item by matching service ids among the view's loaded items.
    /// Returns null when the item's tile is not loaded, for example when it is scrolled off screen.
    /// </summary>
    private TextTileBase GetTextTileForChannelItemData(object sender)
    {
        ChannelItemData itemData = sender as ChannelItemData;
        if(itemData == null)
        {
            Logger.Error("Not ChannelItemData");
            return null;
        }
        ListBase.Item item = channelListView.GetLoadedItems().FirstOrDefault(it =>
        {
            var tileView = it.ItemView as TextTileBase;
            if(tileView != null)
            {
                ChannelItemData tileData = tileView.BindingContext as ChannelItemData;
                if(tileData != null)
                {
                    return tileData.ServiceId == itemData.ServiceId;
                }
            }
            return false;
        });
        if(item == null)
        {
            Logger.Error("not found textTile for " + itemData.ChannelNumber);
            return null;
        }
        Logger.Debug($"found at index = {item.ItemIndex}");
        return item.ItemView as TextTileBase;
    }

    // This function handles notifications form ChannelItemData class, not channelItems array
    protected void ChannelItemPropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Updates a visible tile when one of its item's properties changes, choosing the update by
        // property name. Each lookup failure logs and returns, so changes for items without a
        // loaded tile are dropped.
        if(e == null)
        {
            Logger.Error("e is null");
            return;
        }
        Logger.Debug($"e={e.PropertyName}, sender: {sender}");
        ChannelItemData itemData = sender as ChannelItemData;
        if(itemData == null)
        {
            Logger.Error("Wrong sender type");
            return;
        }
        TextTileBase textTile = GetTextTileForChannelItemData(sender);
        if(textTile == null)
        {
            Logger.Error("No TextTile for given ChannelItemData");
            return;
        }
        if(e.PropertyName == "IsDisabled")
        {
            Logger.Debug($"channelItemData.IsDisabled={itemData.IsDisabled} {itemData.ChannelNumber}");
            //disable channel item
            ChannelUtils.ConfigureColorPreset(textTile, itemData);
            return;
        }
        // The select icon is left unchanged while edit mode is on. IsSelected itself stays
        // changed, so the icon can differ from the flag until the tile is rebuilt.
        if(e.PropertyName == "IsSelected")
        {
            //comes from setSelected(), we need to update LCN text color
            bool isEditEnabled = ((ListV)channelListView).EditModeEnabled;
            Logger.Debug($"isEditEnabled={isEditEnabled}");
            if(isEditEnabled)
            {
                Logger.Debug("do not select when editmode");
            }
            else
            {
                Logger.Debug($"channelNumber={itemData.ChannelNumber} - selected: {itemData.IsSelected}");
                channelItemBridge.SelectIconOnOff(clViewType, textTile, itemData.IsSelected);
            }
            return;
        }
        if(e.PropertyName == "Recording")
        {
            Logger.Debug("channelNumber=" + itemData.ChannelNumber);
            channelItemBridge.ShowIcons(textTile, itemData);
            return;
        }
        // Only a tile whose bar is already visible is updated. Hidden bars pick the value up in
        // ChannelListFocusedEvent when the tile gains focus.
        if(e.PropertyName == "Progress")
        {
            if(textTile.ProgressBarVisibility)
            {
                uint progress = itemData.Progress;
                Logger.Debug($"Progress={progress}");
                textTile.ProgressBarCurrentValue = (int) progress;
            }
        }
        // A non-empty title on a single-line tile sends ChannelItemReload for that service. The
        // ChannelItemReload handler in this class queues the change, so many title arrivals are
        // applied in one timer batch.
        if(e.PropertyName == "Title")
        {
            bool isEditEnabled = ((ListV)channelListView).EditModeEnabled;
            Logger.Debug($"isEditEnabled={isEditEnabled}");
            if(isEditEnabled)
            {
                Logger.Debug("do not select when editmode");
            }
            else
            {
                if(!string.IsNullOrEmpty(itemData.Title))
                {
                    if(textTile is TextTileSingleLine)
                    {
                        // Update titles, items data are automatically update so we don't need to trigger event from other
                        // places. We do not have to update multi-line item (only epg content is different)
                        Logger.Debug($"Title acquired, channelItemType change needed for {itemData}");
                        // It seems it's possibly better to update each item at one time...
                        EventManager.Instance.SendEvent(Event.ChannelItemReload, itemData.ServiceId);
                    }
                }
            }
            return;
        }
    }

    // EventHandler function from EventManager (for Event.ChannelItemIsVisible)
    public void ChannelItemIsVisible(object eventData, object userData)
    {
        // Subscribes to an item's changes while its tile is visible. eventData must be a boxed
        // ulong service id, or the cast throws.
        Logger.Debug($"eventData={eventData}");
        ulong serviceId = (ulong) eventData;
        ChannelItemData channelItem =
            channelItems.FirstOrDefault(item => item.ServiceId == serviceId);
        if(channelItem != null)
        {
            Logger.Debug($"Register for {serviceId} {channelItem.ChannelNumber}");
            // Unsubscribing first means repeated visibility events leave exactly one subscription,
            // so each change is handled once.
            channelItem.PropertyChanged -= ChannelItemPropertyChanged;
            channelItem.PropertyChanged += ChannelItemPropertyChanged;
        }
        else
        {
            Logger.Error($"channelItems.Count={channelItems.Count} not contains {serviceId}");
        }
    }

    // EventHandler function from EventManager (for Event.ChannelItemIsNotVisible)
    public void ChannelItemIsNotVisible(object eventData, object userData)
    {
        // Stops tile updates for an item whose tile has left the screen. Unsubscribing when not
        // subscribed has no effect.
        Logger.Debug($"eventData={eventData}");
        ulong serviceId = (ulong) eventData;
        ChannelItemData channelItem =
            channelItems.FirstOrDefault(item => item.ServiceId == serviceId);
        if(channelItem != null)
        {
            Logger.Debug($"UnRegister for {serviceId} {channelItem.ChannelNumber}");
            channelItem.PropertyChanged -= ChannelItemPropertyChanged;
        }
        else
        {
            Logger.Error($"channelItems.Count={channelItems.Count} not contains {serviceId}");
        }
    }

    /// <summary>
    /// Linear search from position 0 over the whole list. Its -1 result is what callers treat as
    /// "not found".
    /// </summary>
    public int GetChannelItemIndexByServiceId(ulong serviceId)
    {
        ChannelItemDataSearch search = new ChannelItemDataSearch(serviceId);
        return Utils.FindIndex(channelItems, 0, channelItems.Count, search.ByServiceId);
    }

    // EventHandler function from EventManager (for Event.ChannelItemReload)
    public void ChannelItemReload(object eventData, object userData)
    {
        // Queues a tile refresh for a service. eventData must be a boxed ulong service id. Unknown
        // services are ignored.
        Logger.Debug($"eventData={eventData}");
        ulong serviceId = (ulong) eventData;
        int index = GetChannelItemIndexByServiceId(serviceId);
        if(index == -1)
        {
            Logger.Debug("index for current service not found");
        }
        else
        {
            // The same position can be queued more than once, and each entry is notified when the
            // timer fires.
            itemsToUpdate.Add(index);
            // Let a timer expire so that the list isn't updated continuously
            if(!channelItemUpdateTimer.Enabled)
            {
                channelItemUpdateTimer.Start();
            }
        }
    }

    /// <summary>
    /// Asks the view for the focused position. The group index is ignored because this list always
    /// uses group 0.
    /// </summary>
    public int GetChannelListFocusedItemIndex()
    {
        channelListView.GetFocusedItemIndex(out int group, out int itemIndex);
        Logger.Debug($"focusedIndex={itemIndex}");
        return itemIndex;
    }

    public int GetSelectedItemIndex()
    {
        // When nothing is selected, FirstOrDefault yields null and IndexOf is asked for null.
        int index = channelItems.IndexOf((from x in channelItems where x.IsSelected == true select x).FirstOrDefault());
        Logger.Debug($"Selected idx = {index}");
        return index;
    }

    /// <summary>
    /// A range-checked lookup. Out-of-range indexes, including -1 for "no focus", are logged and
    /// return null rather than throwing.
    /// </summary>
    public ChannelItemData GetChannelListItemByIndex(int index)
    {
        if(index >= 0 && index < channelItems.Count)
        {
            return channelItems[index];
        }
        else
        {
            Logger.Error($"cannot find channel at index={index}");
            return null;
        }
    }

    /// <summary>
    /// Refreshes an item's Recording flag from PVRState. eventData must be a boxed ulong service
    /// id. Setting Recording lets ChannelItemPropertyChanged redraw the icons for a visible item.
    /// </summary>
    public void PVRStateChanged(object eventData, object userData)
    {
        Logger.Debug($"eventData={eventData}");
        ulong serviceId = (ulong) eventData;
        ChannelItemData channelItem =
            channelItems.FirstOrDefault(item => item.ServiceId == serviceId);
        if(channelItem != null)
        {
            Logger.Debug($"Register for {serviceId} {channelItem.ChannelNumber}");
            channelItem.Recording = PVRState.Instance.IsRecordingOrTimeShift(serviceId);
        }
        else
        {
            Logger.Error($"channelItems.Count={channelItems.Count} not contains {serviceId}");
        }
    }

    /// <summary>
    /// Runs on the timer's thread and only posts the work. The list, the view and itemsToUpdate are
    /// then all used on the UI thread.
    /// </summary>
    private void ChannelItemUpdateTimerElapsed(global::System.Timers.ElapsedEventArgs args, object data)
    {
        TVSUtil.GetApplication().ToUIThreadPost(() =>
        {
            if(itemsToUpdate.Count > 0)
            {
                // Focus is read before notifying, so it can be put back on the same position after
                // the items change.
                int itemFocusedBeforeUpdate = GetChannelListFocusedItemIndex();
                Logger.Debug($"Update channelItem elements, count {itemsToUpdate.Count}, current focus: {itemFocusedBeforeUpdate}");
                foreach(int itemIndex in itemsToUpdate)
                {
                    // Each queued position is notified separately. Positions were cleared on every
                    // list rebuild, so they still refer to the current items.
                    channelItems.NotifyItemChanged(itemIndex);
                }

                itemsToUpdate.Clear();
                // If an item had focus, focus returns to the same position. Otherwise the list
                // only scrolls to the last focused service, without taking focus.
                if(itemFocusedBeforeUpdate != -1)
                {
                    Logger.Debug($"restoring focus to: {itemFocusedBeforeUpdate}");
                    channelListView.SetFocusTo(0, itemFocusedBeforeUpdate);
                }
                else
                {
                    Logger.Debug($"No focus before, scroll to lastFocusedServiceId: {LastFocusedServiceId}");
                    if(channelItems.Count > 0)
                    {
                        int lastFocusIdx = GetChannelItemIndexByServiceId(LastFocusedServiceId);
                        if(lastFocusIdx != -1)
                        {
                            //scroll to last focused item
                            channelListView.ScrollTo(0, lastFocusIdx);
                        }
                    }
                }
            }
        });
    }
}
}
