using System;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    /// <summary>
    /// The quick settings' events between the app, its pad, the list and the entity manager: each <c>On...</c> raises
    /// its event to whoever listens (on the caller's thread).
    /// </summary>
    internal class EventMgr
    {
        private static readonly EventMgr instance = new EventMgr();
        public static EventMgr Instance => instance;

        /* The app's UI shown, hidden, shown again on resume (QSView tells the core) */
        public event Action UIShowEvent;
        public event Action UIHideEvent;
        public event Action UIResumShowEvent;
        /* The app paused and resumed */
        public event Action AppPauseHandlerEvent;
        public event Action AppResumeHandlerEvent;
        /* The list */
        public event Action<int> SettingFocusInEvent;
        public event Action<int, int> SettingSetFocusEvent;
        public event Action<Entity> RequestMenuEvent;
        public event Action<bool> ListEditEvent;
        public event Action<int, int> MouseClickItemEvent;
        /* The entities and their tiles */
        public event Action<EntityData> EntityUpdateHandlerEvent;
        public event Action<EntityData, bool> EntityUpdateVisibleHandlerEvent;
        public event Action<Entity, Entity> MoveEntityEvent;
        public event Action<Entity, int, int> EntityMoveEvent;
        public event Action<Entity> EntityFocusedEvent;
        public event Action<Entity> EntityUnFocusedEvent;
        public event Action<Entity> EntitySelectedEvent;
        /* Leaving */
        public event Action<bool, bool> ExitEvent;
        public event Action<string> PlayExitEvent;
        /* Others */
        public event Action<TypeDef.KPIEvents, string, object> KpiProcessEvent;
        public event Action<bool> RotationEvent;
        public event Action TtsReadCompleteEvent;

        public void OnUIShowEvent() => UIShowEvent?.Invoke();
        public void OnUIHideEvent() => UIHideEvent?.Invoke();
        public void OnUIResumShowEvent() => UIResumShowEvent?.Invoke();
        public void OnAppPauseHandlerEvent() => AppPauseHandlerEvent?.Invoke();
        public void OnAppResumeHandlerEvent() => AppResumeHandlerEvent?.Invoke();
        public void OnSettingFocusInEventHandler(int index) => SettingFocusInEvent?.Invoke(index);
        public void OnSettingSetFocusEventHandler(int group, int index) => SettingSetFocusEvent?.Invoke(group, index);
        public void OnRequestMenuEvent(Entity entity) => RequestMenuEvent?.Invoke(entity);
        public void OnListEditEvent(bool flag) => ListEditEvent?.Invoke(flag);
        public void OnMouseClickItemEvent(int group, int index) => MouseClickItemEvent?.Invoke(group, index);
        public void OnEntityUpdateHandlerEvent(EntityData data) => EntityUpdateHandlerEvent?.Invoke(data);
        public void OnEntityUpdateVisibleHandlerEvent(EntityData data, bool isRemoved) => EntityUpdateVisibleHandlerEvent?.Invoke(data, isRemoved);
        public void OnMoveEntityEvent(Entity cur, Entity pre) => MoveEntityEvent?.Invoke(cur, pre);
        public void OnEntityMoveEvent(Entity entity, int from, int to) => EntityMoveEvent?.Invoke(entity, from, to);
        public void OnEntityFocusedEvent(Entity entity) => EntityFocusedEvent?.Invoke(entity);
        public void OnEntityUnFocusedEvent(Entity entity) => EntityUnFocusedEvent?.Invoke(entity);
        public void OnEntitySelectededEvent(Entity entity) => EntitySelectedEvent?.Invoke(entity);
        /// <summary>Leave the quick settings: hide the app (<paramref name="hide"/>), the app having hidden itself already (<paramref name="hideSelf"/>).</summary>
        public void OnExitEvent(bool hide, bool hideSelf) => ExitEvent?.Invoke(hide, hideSelf);
        /// <summary>Leave the quick settings for a reason (a key, a tile, the exit timer).</summary>
        public void OnPlayExitEvent(string reason) => PlayExitEvent?.Invoke(reason);
        public void OnKpiProcessEvent(TypeDef.KPIEvents kpiEvent, string value = "", object data = null) => KpiProcessEvent?.Invoke(kpiEvent, value, data);
        public void OnRotationEventHandler(bool isLandScape) => RotationEvent?.Invoke(isLandScape);
        public void OnTtsReadCompleteEvent() => TtsReadCompleteEvent?.Invoke();
    }
}
