// Stand-in for the TV platform's result codes (Tizen.TV.System.Error): None (0) is success, what the settings store returns.
namespace Tizen.TV.System
{
    public enum Error
    {
        None = 0
    }
}
