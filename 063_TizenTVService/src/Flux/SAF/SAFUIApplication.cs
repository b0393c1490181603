/*
 * An application base class over FluxApplication that follows window focus and restores the
 * focused view after focus returns. With window events on, which is the default and can be changed
 * through SetConfig before OnCreate, OnCreate subscribes to window focus changes. Losing focus
 * saves the current view in SAFFocusMgr; gaining it restores that view when no view holds focus.
 * Each change then calls the overridable OnWindowFocusIn or OnWindowFocusOut hook. A flag drops
 * repeated notices of the same state, and SetConfig also stores menu item names that DisableMenu
 * reads.
 */
using System;
using Tizen.TV.FLUX;
using Tizen.TV.FLUX.Component;
using Tizen.NUI;

namespace Tizen.TV.Service.Flux.SAF
{
    public class SAFUIApplication : Tizen.TV.FLUX.FluxApplication
    {
        private string PKGName;

        /// <summary>
        /// Starts true, so a focus-in that arrives before any focus-out is ignored; each handler
        /// flips the flag after running its hook.
        /// </summary>
        private bool isWinFocusGained = true;

        private string[] menuItems = null;

        /// <summary>
        /// SetConfig must change it before OnCreate to decide whether the focus handler is
        /// attached; OnTerminate reads it again to detach.
        /// </summary>
        private bool isHdlWindowEvt = true;

        /// <summary>
        /// appName is kept as the package name that both menu methods require to be non-null.
        /// </summary>
        public SAFUIApplication(string appName, WindowMode windowMode = WindowMode.Default) : base(windowMode)
        {
            SAFLogger.Log("SAFUIApplication init, appName = " + appName);
            SAFLogger.Log("SAF Version is:Y21-20210830.1");
            PKGName = appName;
        }

        protected override void OnPreCreate()
        {
            base.OnPreCreate();
        }

        /// <summary>
        /// A value of the wrong type is ignored and the earlier setting stays: DISABLE_MENU needs a
        /// string[] and WINDOW_EVT needs a bool.
        /// </summary>
        public void SetConfig(AppConfigType type, Object value)
        {
            SAFLogger.Log("type = " + type.ToString() + ", value = " + value?.ToString());
            switch(type)
            {
                case AppConfigType.DISABLE_MENU:
                    SAFLogger.Log("typeof(value) = " + value?.GetType());
                    if(value is string[])
                    {
                        menuItems = value as string[];
                    }
                    break;
                case AppConfigType.WINDOW_EVT:
                    if(value is bool)
                    {
                        isHdlWindowEvt = (bool)value;
                    }
                    break;
                default:
                    break;
            }
        }

        protected override void OnCreate()
        {
            SAFLogger.Log("onCreate");
            base.OnCreate();
            UITaskSchedulerService.Instance.GetUITaskScheduler();
            if (isHdlWindowEvt)
            {
                Window.Instance.FocusChanged += OnWinFocusChanged;
            }
        }

        private void OnWinFocusChanged(object sender, Window.FocusChangedEventArgs e)
        {
            SAFLogger.Log("OnWinFocusChanged, e.FocusGained = " + e.FocusGained);
            if (e.FocusGained)
            {
                SAFLogger.Log("Window focus in");
                SAFWinFocusIn();
            }
            else 
            { 
                SAFLogger.Log("Window focus out"); 
                SAFWinFocusOut();
            }
        }

        private void SAFWinFocusIn()
        {
            SAFLogger.Log("Window focus in");
            if (isWinFocusGained)
            {
                SAFLogger.Log("Window is already focusIn, nothing");
                return;
            }
            DisableMenu();
            // The view saved at focus-out is restored only when no view holds focus now; a view
            // focused in the meantime keeps its focus.
            var focusView = SAFFocusMgr.GetInstance().GetFocus();
            //check whether exist focused view
            if (focusView == null)
            {
                //restore lasted focused view
                if (SAFFocusMgr.GetInstance().DeactiveFocusedView != null)
                {
                    SAFLogger.Log("lastFocuedView = " + SAFFocusMgr.GetInstance().DeactiveFocusedView?.ToString());
                    SAFFocusMgr.GetInstance().SetFocus(SAFFocusMgr.GetInstance().DeactiveFocusedView);
                }
            }
            else
            {
                SAFLogger.Log("exist focused view when window focus in");
            }
            OnWindowFocusIn();
            isWinFocusGained = true;
        }

        private void SAFWinFocusOut()
        {
            SAFLogger.Log("Window focus out");
            if (!isWinFocusGained)
            {
                SAFLogger.Log("Window is already focusOut, nothing");
                return;
            }
            //save focus view
            SAFFocusMgr.GetInstance().DeactiveFocusedView = SAFFocusMgr.GetInstance().GetFocus();

            // The view is saved before the hook runs, so a focus change the hook makes does not
            // alter what focus-in restores.
            OnWindowFocusOut();
            isWinFocusGained = false;
        }

        protected override void OnResume()
        {
            base.OnResume();
            // DisableMenu runs on resume and on each real focus-in; EnableMenu runs on pause.
            DisableMenu();
        }

        protected override void OnPause()
        {
            base.OnPause();
            EnableMenu();
        }

        protected override void OnTerminate()
        {
            SAFLogger.Log("OnTerminate");
            base.OnTerminate();
            if(isHdlWindowEvt)
            {
                // Detached under the same flag that decided attachment in OnCreate.
                Window.Instance.FocusChanged -= OnWinFocusChanged;
            }
        }

        private void DisableMenu()
        {
            SAFLogger.Log("");
            if (menuItems != null && PKGName != null)
            {
                SAFLogger.Log("will disable menu items[count: " + menuItems.Length + "] = " + menuItems.ToString());
            }
        }

        private void EnableMenu()
        {
            SAFLogger.Log("");
            if (PKGName != null)
            {
            }
        }

        /// <summary>
        /// Called only on a real change of window focus, after the focus restore step; the base
        /// versions only log.
        /// </summary>
        public virtual void OnWindowFocusIn()
        {
            SAFLogger.Log("safBase windowFocusIn");
        }

        public virtual void OnWindowFocusOut()
        {
            SAFLogger.Log("safBase windowFocusOut");
        }
    }
}
