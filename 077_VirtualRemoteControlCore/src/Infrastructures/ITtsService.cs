/*
 * Text reading contract: Read takes a string, Stop takes nothing, and IServiceManager.TtsService
 * exposes it.
 */
namespace VirtualRemoteControl.Core.Infrastructures
{
    public interface ITtsService
    {
        void Read(string text);
        void Stop();
    }
}
