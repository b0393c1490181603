// Stand-in for the OS UI toolkit (Tizen.NUI): a completed key press: the key's name and whether it was held long.
namespace Tizen.NUI
{
    public class CompleteLongPressResult
    {
        public string KeyName { get; set; }
        public bool IsLonKeyPress { get; set; }
    }
}
