/*
 * Runs a setup wizard whose pages come from two kinds of library: "dotnet" activities created in
 * this process, and "native" pages shown by a separate app reached through
 * WizardInteractionManager. Initialize loads library and page data into the All* tables, creates
 * dotnet activities, wraps native pages as legacy pages, then starts the wizard at once or, when
 * native pages exist, after a one-minute timer or an earlier ShowWizard. StartWizard,
 * RestructOrderedPage and the two Rearrange methods rebuild ValidPageList with each page's style
 * and step number. The Goto methods walk that list, skip pages and run fade motions, keeping
 * currentPageindex and prevPageindex in step with WizardContext.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Tizen.Applications;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.Wizard.Core.Utils;
using Timer = Tizen.NUI.Timer;

namespace Tizen.TV.Service.Wizard.Core
{
    /// <summary>
    /// Shared through Singleton and acting as the IWizardPageControlListener that pages call to
    /// move, exit, control the view or send logs and messages. All page navigation state lives in
    /// the fields and tables at the end of the class and in WizardContext, so every public method
    /// here reads or rewrites that shared state.
    /// </summary>
    internal sealed class WizardAppManager : Singleton<WizardAppManager>, IWizardPageControlListener
    {
        /// <summary>
        /// WIZARD_STYLE_NATIVE
        /// </summary>
        public const string WIZARD_STYLE_NATIVE = "native";

        /// <summary>
        /// WIZARD_STYLE_DOTNET
        /// </summary>
        public const string WIZARD_STYLE_DOTNET = "dotnet";

        /// <summary>
        /// 1000 * 60 gives 60000, the one-minute delay in milliseconds that Initialize gives the
        /// native app before starting the wizard on its own.
        /// </summary>
        private const uint TIMER_PERIOD = 1000 * 60;

#region Interface Methods

        /// <summary>
        /// Initialize
        /// </summary>
        public void Initialize()
        {
            FSLogger.Info();

            // The fade handlers are attached before any page exists, so the motion that
            // StartWizard runs for a first dotnet page reports back to OnFadeInAniFinished and
            // OnFadeOutAniFinished, which re-enable moves and show or hide pages.
            Singleton<WizardViewManager>.GetInstance().AddMotionEvent(OnFadeInAniFinished, OnFadeOutAniFinished);
            Singleton<WizardViewManager>.GetInstance().ShowEmptyBG();

            //dotnet
            List<LibData> libDataList = Singleton<WizardDataParser>.GetInstance().GetLibDataList();
            // AllLibList maps each library name to its style. Dictionary.Add throws
            // ArgumentException if the parser returns the same library name twice.
            foreach (LibData lib in libDataList)
            {
                AllLibList.Add(lib.name, lib.style);
                FSLogger.Info("lib.name:" + lib.name + ", activity.style:" + lib.style);
                // hasNative becomes true as soon as any one library has the native style, and it
                // decides the whole start path further down.
                if (!hasNative && WIZARD_STYLE_NATIVE == lib.style)
                {
                    FSLogger.Info("has native page");
                    hasNative = true;
                }
            }

            // dotnet & native
            Singleton<WizardContext>.GetInstance().AllPageListFromJson.Clear();
            // AllPageListFromJson keeps the parser's page order, while AllPageList is keyed by
            // page name, so a repeated page_name makes Add throw.
            List<PageData> pageDataList = Singleton<WizardDataParser>.GetInstance().GetPageDataList();
            foreach (PageData page in pageDataList)
            {
                Singleton<WizardContext>.GetInstance().AllPageListFromJson.Add(page.page_name);
                AllPageList.Add(page.page_name, page);
                // Only the first page seen for an activity sets that activity's style and
                // lib_name; later pages of the same activity do not change either table.
                if (!AllActivityStyleList.ContainsKey(page.activity_name))
                {
                    AllActivityStyleList.Add(page.activity_name, page.style);
                    AllActivityLibList.Add(page.activity_name, page.lib_name);
                }
            }

            FSLogger.Info($"AllLibList count {AllLibList.Count}");
            FSLogger.Info($"AllPageList count {AllPageList.Count}");

            // Each dotnet activity is created on the shared content layer. Native activities are
            // not created here and are handled as legacy pages below.
            foreach (KeyValuePair<string, string> kv in AllActivityStyleList)
            {
                FSLogger.Info("activity name: " + kv.Key);
                if (kv.Value == WIZARD_STYLE_DOTNET)
                {
                    WizardActivity activity = Singleton<WizardActivityManager>.GetInstance().Create(kv.Key, Singleton<WizardViewManager>.GetInstance().ContentLayer);
                    if (activity != null)
                    {
                        // prodPageList refers to the activity's own dictionary, so pages the
                        // activity offers that are not in the page data are removed from it in
                        // place. Only pages named in the data are then registered.
                        Dictionary<string, IWizardProdPage> prodPageList = activity.ProdPageList;

                        foreach (var page in activity.ProdPageList)
                        {
                            if (!AllPageList.ContainsKey(page.Key))
                            {
                                prodPageList.Remove(page.Key);
                            }
                        }

                        // The page manager gets the filtered production pages. The mobile connect
                        // manager gets the activity's mobile pages as they are, without filtering.
                        Singleton<WizardPageManager>.GetInstance().Register(prodPageList);
                        Singleton<WizardMobileConnectManager>.GetInstance().RegisterPageForMobile(activity.MobilePageList);
                    }
                }
            }

            // native
            FSLogger.Info($"hasNative {hasNative}");
            if (hasNative)
            {
                // Two separate WizardLegacyPage objects are built for each native page: one goes
                // to the page manager and one to mobile connect. Both use the activity name, the
                // page name and the content layer.
                Dictionary<string, IWizardProdPage> nativePageList = new Dictionary<string, IWizardProdPage>();
                Dictionary<string, IWizardMobilePage> nativeMobilePageList = new Dictionary<string, IWizardMobilePage>();
                foreach (KeyValuePair<string, PageData> page in AllPageList)
                {
                    // This lookup always finds a key, because the page loop above added every
                    // page's activity_name to AllActivityStyleList.
                    if (AllActivityStyleList[page.Value.activity_name] == WIZARD_STYLE_NATIVE)
                    {
                        nativePageList.Add(page.Value.page_name, new Legacy.WizardLegacyPage(page.Value.activity_name, page.Value.page_name, Singleton<WizardViewManager>.GetInstance().ContentLayer));
                        nativeMobilePageList.Add(page.Value.page_name, new Legacy.WizardLegacyPage(page.Value.activity_name, page.Value.page_name, Singleton<WizardViewManager>.GetInstance().ContentLayer));
                    }
                }

                // This extra legacy page uses the same string as activity and page name. It goes
                // only into the mobile list, so the page manager never sees it.
                nativeMobilePageList.Add("mva-selection-page", new Legacy.WizardLegacyPage("mva-selection-page", "mva-selection-page", Singleton<WizardViewManager>.GetInstance().ContentLayer));
                Singleton<WizardMobileConnectManager>.GetInstance().RegisterPageForMobile(nativeMobilePageList);
                // Mobile connect is initialized only after all native mobile pages are registered.
                // In the dotnet-only branch it is likewise initialized before StartWizard.
                Singleton<WizardMobileConnectManager>.GetInstance().Initialize();

                Singleton<WizardPageManager>.GetInstance().Register(nativePageList);
                FSLogger.Info($"Native page count {nativePageList.Count}");

                // A timer left from an earlier Initialize is stopped and disposed first, so only
                // one delayed start can be pending.
                if (timer != null)
                {
                    timer.Stop();
                    timer.Dispose();
                    timer = null;
                }

                // This is the fallback start. When the timer fires, StartWizard runs, unless
                // ShowWizard has already consumed the timer and started the wizard.
                timer = new Timer(TIMER_PERIOD);

                // The handler clears timer before calling StartWizard, so a later ShowWizard sees
                // null and cannot start the wizard a second time. Returning false tells the NUI
                // timer not to repeat.
                timer.Tick += (source, e) =>
                {
                    timer.Stop();
                    timer.Dispose();
                    timer = null;

                    FSLogger.Info("timer callback");
                    StartWizard();

                    return false;
                };
                timer.Start();
            }
            else
            {
                // With no native pages there is nothing to wait for, so the valid list is built
                // and the first page is shown right away.
                Singleton<WizardMobileConnectManager>.GetInstance().Initialize();
                StartWizard();
            }
        }

        /// <summary>
        /// ShowWizard
        /// </summary>
        public void ShowWizard()
        {
            // ShowWizard acts only while Initialize's one-minute timer is still pending: it
            // cancels the timer and starts now. After the timer has fired, or when there are no
            // native pages, the call does nothing.
            if (timer != null)
            {
                timer.Stop();
                timer.Dispose();
                timer = null;

                StartWizard();
            }
        }

        /// <summary>
        /// Rebuilds the valid page tables in the order of a JSON string array stored under
        /// "restructList" in MemoryRegistered. Native pages are always kept, and dotnet pages only
        /// when WizardPageManager.Activity accepts them. When native pages exist, the result is
        /// sent back through NofityFinishRestruct. Every listed name must be a key in AllPageList,
        /// or the lookups throw KeyNotFoundException.
        /// </summary>
        public void RearrangeListFromNative()
        {
            List<PageData> pageDataList = Singleton<WizardDataParser>.GetInstance().GetPageDataList();
            FSLogger.Info($"GetPageDataList count {pageDataList.Count}");

            List<string> restructPageList = new List<string>();
            string pageListStr = "";
            // If the key is missing, the method returns before clearing anything, so the previous
            // valid tables stay in use.
            bool ret = Singleton<WizardContext>.GetInstance().MemoryRegistered.TryGetValue("restructList", out pageListStr);
            if (!ret)
            {
                FSLogger.Error("no list");
                return;
            }
            ValidPageList.Clear();
            ValidPageStepNumberList.Clear();
            ValidPageStyleList.Clear();

            // JArray.Parse throws if the stored string is not a JSON array. ToObject<string[]>
            // then turns it into plain page names.
            var array = JArray.Parse(pageListStr);
            var pageListFromNative = array.ToObject<string[]>();
            restructPageList.AddRange(pageListFromNative);


            FSLogger.Info($"Getpagelist : {ret}, list : {pageListStr}");
            FSLogger.Info($"array count : {array.Count}");
            foreach (var item in array.Children())
            {
                FSLogger.Info("page name : " + item?.Value<string>());
            }

            // currentIdx is the step counter. It starts at 0 and prevGroup starts at 0, so the
            // first page with a group of 1 or more gets step 1.
            int currentIdx = 0;
            int prevGroup = 0;
            int group = 0;
            foreach (string pageName in restructPageList)
            {
                if (ret && !restructPageList.Contains(pageName))
                {
                    continue;
                }


                FSLogger.Info($"page name : {pageName}, contains : {restructPageList.Contains(pageName)}");
                // A page's style comes from its activity, through AllPageList and then
                // AllActivityStyleList.
                string style = AllActivityStyleList[AllPageList[pageName].activity_name];
                FSLogger.Info("style :" + pageName);

                // Native pages skip the Activity check because their style alone admits them. The
                // Activity check applies only to dotnet pages.
                if (WIZARD_STYLE_NATIVE == style || Singleton<WizardPageManager>.GetInstance().Activity(pageName))
                {
                    FSLogger.Info(pageName + " is activate");

                    ValidPageList.Add(pageName);
                    // ValidPageStyleList.Add throws if the stored list names the same page twice,
                    // because its key already exists.
                    ValidPageStyleList.Add(pageName, AllActivityStyleList[AllPageList[pageName].activity_name]);

                    // A new step starts whenever the group changes, except when it changes to -1.
                    // Groups 1,1,2,-1,2 give steps 1,1,2,2,3: the -1 page shares the step before
                    // it, but it resets prevGroup, so the next group-2 page opens a new step.
                    if ((group = AllPageList[pageName].group) != prevGroup)
                    {
                        if (group != -1)
                        {
                            currentIdx++;
                        }

                        prevGroup = group;
                    }

                    ValidPageStepNumberList.Add(pageName, currentIdx);
                }
                else
                {
                    FSLogger.Info(pageName + " is ignored");
                }
            }

            FSLogger.Info($"hasNative : {hasNative}");
            if (hasNative)
            {
                // Hand-builds a JSON array of the kept names. A list of a and b gives ["a","b"],
                // and an empty list gives [].
                pageListStr = "[";
                foreach (string pageName in ValidPageList)
                {
                    pageListStr += "\"" + pageName + "\"";
                    if (pageName != ValidPageList[ValidPageList.Count - 1])
                    {
                        pageListStr += ",";
                    }
                }
                pageListStr += "]";
                FSLogger.Info("list : " + pageListStr);
                Singleton<WizardInteractionManager>.GetInstance().NofityFinishRestruct(pageListStr);                
            }

            // The final counter is the number of steps. Both the context and the step indicator
            // view get it.
            Singleton<WizardContext>.GetInstance().TotalStepCount = currentIdx;
            Singleton<WizardViewManager>.GetInstance().SetTotalStepCount(currentIdx);
        }

        /// <summary>
        /// Takes the list stored under "finishRestruct" as the final valid list without any
        /// Activity check. It recomputes only the style and step tables and does not notify the
        /// native app. A missing key returns early and leaves the old tables unchanged.
        /// </summary>
        public void RearrangeFinalList()
        {
            List<string> restructPageList = new List<string>();
            string pageListStr = "";
            bool ret = Singleton<WizardContext>.GetInstance().MemoryRegistered.TryGetValue("finishRestruct", out pageListStr);
            if (!ret)
            {
                FSLogger.Error("no list");
                return;
            }
            ValidPageList.Clear();
            ValidPageStepNumberList.Clear();
            ValidPageStyleList.Clear();

            // A string that is not a JSON array makes JArray.Parse throw before ValidPageList is
            // replaced.
            var array = JArray.Parse(pageListStr);
            var restructPageArray = array.ToObject<string[]>();
            restructPageList.AddRange(restructPageArray);

            FSLogger.Info($"Getpagelist : {ret}, list : {pageListStr}");
            FSLogger.Info($"array count : {array.Count}");
            foreach (var item in array.Children())
            {
                FSLogger.Info("page name : " + item?.Value<string>());
            }

            int currentIdx = 0;
            int prevGroup = 0;
            int group = 0;

            // The parsed list itself becomes ValidPageList, so its order and contents come
            // straight from the stored string.
            ValidPageList = restructPageList;
            foreach (string pageName in ValidPageList)
            {
                FSLogger.Info("page name : " + pageName);
                // Every name must be in AllPageList, or the indexer throws. A repeated name makes
                // ValidPageStyleList.Add throw.
                ValidPageStyleList.Add(pageName, AllActivityStyleList[AllPageList[pageName].activity_name]);

                // The step numbering is the same as in RearrangeListFromNative: a new step on each
                // group change, except a change to -1.
                if ((group = AllPageList[pageName].group) != prevGroup)
                {
                    if (group != -1)
                    {
                        currentIdx++;
                    }

                    prevGroup = group;
                }

                ValidPageStepNumberList.Add(pageName, currentIdx);
            }

            Singleton<WizardContext>.GetInstance().TotalStepCount = currentIdx;
            Singleton<WizardViewManager>.GetInstance().SetTotalStepCount(currentIdx);
        }

        /// <summary>
        /// When the context's current style is native, or the page stored by WizardConfigUtil is
        /// native, this marks NativeSupported and asks the native app to launch. Otherwise it
        /// resumes every dotnet activity. A stored name missing from AllPageList counts as native
        /// through vconfStyle's default.
        /// </summary>
        public void Resume()
        {
            string currentPageName = WizardConfigUtil.GetCurrentPageNameVconf();
            string vconfStyle = WIZARD_STYLE_NATIVE;
            FSLogger.Info("WizardContext.GetInstance().CurrentPageStyle:" + WizardContext.GetInstance().CurrentPageStyle + ", vconf current page name : " + currentPageName);

            if (AllPageList.ContainsKey(currentPageName))
            {
                vconfStyle = AllPageList[currentPageName].style;
                FSLogger.Info("vconf page's style : " + vconfStyle);
            }

            if (Singleton<WizardContext>.GetInstance().CurrentPageStyle == WIZARD_STYLE_NATIVE || vconfStyle == WIZARD_STYLE_NATIVE)
            {
                Singleton<WizardContext>.GetInstance().NativeSupported = true;
                Singleton<WizardInteractionManager>.GetInstance().RequestLaunch();
            }
            else
            {
                foreach (KeyValuePair<string, string> kv in AllActivityStyleList)
                {
                    if (kv.Value == WIZARD_STYLE_DOTNET)
                    {
                        FSLogger.Info("key: " + kv.Key + ", value: " + kv.Value);
                        Singleton<WizardActivityManager>.GetInstance().Resume(kv.Key);
                    }
                }
            }
        }

        /// <summary>
        /// Pauses each dotnet activity by name. Native pages get no pause call from here.
        /// </summary>
        public void Pause()
        {
            foreach (KeyValuePair<string, string> kv in AllActivityStyleList)
            {
                if (kv.Value == WIZARD_STYLE_DOTNET)
                {
                    FSLogger.Info("key: " + kv.Key + ", value: " + kv.Value);
                    Singleton<WizardActivityManager>.GetInstance().Pause(kv.Key);
                }
            }
        }

        /// <summary>
        /// Asks the native app to exit, tears down mobile connect, then unregisters and destroys
        /// each dotnet activity. The null-conditional passes null to UnRegister when the activity
        /// manager has no instance for that name.
        /// </summary>
        public void Terminate()
        {
            FSLogger.Info();
            Singleton<WizardInteractionManager>.GetInstance().RequestExit();
            Singleton<WizardMobileConnectManager>.GetInstance().Destroy();

            foreach (KeyValuePair<string, string> kv in AllActivityStyleList)
            {
                FSLogger.Info("key: " + kv.Key + ", value: " + kv.Value);
                if (kv.Value == WIZARD_STYLE_DOTNET)
                {
                    WizardActivity activity = Singleton<WizardActivityManager>.GetInstance().Instance(kv.Key);
                    Singleton<WizardPageManager>.GetInstance().UnRegister(activity?.ProdPageList);
                    Singleton<WizardActivityManager>.GetInstance().Destroy(kv.Key);
                }
            }
        }

        /// <summary>
        /// Forwards the app control event to every dotnet activity in AllActivityStyleList order.
        /// Native activities are not called.
        /// </summary>
        public void AppControlReceived(AppControlReceivedEventArgs e)
        {
            foreach (KeyValuePair<string, string> kv in AllActivityStyleList)
            {
                if (kv.Value == WIZARD_STYLE_DOTNET)
                {
                    FSLogger.Info("key: " + kv.Key + ", value: " + kv.Value);
                    Singleton<WizardActivityManager>.GetInstance().AppControlReceived(kv.Key, e);
                }
            }
        }
        #endregion

#region Private Methods

        /// <summary>
        /// The start sequence is: end the loading screen, read the native app's page list, build
        /// the valid tables, send the list back, find and show the first unskipped page, then exit
        /// if none is left, play BGM and end CPU boosting.
        /// </summary>
        private void StartWizard()
        {
            List<PageData> pageDataList = Singleton<WizardDataParser>.GetInstance().GetPageDataList();
            FSLogger.Info($"GetPageDataList count {pageDataList.Count}");

            int currentIdx = 0;
            int prevGroup = 0;
            int group = 0;

            bool hasRearrangeListFromNative = false;
            List<string> restructPageList = new List<string>();
            string pageListStr = "";
            // Loading is finished before the native list check, so the loading screen ends even
            // when the method returns early below.
            Singleton<WizardLoadingManager>.GetInstance().FinishLoading();
            if (hasNative)
            {
                // With native pages, the list must be stored under "finishLoading". A missing or
                // empty value ends StartWizard here, so no page is shown and boosting is not
                // cleared.
                hasRearrangeListFromNative = Singleton<WizardContext>.GetInstance().MemoryRegistered.TryGetValue("finishLoading", out pageListStr);
                if (string.IsNullOrEmpty(pageListStr))
                {
                    FSLogger.Error("can't get list from native app.");
                    return;
                }

                var array = JArray.Parse(pageListStr);
                var pageListFromNative = array.ToObject<string[]>();
                restructPageList.AddRange(pageListFromNative);
                FSLogger.Info($"hasRearrangeListFromNative : {hasRearrangeListFromNative}, array count : {array.Count}");
            }

            // The loop follows the parser's page order. The native list only filters which pages
            // are kept and does not reorder them, unlike RearrangeListFromNative.
            foreach (PageData page in pageDataList)
            {
                if (hasRearrangeListFromNative && !restructPageList.Contains(page.page_name)) continue;

                // Every page, native ones included, must pass WizardPageManager.Activity to enter
                // the valid list here.
                if (Singleton<WizardPageManager>.GetInstance().Activity(page.page_name))
                {
                    FSLogger.Info($"page name : {page.page_name}, contains : {restructPageList.Contains(page.page_name)} , Activity: True");
                    // valid page list
                    ValidPageList.Add(page.page_name);
                    ValidPageStyleList.Add(page.page_name, AllActivityStyleList[page.activity_name]);

                    // The step numbering is the same as in RearrangeListFromNative. For example,
                    // groups 1,2,2 give steps 1,2,2 and TotalStepCount 2.
                    if ((group = AllPageList[page.page_name].group) != prevGroup)
                    {
                        if (group != -1)
                        {
                            currentIdx++;
                        }

                        prevGroup = group;
                    }

                    ValidPageStepNumberList.Add(page.page_name, currentIdx);
                }
                else
                {
                    FSLogger.Info(page.page_name + " is ignored");
                }
            }

            Singleton<WizardContext>.GetInstance().TotalStepCount = currentIdx;
            Singleton<WizardViewManager>.GetInstance().SetTotalStepCount(currentIdx);

            // Notify list to NativeApp
            if (hasNative)
            {
                // The kept names are sent back to the native app as a JSON array, for example
                // ["a","b"], through NofityFinishLoading.
                pageListStr = "[";
                foreach (string pageName in ValidPageList)
                {
                    pageListStr += "\"" + pageName + "\"";
                    if (pageName != ValidPageList[ValidPageList.Count - 1])
                    {
                        pageListStr += ",";
                    }
                }
                pageListStr += "]";
                Singleton<WizardInteractionManager>.GetInstance().NofityFinishLoading(pageListStr);
            }

            // Move
            Singleton<WizardContext>.GetInstance().EnableToMove = false;

            // Find start page Index
            currentPageindex = GetLastIdx();

            // The search starts at the index from GetLastIdx and moves forward past pages whose
            // Skip is true. It stops at the first page shown, or it ends with currentPageindex
            // equal to Count when every remaining page is skipped.
            for (; currentPageindex < ValidPageList.Count; currentPageindex++)
            {
                if (!Singleton<WizardPageManager>.GetInstance().Skip(ValidPageList[currentPageindex]))
                {
                    // set current information
                    prevPageindex = currentPageindex;
                    // prev and current are the same index here, so the context's Before* values
                    // equal its Current* values for the first page.
                    SetCurrentInfo(prevPageindex, currentPageindex);

                    FSLogger.Info("currentPage : " + ValidPageList[currentPageindex] + ", currentStyle: " + ValidPageStyleList[ValidPageList[currentPageindex]]);
                    // A dotnet first page is recorded as both the first and the start page. Its
                    // layout is prepared and shown with StartPageMotion(false), and the fade-in
                    // callback later re-enables moves.
                    if (ValidPageStyleList[ValidPageList[currentPageindex]] == WIZARD_STYLE_DOTNET)
                    {
                        Singleton<WizardContext>.GetInstance().FirstPageName = ValidPageList[currentPageindex];
                        Singleton<WizardContext>.GetInstance().StartPageName = ValidPageList[currentPageindex];

                        Singleton<WizardPageManager>.GetInstance().Prepare(ValidPageList[currentPageindex], PageMovingDirections.Next);
                        Singleton<WizardViewManager>.GetInstance().InitContentView(Singleton<WizardPageManager>.GetInstance().GetPageLayout(ValidPageList[currentPageindex]));
                        Singleton<WizardViewManager>.GetInstance().StartPageMotion(false);
                    }
                    else
                    {
                        // For a native first page, the before and current styles are both native.
                        // So no change notice is sent, StartMotion only switches the top view, and
                        // FinishMotion re-enables moves and starts the hide timer.
                        NotifyForDifferStylePageMove(currentPageindex, PageMovingDirections.Next);
                        PrepareMotion();
                        SetCurrentInfo(prevPageindex, currentPageindex);
                        ProcessPage(PageMovingDirections.Next);
                        StartMotion();
                        FinishMotion();
                    }

                    break;
                }
                FSLogger.Info("skipped.");
            }

            string currentPageNameVconf = WizardConfigUtil.GetCurrentPageNameVconf();
            string vconfStyle = WIZARD_STYLE_NATIVE;
            // A stored page name that is not in the valid list counts as native, so the check
            // below does not fire for it.
            if (ValidPageStyleList.ContainsKey(currentPageNameVconf))
            {
                vconfStyle = ValidPageStyleList[currentPageNameVconf];
                FSLogger.Error("vconf style:" + vconfStyle);
            }

            // When the wizard starts on a native page but the stored current page is a dotnet one,
            // skippedDotnetFromNative is set. The later hide timer then waits 500 ms instead of
            // 1000 and sends a NotifyPageChange when it fires.
            if (currentPageindex < ValidPageList.Count
                && ValidPageStyleList[ValidPageList[currentPageindex]] == WIZARD_STYLE_NATIVE
                && vconfStyle == WIZARD_STYLE_DOTNET)
            {
                FSLogger.Error("skippedDotnetFromNative is true");
                skippedDotnetFromNative = true;
            }

            // If every page was skipped, the app exits. The layout update, the BGM check and the
            // boosting release below still run afterwards.
            if (currentPageindex >= ValidPageList.Count)
            {
                // all pages are skipped.
                FSLogger.Info("all pages are skipped.");
                ExitApp();
            }
            else
            {
                FSLogger.Info($"current page name:{ValidPageList[currentPageindex]}, total valid page count :{ValidPageList.Count}");
            }

            Singleton<WizardViewManager>.GetInstance().UpdateLayout();

            if (IsBGMSupported())
            {
                PlayBackgroundMusic();
            }
            FSLogger.Error("end boosting");
            // Ends the CPU boosting for this process's PID as the last step of the start sequence.
            Tizen.System.Resource.ResourceClearCpuBoosting(WizardAppUtil.GetPID());
        }

        /// <summary>
        /// Only FirstTime and SmartHub setups with an empty ActualLauncher resume where they left
        /// off; every other case starts at index 0. A positive stored index is decremented, and an
        /// index still past the list falls back to 0. If the stored current page name then sits at
        /// another index, that index wins. Example: list a,b,c with stored index 3 gives 2; if the
        /// stored name is b, the result is 1.
        /// </summary>
        private int GetLastIdx()
        {
            int changedIdx = 0;
            if (WizardContext.GetInstance().WizardType == SetupTypes.FirstTime ||
                WizardContext.GetInstance().WizardType == SetupTypes.SmartHub)
            {
                if (string.IsNullOrEmpty(Singleton<WizardContext>.GetInstance().ActualLauncher))
                {
                    changedIdx = WizardConfigUtil.GetPNPLastPageIndex();
                    if (changedIdx > 0) changedIdx--;
                    if (changedIdx >= ValidPageList.Count) changedIdx = 0;

                    FSLogger.Info($"changedIdx:{changedIdx}");
                    string currentPageNameVconf = WizardConfigUtil.GetCurrentPageNameVconf();

                    // A stored index beyond ValidPageList falls back to the first page.
                    FSLogger.Info("changedIdxPageName :" + ValidPageList.ElementAtOrDefault(changedIdx) + ", currentPageNameVconf : " + currentPageNameVconf);
                    // ElementAtOrDefault returns null instead of throwing when the list is empty.
                    // IndexOf gives -1 for an unknown name, and then the decremented index is
                    // kept.
                    if (ValidPageList.ElementAtOrDefault(changedIdx) != currentPageNameVconf)
                    {
                        int changedIdx2 = ValidPageList.IndexOf(currentPageNameVconf);
                        FSLogger.Info($"changedIdx2:{changedIdx2}");
                        if (changedIdx2 != -1)
                        {
                            changedIdx = changedIdx2;
                        }
                    }
                }
            }

            return changedIdx;
        }

        /// <summary>
        /// Returns false and logs an error when WizardBackgroundMusic.Create fails for the path
        /// from WizardData. Otherwise it logs and returns true.
        /// </summary>
        private bool PlayBackgroundMusic()
        {
            FSLogger.Info("BGMPath: " + WizardData.GetBGMPath());
            if (!Singleton<WizardBackgroundMusic>.GetInstance().Create(WizardData.GetBGMPath()))
            {
                FSLogger.Error("BGM Create Failed");
                return false;
            }
            else
            {
                FSLogger.Info("play BGM");
            }

            return true;
        }

        /// <summary>
        /// BGM applies only in a FirstTime setup whose stored last page index is 0, and only when
        /// none of the pen-see, KIOSK or non-smart-monitor feature checks hold. The nested ifs each
        /// reject one feature type.
        /// </summary>
        private bool IsBGMSupported()
        {
            if (WizardContext.GetInstance().WizardType == SetupTypes.FirstTime &&
                WizardConfigUtil.GetPNPLastPageIndex() == 0)
            {
                if (!WizardFeatureUtil.IsPenSeeType())
                {
                    if (!WizardFeatureUtil.IsKIOSKType())
                    {
                        if (!WizardFeatureUtil.IsNonSmartMonitorType())
                        {
                            FSLogger.Info("BGM supported");
                            return true;
                        }
                    }
                }
            }

            FSLogger.Info("BGM not supported");
            return false;
        }

#endregion

#region IWizardPageControlListener Interface Methods

        /// <summary>
        /// Jumps to targetPageName, and if that page is skipped, keeps stepping in the given
        /// direction until a page shows. The before-page comes from prevPageName rather than
        /// currentPageindex. Unlike GotoNextPage, this sends no NotifyForDifferStylePageMove notice
        /// and always sets skippedDotnetFromNative.
        /// </summary>
        public void GotoSpecificPageWithSkip(string prevPageName, string targetPageName, PageMovingDirections direction)
        {
            FSLogger.Info("target : " + targetPageName + ", preve :" + prevPageName);
            if (!IsEnableToMove())
            {
                FSLogger.Error("Doing Page motion.");
                return;
            }

            // remove wait timer if exist
            if (waitDifferStylePageProc != null)
            {
                // A hide timer left over from an earlier move to a native page is detached and
                // disposed, so its Hide and NotifyPageChange cannot run against the new indices.
                waitDifferStylePageProc.Stop();
                waitDifferStylePageProc.Tick -= WaitDifferStyleFinishMotion;
                waitDifferStylePageProc.Dispose();
                waitDifferStylePageProc = null;
            }

            // Moves are locked from here on. Either the fade-in callback or FinishMotion unlocks
            // them, or the invalid-target branch below does.
            WizardContext.GetInstance().EnableToMove = false;

            int prevIndex = ValidPageList.IndexOf(prevPageName);
            int targetIndex = ValidPageList.IndexOf(targetPageName);

            FSLogger.Info("prev index: " + prevIndex + " targetIndex: " + targetIndex);

            // The move flag is restored before this early return, so moving stays possible.
            if (targetIndex < 0 || targetIndex >= ValidPageList.Count)
            {
                FSLogger.Error("invalid page...ignore");
                WizardContext.GetInstance().EnableToMove = true;
                return;
            }
            currentPageindex = targetIndex;
            prevPageindex = prevIndex;

            if (direction == PageMovingDirections.Next)
            {
                // Walks forward past skipped pages. If all remaining pages are skipped,
                // currentPageindex reaches Count and the check after the loops exits the app.
                while (currentPageindex < ValidPageList.Count)
                {
                    FSLogger.Info("currentinext: " + currentPageindex);
                    if (!Singleton<WizardPageManager>.GetInstance().Skip(ValidPageList[currentPageindex]))
                    {
                        FSLogger.Info("Skip false case done. current page index : " + currentPageindex);
                        SetCurrentInfo(prevIndex, currentPageindex);

                        // Setting this flag makes FinishMotion's timer use 500 ms when the page
                        // shown is native, and makes the timer callback send a NotifyPageChange
                        // for the current page.
                        skippedDotnetFromNative = true;

                        PrepareMotion();
                        ProcessPage(direction);
                        StartMotion();
                        FinishMotion();
                        break;
                    }
                    else
                    {
                        FSLogger.Info("skipped :" + ValidPageList[currentPageindex]);
                        currentPageindex = currentPageindex + 1;
                    }
                }
            }
            else if (direction == PageMovingDirections.Previous)
            {
                // Walks backward past skipped pages toward index 0. The Previous direction reaches
                // the same motion steps as the forward loop.
                while (currentPageindex >= 0)
                {
                    FSLogger.Info("currentinext: " + currentPageindex);
                    if (!Singleton<WizardPageManager>.GetInstance().Skip(ValidPageList[currentPageindex]))
                    {
                        FSLogger.Info("Skip false case done. current page index: " + currentPageindex);
                        SetCurrentInfo(prevIndex, currentPageindex);

                        skippedDotnetFromNative = true;

                        PrepareMotion();
                        ProcessPage(direction);
                        StartMotion();
                        FinishMotion();
                        break;
                    }
                    else
                    {
                        FSLogger.Info("skipped :" + ValidPageList[currentPageindex]);
                        currentPageindex = currentPageindex - 1;
                    }
                }
            }

            // Running past the end of the list exits the app. Otherwise the layout is refreshed
            // for the page just shown.
            if (currentPageindex >= ValidPageList.Count)
            {
                FSLogger.Error("Last page....ExitApp");
                ExitApp();
            }
            else
            {
                Singleton<WizardViewManager>.GetInstance().UpdateLayout();
            }
        }

        /// <summary>
        /// Advances to the next unskipped page. If the context's CurrentPageName is in the list but
        /// differs from the page at currentPageindex, the search restarts from that name's own
        /// index instead of index plus one. Example: currentPageindex 2 with CurrentPageName at
        /// index 4 means page 4 is checked first.
        /// </summary>
        public void GotoNextPage()
        {
            FSLogger.Info();
            if (!IsEnableToMove())
            {
                FSLogger.Error("Doing Page motion.");
                return;
            }

            WizardContext.GetInstance().EnableToMove = false;

            prevPageindex = currentPageindex;
            FSLogger.Info($"prev page index : {prevPageindex}");
            int retIndex = ValidPageList.IndexOf(WizardContext.GetInstance().CurrentPageName);

            // ValidPageList[currentPageindex] needs a valid index, so this method expects
            // StartWizard to have set currentPageindex to a shown page.
            if (WizardContext.GetInstance().CurrentPageName != ValidPageList[currentPageindex] && retIndex != -1)
            {
                FSLogger.Info("current page name: " + WizardContext.GetInstance().CurrentPageName);
                currentPageindex = retIndex;
            }
            else
            {
                currentPageindex++;
            }

            while (currentPageindex < ValidPageList.Count)
            {
                FSLogger.Info($"current inext: {currentPageindex}");
                FSLogger.Info("current page: " + ValidPageList[currentPageindex]);
                if (!Singleton<WizardPageManager>.GetInstance().Skip(ValidPageList[currentPageindex]))
                {
                    FSLogger.Info($"Skip false case done. current page index : {currentPageindex}");

                    // Landing on a dotnet page clears the flag, so no delayed native notice
                    // follows.
                    if (ValidPageStyleList[ValidPageList[currentPageindex]] == WIZARD_STYLE_DOTNET)
                    {
                        skippedDotnetFromNative = false;
                    }

                    SetCurrentInfo(prevPageindex, currentPageindex);

                    // NotifyForDifferStylePageMove reads the BeforePageStyle that SetCurrentInfo
                    // has just written, so it must follow that call. A notice is sent only when
                    // the page being left is dotnet.
                    NotifyForDifferStylePageMove(currentPageindex, PageMovingDirections.Next);
                    PrepareMotion();
                    ProcessPage(PageMovingDirections.Next);
                    StartMotion();
                    FinishMotion();
                    break;
                }
                else
                {
                    // CurrentPageStyle still belongs to the page being left, because a skipped
                    // page never reaches SetCurrentInfo. Skipping a dotnet page while on a native
                    // page arms the delayed notice.
                    if (WizardContext.GetInstance().CurrentPageStyle == WIZARD_STYLE_NATIVE
                        && ValidPageStyleList[ValidPageList[currentPageindex]] == WIZARD_STYLE_DOTNET)
                    {
                        FSLogger.Error("skippedDotnetFromNative is true");
                        skippedDotnetFromNative = true;
                    }
                }
                FSLogger.Info($"skipped. :{currentPageindex}");
                currentPageindex++;
            }

            // Moving past the last page exits the app. Otherwise the layout is refreshed for the
            // new page.
            if (currentPageindex >= ValidPageList.Count)
            {
                FSLogger.Error("Last page....ExitApp");
                ExitApp();
            }
            else
            {
                Singleton<WizardViewManager>.GetInstance().UpdateLayout();
            }
        }

        /// <summary>
        /// This mirrors GotoNextPage in the backward direction. When the context's CurrentPageName
        /// differs from the page at currentPageindex, the search starts at that name's IndexOf
        /// result instead of index minus one.
        /// </summary>
        public void GotoPrevPage()
        {
            FSLogger.Info();
            if (!IsEnableToMove())
            {
                FSLogger.Error("Doing Page motion.");
                return;
            }

            WizardContext.GetInstance().EnableToMove = false;

            prevPageindex = currentPageindex;
            FSLogger.Info($"prev page index : {prevPageindex}");

            int retIndex = ValidPageList.IndexOf(WizardContext.GetInstance().CurrentPageName);

            // Unlike GotoNextPage, this check does not test retIndex, so a name absent from the
            // list sets currentPageindex to -1 and the loop below does not run.
            if (WizardContext.GetInstance().CurrentPageName != ValidPageList[currentPageindex])
            {
                FSLogger.Info("current page name: " + WizardContext.GetInstance().CurrentPageName);
                currentPageindex = retIndex;
            }
            else
            {
                currentPageindex--;
            }

            while (currentPageindex >= 0)
            {
                FSLogger.Info($"current inext: {currentPageindex}");
                FSLogger.Info("current page: " + ValidPageList[currentPageindex]);
                if (!Singleton<WizardPageManager>.GetInstance().Skip(ValidPageList[currentPageindex]))
                {
                    FSLogger.Info($"Skip false case done. current page index: {currentPageindex}");
                    // Landing on a dotnet page clears skippedDotnetFromNative, as in GotoNextPage.
                    if (ValidPageStyleList[ValidPageList[currentPageindex]] == WIZARD_STYLE_DOTNET)
                    {
                        skippedDotnetFromNative = false;
                    }

                    SetCurrentInfo(prevPageindex, currentPageindex);

                    NotifyForDifferStylePageMove(currentPageindex, PageMovingDirections.Previous);
                    PrepareMotion();
                    ProcessPage(PageMovingDirections.Previous);
                    StartMotion();
                    FinishMotion();
                    break;
                }
                else
                {
                    // Skipping a dotnet page while the page being left is native sets the flag, so
                    // the hide timer after reaching a native page sends the delayed notice.
                    if (WizardContext.GetInstance().CurrentPageStyle == WIZARD_STYLE_NATIVE
                        && ValidPageStyleList[ValidPageList[currentPageindex]] == WIZARD_STYLE_DOTNET)
                    {
                        skippedDotnetFromNative = true;
                    }
                }

                FSLogger.Info("skipped.");
                currentPageindex--;
            }
            // cannot find PageList reachs first band because of skip.
            if (currentPageindex < 0 && WizardContext.GetInstance().WizardType != SetupTypes.FirstTime)
            {
                // Outside a FirstTime setup, running off the start of the list exits the app.
                FSLogger.Error("frist page....ExitApp");
                ExitApp();
            }
            else
            {
                // In a FirstTime setup, running off the start leaves the wizard on the page it was
                // on: the index is restored and moves are unlocked without any motion.
                if (currentPageindex < 0)
                {
                    currentPageindex = prevPageindex;
                    WizardContext.GetInstance().EnableToMove = true;
                }
                Singleton<WizardViewManager>.GetInstance().UpdateLayout();
            }
        }

        /// <summary>
        /// Jumps straight to the named page with the Jump direction and does no Skip check. The
        /// previous page is the one at currentPageindex. An unknown name unlocks moves again and
        /// returns.
        /// </summary>
        public void GotoSpecificPage(string targetPageName)
        {
            FSLogger.Info("GotoSpecificPage : " + targetPageName);
            if (!IsEnableToMove())
            {
                FSLogger.Error("Doing Page motion.");
                return;
            }

            WizardContext.GetInstance().EnableToMove = false;

            prevPageindex = currentPageindex;
            int targetIndex = ValidPageList.IndexOf(targetPageName);

            FSLogger.Info("prev index: " + currentPageindex + " targetIndex: " + targetIndex);
            if (targetIndex < 0 || targetIndex >= ValidPageList.Count)
            {
                FSLogger.Error("invalid page...ignore");
                WizardContext.GetInstance().EnableToMove = true;
                return;
            }
            currentPageindex = targetIndex;

            FSLogger.Info($"currentinext: {currentPageindex}");
            SetCurrentInfo(prevPageindex, currentPageindex);

            NotifyForDifferStylePageMove(currentPageindex, PageMovingDirections.Jump);
            PrepareMotion();
            ProcessPage(PageMovingDirections.Jump);
            StartMotion();
            FinishMotion();
            Singleton<WizardViewManager>.GetInstance().UpdateLayout();
        }

        /// <summary>
        /// Only tells mobile connect that the TV ended the connection. No page index changes here.
        /// </summary>
        public void GotoStartPage()
        {
            FSLogger.Info();
            Singleton<WizardMobileConnectManager>.GetInstance().SetUnConnectedByTV();
        }

        /// <summary>
        /// Exit runs in this order: ask the native app to exit, lower the window, then invoke the
        /// "terminate_wizard" service with no data and no callback.
        /// </summary>
        public void ExitApp()
        {
            FSLogger.Info();
            Singleton<WizardInteractionManager>.GetInstance().RequestExit();
            WizardWindowUtil.Lower();
            Singleton<ServiceManager>.GetInstance().InvokeService("terminate_wizard", null, null);
        }

        /// <summary>
        /// Rebuilds the valid tables from the parser's order, keeping each page that
        /// WizardPageManager.Activity accepts and ignoring any native list. When native pages
        /// exist, it sends the result through RequestRestructList. The tables are cleared first, so
        /// a page that is no longer active drops out.
        /// </summary>
        public void RestructOrderedPage()
        {

            FSLogger.Info();

            ValidPageList.Clear();
            ValidPageStepNumberList.Clear();
            ValidPageStyleList.Clear();

            List<PageData> pageDataList = Singleton<WizardDataParser>.GetInstance().GetPageDataList();
            FSLogger.Info($"GetPageDataList count {pageDataList.Count}");

            int currentIdx = 0;
            int prevGroup = 0;
            int group = 0;

            foreach (PageData page in pageDataList)
            {
                FSLogger.Info("page name : " + page.page_name);
                if (Singleton<WizardPageManager>.GetInstance().Activity(page.page_name))
                {
                    FSLogger.Info(page.page_name + " is activity");

                    ValidPageList.Add(page.page_name);
                    // The style comes from the page's activity. A page_name repeated in the parser
                    // data makes this Add throw.
                    ValidPageStyleList.Add(page.page_name, AllActivityStyleList[page.activity_name]);

                    // The step numbering is the same as in the other list builders. Groups 1,-1,1
                    // give steps 1,1,2.
                    if ((group = AllPageList[page.page_name].group) != prevGroup)
                    {
                        if (group != -1)
                        {
                            currentIdx++;
                        }

                        prevGroup = group;
                    }

                    ValidPageStepNumberList.Add(page.page_name, currentIdx);
                }
                else
                {
                    FSLogger.Info(page.page_name + " is ignored");
                }
            }

            Singleton<WizardContext>.GetInstance().TotalStepCount = currentIdx;
            Singleton<WizardViewManager>.GetInstance().SetTotalStepCount(currentIdx);

            // Notify list to NativeApp
            if (hasNative)
            {
                // Serializes the kept names as a JSON array, for example ["a","b"], for the native
                // app.
                string pageListStr = "[";
                foreach (string pageName in ValidPageList)
                {
                    pageListStr += "\"" + pageName + "\"";
                    if (pageName != ValidPageList[ValidPageList.Count - 1])
                    {
                        pageListStr += ",";
                    }
                }
                pageListStr += "]";
                Singleton<WizardInteractionManager>.GetInstance().RequestRestructList(pageListStr);
            }
        }

        public void ControlObject(Components obj, ComponentControls control, string custom = "")
        {
            FSLogger.Info($"ControlObject...obj:{obj}, contro:{control}, custom:{custom}");
            // Passes the request straight to the view manager; custom defaults to an empty string.
            Singleton<WizardViewManager>.GetInstance().ControlObject(obj, control, custom);
        }

        /// <summary>
        /// Only BGMControls.Stop has an effect: it destroys the music object. Any other value is
        /// only logged.
        /// </summary>
        public void ControlBGM(BGMControls control)
        {
            FSLogger.Info($"ControlBGM : {control}");
            if (control == BGMControls.Stop)
            {
                Singleton<WizardBackgroundMusic>.GetInstance().Destroy();
            }
        }

        /// <summary>
        /// Send KPI Log
        /// </summary>
        /// <param name="message">message</param>
        public void SendKPILog(string message)
        {
            FSLogger.Info("SendKPILog :" + message);

            // JsonConvert throws on malformed JSON. A null result, for example from the literal
            // null, is logged and dropped without sending.
            KpiData kpiData = JsonConvert.DeserializeObject<KpiData>(message);
            if (kpiData == null)
            {
                FSLogger.Error("kpiData is null");
                return;
            }

            Singleton<WizardLogManager>.GetInstance().SendKPILog(kpiData);
        }


        /// <summary>
        /// SendPageMessage
        /// </summary>
        public void SendPageMessage(string from, string dest, string message, ServiceManager.ReplyCallback callback = null)
        {
            // Only logs the sender, the destination and the message.
            FSLogger.Info($"SendPageMessage..from:{from}, dest:{dest}, message:{message}");
        }

        /// <summary>
        /// SendMessageToMobile
        /// </summary>
        public void SendMessageToMobile(string message)
        {
            FSLogger.Info("SendMessageToMobile :" + message);
            // Forwards the raw message string to the mobile connect manager.
            Singleton<WizardMobileConnectManager>.GetInstance().SendMessageToMobile(message);
        }

        /// <summary>
        /// SetPauseExitStatus
        /// </summary>
        public void SetPauseExitStatus(PauseTerminationTypes status)
        {
            // Only logs the given status.
            FSLogger.Info($"SetPauseExitStatus :{status}");
        }

        /// <summary>
        /// Reloads queued downloadable packages. A non-empty id is queued first. Each queued
        /// package other than the current page's library has its activities unregistered and
        /// destroyed, is reloaded, and then has its activities recreated and registered. A package
        /// that serves the current page stays queued and is retried on a later call, such as the
        /// one after each fade-in.
        /// </summary>
        public void ReloadActivity(string pacakgeid = "")
        {
            FSLogger.Info("ReloadActivity :" + pacakgeid);
            if (!string.IsNullOrEmpty(pacakgeid))
            {
                FSLogger.Info("add package id in list :" + pacakgeid);
                DownlodablePackagelist.Add(pacakgeid);
            }

            // ToList takes a snapshot, so a package can be removed from DownlodablePackagelist
            // inside this loop without disturbing the enumeration.
            foreach (string package in DownlodablePackagelist.ToList())
            {
                FSLogger.Info("package : " + package);
                // The current page's library is looked up again on each pass through AllPageList.
                // CurrentPageName must be a key there.
                string currentPageLibName = AllPageList[Singleton<WizardContext>.GetInstance().CurrentPageName].lib_name;

                if (currentPageLibName != package)
                {
                    // destory libary
                    foreach (KeyValuePair<string, string> kv in AllActivityLibList)
                    {
                        FSLogger.Info("activity name: " + kv.Key);
                        if (kv.Value == package)
                        {
                            WizardActivity activity = Singleton<WizardActivityManager>.GetInstance().Instance(kv.Key);
                            if (activity != null)
                            {
                                Singleton<WizardPageManager>.GetInstance().UnRegister(activity.ProdPageList);
                                Singleton<WizardMobileConnectManager>.GetInstance().UnRegisterPageForMobile(activity.MobilePageList);
                            }
                            // Destroy runs even when Instance returned null, so the activity
                            // manager is asked to drop the name in every case.
                            Singleton<WizardActivityManager>.GetInstance().Destroy(kv.Key);
                        }
                    }

                    // reload lib
                    Singleton<WizardActivityManager>.GetInstance().LoadActivity(package);

                    // create instance & register list
                    foreach (KeyValuePair<string, string> kv in AllActivityLibList)
                    {
                        FSLogger.Info("activity name: " + kv.Key);
                        if (kv.Value == package)
                        {
                            WizardActivity activity = Singleton<WizardActivityManager>.GetInstance().Create(kv.Key, Singleton<WizardViewManager>.GetInstance().ContentLayer);
                            if (activity != null)
                            {
                                // As in Initialize, pages the reloaded activity offers that are
                                // not in AllPageList are removed from its own dictionary before
                                // registration.
                                Dictionary<string, IWizardProdPage> prodPageList = activity.ProdPageList;

                                foreach (var page in activity.ProdPageList)
                                {
                                    if (!AllPageList.ContainsKey(page.Key))
                                    {
                                        prodPageList.Remove(page.Key);
                                    }
                                }

                                Singleton<WizardPageManager>.GetInstance().Register(prodPageList);
                                Singleton<WizardMobileConnectManager>.GetInstance().RegisterPageForMobile(activity.MobilePageList);
                            }
                        }
                    }

                    // The package leaves the queue only after it has been rebuilt.
                    DownlodablePackagelist.Remove(package);
                }
            }
        }

#endregion

#region UI Managerment

        /// <summary>
        /// The end of a dotnet page's fade-in: moves are unlocked, every page hears about the
        /// change, and queued library reloads are retried now that the current page may belong to
        /// another library.
        /// </summary>
        private void OnFadeInAniFinished(object sender, EventArgs e)
        {
            FSLogger.Info("OnFadeInEnd");

            Singleton<WizardContext>.GetInstance().EnableToMove = true;
            NotifyPageChangedAll();
            ReloadActivity();
        }

        /// <summary>
        /// At the end of a fade-out, the previous page is hidden if it differs from the current
        /// one. The step indicator then moves from the before values to the current values, and the
        /// current page is shown, both with the last direction. The bounds checks skip these steps
        /// while an index is -1 or past the list.
        /// </summary>
        private void OnFadeOutAniFinished(object sender, EventArgs e)
        {
            FSLogger.Info("OnFadeOutEnd");

            if (prevPageindex != currentPageindex && prevPageindex >= 0 && prevPageindex < ValidPageList.Count)
            {
                // hiding event
                Singleton<WizardPageManager>.GetInstance().Hide(ValidPageList[prevPageindex], Singleton<WizardContext>.GetInstance().LastDirection);
            }

            if (currentPageindex >= 0 && currentPageindex < ValidPageList.Count)
            {
                // update step inticator
                Singleton<WizardViewManager>.GetInstance().UpdateStepIndicator(Singleton<WizardContext>.GetInstance().BeforeStepNum, Singleton<WizardContext>.GetInstance().BeforePageName, Singleton<WizardContext>.GetInstance().CurrentStepNum, Singleton<WizardContext>.GetInstance().CurrentPageName);
                // showing event
                Singleton<WizardPageManager>.GetInstance().Show(ValidPageList[currentPageindex], Singleton<WizardContext>.GetInstance().LastDirection);
            }
        }

        /// <summary>
        /// Turns the two indices into page names, using an empty string for an index outside the
        /// list, and hands both names to PageChangedAll.
        /// </summary>
        private void NotifyPageChangedAll()
        {
            FSLogger.Info();
            string curPage = "";
            string prePage = "";

            if (prevPageindex >= 0 && prevPageindex < ValidPageList.Count)
            {
                prePage = ValidPageList[prevPageindex];
            }

            if (currentPageindex >= 0 && currentPageindex < ValidPageList.Count)
            {
                curPage = ValidPageList[currentPageindex];
            }

            FSLogger.Info("current style = " + ValidPageStyleList[curPage]);
            FSLogger.Info("curPage:" + curPage + ", prePage" + prePage);
            Singleton<WizardPageManager>.GetInstance().PageChangedAll(curPage, prePage);
        }

        /// <summary>
        /// The parameters shadow the fields. Both must be valid indices into ValidPageList, or the
        /// indexers throw. The names, index, styles and step numbers written here are what the
        /// motion methods and the fade callbacks read later, so this must run before them.
        /// </summary>
        private void SetCurrentInfo(int prevPageindex, int currentPageindex)
        {
            FSLogger.Info();
            Singleton<WizardContext>.GetInstance().CurrentPageName = ValidPageList[currentPageindex];
            Singleton<WizardContext>.GetInstance().BeforePageName = ValidPageList[prevPageindex];
            Singleton<WizardContext>.GetInstance().CurrentPageIndex = currentPageindex;
            Singleton<WizardContext>.GetInstance().CurrentPageStyle = ValidPageStyleList[ValidPageList[currentPageindex]];
            Singleton<WizardContext>.GetInstance().BeforePageStyle = ValidPageStyleList[ValidPageList[prevPageindex]];
            Singleton<WizardContext>.GetInstance().CurrentStepNum = ValidPageStepNumberList[ValidPageList[currentPageindex]];
            Singleton<WizardContext>.GetInstance().BeforeStepNum = ValidPageStepNumberList[ValidPageList[prevPageindex]];
        }

#endregion

#region Motion Event Handler for different style (dotnet <-> native)

        /// <summary>
        /// The native app gets a page-change notice only when the page being left is dotnet. A move
        /// away from a native page sends nothing from here.
        /// </summary>
        void NotifyForDifferStylePageMove(int currentPageindex, PageMovingDirections dir)
        {
            FSLogger.Info("NotifyForDifferStylePageMove CurrentPageStyle: " + WizardContext.GetInstance().CurrentPageStyle);
            FSLogger.Info("NotifyForDifferStylePageMove BeforePageStyle: " + WizardContext.GetInstance().BeforePageStyle);

            if (WIZARD_STYLE_DOTNET == WizardContext.GetInstance().BeforePageStyle)
            {
                FSLogger.Info($"Notify page change start for direction:{dir}, page name: {ValidPageList[currentPageindex]}");
                Singleton<WizardInteractionManager>.GetInstance().NotifyPageChange(ValidPageList[currentPageindex], dir);
                FSLogger.Info($"Notify page change done for WizardType:{WizardContext.GetInstance().WizardType}");
            }
            else
            {
                FSLogger.Info($"From the not dotnet page, no need notify move event");
            }
        }

        void PrepareMotion()
        {
            // InitMotionEvent runs on every move. The fade handlers are added back only for a
            // dotnet target, so a native target gets no fade callbacks and FinishMotion must
            // unlock moves itself.
            Singleton<WizardViewManager>.GetInstance().InitMotionEvent(OnFadeInAniFinished, OnFadeOutAniFinished);

            FSLogger.Info("PrepareMotion CurrentPageStyle: " + WizardContext.GetInstance().CurrentPageStyle);
            FSLogger.Info("PrepareMotion BeforePageStyle: " + WizardContext.GetInstance().BeforePageStyle);

            if (WIZARD_STYLE_NATIVE == WizardContext.GetInstance().CurrentPageStyle)
            {
                // Native page not need add Motion Event
                FSLogger.Info("From the any page to native page, no register motion event");
            }
            else
            {
                Singleton<WizardViewManager>.GetInstance().AddMotionEvent(OnFadeInAniFinished, OnFadeOutAniFinished);
                FSLogger.Info("AddMotionEvent");
            }
        }

        /// <summary>
        /// A native-to-native move only switches the top content view. Every other style pair runs
        /// the page fade with StartPageMotion(true).
        /// </summary>
        void StartMotion()
        {
            FSLogger.Info("StartMotion CurrentPageStyle: " + WizardContext.GetInstance().CurrentPageStyle);
            FSLogger.Info("StartMotion BeforePageStyle: " + WizardContext.GetInstance().BeforePageStyle);

            if (WIZARD_STYLE_NATIVE == WizardContext.GetInstance().CurrentPageStyle
                && WIZARD_STYLE_NATIVE == WizardContext.GetInstance().BeforePageStyle)
            {
                //from native to native
                FSLogger.Info("From the native page to native page, no need page motion");
                Singleton<WizardViewManager>.GetInstance().SwitchTopContentView();
            }
            else
            {
                FSLogger.Info("StartPageMotion start");
                // start page motion
                Singleton<WizardViewManager>.GetInstance().StartPageMotion(true);
                FSLogger.Info("StartPageMotion done");
            }
        }

        void FinishMotion()
        {
            FSLogger.Info("FinishMotion CurrentPageStyle: " + WizardContext.GetInstance().CurrentPageStyle);
            FSLogger.Info("FinishMotion BeforePageStyle: " + WizardContext.GetInstance().BeforePageStyle);

            // For a native target, no fade-in callback follows, so moves are unlocked and pages
            // notified here. The hide timer then finishes the old page later.
            if (WIZARD_STYLE_NATIVE == WizardContext.GetInstance().CurrentPageStyle)
            {
                //from dotnet to native
                Singleton<WizardContext>.GetInstance().EnableToMove = true;

                NotifyPageChangedAll();

                FSLogger.Info("Need Wait time to hide motion for dotnet page hiding");
                FinishMotionStartTimer();
            }
            else
            {
                FSLogger.Info("From the any page to dotnot page, already processed with ani finished callback");
            }
        }

        /// <summary>
        /// Prepares the target page first, because its layout is fetched afterwards. LastDirection
        /// is stored for the later Hide and Show calls. Then the content view switches from the
        /// before layout to the current one.
        /// </summary>
        void ProcessPage(PageMovingDirections dir)
        {
            FSLogger.Info("ProcessPage CurrentPageName: " + WizardContext.GetInstance().CurrentPageName);
            FSLogger.Info("ProcessPage BeforePageName: " + WizardContext.GetInstance().BeforePageName);
            // Step 1. call PageManager Prepare directing
            Singleton<WizardPageManager>.GetInstance().Prepare(WizardContext.GetInstance().CurrentPageName, dir);
            Singleton<WizardContext>.GetInstance().LastDirection = dir;

            if (WizardContext.GetInstance().CurrentPageStyle == WIZARD_STYLE_DOTNET)
            {
                FSLogger.Info("in case of dotnet, InitContentView is needed before ChangeContentView");
                // A dotnet target needs InitContentView with its layout before ChangeContentView
                // swaps the views.
                Singleton<WizardViewManager>.GetInstance().InitContentView(Singleton<WizardPageManager>.GetInstance().GetPageLayout(WizardContext.GetInstance().CurrentPageName));
            }

            Singleton<WizardViewManager>.GetInstance().ChangeContentView(Singleton<WizardPageManager>.GetInstance().GetPageLayout(WizardContext.GetInstance().BeforePageName), Singleton<WizardPageManager>.GetInstance().GetPageLayout(WizardContext.GetInstance().CurrentPageName));

            // to avoid unsafe quick motion calling
            FSLogger.Info("currentView opacity init");
            Layout curView = Singleton<WizardPageManager>.GetInstance().GetPageLayout(WizardContext.GetInstance().CurrentPageName);
            if (curView != null)
            {
                // The new page starts fully transparent, so it appears only through the fade-in.
                curView.Opacity = 0;
            }
        }

        /// <summary>
        /// Locks moves through the second flag until the timer fires. Any older timer is cancelled
        /// first. The wait is 500 ms when skippedDotnetFromNative is set, otherwise 1000 ms.
        /// </summary>
        void FinishMotionStartTimer()
        {
            FSLogger.Info();
            WizardContext.GetInstance().EnableToMoveForDifferStylePage = false;

            // remove wait timer if exist
            if (waitDifferStylePageProc != null)
            {
                waitDifferStylePageProc.Stop();
                waitDifferStylePageProc.Tick -= WaitDifferStyleFinishMotion;
                waitDifferStylePageProc.Dispose();
                waitDifferStylePageProc = null;
            }

            if (skippedDotnetFromNative)
            {
                // if native to dotnet and dotnet is skipped, wait a little shorter before dotnet page is hidden
                waitDifferStylePageProc = new Timer(500);
            }
            else
            {
                waitDifferStylePageProc = new Timer(1000);
            }
            waitDifferStylePageProc.Tick += WaitDifferStyleFinishMotion;
            waitDifferStylePageProc.Start();

            FSLogger.Info("waitDifferStylePageProc start");
        }

        /// <summary>
        /// Runs once when the timer fires, because it returns false. It hides the previous page if
        /// its index is valid, sends the pending NotifyPageChange for the current page and clears
        /// the flag when the flag is set, then unlocks moves again.
        /// </summary>
        bool WaitDifferStyleFinishMotion(object o, EventArgs args)
        {
            FSLogger.Info();
            // setting alpha from 1 -> 0, wait timer(1000ms) -> pageManager.hide()
            if (prevPageindex >= 0 && prevPageindex < ValidPageList.Count)
            {
                FSLogger.Info("prevPage : " + ValidPageList[prevPageindex]);
                Singleton<WizardPageManager>.GetInstance().Hide(ValidPageList[prevPageindex], Singleton<WizardContext>.GetInstance().LastDirection);
            }

            if (skippedDotnetFromNative)
            {
                FSLogger.Info("skippedDotnetFromNative = true");
                Singleton<WizardInteractionManager>.GetInstance().NotifyPageChange(ValidPageList[currentPageindex], Singleton<WizardContext>.GetInstance().LastDirection);
                skippedDotnetFromNative = false;
            }


            WizardContext.GetInstance().EnableToMoveForDifferStylePage = true;
            return false;
        }

        /// <summary>
        /// A move is allowed only when both flags hold: EnableToMove, which the fade or
        /// FinishMotion restores, and EnableToMoveForDifferStylePage, which the hide timer
        /// restores.
        /// </summary>
        bool IsEnableToMove()
        {
            FSLogger.Info($"EnableToMove {WizardContext.GetInstance().EnableToMove}");
            FSLogger.Info($"EnableToMoveForDifferStylePage {WizardContext.GetInstance().EnableToMoveForDifferStylePage}");
            return WizardContext.GetInstance().EnableToMove && WizardContext.GetInstance().EnableToMoveForDifferStylePage;
        }

#endregion

#region External Package Methods

        /// <summary>
        /// Library name mapped to its style, filled once in Initialize.
        /// </summary>
        public Dictionary<string, string> AllLibList { get; protected set; } = new Dictionary<string, string>();
        /// <summary>
        /// Page name mapped to its parsed PageData for every page in the data, whether or not that
        /// page is currently valid.
        /// </summary>
        public Dictionary<string, PageData> AllPageList { get; protected set; } = new Dictionary<string, PageData>();
        /// <summary>
        /// Activity name mapped to the style of the first page seen for that activity.
        /// </summary>
        public Dictionary<string, string> AllActivityStyleList { get; protected set; } = new Dictionary<string, string>();
        /// <summary>
        /// Ordered names of the pages the wizard can visit. currentPageindex and prevPageindex are
        /// indices into this list, so rebuilding it changes what those indices mean.
        /// </summary>
        public List<string> ValidPageList { get; protected set; } = new List<string>();
        /// <summary>
        /// Valid page name mapped to its step number from the group counting. For example, groups
        /// 1,1,2 give steps 1,1,2.
        /// </summary>
        public Dictionary<string, int> ValidPageStepNumberList { get; protected set; } = new Dictionary<string, int>();
        /// <summary>
        /// Valid page name mapped to its style, used to pick the motion path and the native
        /// notices.
        /// </summary>
        public Dictionary<string, string> ValidPageStyleList { get; protected set; } = new Dictionary<string, string>();
        /// <summary>
        /// Activity name mapped to its library name. ReloadActivity uses it to find the activities
        /// of a reloaded package.
        /// </summary>
        public Dictionary<string, string> AllActivityLibList { get; protected set; } = new Dictionary<string, string>();

#endregion

#region Dynamic loader Members

        /// <summary>
        /// True when any library has the native style. It turns on the delayed start and the list
        /// exchanges with the native app.
        /// </summary>
        bool hasNative = false;
        /// <summary>
        /// The pending one-minute start from Initialize, or null once it has fired or ShowWizard
        /// has consumed it.
        /// </summary>
        private Timer timer = null;
        /// <summary>
        /// Both indices stay at -1 until StartWizard picks a first page.
        /// </summary>
        private int currentPageindex = -1;
        private int prevPageindex = -1;

        /// <summary>
        /// Packages waiting for ReloadActivity to rebuild them.
        /// </summary>
        List<string> DownlodablePackagelist { get; set; } = new List<string>();

#region for different style (dotnet, exe) control
        /// <summary>
        /// The hide timer started by FinishMotionStartTimer for moves to a native page.
        /// </summary>
        Timer waitDifferStylePageProc = null;
        /// <summary>
        /// When set, the hide timer waits 500 ms instead of 1000 and sends a delayed
        /// NotifyPageChange to the native app.
        /// </summary>
        bool skippedDotnetFromNative = false;
#endregion
#endregion
    }
}
