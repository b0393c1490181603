/*
 * Keeps the ILogger given to its constructor in a private field and offers OnShow, OnHide and
 * OnButtonClicked, parameterless hooks that return nothing.
 */
using VirtualRemoteControl.Core.Shared;
using VirtualRemoteControl.Core.Infrastructures;

namespace VirtualRemoteControl.Core.Interactors
{
    public class KPILogHandler
    {
        private ILogger _logger;
        public KPILogHandler(ILogger logger)
        {
            _logger = logger;
        }

        public void OnShow()
        {
        }
        public void OnHide()
        {
        }
        public void OnButtonClicked()
        {
        }
    }
}
