/*
 * A sample wizard activity library. The wizard calls Factory.GetWizardActivity with its version
 * manager, which registers the singleton SampleActivity under its id at version 1. When the wizard
 * creates the activity, OnCreate fills ProdPageList with three pages keyed by name and hooks the
 * window's key events to page moves. Each page makes its Layout in its own OnCreate, prints a line
 * when shown, and page-b asks to be skipped.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.TV.FLUX.Component;
using Com.Quavilor.TV.Wizard.Sample;
using Tizen.TV.Service.Wizard;

namespace Tizen.TV.Service.Wizard.Activity
{
    /// <summary>The factory the wizard looks for in an activity library: it registers the sample activity.</summary>
    public class Factory
    {
        public void GetWizardActivity(WizardActivityVersionManager wvm)
        {
            // Version 1, so a registration of the same id with a higher version replaces this one,
            // while an equal version is refused.
            wvm.Add(SampleActivity.Id, new WizardActivityAgent(() => SampleActivity.Instance, 1));
        }
    }
}

namespace Com.Quavilor.TV.Wizard.Sample
{
    /// <summary>A wizard activity of three pages (page-b asks to be skipped). A page shown is written to standard output
    /// ("shown NAME DIRECTION"); the remote's Right and Left ask for the next and previous page, Return for page-b.</summary>
    public class SampleActivity : WizardActivity
    {
        public const string Id = "sample-activity";

        /// <summary>
        /// The delegate returns this one instance each time, so every creation shares the same
        /// pages and key hook.
        /// </summary>
        public static readonly SampleActivity Instance = new SampleActivity();

        private SampleActivity() : base(Id)
        {
        }

        public override void OnCreate(Layer contentlayer)
        {
            foreach (string name in new[] { "page-a", "page-b", "page-c" })
            {
                ProdPageList[name] = new Page(name);
            }
            Window.Instance.KeyEvent += OnKey;
        }

        private void OnKey(object sender, Window.KeyEventArgs e)
        {
            // Only key-down counts, so a press moves one page instead of also acting on its
            // release.
            if (e.Key.State != Key.StateType.Down)
            {
                return;
            }
            switch (e.Key.KeyPressedName)
            {
                case "Right":
                    WizardPageControl.GotoNextPage();
                    break;
                case "Left":
                    WizardPageControl.GotoPrevPage();
                    break;
                case "Return":
                    // Return names page-b directly even though that page asks to be skipped.
                    WizardPageControl.GotoSpecificPage("page-b");
                    break;
            }
        }

        class Page : IWizardProdPage
        {
            public Page(string name)
            {
                PageName = name;
            }

            public string ActivityId => Id;

            public string PageName { get; }

            /// <summary>
            /// Null until OnCreate runs, then a Layout named after the page.
            /// </summary>
            public Layout PageLayout { get; private set; }

            public void OnCreate()
            {
                PageLayout = new Layout { Name = PageName };
            }

            public void OnDestroy()
            {
            }

            public void OnPrepare(PageMovingDirections direction)
            {
            }

            public void OnShow(PageMovingDirections direction)
            {
                // For example "shown page-a " followed by the direction's enum name.
                Console.WriteLine("shown " + PageName + " " + direction);
            }

            public void OnHide(PageMovingDirections direction)
            {
            }

            public bool WhetherActivity() => true;

            /// <summary>
            /// Only page-b asks to be skipped; the other two pages are shown.
            /// </summary>
            public bool WhetherSkip() => PageName == "page-b";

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
        }
    }
}
