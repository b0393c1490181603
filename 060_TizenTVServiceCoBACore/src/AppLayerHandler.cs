/*
 * Routes app-list operations to an app-layer component when one is set, and otherwise forwards
 * them to AppListManager.launcherManager. The app and system layers are taken from a first-screen
 * component's children by class id through SetAppListComponent, or the app layer is assigned
 * directly through SetLauncherLayer. Add and Insert throw when the id is already present, and in
 * the fallback path their results are false or null whatever the launcher manager does.
 * VisibleChildCount and GetAppListComponent read both layers, while Components always asks the
 * launcher manager. LauncherChangedEventArgs is a plain carrier for a change type, an id, a move
 * flag and a new id.
 */
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.BPI;
using System;

namespace Tizen.TV.Service.CoBA.Core
{
    class AppLayerHandler : IAppListHandler
    {
        /// <summary>
        /// Replaced on every SetAppListComponent call, and becomes null if the first screen has no
        /// such child.
        /// </summary>
        internal ComponentSystemLayerBase componentSystemLayer = null;
        /// <summary>
        /// Filled by SetAppListComponent only while still null, so once set, including through
        /// SetLauncherLayer, later calls keep it. While it is null, most methods fall back to
        /// launcherManager.
        /// </summary>
        internal ComponentAppLayerBase componentAppLayer = null;

        public void SetAppListComponent(Component componentFirstScreen)
        {
            FSLogger.DebugC("");
            // The cast leaves a null child as null but throws InvalidCastException if the child is
            // of another type.
            componentSystemLayer = (ComponentSystemLayerBase)componentFirstScreen.Child(ComponentSystemLayerBase.CLASS_ID);
            if (componentAppLayer == null)
            {
                FSLogger.DebugC("");
                componentAppLayer = (ComponentAppLayerBase)componentFirstScreen.Child(ComponentAppLayerBase.CLASS_ID);
            }
        }

        /// <summary>
        /// Only App and System map to a layer; any other value, such as All, logs an error and
        /// yields null.
        /// </summary>
        public Component GetAppListComponent(AppListManager.Type type)
        {
            switch (type)
            {
                case AppListManager.Type.App:
                    return componentAppLayer;

                case AppListManager.Type.System:
                    return componentSystemLayer;
            }
            FSLogger.ErrorC("%s1 is not supported component type", FSLogger.GetEnumName(type));
            return null;
        }

        /// <summary>
        /// Returns false whenever the app layer is missing, even if the launcher manager took the
        /// id. Otherwise it returns the app layer's own result after the duplicate check.
        /// </summary>
        public bool AddComponent(string id, bool move, object userdata = null)
        {
            if (componentAppLayer == null)
            {
                FSLogger.ErrorC("ComponentAppLayer is null");
                AppListManager.launcherManager?.Add(id, move, userdata);
                return false;
            }
            // A true result is treated as the id already being in the list, so the add is aborted
            // with an exception rather than creating a duplicate.
            if (componentAppLayer.GetComponents(id, null, 9999))
            {
                throw new Exception("ID(" + id + ") is already existed in AppList");
            }
            return componentAppLayer.AddComponent(id, move, userdata);
        }

        /// <summary>
        /// Mirrors AddComponent, with a null result in the fallback path and the same duplicate
        /// check before inserting after `previous`.
        /// </summary>
        public Component InsertComponent(string previous, string id, bool move, object userdata)
        {
            if (componentAppLayer == null)
            {
                FSLogger.ErrorC("ComponentAppLayer is null");
                AppListManager.launcherManager?.Insert(previous, id, move, userdata);
                return null;
            }
            else
            {
                FSLogger.ErrorC("ComponentAppLayer: %s1", componentAppLayer.ClassID);
                if (componentAppLayer.GetComponents(id, null, 9999))
                {
                    throw new Exception("ID(" + id + ") is already existed in AppList");
                }
                return componentAppLayer.InsertComponent(previous, id, move, userdata);
            }

        }

        /// <summary>
        /// Without an app layer the removal goes to launcherManager, and the null-conditional call
        /// below then does nothing.
        /// </summary>
        public void RemoveComponent(string id)
        {
            FSLogger.DebugC("RemoveComponent [%s1]", id);
            if (componentAppLayer == null)
            {
                FSLogger.ErrorC("ComponentAppLayer is null");
                AppListManager.launcherManager?.Remove(id);
            }
            componentAppLayer?.RemoveComponent(id);
        }

        /// <summary>
        /// Same fallback pattern as RemoveComponent: launcherManager renames when no app layer is
        /// set, and otherwise the app layer does.
        /// </summary>
        public void RenameComponent(string oldname, string newname)
        {
            FSLogger.DebugC("RenameComponent [%s1] [%s2]", oldname, newname);
            if (componentAppLayer == null)
            {
                FSLogger.ErrorC("ComponentAppLayer is null");
                AppListManager.launcherManager?.Rename(oldname, newname);
            }
            componentAppLayer?.RenameComponent(oldname, newname);
        }

        /// <summary>
        /// The id is read before the move, so it names the item that was moved. For children [a, b,
        /// c] with from 1 and to 0, it returns "b". It is null if from is not below the count, or
        /// in the fallback path.
        /// </summary>
        public string MoveComponent(int from, int to)
        {
            if (componentAppLayer == null)
            {
                FSLogger.ErrorC("ComponentAppLayer is null");
                AppListManager.launcherManager?.Move(from, to);
                return null;
            }
            List<Component> list = componentAppLayer.ChildAll();
            if (list == null)
            {
                throw new Exception("componentAppLayer.Components() should not be null in MoveComponent");
            }

            string id = null;
            if (from < list.Count)
            {
                id = list[from].ID;
            }
            FSLogger.DebugC("MoveComponent from:%d1, to:%d2, id:%s1", from, to, id);
            componentAppLayer.MoveComponent(from, to);
            return id;
        }

        /// <summary>
        /// In the fallback path it returns false when launcherManager is also null.
        /// </summary>
        public bool CheckComponent(string id)
        {
            FSLogger.DebugC("CheckComponent : %s1", id);
            if (componentAppLayer == null)
            {
                FSLogger.ErrorC("ComponentAppLayer is null, launcherManager is %s1", AppListManager.launcherManager == null ? "null" : "exist");
                return AppListManager.launcherManager?.IsExist(id) ?? false;
            }
            Component component = componentAppLayer.Child(id);
            bool isExist = null != component;
            FSLogger.DebugC("CheckComponent : %s1 ret:%s2", id, isExist ? "T":"F");
            return isExist;
        }

        public List<string> Components()
        {
            if (AppListManager.launcherManager == null)
            {
                FSLogger.ErrorC("launcherManager is null");
            }
            return AppListManager.launcherManager?.GetCurrentList();
        }

        /// <summary>
        /// A missing layer counts as zero. With 5 visible app children and 2 system children, All
        /// gives 7, App 5, System 2, and any other type 0.
        /// </summary>
        public int VisibleChildCount(AppListManager.Type type)
        {
            int countApp = componentAppLayer?.VisibleChildCount() ?? 0;
            int countSys = componentSystemLayer?.VisibleChildCount() ?? 0;
            FSLogger.DebugC("VisibleChildCount: [SystemLayer:%d1|AppLayer:%d2]", countSys, countApp);
            switch (type)
            {
                case AppListManager.Type.All:
                    return (countApp + countSys);

                case AppListManager.Type.App:
                    return countApp;

                case AppListManager.Type.System:
                    return countSys;

                default:
                    return 0;
            }
        }

        public void LauncherReset()
        {
            using (var ct = new CheckTime("LauncherReset"))
            {
                if (componentAppLayer != null)
                {
                    FSLogger.DebugC("Delete all webapps.");
                    List<string> list = new List<string>();

                    // IDs are collected first and removed afterwards, so the layer's child list is
                    // not changed while it is being enumerated.
                    foreach (Component component in componentAppLayer.ChildAll())
                    {
                        if (component.ClassID == "d/webapp" ||
                                component.ClassID == "org.tizen.browser" ||
                                component.ID == "s/livetv@TVPLUS")
                        {
                            list.Add(component.ID);
                        }
                    }
                    foreach (string name in list)
                    {
                        FSLogger.DebugC("RemoveComponent [%s1]", name);
                        componentAppLayer.RemoveComponent(name);

                        // Removing this ID also empties the AppLayerDefaultItemList config string.
                        if (name == "org.tizen.browser")
                        {
                            FSLogger.DebugC("Change for empty value");
                            FSConfigAdapter.GetInstance().SetConfigStr(FSConfigAdapter.StrKey.AppLayerDefaultItemList, "");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites the app layer unconditionally, unlike SetAppListComponent, which keeps an
        /// existing one.
        /// </summary>
        public void SetLauncherLayer(ComponentAppLayerBase appLayer)
        {
            componentAppLayer = appLayer;
        }

        /// <summary>
        /// In the fallback path the list is converted with ToArray, so it must not be null there.
        /// </summary>
        public void ReloadAppLayer(List<string> list)
        {
            if (componentAppLayer == null)
            {
                FSLogger.ErrorC("componentAppLayer is null");
                AppListManager.launcherManager?.SetLauncherList(list.ToArray());
            }
            else
                componentAppLayer.ReloadAppLayer(list);
        }
    }

    public class LauncherChangedEventArgs : EventArgs
    {
        public ChangeType type;
        public bool move;
        public string id;
        public string newID;

        /// <summary>
        /// id and newID default to empty strings and move to false, so callers pass only what the
        /// change type needs.
        /// </summary>
        public LauncherChangedEventArgs(ChangeType type, string id = "", bool move = false, string newID = "")
        {
            this.type = type;
            this.id = id;
            this.move = move;
            this.newID = newID;
        }
    }
}
