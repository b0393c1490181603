/*
 * Menu items attached to launcher tiles. The move item asks the BPI layer of the running CoBA
 * version to move the tile. The remove item confirms with a popup before it removes anything: it
 * classifies its component as a web app, the TVPlus tile or a source, then builds a title, message
 * and button set for that type. Its button callbacks remove the tile, do nothing, or turn TVPlus
 * off and then remove the tile. Both items set their title in Update and call the base OnSelected
 * after their own work.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;

using Tizen.TV.Broadcast.Hybridcast;
using Tizen.TV.Broadcast.Hybridcast.TVPlus;
using Tizen.TV.Service.CoBA2.BPI;

namespace Tizen.TV.Service.CoBA.Core
{
    internal class LauncherMenuMove : MenuItem
    {
        private Component component = null;
        public LauncherMenuMove(Component comp)
            : base()
        {
            this.component = comp;
            this.VoiceType = VoiceMenuType.MENU_MOVE;
        }

        public override void Update()
        {
            this.Title = ResourceBaseComponent.Text(ResourceBaseComponent.TextType.MenuMove);
        }

        public override void OnSelected()
        {
            // Under CoBA_1 the component's Node goes to BPIFactory; under any other version the
            // component itself goes to BPIFactory2. The second argument is false in both cases.
            if (CoBAVersionManager.CoBAVersion == CoBAVersionManager.Version.CoBA_1)
                BPIFactory.GetInstance().RequestMove(this.component.Node, false);
            else
                BPIFactory2.GetInstance().RequestMove(this.component, false);

            base.OnSelected();
        }
    }

    internal class LauncherMenuRemove : MenuItem
    {
        private String launcherType;
        /// <summary>
        /// The Vdb custom key and value that mark TVPlus as disabled. OnDisable writes them after a
        /// successful switch-off, and CheckExceptionCase reads them to block the popup.
        /// </summary>
        private const string VDB_TVPLUS_DISABLED = "TVPlusDisabled";
        private const string TVPLUS_DISABLED = "1";

        private Component component = null;
        /// <summary>
        /// The name shown in the popup message. SetRemoveTitle sets it before each popup, and it
        /// may be null.
        /// </summary>
        private String removeTitle = null;

        public LauncherMenuRemove(Component comp, String launcherType)
            : base()
        {
            this.component = comp;
            this.VoiceType = VoiceMenuType.MENU_REMOVE;
            this.launcherType = launcherType;
        }

        /// <summary>
        /// Handler for the Remove button. It sends the KPI and the removed_by_user service event
        /// while the component ID is still valid, then removes the tile and shows a toast.
        /// </summary>
        protected void OnOk()
        {
            //KPI
            KPIManager.SendDeleteLauncher(component);

            //Remove EventLog
            Dictionary<string, string> additional = new Dictionary<string, string>();
            additional.Add("ComponentID", component.ID);
            Singleton<ServiceManager>.GetInstance().InvokeService("removed_by_user", additional);

            AppListManager.GetInstance().RemoveComponent(component.ID);
            FSLogger.DebugC("%s1 RemoveComponent Done", component.ID);
            ToastPopup newToast = new ToastPopup(ResourceBaseComponent.ToastPopupMessage(ResourceBaseComponent.MessageType.RemoveTile));
            newToast.Show();
        }

        protected void OnCancel()
        {
        }

        /// <summary>
        /// Handler for the Disable button. The Vdb key is written, the KPI sent and the tile
        /// removed only when SetTVPlusOnOff reports success; a null API or a failed call is only
        /// logged.
        /// </summary>
        protected void OnDisable()
        {
            ITVPlus api = HybridcastAPIFactory.GetTVPlusAPI();
            if (api == null)
            {
                FSLogger.ErrorC("HybridcastAPIFactory.GetTVPlusAPI() returned NULL");
                return;
            }

            bool ret = api.SetTVPlusOnOff(false);
            if (ret == true)
            {
                Singleton<Vdb>.GetInstance().SetCustomKey(VDB_TVPLUS_DISABLED, TVPLUS_DISABLED);

                //KPI
                KPIManager.SendDisableTVPlus(component);
                AppListManager.GetInstance().RemoveComponent(component.ID);
                FSLogger.DebugC("%s1 RemoveComponent Done", component.ID);

                ToastPopup newToast = new ToastPopup(ResourceBaseComponent.ToastPopupMessage(ResourceBaseComponent.MessageType.DisableTile));
                newToast.Show();
            }
            else
            {
                FSLogger.ErrorC("Failed to SetTVPlusOnOff");
            }
        }

        public override void OnSelected()
        {
            ResourceBaseComponent.AppType cType = ComponentAppType();
            // When TVPlus is already marked disabled, a toast is shown instead of the popup. The
            // base OnSelected runs in either case.
            if (!CheckExceptionCase(cType))
            {
                SetRemoveTitle(cType);
                ShowRemoveTilePopup(cType);
            }

            base.OnSelected();
        }

        public override void Update()
        {
            this.Title = ResourceBaseComponent.Text(ResourceBaseComponent.TextType.MenuRemove);
        }

        /// <summary>
        /// The web app class ID is checked first. Otherwise an instance ID equal to "TVPLUS",
        /// ignoring case, marks the TVPlus tile, and anything else counts as a source.
        /// </summary>
        private ResourceBaseComponent.AppType ComponentAppType()
        {
            //From Widget
            if (component.ClassID == CompWebApp.CLASS_ID)
            {
                return ResourceBaseComponent.AppType.FSWebApp;
            }
            else if (String.Compare(component.InstanceID, "TVPLUS", CultureInfo.InvariantCulture, CompareOptions.IgnoreCase) == 0)
            {
                return ResourceBaseComponent.AppType.TvPlus;
            }

            return ResourceBaseComponent.AppType.Source;
        }

        private void SetRemoveTitle(ResourceBaseComponent.AppType type)
        {
            // A web app starts with its instance ID as the title and switches to the preview
            // data's "title" only when that value is not blank; missing data keeps the instance
            // ID.
            if (type == ResourceBaseComponent.AppType.FSWebApp)
            {
                removeTitle = component.InstanceID;
                PreviewManager pm = new PreviewManager();

                String data = pm.Data(removeTitle);
                if (data != null)
                {
                    using (var map = new JsonMap())
                    {
                        map.Parse(data);
                        string[] aIDList = { "title" };
                        foreach (string aID in aIDList)
                        {
                            FSLogger.DebugC("PARSING: %s1", aID);

                            String sValue = map.GetValueStr(map.GetNode(aID));
                            if (!string.IsNullOrWhiteSpace(sValue))
                            {
                                removeTitle = sValue;
                            }
                        }
                    }
                }
            }
            else
            {
                // Other types read "title" from the current element's UI JSON; any exception there
                // leaves the title null.
                using (var map = new JsonMap())
                {
                    try
                    {
                        string data = component.CurrentElement.UIJson;

                        map.Parse(data);
                        removeTitle = map.GetValueStr(map.GetNode("title"));
                    }
                    catch (Exception ex)
                    {
                        FSLogger.Exception(ex);
                        removeTitle = null;
                    }
                }
            }
        }

        private bool CheckExceptionCase(ResourceBaseComponent.AppType type)
        {
            // For not recv jsonstring exception case
            if (type == ResourceBaseComponent.AppType.TvPlus)
            {
                Object tvPlus = Singleton<Vdb>.GetInstance().DataCustomKey(VDB_TVPLUS_DISABLED);
                if (tvPlus != null && tvPlus.ToString() == TVPLUS_DISABLED)
                {
                    ToastPopup newToast = new ToastPopup(ResourceBaseComponent.ToastPopupMessage(ResourceBaseComponent.MessageType.RestoringTvPlus));
                    newToast.Show();
                    return true;
                }
            }

            return false;
        }

        private void ShowRemoveTilePopup(ResourceBaseComponent.AppType type)
        {
            List<MessageBox.Button> bl = null;
            int focus_idx = 0;
            String removeTextButton = ResourceBaseComponent.Text(ResourceBaseComponent.TextType.BtnRemove);
            String disableTVPlusTextButton = ResourceBaseComponent.Text(ResourceBaseComponent.TextType.BtnDisable);
            String cancelTextButton = ResourceBaseComponent.Text(ResourceBaseComponent.TextType.BtnCancel);

            bool existIsLoginKey = false;
           
            // Source and web app tiles get Remove and Cancel, with focus on Cancel at index 1.
            switch (type)
            {
                // common cases
                case ResourceBaseComponent.AppType.FSWebApp:    // same as source, 
                case ResourceBaseComponent.AppType.Source:
                    bl = new List<MessageBox.Button> { new MessageBox.Button(removeTextButton, OnOk),
                         new MessageBox.Button(cancelTextButton, OnCancel) };
                    focus_idx = 1;
                    break;

                // Enforced/Standalone cases
                // : there is TvPlus disable button, support only login state or not.
                case ResourceBaseComponent.AppType.TvPlus:
                    bl = new List<MessageBox.Button> { new MessageBox.Button(removeTextButton, OnOk),
                         new MessageBox.Button(cancelTextButton, OnCancel)  };
                    // TVPlus inserts Disable between Remove and Cancel when login is not enforced
                    // or the user is logged in. Focus always goes to Cancel, the last button:
                    // index 2 with Disable and index 1 without it. Types with no case here leave
                    // bl null.
                    if (SsoUtil.CheckEnforceLogin() == false || SsoUtil.IsLogin() == true)
                    {
                        existIsLoginKey = true;
                        bl.Insert(1, new MessageBox.Button(disableTVPlusTextButton, OnDisable));
                    }
                    focus_idx = bl.Count - 1; // last button
                    break;

                default:
                    FSLogger.DebugC("Need to set type!");
                    break;
            }

            String packageId = component.InstanceID;
            if(component.ClassID == "org.tizen.browser")
                packageId = component.ClassID;

            // The message uses the TVPlus text only when the Disable button was offered; a TVPlus
            // tile without Disable gets the web app text. The popup has no title.
            FSLogger.DebugC("remove TILE : [%s1 | %s2]", FSLogger.GetEnumName(type), removeTitle);
            //Show Message
            MessageBox mb = new MessageBox(null, ResourceBaseComponent.MessageBoxContent((type == ResourceBaseComponent.AppType.TvPlus ? (existIsLoginKey ? ResourceBaseComponent.AppType.TvPlus : ResourceBaseComponent.AppType.FSWebApp) : (ResourceBaseComponent.AppType)type), ResourceBaseComponent.MessageType.RemoveTile, removeTitle),
                bl
                , focus_idx
                , DimType.LauncherDim);

            // An icon is set only when the type has a non-blank image path.
            String iconPath = ResourceBaseComponent.ImagePath(type);
            if (!string.IsNullOrWhiteSpace(iconPath))
            {
                mb.SetImage(iconPath);
            }

            mb.Show();
        }
    }

}
