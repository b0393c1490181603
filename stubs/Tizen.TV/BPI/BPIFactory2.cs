// Stand-in for the TV platform's BPI contract, second version (Tizen.TV.Service.CoBA2.BPI): the version-2 calls, carried to the presentation that BPIFactory holds.
using System.Collections.Generic;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.TV.Service.CoBA2.BPI
{
    /// <summary>In version 2 the entities themselves are the presentation's items.</summary>
    public sealed class BPIFactory2
    {
        private static readonly BPIFactory2 instance = new BPIFactory2();

        private BPIFactory2()
        {
        }

        public static BPIFactory2 GetInstance()
        {
            return instance;
        }

        public void Create()
        {
            BPIFactory.GetInstance()?.Create();
        }

        public void Start()
        {
            BPIFactory.GetInstance()?.Start();
        }

        public void Stop()
        {
            BPIFactory.GetInstance()?.Stop();
        }

        public void SetResourceRootDir(string dir)
        {
            BPIFactory.GetInstance()?.SetResourceRootDir(dir);
        }

        public void RunApplication(string[] args)
        {
            BPIFactory.GetInstance()?.RunApplication(args);
        }

        /// <summary>Adds the entity under its parent; childIds are the ids of its children the core holds.</summary>
        public object AddItem(Entity parent, Entity entity, List<string> childIds, bool force)
        {
            return BPIFactory.GetInstance()?.AddItem(parent, entity);
        }

        /// <summary>Updates the entity, or puts replace in its place.</summary>
        public bool UpdateItem(Entity entity, Entity replace)
        {
            return BPIFactory.GetInstance()?.UpdateItem(entity, replace ?? entity) ?? false;
        }

        /// <summary>The entity's children changed to childIds: the presentation syncs its child list.</summary>
        public void UpdateChild(Entity entity, List<string> childIds)
        {
            BPIFactory.GetExtInstance()?.SyncChildList(entity);
        }

        public bool RequestMove(Entity entity, bool timeout = false)
        {
            return BPIFactory.GetInstance()?.RequestMove(entity, timeout) ?? false;
        }
    }
}
