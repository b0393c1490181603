/*
 * A wizard page that fulfils both the product and the mobile page interfaces but does little of
 * its own. It keeps the activity id, page name and content layer it is constructed with. On
 * prepare it lazily builds an absolute-positioned root layout on that layer and exposes it through
 * PageLayout. On hide it disposes that root and clears it, so the next prepare builds a fresh one.
 * The query methods report the page as active and never skippable, for both TV and mobile, and the
 * remaining callbacks are empty.
 */
using System.Collections.Generic;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.Wizard.Core.Legacy
{
    internal class WizardLegacyPage : IWizardProdPage, IWizardMobilePage
    {
        private string activityid = null;
        public string ActivityId
        {
            get
            {
                return activityid;
            }
        }

        private string pagename = null;
        public string PageName
        {
            get
            {
                return pagename;
            }
        }

        private Layout pagelayout = null;
        public Layout PageLayout
        {
            get
            {
                return pagelayout;
            }
        }

        public bool CallNative { get; set; } = false;
        private Layer contentLayer = null;
        private RootLayout root = null;

        /// <summary>
        /// Only stores the arguments; no view is built until OnPrepare runs, so PageLayout is null
        /// until then.
        /// </summary>
        public WizardLegacyPage(string activityId, string pageName, Layer contentlayer)
        {
            contentLayer = contentlayer;
            activityid = activityId;
            pagename = pageName;
        }

        public void OnCreate()
        {
        }

        public void OnDestroy()
        {
        }

        public void OnPrepare(PageMovingDirections direction)
        {
            // Builds the root once per prepare/hide cycle; repeated OnPrepare calls without an
            // OnHide in between reuse the existing root.
            if (root == null)
            {
                FSLogger.Info($@"content view = {contentLayer}");
                root = new RootLayout(contentLayer, LayoutTypes.Absolute, false);
                // Absolute layout with no item gap and no background of its own, attached to the
                // layer passed to the constructor.
                root.LayoutParam.ItemGap = 0;
                root.BackgroundEnabled = false;
                root.Name = "LegacyPage";
                // This is the value PageLayout hands out; OnHide does not reset it.
                pagelayout = (Layout)root;
            }
            
            FSLogger.Info("OnPrepare");
        }

        public void OnShow(PageMovingDirections direction)
        {
            FSLogger.Info("OnShow");
        }

        public void OnHide(PageMovingDirections direction)
        {
            FSLogger.Info("OnHide");
            // Disposing and nulling the root here is what makes the next OnPrepare create a new
            // layout instead of reusing this one.
            if (root)
            {
                root.Dispose();
                root = null;
            }
        }

        public bool WhetherActivity()
        {
            return true;
        }

        public bool WhetherSkip()
        {
            return false;
        }

        public void OnWizardObjectClick(Components obj)
        {
		}

        public void OnPageChanged(string curPage, string prePage)
        {
        }

        public void OnPagePassed(List<string> passedpage, PageMovingDirections direction)
        {
        }

        public void DeveloperInfo(ref DeveloperInfos info)
        {
        }

        public void OnPageMessage(string from, string message, ref string reply)
        {
        }

        public void OnStepChangedForMobile(string curStep, string preStep, PageMovingDirections direction)
        {
        }

        public void OnMobileConnected(MobileConnectionStatuses status)
        {
        }

        public void OnMobileUnConnected(string mobileName, MobileUnConntionReasons reason = MobileUnConntionReasons.None)
        {
        }

        public void OnMobileDelaying(string mobileName)
        {

        }

        public bool WhetherActivityForMobile()
        {
            return true;
        }

        /// <summary>
        /// The direction is ignored; the page is never skipped on mobile in either direction.
        /// </summary>
        public bool WhetherSkipForMobile(PageMovingDirections direction)
        {
            return false;
        }

        public void OnMessageFromMobile(string message)
        {
        }
    }
}
