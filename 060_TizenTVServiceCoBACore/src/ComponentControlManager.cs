/*
 * Tracks which components have been hidden and by which caller, and hides or re-shows them through
 * the components that AppListManager finds by id. Enable and disable calls update the dictionary
 * first and then push the new visibility to every matching component. When an application
 * terminates, every component it had disabled is removed from the dictionary and shown again, so a
 * hide does not outlive the caller that asked for it.
 */
using System;
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Tizen.Applications;

namespace Tizen.TV.Service.CoBA.Core
{
    internal sealed class ComponentControlManager : Singleton<ComponentControlManager>
    {
        /// <summary>
        /// Maps a disabled component id to the caller id that disabled it; only the first caller is
        /// kept, because a second disable for the same id returns early.
        /// </summary>
        private Dictionary<string, string> disabledList = new Dictionary<string, string>();

        private ComponentControlManager()
        {
            // Subscribed once, when the singleton instance is built; the finalizer removes the
            // handler again.
            ApplicationManager.ApplicationTerminated += TerminateHandler;
        }

        ~ComponentControlManager()
        {
            ApplicationManager.ApplicationTerminated -= TerminateHandler;
            disabledList.Clear();
            disabledList = null;
        }

        public void MakeComponentDisable(string compId, string callerId)
        {
            if (disabledList.ContainsKey(compId))
            {
                FSLogger.Info("%s1, Already disabled", compId);
                return;
            }

            disabledList.Add(compId, callerId);

            SetVisiblity(compId, false);
        }

        public void MakeComponentEnable(string compId, string callerId)
        {
            if (!disabledList.ContainsKey(compId))
            {
                FSLogger.Info("%s1, Already enabled", compId);
                return;
            }

            // callerId is not checked here, so any caller can re-enable a component, not only the
            // one that disabled it.
            disabledList.Remove(compId);

            SetVisiblity(compId, true);
        }

        private void SetVisiblity(string compId, bool enable)
        {
            List<Component> list = new List<Component>();
            // The list is filled through the ref parameter with the components matching compId;
            // when none match, the loop below does nothing.
            AppListManager.GetInstance().GetComponents(compId, ref list);
            FSLogger.Debug("%d1 items found", list.Count);
            foreach (Component item in list)
            {
                item.Visible = enable;
                // UpdateAll is called after each Visible change so the new state is applied to
                // that component.
                item.UpdateAll();
            }
        }

        private void TerminateHandler(object sender, ApplicationTerminatedEventArgs arg)
        {
            if (arg.ApplicationRunningContext == null)
            {
                FSLogger.Error("ApplicationRunningContext error");
                return;
            }

            string appId = arg.ApplicationRunningContext.ApplicationId;
            FSLogger.Debug("Terminated app : %s1", appId);

            // Keys are collected first because removing from a Dictionary while enumerating it
            // throws InvalidOperationException.
            List<string> removeItems = new List<string>();
            foreach (var pair in disabledList)
            {
                if (pair.Value == appId)
                {
                    removeItems.Add(pair.Key);
                }
            }
            foreach (string item in removeItems)
            {
                FSLogger.Debug("Enable: %s1", item);
                disabledList.Remove(item);
                SetVisiblity(item, true);
            }
        }
    };
}
