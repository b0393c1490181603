using System;
using Tizen.TV.Service.CoBA.BPI;
using Tizen.TV.Service.CoBA.Common;
using Tizen.TV.Service.CoBA.Core;

namespace Tizen.Tv.App.CoBA.Components.Home
{
    public class CompCacheRecentPIGLayer : ComponentCache, OnBPIListener
    {
        private static readonly string NO_RECENT_FLAG = "no_recent";
        private static readonly string NO_RECENT_FLAG_PATH = DB.PATH_DATA + "/" + NO_RECENT_FLAG;
        private PIGType type = PIGType.None;
        private bool isRegisteredBPI = false;

        public CompCacheRecentPIGLayer(Component component, PIGType type) : base(component)
        {
            this.type = type;
            // Without the flag the tile is offered now, so there is no event to wait for.
            if (CheckNoRecentFlag())
            {
                // BPI already happen before CompCache is created.
                // Listen prepared BPIEvent.
                isRegisteredBPI = true;
                BPIFactory.GetInstance().RegisterEvent(this);
            }
        }

        ~CompCacheRecentPIGLayer()
        {
        }

        public void Dispose()
        {
            // BPIEvent is not happen, or not triggered until getItems.
            // Prepare just in case.
            if (isRegisteredBPI)
            {
                BPIFactory.GetInstance().UnregisterEvent(this);
            }
        }

        public void OnBPIEvent(BPIEvent e)
        {
            FSLogger.DebugC("%s1", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, FSLogger.GetEnumName(e));
            if (e == BPIEvent.PARTNER_EXTENSION_READY)
            {
                // The flag must be gone before ReloadChild runs, because the reload calls
                // GetItems, which offers the tile only when the file is absent.
                DeleteNoRecentFlag();
                BPIFactory.GetInstance().UnregisterEvent(this);
                // Cleared so Dispose does not unregister a second time.
                isRegisteredBPI = false;

                // The flag is deleted even when the component is invalid; only the reload is
                // skipped.
                if (!m_component.Valid)
                {
                    FSLogger.ErrorC("%s1 is invalid", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, m_component.ID);
                }
                else
                {
                    FSEventManager.Send<FSEventManager.Object>(o =>
                    {
                        FSLogger.DebugC("%s1 ReloadChild", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, m_component.ID);
                        m_component.ReloadChild();
                        // The parent refreshes after the child reload, so it sees the new tile.
                        m_component.Parent?.UpdateItem();
                    }, null, FSEventManager.Priority.Normal);
                }
            }
        }

        public override bool GetItems(out string[] items)
        {
            if (CheckNoRecentFlag())
            {
                FSLogger.DebugC("%s1 is exist. Do not add Recent PIG", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, NO_RECENT_FLAG_PATH);
                items = null;
                // Returns true with null items, meaning no tile.
                return true;
            }
            else
            {
                items = new string[] { Component.ComponentID("s/livetv.recent_pig", $"{type}") };
                return true;
            }
        }

        void DeleteNoRecentFlag()
        {
            try
            {
                if (CheckNoRecentFlag())
                {
                    global::System.IO.File.Delete(NO_RECENT_FLAG_PATH);
                }
                else
                {
                    FSLogger.DebugC("%s1 is not exist.", 9999999L, 9999999L, 9999999L, 9999999L, 9999999L, NO_RECENT_FLAG_PATH);
                }
            }
            catch (Exception e)
            {
                // A failed delete is only logged, and the flag keeps hiding the tile.
                FSLogger.Error(e);
            }
        }

        bool CheckNoRecentFlag()
        {
            return global::System.IO.File.Exists(NO_RECENT_FLAG_PATH);
        }
    }
}
