using Tizen.NUI.BaseComponents;
using Tizen.TV.Service.CoBA.BPI;

namespace Tizen.TV.Service.ViewPlugin
{
    /// <summary>The test package's view plug-ins: one tile, "SampleTile", version 1.</summary>
    public sealed class Factory : IViewPluginFactory
    {
        public bool GetViewPlugin(ref ViewPluginVersionManager vvm)
        {
            return vvm.Add(SampleTile.CLASS_ID, new ViewPluginAgent(SampleTile.Alloc, 1), "a tile named after its entity");
        }
    }

    /// <summary>A tile that puts a view named after its entity's id on the view it is created on.</summary>
    public sealed class SampleTile : ViewPluginBase
    {
        public const string CLASS_ID = "SampleTile";

        private SampleTile(ViewPluginBase parent, string instanceId) : base(parent, CLASS_ID, instanceId)
        {
        }

        public static ViewPluginBase Alloc(ViewPluginBase parent, string instanceId) => new SampleTile(parent, instanceId);

        public override void Create(View myView, Entity entity)
        {
            base.Create(myView, entity);
            myView.Add(new View { Name = entity.ID });
        }
    }
}
