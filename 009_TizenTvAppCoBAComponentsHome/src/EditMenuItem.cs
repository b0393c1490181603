/*
 * Defines the context-menu entry that opens the edit-source popup. On selection it asks the
 * supplied delegate for a payload, converts it to UI JSON with ResourceSource.EditMenu, and
 * invokes the "launch_edit_source_popup" service. OnOk is the service's callback: it applies the
 * popup's result to that same payload through CompSourceCommon.SetEditInfo.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public sealed class EditMenuItem : SourceMenuItemBase
    {
        public DelegateGetPayloadForEditMenu Handler { get; set; }

        private Component parent = null;
        /// <summary>
        /// Holds the payload from OnSelected until OnOk runs, then cleared; OnOk depends on it
        /// still being set.
        /// </summary>
        private Dictionary<string, string> payload = null;

        public EditMenuItem(Component component, DelegateGetPayloadForEditMenu handler)
        {
            this.ID = "Edit";
            this.parent = component;
            Handler = handler;
            SourceMenuType = SourceMenuCreator.MenuItemType.Edit;
            Update();
        }

        public override void OnSelected()
        {
            base.OnSelected();
            string uiJson = UpdateEditInfomation();
            Dictionary<string, string> args = new Dictionary<string, string>();
            args.Add("uiJson", uiJson);

            // When the service is not ready, only an error is logged; no popup appears and OnOk is
            // never called.
            if (Singleton<ServiceManager>.GetInstance().IsServiceReady("launch_edit_source_popup"))
            {
                Singleton<ServiceManager>.GetInstance().InvokeService("launch_edit_source_popup", args, OnOk);
            }
            else
            {
                FSLogger.ErrorC("launch_edit_source_popup service is not ready");
            }
        }

        public override void Update()
        {
            this.Title = ResourceSource.MenuTitle(ResourceSource.MenuItem.Edit);
        }

        public string UpdateEditInfomation()
        {
            // Handler overwrites the stored payload on every call.
            Handler(out payload);
            return ResourceSource.EditMenu(payload);
        }

        public void OnOk(object result)
        {
            // The result must be a string dictionary containing a "result" entry.
            Dictionary<string, string> args = (Dictionary<string, string>)result;
            CompSourceCommon.SetEditInfo(payload, args["result"]);
            payload = null;
        }

    }
}
