/*
 * Drives the channel search popup, which shows one row for each of the five criteria (channel
 * type, satellite, provider, transponder, scrambled mode), each with its current choice. Clicking
 * a row opens an option list for that criterion. Each criterion list starts with an "All" entry at
 * index 0, and selectedCriteria holds the chosen index for each list. Choosing a satellite
 * rebuilds the provider and transponder lists, and their rows are enabled only while a specific
 * satellite is chosen. CreatePopup must run before any row exists, and the OK handler sends the
 * selected ids as a SatelliteSearchInfo event.
 */
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.TV.App.ChannelList.Common;
using Tizen.TV.App.ChannelList.ChannelManagerTextResources.TextResources;
using Tizen.TV.FLUX.Component;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using static Tizen.TV.App.ChannelList.Common.TVSUtil;



namespace Tizen.TV.App.ChannelList.ChannelManager
{
    /// <summary>
    /// This object manages the Search-Popup and its creation and destruction. It is instanced once in the PopupManager.
    /// At its end the Popup-Layout will be wrapped in the FLUX-Popup.
    /// </summary>
    public class SearchPopupViewModel : CustomPopupViewModel
    {
        /// <summary>
        /// Holds a reference to the method that must find a ListOption for the specified searchCriteria.
        /// </summary>
        /// <param name="variant">The searchCriteria for which the ListOption must be returned.</param>
        /// <param name="parent"></param>
        /// <returns>A tuple with a reference to the ListOption and a special title to apply for this ListOption.</returns>
        public delegate (ListOption,string) GetListOptionHandler(ListOptionVariant variant, ComponentBase parent);


        /// <summary>
        /// Searchcriteria as defined in CI-(1)21
        /// </summary>
        private enum Criteria
        {
            /// <summary>
            /// Each value is also the index of its criterion in searchCriteria, selectedCriteria,
            /// criteriaNames and criteriaList, so these numbers and the order of criteriaNames must
            /// stay in step; OnOptionSelected also addresses rows 2 and 3 directly as Provider and
            /// Transponder.
            /// </summary>
            ChannelType = 0,
            Satellite = 1,
            Provider = 2,
            Transponder = 3,
            ScrambledMode = 4,
        };

        /// <summary>
        /// Holds a reference to the method that must find a ListOption for the specified searchCriteria.
        /// </summary>
        public GetListOptionHandler listOptionHandler { get; set; }


        /// <summary>
        /// Supplies MainLayout.GetListOption, which CreatePopup installs as listOptionHandler.
        /// </summary>
        public LayoutManager LayoutManager { get; }

        /// <summary>
        /// Created in CreatePopup and set back to null in DisposePopup; LoadData, OnOptionSelected
        /// and ShowPopup dereference it, so they need a created popup.
        /// </summary>
        private SearchPopupLayout popupLayout = null;
        /// <summary>
        /// The option list opened for a clicked row; OnOptionSelected drops it, and DisposePopup
        /// disposes it if it is still set.
        /// </summary>
        private OptionListView listOption = null;
        /// <summary>
        /// Row data bound to the popup list: FieldValue shows the chosen entry's name, and
        /// IsDisabled makes HandleItemClick ignore the row.
        /// </summary>
        private ObservableCollection<CriteriaListItemData> criteriaList = null;
        /// <summary>
        /// Must equal the number of Criteria values and the length of criteriaNames, because the
        /// loops index all of them up to this count.
        /// </summary>
        public const int searchCriteriaCount = 5;
        /// <summary>
        /// Per criterion, an index into searchCriteria[c]; 0 means "All". The values persist in
        /// this instance, so a reopened popup starts from the previous choices.
        /// </summary>
        private int[] selectedCriteria = new int[searchCriteriaCount];

        /// <summary>
        /// One list per criterion, rebuilt by the Prepare methods each time LoadData runs.
        /// </summary>
        private List<SearchCriteria>[] searchCriteria = new List<SearchCriteria>[searchCriteriaCount];
        /// <summary>
        /// The row whose option list is open; OnOptionSelected receives only the item index, so it
        /// uses this to know which criterion to update.
        /// </summary>
        private int currentOptionList = 0;
        private string[] criteriaNames = { Resources.SID_CHANNEL_TYPE, Resources.SID_SATELLITE, Resources.SID_PROVIDER,
                                            Resources.SID_TRANSPONDER, Resources.SID_MODE };

        /// <summary>
        /// The TTS read options that were active before CreatePopup replaced them; they are
        /// non-null only while the popup exists.
        /// </summary>
        private TTSLogic.ReadContentOption? callersReadContentOption = null;
        private TTSLogic.ReadContentSubOption? callersReadContentSubOption = null;

        /// <summary>
        /// The base class receives the events that belong to the OK and Cancel buttons.
        /// </summary>
        public SearchPopupViewModel(LayoutManager layoutManager) : base(Event.PopupSearchOKClicked, Event.PopupSearchCancelClicked)
        {
            this.LayoutManager = layoutManager;
            // Every criterion starts with an empty list and the "All" selection at index 0.
            for (int c = 0; c < searchCriteriaCount; c++)
            {
                searchCriteria[c] = new List<SearchCriteria>();
                selectedCriteria[c] = 0;
            }
        }


        /// <summary>
        /// The finalizer still restores any saved TTS options through Dispose and DisposePopup.
        /// </summary>
        ~SearchPopupViewModel()
        {
            Logger.Debug();
            Dispose();
        }

        public override void Dispose()
        {
            Logger.Debug();
            // DisposePopup runs first, so the TTS options are restored and the click handler is
            // detached before the lists are cleared.
            DisposePopup();
            base.Dispose();
            // The null-conditional operator covers an instance whose popup was never created,
            // where criteriaList is still null.
            criteriaList?.Clear();
            foreach (List<SearchCriteria> c in searchCriteria)
            {
                c.Clear();
            }
        }


        /// <summary>
        /// Creates a Popup-Layout and wraps it in a FLUX-Popup.
        /// Does not destroy or show the popup.
        /// </summary>
        /// <param name="popupLayer">Popup-Layer the Layout should be placed on.</param>
        /// <returns>The created Popup Layout and the Flux popup.</returns>
        public override (Layout, PopupBase) CreatePopup(Layer popupLayer, object additionalInformation = null)
        {
            Logger.Debug();
            // The handler is called with ListOptionVariant.Sort and the clicked view; the tuple it
            // returns builds the OptionListView in HandleItemClick.
            listOptionHandler = new GetListOptionHandler(this.LayoutManager.MainLayout.GetListOption);

            popupLayout = new SearchPopupLayout(popupLayer, LayoutTypes.Frame, false);
            popupLayout.BindingContext = this;
            // LoadData binds the rows to popupLayout.List, so it must run after the layout exists.
            LoadData();
            // The Cancel button gets the initial focus in the button bar.
            popupLayout.PopupBottom.FocusedButtonIndex = (int)SearchPopupLayout.SearchPopupButtons.CANCEL_BUTTON_INDEX;
            popupLayout.PopupBottom.TitleText = Resources.SID_SEARCH;
            popupLayout.PopupBottom.SetButtonText((int)SearchPopupLayout.SearchPopupButtons.OK_BUTTON_INDEX, Resources.SID_SEARCH);
            popupLayout.PopupBottom.SetButtonText((int)SearchPopupLayout.SearchPopupButtons.CANCEL_BUTTON_INDEX, Resources.SID_CANCEL);
            popupLayout.List.ItemClickEvent += HandleItemClick;

            // The caller's TTS mode is saved before it is switched to SearchChannels/FirstEntry;
            // DisposePopup puts it back.
            callersReadContentOption = TTSLogic.readContentOption;
            TTSLogic.readContentOption = TTSLogic.ReadContentOption.SearchChannels;
            callersReadContentSubOption = TTSLogic.readContentSubOption;
            TTSLogic.readContentSubOption = TTSLogic.ReadContentSubOption.FirstEntry;
            return (popupLayout, popupLayout.PopupBottom);
        }

        /// <summary>
        /// Destroys the content of the popup.
        /// </summary>
        public override void DisposePopup()
        {
            Logger.Debug($"popupLayout='{popupLayout}', listOption='{listOption}'");
            // Each saved value is nulled after it is restored, so a later Dispose call cannot
            // write it a second time.
            if (callersReadContentOption != null)
            {
                TTSLogic.readContentOption = callersReadContentOption.Value;
                callersReadContentOption = null;
            }
            if (callersReadContentSubOption != null)
            {
                TTSLogic.readContentSubOption = callersReadContentSubOption.Value;
                callersReadContentSubOption = null;
            }

            if (popupLayout != null)
            {

                // The click handler is detached before the layout is disposed, so the layout keeps
                // no reference to this view model.
                popupLayout.List.ItemClickEvent -= HandleItemClick;
                popupLayout.Dispose();
                popupLayout = null;
            }
            if (listOption != null)
            {
                listOption.Dispose();
                listOption = null;
            }

        }

        /// <summary>
        /// Reacts on click on OK-Button.
        /// </summary>
        /// <param name="eventData"></param>
        /// <param name="userData"></param>
        protected override void HandleOnButton0(object eventData, object userData)
        {
            Logger.Debug("on OK button");
            // Each field takes the Id of the selected entry. With every selection at 0 ("All"),
            // ChannelType, SatelliteId and ScrambledMode become -1 and ProviderId becomes 0.
            SatelliteSearchInfo searchInfo = new SatelliteSearchInfo
            {
                Exist = true,
                ChannelType = (int)searchCriteria[(int)Criteria.ChannelType][selectedCriteria[(int)Criteria.ChannelType]].Id,
                SatelliteId = (int)searchCriteria[(int)Criteria.Satellite][selectedCriteria[(int)Criteria.Satellite]].Id,
                ProviderId = (ulong)searchCriteria[(int)Criteria.Provider][selectedCriteria[(int)Criteria.Provider]].Id,
                TransponderId = (ushort)searchCriteria[(int)Criteria.Transponder][selectedCriteria[(int)Criteria.Transponder]].Id,
                ScrambledMode = (int)searchCriteria[(int)Criteria.ScrambledMode][selectedCriteria[(int)Criteria.ScrambledMode]].Id,
            };

            EventManager.Instance.SendEvent(Event.ChannelManagerOnSearch, searchInfo);
            ChannelManagerApp.PopupManager.Hide();

            Logger.Debug($"TTSLogic.FilteredChannelCount={TTSLogic.FilteredChannelCount} TTSLogic.FirstFilteredChannel={TTSLogic.FirstFilteredChannel}");
            // TTSLogic.FilteredChannelCount and FirstFilteredChannel are read after the event is
            // sent and the popup is hidden. When the count is above zero, focus moves to the
            // channel list and the first channel is spoken, and both values are then reset to -1
            // and null, so it is spoken only once.
            if (TTSLogic.FilteredChannelCount > 0)
            {
                FocusManager.Instance.SetCurrentFocusView(ChannelManagerApp.LayoutManager.ChannelListView);
                if (TTSLogic.FirstFilteredChannel != null)
                {
                    TTSManager.Instance.Speak(TTSLogic.ChannelItemText(TTSLogic.FirstFilteredChannel, true));
                    TTSLogic.FilteredChannelCount = -1;
                    TTSLogic.FirstFilteredChannel = null;
                }
            }
        }

        /// <summary>
        /// View of a criteria was clicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleItemClick(object sender, ListBase.ItemClickEventArgs e)
        {
            Logger.Debug($"{e.ItemIndex}, {e.ItemView.ChildCount}");

            // Only TextTileSingleLine rows react. Disabled rows, which are Provider and
            // Transponder while satellite "All" is selected, do nothing.
            if (e.ItemView is TextTileSingleLine)
            {
                Logger.Debug($"true");
                if (criteriaList[e.ItemIndex].IsDisabled)
                {
                    Logger.Debug("Option is disabled");
                    return;
                }
                TextTileSingleLine part = (TextTileSingleLine)e.ItemView;

                Logger.Debug($"X: {part.UnitPositionX} , Y: {part.UnitPositionX}");
                listOption = new OptionListView(listOptionHandler(ListOptionVariant.Sort, e.ItemView),
                                                            e.ItemView, true);
                List<ListOption.ItemData> listOptionItemData = new List<ListOption.ItemData>();

                // Records the clicked criterion for OnOptionSelected.
                currentOptionList = e.ItemIndex;

                List<SearchCriteria> opt = searchCriteria[currentOptionList];
                if (opt == null)
                {
                    Logger.Error("Option list is null");
                }
                else
                {
                        foreach (SearchCriteria c in opt)
                        {
                            Logger.Debug("name=" + c.Name);
                            ListOption.ItemData itemData = new ListOption.ItemData { MainText = c.Name };
                            Logger.Debug("itemData.MainText=" + itemData.MainText);
                            listOptionItemData.Add(itemData);
                        }
                        Logger.Debug($"listOptionItemData={listOptionItemData.Count}");
                        listOption.SetDataList(listOptionItemData);

                        // The option list opens with the criterion's current choice selected and
                        // focused.
                        int indexOfCurrent = selectedCriteria[e.ItemIndex];
                        Logger.Debug($"indexOfCurrent = {indexOfCurrent}");
                        listOption.SetSelectedItemIndex(indexOfCurrent);
                        listOption.SetFocusTo(indexOfCurrent);

                        // Both handlers are detached again in OnOptionSelected once a choice is
                        // made.
                        listOption.Selected += OnOptionSelected;
                        listOption.Focused += OnOptionFocused;
                }
            }
        }

        private void OnOptionFocused(object sender, uint e)
        {
        }

        /// <summary>
        /// One of the search criteria was selected, update the widgets and enable/disable affected criteria.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnOptionSelected(object sender, uint e)
        {
            int index = (int)e;
            List<SearchCriteria> opt = searchCriteria[currentOptionList];
            Logger.Debug($"SetSelectedOptionByIndex({currentOptionList},{index}) name: {opt[index].Name}");

            // Stores the new choice and shows its name in the row.
            selectedCriteria[currentOptionList] = index;

            criteriaList[currentOptionList].FieldValue = opt[index].Name;
            // After a satellite change, provider and transponder fall back to index 0 ("All"),
            // which is "All" in both the old and the rebuilt lists. The lists are then rebuilt for
            // the new satellite's Id; for example, choosing the entry at index 2 loads that
            // satellite's transponders and providers.
            if (currentOptionList == (int)Criteria.Satellite)
            {
                selectedCriteria[(int)Criteria.Transponder] = 0;
                selectedCriteria[(int)Criteria.Provider] = 0;
                criteriaList[(int)Criteria.Transponder].FieldValue = searchCriteria[(int)Criteria.Transponder][0].Name;
                criteriaList[(int)Criteria.Provider].FieldValue = searchCriteria[(int)Criteria.Provider][0].Name;
                PrepareTransponderListForSearch((int)opt[index].Id);
                PrepareProviderListForSearch((int)opt[index].Id);
            }

            // Provider and Transponder can be picked only when a specific satellite (index above
            // 0) is chosen.
            bool disabled = selectedCriteria[(int)Criteria.Satellite] == 0;
            criteriaList[(int)Criteria.Provider].IsDisabled = disabled;
            criteriaList[(int)Criteria.Transponder].IsDisabled = disabled;

            // Detaches the handlers and drops the reference; the next row click creates a new
            // OptionListView.
            listOption.Selected -= OnOptionSelected;
            listOption.Focused -= OnOptionFocused;
            listOption = null;
            // Rows 2 and 3 are the loaded item views for Provider and Transponder, so their
            // enabled state matches IsDisabled.
            popupLayout.List.GetLoadedItemView(0, 2).Disabled = disabled;
            popupLayout.List.GetLoadedItemView(0, 3).Disabled = disabled;
        }

        private void LoadData()
        {
            Logger.Debug();
            // Prepare
            PrepareCriteriaListForSearch();

            // generates list for the UI 
            Logger.Debug();
            // Builds one row per criterion, in Criteria order, with its label and the name of the
            // selected entry.
            criteriaList = new ObservableCollection<CriteriaListItemData>();
            for (int c = 0; c < searchCriteriaCount; c++)
            {
                Logger.Debug($"{searchCriteria[c].Count}");
                Logger.Debug($"{selectedCriteria[c]}");
                // The stored selectedCriteria[c] has to be a valid index in the list just rebuilt
                // for that criterion.
                Logger.Debug($"{c}, {criteriaNames[c]}, {searchCriteria[c][selectedCriteria[c]].Name}");
                criteriaList.Add(new CriteriaListItemData(criteriaNames[c],
                                                            searchCriteria[c][selectedCriteria[c]].Name ,
                                                            false));
            }
            // The same rule as in OnOptionSelected, applied when the popup opens.
            bool disabled = selectedCriteria[(int)Criteria.Satellite] == 0;
            criteriaList[(int)Criteria.Provider].IsDisabled = disabled;
            criteriaList[(int)Criteria.Transponder].IsDisabled = disabled;

            popupLayout.List.SetBridge(new ViewModel.SearchItemBridge());
            popupLayout.List.ItemsSource = criteriaList;
        }

        /// <summary>
        /// The satellite list is built before the transponder and provider lists, because those
        /// read the current satellite selection.
        /// </summary>
        private void PrepareCriteriaListForSearch()
        {
            Logger.Debug();
            PrepareChannelTypeListForSearch();
            PrepareSatelliteListForSearch();
            int selectedSatelliteId = (int)searchCriteria[(int)Criteria.Satellite][selectedCriteria[(int)Criteria.Satellite]].Id;
            Logger.Debug($"selectedSatelliteId: {selectedSatelliteId}");
            PrepareTransponderListForSearch(selectedSatelliteId);
            PrepareProviderListForSearch(selectedSatelliteId);
            PrepareScrambledModeForSearch();
        }

        private void PrepareChannelTypeListForSearch()
        {
            Logger.Debug();
            searchCriteria[(int)Criteria.ChannelType].Clear();
            // In this list "All" has Id -1, and the other three entries have Ids 1 to 3.
            searchCriteria[(int)Criteria.ChannelType].Add(new SearchCriteria(-1L, Resources.SID_ALL));
            searchCriteria[(int)Criteria.ChannelType].Add(new SearchCriteria(1L, Resources.SID_TV));
            searchCriteria[(int)Criteria.ChannelType].Add(new SearchCriteria(2L, Resources.SID_RADIO));
            searchCriteria[(int)Criteria.ChannelType].Add(new SearchCriteria(3L, Resources.SID_DATA_OTHER));
        }

        private void PrepareSatelliteListForSearch()
        {
            Logger.Debug();
            searchCriteria[(int)Criteria.Satellite].Clear();
            searchCriteria[(int)Criteria.Satellite].Add(new SearchCriteria(-1L, Resources.SID_ALL));
            // The satellites from TVSUtil follow "All", so satellite index n>0 is the (n-1)th
            // satellite returned.
            searchCriteria[(int)Criteria.Satellite].AddRange(TVSUtil.GetSatellitesForSearchCriteria());
        }

        /// <summary>
        /// Builds the provider list for the satellite currently chosen in selectedCriteria; "All"
        /// here has Id 0, not -1.
        /// </summary>
        private void PrepareProviderListForSearch(int id)
        {
            Logger.Debug();
            int satelliteIndex = (int)Criteria.Satellite;
            searchCriteria[(int)Criteria.Provider].Clear();
            searchCriteria[(int)Criteria.Provider].Add(new SearchCriteria(0L, Resources.SID_ALL));
            // With satellite "All" selected, the list holds only its own "All" entry.
            if (selectedCriteria[satelliteIndex] > 0)
            {
                searchCriteria[(int)Criteria.Provider].AddRange(TVSUtil.GetProvidersForSearchCriteria((int)searchCriteria[satelliteIndex][selectedCriteria[satelliteIndex]].Id));
            }

        }

        /// <summary>
        /// Builds the transponder list for satellite id, but only while a specific satellite is
        /// selected; otherwise only "All" (Id -1) remains.
        /// </summary>
        private void PrepareTransponderListForSearch(int id)
        {
            Logger.Debug($"Satellite id: {id}");
            int satelliteIndex = (int)Criteria.Satellite;
            searchCriteria[(int)Criteria.Transponder].Clear();
            searchCriteria[(int)Criteria.Transponder].Add(new SearchCriteria(-1L, Resources.SID_ALL));
            if (selectedCriteria[satelliteIndex] > 0)
            {
                searchCriteria[(int)Criteria.Transponder].AddRange(TVSUtil.GetTranspondersForSearchCriteria((id)));
            }
        }

        private void PrepareScrambledModeForSearch()
        {
            Logger.Debug();
            searchCriteria[(int)Criteria.ScrambledMode].Clear();
            // Scrambled mode offers "All" (-1), free (0) and scrambled (1).
            searchCriteria[(int)Criteria.ScrambledMode].Add(new SearchCriteria(-1L, Resources.SID_ALL));
            searchCriteria[(int)Criteria.ScrambledMode].Add(new SearchCriteria(0L, Resources.SID_FREE_NEUTRALID));
            searchCriteria[(int)Criteria.ScrambledMode].Add(new SearchCriteria(1L, Resources.SID_SCRAMBLED));
        }

        internal void ShowPopup()
        {
            Logger.Debug();
            // After the popup is shown, focus goes to row 0, the channel type row.
            ChannelManagerApp.PopupManager.CreateCustomPopup(this, null);
            ChannelManagerApp.PopupManager.Show();
            popupLayout.List.SetFocusTo(0, 0);
            Logger.Debug();
        }

        internal void HidePopup()
        {
            Logger.Debug();
            ChannelManagerApp.PopupManager.Hide();
            Logger.Debug();
        }
    }
}
