// Stand-in for the TV app library's window hider (Tizen.TV.Application.WindowHider): hides the app's window; its hints and auto-hide switch are kept.
namespace Tizen.TV.Application
{
    public class WindowHider
    {
        private readonly Tizen.NUI.Window window;

        public bool AutoHideEnabled { get; private set; }
        public string BufferFlushHint { get; private set; }
        public string DeiconifyUpdateHint { get; private set; }
        public bool LastHideByRequest { get; private set; }

        public WindowHider(Tizen.NUI.Window window, object application)
        {
            this.window = window;
        }

        public void SetAutoHideEnabled(bool enable) => AutoHideEnabled = enable;

        public void SetBufferFlushHint(string value) => BufferFlushHint = value;

        public void SetDeiconifyUpdateHint(string value) => DeiconifyUpdateHint = value;

        /// <summary>Hides the window (bySelf: the app asked, not the platform).</summary>
        public void Hide(bool bySelf)
        {
            window?.Hide();
        }

        public void OnHideFinished(bool byRequest) => LastHideByRequest = byRequest;
    }
}
