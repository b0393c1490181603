/*
 * Resolves an activity id to a WizardActivity through wvm and forwards lifecycle calls to it.
 * Instance looks up the registered delegate under a lock on wvm.hashs and calls it outside the
 * lock. Every forwarding method calls Instance again, so whether Create and Destroy reach the same
 * object depends on what the delegate returns. A missing id, a null delegate or a throwing
 * delegate yields null; the forwarding methods then do nothing, and MessageReceived returns false.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.Applications;
using Tizen.System;

using Tizen.TV.Service.CoBA.Common;
using Tizen.Applications.Messages;
using Tizen.TV.Application;
using Tizen.TV.Application.Window;
using Tizen.TV.System;
using System.Linq;
using System.Diagnostics;

namespace Tizen.TV.Service.Wizard.Core
{
    internal sealed partial class WizardActivityManager : Singleton<WizardActivityManager>
    {
        /// <summary>
        /// Returns the object produced by the delegate registered for activityId; if anything
        /// fails, the failure is logged and null is returned.
        /// </summary>
        public WizardActivity Instance(string activityId)
        {
            using (CheckTime ct = new CheckTime("ActivityID:" + activityId))
            {
                WizardActivity result = null;

                if (string.IsNullOrEmpty(activityId))
                {
                    FSLogger.Error("ActivityID is Null");
                    return null;
                }

                try
                {
                    DelegateFork func = null;

                    lock (wvm.hashs)
                    {
                        if (!wvm.hashs.ContainsKey(activityId))
                        {
                            FSLogger.Error("Can't find the key Extension activity:" + activityId + ", CNT:" + wvm.hashs.Count);
                            FSLogger.Error("IT MAKES LOADING DLL FAIL !!!, PLEASE CHECK DLL NAME AND THE NAME IN JSON !!!");
                            return null;
                        }

                        func = wvm.Data(activityId);
                        if (func == null)
                        {
                            FSLogger.Error("Can't find the key Activity ID ");
                            return null;
                        }
                    }

                    // The delegate runs after the lock is released, so a slow factory does not
                    // block other lookups on wvm.hashs.
                    result = func();
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
                return result;
            }
        }

        /// <summary>
        /// Only checks that the id is registered and never calls the delegate, so it can return
        /// true for an id whose delegate is null and for which Instance would return null.
        /// </summary>
        public bool Verification(string activityId)
        {
            if (string.IsNullOrEmpty(activityId))
            {
                FSLogger.Error("Can't find the key, classId is null");
                return false;
            }

            using (new CheckTime("Verify ViewPlugin"))
            {
                try
                {
                    lock (wvm.hashs)
                    {
                        if (!wvm.hashs.ContainsKey(activityId))
                        {
                            FSLogger.Error("Can't find the key Extension class:" + activityId + ", CNT:" + wvm.hashs.Count);
                            return false;
                        }

                        return true;
                    }
                }
                catch (Exception e)
                {
                    FSLogger.Exception(e);
                }
            }

            // Reached only when an exception was logged inside the try.
            return false;
        }

        /// <summary>
        /// Calls OnCreate with the parent layer before returning the activity, or returns null when
        /// no activity could be made.
        /// </summary>
        public WizardActivity Create(string activityID, Layer parentlayer)
        {
            using (new CheckTime("Create"))
            {
                WizardActivity wizardActivity = Singleton<WizardActivityManager>.GetInstance().Instance(activityID);
                if (wizardActivity != null)
                {
                    FSLogger.Info("wizardActivity != null");
                    wizardActivity.OnCreate(parentlayer);
                    return wizardActivity;
                }
                else
                {
                    FSLogger.Error("wizardActivity is null");
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets the activity through a new Instance call rather than from a stored reference
        /// created earlier.
        /// </summary>
        public void Destroy(string activityID)
        {
            using (new CheckTime("Destroy " + activityID))
            {
                WizardActivity wizardActivity = Singleton<WizardActivityManager>.GetInstance().Instance(activityID);
                if (wizardActivity != null)
                {
                    FSLogger.Info("wizardActivity != null");
                    wizardActivity?.OnDestroy();
 
                }
                else
                {
                    FSLogger.Error("wizardActivity is null");
                }
            }
        }

        public void AppControlReceived(string activityID, AppControlReceivedEventArgs e)
        {
            using (new CheckTime("OnAppControlReceived " + activityID))
            {
                WizardActivity wizardActivity = Singleton<WizardActivityManager>.GetInstance().Instance(activityID);

                wizardActivity?.OnAppControlReceived(e);
            }
        }

        public void Pause(string activityID)
        {
            using (new CheckTime("OnPause " + activityID))
            {
                WizardActivity wizardActivity = Singleton<WizardActivityManager>.GetInstance().Instance(activityID);

                wizardActivity?.OnPause();
            }
        }

        public void Resume(string activityID)
        {
            using (new CheckTime("OnResume " + activityID))
            {
                WizardActivity wizardActivity = Singleton<WizardActivityManager>.GetInstance().Instance(activityID);

                wizardActivity?.OnResume();
            }
        }

        /// <summary>
        /// reply is passed to the activity by reference; when no activity is found it is left
        /// unchanged and the result is false.
        /// </summary>
        public bool MessageReceived(string activityID, string from, string message, ref string reply)
        {
            var result = false;

            using (new CheckTime("OnMessageReceived " + activityID))
            {
                WizardActivity wizardActivity = Singleton<WizardActivityManager>.GetInstance().Instance(activityID);

                if (wizardActivity != null)
                {
                    result = wizardActivity.OnMessageReceived(from, message, ref reply);
                }

                return result;
            }
        }

        /// <summary>
        /// Loads a single package without taking the reload lock and without updating waCache.
        /// </summary>
        public void LoadActivity(string packageId)
        {
            LoadExtWizardActivityDlls(packageId);
        }
        ~WizardActivityManager()
        {
        }
    }
}
