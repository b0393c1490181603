// Stand-in for the TV platform's BPI contract (Tizen.TV.Service.CoBA.BPI): told when the presentation is done with an image (no caller shows its parameters; the image's URL is taken).
namespace Tizen.TV.Service.CoBA.BPI
{
    public delegate void UseDoneImageHandler(string url);
}
