// Stand-in for the TV's AI picture enhancer's kinds (Tizen.TV.Multimedia.Aifw.Api.PictureEnhancerType).
namespace Tizen.TV.Multimedia.Aifw.Api
{
    public enum PictureEnhancerType
    {
        CtxSr
    }
}
