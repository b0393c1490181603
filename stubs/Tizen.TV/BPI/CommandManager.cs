// Stand-in for the TV platform's BPI contract, second version (Tizen.TV.Service.CoBA2.BPI): the core's command channel, made at start and finished at the end (no caller sends a command).
namespace Tizen.TV.Service.CoBA2.BPI
{
    public class CommandManager
    {
        public void Finish()
        {
        }
    }
}
