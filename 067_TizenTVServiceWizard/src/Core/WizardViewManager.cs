/*
 * Owns the wizard's root view and content layer, swaps page layouts with a fade-out then a
 * fade-in, and drives the step indicator. ChangeContentView records a page change and
 * StartPageMotion fades the content out. Once AddMotionEvent has registered this class's handlers,
 * the end of the fade-out removes the previous layout, adds the new one and fades it in.
 * Initialize must run first because it creates the motion controller. Per-step flags sized by
 * SetTotalStepCount let UpdateStepIndicator redraw already-passed steps after a jump. In debug
 * mode each fade-out end also shows text naming the current page's component and owner.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Binding;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.Wizard.Core
{
    internal class WizardViewManager : Singleton<WizardViewManager>
    {
        /// <summary>
        /// Created with the manager; RootView and ContentLayer both hand back parts of this one
        /// view.
        /// </summary>
        private WizardView view = new WizardView();
        /// <summary>
        /// Stays null until Initialize runs, so StartPageMotion, the motion registration methods
        /// and InitContentView throw if they are called earlier.
        /// </summary>
        private WizardMotionController motionControl = null;
        /// <summary>
        /// Makes AddMotionEvent and InitMotionEvent act only on alternate calls, so handlers are
        /// not added twice or removed when absent.
        /// </summary>
        private bool registerMotionEvent = false;
        /// <summary>
        /// The layout to take off the content layer at the next SwitchTopContentView; it is set
        /// only by ChangeContentView.
        /// </summary>
        private Layout preView = null;
        private Layout currentView = null;
        /// <summary>
        /// Indexed by step number, with entries 0 to the total step count. True marks a step that
        /// was left by an ordinary forward move, so it can be redrawn as passed after a later jump.
        /// </summary>
        private List<bool> checkedStep = new List<bool>(); //all step check

        public void Initialize()
        {
            FSLogger.Info("", "Initialize");

            motionControl = new WizardMotionController();

            // The touch handler returns true, so every touch reaching the root view is reported as
            // consumed.
            RootView.TouchEvent += OnTouchEvent;
            RootView.LayoutDirectionChanged += OnLayoutDirectionChanged;

            FSLogger.Info("", "Initialize");
        }

        public Layer ContentLayer
        {
            get
            {
                return view.Contentlayer;
            }
        }

        public Layout RootView
        {
            get
            {
                return view.Rootlayout;
            }
        }

        public void UpdateLayout()
        {
            RootView.UpdateLayout();
        }

        /// <summary>
        /// Only the fade-out starts here; the layout swap and the fade-in follow in
        /// OnViewFadeOutAniFinished when the fade-out finishes.
        /// </summary>
        public void StartPageMotion(bool opacityinit = true)
        {
            motionControl.ProcessFadeOut(true);
        }


        /// <summary>
        /// A second call while handlers are registered is ignored, even with different handlers.
        /// InitMotionEvent must run first to register a new pair.
        /// </summary>
        public void AddMotionEvent(EventHandler endFadeIn, EventHandler endFadeOut)
        {
            FSLogger.Info("registerMotionEvent:" + registerMotionEvent, "AddMotionEvent");
            if (registerMotionEvent == true)
            {
                return;
            }

            FSLogger.Info("AddMotion start", "AddMotionEvent");
            motionControl.AddMotion(endFadeIn, endFadeOut);
            // The caller's pair is added before this class's own pair, and it is this class's
            // fade-out handler that performs the page swap.
            motionControl.AddMotion(OnViewFadeInAniFinished, OnViewFadeOutAniFinished);
            registerMotionEvent = true;
        }

        /// <summary>
        /// Reverses AddMotionEvent and does nothing unless handlers are registered. Clearing the
        /// flag lets AddMotionEvent register again.
        /// </summary>
        public void InitMotionEvent(EventHandler endFadeIn, EventHandler endFadeOut)
        {
            FSLogger.Info("registerMotionEvent:" + registerMotionEvent, "InitMotionEvent");
            if (registerMotionEvent == false)
            {
                return;
            }

            FSLogger.Info("RemoveMotion start", "InitMotionEvent");
            motionControl.RemoveMotion(endFadeIn, endFadeOut);
            motionControl.RemoveMotion(OnViewFadeInAniFinished, OnViewFadeOutAniFinished);
            registerMotionEvent = false;
        }

        /// <summary>
        /// Only records the two layouts; nothing on screen changes until SwitchTopContentView runs
        /// at the end of the next fade-out.
        /// </summary>
        public void ChangeContentView(Layout from, Layout to)
        {
            FSLogger.Info("Exchanged page layout. from:" + from + ", to:" + to, "ChangeContentView");

            preView = from;
            currentView = to;
        }

        public void InitContentView(Layout current)
        {
            FSLogger.Info("set current page layout." + current, "InitContentView");

            // A null page layout is logged as an exception and the method returns, leaving the
            // current view and motion target unchanged.
            if (current == null)
            {
                FSLogger.Exception(new Exception("PageLayout set to null !! It should be set by each PAGE developers !!"), "InitContentView");
                return;
            }

            currentView = current;
            // The first page starts fully transparent so it only appears through the fade-in. The
            // motion target here is the top content layout; SwitchTopContentView later retargets
            // it to each new page.
            current.Opacity = 0.0f;
            motionControl.SetView(view.ContentToplayout);
        }

        /// <summary>
        /// The custom string is used only by the text-set and colour-set controls. Any control
        /// value not tested below does nothing.
        /// </summary>
        public void ControlObject(Components obj, ComponentControls control, string custom = "")
        {
            FSLogger.Info("control object", "ControlObject");

            if (control == ComponentControls.Show)
            {
                view.Show(obj);
            }
            else if (control == ComponentControls.Hide)
            {
                view.Hide(obj);
            }
            else if (control == ComponentControls.CustomTextSet)
            {
                view.SetIndicatorCustomText(obj, custom);
            }
            else if (control == ComponentControls.CustomTextUnset)
            {
                view.UnSetIndicatorCustomText(obj);
            }
            else if (control == ComponentControls.CustomColorSet)
            {
                view.SetCustomColorPreset(obj, custom);
            }
            else if (control == ComponentControls.CustomColorUnset)
            {
                view.UnsetCustomColorPreset(obj);
            }
        }

        public void SetTotalStepCount(int cnt)
        {
            FSLogger.Info("step count : " + cnt, "SetTotalStepCount");

            view.SetTotalStepCount(cnt);

            // The list is kept at cnt + 1 entries so that index cnt is valid, and flags below the
            // new count are kept. For example, a first call with 5 adds six false entries (0 to
            // 5). A later call with 3 removes indices 5 and 4, and a call with 7 on six entries
            // appends indices 6 and 7.
            if (checkedStep.Count == 0)
            {
                for (int i = 0; i <= cnt; i++)
                {
                    checkedStep.Add(false);
                }
            }
            else
            {
                if (cnt < checkedStep.Count - 1)
                {
                    FSLogger.Info("new cnt < old cnt", "SetTotalStepCount");
                    for (int i = checkedStep.Count - 1; i > cnt; i--)
                    {
                        checkedStep.RemoveAt(i);
                    }
                }
                else if (cnt > checkedStep.Count - 1)
                {
                    FSLogger.Info("new cnt > old cnt", "SetTotalStepCount");
                    for (int i = checkedStep.Count; i <= cnt; i++)
                    {
                        checkedStep.Add(false);
                    }
                }
            }
        }

        public void UpdateStepIndicator(int beforeStepNum, string beforePageName, int curStepNum, string curPageName)
        {
            FSLogger.Info("beforeStepNum : " + beforeStepNum + ", beforePageName : " + beforePageName + ", curStepNum : " + curStepNum + ", curPageName : " + curPageName, "UpdateStepIndicator");

            // Staying on the same step changes no flags; the step is redrawn as a forward move
            // unless it is step 0.
            if (beforeStepNum == curStepNum)
            {
                if (curStepNum != 0)
                {
                    view.UpdateStepNumber(WizardView.StepMovingTypes.StepGoNext, curStepNum);
                }
                return;
            }

            //use -1 for stepNum of forecast resume
            if (curStepNum == -1)
            {
                // A step number of -1 stands for the step after the last, TotalStepCount + 1. Only
                // one side is replaced, because both being -1 already returned as equal above.
                curStepNum = Singleton<WizardContext>.GetInstance().TotalStepCount + 1;
            }
            else if (beforeStepNum == -1)
            {
                beforeStepNum = Singleton<WizardContext>.GetInstance().TotalStepCount + 1;
            }

            if (curStepNum - beforeStepNum > 0)
            {
                // After a Jump or Start, the flags are left as they are; steps skipped over are
                // redrawn only if an earlier ordinary move marked them. For example, before 2 and
                // current 5 checks steps 3 and 4, then draws 5.
                if (Singleton<WizardContext>.GetInstance().LastDirection == PageMovingDirections.Jump ||
                    Singleton<WizardContext>.GetInstance().LastDirection == PageMovingDirections.Start)
                {
                    for (int i = 1; i < curStepNum - beforeStepNum; i++)
                    {
                        if (checkedStep[beforeStepNum + i] == true)
                        {
                            view.UpdateStepNumber(WizardView.StepMovingTypes.StepGoNext, (beforeStepNum + i));
                        }
                    }
                }
                else
                {
                    // On an ordinary forward move the step just left is marked and every skipped
                    // step is cleared. For example, before 2 and current 5 sets index 2 true and
                    // indices 3 and 4 false.
                    checkedStep[beforeStepNum] = true;
                    for (int i = 1; i < curStepNum - beforeStepNum; i++)
                    {
                        checkedStep[beforeStepNum + i] = false;
                    }
                }
                view.UpdateStepNumber(WizardView.StepMovingTypes.StepGoNext, curStepNum);
            }
            else if (curStepNum - beforeStepNum < 0)
            {
                // A backward move redraws only the current step and leaves every flag unchanged.
                view.UpdateStepNumber(WizardView.StepMovingTypes.StepGoPrevious, curStepNum);
            }
        }

        public void SwitchTopContentView()
        {
            // preView is not cleared after removal, so the same layout is removed again on the
            // next call unless ChangeContentView has replaced it.
            if (preView != null)
            {
                ContentLayer.Remove(preView);
            }

            if (currentView != null)
            {
                FSLogger.Info("currentView :" + currentView, "SwitchTopContentView");
                ContentLayer.Add(currentView);
                // The motion controller is retargeted to the new page so that the fade-in started
                // next acts on it.
                motionControl.SetView(currentView);
            }
        }

        public void ShowEmptyBG()
        {
            FSLogger.Info("", "ShowEmptyBG");
            view.ShowEmptyBG();
        }

        private void OnLayoutDirectionChanged(object source, View.LayoutDirectionChangedEventArgs e)
        {

        }

        private bool OnTouchEvent(object source, View.TouchEventArgs e)
        {
            return true;
        }

        private void OnViewFadeInAniFinished(object sender, EventArgs e)
        {
            FSLogger.Info("OnFadeInEnd", "OnViewFadeInAniFinished");
        }

        private void OnViewFadeOutAniFinished(object sender, EventArgs e)
        {
            FSLogger.Info("OnFadeOutEnd", "OnViewFadeOutAniFinished");

            // The swap must come before the fade-in, or the fade-in would act on the page that was
            // just faded out.
            SwitchTopContentView();
            motionControl.ProcessFadeIn(true);

            // The text is built on every fade-out end but shown only when the debug feature is on.
            string pageInfo = GetDeveloperInfo();
            if (Utils.WizardFeatureUtil.IsShowDebug())
            {
                view.UpdateDeveloperInfo(pageInfo);
            }
        }

        /// <summary>
        /// Finds the page whose key matches the current page name by walking the page list. It asks
        /// that page for its info and falls back to the activity-id table when the owner is empty.
        /// The result is "Debug:Main &gt; Sub (Owner)", or an empty string when no owner is found
        /// or no page matches.
        /// </summary>
        private string GetDeveloperInfo()
        {
            FSLogger.Info("GetDeveloperInfo", "GetDeveloperInfo");

            string pageName = Singleton<WizardContext>.GetInstance().CurrentPageName;
            Dictionary<string, IWizardProdPage> pageList = Singleton<WizardPageManager>.GetInstance().GetPageList();
            string developerInfo = "";

            foreach (KeyValuePair<string, IWizardProdPage> page in pageList)
            {
                if (page.Key == pageName)
                {
                    DeveloperInfos developer = new DeveloperInfos();
                    page.Value.DeveloperInfo(ref developer);

                    if (String.IsNullOrEmpty(developer.Owner))
                    {
                        developer = SetDefaultDeveloperInfo(page.Value.ActivityId);
                    }
                    if (!String.IsNullOrEmpty(developer.Owner))
                    {
                        developerInfo = "Debug:" + developer.MainComponent + " > " + developer.SubComponent + " (" + developer.Owner + ")";
                    }
                    return developerInfo;
                }
            }

            FSLogger.Error("invalid pageName:" + pageName, "GetDeveloperInfo");

            return developerInfo;
        }

        /// <summary>
        /// A fixed table matched by exact string comparison on the activity id. An unknown id gets
        /// a new DeveloperInfos with nothing assigned, and GetDeveloperInfo's owner check decides
        /// whether any text results.
        /// </summary>
        private DeveloperInfos SetDefaultDeveloperInfo(string activityId)
        {
            FSLogger.Info("activityId:" + activityId, "SetDefaultDeveloperInfo");

            DeveloperInfos developer = new DeveloperInfos();

            if (activityId == "mobileoob-tv")
            {
                developer.Owner = "dev.alpha";
                developer.MainComponent = "TP_ConnectivityApp";
                developer.SubComponent = "TP_EasySetup";
            }
            else if (activityId == "SystemSetupNetworkUG-efl")
            {
                developer.Owner = "dev.alpha";
                developer.MainComponent = "TP_ConnectivityApp";
                developer.SubComponent = "TP_NetworkSettings";
            }
            else if (activityId == "wizard-setup-new")
            {
                developer.Owner = "dev.bravo";
                developer.MainComponent = "TP_CoreApp";
                developer.SubComponent = "TP_WizardBasicPage";
            }
            else if (activityId == "wizard-terms")
            {
                developer.Owner = "dev.charlie";
                developer.MainComponent = "TP_CoreApp";
                developer.SubComponent = "TP_DeviceDisclaimer";
            }
            else if (activityId == "ug-sso")
            {
                developer.Owner = "dev.delta";
                developer.MainComponent = "TP_SSO";
                developer.SubComponent = "TP_SSO";
            }
            else if (activityId == "channel-scan")
            {
                developer.Owner = "dev.echo";
                developer.MainComponent = "TP_BroadcastApp";
                developer.SubComponent = "TP_ChannelSearch";
            }
            else if (activityId == "provider-setup")
            {
                developer.Owner = "dev.delta";
                developer.MainComponent = "TP_OnTV";
                developer.SubComponent = "TP_OnTV";
            }
            else if (activityId == "wizard-dish")
            {
                developer.Owner = "dev.foxtrot";
                developer.MainComponent = "TP_ContentService";
                developer.SubComponent = "TP_ContentService";
            }
            else if (activityId == "ug-custom-app")
            {
                developer.Owner = "dev.golf";
                developer.MainComponent = "TP_DOTNET_FirstScreen";
                developer.SubComponent = "TP_DOTNET_FirstScreen";
            }
            else if (activityId == "mbr-new")
            {
                developer.Owner = "dev.hotel";
                developer.MainComponent = "TP_CoreApp";
                developer.SubComponent = "TP_MBR";
            }
            else if (activityId == "wizard-art")
            {
                developer.Owner = "dev.india";
                developer.MainComponent = "TP_CoreApp";
                developer.SubComponent = "TP_ArtApp";
            }
            else if (activityId == "ug-promotion-tv")
            {
                developer.Owner = "dev.juliet";
                developer.MainComponent = "TP_CPPromotion";
                developer.SubComponent = "TP_CPPromotion";
            }
            else if (activityId == "WASample1")
            {
                developer.Owner = "dev.kilo";
                developer.MainComponent = "TP_CPPromotion";
                developer.SubComponent = "TP_CPPromotion";
            }

            return developer;
        }
    }
}
