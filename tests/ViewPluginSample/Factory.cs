using Tizen.NUI.BaseComponents;
using Tizen.TV.FLUX;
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

        /// <summary>On a host's FLUX view (a tile of a page) the same view is put on it.</summary>
        public override void Create(FluxView myFluxView, Entity entity)
        {
            base.Create(myFluxView, entity);
            myFluxView.Add(new View { Name = entity.ID });
        }

        /// <summary>The tile's size in a page's row, in layout units.</summary>
        public override UnitSize UnfocusedUnitSize() => new UnitSize(20, 12);

        /// <summary>A Return on the tile: logged, then handed on as the base hands it.</summary>
        public override void OnSelected()
        {
            Tizen.Log.Info("VIEWPLUGIN_SAMPLE", MyEntity?.ID + " selected");
            base.OnSelected();
        }
    }
}
