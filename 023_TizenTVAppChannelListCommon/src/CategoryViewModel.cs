/*
 * Keeps a main category list and a favorites list in step with the TV's category data, and turns
 * focus, clicks and keys on them into category events. Category groups from TVSUtil.GetCategories
 * fill two observable collections, either on a background task or directly, and
 * ApplyCategoriesToViews then binds them to the list views. Moving focus starts a debounce timer
 * whose handler sends PreviewCategoryChanged on the UI thread. A click, a Right key or an
 * option-list choice first flushes any pending preview and then sends CategoryChanged.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Tizen.TV.FLUX.Component;
using Tizen.NUI.Binding;

using Tizen.TV.Application.Utility;

namespace Tizen.TV.App.ChannelList.Common
{
    /// <summary>
    /// The views must be supplied through SetListView before their item events are wired.
    /// MuteEvents and UnmuteEvents detach and reattach every handler, both global and per-list.
    /// </summary>
    public class CategoryViewModel
    {
        /// <summary>
        /// Chooses where the starting category comes from: AddChannelsPopupCategory always starts
        /// at CategoryAll, any other type reads CategoryCache.CurrentCategory.
        /// </summary>
        private CLViewType clViewType;
        private ListBase categoryListView = null;
        private ListBase favoriteListView = null;
        /// <summary>
        /// Supplies the option-list view for a Genre or ChannelType entry. The returned pair is
        /// passed whole to the OptionListView constructor.
        /// </summary>
        public delegate (ListOption view, string label) GetListOptionHandler(ListOptionVariant variant, ComponentBase parent);
        /// <summary>
        /// Besides holding the main entries, this collection is the lock object that guards
        /// preloadCategories and skipPreloading.
        /// </summary>
        ObservableCollection<CategoryItem> categoryItems = new ObservableCollection<CategoryItem>();
        ObservableCollection<CategoryItem> favoriteItems = new ObservableCollection<CategoryItem>();
        CategoryItemBridge categoryItemBridge = null;
        CategoryItemBridge favoriteItemBridge = null;
        /// <summary>
        /// Background load started by StartLoadingCategories. LoadCategories awaits it instead of
        /// loading a second time, then clears it.
        /// </summary>
        Task preloadCategories = null;
        /// <summary>
        /// Once LoadCategories has run, this is set, and any later StartLoadingCategories call
        /// returns without starting a task.
        /// </summary>
        bool skipPreloading = false;

        /// <summary>
        /// Both fields hold state only while a Genre/ChannelType option list is open.
        /// OptionListItemSelected resets both to null.
        /// </summary>
        OptionListView   optionListView = null;
        List<Category> subCategories = null;
        /// <summary>
        /// Position of the current category in whichever list isCurrentCategoryFavorite names. It
        /// is -1 when the current category has no entry there, and SetFocusOnCategory then falls
        /// back to the All entry.
        /// </summary>
        int currentCategoryItemIndex = 0;
        bool isCurrentCategoryFavorite = false;

        /// <summary>
        /// Debounces focus moves: each focus change restarts it with the focused item or
        /// subcategory, and only its elapsed handler sends the preview event.
        /// </summary>
        private CategoryChangeTimer categoryChangeTimer = new CategoryChangeTimer(400);

        public CategoryViewModel(CLViewType categoryViewType = CLViewType.MainLayoutCategory)
        {
            // Both bridges are built with the same view type. The favorites bridge is used only if
            // a favorites view is later set.
            clViewType = categoryViewType;

            categoryItemBridge = new CategoryItemBridge(clViewType);
            favoriteItemBridge = new CategoryItemBridge(clViewType);

            categoryChangeTimer.TimerElapsed += CategoryUpdateTimerElapsed;
        }

        public void Dispose()
        {
            categoryChangeTimer.TimerElapsed -= CategoryUpdateTimerElapsed;
            categoryChangeTimer.Stop();
            Logger.Debug("", "Dispose");
            if (optionListView != null)
            {
                optionListView.Dispose();
                optionListView = null;
            }
        }

        /// <summary>
        /// Runs on the UI thread. It turns the timer payload into a category: a CategoryItem comes
        /// from a main or favorite list focus and is resolved through GetCategoryFromCategoryItem,
        /// while a bare Category comes from option-list focus. A null payload is logged as a timer
        /// stopped before handling and is dropped, as is a payload of any other type.
        /// </summary>
        void ProcessPreviewCategoryChangeRequest(object data)
        {
            if( data == null )
            {
                Logger.Warning("Timer stopped before handling category event, ignoring");
                return;
            }

            Category category = null;

            CategoryItem item = data as CategoryItem;
            if(item != null)
            {
                Logger.Info("CategoryItem case (mainList): " + item.Category);
                category = GetCategoryFromCategoryItem(item);
            }
            else
            {
                category = data as Category;
                if( category != null )
                {
                    Logger.Info("Category case (option list): " + category);
                }
                else
                {
                    Logger.Error("INVALID TIMER case, return");
                    return;
                }
            }

            Logger.Info("NotifyCategoryChange " + category);
            NotifyPreviewCategoryChanges(category);
            Logger.Info("After Notify");
        }

        /// <summary>
        /// The callback carries System.Timers arguments and may run off the UI thread. The payload
        /// is therefore processed inside ToUIThreadPost, which keeps event sending and list state
        /// on the UI thread.
        /// </summary>
        void CategoryUpdateTimerElapsed(global::System.Timers.ElapsedEventArgs args, object data)
        {
            Logger.Info("CategoryUpdateTimerElapsed");
            TVSUtil.GetApplication().ToUIThreadPost(() => {
            Logger.Info("CategoryUpdateTimerElapsed (mainThread)");
            ProcessPreviewCategoryChangeRequest( data );
            });
        }

        public GetListOptionHandler listOptionHandler { get; set; }

        /// <summary>
        /// Registers the four global event handlers and the click, focus and key handlers of
        /// whichever views are set. Both lists share CategoryFocusedEvent and OnCategoryKeyEvent;
        /// only the click handler differs per list.
        /// </summary>
        private void SubscribeEvents()
        {
            // Calling this twice without UnsubscribeEvents in between would attach the list
            // handlers twice, so SetListView always unsubscribes first.
            EventManager.Instance.RegisterEvent(Event.CategoryNameChanged, CategoryNameChanged);
            EventManager.Instance.RegisterEvent(Event.ChannelManagerFocusToAllCategory, SetFocusToAllEvent);
            EventManager.Instance.RegisterEvent(Event.OptionListHidden, OptionListHiddenEvent);
            EventManager.Instance.RegisterEvent(Event.SignalServiceListChanged, SignalServiceListChanged);
            if (categoryListView != null)
            {
                categoryListView.ItemClickEvent += OnCategoryClickEvent;
                categoryListView.ListEvent += CategoryFocusedEvent;
                categoryListView.KeyEvent += OnCategoryKeyEvent;
            }
            if (favoriteListView != null)
            {
                favoriteListView.ItemClickEvent += OnFavoriteClickEvent;
                favoriteListView.ListEvent += CategoryFocusedEvent;
                favoriteListView.KeyEvent += OnCategoryKeyEvent;
            }
        }

        private void UnsubscribeEvents()
        {
            EventManager.Instance.UnregisterEvent(Event.CategoryNameChanged, CategoryNameChanged);
            EventManager.Instance.UnregisterEvent(Event.ChannelManagerFocusToAllCategory, SetFocusToAllEvent);
            EventManager.Instance.UnregisterEvent(Event.OptionListHidden, OptionListHiddenEvent);
            EventManager.Instance.UnregisterEvent(Event.SignalServiceListChanged, SignalServiceListChanged);
            if (categoryListView != null)
            {
                categoryListView.KeyEvent -= OnCategoryKeyEvent;
                categoryListView.ListEvent -= CategoryFocusedEvent;
                categoryListView.ItemClickEvent -= OnCategoryClickEvent;
            }
            if (favoriteListView != null)
            {
                favoriteListView.KeyEvent -= OnCategoryKeyEvent;
                favoriteListView.ListEvent -= CategoryFocusedEvent;
                favoriteListView.ItemClickEvent -= OnFavoriteClickEvent;
            }
        }

        private void SignalServiceListChanged(object eventData, object userData)
        {
            Logger.Debug("[BEGIN]  Processing tvs event");

            // Only invalidates the cache. The shown collections stay as they are until the
            // categories are loaded again.
            CategoryCache.Invalidate();

            Logger.Debug("[END]  Processing tvs event");
        }

        public void MuteEvents()
        {
            UnsubscribeEvents();
        }

        public void UnmuteEvents()
        {
            SubscribeEvents();
        }
        /// <summary>
        /// _categoryView must not be null, because its hash code is logged before anything else.
        /// Handlers are detached from the old views before the fields change and reattached
        /// afterwards, so no handler stays attached to a replaced view. A bridge is set only when
        /// the view actually changes.
        /// </summary>
        public void SetListView(ListBase _categoryView, ListBase _favoriteView = null)
        {
            Logger.Debug($"_categoryView={_categoryView.GetHashCode()}");
            UnsubscribeEvents();
            if (categoryListView != _categoryView)
            {
                categoryListView = _categoryView;
                categoryListView.SetBridge(categoryItemBridge);
            }
            else
            {
                Logger.Debug("same category view - nothing to do");
            }
            if (favoriteListView != _favoriteView)
            {
                // Passing null here clears the favorites view, and ApplyCategoriesToViews then
                // binds only the main list.
                favoriteListView = _favoriteView;
                if (favoriteListView != null)
                {
                    Logger.Debug("favoriteListView != null");
                    favoriteListView.SetBridge(favoriteItemBridge);
                }
            }
            else
            {
                Logger.Debug("same favourite view - nothing to do");
            }
            SubscribeEvents();
        }

        /// <summary>
        /// async void: callers cannot await completion. Setting skipPreloading under the lock means
        /// a StartLoadingCategories call that comes later starts no task. When a preload task
        /// already exists, its result is reused. Either way the views are bound only after the
        /// collections are filled.
        /// </summary>
        public async void LoadCategories()
        {
            Logger.Performance("[BEGIN] LoadCategories");
            Streamline.AnnotateChannelColor(5, Streamline.AnnotateColor.Cyan, "LoadCategories");

            Logger.Debug("------------- start");

            bool preloadStarted = false;

            lock (categoryItems)
            {
                // Read and written under the same lock as StartLoadingCategories, so the check for
                // an existing task and the skip flag cannot interleave with starting the task.
                skipPreloading = true;
                preloadStarted = preloadCategories != null;
            }

            if (preloadStarted)
            {
                Logger.Debug("Got task");
                await preloadCategories;
                Logger.Debug("after await");
                preloadCategories = null; //Clean the task
            }
            else
            {
                Logger.Debug("No task");
                LoadAllCategories();
            }

            ApplyCategoriesToViews();

            Streamline.AnnotateChannelEnd(5);
            Logger.Performance("[END] LoadCategories");
        }

        /// <summary>
        /// Binds the collections to the views. With no main view it returns before touching the
        /// favorites view, so favorites are bound only when both views exist.
        /// </summary>
        public void ApplyCategoriesToViews()
        {
            if (categoryListView == null)
            {
                Logger.Debug("NoChannels view. No categoryListView");
                return;
            }

            categoryListView.ItemsSource = categoryItems;
            Logger.Debug($"categoryListView.ItemsSource.Count={categoryListView.ItemsSource.Count}");
            Logger.Debug($"categoryItems.Count={categoryItems.Count}");
            categoryListView?.UpdateLayout();
            if (favoriteListView == null)
            {
                Logger.Debug("NoChannels view. No categoryListView");
                return;
            }

            favoriteListView.ItemsSource = favoriteItems;
            favoriteListView?.UpdateLayout();
            Logger.Debug("------------- end");
        }

        /// <summary>
        /// Starts LoadAllCategories on a thread-pool task and blocks the caller with Wait until it
        /// finishes. The task is published under the lock so LoadCategories can find and await it.
        /// Nothing is started if LoadCategories has already run.
        /// </summary>
        public void StartLoadingCategories()
        {
            Logger.Debug("--- begin");
            lock (categoryItems)
            {
                if (skipPreloading)
                {
                    Logger.Debug("--- end, skipping preloading");
                    return;
                }

                preloadCategories = Task.Run(LoadAllCategories);
            }

            preloadCategories.Wait();
            Logger.Debug("--- end");
        }

        /*
       * Method that is returning the first favorite category for Bixby command.
       */
        public Category GetFirstFavoriteCategory()
        {
            // Returns null when there are no favorites; otherwise it returns the category of the
            // first favorite entry in load order.
            if (favoriteItems.Count > 0)
            {
                Logger.Debug("bixby: get first favorite category: " + favoriteItems[0].Category.categoryName);
                return favoriteItems[0].Category;
            }
            return null;
        }

        /// <summary>
        /// Fills both collections and records where the current category ended up. If no group
        /// contains the current category, both the local value and CategoryCache fall back to
        /// CategoryAll. The index lookup in favorites compares categories with ==, while the main
        /// list compares ids. A miss makes FirstOrDefault yield null and IndexOf return -1.
        /// </summary>
        private void LoadAllCategories()
        {
            Logger.Performance("[BEGIN] LoadAllCategories");
            Category currentCategory = (clViewType == CLViewType.AddChannelsPopupCategory) ? Category.CategoryAll
                                                                                           : CategoryCache.CurrentCategory;
            Logger.Debug($"currentCategory = {currentCategory}");
            // Each inner list is one group: element 0 heads the group and the rest follow it. The
            // Favorite group's elements are individual favorite lists.
            List<List<Category>> categories = TVSUtil.GetCategories();
            bool emptyCategory = true;
            foreach (var cat in categories)
            {
                if (cat.Contains(currentCategory))
                {
                    emptyCategory = false;
                    Logger.Debug("Current category contains services");
                    break;
                }
            }
            if (emptyCategory)
            {
                Logger.Debug("Current category is empty - set default category");
                currentCategory = Category.CategoryAll;
                CategoryCache.CurrentCategory = Category.CategoryAll;
            }
            LoadMainCategories(currentCategory, categories);
            LoadFavoriteCategories(currentCategory, categories);
            if (isCurrentCategoryFavorite)
                currentCategoryItemIndex = favoriteItems.IndexOf(favoriteItems.Where(X => X.Category == currentCategory).FirstOrDefault());
            else
                currentCategoryItemIndex = categoryItems.IndexOf(categoryItems.Where(X => X.Category.id == currentCategory.id).FirstOrDefault());
            Logger.Performance("[END] LoadAllCategories");
        }

        /// <summary>
        /// Adds one CategoryItem per non-Favorite group, headed by cat[0]. Its subcategories are
        /// the whole group including cat[0] itself, so CurrentSubcategoryIndex counts from the
        /// head. Example: for group [G, A, B] with current category B, the index becomes 2.
        /// Selected is true only when the current category's id equals the head's id.
        /// </summary>
        protected virtual void LoadMainCategories(Category currentCategory, List<List<Category>> categories)
        {
            categoryItems.Clear();
            Logger.Debug("Cleared");
            Logger.Debug($"currentCategory={currentCategory}");
            foreach (var cat in categories)
            {
                Logger.Debug($"cat[0] = {cat[0]}");
                if (cat[0].id == Category.ID.Favorite)
                    continue;
                CategoryItem categoryItem = new CategoryItem(cat[0]);
                for (int i = 0; i < cat.Count; ++i)
                {
                    Logger.Debug($"add subcategory: {cat[i]}");
                    categoryItem.AddSubcategory(cat[i]);
                    if (cat[i] == currentCategory)
                    {
                        categoryItem.CurrentSubcategoryIndex = i;
                    }
                }
                categoryItem.Selected = currentCategory.id == cat[0].id;
                Logger.Debug($"categoryItem.Selected = {categoryItem.Selected}, cat[0].id={cat[0].id}");
                categoryItems.Add(categoryItem);
            }
        }

        /// <summary>
        /// Every member of the Favorite group becomes its own entry, unlike main groups, which
        /// collapse into one item. isCurrentCategoryFavorite is reset first and set only if a
        /// member equals the current category, and exactly that entry is marked Selected.
        /// </summary>
        protected virtual void LoadFavoriteCategories(Category currentCategory, List<List<Category>> categories)
        {
            favoriteItems.Clear();
            isCurrentCategoryFavorite = false;
            Logger.Debug("Cleared");
            foreach (var cat in categories)
            {
                Logger.Debug($"cat[0] = {cat[0]}");
                if (cat[0].id == Category.ID.Favorite)
                {
                    Logger.Debug($"cat={cat}");
                    Logger.Debug($"cat.Count={cat.Count}");
                    foreach (var category in cat)
                    {
                        Logger.Debug($"category = {category}");
                        CategoryItem categoryItem = new CategoryItem(category);
                        if (category == currentCategory)
                        {
                            isCurrentCategoryFavorite = true;
                        }
                        categoryItem.Selected = category == currentCategory;
                        Logger.Debug($"categoryItem.Selected = {categoryItem.Selected}, category={category}");
                        favoriteItems.Add(categoryItem);
                    }
                }
            }
        }

        /// <summary>
        /// e.data is an object array holding the previously focused tile at [0] and the newly
        /// focused tile at [1]. On focus gained or moved, the debounce timer is restarted with the
        /// CategoryItem bound to the new tile. Losing focus stops the timer. A tile without a
        /// CategoryItem binding ends the handler early.
        /// </summary>
        private void CategoryFocusedEvent(object sender, ListBase.ListEventArgs e)
        {
            Logger.Debug($"[BEGIN] e.EventType={e.EventType}");
            TVSUtil.ApplyBoosting(500);
            Logger.Debug($"e.param={e.param}");
            foreach (var param in e.param)
            {
                Logger.Debug($"param={param}");
            }
            Logger.Debug($"e.data={(object[])e.data}");
            foreach (var data in (object[])e.data)
            {
                Logger.Debug($"data={data}");
            }

            if (e.EventType == ListBase.ListEventType.ItemFocusCleared)
            {
                Logger.Debug("Focus out - force change preview category");
                categoryChangeTimer.Stop();
            }
            // An item focused: moved to within the list or come to from another view (ITEM_FOCUS covered both).
            else if (e.EventType == ListBase.ListEventType.ItemFocused || e.EventType == ListBase.ListEventType.ItemFocusGained)
            {
                // Reads e.param[0] through [3] only for the log, so the list is expected to send
                // at least four parameters with these event types.
                Logger.Debug($"e.param={e.param}, e.params: " +
                             $"[0]={e.param[0]} [1]={e.param[1]} [2]={e.param[2]} [3]={e.param[3]}");

                TextTileBase focusFrom = (TextTileBase)((object[])e.data)[0];
                TextTileBase focusTo = (TextTileBase)((object[])e.data)[1];
                Logger.Debug($"focusFrom={focusFrom}\t focusTo={focusTo}");
                if (focusTo != null)
                {
                    CategoryItem data = focusTo.BindingContext as CategoryItem;
                    if (data == null)
                    {
                        Logger.Error("Not CategoryItem");
                        return;
                    }
                    else
                    {
                        Logger.Error($"data={data.Category} selected ={data.Selected}");
                        categoryChangeTimer.Start(data);
                    }
                }
            }
            Logger.Debug($"[END] e.EventType={e.EventType}");
        }

        /// <summary>
        /// Genre and ChannelType entries stand for the chosen subcategory at
        /// CurrentSubcategoryIndex; every other entry stands for its own category. A null item
        /// yields null.
        /// </summary>
        private Category GetCategoryFromCategoryItem(CategoryItem categoryItem)
        {
            Category category = null;
            if (categoryItem == null)
            {
                Logger.Warning("category Item is null");
                return null;
            }

            if ((categoryItem.Category.id != Category.ID.Genre) &&
                (categoryItem.Category.id != Category.ID.ChannelType))
            {
                category = categoryItem.Category;
            }
            else
            {
                category = categoryItem.SubCategories[categoryItem.CurrentSubcategoryIndex];
            }
            Logger.Error($"Category for: {categoryItem} is: {category}");

            return category;
        }

        /// <summary>
        /// Searches only the main list, comparing with ==, and returns null when nothing matches.
        /// Favorites are never returned.
        /// </summary>
        public CategoryItem GetCategoryItem(Category category)
        {
            Logger.Debug($"category={category}");
            return categoryItems.FirstOrDefault(ci => ci.Category == category);
        }

        /// <summary>
        /// A null category sends nothing. Otherwise PreviewCategoryChanged is sent immediately
        /// through EventManager.
        /// </summary>
        static private void NotifyPreviewCategoryChanges(Category category)
        {
            Logger.Info($"{category}");

            if( category == null )
            {
                Logger.Warning("Category is null, ignoring");
                return;
            }

            Logger.Error($"SendEvent PreviewCategoryChanged {category}");
            EventManager.Instance.SendEvent(Event.PreviewCategoryChanged, new CategoryEventArgs(category));
        }

        /// <summary>
        /// If a debounced preview is still pending, it is delivered now with the timer's stored
        /// payload, and the timer is then stopped. Callers run this before sending CategoryChanged,
        /// so the preview event for the last focus always comes before the change event.
        /// </summary>
        private void ForcePreviewCategoryChange()
        {
            Logger.Info("");

            if( categoryChangeTimer.Enabled )
            {
                Logger.Info("Force preview category change (as timer enabled)");
                ProcessPreviewCategoryChangeRequest( categoryChangeTimer.AdditionalData );
                categoryChangeTimer.Stop();
            }
        }

        /// <summary>
        /// index must be valid for the list chosen by isFavorite; no bounds check is made here. The
        /// event carries the entry's category, or its chosen subcategory for Genre/ChannelType. The
        /// bridges then mark the entry in one list and unselect the other list, so only one list
        /// shows a selection.
        /// </summary>
        private void NotifyCategoryChanges(int index, bool isFavorite)
        {
            CategoryItem category = isFavorite ? favoriteItems[index] : categoryItems[index];
            Logger.Debug($"category={category.Category}");
            if ((category.Category.id != Category.ID.Genre) &&
                (category.Category.id != Category.ID.ChannelType))
            {
                EventManager.Instance.SendEvent(Event.CategoryChanged, new CategoryEventArgs(category.Category));
            }
            else
            {
                Logger.Debug($"SendEvent CategoryChanged{category.Category.categoryName} categoryItem.currentSubcategoryIndex: {category.CurrentSubcategoryIndex}");
                EventManager.Instance.SendEvent(Event.CategoryChanged, new CategoryEventArgs(category.SubCategories[category.CurrentSubcategoryIndex]));
            }
            currentCategoryItemIndex = index;
            isCurrentCategoryFavorite = isFavorite;
            if (isFavorite)
            {
                Logger.Debug("Favorite");
                favoriteItemBridge.UpdateSelectedItem(index);
                categoryItemBridge.UnselectCurrentItem();
            }
            else
            {
                Logger.Debug("Category");
                categoryItemBridge.UpdateSelectedItem(index);
                favoriteItemBridge.UnselectCurrentItem();
            }
        }

        /// <summary>
        /// Only Execute and Click types act, and only for an index inside categoryItems. A plain
        /// category is committed at once. Genre and ChannelType instead open an option list of
        /// their subcategories anchored on the clicked view, and the change waits for
        /// OptionListItemSelected.
        /// </summary>
        private void OnCategoryClickEvent(object sender, ListBase.ItemClickEventArgs arg)
        {
            Logger.Debug($"arg.ItemIndex = {arg.ItemIndex}, arg.Type={arg.Type}");
            if (arg.Type == "Execute" || arg.Type == "Click")
            {
                Logger.Debug("");
                ForcePreviewCategoryChange();
                if (arg.ItemIndex >= 0 && arg.ItemIndex < categoryItems.Count)
                {
                    Category category = categoryItems[arg.ItemIndex].Category;
                    Logger.Debug($"selected category={category}");
                    if ((category.id != Category.ID.Genre) &&
                        (category.id != Category.ID.ChannelType))
                    {
                        NotifyCategoryChanges(arg.ItemIndex, false);
                    }
                    else
                    {
                        // Stored before the option list opens, because OptionListItemSelected uses
                        // it to know which entry's subcategory index to update.
                        currentCategoryItemIndex = arg.ItemIndex;
                        Logger.Debug($"sender={sender}");
                        if (listOptionHandler == null)
                        {
                            Logger.Error("listOptionHandler is null");
                            return;
                        }
                        var op = listOptionHandler(
                            (category.id == Category.ID.Genre)
                                ? ListOptionVariant.Genre
                                : ListOptionVariant.ChannelType,
                            arg.ItemView);
                        optionListView = new OptionListView(op, arg.ItemView, false);
                        subCategories = categoryItems[arg.ItemIndex].SubCategories;
                        List<Tizen.TV.FLUX.Component.ListOption.ItemData> itemList = new List<Tizen.TV.FLUX.Component.ListOption.ItemData>();
                        int currentIndex = -1;
                        if (categoryItems[arg.ItemIndex].HasSubcategories)
                        {
                            currentIndex = categoryItems[arg.ItemIndex].CurrentSubcategoryIndex;
                        }
                        Logger.Debug("Selected category is " + subCategories[currentIndex].categoryName);
                        int index = 0;
                        foreach (Category subCategory in subCategories)
                        {
                            Logger.Debug("category: " + subCategory.categoryName);
                            index++;
                            itemList.Add(new Tizen.TV.FLUX.Component.ListOption.ItemData()
                            {
                                MainText = Utils.GetTextFromSIDOrEnterSID(subCategory.categoryName)
                            });
                        }
                        optionListView.SetDataList(itemList);
                        Logger.Debug($"currentCatery={CategoryCache.CurrentCategory}");
                        // The check mark is shown only when the entry's remembered subcategory is
                        // also the category in CategoryCache. Focus still goes to that
                        // subcategory, or to 0 when there is none.
                        if (currentIndex >= 0 && CategoryCache.CurrentCategory == subCategories[currentIndex])
                        {
                            Logger.Debug($"Current category is in optionListView at position {currentIndex}");
                            optionListView.SetSelectedItemIndex(currentIndex);
                        }
                        else
                        {
                            Logger.Debug($"Current category is in NOT optionListView. Will NOT add check.");
                        }

                        int initiallyFocusedIndex = currentIndex == -1 ? 0 : currentIndex;
                        optionListView.SetFocusTo(initiallyFocusedIndex);
                        optionListView.Focused += OptionListItemFocused;
                        optionListView.Selected += OptionListItemSelected;
                    }
                }
            }
            Logger.Debug("");
        }

        /// <summary>
        /// e is the chosen row, which matches the subCategories index because the rows were built
        /// in the same order. The choice is written back to the owning entry, committed as a
        /// main-list change, and the option list state is then released.
        /// </summary>
        private void OptionListItemSelected(object sender, uint e)
        {
            Logger.Debug($"e={e}");
            if (subCategories == null)
            {
                Logger.Error("subCategories is null");
                return;
            }

            ForcePreviewCategoryChange();

            Category category = subCategories[(int)e];
            if (category != null)
            {
                if (categoryItems.Count > currentCategoryItemIndex)
                {
                    categoryItems[currentCategoryItemIndex].CurrentSubcategoryIndex = (int)e;
                }
                else
                {
                    Logger.Error("current category index is out of range");
                    global::System.Diagnostics.Debug.Assert(currentCategoryItemIndex >= 0 && categoryItems.Count > currentCategoryItemIndex, "current category index is out of range");
                }
            }
            NotifyCategoryChanges(currentCategoryItemIndex, false);
            optionListView.Focused -= OptionListItemFocused;
            optionListView.Selected -= OptionListItemSelected;
            subCategories = null;
            optionListView = null;
        }

        /// <summary>
        /// Focus moving inside the open option list restarts the debounce timer with that
        /// subcategory itself, so the preview path receives a Category rather than a CategoryItem.
        /// </summary>
        private void OptionListItemFocused(object sender, uint e)
        {
            Logger.Debug($"e={e}");
            if (subCategories == null)
            {
                Logger.Error("subCategories is null");
                return;
            }

            Category category = subCategories[(int)e];
            if (category == null)
            {
                Logger.Error("No such subcategory");
                return;
            }
            categoryChangeTimer.Start(category);
        }

        /// <summary>
        /// Unlike a main entry, a favorite opens no option list: a valid click always commits
        /// directly, and the pending preview is flushed first.
        /// </summary>
        private void OnFavoriteClickEvent(object sender, ListBase.ItemClickEventArgs arg)
        {
            Logger.Debug($"arg.ItemIndex = {arg.ItemIndex}, arg.Type={arg.Type}");
            if (arg.Type == "Execute" || arg.Type == "Click")
            {
                Logger.Debug("");
                if (arg.ItemIndex >= 0 && arg.ItemIndex < favoriteItems.Count)
                {
                    ForcePreviewCategoryChange();
                    NotifyCategoryChanges(arg.ItemIndex, true);             
                }
            }
            Logger.Debug("");
        }

        /// <summary>
        /// When the option list closes while a preview is pending, ForceElapsed is called before
        /// Stop, so the pending preview is handled instead of dropped.
        /// </summary>
        private void OptionListHiddenEvent(object eventData, object userData)
        {
            Logger.Debug("");
            if( categoryChangeTimer.Enabled )
            {
                categoryChangeTimer.ForceElapsed();
                categoryChangeTimer.Stop();
            }
        }

        /// <summary>
        /// Stops the timer without processing its payload, so a pending preview is discarded. The
        /// option list is hidden, and the field is cleared so it is not reused.
        /// </summary>
        private void HideOptionListView()
        {
            categoryChangeTimer.Stop();

            if (optionListView != null)
            {
                optionListView.Hide();
                optionListView = null;
            }
        }

        public void HideAllChildWindows()
        {
            Logger.Debug("");
            HideOptionListView();
        }

        /// <summary>
        /// Right on key down commits the focused entry of whichever list raised the event, with the
        /// favorite flag set when the source is favoriteListView. The key is consumed only in that
        /// case. A negative focused index, or any other key or state, returns false.
        /// </summary>
        private bool OnCategoryKeyEvent(object source, NUI.BaseComponents.View.KeyEventArgs e)
        {
            Logger.Debug($"event={e}");
            Logger.Debug("event.Key.KeyPressedName=" + e.Key.KeyPressedName);
            Logger.Debug($"source={source}, {source.GetHashCode()}");
            if (e.Key.State == Tizen.NUI.Key.StateType.Down)
            {
                if (e.Key.KeyPressedName == "Right")
                {
                    Logger.Debug("Right");
                    int group;
                    int index = 0;
                    ((ListBase)source).GetFocusedItemIndex(out group, out index);
                    ListBase list = (ListBase)source;
                    Logger.Debug($"group={group}, index={index}");
                    if (index < 0)
                    {
                        Logger.Error($"invalid index={index}");
                        return false;
                    }
                    ForcePreviewCategoryChange();
                    NotifyCategoryChanges(index, (ListBase)source == favoriteListView);
                    return true;
                }
            }
            return false;
        }
        public void FocusCategory(object eventData, object userData)
        {
            SetFocusOnCategory();
        }

        /// <summary>
        /// Only Favorite categories are renamed. The matching favorite entry is found with
        /// CategoryItemSearch.ByCategory over the whole favorites list and updated in place.
        /// </summary>
        private void CategoryNameChanged(object eventData, object userData)
        {
            Logger.Debug("");
            Category cat = (Category)eventData;
            if (cat == null)
            {
                Logger.Error("category is null");
                return;
            }
            Logger.Debug("catName=" + cat.categoryName);
            if (cat.id != Category.ID.Favorite)
            {
                Logger.Error("Only favorites can change name but category is " + cat.categoryName);
                return;
            }
            CategoryItemSearch search = new CategoryItemSearch(cat);
            int index = Utils.FindIndex(favoriteItems, 0, favoriteItems.Count, search.ByCategory);
            Logger.Debug($"index={index}");
            favoriteItems[index].UpdateCategory(cat);
        }

        /// <summary>
        /// Both bridges receive the same handler, so both lists report select-icon changes to one
        /// callback.
        /// </summary>
        public void SetCallbacks(ParentOnOffHandler selectIconOnOff)
        {
            categoryItemBridge.SelectIconOnOff = selectIconOnOff;
            favoriteItemBridge.SelectIconOnOff = selectIconOnOff;
        }
        private void SetFocusToAllEvent(object eventData, object userData)
        {
            SetFocusToAll();
        }
        /// <summary>
        /// Focuses the All entry in group 0 of the main list. Its index comes from IndexOf of the
        /// first All item, so it would be -1 if there were no such entry.
        /// </summary>
        public void SetFocusToAll()
        {
            Logger.Debug("SetFocusToAll");
            int index = categoryItems.IndexOf(categoryItems.Where(X => X.Category.id == Category.ID.All).FirstOrDefault());
            categoryListView.SetFocusTo(0, index);
        }

        /// <summary>
        /// Uses the position recorded by LoadAllCategories or NotifyCategoryChanges. In the
        /// favorite case it relies on favoriteListView having been set.
        /// </summary>
        public void SetFocusOnCategory()
        {
            Logger.Debug($"SetFocusOnCategory currentCategoryItemIndex={currentCategoryItemIndex}");
            if (currentCategoryItemIndex == -1)
            {
                SetFocusToAll();
            }
            else if (isCurrentCategoryFavorite)
            {
                favoriteListView.SetFocusTo(0, currentCategoryItemIndex);
            }
            else
            {
                categoryListView.SetFocusTo(0, currentCategoryItemIndex);
            }
        }
        /// <summary>
        /// True once at least one favorite entry has been loaded.
        /// </summary>
        public bool HasFavorites()
        {
            Logger.Debug($"favoriteItems.Count= {favoriteItems.Count}");
            return favoriteItems.Count > 0;
        }
    }
}
