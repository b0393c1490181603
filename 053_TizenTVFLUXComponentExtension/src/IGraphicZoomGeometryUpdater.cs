namespace Tizen.TV.FLUX.Component.Extension
{
    /// <summary>
    /// A view that writes the geometry of its focused item for the graphic zoom; answers whether it did.
    /// </summary>
    public interface IGraphicZoomGeometryUpdater
    {
        bool WriteGeometryInfo();
    }
}
