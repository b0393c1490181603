// Stand-in for the TV platform's BPI contract (Tizen.TV.Service.CoBA.BPI): gives the presentation the local path of an image URL.
namespace Tizen.TV.Service.CoBA.BPI
{
    public delegate string GetPathHandler(string srcUrl, bool requestNotify);
}
