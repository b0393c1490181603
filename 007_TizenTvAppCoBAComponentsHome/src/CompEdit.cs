/*
 * Implements the home edit button. Its visibility follows whether the app list manager holds any
 * components. Selecting it shows a guide toast and asks the external BPI instance to open a menu
 * for the last child of the first launcher layer component. Launcher add, remove, move and init
 * notifications all lead to ChangeVisibility, which leaves visibility alone on B2B products when
 * the home edit config flag is off. Otherwise it calls UpdateItem only when visibility actually
 * flips. The per-app IChangeApp callbacks do nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.Settings;
using Tizen.TV.System;
using Tizen.TV.System.Config;
using Resource = Tizen.Tv.App.CoBA.Components.Home.ResourceLauncher;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompEdit : Component, ILauncherChange, IChangeApp
    {        
        public static readonly string CLASS_ID = "d/edit";
        /// <summary>
        /// Null means the B2B capability has not been read yet; ChangeVisibility queries system
        /// info once and reuses the cached value afterwards.
        /// </summary>
        bool? isB2B = null;

        AppListManager alm;

        public CompEdit(Component parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
            // Launch-on-select is turned off; OnSelected opens the edit menu instead.
            LaunchAppOnSelect = false;
            m_control = new ComponentControl(this, null);
            Elements = new Element[] { new CompEditElement(this) };
            CurrentElement = Elements[0];

            alm = new AppListManager(this);
            // Initial visibility: hidden when the app list manager reports zero components, shown
            // otherwise.
            Visible = alm.Components().Count != 0;
        }

        ~CompEdit()
        {            
        }

        public static Component Alloc(Component parent, string instanceId)
        {
            return new CompEdit(parent, instanceId);
        }

        public override void OnExit()
        {            
            base.OnExit();
        }

        public override void Run(int syncCount = 0)
        {            
            base.Run(syncCount);
        }

        public override void OnShow()
        {
            FSLogger.DebugC("CompEdit OnShow");

            base.OnShow();
        }

        public override void OnPrepare()
        {
            FSLogger.DebugC("CompEdit OnPrepare");

            base.OnPrepare();
        }

        public override void OnSelected(Element element)
        {
            base.OnSelected(element);
            FSLogger.ErrorC($"{ID} Selected");            

            // A null Parent means the component tree has not finished loading, so the selection is
            // only logged and ignored.
            if(Parent == null)
            {
                FSLogger.ErrorC("Load not completed");
                return;
            }

            var ap = AppListManager.GetInstance();
            var comps = new List<Component>();
            // Fills comps with launcher layer components; only the first one is used below.
            ap.GetComponents(CompLauncherLayer.CLASS_ID, ref comps);
            if (comps.Count == 0)
            {
                FSLogger.ErrorC("No Launcher");
                return;                
            }
            var launcher = comps.FirstOrDefault();    
            
            var childs = launcher.ChildAll();
            if(childs.Count == 0)
            {
                FSLogger.ErrorC("No childs");
                return;
            }

            // The toast appears only after both the launcher and its children were found.
            var toast = new ToastPopup(Resource.Text(Resource.TextType.EDIT_GUIDE_MSG)
                , ToastPopup.Type.NoFocus, ToastPopup.Position.Bottom);
            toast.Show();

            // The launcher's last child is the menu target; with children A, B and C, the menu
            // opens for C's node.
            var target = childs.Last();   
                                     
            FSLogger.ErrorC($"{target.ID}");
            
            IExtBPIInstance extBPI = BPIFactory.GetExtInstance();
            // When the factory yields null no menu is requested, though the toast is already
            // showing and the KPI reference below is still set.
            extBPI?.RequestMenu(target.Node);

            Singleton<KPILogger>.GetInstance().SetExtraReference("editbutton");   
        }

        public void ChangeVisibility()
        {            
            bool ret;
            FSConfigAdapter.GetInstance().GetConfigBool(FSConfigAdapter.BoolKey.SSO_B2B_HOME_EDIT, out ret);

            if (isB2B == null)
            {
                isB2B = system_info.GetCustomBoolean("com.quavilor/featureconf/product.b2b_option_support");
            }

            // On B2B products with the home edit config off, visibility stays as it is whatever
            // the component count.
            if (isB2B == true && ret == false)
            {
                return;
            }

            bool needToBeVisible = alm.Components().Count != 0;
            // Redraws only on a real change: Visible true with 3 components does nothing, while
            // Visible true with 0 components hides the button and calls UpdateItem.
            if(Visible != needToBeVisible)
            {
                Visible = needToBeVisible;

                UpdateItem();
            }
        }

        public void OnAddApp(string id)
        {
            
        }        

        public void OnRemoveApp(string id)
        {
            
        }

        public void OnMoveApp(string id)
        {          

        }

        public void OnLauncherChanged(LauncherChangedEventArgs arg)
        {
            FSLogger.DebugC($"{arg.type}, {arg.id}");
            // Each listed change type re-evaluates visibility; any other type is ignored.
            switch (arg.type)
            {
                case ChangeType.Add:
                case ChangeType.Remove:
                case ChangeType.Move:
                case ChangeType.Init:
                    {
                        ChangeVisibility();
                        break;
                    }
                default:
                    break;
            }            
        }               
    }
}
