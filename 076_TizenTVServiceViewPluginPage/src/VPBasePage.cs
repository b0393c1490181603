/*
 * Logs each page lifecycle call and keeps the page's view model registered as an observer of the
 * shared NewPageModel singleton. Create runs base.Create, then CreateViewModel, then CreateView.
 * The addVM flag records whether the view model is registered, so Start, Stop and Destroy add or
 * remove it at most once per cycle. Subclasses assign ViewModel before calling
 * base.CreateViewModel, and build MainView in CreateView, which is empty here.
 */
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.ViewPlugin.Page
{
    internal class VPBasePage : ViewPluginPageBase
    {
        /// <summary>
        /// Class id that Alloc passes to the constructor; each subclass hides it with its own
        /// constant.
        /// </summary>
        public static readonly string CLASS_ID = "VPBasePage";
        public VPBasePage(string classId, string instanceId)
                        : base(classId, instanceId)
        {
            FSLogger.DebugC("");
        }

        /// <summary>
        /// Factory for a page with this class id. Subclasses declare their own Alloc with new, so
        /// the static type used at the call picks which page is built.
        /// </summary>
        public static ViewPluginPageBase Alloc(string instanceId)
        {
            FSLogger.DebugC("Alloc : %s1 %s2", instanceId, CLASS_ID);
            return new VPBasePage(CLASS_ID, instanceId);
        }

        /// <summary>
        /// True while ViewModel is an observer of NewPageModel; it prevents a double AddObserver
        /// and a RemoveObserver for a view model that was never added.
        /// </summary>
        private bool addVM = false;
        /// <summary>
        /// CreateViewModel must run before CreateView, because subclasses pass ViewModel into the
        /// view they build.
        /// </summary>
        public override void Create(FluxView myView, Tile root)
        {
            FSLogger.DebugC("Create %s1 - %s2", ClassID, InstanceID);
            base.Create(myView, root);
            CreateViewModel(root);
            CreateView(myView);
        }

        public override void Destroy()
        {
            FSLogger.DebugC("Destroy %s1 - %s2", ClassID, InstanceID);
            base.Destroy();
            // Runs after base.Destroy; the flag skips removal when Stop already unregistered the
            // view model.
            if(addVM == true) {
                NewPageModel.GetInstance().RemoveObserver(this.ViewModel);
                addVM = false;
            }
        }

        public override void Hide()
        {
            FSLogger.DebugC("Hide %s1 - %s2", ClassID, InstanceID);
            base.Hide();
        }

        public override void OnFocusTransition(FocusState oldFocus, FocusState newFocus, bool animate)
        {
            FSLogger.DebugC("OnFocusTransition %s1 - %s2", ClassID, InstanceID);
            base.OnFocusTransition(oldFocus, newFocus, animate);
        }

        public override void Show(bool animation)
        {
            FSLogger.DebugC("Show %s1 - %s2", ClassID, InstanceID);
            base.Show(animation);
        }

        public override void OnFocused(bool notifyEvent = true)
        {
            FSLogger.DebugC("OnFocused %s1 - %s2", ClassID, InstanceID);
            base.OnFocused(notifyEvent);
        }

        public override void OnUnfocused(bool selected = false, bool notifyEvent = true)
        {
            FSLogger.DebugC("OnUnfocused %s1 - %s2", ClassID, InstanceID);
            base.OnUnfocused(selected, notifyEvent);
        }

        public override void OnSelected()
        {
            base.OnSelected();
            FSLogger.DebugC("OnSelected %s1 - %s2", ClassID, InstanceID);
        }

        public override void Start()
        {
            FSLogger.DebugC("Start %s1 - %s2", ClassID, InstanceID);
            // After Stop this registers the view model again; right after Create the flag is
            // already true, so there is no second AddObserver.
            if(addVM == false) {
                NewPageModel.GetInstance().AddObserver(this.ViewModel);
                addVM = true;
            }
            base.Start();
        }

        public override void Stop(bool keepVM)
        {
            FSLogger.DebugC("Stop %s1 - %s2", ClassID, InstanceID);
            // Unregisters before base.Stop, whatever keepVM says.
            if (addVM == true)
            {
                NewPageModel.GetInstance().RemoveObserver(this.ViewModel);
                addVM = false;
            }
            base.Stop(keepVM);
        }

        public override void Update(Tile tile)
        {
            FSLogger.DebugC("Update %s1 - %s2", ClassID, InstanceID);
            base.Update(tile);
        }

        /// <summary>
        /// Does nothing when ViewModel is null, so subclasses set it first. A ListViewModel gets
        /// RootTile as its root, not the tile argument.
        /// </summary>
        public override void CreateViewModel(Tile tile)
        {
            if (this.ViewModel != null)
            {
                NewPageModel.GetInstance().AddObserver(this.ViewModel);
                addVM = true;
                if (ViewModel is ListViewModel)
                {
                    ((ListViewModel)ViewModel).SetRoot(RootTile);
                }
            }
        }

        /// <summary>
        /// Intentionally empty; subclasses create and assign MainView.
        /// </summary>
        public override void CreateView(FluxView myView)
        {

        }
    }
}
