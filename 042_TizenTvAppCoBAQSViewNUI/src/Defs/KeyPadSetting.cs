using Tizen.TV.FLUX.Component;

namespace Tizen.Tv.App.CoBA.QSView.NUI
{
    /// <summary>
    /// The settings view's pad: a strip at the bottom of the window (the blur view and its board) holding the
    /// settings list of EntityMgr's tiles, the focus on the tile last chosen.
    /// </summary>
    internal class KeyPadSetting : KeyPadBase
    {
        /// <summary>The type of the pad shown (null when none is).</summary>
        public static string KeyPadType { get; set; }

        private SettingsList settingsList;

        /// <summary>The list had no tile to focus when the pad came (the list loads on the first launch request): the
        /// first tile shown takes the focus.</summary>
        private bool focusPending;

        public override void OnStart()
        {
            OnCreate();
            focusPending = EntityMgr.Instance.DataGroups[ResourceDef.EditableGroup].Count == 0;
            EventMgr.Instance.EntityUpdateVisibleHandlerEvent += OnTileVisibleUpdate;
            settingsList.OnSetFocus();
            SetInputRegion();
        }

        private void OnTileVisibleUpdate(EntityData data, bool isRemoved)
        {
            if (focusPending && !isRemoved && settingsList != null)
            {
                focusPending = false;
                settingsList.OnSetFocus();
            }
        }

        public override void OnDestory()
        {
            EventMgr.Instance.EntityUpdateVisibleHandlerEvent -= OnTileVisibleUpdate;
            if (settingsList != null)
            {
                settingsList.RemoveEvent();
                settingsList = null;
                EntityMgr.Instance.ListBound = false;
            }
            base.OnDestory();
        }

        public override void OnEnd()
        {
            OnDestory();
            OnRemoveRootBase();
        }

        protected override void OnCreate()
        {
            KeyPadType = ViewTypes.viewType.ToString();
            OnCreateViewLayout(ResourceDef.SettingListUnitSize.Height);
            OnCreateMainBoard();
            Layout settingLayout = OnCreateSettingLayout();
            settingsList = new SettingsList(settingLayout, EntityMgr.Instance.DataGroups);
            EntityMgr.Instance.ListBound = true;
            OnUpdate();
        }

        protected override void OnUpdate()
        {
            OnUpdateLayout();
        }
    }
}
